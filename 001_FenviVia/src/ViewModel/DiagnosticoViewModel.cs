/*
 * Shows a patient's diagnosis and treatments for one event and saves the edited diagnosis. The
 * constructor keeps the event id, starts with an empty Diagnostico and starts Consulta, which on
 * success fills Paciente, Diagnostico and Tratamientos. AceptarCommand posts them back,
 * CancelarCommand asks before leaving, and both end by raising "Close" for the page.
 */
using FenviVia.Entities;
using FenviVia.Models;
using FenviVia.Resources;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.ViewModel
{
    public class DiagnosticoViewModel : VellaroViewModelBase
    {
        private Paciente _paciente;
        private Diagnostico _diagnostico;
        public Paciente Paciente
        {
            get
            {
                return _paciente;
            }

            set
            {
                _paciente = value;
                RaisePropertyChanged("Paciente");
            }
        }
        public Diagnostico Diagnostico
        {
            get
            {
                return _diagnostico;
            }

            set
            {
                _diagnostico = value;
                RaisePropertyChanged("Diagnostico");
            }
        }
        /// <summary>
        /// A plain list with no change notification; Consulta raises "RecargaTratamientos" after
        /// assigning it so the page can reload the treatments.
        /// </summary>
        public List<Tratamiento> Tratamientos { get; set; }
        public long IdEvento
        {
            get;
            set;
        }
        /// <summary>
        /// idPaciente is used only for the first load; the save uses Paciente.IdPaciente from the
        /// server's answer instead.
        /// </summary>
        public DiagnosticoViewModel(long idPaciente, long idEvento)
        {
            IdEvento = idEvento;
            Diagnostico = new Diagnostico();
            Consulta(idPaciente, idEvento);
        }

        public async Task Consulta(long idPaciente, long idEvento)
        {
            IsLoading = true;
            TratamientosModel model = new TratamientosModel();
            var b = await model.GetAsync(idPaciente, idEvento);
            var result = b as RootObject<TratamientoPaciente>;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (result.Error)
                {
                    await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                }
                else
                {
                    // Diagnostico is replaced by the server's object, so the empty one made in the
                    // constructor is only what the page sees before the load.
                    Paciente = result.Result.Paciente;
                    Diagnostico = result.Result.Diagnostico;
                    Tratamientos = result.Result.Tratamientos;
                    RaisePropertyChanged("RecargaTratamientos");
                }
                IsLoading = false;
            });
        }
        public RelayCommand AceptarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Paciente is null until Consulta has succeeded, so the command does nothing
                    // before that.
                    if (Paciente == null)
                    {
                        return;
                    }
                    // The treatments are attached to the diagnosis just before posting, so the
                    // list as it stands at save time is sent inside Diagnostico.
                    Diagnostico.Tratamientos = Tratamientos;
                    IsLoading = true;
                    TratamientosModel model = new TratamientosModel();
                    var result = await model.PostAsync(Diagnostico, Paciente.IdPaciente, IdEvento);
                    if (result.Error)
                    {
                        await App.Current.MainPage.DisplayAlert("Error", result.ErrorDescription, "OK");
                    }
                    else
                    {
                        await App.Current.MainPage.DisplayAlert("Info", AppResources.GuardadoExito, "OK");
                        // Close is raised only after the success alert is dismissed; on error the
                        // page stays open with its data intact.
                        RaisePropertyChanged("Close");
                    }
                    IsLoading = false;
                });
            }
        }

        public RelayCommand CancelarCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    bool answer = await App.Current.MainPage.DisplayAlert(AppResources.Pregunta, AppResources.ConfirmarSalir,
                        AppResources.Si, "No");

                    // Only a yes closes the page; the "No" button returns false and nothing
                    // changes.
                    if (answer)
                    {
                        RaisePropertyChanged("Close");
                    }
                });
            }
        }
    }
}
