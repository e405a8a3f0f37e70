/// <summary>
/// Keeps an image both as int pixels and as a raw big-endian block. The parsing constructor reads
/// the version, rectangle, depth and channel blocks, places the decoded channels into pixels and
/// keeps a copy of the bytes it consumed. SetPixelData, which the default constructor also uses,
/// takes pixels and rebuilds the block through BuildRawData. That block uses the layout the parser
/// reads: version at 0, a length word at 4, the rectangle at 8, depth at 24 and channel blocks from
/// 28.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class PsdImageResource
{
    [Serialized]
    private int[] pixels;

    [Serialized]
    private byte[] rawData;

    [Serialized]
    private SelneNo.FileFormats.Psd.ColorModes colorMode;

    private int channelDepth;

    private SelneNo.Rectangle bounds;

    private int fileVersion;

    [DefaultConstructor]
    public PsdImageResource()
    {
        // Set before SetPixelData because BuildRawData writes FileVersion and ChannelDepth into
        // the block.
        FileVersion = 3;
        ChannelDepth = 24;
        var rectangle = new SelneNo.Rectangle(0, 0, 4, 1);
        // In the 4x1 default image, the first pixel's three channel bytes are 0 and the other
        // three pixels' channel bytes are 255, as SplitChannels reads them from bits 16 to 23, 8
        // to 15 and 0 to 7.
        int[] colors = new int[]
        {
            -0x1000000,
            -1,
            -1,
            -1
        };
        SetPixelData(colors, rectangle);
    }

    public PsdImageResource(byte[] data, SelneNo.FileFormats.Psd.ColorModes colorMode)
    {
        this.colorMode = colorMode;
        FileVersion = BigEndianConverter.ReadBigEndianInt32(data, 0);
        Bounds = ReadRectangle(data, 8);
        ChannelDepth = BigEndianConverter.ReadBigEndianInt32(data, 24);
        int offset = 28;
        int channelCount = GetChannelCount(this.colorMode);
        int pixelCount = GetPixelCount(Bounds);
        byte[] bgra = new byte[pixelCount * 4];
        SetPixels(new int[pixelCount]);
        // A channel length of zero stands for a fixed 32-byte empty block. Only the first
        // channelCount - 2 channels are decoded; the rest are skipped by their length field.
        for (int channel = 0; channel <= channelCount - 1; channel++)
        {
            EnsureRange(data, offset, 8L);
            int length = BigEndianConverter.ReadBigEndianInt32(data, offset + 4);
            if (length == 0)
            {
                EnsureRange(data, offset, 32L);
                offset += 32;
            }
            else if (channel <= channelCount - 3)
            {
                Pair2<byte[], SelneNo.Rectangle> channelData = ReadChannel(data, length, ref offset);
                byte[] samples = channelData.GetFirst();
                SelneNo.Rectangle channelBounds = channelData.GetSecond();
                int sampleCount = samples.Length;
                if (sampleCount > pixelCount)
                {
                    throw new PsdFormatException2("Channel image resource data is corrupted.");
                }

                for (int i = 0; i < sampleCount; i++)
                {
                    // Channel 0 goes to byte 2, channel 1 to byte 1 and channel 2 to byte 0 of
                    // each 4-byte group.
                    bgra[(i * 4) + (2 - channel)] = samples[i];
                }
            }
            else
            {
                // Skipped channels move past their 8-byte prefix and body without a range check
                // here; the check on the whole span below catches an overrun.
                offset += 8 + length;
            }
        }

        offset += GetTrailerLength(this.colorMode);
        EnsureRange(data, 0, offset);
        rawData = new byte[offset];
        System.Buffer.BlockCopy(data, 0, rawData, 0, offset);
        for (int i = 0; i < bgra.Length; i++)
        {
            if ((i % 4) == 3)
            {
                // Every fourth byte is alpha and is forced to 255.
                bgra[i] = 0xFF;
            }
        }

        // On a little-endian machine each group becomes one int; for example, channels 10, 20 and
        // 30 give bytes 30, 20, 10, 255 and the pixel 0xFF0A141E.
        System.Buffer.BlockCopy(bgra, 0, pixels, 0, bgra.Length);
    }

    public int[] GetPixels()
    {
        return pixels;
    }

    public void SetPixels(int[] value)
    {
        pixels = value;
    }

    [Serialized]
    public int ChannelDepth
    {
        get
        {
            return channelDepth;
        }

        private set
        {
            channelDepth = value;
        }
    }

    [Serialized]
    public SelneNo.Rectangle Bounds
    {
        get
        {
            return bounds;
        }

        private set
        {
            bounds = value;
        }
    }

    [Serialized]
    public int FileVersion
    {
        get
        {
            return fileVersion;
        }

        private set
        {
            fileVersion = value;
        }
    }

    public int GetRawLength()
    {
        return rawData.Length;
    }

    public void SetPixelData(int[] colors, SelneNo.Rectangle rectangle)
    {
        // The rectangle area must equal the color count exactly; for example, a 4x1 rectangle
        // needs 4 colors.
        if ((rectangle.Width * rectangle.Height) != colors.Length)
        {
            throw new PsdFormatException2(StringTable.GetString(1522733160));
        }

        // Bounds and the pixel copy are set first because BuildRawData reads both. The clone keeps
        // later changes to the caller's array out of this object.
        Bounds = rectangle;
        SetPixels(ArrayHelper2.CloneInt32s(colors));
        BuildRawData();
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    private static Pair2<byte[], SelneNo.Rectangle> ReadChannel(byte[] data, int length, ref int offset)
    {
        // 23 header bytes follow the 8-byte prefix: a 4-byte word, the 16-byte rectangle, a 2-byte
        // field and a 1-byte compression flag, as BuildRawData writes them.
        int headerLength = 23;
        if (length < headerLength)
        {
            throw new PsdFormatException2("Channel image resource data is corrupted.");
        }

        EnsureRange(data, offset, 8L + length);
        SelneNo.Rectangle rectangle = ReadRectangle(data, offset + 12);
        // Any nonzero byte at offset + 30, the last header byte, means compressed; BuildRawData
        // writes 0 there.
        bool compressed = System.Convert.ToBoolean(data[offset + 30]);
        int sampleCount = GetPixelCount(rectangle);
        byte[] samples = new byte[sampleCount];
        if (compressed)
        {
            // Compressed data begins after the header and a table of 2 bytes per row.
            // For example, length 100 and height 10 give 100 - 23 - 20 = 57 packed bytes.
            long packedSize = (long)length - headerLength - ((long)rectangle.Height * 2);
            if (packedSize < 0)
            {
                throw new PsdFormatException2("Channel image resource data is corrupted.");
            }

            int packedLength = (int)packedSize;
            byte[] packed = new byte[packedLength];
            System.Buffer.BlockCopy(data, offset + 8 + headerLength + (rectangle.Height * 2), packed, 0, packedLength);
            RleDecompressor decompressor = new RleDecompressor(new SelneNo.StreamContainer(new System.IO.MemoryStream(packed))
            {
                Position = 0L,
            }, packedLength);
            decompressor.Read(samples, 0, sampleCount);
        }
        else
        {
            // Uncompressed data longer than the rectangle's area is rejected; shorter data leaves
            // the remaining samples at 0.
            if (length - headerLength > sampleCount)
            {
                throw new PsdFormatException2("Channel image resource data is corrupted.");
            }

            System.Buffer.BlockCopy(data, offset + 8 + headerLength, samples, 0, length - headerLength);
        }

        offset += 8 + length;
        return new Pair2<byte[], SelneNo.Rectangle>(samples, rectangle);
    }

    private static int GetPixelCount(SelneNo.Rectangle rectangle)
    {
        if (rectangle.Width < 0 || rectangle.Height < 0)
        {
            throw new PsdFormatException2("Channel image resource data is corrupted.");
        }

        long count = (long)rectangle.Width * rectangle.Height;
        // Caps the area at int.MaxValue / 4 = 536870911 so that a byte count of four per pixel
        // fits in an int; for example, 30000 by 30000 = 900000000 throws.
        if (count > int.MaxValue / 4)
        {
            throw new PsdFormatException2("Channel image resource data is corrupted.");
        }

        return (int)count;
    }

    private static void EnsureRange(byte[] data, int offset, long count)
    {
        // offset + count is computed as a long because count is a long, so a large count cannot
        // wrap into a passing value.
        if (offset < 0 || count < 0 || offset + count > data.Length)
        {
            throw new PsdFormatException2("Channel image resource data is corrupted.");
        }
    }

    private byte[][] SplitChannels()
    {
        byte[][] channels = new byte[3][];
        for (int channel = 0; channel < 3; channel++)
        {
            channels[channel] = new byte[Bounds.Width * Bounds.Height];
        }

        for (int i = 0; i < GetPixels().Length; i++)
        {
            channels[0][i] = (byte)(pixels[i] >> 16);
            channels[1][i] = (byte)(pixels[i] >> 8);
            channels[2][i] = (byte)(pixels[i]);
        }

        return channels;
    }

    private static int GetChannelCount(SelneNo.FileFormats.Psd.ColorModes mode)
    {
        if (mode == SelneNo.FileFormats.Psd.ColorModes.Multichannel)
        {
            return 4;
        }

        return 5;
    }

    private int GetTrailerLength(SelneNo.FileFormats.Psd.ColorModes mode)
    {
        if (mode == SelneNo.FileFormats.Psd.ColorModes.Multichannel)
        {
            return 0;
        }

        return 24;
    }

    private void BuildRawData()
    {
        using (var stream = new SelneNo.StreamContainer(new System.IO.MemoryStream(), true))
        {
            int start = (int)stream.Position;
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(FileVersion));
            // Placeholder for the length, patched once everything else is written; the parsing
            // constructor skips this word.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
            WriteRectangle(stream);
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(ChannelDepth));
            byte[][] channels = SplitChannels();
            int pixelCount = Bounds.Width * Bounds.Height;
            for (int channel = 0; channel < 3; channel++)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1));
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32(pixelCount + 23));
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32(8));
                WriteRectangle(stream);
                stream.Write(BigEndianConverter.GetBytesBigEndianInt16(8));
                stream.Write(new byte[1]);
                stream.Write(channels[channel]);
            }

            // These two 32-byte zero blocks have a length word of 0, so the parser takes its fixed
            // 32-byte branch for them.
            byte[] emptyChannel = new byte[32];
            for (int i = 0; i < 2; i++)
            {
                stream.Write(emptyChannel);
            }

            stream.Write(new byte[System.Math.Max(0, GetTrailerLength(colorMode) - 4)]);
            // The length is taken before the final 4 zero bytes, so it counts every byte except
            // those; for example, with a trailer length of 24 and 4 pixels it is 217 of 221 bytes.
            int length = (int)(stream.Position) - start;
            stream.Write(new byte[4]);
            stream.Position = start + 4;
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(length));
            rawData = stream.ToBytes();
        }
    }

    /// <summary>
    /// Width is right - left and height is bottom - top; for example, top 0, left 0, bottom 1 and
    /// right 4 give a 4x1 rectangle.
    /// </summary>
    private static SelneNo.Rectangle ReadRectangle(byte[] data, int offset)
    {
        int first = BigEndianConverter.ReadBigEndianInt32(data, offset);
        int second = BigEndianConverter.ReadBigEndianInt32(data, offset + 4);
        int third = BigEndianConverter.ReadBigEndianInt32(data, offset + 8);
        int fourth = BigEndianConverter.ReadBigEndianInt32(data, offset + 12);
        // The fields are top, left, bottom and right, the order WriteRectangle writes.
        return new SelneNo.Rectangle(second, first, fourth - second, third - first);
    }

    private void WriteRectangle(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Bounds.Top));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Bounds.Left));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Bounds.Bottom));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Bounds.Right));
    }
}
