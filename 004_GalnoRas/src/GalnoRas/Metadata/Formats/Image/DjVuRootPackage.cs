#nullable enable
using GalnoRas.Metadata.Common;
using SelneNo.FileFormats.Djvu;

namespace GalnoRas.Metadata.Formats.Image
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents root metadata package for DjVu image file formats.
    /// </summary>
    [ComVisible(false)]
    public class DjVuRootPackage : ImageRootPackage
    {
        /// <summary>
        /// Gets the file format.
        /// </summary>
        internal override FileFormat GetFileFormat() => FileFormat.DjVu;

        /// <summary>
        /// MIME type reported for DjVu files.
        /// </summary>
        internal override string GetMimeType() => "image/x-djvu";

        /// <summary>
        /// Reports big-endian for DjVu files. This differs from DICOM, which reports Unknown.
        /// </summary>
        internal override ByteOrder GetByteOrder() => ByteOrder.BigEndian;
    }
}
