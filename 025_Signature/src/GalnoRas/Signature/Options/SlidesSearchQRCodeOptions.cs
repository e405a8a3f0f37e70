using GalnoRas.Signature.Domain;
using System;

#region SlidesSearchQRCodeOptions
#if REALENVIRONMENT

using Aspose.Slides;

#endif
#endregion

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Class SlidesSearchQRCodeOptions
    /// </summary>
    public class SlidesSearchQRCodeOptions : SearchQRCodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchQRCodeOptions"/> class.
        /// </summary>
        public SlidesSearchQRCodeOptions()
        {
            DocumentPageNumber = 1; //by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchQRCodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Type of the encode.</param>
        public SlidesSearchQRCodeOptions(QRCodeType encodeType)
            : base(encodeType)
        {
            DocumentPageNumber = 1; //by default
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesSearchQRCodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Type of the encode.</param>
        /// <param name="text">The barcode text content.</param>
        public SlidesSearchQRCodeOptions(QRCodeType encodeType, string text)
            : base(encodeType, text)
        {
            DocumentPageNumber = 1; //by default
        }

        
    }
}
