/*
 * Exposes WebP container metadata. The constructor adds XmpPackage2 readers over the content
 * stream to the preview data and registers factories for the "Xmp" and "Exif" properties, which
 * XmpPackage and ExifPackage read back by the same keys. Format, MIME type and byte order are
 * fixed constants, while the image size is read from the content stream on each call.
 */
using GalnoRas.Metadata.Common;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Xmp;
using System.Drawing;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents container metadata of an WEBP image file.
    /// </summary>
    /// <seealso cref="GalnoRas.Metadata.Standards.Xmp.IXmp" />
    /// <seealso cref="GalnoRas.Metadata.Standards.Exif.IExif" />
    [ComVisible(false)]
    public partial class WebPRootPackage : ImageRootPackage, IXmp, IExif
    {
        internal WebPRootPackage(Stream mainStream) : base(mainStream)
        {
            // Two separate XmpPackage2 instances are added, one cast to IPackageFactory and one to
            // IXmpPacketFactory, so each role is registered on its own.
            GetPreviewData().Add((IPackageFactory)new XmpPackage2(GetContentStream()));
            GetPreviewData().Add((IXmpPacketFactory)new XmpPackage2(GetContentStream()));

            // The keys "Xmp" and "Exif" must match the keys read by the XmpPackage and ExifPackage
            // getters.
            AddPropertyFactory("Xmp", new GalnoRas.Metadata.Common.Func<MetadataPackage>(CreateXmpPackage), false);
            AddPropertyFactory("Exif", new GalnoRas.Metadata.Common.Func<MetadataPackage>(CreateExifPackage), false);
        }

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        /// <value>
        /// XMP package.
        /// </value>
        public XmpPacketWrapper XmpPackage { get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); } }

        /// <summary>
        /// Gets the EXIF package.
        /// </summary>
        /// <value>
        /// EXIF package.
        /// </value>
        public ExifPackage ExifPackage { get { return GetValue("Exif").ToClass<ExifPackage>(); } }

        internal override FileFormat GetFileFormat()
        {
            return FileFormat.WebP;
        }

        internal override string GetMimeType()
        {
            return "image/webp";
        }

        internal override ByteOrder GetByteOrder()
        {
            return ByteOrder.LittleEndian;
        }

        internal override Size GetImageSize()
        {
            // Builds a fresh XmpPackage2 over the content stream on every call, so nothing is
            // cached between calls.
            return new XmpPackage2(GetContentStream()).GetImageSize();
        }
    }
}
