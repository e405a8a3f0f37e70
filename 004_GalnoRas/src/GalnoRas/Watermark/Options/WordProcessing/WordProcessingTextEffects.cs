using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents Word Art text watermark effects and properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingTextEffects : GalnoRas.Watermark.Contents.OfficeTextEffects, IWordProcessingWatermarkEffects
    {
        /// <summary>
        /// Gets the default instance of the <see cref="WordProcessingTextEffects"/> class.
        /// FlipOrientation =  WordProcessingFlipOrientation.None
        /// </summary>
        public static readonly WordProcessingTextEffects Default = new WordProcessingTextEffects();

        /// <summary>
        /// Gets or sets the shape text flip orientation.
        /// </summary>
        public WordProcessingFlipOrientation FlipOrientation { get; set; }

        /// <summary>
        /// Default is one shared instance with a settable FlipOrientation. Changing
        /// Default.FlipOrientation therefore changes it for every user of Default.
        /// </summary>
        public WordProcessingTextEffects()
        {
            this.FlipOrientation = WordProcessingFlipOrientation.None;
        }
    }
}
