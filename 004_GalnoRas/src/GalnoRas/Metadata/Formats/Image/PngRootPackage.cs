using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Xmp;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the root metadata package to hold all PNG image metadata.
    /// </summary>
    [ComVisible(false)]
    public partial class PngRootPackage : ImageRootPackage, IXmp, IExif
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PngRootPackage"/> class.
        /// </summary>
        /// <param name="image">The file stream for reading and writing.</param>
        internal PngRootPackage(Stream image)
            : base(image)
        {
            // Both holders wrap the content stream. They are added before the factories are
            // registered, with the cast choosing the interface each is added under.
            GetPreviewData().Add((IXmpHolder)new PngXmpWriter(GetContentStream()));
            GetPreviewData().Add((IExifHolder)new ExifMetadataHandler(GetContentStream()));

            AddPropertyFactory("Xmp", GetXmpPackage, false);
            AddPropertyFactory("Exif", GetExifPackage, false);
            // True only for the format-specific package, as with Jpeg2000 in Jpeg2000RootPackage.
            // Xmp and Exif pass false.
            AddPropertyFactory("Png", GetPngPackage, true);
        }

        /// <summary>
        /// Returns the characteristics of a file type.
        /// </summary>
        /// <returns>Enumeration value that specifies a certain file type.</returns>
        internal override FileFormat GetFileFormat() => FileFormat.Png;

        /// <summary>
        /// Gets the media type of file.
        /// </summary>
        /// <returns>Media type of file.</returns>
        internal override string GetMimeType() => "image/png";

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
        /// Gets the PNG package.
        /// </summary>
        /// <value>The PNG package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public PngPackage PngPackage => GetValue("Png").ToClass<PngPackage>();

        /// <summary>
        /// This is the factory behind the "Png" key, so it runs through the PngPackage getter.
        /// </summary>
        PngPackage GetPngPackage()
        {
            // A new reader is made on each call. All text chunks are read into one array, which
            // the package stores as its TextChunks value.
            PngTextChunkReader handler = new PngTextChunkReader(GetContentStream());
            return new PngPackage(handler.ReadAllChunks());
        }
    }
}
