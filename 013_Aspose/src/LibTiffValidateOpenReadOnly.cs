/*
 * Reads the first image directory of a TIFF byte stream and decides whether its image format is
 * one of a fixed set of accepted combinations. The constructor records where the stream starts.
 * Parse then reads the byte-order mark, checks for the version value 42, jumps to the first
 * directory and walks its entries, storing each recognised tag into a field. A field keeps its
 * default when its tag is absent. IsSupported checks the resolution unit and then tries five
 * colour-model predicates against those fields.
 */
using System.IO;

internal sealed class TiffInfo
{
    /// <summary>
    /// File offsets inside the TIFF are added to this position, so a TIFF that begins partway
    /// through a larger stream is still read correctly.
    /// </summary>
    private readonly long startPosition;
    private uint width;
    private uint height;
    private double xResolution;
    private double yResolution;
    private PhotometricInterpretation photometric = PhotometricInterpretation.Invalid;
    private ResolutionUnit3 resolutionUnit = ResolutionUnit3.Inch;
    private Compression compression = Compression.None;
    private PlanarConfiguration planarConfiguration = PlanarConfiguration.Contiguous;
    private InkSet2 inkSet = InkSet2.Cmyk;
    private ushort samplesPerPixel = 1;
    private ushort numberOfInks = 4;
    /// <summary>
    /// The default is one zero entry, so bitsPerSample[0] is readable even when tag 258 is missing.
    /// </summary>
    private ushort[] bitsPerSample = new ushort[1];

    public TiffInfo(byte[] data)
        : this(new BigEndianReader(new MemoryStream(data)))
    {
    }

    public TiffInfo(BigEndianReader reader)
    {
        startPosition = reader.GetStream().Position;
        this.Parse(reader);
    }

