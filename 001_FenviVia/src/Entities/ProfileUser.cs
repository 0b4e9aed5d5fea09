/*
 * The user's profile as a flat data holder. The user's, emergency contact's and doctor's phones
 * are each split into a country code and a number, height and weight are text, and the photo is
 * raw bytes.
 */
using System;

namespace FenviVia.Entities
{
    public class ProfileUser
    {
        public string Nombres { get; set; }
        public string ApellidoPaterno { get; set; }
        public string ApellidoMaterno { get; set; }
        public string Correo { get; set; }
        /// <summary>
        /// Nullable, so an unknown birth date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? FechaNacimiento { get; set; }
        public string Genero { get; set; }
        public string EstadoCivil { get; set; }
        public string Ocupacion { get; set; }
        public string Pais { get; set; }
        public string Estado { get; set; }
        public string Estatura { get; set; }
        public string Peso { get; set; }
        public string CountryCode { get; set; }
        public string TelefonoMovil { get; set; }
        public string NombreContactoEmergencia { get; set; }
        public string CountryCodeContactoEmergencia { get; set; }
        public string TelefonoContactoEmergencia { get; set; }
        public string NombreMedicoCabecera { get; set; }
        public string CountryCodeMedicoCabecera { get; set; }
        public string TelefonoMedicoCabecera { get; set; }
        public byte[] Foto { get; set; }
    }
}
