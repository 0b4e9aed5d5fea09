/*
 * Carries the fields entered at sign-up. Password and ConfirmPassword are both kept, but this
 * class does not compare them. Id is nullable. FechaNacimiento is not, so an unset date stays
 * DateTime.MinValue.
 */
using System;
namespace FenviVia.Entities
{
    public class SignUpUser
    {
		public long? Id { get; set; }
        public string Correo { get; set; }

        public string Nombres { get; set; }

        public string ApellidoPaterno { get; set; }

        public string ApellidoMaterno { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string TelefonoMovil { get; set; }

        public string TelefonoContacto { get; set; }

        public string CountryCode { get; set; }

        public string AreaCode { get; set; }

        public byte[] Foto { get;set; }

        public DateTime FechaNacimiento { get; set; }
    }
}
