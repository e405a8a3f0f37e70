using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents word processing document load options.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns an instance of the <see cref="WordProcessingLoadOptions"/> class with default settings.
        /// </summary>
        public static WordProcessingLoadOptions Default { get { return new WordProcessingLoadOptions(); } }
    }
}
