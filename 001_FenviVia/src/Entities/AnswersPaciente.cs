/*
 * Holds a patient's questionnaire answers: personal fields, a list of responses, a list of
 * questions and two gender flags. Each personal field's setter raises PropertyChanged under the
 * name of its matching Answered flag, not under its own name, so bound views re-read whether that
 * field counts as answered. The Answered flags work out their value from the current field each
 * time they are read. The JsonIgnore attributes keep those flags and the gender booleans out of
 * Newtonsoft serialization, so only the raw answers travel as JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
namespace FenviVia.Entities
{
    public class AnswersPaciente : INotifyPropertyChanged
    {
        public long IdOrganizacion { get; set; }
        private DateTime _fechaNacimiento;
        public DateTime FechaNacimiento
        {
            get => _fechaNacimiento;
            set
            {
                _fechaNacimiento = value;
                // The event fires on every set, even when the new value equals the old one, and it
                // carries the AnsweredFechaNacimiento name.
                OnPropertyChanged(nameof(AnsweredFechaNacimiento));
            }
        }

        private string _peso;
        public string Peso
        {
            get => _peso;
            set
            {
                _peso = value;
                OnPropertyChanged(nameof(AnsweredPeso));
            }
        }

        private string _ocupacion;
        public string Ocupacion
        {
            get => _ocupacion;
            set
            {
                _ocupacion = value;
                OnPropertyChanged(nameof(AnsweredOcupacion));
            }
        }

        private string _domicilio;
        public string Domicilio
        {
            get => _domicilio;
            set
            {
                _domicilio = value;
                OnPropertyChanged(nameof(AnsweredDireccion));
            }
        }

        private string _codigoPostal;
        public string CodigoPostal
        {
            get => _codigoPostal;
            set
            {
                _codigoPostal = value;
                OnPropertyChanged(nameof(AnsweredCodigoPostal));
            }
        }

        private string _ciudad;
        public string Ciudad
        {
            get => _ciudad;
            set
            {
                _ciudad = value;
                OnPropertyChanged(nameof(AnsweredCiudad));
            }
        }

        private string _estadoCivil;
        public string EstadoCivil
        {
            get => _estadoCivil;
            set
            {
                _estadoCivil = value;
                OnPropertyChanged(nameof(AnsweredEstadoCivil));
            }
        }

        private string _contactoEmergencia;
        public string ContactoEmergencia
        {
            get => _contactoEmergencia;
            set
            {
                _contactoEmergencia = value;
                OnPropertyChanged(nameof(AnsweredContactoEmergencia));
            }
        }

        private string _contactoEmergenciaTelefono;
        public string ContactoEmergenciaTelefono
        {
            get => _contactoEmergenciaTelefono;
            set
            {
                _contactoEmergenciaTelefono = value;
                OnPropertyChanged(nameof(AnsweredContactoEmergenciaTelefono));
            }
        }

        private string _sexo;
        public string Sexo
        {
            get => _sexo;
            set
            {
                _sexo = value;
                OnPropertyChanged(nameof(AnsweredSexo));
            }
        }

        public string NombreCompleto { get; set; }

        public List<RespuestaPaciente> Respuestas { get; set; }
        /// <summary>
        /// Respuestas starts as an empty list so callers can add to it at once; Preguntas is not
        /// set here and stays null until assigned.
        /// </summary>
        public AnswersPaciente()
        {
            Respuestas = new List<RespuestaPaciente>();
        }
        public List<Pregunta> Preguntas { get; set; }


        /// <summary>
        /// These flags are not linked to Sexo, and setting them raises no change notification.
        /// </summary>
        [JsonIgnore]
        public bool Femenino { get; set; }
        [JsonIgnore]
        public bool Masculino { get; set; }


        /// <summary>
        /// A birth date counts as answered only when its date part differs from today's local date.
        /// For example, an unset DateTime (year 1) counts as answered, while any time on today's
        /// date does not.
        /// </summary>
        [JsonIgnore]
        public bool AnsweredFechaNacimiento => FechaNacimiento.Date != DateTime.Today;
        /// <summary>
        /// A whitespace-only value such as "  " counts as unanswered, the same as null or empty;
        /// the Answered checks below use the same test.
        /// </summary>
        [JsonIgnore]
        public bool AnsweredPeso => !string.IsNullOrWhiteSpace(Peso);
        [JsonIgnore]
        public bool AnsweredSexo => !string.IsNullOrWhiteSpace(Sexo);
        [JsonIgnore]
        public bool AnsweredDireccion => !string.IsNullOrWhiteSpace(Domicilio);
        [JsonIgnore]
        public bool AnsweredCodigoPostal => !string.IsNullOrWhiteSpace(CodigoPostal);
        [JsonIgnore]
        public bool AnsweredCiudad => !string.IsNullOrWhiteSpace(Ciudad);
        [JsonIgnore]
        public bool AnsweredEstadoCivil => !string.IsNullOrWhiteSpace(EstadoCivil);
        [JsonIgnore]
        public bool AnsweredOcupacion => !string.IsNullOrWhiteSpace(Ocupacion);
        [JsonIgnore]
        public bool AnsweredContactoEmergencia => !string.IsNullOrWhiteSpace(ContactoEmergencia);
        [JsonIgnore]
        public bool AnsweredContactoEmergenciaTelefono => !string.IsNullOrWhiteSpace(ContactoEmergenciaTelefono);

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the setters above
        /// pass an explicit Answered name instead.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
    }
}
