/*
 * Holds the settings used when loading a JPEG image, on top of the shared load options. Decoder
 * quality is public, while two table arrays and the compression color mode are set and read only
 * inside the assembly, through paired get and set methods. Each getter returns whatever its setter
 * last stored, with no checks or conversion.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;

namespace SelneNo.ImageLoadOptions
{
    /// <summary>
    /// Jpeg Load Options
    /// </summary>
    public class JpegLoadOptions : LoadOptions
    {
        private JpegDecoderQuality jpegDecoderQuality;

        /// <summary>
        /// Stays null until SetQuantizationTables is called, so GetQuantizationTables returns null
        /// before that.
        /// </summary>
        private HuffmanTable[] quantizationTables;

        private JpegQuantTable[] advancedHuffmanTables;
        
        /// <summary>
        /// Starts as Auto, so GetColorMode returns Auto until SetColorMode is called.
        /// </summary>
        private SelneNo.FileFormats.Jpeg.JpegCompressionColorMode colorType = SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Auto;

        /// <summary>
        /// Initializes a new instance of the <see cref = "JpegLoadOptions" /> class. 
        /// </summary>
        public JpegLoadOptions()
        {
        }

        /// <summary>
        /// A quality of decoded image
        /// </summary>
        public JpegDecoderQuality JpegDecoderQuality
        {
            get { return this.jpegDecoderQuality; }
            set { this.jpegDecoderQuality = value; }
        }

        internal HuffmanTable[] GetQuantizationTables()
        {
            return this.quantizationTables;
        }

        internal void SetQuantizationTables(HuffmanTable[] quantizationTables)
        {
            // Only the array reference is stored, so later changes to the caller's array show
            // through GetQuantizationTables.
            this.quantizationTables = quantizationTables;
        }

        internal JpegQuantTable[] GetHuffmanTables()
        {
            return this.advancedHuffmanTables;
        }

        internal void SetHuffmanTables(JpegQuantTable[] advancedHuffmanTables)
        {
            // Same as above: the array is kept by reference, and null is accepted.
            this.advancedHuffmanTables = advancedHuffmanTables;
        }

        /// <summary>
        /// Compression color mode
        /// </summary>
        internal JpegCompressionColorMode GetColorMode()
        {
            return this.colorType;
        }

        internal void SetColorMode(JpegCompressionColorMode colorType)
        {
            this.colorType = colorType;
        }
    }
}
