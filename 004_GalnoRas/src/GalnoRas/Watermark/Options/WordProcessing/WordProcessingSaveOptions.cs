using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Save options for word processing documents. Default returns a new instance on every read.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingSaveOptions : SaveOptions
    {
        /// <summary>
        /// Gets an instance of the <see cref="WordProcessingSaveOptions"/> class with default settings.
        /// </summary>
        public static WordProcessingSaveOptions Default { get { return new WordProcessingSaveOptions(); } }
    }
}
