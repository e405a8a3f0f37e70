/*
 * Holds one image record (a version, a bounding rectangle, a color mode, an optional color map and
 * an array of per-channel records) and converts between that record and ARGB pixels. ReadFrom
 * parses the big-endian layout: version, a length, the rectangle, a skipped count, then
 * flag-prefixed channel slots until the declared length is used up. WriteTo writes the same layout
 * and takes its length field from GetDataLength. SetPixels splits ARGB into byte planes and Update
 * stores them, compressed or not, in slots 0 to 2 (or 0 alone) plus slot 25 for alpha. GetPixels
 * decompresses the slots and rebuilds ARGB for the current color mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// 
/// Represents an image record with bounds, color mode and channel data.
/// 
internal sealed class PsdImageLayer
{
    /// 
    /// The color map.
    /// 
    private byte[] colorMap;

    /// 
    /// Version (= 3).
    /// 
    private int version;

    /// 
    /// The Bounding box.
    /// 
    private Rectangle bounds;

    /// 
    /// The ColorMode.
    /// 
    private ColorModes colorMode;

    /// 
    /// The channel records.
    /// 
    private ResourceRecord3[] objs;

    /// 
    /// Constructor.
    /// 
    public PsdImageLayer()
    {
        SetVersion(3);
        SetColorMode(ColorModes.Rgb);
        // Twenty-six slots are allocated so that slot 25, used for alpha, exists; this must happen
        // before SetPixels because Update writes into the array by index.
        SetChannels(new ResourceRecord3[26]);
        PixelsData pd = PattResourceData.aviz();
        // The final argument 0 is the compression byte, so the default channel payloads are stored
        // uncompressed.
        SetPixels(pd.Pixels, pd.Bounds, 0);
    }

    /// 
    /// Gets version (= 3).
    /// 
    public int GetVersion()
    {
        return this.version;
    }

    /// 
    /// Sets version.
    /// 
    internal void SetVersion(int value)
    {
        this.version = value;
    }

    public long GetDataLength()
    {
        // The 28 bytes are version (4), length field (4), rectangle (16) and channel count (4).
        // Each slot then adds a 4-byte flag, and each non-null slot adds a 4-byte length plus
        // jsi(). For example, 26 slots with three records whose jsi() is 100 give 28 + 104 + 3 *
        // 104 = 444.
        long result = 28;
        foreach (var field in GetChannels())
        {
            result += 4;
            if (field != null)
            {
                result += 4;
                if (field.jsi() != 0)
                {
                    result += field.jsi();
                }
            }
        }

        return result;
    }

    /// 
    /// Gets bounding Box.
    /// 
    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    /// 
    /// Sets bounding Box.
    /// 
    public void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// 
    /// Gets color Mode.
    /// 
    public ColorModes GetColorMode()
    {
        return this.colorMode;
    }

    /// 
    /// Sets color Mode.
    /// 
    public void SetColorMode(ColorModes value)
    {
        this.colorMode = value;
    }

    /// 
    /// Gets the channel records.
    /// 
    internal ResourceRecord3[] GetChannels()
    {
        return this.objs;
    }

    /// 
    /// Sets the channel records.
    /// 
    internal void SetChannels(ResourceRecord3[] value)
    {
        this.objs = value;
    }

    /// 
    /// Save data to stream.
    /// 
    /// Data stream.
    public void WriteTo(StreamContainer dataWriter)
    {
        dataWriter.Write(BigEndianConverter.ToBytes(GetVersion()));
        ChunkedByteArray.EnsureIntRange(GetDataLength());
        // The stored length leaves out the version and the length field itself, so 444 is written
        // as 436; ReadFrom adds those 8 bytes back when it computes where the slots end.
        dataWriter.Write(BigEndianConverter.ToBytes((int)(GetDataLength() - 8)));
        WriteRectangle(dataWriter, GetBounds());
        // With fewer than two slots, nothing is written after the rectangle, not even the count.
        if (GetChannels() != null && GetChannels().Length >= 2)
        {
            // The count written is two less than the slot count; ReadFrom skips this value and
            // instead stops on the byte length.
            dataWriter.Write(BigEndianConverter.ToBytes(GetChannels().Length - 2));
            foreach (var field in GetChannels())
            {
                if (field == null)
                {
                    // A zero flag keeps an empty slot's position, so slot indexes, including alpha
                    // at 25, are the same after a round trip.
                    dataWriter.Write(BigEndianConverter.ToBytes(0));
                }
                else
                {
                    dataWriter.Write(BigEndianConverter.ToBytes(1));
                    ChunkedByteArray.EnsureIntRange(GetDataLength());
                    dataWriter.Write(BigEndianConverter.ToBytes((int)field.jsi()));
                    if (field.jsi() != 0)
                    {
                        field.WriteTo(dataWriter);
                    }
                }
            }
        }
    }

    /// 
    /// Updates content.
    /// 
    /// Pixels.
    /// Bounding Box.
    /// Compression mode.
    public void SetPixels(int[] argb, Rectangle bounds, byte colorMap)
    {
        // The pixel count must match the rectangle exactly; for example, bounds of 4 by 3 require
        // 12 ints. The bounds are then stored before Update, because Update sizes its planes from
        // GetBounds.
        if (bounds.Width * bounds.Height != argb.Length)
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109659758));
        }

        this.SetBounds(bounds);
        Update(argb, colorMap);
    }

    /// 
    /// Converts the channels to argb.
    /// 
    /// Pixels.
    public int[] GetPixels()
    {
        // The color map field is only assigned by ReadFrom, so an indexed record built by the
        // constructor has no map to convert with.
        return ConvertSolidColorObjArgb(GetChannels(), GetBounds(), GetColorMode(), colorMap);
    }

    /// 
    /// Loads the record.
    /// 
    /// Data to load.
    /// ColorModes.
    /// ColorMap.
    /// The loaded record.
    internal static PsdImageLayer ReadFrom(ChunkedByteArray dataStream, ColorModes colorModes, byte[] colorMap)
    {
        int offset;
        // Starting from a default record gives the result a full channel array, but SetChannels
        // below replaces it with the slots that were actually read.
        PsdImageLayer d = new PsdImageLayer();
        d.SetColorMode(colorModes);
        d.colorMap = colorMap;

        offset = 0;
        d.SetVersion(BigEndianConverter.ReadInt32(dataStream, offset));
        offset += 4;
        var dataLength = BigEndianConverter.ReadInt32(dataStream, offset);
        offset += 4;
        // This is where the slot data ends, counted from the start of the stream: 8 header bytes
        // plus the declared length.
        int gotOffset = offset + dataLength;

        d.SetBounds(ReadRectangle(dataStream, offset));
        var recordBounds = d.GetBounds();
        // This rejects a negative length, a length that runs past the stream, negative sizes, and
        // a width times height that would overflow an int before it is used to size pixel arrays.
        if (dataLength < 0
            || (long)offset + dataLength > dataStream.GetLength()
            || recordBounds.Width < 0
            || recordBounds.Height < 0
            || (long)recordBounds.Width * recordBounds.Height > int.MaxValue)
        {
            throw new PsdImageArgumentException("Invalid image record.");
        }

        offset += 16;
        // The channel count at offset 24 is read and discarded; the loop below is bounded by
        // gotOffset instead.
        BigEndianConverter.ReadInt32(dataStream, offset);
        offset += 4;
        var objs = new List<ResourceRecord3>();
        while (offset < gotOffset)
        {
            var flag = Convert.ToBoolean(BigEndianConverter.ReadInt32(dataStream, offset));
            offset += 4;
            if (!flag)
            {
                // A zero flag adds a null, so a missing channel keeps its index in the list.
                objs.Add(null);
            }
            else
            {
                // ResourceRecord3.Read moves offset itself through the ref parameter, which is
                // what lets the loop move forward over records of differing size.
                var field = ResourceRecord3.Read(dataStream, ref offset);
                objs.Add(field);
            }
        }

        d.SetChannels(objs.ToArray());
        return d;
    }

    /// 
    /// Loads bounds.
    /// 
    /// Data.
    /// Offset.
    /// Bounds.
    internal static Rectangle ReadRectangle(ChunkedByteArray data, int offset)
    {
        var top = BigEndianConverter.ReadInt32(data, offset);
        var left = BigEndianConverter.ReadInt32(data, offset + 4);
        var bottom = BigEndianConverter.ReadInt32(data, offset + 8);
        var right = BigEndianConverter.ReadInt32(data, offset + 12);
        // The fields are stored as top, left, bottom, right; for example, 10, 20, 50, 80 give a
        // rectangle at x 20, y 10 with width 60 and height 40.
        return new Rectangle(left, top, right - left, bottom - top);
    }

    /// 
    /// Saves bounds.
    /// 
    /// Data stream.
    /// Bounding Box.
    internal static void WriteRectangle(StreamContainer dt, Rectangle bounds)
    {
        // This is the same top, left, bottom, right order that ReadRectangle expects.
        dt.Write(BigEndianConverter.ToBytes(bounds.Top));
        dt.Write(BigEndianConverter.ToBytes(bounds.Left));
        dt.Write(BigEndianConverter.ToBytes(bounds.Bottom));
        dt.Write(BigEndianConverter.ToBytes(bounds.Right));
    }

    /// 
    /// Converts to argb.
    /// 
    /// Channel records.
    /// Bound box.
    /// Color mode.
    /// ColorMap.
    /// Pixels.
    private static int[] ConvertSolidColorObjArgb(ResourceRecord3[] objs, Rectangle bounds, ColorModes mode, byte[] colorMap)
    {
        if (mode == ColorModes.Multichannel)
        {
            return MultichannelToArgb(objs, bounds);
        }

        if (mode == ColorModes.Indexed)
        {
            return IndexedToArgb(objs, bounds, colorMap);
        }

        // Any mode other than Multichannel or Indexed is decoded as RGB.
        return RgbToArgb(objs, bounds);
    }

    /// 
    /// Converts to argb.
    /// 
    /// Channel records.
    /// Bounding box.
    /// Pixels.
    private static int[] RgbToArgb(ResourceRecord3[] objs, Rectangle bounds)
    {
        int i;
        // Two bytes per row is the size of the leading table that GetUncompressedImageData skips
        // when a channel is compressed.
        var length = bounds.Height * 2;
        var pixelsBuffer2 = GetUncompressedImageData(objs[0], length);
        var pixelsBuffer1 = GetUncompressedImageData(objs[1], length);
        var pixelsBuffer = GetUncompressedImageData(objs[2], length);
        ChunkedByteArray alphaChannel;
        if (objs.Length > 25 && objs[25] != null)
        {
            // Without an alpha record every pixel gets alpha 255, which matches Update clearing
            // slot 25 when all pixels are opaque.
            alphaChannel = GetUncompressedImageData(objs[25], length);
        }
        else
        {
            alphaChannel = new ChunkedByteArray(bounds.Width * bounds.Height);
            for (int j = 0; j < alphaChannel.GetLength(); j++)
            {
                alphaChannel[j] = byte.MaxValue;
            }
        }

        var argb = new int[bounds.Width * bounds.Height];

        for (i = 0; i < argb.Length; i++)
        {
            // Slots 0, 1 and 2 go to red, green and blue; for example, A 255, R 0x12, G 0x34, B
            // 0x56 give 0xFF123456.
            argb[i] = (alphaChannel[i] << 24) | (pixelsBuffer2[i] << 16) | (pixelsBuffer1[i] << 8) | pixelsBuffer[i];
        }

        return argb;
    }

    /// 
    /// Makes multichannel color mode.
    /// 
    /// Channel records.
    /// Bounding Box.
    /// Pixels.
    private static int[] MultichannelToArgb(ResourceRecord3[] objs, Rectangle bounds)
    {
        int i;
        var length = bounds.Height * 2;
        var pixelsBuffer1 = GetUncompressedImageData(objs[0], length);
        ChunkedByteArray alphaChannel;
        if (objs.Length > 25 && objs[25] != null)
        {
            alphaChannel = GetUncompressedImageData(objs[25], length);
        }
        else
        {
            alphaChannel = new ChunkedByteArray(bounds.Width * bounds.Height);
            for (int j = 0; j < alphaChannel.GetLength(); j++)
            {
                alphaChannel[j] = byte.MaxValue;
            }
        }

        var argb = new int[bounds.Width * bounds.Height];

        for (i = 0; i < argb.Length; i++)
        {
            // Only channel 0 is used, and it goes to the red byte; green and blue stay zero.
            argb[i] = (alphaChannel[i] << 24) | (pixelsBuffer1[i] << 16);
        }

        return argb;
    }

    /// 
    /// Makes indexed color mode.
    /// 
    /// Channel records.
    /// Bounding Box.
    /// ColorMap.
    /// Pixels.
    private static int[] IndexedToArgb(ResourceRecord3[] objs, Rectangle bounds, byte[] colorMap)
    {
        int offset;
        int j;
        byte colorIndex;
        int length = bounds.Height * 2;
        // The map holds three 256-byte runs, all reds, then all greens, then all blues, so 768
        // bytes are needed for any byte index.
        if (colorMap == null || colorMap.Length < 768)
        {
            throw new PsdImageArgumentException("Invalid color map.");
        }

        var pixelsBuffer = GetUncompressedImageData(objs[0], length);

        var argb = new int[bounds.Width * bounds.Height];

        for (j = 0; j < bounds.Height; j++)
        {
            var k = j * bounds.Width;
            for (offset = 0; offset < bounds.Width; offset++)
            {
                colorIndex = pixelsBuffer[k];
                // For index 5 the color comes from map[5], map[261] and map[517].
                var r = colorMap[colorIndex];
                var g = colorMap[colorIndex + 256];
                var b = colorMap[colorIndex + 256 + 256];
                // -16777216 is 0xFF000000, so every indexed pixel is fully opaque; k walks the
                // plane in row-major order.
                argb[k++] = -16777216 | (r << 16) | (g << 8) | b;
            }
        }

        return argb;
    }

    /// 
    /// Gets uncompressed image data.
    /// 
    /// Channel record.
    /// Length of the row length table.
    /// Decompressed image data.
    private static ChunkedByteArray GetUncompressedImageData(ResourceRecord3 obj, int length)
    {
        // A non-zero mode means the payload starts with a table of two bytes per row. That table
        // is cut off and the rest is RLE-decoded into width times height bytes of the record's own
        // bounds.
        if (obj.GetMode() > 0)
        {
            var data = new ChunkedByteArray(obj.GetPayload().GetLength() - length);
            ChunkedByteArray.Copy(obj.GetPayload(), length, data, 0, obj.GetPayload().GetLength() - length);

            using (var sourceStream = new StreamContainer(data, true))
            {
                using (var compressor = new RleDecodingStream(sourceStream, sourceStream.Length))
                {
                    var pixelsRect = obj.GetBounds();
                    var resultData = new ChunkedByteArray(pixelsRect.Width * obj.GetBounds().Height);
                    compressor.ReadRle(resultData, 0, resultData.GetLength());
                    return resultData;
                }
            }
        }

        // Mode 0 returns the payload object itself rather than a copy.
        return obj.GetPayload();
    }

    /// 
    /// Compressing color data.
    /// 
    /// The color data.
    /// The channel identifier.
    /// The bounding Box.
    /// ImageCompression Mode.
    /// Compressed color data.
    private static ChunkedByteArray Compress(ChunkedByteArray data, int startRowNo, Rectangle bounds, byte compression)
    {
        // For compression 0 the plane is returned as given and becomes the payload directly.
        if (compression > 0)
        {
            using (var dest = new StreamContainer(new MemoryStream(), true))
            {
                var bytesLengthPerLine = BitDepthHelpers.ScaleByDepth(startRowNo, bounds.Width);
                var mode = CacheTile.svm(bytesLengthPerLine, bounds.Height);
                var lenArraySize = bounds.Height * 2;
                CachedRasterImage.AllocateCacheBlocks(lenArraySize, mode, out var entry, out var items);

                CacheTile compressor;

                compressor = new CacheTile(mode, bytesLengthPerLine, bounds.Height, bounds.Height, items, entry, false);
                compressor.svm(data, 0, data.GetLength());
                // entry is written before items, so the output starts with the Height * 2 bytes
                // that GetUncompressedImageData skips before decoding.
                entry.ReadFrom(dest);
                items.ReadFrom(dest);
                return new ChunkedByteArray(dest.ToBytes(0, dest.Length));
            }
        }

        return data;
    }

    /// 
    /// Updates the channel records.
    /// 
    /// Pixels.
    /// Compression mode.
    private void Update(int[] argb, byte colorMap)
    {
        ResourceRecord3 obj;
        ResourceRecord3 red;
        var array = GetPixelsData(argb);
        // In both of these modes only slot 0 is filled, and it takes the red plane, so with
        // Indexed the red byte of each input pixel is stored as the value.
        if (GetColorMode() == ColorModes.Multichannel || GetColorMode() == ColorModes.Indexed)
        {
            obj = GetChannels()[0];
            if (obj == null)
            {
                obj = GetChannels()[0] = new ResourceRecord3();
            }

            obj.SetBounds(GetBounds());
            obj.SetIdentifier(8);
            obj.SetScale((short)8);
            // The compression byte passed to SetPixels becomes each record's mode, which later
            // tells GetUncompressedImageData whether to decode.
            obj.SetMode(colorMap);
            obj.SetPayload(Compress(array[0], obj.GetIdentifier(), GetBounds(), obj.GetMode()));
        }
        else
        {
            // Slots 0, 1 and 2 receive red, green and blue in that order, matching the order
            // RgbToArgb reads them.
            for (var i = 0; i < 3; i++)
            {
                red = GetChannels()[i];
                if (red == null)
                {
                    red = GetChannels()[i] = new ResourceRecord3();
                }

                red.SetBounds(GetBounds());
                red.SetIdentifier(8);
                red.SetScale((short)8);
                red.SetMode(colorMap);
                red.SetPayload(Compress(array[i], red.GetIdentifier(), GetBounds(), red.GetMode()));
            }
        }

        // Alpha is stored only when some pixel is not fully opaque; this branch needs an array
        // with at least 26 slots.
        if (array[3] != null)
        {
            var transparency = GetChannels()[25];
            if (transparency == null)
            {
                transparency = GetChannels()[25] = new ResourceRecord3();
            }

            transparency.SetBounds(GetBounds());
            transparency.SetIdentifier(8);
            transparency.SetScale((short)8);
            transparency.SetMode(colorMap);
            transparency.SetPayload(Compress(array[3], transparency.GetIdentifier(), GetBounds(), transparency.GetMode()));
        }
        else if (GetChannels().Length > 25)
        {
            // Clearing a stale alpha record makes GetPixels fall back to fully opaque.
            GetChannels()[25] = null;
        }
    }

    /// 
    /// Gets the pixel data.
    /// 
    /// Pixels.
    /// Channel planes.
    private ChunkedByteArray[] GetPixelsData(int[] argb)
    {
        int i;
        var result = new ChunkedByteArray[4];
        for (i = 0; i < 4; i++)
        {
            // Each of the four planes has width times height bytes taken from the bounds already
            // stored, which SetPixels has checked against the pixel count.
            var temp = new ChunkedByteArray(GetBounds().Width * GetBounds().Height);
            result[i] = temp;
        }

        var haveTran = false;
        for (i = 0; i < argb.Length; i++)
        {
            // The planes are red, green, blue and alpha; for example, 0x80FF0000 gives 255, 0, 0
            // and 128, which marks the image as having transparency.
            result[0][i] = (byte)(argb[i] >> 16);
            result[1][i] = (byte)(argb[i] >> 8);
            result[2][i] = (byte)(argb[i] >> 0);
            result[3][i] = (byte)(argb[i] >> 24);
            haveTran |= result[3][i] != 255;
        }

        if (!haveTran)
        {
            // When every alpha value is 255 the alpha plane is dropped, and Update then removes
            // slot 25.
            result[3] = null;
        }

        return result;
    }
}
