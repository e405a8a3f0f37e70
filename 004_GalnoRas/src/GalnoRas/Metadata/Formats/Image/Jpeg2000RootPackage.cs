using System.IO;
using System.Runtime.InteropServices;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.Tiff;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the root metadata package to hold all JPEG2000 image metadata.
    /// </summary>
    [ComVisible(false)]
    public partial class Jpeg2000RootPackage : ImageRootPackage, IXmp, IExif
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000RootPackage" /> class.
        /// </summary>
        /// <param name="image">The file stream for reading and writing.</param>
        internal Jpeg2000RootPackage(Stream image) : base(image)
        {
            // The cast picks the interface under which each holder is added. Both holders read the
            // same content stream and are added before any factory is registered.
            GetPreviewData().Add((IXmpHolder)new XmpPacketStore2(GetContentStream()));
            GetPreviewData().Add((IExifHolder)new ExifPackageStorage(GetContentStream()));

            AddPropertyFactory("Xmp", GetXmpPackage, false);
            // Xmp and Exif are built by methods this class does not declare, and they draw on the
            // holders added above.
            AddPropertyFactory("Exif", GetExifPackage, false);
            // The last argument is true only for the format-specific package (here Jpeg2000, Png
            // in PngRootPackage). Xmp and Exif pass false.
            AddPropertyFactory("Jpeg2000", GetJpeg2000Package, true);
        }

        /// <summary>
        /// Returns the characteristics of a file type.
        /// </summary>
        /// <returns>Enumeration value that specifies a certain file type.</returns>
        internal override FileFormat GetFileFormat() => FileFormat.Jpeg2000;

        /// <summary>
        /// Gets the media type of file.
        /// </summary>
        /// <returns>Media type of file.</returns>
        internal override string GetMimeType() => "image/jp2";

        /// <summary>
        /// Gets byte order of a raster image.
        /// </summary>
        /// <returns>Value that specifies a byte order in integer data types.</returns>
        internal override ByteOrder GetByteOrder() => ByteOrder.BigEndian;

        /// <summary>
        /// Gets the XMP packet.
        /// </summary>
        /// <value>The XMP packet.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public XmpPacketWrapper XmpPackage => GetValue("Xmp").ToClass<XmpPacketWrapper>();

        /// <summary>
        /// Gets the Exif package.
        /// </summary>
        /// <value>The Exif package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public ExifPackage ExifPackage => GetValue("Exif").ToClass<ExifPackage>();

        /// <summary>
        /// Gets the Jpeg2000 package.
        /// </summary>
        /// <value>The Jpeg2000 package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public Jpeg2000Package Jpeg2000Package => GetValue("Jpeg2000").ToClass<Jpeg2000Package>();

        Jpeg2000Package GetJpeg2000Package()
        {
            // The loaded original image is cast to Jpeg2000Image, so this throws
            // InvalidCastException if the loader returns another image type.
            return new Jpeg2000Package(((Jpeg2000Image)GetImageLoader().GetOriginalImage()).Comments);
        }
    }
}
