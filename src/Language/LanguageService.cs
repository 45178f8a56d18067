using System;
using System.Globalization;
using System.Resources;

namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// Texts of the client in the current language
    /// </summary>
    public static class LanguageService
    {
        private static readonly ResourceManager Strings = new("Program.src.Language.Strings", typeof(LanguageService).Assembly);
        private static CultureInfo culture;

        /// <summary>
        /// Raised with the culture name after the language changes
        /// </summary>
        public static event EventHandler<string> LanguageChanged;

        /// <summary>
        /// Text of the key
        /// </summary>
        public static string GetString(string key)
        {
            return Strings.GetString(key, culture);
        }

        /// <summary>
        /// Text of the key, formatted with args
        /// </summary>
        public static string GetString(string key, params object[] args)
        {
            return string.Format(GetString(key), args);
        }

        /// <summary>
        /// Switches the language and raises LanguageChanged
        /// </summary>
        /// <param name="cultureID">The culture name, such as "pl".</param>
        public static void ChangeLanguage(string cultureID)
        {
            culture = CultureInfo.GetCultureInfo(cultureID);
            LanguageChanged?.Invoke(null, cultureID);
        }
    }
}
