/*
 * Turns a big-endian layer record, made of a header and per-channel blocks, into one packed int
 * per pixel, and can rebuild an uncompressed record after the pixels are replaced. The constructor
 * reads the header and walks the channel blocks with a running offset. It decodes the leading
 * channels through DecompressChannel, interleaves them into colorData and keeps the consumed
 * prefix of the input as preparedByteArray. ReplacePixels swaps the bounds and pixels, then calls
 * UpdatePreparedByteArray to write a fresh header, three raw channel blocks and zero filler.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Psd;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdImageData
{
    /// <summary>
    /// Holds one int per pixel: red in bits 16-23, green in 8-15, blue in 0-7, with the constructor
    /// setting the top byte to 255.
    /// </summary>
    [JsonProperty] private int[] colorData;
    /// <summary>
    /// Holds the record bytes, either copied from the input up to the end of the parsed blocks or
    /// rebuilt by UpdatePreparedByteArray.
    /// </summary>
    [JsonProperty] private byte[] preparedByteArray;
    /// <summary>
    /// Decides how many channel blocks are walked and how long the trailing alpha-info block is.
    /// </summary>
    [JsonProperty] private ColorModes colorMode;

    public PsdImageData(byte[] columnData, ColorModes colorMode)
    {
        this.colorMode = colorMode;

        Version = ByteOrderConverter.ReadInt32BigEndian(columnData, 0);
        ByteOrderConverter.ReadInt32BigEndian(columnData, 4); //Pixel Count
        Bounds = GetRectangle(columnData, 8);
        PixelDepth = ByteOrderConverter.ReadInt32BigEndian(columnData, 24);

        var index = 28;

        var channelsCount = GetChannelsCount(colorMode);
        var pixelCount = GetArea(Bounds);
        // Four bytes per pixel, laid out to match the int layout of colorData; the checked product
        // throws OverflowException for very large areas.
        var channelData = new byte[checked(pixelCount * 4)];
        SetColorData(new int[pixelCount]);

        for (var i = 0; i <= channelsCount - 1; i++)
        {
            Convert.ToBoolean(ByteOrderConverter.ReadInt32BigEndian(columnData, index));
            var count = ByteOrderConverter.ReadInt32BigEndian(columnData, index + 4);
            // The declared block length must fit in what remains after this block's 8-byte prefix.
            if (count < 0 || count > columnData.Length - index - 8)
            {
                throw new InvalidDataException("Channel data length exceeds the layer data.");
            }
            if (count == 0)
            {
                // An empty channel takes 32 bytes, the same size as each zero block that
                // UpdatePreparedByteArray writes.
                index = index + (4 * 8);

                continue;
            }
            // Only channel indices up to channelsCount - 3 are decoded: 0, 1 and 2 for five
            // channels, and 0 and 1 for Multichannel.
            if (i > channelsCount - 3)
            {
                continue;
            }

            if (GetArea(GetRectangle(columnData, index + 12)) > pixelCount)
            {
                throw new InvalidDataException("Channel bounds exceed the layer bounds.");
            }

            var channel = DecompressChannel(columnData, count, ref index);

            var decompressedData = channel.First();
            var rect = channel.Second();

            var rectSize = rect.Width * rect.Height;
            for (var j = 0; j < rectSize; j++)
            {
                // Channel 0 goes to byte 2, channel 1 to byte 1 and channel 2 to byte 0. On
                // little-endian hardware these bytes become the red, green and blue bits of each
                // int.
                channelData[j * 4 + (2 - i)] = decompressedData[j];
            }
        }

        // Skips the alpha-info block: 24 bytes, or none for Multichannel.
        index += GetLayerAlphaInfo(colorMode);

        preparedByteArray = new byte[index];
        Buffer.BlockCopy(columnData, 0, preparedByteArray, 0, index);

        for (var i = 0; i < channelData.Length; i++)
            if (i % 4 == 3)
                channelData[i] = 255;

        //Set all alpha values is equal to 255;
        Buffer.BlockCopy(channelData, 0, colorData, 0, channelData.Length);
    }

    public int[] GetColorData()
    {
        return colorData;
    }

    public void SetColorData(int[] data)
    {
        colorData = data;
    }

    [JsonProperty]
    public int PixelDepth { get; private set; }

    [JsonProperty]
    public Rectangle Bounds { get; private set; }

    [JsonProperty]
    public int Version { get; private set; }

    public int GetPreparedLength()
    {
        return preparedByteArray.Length;
    }

    /// <summary>
    /// The pixel count must equal the width times the height of the new bounds. The array is
    /// cloned, so later changes by the caller do not reach this object.
    /// </summary>
    public void ReplacePixels(int[] argbColorData, Rectangle bounds)
    {
        if (bounds.Width * bounds.Height != argbColorData.Length)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312886985));
        }

        Bounds = bounds;

        SetColorData(ArrayUtils2.CloneInts(argbColorData));

        UpdatePreparedByteArray();
    }

    public byte[] GetPreparedBytes()
    {
        return preparedByteArray;
    }

    /// <summary>
    /// A block is a 4-byte word and a 4-byte count, followed by 23 bytes: id (4), rectangle (16), a
    /// short (2) and a compression flag (1). The count includes those 23 bytes, so the offset
    /// always advances by 8 + count.
    /// </summary>
    private static Pair<byte[], Rectangle> DecompressChannel(byte[] columnData, int count, ref int index)
    {
        ByteOrderConverter.ReadInt32BigEndian(columnData, index + 8); //ChannelInternalId
        var rectangle = GetRectangle(columnData, index + 12);
        ByteOrderConverter.ReadInt16BigEndian(columnData, index + 28); // Ignore this data in the future as well

        var tSource = Convert.ToBoolean(columnData[index + 30]);
        var uncompressedLength = GetArea(rectangle);

        byte[] decompressed = new byte[uncompressedLength];

        const int count2 = 23;
        if (tSource)
        {
            // The RLE branch skips another Width * 2 bytes after the header and feeds the
            // remaining bytes to the decompressor, which fills the whole area.
            var num = count - count2 - rectangle.Width * 2;
            var srcArray = new byte[num];

            Buffer.BlockCopy(columnData, index + 8 + count2 + rectangle.Width * 2, srcArray, 0, num);
            var rleCompressedDataStream = new RleDecompressStream(new StreamContainer(new MemoryStream(srcArray)) { Position = 0 }, num);
            rleCompressedDataStream.ReadDecompressed(decompressed, 0, uncompressedLength);
            index = index + (8 + count);
        }
        else
        {
            // The raw branch copies count - 23 bytes. If they are fewer than the area, the rest
            // stays zero; if they are more, BlockCopy throws ArgumentException.
            var length = count - count2;
            Buffer.BlockCopy(columnData, index + 8 + count2, decompressed, 0, length);
            index = index + (8 + count);
        }

        return new Pair<byte[], Rectangle>(decompressed, rectangle);
    }

    /// <summary>
    /// Returns three planes in red, green, blue order. This relies on colorData having exactly
    /// Width * Height entries.
    /// </summary>
    private byte[][] SplitBgrChannels()
    {
        var result = new byte[3][];
        for (var i = 0; i < 3; i++)
        {
            var channel = new byte[Bounds.Width * Bounds.Height];
            result[i] = channel;
        }

        for (var index = 0; index < GetColorData().Length; index++)
        {
            result[0][index] = (byte)(colorData[index] >> 16); /* R */
            result[1][index] = (byte)(colorData[index] >> 8); /* G */
            result[2][index] = (byte)(colorData[index]); /* B */
        }
        return result;
    }

    private static int GetChannelsCount(ColorModes colorMode)
    {
        return colorMode == ColorModes.Multichannel ? 4 : 5;
    }

    private int GetLayerAlphaInfo(ColorModes colorMode)
    {
        return colorMode == ColorModes.Multichannel ? 0 : 24;
    }

    private void UpdatePreparedByteArray()
    {
        using (var memoryStream = new StreamContainer(new MemoryStream(), true))
        {
            var startPosition = (int) memoryStream.Position;
            memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(Version)); // 4 bytes Version
            memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(0)); // pixel count
            WriteRectangle(memoryStream); //16 bytes
            memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(PixelDepth)); // 24

            var rgb = SplitBgrChannels();
            var repeatCount = Bounds.Width * Bounds.Height;
            for (var i = 0; i < 3; i++)
            {
                memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1));
                // The length covers the pixels plus the 23 header bytes; for example, 2x3 bounds
                // give 29, making a 37-byte block.
                memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(repeatCount + 23));
                memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(8)); //Stub ChannelInternalId
                WriteRectangle(memoryStream);
                memoryStream.Write(ByteOrderConverter.Int16ToBigEndianBytes(8));
                // A zero flag makes DecompressChannel take the uncompressed branch when the record
                // is read again.
                memoryStream.Write(new byte[1]);
                memoryStream.Write(rgb[i]);
            }

            var someBlock = new byte[32];
            for (var i = 0; i < 2; i++)
                memoryStream.Write(someBlock);

            // Writes 20 bytes, or none for Multichannel.
            someBlock = new byte[Math.Max(GetLayerAlphaInfo(colorMode) - 4, 0)];
            memoryStream.Write(someBlock);

            var count = (int)memoryStream.Position - startPosition;
            var padding = count % 4;

            // Always 4 zero bytes, because padding is multiplied by zero; count was taken before
            // they are written.
            memoryStream.Write(new byte[4 + 0 * padding]);
            // Goes back to the pixel-count word and writes the length there.
            memoryStream.Position = startPosition + 4;
            memoryStream.Write(ByteOrderConverter.Int32ToBigEndianBytes(count));

            preparedByteArray = memoryStream.ToBytes();
        }
    }

    private static Rectangle GetRectangle(byte[] data, int start)
    {
        var left = ByteOrderConverter.ReadInt32BigEndian(data, start);
        var top = ByteOrderConverter.ReadInt32BigEndian(data, start + 4);
        var right = ByteOrderConverter.ReadInt32BigEndian(data, start + 8);
        var bottom = ByteOrderConverter.ReadInt32BigEndian(data, start + 12);


        // Converts the right and bottom edges into a width and height.
        return new Rectangle(left, top, right - left, bottom - top);
    }

    private static int GetArea(Rectangle rectangle)
    {
        if (rectangle.Width < 0 || rectangle.Height < 0)
        {
            throw new InvalidDataException("Invalid rectangle size.");
        }

        // The check rejects negative sizes, and checked multiplication throws on overflow.
        return checked(rectangle.Width * rectangle.Height);
    }

    private void WriteRectangle(StreamContainer stream)
    {
        var rectangle = Bounds;
        // Writes the bounds in top, left, bottom, right order.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(rectangle.Top));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(rectangle.Left));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(rectangle.Bottom));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(rectangle.Right));
    }
}
