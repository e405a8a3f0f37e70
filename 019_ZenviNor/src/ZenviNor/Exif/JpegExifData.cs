namespace ZenviNor.Exif
{
    using System;
    using System.Collections.Generic;
    using ZenviNor.Exif.Enums;
    using ZenviNor.FileFormats.Tiff;
    using ZenviNor.FileFormats.Tiff.FileManagement;
    using ZenviNor.FileFormats.Tiff.TiffTagTypes;

    /// <summary>
    /// Represents Jpeg specific Exif data
    /// </summary>
    public sealed class JpegExifData : ExifData
    {
        /// <summary>
        /// Max Exif segment size
        /// </summary>
        public const int MaxExifSegmentSize = 65528;

        /// <summary>
        /// Exif thumbnail image
        /// </summary>
        private RasterImage thumbnail;

        /// <summary>
        /// Gets or sets the name of the camera owner, stored as an ASCII string.
        /// </summary>
        public string Artist
        {
            get => this.GetTiffStringValue(315);

            set => this.SetTiffStringValue(315, value, -1);
        }

        /// <summary>
        /// Gets or sets the number of bits per component.
        /// </summary>
        public ushort[] BitsPerSample
        {
            get => this.GetTiffShortArray(258);

            set => this.SetTiffShortArray(258, value, -1);
        }

        /// <summary>
        /// Gets or sets the compression scheme used for the image data.
        /// </summary>
        public ushort Compression
        {
            get => this.GetTiffShortValue(259, 0);

            set => this.SetTiffShortValue(259, value, -1);
        }

        /// <summary>
        /// Gets or sets copyright information.
        /// </summary>
        public string Copyright
        {
            get => this.GetTiffStringValue(33432);

            set => this.SetTiffStringValue(33432, value, -1);
        }

        /// <summary>
        /// Gets or sets the date and time of image creation.
        /// </summary>
        public string DateTime
        {
            get => this.GetTiffStringValue(306);

            set => this.SetTiffStringValue(306, value, -1);
        }

        /// <summary>
        /// Gets or sets image descriptive information.
        /// </summary>
        public string ImageDescription
        {
            get => this.GetTiffStringValue(270);

            set => this.SetTiffStringValue(270, value, -1);
        }

        /// <summary>
        /// Gets or sets value of the number of rows(height) of primary image data.
        /// </summary>
        public uint ImageLength
        {
            // The value may be stored either as a short or as a long, and is read back as a uint
            // in both cases.
            get => this.GetShortOrLong(257);

            set => this.SetShortOrLong(257, value, -1);
        }

        /// <summary>
        /// Gets or sets value of the number of columns(width) of primary image data.
        /// </summary>
        public uint ImageWidth
        {
            get => this.GetShortOrLong(256);

            set => this.SetShortOrLong(256, value, -1);
        }

        /// <summary>
        /// Gets or sets the Tiff file model as a compound property which returns the model name.
        /// </summary>
        public string Model
        {
            get => this.GetTiffStringValue(272);

            set => this.SetTiffStringValue(272, value, -1);
        }

        /// <summary>
        /// Gets or sets image orientation.
        /// </summary>
        public ExifOrientation Orientation
        {
            // When the tag is missing, this returns 1 rather than 0.
            get => (ExifOrientation)(this.GetTiffShortValue(274, 1));

            set => this.SetTiffShortValue(274, (ushort)value, -1);
        }

        /// <summary>
        /// Gets or sets Photometric interpretation.
        /// </summary>
        public ushort PhotometricInterpretation
        {
            get => this.GetTiffShortValue(262, 0);

            set => this.SetTiffShortValue(262, value, -1);
        }

        /// <summary>
        /// Gets or sets Planar configuration.
        /// </summary>
        public ushort PlanarConfiguration
        {
            get => this.GetTiffShortValue(284, 0);

            set => this.SetTiffShortValue(284, value, -1);
        }

        /// <summary>
        /// Gets or sets chromaticity of the primaries.
        /// </summary>
        public TiffRational[] PrimaryChromaticities
        {
            get => this.GetTiffRationalArray(319);

            set => this.SetTiffRationalArray(319, value, -1);
        }

        /// <summary>
        /// Gets or sets the reference black point value and reference white point value.
        /// </summary>
        public TiffRational[] ReferenceBlackWhite
        {
            get => this.GetTiffRationalArray(532);

            set => this.SetTiffRationalArray(532, value, -1);
        }

        /// <summary>
        /// Gets or sets Resolution unit.
        /// </summary>
        public ExifUnit ResolutionUnit
        {
            // When the tag is missing, this returns 2.
            get => ((ExifUnit)(this.GetTiffShortValue(296, 2)));

            set => this.SetTiffShortValue(296, (ushort)value, -1);
        }

        /// <summary>
        /// Gets or sets Number of components in a pixel.
        /// </summary>
        public ushort SamplesPerPixel
        {
            get => this.GetTiffShortValue(277, 0);

            set => this.SetTiffShortValue(277, value, -1);
        }

        /// <summary>
        /// Gets or sets Software used.
        /// </summary>
        public string Software
        {
            get => this.GetTiffStringValue(305);

            set => this.SetTiffStringValue(305, value, -1);
        }

        /// <summary>
        /// Gets or sets Exif thumbnail image.
        /// </summary>
        public RasterImage Thumbnail
        {
            get => this.thumbnail;

            // The thumbnail is only stored here. It is encoded when SerializeExifData runs, and
            // null means no IFD1 is written.
            set => this.thumbnail = value;
        }

        /// <summary>
        /// Gets or sets a transfer function for the image described in tabular style.
        /// </summary>
        public ushort[] TransferFunction
        {
            get => this.GetTiffShortArray(301);

            set => this.SetTiffShortArray(301, value, -1);
        }

        /// <summary>
        /// Gets or sets XResolution size for display.
        /// </summary>
        public TiffRational XResolution
        {
            get => this.GetTiffRationalValue(282);

            set => this.SetTiffRational(282, value, -1);
        }

        /// <summary>
        /// Gets or sets the matrix coefficients for transformation from RGB to YCbCr image data.
        /// </summary>
        public TiffRational[] YCbCrCoefficients
        {
            get => this.GetTiffRationalArray(529);

            set => this.SetTiffRationalArray(529, value, -1);
        }

        /// <summary>
        /// Gets or sets the positioning of subsampled chrominance components relative to luminance samples for DCF image data.
        /// </summary>
        public ExifYCbCrPositioning YCbCrPositioning
        {
            get => (ExifYCbCrPositioning)(this.GetTiffShortValue(531, 1));

            set => this.SetTiffShortValue(531, (ushort)value, -1);
        }

        /// <summary>
        /// Gets or sets the sampling ratio of chrominance components in relation to the luminance component for DCF image data.
        /// </summary>
        public ushort[] YCbCrSubSampling
        {
            get => this.GetTiffShortArray(530);

            set => this.SetTiffShortArray(530, value, -1);
        }

        /// <summary>
        /// Gets or sets YResolution size for display.
        /// </summary>
        public TiffRational YResolution
        {
            get => this.GetTiffRationalValue(283);

            set => this.SetTiffRational(283, value, -1);
        }

        /// <summary>
        /// Serializes Exif data to the byte array which can be stored in Exif APP1 segment.
        /// </summary>
        /// <returns>Data bytes.</returns>
        public byte[] SerializeExifData()
        {
            using (StreamContainer container = new StreamContainer(new System.IO.MemoryStream(), true))
            {
                TiffStreamWriter writer = new TiffStreamWriter(container);

                // Copies are taken so that AddMissingTags can append default entries for this one
                // output without changing the tags stored on this instance.
                List<TiffDataType> common = new List<TiffDataType>(CommonTags);
                List<TiffDataType> exif = new List<TiffDataType>(ExifTags);
                TiffDataType[] gps = GPSTags;
                // These are the same list objects as common and exif, not copies, so the defaults
                // added below also end up in combined and exifIfd.
                List<TiffDataType> combined = common;
                List<TiffDataType> exifIfd = exif;

                // Add some tags required in Exif segment.
                // Set DPI
                this.AddMissingTags(common, exif);

                // The directory must be built after AddMissingTags, or the default entries would
                // be left out of IFD0.
                TiffDirectory ifd0 = new TiffDirectory(combined.ToArray(), exifIfd.ToArray(), gps, null, false);

                // The header has to come first. IFD0 starts at the position the writer has reached
                // after it, and every offset below is measured from there.
                TiffDirectory.WriteTiffHeader(writer);

                // IFD0 Dir size
                long Dir0Size = ifd0.GetDirectorySize();

                // Offset to thumbnail data
                long offset = writer.Position + Dir0Size;

                // The last argument is true only when no thumbnail follows, so IFD1 is written
                // only when there is a thumbnail.
                ifd0.WriteDirectory(writer, offset, this.thumbnail == null);

                // Write thumbnail data
                if (this.thumbnail != null)
                {
                    // IFD1 tags describing the thumbnail
                    var ifd1Tags = new TiffDataType[6]
                    {
                        new TiffShortType(259) { Values = new ushort[] { 6 } },
                        new TiffRationalType(282) { Values = new TiffRational[] { new TiffRational(72, 1) } },
                        new TiffRationalType(283) { Values = new TiffRational[] { new TiffRational(72, 1) } },
                        new TiffShortType(296) { Values = new ushort[] { 2 } },
                        new TiffLongType(513) { Values = new uint[1] },
                        new TiffLongType(514) { Values = new uint[1] },
                    };

                    // These references are kept so the placeholder zero values can be replaced
                    // once the thumbnail's position and length are known. The directory size does
                    // not depend on those values.
                    TiffLongType offsetField = (TiffLongType)ifd1Tags[4];
                    TiffLongType byteCountField = (TiffLongType)ifd1Tags[5];

                    TiffDirectory ifd1 = new TiffDirectory(ifd1Tags, null, null, null, false);
                    // The size of IFD1 is needed before it is written, because the thumbnail bytes
                    // are placed directly after it.
                    var ifd1Size = ifd1.GetDirectorySize();

                    // Current position is end of IFD0
                    long position = writer.Position;

                    // Offset to thumbnail data
                    offset = position + ifd1Size;
                    // This rounds the offset up to a 4-byte boundary. For example, 1030 % 4 = 2
                    // gives a padding of 2 and an offset of 1032. An offset that is already
                    // aligned gives a padding of 4, which is skipped.
                    long padding = 4 - offset % 4;
                    if (padding != 4)
                    {
                        offset += padding;
                    }

                    // The space for IFD1 is skipped over here and filled in later from the saved
                    // position.
                    container.Position = offset;

                    // Write thumbnail image data
                    this.thumbnail.Save(container.Stream);

                    // Thumbnail data size
                    long thumbnailSize = container.Position - offset;

                    // Set thumbnail data Offset and ByteCount tag value
                    offsetField.Values = new uint[] { (uint)offset };
                    // The length is measured from the stream position after Save returns.
                    byteCountField.Values = new uint[] { (uint)thumbnailSize };

                    // From here the offset points just past the thumbnail bytes, and IFD1 is
                    // written with that offset.
                    offset += thumbnailSize;

                    // Get back to IFD1 position
                    writer.Position = position;

                    // Write IFD1 data
                    ifd1.WriteDirectory(writer, offset, true);
                }

                // This returns the whole stream, including the thumbnail bytes, even though the
                // writer last moved back to IFD1.
                return container.ToBytes();
            }
        }

        /// <summary>
        /// Each default is added only when the tag is not already present, so values the caller has
        /// set always take precedence.
        /// </summary>
        private void AddMissingTags(List<TiffDataType> common, List<TiffDataType> exif)
        {
            // The default resolution is 96 in both directions, with unit 2, which matches the
            // fallback that the ResolutionUnit getter returns.
            TiffDataType constXResolution = new TiffRationalType(282) { Values = new TiffRational[] { new TiffRational(96) } };
            if (!this.Exists(282))
            {
                common.Add(constXResolution);
            }

            TiffDataType constYResolution = new TiffRationalType(283) { Values = new TiffRational[] { new TiffRational(96) } };
            if (!this.Exists(283))
            {
                common.Add(constYResolution);
            }

            TiffDataType constResolutionUnit = new TiffShortType(296) { Values = new ushort[] { 2 } };
            if (!this.Exists(296))
            {
                common.Add(constResolutionUnit);
            }

            // The default of 1 here matches the fallback that the YCbCrPositioning getter returns.
            TiffDataType constYCbCrPostioning = new TiffShortType(531) { Values = new ushort[] { 1 } };
            if (!this.Exists(531))
            {
                common.Add(constYCbCrPostioning);
            }

            // The tag IDs are written in hex but checked in decimal: 0x9000 is 36864, 0x9101 is
            // 37121 and 0xA001 is 40961. Both forms must be changed together.
            TiffDataType constExifVersion = new TiffUndefinedType(0x9000) { Data = new byte[] { (byte)'0', (byte)'2', (byte)'3', (byte)'0' } };
            if (!this.Exists(36864))
            {
                exif.Add(constExifVersion);
            }

            TiffDataType constComponentsConfiguration = new TiffUndefinedType(0x9101) { Data = new byte[] { 1, 2, 3, 0 } };
            if (!this.Exists(37121))
            {
                exif.Add(constComponentsConfiguration);
            }

            TiffDataType constColorSpace = new TiffShortType(0xA001) { Values = new ushort[] { 1 } };
            if (!this.Exists(40961))
            {
                exif.Add(constColorSpace);
            }
        }
    }
}
