/*
 * Describes HEIF files and exposes XMP and EXIF packages read from the content stream. The
 * constructor registers an XMP handler and an EXIF reader with the preview data. It then adds
 * factories under the keys "Xmp" and "Exif", which the two getters read back. The image itself is
 * never decoded: the reported size is always 0 by 0, and preview generation throws.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Xmp;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides methods for reading and writing HEIF file format.
    /// </summary>
    [ComVisible(false)]
    public partial class HeifRootPackage : ImageRootPackage, IXmp, IExif
    {
        internal HeifRootPackage(Stream stream)
            : base(stream)
        {
            GetPreviewData().Register((IXmpHolder)new XmpHandler(GetContentStream()));
            GetPreviewData().Register((IExifHolder)new ExifFormat(GetContentStream()));
            AddPropertyFactory("Xmp", CreateXmpPackage, false);
            AddPropertyFactory("Exif", CreateExifPackage, false);
        }

        #region Properties

        /// <summary>
        /// Gets the XMP package of the file.
        /// </summary>
        public XmpPacketWrapper XmpPackage
        {
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }

        /// <summary>
        /// Gets the EXIF package of the file.
        /// </summary>
        public ExifPackage ExifPackage
        {
            get { return GetValue("Exif").ToClass<ExifPackage>(); }
        }

        #endregion

        internal override FileFormat GetFileFormat()
        {
            return Common.FileFormat.Heif;
        }

        internal override string GetMimeType()
        {
            return "image/heif";
        }

        internal override Common.ByteOrder GetByteOrder()
        {
            return Common.ByteOrder.BigEndian;
        }

        internal override Size GetImageSize()
        {
            // Overriding the base size skips the loader, so the inherited GetPages reports one
            // page of 0 by 0, and the type package also carries a zero size.
            return new Size(0, 0);
        }

        internal override PreviewGenerator4 GeneratePreview(Options.PreviewOptions previewOptions)
        {
            throw CreatePreviewException();
        }
    }
}
