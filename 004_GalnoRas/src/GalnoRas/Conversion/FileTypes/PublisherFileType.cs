using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    /// <summary>
    /// See the list of supported Publisher formats by GalnoRas.Conversion for .NET and learn about conversion features
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class PublisherFileType : FileType
    {
        #region PublisherFileType Methods

        /// <summary>
        /// Publisher Format
        /// </summary>
        public static readonly PublisherFileType Pub = new PublisherFileType("pub", "Microsoft Publisher format");

        #endregion

        #region ExcludedPublisherFileTypes Methods

        /// <summary>
        /// Excluded Publisher types for supported source formats.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[]
        {

        };

        /// <summary>
        /// Excluded Publisher types for supported target formats.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[]
        {

        };
        #endregion

        #region PublisherFileType Internal Methods

        /// <summary>
        /// Unlike the finance and font types, this does not set Format on the load options. No
        /// convert-options override is given here, so the FileType behaviour applies. Both
        /// exclusion arrays are empty.
        /// </summary>
        internal override LoadOptions __nce278e2a31ed9cf9a896481f() { return new PublisherLoadOptions(); }

        #endregion
    }
}
