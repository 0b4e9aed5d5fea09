/*
 * Json.NET maps the token response fields to these properties through JsonProperty names. This
 * includes ".expires", which could not be a C# identifier. Any field missing from the JSON keeps
 * its type default: null strings, false, 0, or DateTime.MinValue for Expires. The class is
 * internal to the assembly.
 */
using System;
using Newtonsoft.Json;

namespace FenviVia.Entities
{
    class TokenResult
    {

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(".expires")]
        public DateTime Expires { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("metodoPago")]
        public bool MetodoPago { get; set; }

        [JsonProperty("tipoPersona")]
        public string TipoPersona { get; set; }

		[JsonProperty("idEstacion")]
		public int IdEstacion { get; set; }

		[JsonProperty("idOrganizacion")]
		public int IdOrganizacion { get; set; }

		[JsonProperty("nombreOrganizacion")]
		public string NombreOrganizacion { get; set; }

		[JsonProperty("idUser")]
		public long IdUser { get; set; }

		[JsonProperty("nombreCompleto")]
		public string NombreCompleto { get; set; }
	}
}
