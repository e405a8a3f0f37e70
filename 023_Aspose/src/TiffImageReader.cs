/// <summary>
/// Reads a TIFF header and its first image file directory from a stream, starting at the stream's
/// current position. It keeps the tags needed to judge whether the image can be handled: size,
/// resolution, photometric type, compression, sample layout and ink settings. Parsing happens once
/// in the constructor. Each field keeps its default when its tag is absent or when the magic number
/// check fails. IsSupportedImage then requires an accepted resolution unit plus a match on one of
/// five colour-model checks.
/// </summary>
internal sealed class TiffImageReader {
    private readonly long startPosition;
    private uint width;
    private uint height;
    private double xResolution;
    private double yResolution;
    public TiffImageReader(byte[] data) : this(new TiffBinaryReader((System.IO.Stream)new System.IO.MemoryStream(data))) {
    }
    private PhotometricType photometric = (PhotometricType)32767;
    private ResolutionUnitType2 resolutionUnit = ResolutionUnitType2.Inch;
    private Compression2 compression = Compression2.None;
    private PlanarConfigType planarConfig = PlanarConfigType.Chunky;
    private InkSetType inkSet = InkSetType.Cmyk;
    private ushort samplesPerPixel = 1;
    private ushort numberOfInks = 4;
    /// <summary>
    /// One zero entry by default, so the bitsPerSample[0] reads in the checks are valid even when
    /// tag 258 is absent.
    /// </summary>
    private ushort[] bitsPerSample = new ushort[1];
    public TiffImageReader(TiffBinaryReader reader) {
        // File offsets are relative to the stream position at construction, so a TIFF embedded
        // inside a larger stream is still read correctly.
        startPosition = reader.d().Position;
        this.ReadHeader(reader);
    }
    private void ReadHeader(TiffBinaryReader reader) {
        // The first two bytes mark byte order: 19789 is "MM", big-endian. Any other value is
        // treated as little-endian.
        bool bigEndian = reader.lkt() == 19789;
        // Without the magic number 42, parsing stops and every field keeps its default.
        if (TiffImageReader.ReadUInt16(reader, bigEndian) != 42) {
            return;
        }
        long entryPosition;
        uint ifdOffset = TiffImageReader.ReadUInt32(reader, bigEndian), valueOffset, count;
        // Only the first directory is read, so later images in a multi-page file are not examined.
        reader.d().Position = startPosition + ifdOffset;
        ushort entryCount = TiffImageReader.ReadUInt16(reader, bigEndian);
        entryPosition = reader.d().Position;
        for (int i = 0; i < entryCount; i++) {
            reader.d().Position = entryPosition;
            // Each directory entry is 12 bytes. The next entry's position is saved before reading
            // the value, because reading may seek elsewhere, and the loop seeks back to it on each
            // turn.
            entryPosition += 12L;
            ushort tag = TiffImageReader.ReadUInt16(reader, bigEndian), type = TiffImageReader.ReadUInt16(reader, bigEndian);
            count = TiffImageReader.ReadUInt32(reader, bigEndian);
            // Values that do not fit the 4-byte value field are stored elsewhere, and the field
            // holds their offset. This covers more than 4 BYTE or ASCII values, more than 2 SHORT
            // values, more than 1 LONG value, and every RATIONAL, which takes 8 bytes. Smaller
            // values are read in place.
            if ((type == 1 || type == 2) && count > 4 || type == 3 && count > 2 || type == 4 && count > 1 || type == 5) {
                valueOffset = TiffImageReader.ReadUInt32(reader, bigEndian);
                reader.d().Position = startPosition + valueOffset;
            }
            // Tags not listed here are ignored. A tag that appears twice overwrites the earlier
            // value.
            switch (tag) {
            case 256:
                // Width and height may be SHORT (type 3) or LONG. Any other type is read as LONG.
                width = type == 3 ? TiffImageReader.ReadUInt16(reader, bigEndian) : TiffImageReader.ReadUInt32(reader, bigEndian);
                break;
            case 257:
                height = type == 3 ? TiffImageReader.ReadUInt16(reader, bigEndian) : TiffImageReader.ReadUInt32(reader, bigEndian);
                break;
            case 282:
                xResolution = TiffImageReader.ReadRational(reader, bigEndian);
                break;
            case 283:
                yResolution = TiffImageReader.ReadRational(reader, bigEndian);
                break;
            case 262:
                photometric = (PhotometricType)TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 296:
                resolutionUnit = (ResolutionUnitType2)TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 259:
                compression = (Compression2)TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 258:
                // Reads all count entries, one per sample. The color-model checks compare this
                // length with samplesPerPixel.
                bitsPerSample = TiffImageReader.ReadUInt16Array(reader, bigEndian, count);
                break;
            case 284:
                planarConfig = (PlanarConfigType)TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 277:
                samplesPerPixel = TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 332:
                inkSet = (InkSetType)TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            case 334:
                numberOfInks = TiffImageReader.ReadUInt16(reader, bigEndian);
                break;
            }
        }
    }
    public static bool IsTiffData(byte[] data) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream(data);
        try {
            return TiffImageReader.IsTiffStream((System.IO.Stream)stream);
        } finally {
            ((System.IDisposable)stream).Dispose();
        }
    }
    /// <summary>
    /// Looks only at the byte-order mark, read by BinaryReader as a little-endian Int16: 18761 is
    /// "II" and 19789 is "MM". The magic number is not checked, and the stream is left two bytes
    /// further on. The reader is not disposed, so the stream stays open.
    /// </summary>
    public static bool IsTiffStream(System.IO.Stream stream) {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        int byteOrder = reader.ReadInt16();
        return byteOrder == 18761 || byteOrder == 19789;
    }
    private static ushort ReadUInt16(TiffBinaryReader reader, bool bigEndian) {
        ushort value = reader.lku();
        // The raw value is byte-swapped for little-endian files and taken as read for big-endian
        // ones.
        if (!bigEndian) {
            value = BitUtilities.SwapUInt16(value);
        }
        return value;
    }
    private static uint ReadUInt32(TiffBinaryReader reader, bool bigEndian) {
        uint value = reader.lks();
        if (!bigEndian) {
            value = BitUtilities.SwapUInt32(value);
        }
        return value;
    }
    private static ushort[] ReadUInt16Array(TiffBinaryReader reader, bool bigEndian, uint count) {
        // The remaining byte count is checked before allocating, so a very large count from the
        // file throws EndOfStreamException instead of allocating a huge array.
        if ((long)count * 2L > reader.d().Length - reader.d().Position) {
            throw new System.IO.EndOfStreamException();
        }
        ushort[] values = new ushort[(int)count];
        for (int i = 0; i < values.Length; i++) {
            values[i] = TiffImageReader.ReadUInt16(reader, bigEndian);
        }
        return values;
    }
    private static double ReadRational(TiffBinaryReader reader, bool bigEndian) {
        uint numerator = TiffImageReader.ReadUInt32(reader, bigEndian), denominator = TiffImageReader.ReadUInt32(reader, bigEndian);
        // Uses floating-point division: 720/10 gives 72, 1/3 gives 0.333. A zero denominator
        // gives 0.
        return denominator != 0 ? (double)numerator / denominator : 0;
    }
    public int GetImageWidth() {
        // A missing or zero width is reported as 100.
        if (width == 0) {
            return 100;
        }
        return (int)width;
    }
    public int GetImageHeight() {
        // A missing or zero height is reported as 100, as for width.
        if (height == 0) {
            return 100;
        }
        return (int)height;
    }
    public double GetXResolution() {
        return xResolution;
    }
    public double GetYResolution() {
        return yResolution;
    }
    public bool IsSupportedImage() {
        // Only None, Inch or Centimeter units pass. Inch is the default when tag 296 is absent.
        if (resolutionUnit != ResolutionUnitType2.None && resolutionUnit != ResolutionUnitType2.Inch && resolutionUnit != ResolutionUnitType2.Centimeter) {
            return false;
        }
        // Stops at the first colour model that matches.
        return IsBilevel() || IsGrayscale() || IsPalette() || IsRgb() || IsCmyk();
    }
    private bool IsBilevel() {
        if (photometric == PhotometricType.WhiteIsZero || photometric == PhotometricType.BlackIsZero) {
            // For black-and-white images, this condition is met when the first
            // bits-per-sample value is 1, or 0 when the tag is absent.
            if (bitsPerSample[0] == 1 || bitsPerSample[0] == 0) {
                // Bilevel images accept six compression schemes, CCITT included.
                return compression == Compression2.None || compression == Compression2.Rle ||
                    compression == Compression2.Ccitt3 || compression == Compression2.Ccitt4 ||
                    compression == Compression2.Lzw || compression == Compression2.PackBits;
            }
        }
        return false;
    }
    private bool IsGrayscale() {
        if (photometric == PhotometricType.WhiteIsZero || photometric == PhotometricType.BlackIsZero) {
            // Grayscale images accept 4, 8 or 16 bits, but only None, Rle or PackBits compression.
            if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16) {
                return compression == Compression2.None || compression == Compression2.Rle || compression == Compression2.PackBits;
            }
        }
        return false;
    }
    private bool IsPalette() {
        if (photometric == PhotometricType.Palette) {
            // Palette images accept 1, 4 or 8 bits with None, Lzw or PackBits compression.
            if (bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8) {
                return compression == Compression2.None || compression == Compression2.Lzw || compression == Compression2.PackBits;
            }
        }
        return false;
    }
    private bool IsRgb() {
        // RGB needs chunky planar layout, one bits-per-sample entry per sample with all entries 8
        // or 16, and one of four compressions. Jpeg is accepted here, unlike for gray.
        return photometric == PhotometricType.RGB && planarConfig == PlanarConfigType.Chunky &&
            bitsPerSample.Length == samplesPerPixel && HasUniformBitDepth() && (compression == Compression2.None || compression == Compression2.Lzw || compression == Compression2.Jpeg || compression == Compression2.PackBits);
    }
    private bool IsCmyk() {
        // CMYK needs the CMYK ink set with exactly 4 inks, plus the same layout and compression
        // rules as RGB.
        return photometric == PhotometricType.Separated && planarConfig == PlanarConfigType.Chunky &&
            inkSet == InkSetType.Cmyk &&
            numberOfInks == 4 &&
            bitsPerSample.Length == samplesPerPixel &&
            HasUniformBitDepth() &&
            (compression == Compression2.None || compression == Compression2.Lzw || compression == Compression2.Jpeg || compression == Compression2.PackBits);
    }
    private bool HasUniformBitDepth() {
        // The first entry must be 8 or 16, and every entry must equal it. For example, {8, 8, 8}
        // passes, while {8, 8, 16} and {4, 4, 4} fail.
        bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
        for (int i = 0; i < bitsPerSample.Length; i++) {
            uniform = uniform && (bitsPerSample[i] == bitsPerSample[0]);
        }
        return uniform;
    }
}
