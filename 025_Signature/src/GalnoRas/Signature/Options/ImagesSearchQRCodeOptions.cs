using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesSearchQRCodeOptions : SearchQRCodeOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSearchQRCodeOptions"/> class.
        /// </summary>
        public ImagesSearchQRCodeOptions()
        {            
            // Searching starts on page 1 unless the caller changes it. Page numbers count from 1.
            DocumentPageNumber = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSearchQRCodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Encoding type for barcode details.</param>
        public ImagesSearchQRCodeOptions(QRCodeType encodeType)
            : base(encodeType)
        {            
            // Runs after the base constructor, so it overrides any page number the base set.
            DocumentPageNumber = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSearchQRCodeOptions"/> class.
        /// </summary>
        /// <param name="encodeType">Encoding type for barcode details.</param>
        /// <param name="text">Barcode text.</param>
        public ImagesSearchQRCodeOptions(QRCodeType encodeType, string text)
            : base(encodeType, text)
        {            
            // Same page-1 default as the other constructors.
            DocumentPageNumber = 1;
        }

        #endregion
    }
}
