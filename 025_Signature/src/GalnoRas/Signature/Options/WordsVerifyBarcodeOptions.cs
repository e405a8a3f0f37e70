using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The barcode verify options for words documents
    /// </summary>
    public class WordsVerifyBarcodeOptions : VerifyBarcodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyBarcodeOptions"/> class.
        /// </summary>
        public WordsVerifyBarcodeOptions()
        {
            // Text is empty rather than null by default.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">The verification text.</param>
        public WordsVerifyBarcodeOptions(string text) : this()
        {
            // Runs after this(), so the given text replaces the empty default.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">The verification text.</param>
        /// <param name="encodeType">Type of the encode.</param>
        public WordsVerifyBarcodeOptions(string text, BarcodeType encodeType)
        {
            // Does not call this(), so Text comes straight from the argument, null included.
            Text = text;
            EncodeType = encodeType;
        }
    }
}
