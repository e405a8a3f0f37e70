using GalnoRas.Metadata.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Holds the TIFF-level tags of a raw file in the base dictionary under fixed string keys. The
    /// four directory offsets are kept in plain fields instead, so they never appear among the
    /// dictionary values.
    /// </summary>
    [ComVisible(false)]
    public sealed class RawTiffTagPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// This offset is unsigned 32-bit, while the Exif, GPS and thumbnail offsets are long; it
        /// is read and written only through GetTiffOffset and SetTiffOffset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint tiffOffset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long exifOffset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long gpsOffset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long thumbnailOffset;

        /// <summary>
        /// The Exif and GPS packages are stored at construction, so their getters return what was
        /// passed in. The three IFD packages stay unset until their setters run.
        /// </summary>
        internal RawTiffTagPackage (RawExifTagPackage exifPackage, GpsIfdPackage gpsIfdPackage)
        {
            // Stored under the key "RawExifTagPackage", the same key the RawExifTagPackage getter
            // reads.
            this.SetExifTagPackage (exifPackage);
            this.SetGpsIfdPackage (gpsIfdPackage);
            return;
        }

        internal uint GetTiffOffset ()
        {
            return this.tiffOffset;
        }

        internal void SetTiffOffset (uint value)
        {
            this.tiffOffset = value;
            return;
        }

        /// <summary>
        /// A new empty PropertyCollection is built on every call, so this package lists no
        /// descriptors of its own.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> GetDescriptors ()
        {
            return new PropertyCollection ();
        }

        internal long GetExifOffset ()
        {
            return this.exifOffset;
        }

        /// <summary>
        /// Only the field is set here; the "EXIF" dictionary value written by SetExifOffsetValue is
        /// not touched.
        /// </summary>
        internal void SetExifOffset (long value)
        {
            this.exifOffset = value;
            return;
        }

        internal long GetGpsOffset ()
        {
            return this.gpsOffset;
        }

        /// <summary>
        /// Only the field is set here; the "GpsIfd" dictionary value written by SetGpsIfdOffset is
        /// not touched.
        /// </summary>
        internal void SetGpsOffset (long value)
        {
            this.gpsOffset = value;
            return;
        }

        internal long GetThumbnailOffset ()
        {
            return this.thumbnailOffset;
        }

        internal void SetThumbnailOffset (long value)
        {
            this.thumbnailOffset = value;
            return;
        }

        /// <summary>
        /// Gets the Image File Directory #1 package.
        /// </summary>
        /// 
        /// <value>
        /// The Image File Directory #1 package.
        /// </value>
        public RawIFD1Package RawIFD1Package
        {
            get
            {
                // The key "IFD1Package" must match the one in SetIfd1Package, or the getter will
                // not find the stored package.
                return base.GetValue("IFD1Package").ToClass<RawIFD1Package>();
            }
        }

        internal void SetIfd1Package (RawIFD1Package value)
        {
            this.SetValue("IFD1Package", value);
            return;
        }

        /// <summary>
        /// Gets the Image File Directory #2 package.
        /// </summary>
        /// 
        /// <value>
        /// The Image File Directory #2 package.
        /// </value>
        public RawIFD2Package RawIFD2Package
        {
            get
            {
                // The key "IFD2Package" must match the one in SetIfd2Package.
                return base.GetValue("IFD2Package").ToClass<RawIFD2Package>();
            }
        }

        internal void SetIfd2Package (RawIFD2Package value)
        {
            this.SetValue("IFD2Package", value);
            return;
        }

        /// <summary>
        /// Gets the Image File Directory #3 package.
        /// </summary>
        /// 
        /// <value>
        /// The Image File Directory #3 package.
        /// </value>
        public RawIFD3Package RawIFD3Package
        {
            get
            {
                // The key "IFD3Package" must match the one in SetIfd3Package.
                return base.GetValue("IFD3Package").ToClass<RawIFD3Package>();
            }
        }

        internal void SetIfd3Package (RawIFD3Package value)
        {
            this.SetValue("IFD3Package", value);
            return;
        }

        /// <summary>
        /// Gets the Exif package.
        /// </summary>
        /// 
        /// <value>
        /// The Exif package.
        /// </value>
        public RawExifTagPackage RawExifTagPackage
        {
            get
            {
                return base.GetValue("RawExifTagPackage").ToClass<RawExifTagPackage>();
            }
        }

        internal void SetExifTagPackage (RawExifTagPackage value)
        {
            this.SetValue("RawExifTagPackage", value);
            return;
        }

        /// <summary>
        /// Gets the Gps IFD package.
        /// </summary>
        /// 
        /// <value>
        /// The Gps IFD package.
        /// </value>
        public GpsIfdPackage GpsIfdPackage
        {
            get
            {
                return base.GetValue("GpsIfdPackage").ToClass<GpsIfdPackage>();
            }
        }

        internal void SetGpsIfdPackage (GpsIfdPackage value)
        {
            this.SetValue("GpsIfdPackage", value);
            return;
        }

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// 
        /// <value>
        /// The width of the image.
        /// </value>
        public ushort ImageWidth
        {
            get
            {
                // Whole-number tags are stored as long and narrowed on read. The cast keeps only
                // the low 16 bits, so 4000 reads back as 4000, but a stored 70000 would read as
                // 4464.
                return (ushort)base.GetValue("ImageWidth").ToStruct<long>(0L);
            }
        }

        internal void SetImageWidth (ushort value)
        {
            // Widened to long so the stored type matches the long that the getter reads back.
            this.SetValue("ImageWidth", (long)value);
            return;
        }

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// 
        /// <value>
        /// The height of the image.
        /// </value>
        public ushort ImageHeight
        {
            get
            {
                return (ushort)base.GetValue("ImageHeight").ToStruct<long>(0L);
            }
        }

        internal void SetImageHeight (ushort value)
        {
            this.SetValue("ImageHeight", (long)value);
            return;
        }

        /// <summary>
        /// Gets the bits per sample for each color component.
        /// </summary>
        /// 
        /// <value>
        /// The bits per sample for each color component.
        /// </value>
        public ushort[] BitsPerSample
        {
            get
            {
                // Returned as stored, with no check that its length agrees with SamplesPerPixel.
                return base.GetValue("BitsPerSample").ToArray<ushort>();
            }
        }

        internal void SetBitsPerSample (ushort[] value)
        {
            this.SetValue("BitsPerSample", value);
            return;
        }

        /// <summary>
        /// Gets the compression scheme used for the image data.
        /// </summary>
        /// 
        /// <value>
        /// The compression scheme used for the image data.
        /// </value>
        public ushort Compression
        {
            get
            {
                // Narrowed from the stored long in the same way as ImageWidth.
                return (ushort)base.GetValue("Compression").ToStruct<long>(0L);
            }
        }

        internal void SetCompression (ushort value)
        {
            this.SetValue("Compression", (long)value);
            return;
        }

        /// <summary>
        /// Gets the pixel composition, used for the image data.
        /// </summary>
        /// 
        /// <value>
        /// The pixel composition, used for the image data.
        /// </value>
        public ushort PhotometricInterpretation
        {
            get
            {
                return (ushort)base.GetValue("PhotometricInterpretation").ToStruct<long>(0L);
            }
        }

        internal void SetPhotometricInterpretation (ushort value)
        {
            this.SetValue("PhotometricInterpretation", (long)value);
            return;
        }

        /// <summary>
        /// Gets the description of the image.
        /// </summary>
        /// 
        /// <value>
        /// The description of the image.
        /// </value>
        public string ImageDescription
        {
            get
            {
                // This is the only text tag here with a public setter; it writes the same key the
                // getter reads.
                return base.GetValue("ImageDescription").ToString();
            }
            set
            {
                this.SetValue("ImageDescription", value);
                return;
            }
        }

        /// <summary>
        /// Gets the name of the camera or scanner manufacturer.
        /// </summary>
        /// 
        /// <value>
        /// The name of the camera manufacturer.
        /// </value>
        public string Make
        {
            get
            {
                return base.GetValue("Make").ToString();
            }
        }

        internal void SetMake (string value)
        {
            this.SetValue("Make", value);
            return;
        }

        /// <summary>
        /// Gets the name of the camera or scanner model.
        /// </summary>
        /// 
        /// <value>
        /// The name of the camera model.
        /// </value>
        public string Model
        {
            get
            {
                return base.GetValue("Model").ToString();
            }
        }

        internal void SetModel (string value)
        {
            this.SetValue("Model", value);
            return;
        }

        /// <summary>
        /// Gets the offset to strip.
        /// </summary>
        /// 
        /// <value>
        /// The offset to strip.
        /// </value>
        public long StripOffset
        {
            get
            {
                // Offsets and byte counts are kept as long with no narrowing, so values above
                // 65535 are returned unchanged.
                return base.GetValue("StripOffset").ToStruct<long>(0L);
            }
        }

        internal void SetStripOffset (long value)
        {
            this.SetValue("StripOffset", value);
            return;
        }

        /// <summary>
        /// Gets the orientation of the image.
        /// </summary>
        /// 
        /// <value>
        /// The orientation of the image.
        /// </value>
        public ushort Orientation
        {
            get
            {
                return (ushort)base.GetValue("Orientation").ToStruct<long>(0L);
            }
        }

        internal void SetOrientation (ushort value)
        {
            this.SetValue("Orientation", (long)value);
            return;
        }

        /// <summary>
        /// Gets The number of components per pixel.
        /// </summary>
        /// 
        /// <value>
        /// The number of components per pixel.
        /// </value>
        public ushort SamplesPerPixel
        {
            get
            {
                // Narrowed to ushort from the stored long, like the other 16-bit tags.
                return (ushort)base.GetValue("SamplesPerPixel").ToStruct<long>(0L);
            }
        }

        internal void SetSamplesPerPixel (ushort value)
        {
            this.SetValue("SamplesPerPixel", (long)value);
            return;
        }

        /// <summary>
        /// Gets the number of rows per strip.
        /// </summary>
        /// 
        /// <value>
        /// The number of rows per strip.
        /// </value>
        public long RowsPerStrip
        {
            get
            {
                // Unlike the 16-bit tags, rows per strip is kept as long both when stored and when
                // read.
                return base.GetValue("RowsPerStrip").ToStruct<long>(0L);
            }
        }

        internal void SetRowsPerStrip (long value)
        {
            this.SetValue("RowsPerStrip", value);
            return;
        }

        /// <summary>
        /// Gets the number of byte in each strip.
        /// </summary>
        /// 
        /// <value>
        /// The number of byte in each strip.
        /// </value>
        public long StripByteCounts
        {
            get
            {
                return base.GetValue("StripByteCounts").ToStruct<long>(0L);
            }
        }

        internal void SetStripByteCounts (long value)
        {
            this.SetValue("StripByteCounts", value);
            return;
        }

        /// <summary>
        /// Gets the horizontal resolution.
        /// </summary>
        /// 
        /// <value>
        /// The horizontal resolution.
        /// </value>
        public float XResolution
        {
            get
            {
                // Read through double and narrowed to float, so precision is capped at float; a
                // stored 72.5 reads back as 72.5f.
                return (float)base.GetValue("XResolution").ToStruct<double>(0.0);
            }
        }

        internal void SetXResolution (float value)
        {
            // Widened to double so the stored type matches the double that the getter reads back.
            this.SetValue("XResolution", (double)value);
            return;
        }

        /// <summary>
        /// Gets the vertical resolution.
        /// </summary>
        /// 
        /// <value>
        /// The vertical resolution.
        /// </value>
        public float YResolution
        {
            get
            {
                // Read through double and narrowed to float, in the same way as XResolution.
                return (float)base.GetValue("YResolution").ToStruct<double>(0.0);
            }
        }

        internal void SetYResolution (float value)
        {
            this.SetValue("YResolution", (double)value);
            return;
        }

        /// <summary>
        /// Gets the planar configuration.
        /// </summary>
        /// 
        /// <value>
        /// The planar configuration.
        /// </value>
        public ushort PlanarConfiguration
        {
            get
            {
                return (ushort)base.GetValue("PlanarConfiguration").ToStruct<long>(0L);
            }
        }

        internal void SetPlanarConfiguration (ushort value)
        {
            this.SetValue("PlanarConfiguration", (long)value);
            return;
        }

        /// <summary>
        /// Gets the resolution unit (inches, etc.)
        /// </summary>
        /// 
        /// <value>
        /// The resolution unit (inches, etc.).
        /// </value>
        public ushort ResolutionUnit
        {
            get
            {
                return (ushort)base.GetValue("ResolutionUnit").ToStruct<long>(0L);
            }
        }

        internal void SetResolutionUnit (ushort value)
        {
            this.SetValue("ResolutionUnit", (long)value);
            return;
        }

        /// <summary>
        /// Gets a transfer function for the image.
        /// </summary>
        /// 
        /// <value>
        /// A transfer function for the image.
        /// </value>
        public ushort[] TransferFunction
        {
            get
            {
                return base.GetValue("TransferFunction").ToArray<ushort>();
            }
        }

        internal void SetTransferFunction (ushort[] value)
        {
            this.SetValue("TransferFunction", value);
            return;
        }

        /// <summary>
        /// Gets the software.
        /// </summary>
        /// 
        /// <value>
        /// The software.
        /// </value>
        public string Software
        {
            get
            {
                return base.GetValue("Software").ToString();
            }
        }

        internal void SetSoftware (string value)
        {
            this.SetValue("Software", value);
            return;
        }

        /// <summary>
        /// Gets the modification date/time.
        /// </summary>
        /// 
        /// <value>
        /// The modification date/time.
        /// </value>
        public string DateTime
        {
            get
            {
                // The date is kept as the text passed to SetDateTime and is not parsed.
                return base.GetValue("DateTime").ToString();
            }
        }

        internal void SetDateTime (string value)
        {
            this.SetValue("DateTime", value);
            return;
        }

        /// <summary>
        /// Gets the name of the camera owner, photographer or image creator.
        /// </summary>
        /// 
        /// <value>
        /// The name of the camera owner, photographer or image creator.
        /// </value>
        public string Artist
        {
            get
            {
                return base.GetValue("Artist").ToString();
            }
        }

        internal void SetArtist (string value)
        {
            this.SetValue("Artist", value);
            return;
        }

        /// <summary>
        /// Gets the white point.
        /// </summary>
        /// 
        /// <value>
        /// The white point.
        /// </value>
        public double[] WhitePoint
        {
            get
            {
                // Rational values are exposed as double arrays, as stored by SetWhitePoint.
                return base.GetValue("WhitePoint").ToArray<double>();
            }
        }

        internal void SetWhitePoint (double[] value)
        {
            this.SetValue("WhitePoint", value);
            return;
        }

        /// <summary>
        /// Gets the chromaticities of the primaries of the image.
        /// </summary>
        /// 
        /// <value>
        /// The chromaticities of the primaries of the image.
        /// </value>
        public double[] PrimaryChromaticities
        {
            get
            {
                return base.GetValue("PrimaryChromaticities").ToArray<double>();
            }
        }

        internal void SetPrimaryChromaticities (double[] value)
        {
            this.SetValue("PrimaryChromaticities", value);
            return;
        }

        /// <summary>
        /// Gets the offset to JPEG SOI.
        /// </summary>
        /// 
        /// <value>
        /// The offset to JPEG SOI.
        /// </value>
        public long JpegInterchangeFormat
        {
            get
            {
                // An offset stored as long; JpegInterchangeFormatLength holds the matching byte
                // count.
                return base.GetValue("JpegInterchangeFormat").ToStruct<long>(0L);
            }
        }

        internal void SetJpegInterchangeFormat (long value)
        {
            this.SetValue("JpegInterchangeFormat", value);
            return;
        }

        /// <summary>
        /// Gets the bytes of compressed JPEG data.
        /// </summary>
        /// 
        /// <value>
        /// The bytes of compressed JPEG data.
        /// </value>
        public long JpegInterchangeFormatLength
        {
            get
            {
                return base.GetValue("JpegInterchangeFormatLength").ToStruct<long>(0L);
            }
        }

        internal void SetJpegInterchangeFormatLength (long value)
        {
            this.SetValue("JpegInterchangeFormatLength", value);
            return;
        }

        /// <summary>
        /// Gets the color space transformation coefficients.
        /// </summary>
        /// 
        /// <value>
        /// The color space transformation coefficients.
        /// </value>
        public double[] YCbCrCoefficients
        {
            get
            {
                return base.GetValue("YCbCrCoefficients").ToArray<double>();
            }
        }

        internal void SetYCbCrCoefficients (double[] value)
        {
            this.SetValue("YCbCrCoefficients", value);
            return;
        }

        /// <summary>
        /// Gets the subsampling ratio of Y to C.
        /// </summary>
        /// 
        /// <value>
        /// The subsampling ratio of Y to C.
        /// </value>
        public ushort[] YCbCrSubSampling
        {
            get
            {
                // Returned as the array stored by SetYCbCrSubSampling, with no length check.
                return base.GetValue("YCbCrSubSampling").ToArray<ushort>();
            }
        }

        internal void SetYCbCrSubSampling (ushort[] value)
        {
            this.SetValue("YCbCrSubSampling", value);
            return;
        }

        /// <summary>
        /// Gets the position of Chrominance and Luminance.
        /// </summary>
        /// 
        /// <value>
        /// The position of Chrominance and Luminance.
        /// </value>
        public ushort YCbCrPositioning
        {
            get
            {
                return (ushort)base.GetValue("YCbCrPositioning").ToStruct<long>(0L);
            }
        }

        internal void SetYCbCrPositioning (ushort value)
        {
            this.SetValue("YCbCrPositioning", (long)value);
            return;
        }

        /// <summary>
        /// Gets the reference black and white point values.
        /// </summary>
        /// 
        /// <value>
        /// The reference black and white point values.
        /// </value>
        public double[] ReferenceBlackWhite
        {
            get
            {
                return base.GetValue("ReferenceBlackWhite").ToArray<double>();
            }
        }

        internal void SetReferenceBlackWhite (double[] value)
        {
            this.SetValue("ReferenceBlackWhite", value);
            return;
        }

        /// <summary>
        /// Gets the copyright message.
        /// </summary>
        /// 
        /// <value>
        /// The copyright message.
        /// </value>
        public string Copyright
        {
            get
            {
                return base.GetValue("Copyright").ToString();
            }
        }

        internal void SetCopyright (string value)
        {
            this.SetValue("Copyright", value);
            return;
        }

        /// <summary>
        /// Gets the position to EXIF info.
        /// </summary>
        /// 
        /// <value>
        /// The position to EXIF info.
        /// </value>
        public long EXIF
        {
            get
            {
                // This value is written only by SetExifOffsetValue. It is kept apart from the
                // exifOffset field, so the two can hold different numbers.
                return base.GetValue("EXIF").ToStruct<long>(0L);
            }
        }

        internal void SetExifOffsetValue (long value)
        {
            this.SetValue("EXIF", value);
            return;
        }

        /// <summary>
        /// Gets the position to the GPS IFD.
        /// </summary>
        /// 
        /// <value>
        /// The position to the GPS IFD.
        /// </value>
        public long GpsIfd
        {
            get
            {
                // This value is written only by SetGpsIfdOffset and is kept apart from the
                // gpsOffset field.
                return base.GetValue("GpsIfd").ToStruct<long>(0L);
            }
        }

        internal void SetGpsIfdOffset (long value)
        {
            this.SetValue("GpsIfd", value);
            return;
        }
    }
}
