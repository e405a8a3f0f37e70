using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The barcode signature options for words documents
    /// </summary>
    public class WordsBarcodeSignOptions : BarcodeSignOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsBarcodeSignOptions" /> class.
        /// </summary>
        public WordsBarcodeSignOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsBarcodeSignOptions" /> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public WordsBarcodeSignOptions(string text) : base(text)
        {
        }
    }
}
