/*
 * Gives static typed access to a persistent key-value store, reached through
 * CrossSettings.Current. Each stored property uses its own name as the key through nameof. A read
 * returns the given default when the key is absent, and a write persists immediately. Four
 * endpoint and storage values are not stored at all. They are computed on each read from
 * environment variables, with built-in fallbacks. Callers need no setup order: any property can be
 * read first, and absent values come back as defaults.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;


namespace FenviVia.Entities
{
    public static class Settings
    {

        /// <summary>
        /// Resolves CrossSettings.Current on every access instead of caching it in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;


        /// <summary>
        /// Uses FENVIVIA_SERVER plus "token" when that variable is set. Otherwise it falls back to
        /// the built-in address.
        /// </summary>
        public static string VellaroTokenUri => Server("token") ?? "http://clinic-backend.example/token";

        /// <summary>
        /// The path keeps its trailing slash, so relative routes can be appended to the result
        /// directly.
        /// </summary>
        public static string VellaroApiUri => Server("Api/") ?? "http://clinic-backend.example/Api/";

        /// <summary>
        /// The ?? covers only a missing variable. Unlike Server, this line does not treat an empty
        /// value as unset.
        /// </summary>
        public static string StorageConnection => Environment.GetEnvironmentVariable("FENVIVIA_STORAGE") ?? "DefaultEndpointsProtocol=https;AccountName=clinicstorage;AccountKey=YOUR_STORAGE_ACCOUNT_KEY;EndpointSuffix=core.windows.net";

        /// <summary>
        /// FENVIVIA_SERVER (for example http://127.0.0.1:5080/) points the app at another server.
        /// </summary>
        private static string Server(string path)
        {
            var server = Environment.GetEnvironmentVariable("FENVIVIA_SERVER");
            // Returns null for a missing or empty variable, so the callers' ?? picks their
            // fallback. Trailing slashes are trimmed and then exactly one slash is added. As a
            // result, "base/" and "base" both give "base/token".
            return string.IsNullOrEmpty(server) ? null : server.TrimEnd('/') + "/" + path;
        }

        /// <summary>
        /// A fixed name that is not read from the store or the environment.
        /// </summary>
        public static string StorageContainer => "fotos";

        /// <summary>
        /// Stored independently of VellaroApiUri. Nothing in this class copies one into the other.
        /// </summary>
        public static string ApiUri
        {
            get { return AppSettings.GetValueOrDefault(nameof(ApiUri), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(ApiUri), value); }
        }

        public static string TokenUri
        {
            get { return AppSettings.GetValueOrDefault(nameof(TokenUri), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(TokenUri), value); }
        }

        public static string Token
        {
            get { return AppSettings.GetValueOrDefault(nameof(Token), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(Token), value); }
        }

        public static DateTime FechaExpiracionToken
        {
            // The default is evaluated at each read. A missing expiry therefore reads as the
            // current moment, not as a fixed past time.
            get { return AppSettings.GetValueOrDefault(nameof(FechaExpiracionToken), DateTime.Now); }
            set { AppSettings.AddOrUpdateValue(nameof(FechaExpiracionToken), value); }
        }

        public static long IdUser
        {
            // Stored as a string and read back through Convert.ToInt64. An absent key gives -1. A
            // stored value that is not numeric makes the getter throw.
            get { return Convert.ToInt64(AppSettings.GetValueOrDefault(nameof(IdUser), "-1")); }
            set { AppSettings.AddOrUpdateValue(nameof(IdUser), value.ToString()); }
        }

        public static string NombreCompleto
        {
            get { return AppSettings.GetValueOrDefault(nameof(NombreCompleto), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(NombreCompleto), value); }
        }

        public static string User
        {
            get { return AppSettings.GetValueOrDefault(nameof(User), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(User), value); }
        }

        public static string Password
        {
            get { return AppSettings.GetValueOrDefault(nameof(Password), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(Password), value); }
        }

        public static string TipoPersona
        {
            get { return AppSettings.GetValueOrDefault(nameof(TipoPersona), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(TipoPersona), value); }
        }

        public static bool IsCuentaAsociada
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsCuentaAsociada), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsCuentaAsociada), value); }
        }

        public static long IdUserPadre
        {
            // Uses the same string-backed scheme as IdUser, with -1 when absent.
            get { return Convert.ToInt64(AppSettings.GetValueOrDefault(nameof(IdUserPadre), "-1")); }
            set { AppSettings.AddOrUpdateValue(nameof(IdUserPadre), value.ToString()); }
        }

        public static string NombreCompletoPadre
        {
            get { return AppSettings.GetValueOrDefault(nameof(NombreCompletoPadre), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(NombreCompletoPadre), value); }
        }

        public static string UserPadre
        {
            get { return AppSettings.GetValueOrDefault(nameof(UserPadre), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(UserPadre), value); }
        }

        public static string PasswordPadre
        {
            get { return AppSettings.GetValueOrDefault(nameof(PasswordPadre), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(PasswordPadre), value); }
        }

        public static int IdOrganizacionActual
        {
            // Stored as a native int rather than a string, with -1 when absent.
            get { return AppSettings.GetValueOrDefault(nameof(IdOrganizacionActual), -1); }
            set { AppSettings.AddOrUpdateValue(nameof(IdOrganizacionActual), value); }
        }


        public static string NombreOrganizacionActual
        {
            get { return AppSettings.GetValueOrDefault(nameof(NombreOrganizacionActual), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(NombreOrganizacionActual), value); }
        }

        public static bool Registrado
        {
            get { return AppSettings.GetValueOrDefault(nameof(Registrado), false); }
            set { AppSettings.AddOrUpdateValue(nameof(Registrado), value); }
        }

        public static bool Confirmado
        {
            get { return AppSettings.GetValueOrDefault(nameof(Confirmado), false); }
            set { AppSettings.AddOrUpdateValue(nameof(Confirmado), value); }
        }

        public static bool RecordarContrasena
        {
            // Defaults to true, unlike the other flags in this class, which default to false.
            get { return AppSettings.GetValueOrDefault(nameof(RecordarContrasena), true); }
            set { AppSettings.AddOrUpdateValue(nameof(RecordarContrasena), value); }
        }

        public static bool PerfilCompletado
		{
			get { return AppSettings.GetValueOrDefault(nameof(PerfilCompletado), false); }
			set { AppSettings.AddOrUpdateValue(nameof(PerfilCompletado), value); }
		}

		public static bool CuestionarioCovidCompletado
		{
			get { return AppSettings.GetValueOrDefault(nameof(CuestionarioCovidCompletado), false); }
			set { AppSettings.AddOrUpdateValue(nameof(CuestionarioCovidCompletado), value); }
		}

		public static int IdEstacion
		{
			// An absent value reads as 0, while the organization id uses -1.
			get { return AppSettings.GetValueOrDefault(nameof(IdEstacion), 0); }
			set { AppSettings.AddOrUpdateValue(nameof(IdEstacion), value); }
		}

		public static int Notificaciones
		{
			get { return AppSettings.GetValueOrDefault(nameof(Notificaciones), 0); }
			set { AppSettings.AddOrUpdateValue(nameof(Notificaciones), value); }
		}

		public static string NotificationParameters
		{
			get { return AppSettings.GetValueOrDefault(nameof(NotificationParameters), ""); }
			set { AppSettings.AddOrUpdateValue(nameof(NotificationParameters), value); }
		}

		public static string NotificationPageToOpen
		{
			get { return AppSettings.GetValueOrDefault(nameof(NotificationPageToOpen), ""); }
			set { AppSettings.AddOrUpdateValue(nameof(NotificationPageToOpen), value); }
		}

		public static int Platform
		{
			// An absent value reads as 1.
			get { return AppSettings.GetValueOrDefault(nameof(Platform), 1); }
			set { AppSettings.AddOrUpdateValue(nameof(Platform), value); }
		}

		public static string RegistrationId
		{
			get { return AppSettings.GetValueOrDefault(nameof(RegistrationId), ""); }
			set { AppSettings.AddOrUpdateValue(nameof(RegistrationId), value); }
		}

		public static string DeviceId
		{
			get { return AppSettings.GetValueOrDefault(nameof(DeviceId), ""); }
			set { AppSettings.AddOrUpdateValue(nameof(DeviceId), value); }
		}

		public static string Culture
		{
			// An absent value reads as "es".
			get => AppSettings.GetValueOrDefault(nameof(Culture), "es");
			set => AppSettings.AddOrUpdateValue(nameof(Culture), value);
		}
	}
}