    private void Parse(BigEndianReader reader)
    {
        // The mark is read big-endian, so only "MM" gives 0x4D4D. Any other pair, including "II",
        // makes every later read little-endian.
        bool bigEndian = reader.ReadBigEndianInt16() == 0x4D4D;
        // Any value other than 42 stops parsing, and every field keeps its default.
        if (TiffInfo.ReadUInt16(reader, bigEndian) != 42)
        {
            return;
        }

        uint directoryOffset = ReadUInt32(reader, bigEndian);
        // With the header starting at stream position 100 and a directory offset of 8, reading
        // resumes at 108.
        reader.GetStream().Position = startPosition + directoryOffset;

        ushort entryCount = TiffInfo.ReadUInt16(reader, bigEndian);
        long entryPosition = reader.GetStream().Position;
        for (int index = 0; index < entryCount; index++)
        {
            // Reading a value may have moved the stream to an out-of-line offset, so each entry
            // starts from its saved position. Each entry is 12 bytes: tag 2, type 2, count 4,
            // value or offset 4.
            reader.GetStream().Position = entryPosition;
            entryPosition += 12;

            ushort tag = TiffInfo.ReadUInt16(reader, bigEndian);
            ushort fieldType = TiffInfo.ReadUInt16(reader, bigEndian);
            uint count = ReadUInt32(reader, bigEndian);
            // The value is stored elsewhere only when it cannot fit the 4-byte field: more than 4
            // bytes, more than 2 shorts, more than 1 long, or any rational, which needs 8 bytes.
            // Otherwise the reader is already at the inline value.
            if (((fieldType == 1 || fieldType == 2) && count > 4)
                || (fieldType == 3 && count > 2)
                || (fieldType == 4 && count > 1)
                || fieldType == 5)
            {
                uint valueOffset = ReadUInt32(reader, bigEndian);
                reader.GetStream().Position = startPosition + valueOffset;
            }

            switch (tag)
            {
            case 256:
                // A SHORT value sits in the first two bytes of the value field, so reading 2 bytes
                // here picks it up.
                width = fieldType == 3 ? TiffInfo.ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian);
                break;
            case 257:
                height = fieldType == 3 ? TiffInfo.ReadUInt16(reader, bigEndian) : ReadUInt32(reader, bigEndian);
                break;
            case 282:
                xResolution = ReadRational(reader, bigEndian);
                break;
            case 283:
                yResolution = ReadRational(reader, bigEndian);
                break;
            case 262:
                photometric = (PhotometricInterpretation)TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 296:
                resolutionUnit = (ResolutionUnit3)TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 259:
                compression = (Compression)TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 258:
                // With a count of zero the one-element default stays in place, so index 0 remains
                // valid.
                if (count > 0)
                {
                    // A count of 1 or 2 is read inline. A count of 3, for example 8,8,8 for RGB,
                    // is read from the offset.
                    bitsPerSample = TiffInfo.ReadUInt16Array(reader, bigEndian, count);
                }

                break;
            case 284:
                planarConfiguration = (PlanarConfiguration)TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 277:
                samplesPerPixel = TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 332:
                inkSet = (InkSet2)TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            case 334:
                numberOfInks = TiffInfo.ReadUInt16(reader, bigEndian);
                break;
            }
        }
    }

    public static bool IsTiffHeader(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            // BinaryReader reads little-endian, but each accepted marker is a pair of equal bytes,
            // so the byte order cannot change the result.
            int byteOrder = new BinaryReader(stream).ReadInt16();
            return byteOrder == 0x4949 || byteOrder == 0x4D4D;
        }
    }

    /// <summary>
    /// A little-endian file gets swapped here: bytes 2A 00 read as 0x2A00, and the swap gives
    /// 0x002A, which is 42.
    /// </summary>
    private static ushort ReadUInt16(BigEndianReader reader, bool bigEndian)
    {
        ushort value = reader.ReadBigEndianUInt16();
        if (!bigEndian)
        {
            value = ValueEncoder.SwapBytes(value);
        }

        return value;
    }

    private static uint ReadUInt32(BigEndianReader reader, bool bigEndian)
    {
        uint value = reader.ReadBigEndianUInt32();
        if (!bigEndian)
        {
            value = ValueEncoder.SwapBytes(value);
        }

        return value;
    }

    private static ushort[] ReadUInt16Array(BigEndianReader reader, bool bigEndian, uint count)
    {
        Stream stream = reader.GetStream();
        // The count is checked against the 2-byte values left before allocating: with 10 bytes
        // remaining, at most 5 are allowed, and a larger count throws instead of allocating a huge
        // array.
        if (count > (stream.Length - stream.Position) / 2)
        {
            throw new EndOfStreamException();
        }

        ushort[] values = new ushort[count];
        for (int index = 0; index < values.Length; index++)
        {
            values[index] = TiffInfo.ReadUInt16(reader, bigEndian);
        }

        return values;
    }

    private static double ReadRational(BigEndianReader reader, bool bigEndian)
    {
        uint numerator = ReadUInt32(reader, bigEndian);
        uint denominator = ReadUInt32(reader, bigEndian);
        // The division is floating-point, so 72/1 gives 72 and 145/2 gives 72.5. A zero
        // denominator yields 0.
        return denominator != 0 ? (double)numerator / denominator : 0;
    }

    public int ImageWidth()
    {
        // A width of zero, which also covers a missing tag 256, is reported as 100.
        return width == 0 ? 100 : (int)width;
    }

    public int ImageHeight()
    {
        return height == 0 ? 100 : (int)height;
    }

    public double GetXResolution()
    {
        return xResolution;
    }

    public double GetYResolution()
    {
        return yResolution;
    }

    public bool IsSupported()
    {
        // The unit is checked before the colour model, so an unknown unit rejects even an
        // otherwise accepted image.
        if (resolutionUnit != ResolutionUnit3.None
            && resolutionUnit != ResolutionUnit3.Inch
            && resolutionUnit != ResolutionUnit3.Centimeter)
        {
            return false;
        }

        return IsBilevel() || this.IsGrayscale() || this.IsPalette() || this.IsRgb() || this.IsCmyk();
    }

    private bool IsBilevel()
    {
        if (photometric == PhotometricInterpretation.WhiteIsZero || photometric == PhotometricInterpretation.BlackIsZero)
        {
            // Zero is accepted alongside 1, so a file with no BitsPerSample tag counts as bilevel.
            if ((bitsPerSample[0] == 0 || bitsPerSample[0] == 1)
                && (compression == Compression.None || compression == Compression.CcittRle || compression == Compression.CcittFax3
                    || compression == Compression.CcittFax4 || compression == Compression.Lzw || compression == Compression.PackBits))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsGrayscale()
    {
        if ((photometric == PhotometricInterpretation.WhiteIsZero || photometric == PhotometricInterpretation.BlackIsZero)
            && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8 || bitsPerSample[0] == 16)
            && (compression == Compression.None || compression == Compression.CcittRle || compression == Compression.PackBits))
        {
            return true;
        }

        return false;
    }

    private bool IsPalette()
    {
        if (photometric == PhotometricInterpretation.PaletteColor
            && (bitsPerSample[0] == 1 || bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
            && (compression == Compression.None || compression == Compression.Lzw || compression == Compression.PackBits))
        {
            return true;
        }

        return false;
    }

    private bool IsRgb()
    {
        // The RGB check requires one bit-depth entry per sample and an equal depth for every
        // sample.
        if (photometric == PhotometricInterpretation.RGB
            && planarConfiguration == PlanarConfiguration.Contiguous
            && bitsPerSample.Length == samplesPerPixel
            && HasUniformBitsPerSample()
            && (compression == Compression.None || compression == Compression.Lzw || compression == Compression.OJpeg || compression == Compression.PackBits))
        {
            return true;
        }

        return false;
    }

    private bool IsCmyk()
    {
        // The CMYK check further requires the ink-set and ink-count fields to match their
        // defaults, so files that omit tags 332 and 334 still pass.
        if (photometric == PhotometricInterpretation.CMYK
            && planarConfiguration == PlanarConfiguration.Contiguous
            && inkSet == InkSet2.Cmyk
            && numberOfInks == 4
            && bitsPerSample.Length == samplesPerPixel
            && HasUniformBitsPerSample()
            && (compression == Compression.None || compression == Compression.Lzw || compression == Compression.OJpeg || compression == Compression.PackBits))
        {
            return true;
        }

        return false;
    }

    private bool HasUniformBitsPerSample()
    {
        // Only depths of 8 or 16 can count as uniform: {8,8,8} passes, while {8,8,16} and {4,4,4}
        // fail.
        bool uniform = bitsPerSample[0] == 8 || bitsPerSample[0] == 16;
        for (int index = 0; index < bitsPerSample.Length; index++)
        {
            uniform = uniform && bitsPerSample[index] == bitsPerSample[0];
        }

        return uniform;
    }
}

[MarkerAttribute3]
internal sealed class TiffSignature
{
}
