using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo.FileFormats.Jpeg;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Exif.MakerNote;
using GalnoRas.Metadata.Standards.Iptc;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the root metadata package to hold all JPEG image metadata.
    /// </summary>
    [ComVisible(false)]
    public partial class JpegRootPackage : ImageRootPackage, IXmp, IExif, IIptc
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JpegRootPackage" /> class.
        /// </summary>
        /// <param name="image">The file stream for reading and writing.</param>
        internal JpegRootPackage(Stream image) : base(image)
        {
            // Unlike the other holders, the XMP handler gets the stream passed to the constructor
            // rather than GetContentStream().
            GetPreviewData().Add((IXmpHolder)new XmpMetadataHandler3(image));
            GetPreviewData().Add((IExifHolder)new ExifJpegReader(GetContentStream()));
            GetPreviewData().Add((IIptcSource)new IptcResourceStream(GetContentStream()));
            // This is the block that Sanitize removes as a whole.
            GetPreviewData().Add((IImageResources)new ImageResourceReader(GetContentStream()));

            AddPropertyFactory("Xmp", GetXmpPackage, false);
            AddPropertyFactory("Exif", GetExifPackage, false);
            AddPropertyFactory("Iptc", GetIptcPackage, false);
            AddPropertyFactory("ImageResources", GetImageResourcePackage, false);
            // MakerNote has a factory but no holder in the preview data. GetMakerNotePackage
            // builds a new extractor over the content stream each time it runs.
            AddPropertyFactory("MakerNote", GetMakerNotePackage, false);
        }

        /// <summary>
        /// Returns the characteristics of a file type.
        /// </summary>
        /// <returns>Enumeration value that specifies a certain file type.</returns>
        internal override FileFormat GetFileFormat() => FileFormat.Jpeg;

        /// <summary>
        /// Gets the media type of file.
        /// </summary>
        /// <returns>Media type of file.</returns>
        internal override string GetMimeType() => "image/jpeg";

        /// <summary>
        /// Gets byte order of a raster image.
        /// </summary>
        /// <returns>Value that specifies a byte order in integer data types.</returns>
        internal override ByteOrder GetByteOrder() => ByteOrder.BigEndian;

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        /// <value>The XMP package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public XmpPacketWrapper XmpPackage => GetValue("Xmp").ToClass<XmpPacketWrapper>();

        /// <summary>
        /// Gets the Exif package.
        /// </summary>
        /// <value>The Exif package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public ExifPackage ExifPackage => GetValue("Exif").ToClass<ExifPackage>();

        /// <summary>
        /// Gets the IPTC record set.
        /// </summary>
        /// <value>The IPTC package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public IptcRecordSet IptcPackage => GetValue("Iptc").ToClass<IptcRecordSet>();

        /// <summary>
        /// Gets the Image Resource package.
        /// </summary>
        /// <value>The Image Resource package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public ImageResourcePackage ImageResourcePackage => GetValue("ImageResources").ToClass<ImageResourcePackage>();

        /// <summary>
        /// Gets the Maker Note package.
        /// </summary>
        /// <value>The Maker Note package.</value>
        /// <exception cref="System.InvalidCastException">Invalid value type.</exception>
        public MakerNotePackage MakerNotePackage => GetValue("MakerNote").ToClass<MakerNotePackage>();

        /// <summary>
        /// Returns a list of barcode types detected in the image.
        /// </summary>
        /// <returns>Array of barcode types as strings.</returns>
        /// <exception cref="MetadataException">Failed to read from stream.</exception>
        public string[] DetectBarcodeTypes()
        {
            // Fails before the stream is touched when the package is not loaded.
            if (!GetIsLoaded()) throw EvaluationMessages.CreateInspectionException();
            List<string> barcodeTypes = new List<string>();

            // A new scanner is made on every call, so each call scans the image again and nothing
            // is cached.
            BarcodeScanner barcodeReader = new BarcodeScanner(GetContentStream());
            foreach (CodeInfo bbox in barcodeReader.ReadBarcodes())
            {
                // One entry is added per detected code with no de-duplication, so a type repeats
                // when several codes of it are found. When none are found the result is an empty
                // array.
                barcodeTypes.Add(bbox.GetCodeName());
            }

            return barcodeTypes.ToArray();
        }

        /// <summary>
        /// Remove all sensitive metadata possibly containing credentials.
        /// </summary>
        /// <remarks>This method can remove the fields that are outside available packages and properties.</remarks>
        /// <returns>The number of properties that were removed.</returns>
        /// <exception cref="MetadataException">Failed to read from stream.</exception>
        /// <exception cref="MetadataException">Failed to write to stream.</exception>
        public override int Sanitize()
        {
            // The whole image resource block counts as one removal, however many resources it
            // holds.
            int removed = 0;
            // Reading the property goes through the ImageResources factory. A null result means
            // there is no block, so nothing is removed or counted.
            if (ImageResourcePackage != null)
            {
                RemoveImageResourcePackage();
                removed++;
            }
            // The base sanitize runs after the resource block is removed, and its count is added
            // to this one.
            return removed + base.Sanitize();
        }

        MakerNotePackage GetMakerNotePackage()
        {
            ExifMakerNoteExtractor extractor = new ExifMakerNoteExtractor(GetContentStream());
            return extractor.ReadMakerNote();
        }
    }
}
