/*
 * Describes WMF image files with fixed values: the Wmf format, the application/x-msmetafile MIME
 * type and little-endian byte order.
 */
using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents container metadata of an WMF image file.
    /// </summary>
    [ComVisible(false)]
    public class WmfRootPackage : ImageRootPackage
    {
        internal override FileFormat GetFileFormat()
        {
            return FileFormat.Wmf;
        }

        internal override string GetMimeType()
        {
            return "application/x-msmetafile";
        }

        /// <summary>
        /// Constant; nothing is read from the stream to decide it.
        /// </summary>
        internal override ByteOrder GetByteOrder()
        {
            return ByteOrder.LittleEndian;
        }
    }
}
