namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Signing slides document with QR code
    /// </summary>
    public class SlidesQRCodeSignOptions : QRCodeSignOptions
    {
        /// <summary>
        /// Create instance of SlidesQRCodeSignOptions
        /// </summary>
        public SlidesQRCodeSignOptions() : base()
        {
        }

        /// <summary>
        /// Create instance of SlidesQRCodeSignOptions
        /// </summary>
        /// <param name="text">Text for barcode</param>
        public SlidesQRCodeSignOptions(string text) : base(text)
        {

        }
    }
}
