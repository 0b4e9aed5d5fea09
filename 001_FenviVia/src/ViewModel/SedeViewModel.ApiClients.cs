/*
 * Loads one venue by IdSede, then its sessions, and registers attendance. GetSede deserializes the
 * venue from the MySede text of the answer, raises the change for Sede and only then calls
 * GetSesiones, which copies Sede.IdEvento into each session. Both loaders are async void, so
 * callers cannot await them, and an exception thrown inside either try ends in LoadError.
 */
using System.Collections.ObjectModel;
using FenviVia.DataAccess.ApiClients;
using FenviVia.Entities;
using FenviVia.ViewModel.Core;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;

namespace FenviVia.ViewModel
{
    public class SedeViewModel : BaseViewModel
    {
        #region Propiedades

        public Sedes Sede { get; set; }
        public ObservableCollection<Sesiones> Sesiones { get; set; }

        public bool RecargaSesiones { get; set; }

        #endregion

        #region Constructor 

        public SedeViewModel() : base()
        {
            Sesiones = new ObservableCollection<Sesiones>();
            Sede = new Sedes();
        }

        /// <summary>
        /// Stores the id that GetSede, GetSesiones and Asistir send. The parameterless constructor
        /// runs first, so Sesiones and Sede start non-null.
        /// </summary>
        public SedeViewModel(long idSede) : this()
        {
            IdSede = idSede;
        }

        #endregion

  

        #region Métodos

        public async void GetSede()
        {
            try
            {
                var reSede = await SedeClient.Instance.GetSede(IdSede);
                if (reSede != null)
                {
                    // Converts the answer's Result to Responses; a value other than ResultadoBueno
                    // or ResultadoMalo falls through the switch and leaves Sede unchanged.
                    var status = reSede.Result.ToEnum<Responses>();
                    switch (status)
                    {
                        case Responses.ResultadoBueno:
                            Sede = JsonConvert.DeserializeObject<Sedes>(reSede.MySede);
                            // Raises the change for Sede after it is replaced, because its
                            // auto-property setter raises nothing.
                            SetValueAndRisid(() => Sede);
                            GetSesiones();                            
                            return;
                        case Responses.ResultadoMalo:
                            LoadError(reSede.MsgError);
                            return;
                    }
                }
            }
            catch
            {
                LoadError();
            }
        }

        /// <summary>
        /// A failed call or deserialization inside the try routes to LoadError.
        /// </summary>
        public async void GetSesiones()
        {
            // Cleared before the call, so the list is empty while loading and stays empty after
            // ResultadoMalo or an error.
            Sesiones?.Clear();
            var request = new DataAccess.Responses.Request
            {
                IdSede = IdSede,
            };

            try
            {
                var reSede = await SedeClient.Instance.GetSesiones(request);
                if (reSede != null)
                {
                    var status = reSede.Result.ToEnum<Responses>();
                    switch (status)
                    {
                        case Responses.ResultadoBueno:
                            var sesiones = JsonConvert.DeserializeObject<Sesiones[]>(reSede.MySede);
                            foreach (var com in sesiones)
                            {
                                Sesiones newSesion = com;
                                // Each session gets the signed-in user's id, converted to long,
                                // and the venue's event id before it is added.
                                newSesion.IdUser = Core.Settings.IdUser.To<long>();
                                newSesion.IdEvento = Sede.IdEvento;
                                Sesiones.Add(newSesion);
                            }
                            SetValueAndRisid(() => Sesiones);           
                            break;
                        case Responses.ResultadoMalo:
                            // A bad result is dropped silently here, whereas GetSede passes
                            // MsgError to LoadError.
                            break;

                    }
                }
            }
            catch
            {
                LoadError();
            }
        }

        public async void Asistir()
        {
            var request = new DataAccess.Responses.Request
            {
                IdSede = IdSede,

            };
            // The answer is awaited but not examined, and Sede.Asistira is not updated here.
            await AsisteSedeClient.Instance.Asistir(request);
        }


        #endregion
    }
}
