namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Signing slides document with barcode
    /// </summary>
    public class SlidesBarcodeSignOptions : BarcodeSignOptions
    {
        /// <summary>
        /// Create instance of SlidesBarcodeSignOptions
        /// </summary>
        public SlidesBarcodeSignOptions() : base()
        {
            
        }
        /// <summary>
        /// Create instance of SlidesBarcodeSignOptions
        /// </summary>
        /// <param name="text">text for barcode</param>
        public SlidesBarcodeSignOptions(string text) : base(text)
        {

        }
    }
}
