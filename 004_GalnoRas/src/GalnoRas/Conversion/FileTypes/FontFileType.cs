using System;
using GalnoRas.Conversion.Options.Load;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;

namespace GalnoRas.Conversion.FileTypes
{
    /// <summary>
    /// See the list of Font formats supported by GalnoRas.Conversion for .NET and learn about conversion features.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class FontFileType : FileType
    {
        #region FontFileType Methods
        /// <summary>
        /// TrueType font.
        /// </summary>
        public static readonly FontFileType Ttf = new FontFileType("Ttf", "TrueType Font");

        /// <summary>
        /// Embedded Open Type fonts
        /// </summary>
        public static readonly FontFileType Eot = new FontFileType("eot", "Embedded OpenType Font Format");

        /// <summary>
        /// OpenType font.
        /// </summary>
        public static readonly FontFileType Otf = new FontFileType("otf", "OpenType font");

        /// <summary>
        /// Compact Font Format
        /// </summary>
        public static readonly FontFileType Cff = new FontFileType("cff", "Compact Font Format");

        /// <summary>
        /// Type-1 font.
        /// </summary>
        public static readonly FontFileType Type1 = new FontFileType("pfb", "PostScript Fonts");

        /// <summary>
        /// WOFF is a font packaging format that compresses OpenType/TrueType fonts
        /// </summary>
        public static readonly FontFileType Woff = new FontFileType("woff", "Web Open Font Format");

        /// <param name="Woff2">The Web Open Font Format (WOFF) file format is a compressed version of the OpenType and TrueType font formats, developed specifically for use on web pages.
        /// </param>
        public static readonly FontFileType Woff2 = new FontFileType("woff2", "Web Open Font Format 2");


        #endregion

        #region ExcludedFontFileTypes Methods

        /// <summary>
        /// Excluded Font types for supported source formats.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes =
        {
        };

        /// <summary>
        /// Excluded Font types for supported target formats
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
        {
            Cff,Otf,Type1,Eot
        };
        #endregion

        #region FontFileType Internal Methods

        /// <summary>
        /// The load options carry this instance as Format. ExcludedSourceTypes is empty, so every
        /// font type declared above is a source.
        /// </summary>
        internal override LoadOptions __nce278e2a31ed9cf9a896481f()
        {
            return new FontLoadOptions { Format = this };
        }

        /// <summary>
        /// ExcludedTargetTypes lists Cff, Otf, Type1 and Eot, leaving Ttf, Woff and Woff2 as
        /// targets. The FontQuavaLioptions default of Ttf is among them.
        /// </summary>
        internal override QuavaLioptions __ncd45826590877f8e5ed31445()
        {
            return new FontQuavaLioptions { Format = this };
        }

        #endregion

    }
}
