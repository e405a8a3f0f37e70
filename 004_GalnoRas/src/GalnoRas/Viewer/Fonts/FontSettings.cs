using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Fonts
{
    /// <summary>
    /// Font settings.
    /// </summary>
    [ComVisible(false)]
    public static class FontSettings
    {
        /// <summary>
        /// Serialises only the calls that go through this class; code that reaches the registry
        /// directly is not covered by this lock.
        /// </summary>
        private static readonly object lockObject = new object();

        /// <summary>
        /// Sets the font sources.
        /// </summary>
        /// <param name="fontSources">The font sources.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="fontSources"/> is null.</exception>
        public static void SetFontSources(params IFontSource[] fontSources)
        {
            // Calling with no arguments passes an empty array, not null. Null elements inside the
            // array are not checked here.
            if (fontSources == null)
                throw new ArgumentNullException(nameof(fontSources), "Font source can't be null.");

            lock (lockObject)
            {
                HandlerHub.FontSourceRegistry.SetFontSources((IEnumerable<IFontSource>)fontSources);
            }
        }

        /// <summary>
        /// Resets the font sources.
        /// </summary>
        public static void ResetFontSources()
        {
            lock (lockObject)
            {
                HandlerHub.FontSourceRegistry.ResetFontSources();
            }
        }
    }
}
