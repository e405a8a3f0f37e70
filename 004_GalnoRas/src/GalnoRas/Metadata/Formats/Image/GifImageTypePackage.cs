using GalnoRas.Metadata.Common;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides access to GIF image package type information.
    /// </summary>
    [ComVisible(false)]
    public class GifImageTypePackage : ImageTypePackage
    {
        /// <summary>
        /// Format, MIME type and little-endian byte order are fixed for GIF. Only the version and
        /// content type vary per file.
        /// </summary>
        internal GifImageTypePackage(string version, string contentType, Size size)
            : base(FileFormat.Gif, "image/gif", contentType, size, ByteOrder.LittleEndian)
        {
            SetVersion(version);
        }

        /// <summary>
        /// Gets the GIF byte version.
        /// </summary>
        public string Version
        {
            get { return GetValue(nameof(Version)).ToClass<string>(); }
        }

        private void SetVersion(string value)
        {
            this.SetValue(nameof(Version), value);
        }
    }
}
