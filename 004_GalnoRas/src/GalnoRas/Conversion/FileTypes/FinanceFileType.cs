using System;
using GalnoRas.Conversion.Options.Load;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;

namespace GalnoRas.Conversion.FileTypes
{
    /// <summary>
    /// See the list of Financial formats supported by GalnoRas.Conversion for .NET and learn about conversion features.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class FinanceFileType : FileType
    {
        #region FinanceFileType Methods

        /// <summary>
        /// XBRL format
        /// </summary>
        public static readonly FinanceFileType Xbrl = new FinanceFileType("xbrl", "Extensible Business Reporting Language.");

        /// <summary>
        /// iXBRL
        /// </summary>
        public static readonly FinanceFileType IXbrl = new FinanceFileType("ixbrl", "Inline XBRL.");

        /// <summary>
        /// Financial XML format
        /// </summary>
        public static readonly FinanceFileType Ofx = new FinanceFileType("ofx", "Open Financial Exchange, XML format.");
        #endregion

        #region ExcludedFinanceFileTypes Methods

        /// <summary>
        /// Excluded Financial types for supported source formats.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes =
        {
            Ofx
        };

        /// <summary>
        /// Excluded Financial types for supported target formats
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
        {
            Ofx
        };
        #endregion

        #region FinanceFileType Internal Methods
        /// <summary>
        /// The load options carry this instance as Format, so the exact finance type (Xbrl, IXbrl
        /// or Ofx) is kept.
        /// </summary>
        internal override LoadOptions __nce278e2a31ed9cf9a896481f()
        {
            return new FinanceLoadOptions { Format = this };
        }

        /// <summary>
        /// Ofx appears in both ExcludedSourceTypes and ExcludedTargetTypes, although it is still
        /// declared as a public type.
        /// </summary>
        internal override QuavaLioptions __ncd45826590877f8e5ed31445()
        {
            return new FinanceQuavaLioptions { Format = this };
        }
        #endregion
    }
}
