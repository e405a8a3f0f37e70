using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The qr-code verify options for words documents
    /// </summary>
    public class WordsVerifyQRCodeOptions : VerifyQRCodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyQRCodeOptions"/> class.
        /// </summary>
        public WordsVerifyQRCodeOptions()
        {
            // Empty by default. VerifyQRCodeOptions.Validate rejects empty Text, so a text must be
            // set before validation passes.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">The verification text.</param>
        public WordsVerifyQRCodeOptions(string text) : this()
        {
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">The verification text.</param>
        /// <param name="encodeType">Type of the encode.</param>
        public WordsVerifyQRCodeOptions(string text, QRCodeType encodeType)
        {
            // Does not call this(); Text is taken straight from the argument, and a null or empty
            // text fails validation.
            Text = text;
            EncodeType = encodeType;
        }
    }
}
