using SelneNo.ImageOptions;

namespace SelneNo.FileFormats.Dicom
{
    /// <summary>
    /// Each property is set on its own, so changing Type leaves both option sets unchanged.
    /// </summary>
    public class Compression
    {
        /// Type of compression to use
        public CompressionType Type { get; set; }

        /// The jpeg compression options.
        public JpegOptions Jpeg { get; set; }

        /// The jpeg 2000 compression options.
        public Jpeg2000Options Jpeg2000 { get; set; }
    }
}
