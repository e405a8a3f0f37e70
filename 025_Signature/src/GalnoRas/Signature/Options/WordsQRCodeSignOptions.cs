using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The qr-code signature options for words documents
    /// </summary>
    public class WordsQRCodeSignOptions : QRCodeSignOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsQRCodeSignOptions" /> class.
        /// </summary>
        public WordsQRCodeSignOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsQRCodeSignOptions" /> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public WordsQRCodeSignOptions(string text) : base(text)
        {
        }
    }
}
