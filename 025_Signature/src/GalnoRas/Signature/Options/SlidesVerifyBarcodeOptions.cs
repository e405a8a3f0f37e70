using GalnoRas.Signature.Domain;
using System;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Class SlidesVerifyBarcodeOptions
    /// </summary>
    public class SlidesVerifyBarcodeOptions : VerifyBarcodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyBarcodeOptions"/> class.
        /// </summary>
        public SlidesVerifyBarcodeOptions()
        {
            // The base constructor has already set Text empty, EncodeType null and MatchType
            // Exact. Validate rejects empty Text, so a value must be set before verification.
            Text = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public SlidesVerifyBarcodeOptions(string text)
        {
            // Text is taken as given, null included. Null fails Validate the same way empty text
            // does.
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesVerifyBarcodeOptions"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="encodeType">Type of the encode.</param>
        public SlidesVerifyBarcodeOptions(string text, BarcodeType encodeType)
        {
            Text = text;
            // A null encodeType is allowed. Validate checks the type only when one is set.
            EncodeType = encodeType;
        }
    }
}
