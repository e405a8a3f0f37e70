using GalnoRas.Signature.Domain;
using System;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Class SlidesVerifyQRCodeOptions
    /// </summary>
    public class SlidesVerifyQRCodeOptions : VerifyQRCodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyQRCodeOptions"/> class.
        /// </summary>
        public SlidesVerifyQRCodeOptions()
        {
            // Text starts empty, so a value must be assigned before it can match anything.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public SlidesVerifyQRCodeOptions(string text)
        {
            // Text is taken as given, null included.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyQRCodeOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="encodeType">Type of the encode.</param>
        public SlidesVerifyQRCodeOptions(string text, QRCodeType encodeType)
        {
            Text = text;
            EncodeType = encodeType;
        }
    }
}
