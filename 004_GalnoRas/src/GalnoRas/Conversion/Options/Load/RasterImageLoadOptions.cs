using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Integration.Ocr;
using GalnoRas.Conversion.Integration.Heic;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// LoadOptions for image files (.jpeg .gif .bmp .tiff .webp .png)
    /// </summary>
    [System.SerializableAttribute()]
    [ComVisibleAttribute(false)]
    public sealed class RasterImageLoadOptions : BaseImageLoadOptions
    {
        /// <summary>
        /// This flag is only ever set to true, through SetOcrConnector. Nothing here turns OCR off
        /// again.
        /// </summary>
        private bool isOcrConverterMode;
        private IOcrConnector ocrConverter;
        private VectorizationOptions _vectorizationOptions;
        private IHeicConnector heicConverter;

        /// <summary>
        ///  Initializes a new instance of the <see cref="RasterImageLoadOptions"/> class.
        /// </summary>
        public RasterImageLoadOptions()
        {
            // VectorizationOptions starts non-null, but its setter also accepts null.
            VectorizationOptions = new VectorizationOptions();
        }

        /// <summary>
        /// A type of a loaded document.
        /// </summary>
        public new ImageFileType Format
        {
            get => base.Format;
            set => base.Format = value;
        }

        internal bool GetOcrEnabled() => isOcrConverterMode;

        private void SetOcrEnabled(bool value) => isOcrConverterMode = value;

        internal IOcrConnector GetOcrConnector() => ocrConverter;

        private void StoreOcrConnector(IOcrConnector value) => ocrConverter = value;

        /// <summary>
        /// Sets the OCR connector. 
        /// </summary>
        /// <param name="ocrConnector"> The OCR connector. </param>
        public void SetOcrConnector(IOcrConnector ocrConnector)
        {
            // A null connector is ignored without an exception. The earlier connector and the OCR
            // flag stay as they were.
            if (ocrConnector == null) return;
            StoreOcrConnector(ocrConnector);
            SetOcrEnabled(true);
        }

        /// <summary>
        /// Gets or sets the image vectorization options.
        /// </summary>
        /// <value>
        /// The image vectorization options.
        /// </value>
        public VectorizationOptions VectorizationOptions
        {
            get => _vectorizationOptions;
            set => _vectorizationOptions = value;
        }

        internal IHeicConnector GetHeicConnector() => heicConverter;

        private void StoreHeicConnector(IHeicConnector value) => heicConverter = value;

        /// <summary>
        /// Sets the HEIC connector. 
        /// </summary>
        /// <param name="heicConnector"> The HEIC connector. </param>
        public void SetHeicConnector(IHeicConnector heicConnector)
        {
            if (heicConnector == null) return;
            // Setting a HEIC connector also forces Format to Heic, overwriting any earlier format.
            // Assigning Format afterwards changes it again while the connector stays stored.
            Format = ImageFileType.Heic;
            StoreHeicConnector(heicConnector);
        }

        /// <summary>
        /// Only the OCR flag enters equality, not the OCR or HEIC connectors, so instances holding
        /// different connectors can still compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return DefaultFont;
            yield return GetOcrEnabled();
            yield return VectorizationOptions;
        }
    }
}
