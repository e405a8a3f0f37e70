using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Localization
{
    /// <summary>
    /// List of all supported locales.
    /// </summary>
    [ComVisible(false)]
    public static class SupportedLocales
    {
        /// <summary>
        /// Full list of supported locales.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly IEnumerable<string> Supported = new List<string>() { "en-US" };

        /// <summary>
        /// Checks if specified culture is supported.
        /// </summary>
        /// <param name="culture">Culture to check.</param>
        /// <returns>Returns <see cref="bool"/> indication is specified <paramref name="culture" /> is supported or not.</returns>
        public static bool IsLocaleSupported(string culture)
        {
            // Exact, case-sensitive match, so "en-us" is not supported; null returns false.
            return Supported.Any(c => c == culture);
        }

        /// <summary>
        /// Checks if specified culture is supported.
        /// </summary>
        /// <param name="culture">Culture to check.</param>
        /// <returns>Returns <see cref="bool"/> indication is specified <paramref name="culture" /> is supported or not.</returns>
        public static bool IsLocaleSupported(CultureInfo culture)
        {
            // ToString gives the culture name, so en-US matches. The invariant culture gives an
            // empty name and is not supported; a null culture throws NullReferenceException.
            var strCulture = culture.ToString();

            return Supported.Any(c => c == strCulture);
        }
    }
}
