/*
 * Persists the current user's id and name as strings through the cross-platform settings plugin,
 * reading each back with an empty-string default when nothing has been stored yet.
 */
using System.Runtime.CompilerServices;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace FenviVia.ViewModel.Core
{
    public static class Settings
    {
        private static ISettings AppSettings => CrossSettings.Current;

        #region Settings Variables

        private static readonly string SettingsDefault = string.Empty;

        #endregion

        #region Propiedades

        /// <summary>
        /// Each value is stored under its property name through nameof, so renaming a property
        /// changes its key and loses any value saved under the old name.
        /// </summary>
        public static string IdUser
        {
            get => AppSettings.GetValueOrDefault(nameof(IdUser), SettingsDefault);
            set => AppSettings.AddOrUpdateValue(nameof(IdUser), value);
        }
        public static string NombreUser
        {
            get => AppSettings.GetValueOrDefault(nameof(NombreUser), SettingsDefault);
            set => AppSettings.AddOrUpdateValue(nameof(NombreUser), value);
        }

        #endregion
    }
}
