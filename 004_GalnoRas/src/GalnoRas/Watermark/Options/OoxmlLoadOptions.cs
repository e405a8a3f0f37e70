using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Allows to specify additional options when loading OOXML document
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class OoxmlLoadOptions : LoadOptions
    {
        /// <summary>
        /// Default options
        /// </summary>
        public static readonly OoxmlLoadOptions Default = new OoxmlLoadOptions();
    }
}
