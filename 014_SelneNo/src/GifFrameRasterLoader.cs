/*
 * Decodes a GIF frame's palette indices into ARGB pixels, expands 1-bit bitmap rows through a
 * two-entry palette, and converts between packed bytes and bool bit arrays. For a GIF frame, a
 * load request seeks the shared stream under its lock and builds a decoder. It then reads the full
 * frame in row chunks, maps each chunk's indices through the palette into an output buffer for the
 * requested rectangle, and hands that buffer to the caller's loader. Raw-data loading is not
 * offered.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Holds where a frame's encoded data starts, its bounds, interlace flag and palette, and decodes
/// the pixels again on each request.
/// </summary>
internal sealed class GifFrameRasterLoader : IRasterImageArgb32PixelLoader , IRasterImageRawDataLoader {
    private readonly StreamContainer stream;
    private readonly Rectangle frameBounds;
    private readonly bool interlaced;
    private readonly long dataPosition;
    private int dataSize;
    private int[] palette;
    private Rectangle? customBounds;
    private bool isStandalone;
    /// <summary>
    /// Weak reference, so the loader does not keep its frame block alive; the Parent getter throws
    /// once the target is gone.
    /// </summary>
    private TypedWeakReference<GifFrameBlock> parentReference;
    private readonly IProgressSource2 progressEventHandler;

    public GifFrameRasterLoader(StreamContainer source, long position, IColorPalette colorPalette, bool interlaced, Rectangle outputBounds, int globalFrameIndex, IProgressSource2 eventHandler) {
        if (source == null) {
            throw new ArgumentNullException(nameof (source));
        }
        this.dataPosition = position;
        this.stream = source;
        this.palette = colorPalette.Argb32Entries;
        this.frameBounds = outputBounds;
        this.interlaced = interlaced;
        this.progressEventHandler = eventHandler;
        // Runs after every field is set, because it receives this instance along with the index.
        this.ValidateFrameIndex(globalFrameIndex);
    }

    public bool IsRawDataAvailable {
        get { return false; }
    }

    public RawDataSettings RawDataSettings {
        get { throw new NotSupportedException(); }
    }

    public IProgressSource2 ProgressEventHandler {
        get { return progressEventHandler; }
    }

    /// <summary>
    /// Throws InvalidOperationException when no parent was ever set or the weak target has been
    /// collected; the setter accepts a value only once.
    /// </summary>
    public GifFrameBlock Parent {
        get {
            if ((this.parentReference != null ? parentReference.Target : null) == null) {
                throw new InvalidOperationException();
            }
            return this.parentReference != null ? parentReference.Target : null;
        }
        set {
            ExceptionHelper.RequireNotNull(value, "value", null);
            if (this.parentReference != null) {
                throw new InvalidOperationException();
            }

            this.parentReference = new TypedWeakReference<GifFrameBlock>(value);
        }
    }

    public void LoadRawData(Rectangle sourceRectangle, RawDataSettings rawdataSettings, IPartialRawDataLoader partialLoader) {
        throw new NotSupportedException();
    }

    public void LoadPartialArgb32Pixels(Rectangle bounds, IPartialArgb32PixelLoader loader) {
        LoadPixels(bounds, loader);
    }

    public void LogFrameAttached(GifFrameBlock gfb) {
        // Passes this loader and the attached frame block to the resource invoker.
        Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "co*^<1,CVl", new object[]
        {
            this,
            gfb
        });
    }

    private void ValidateFrameIndex(int frame) {
        Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "'K.d*1,CVm", new object[]
        {
            this,
            frame
        });
    }

    private void LoadPixels(Rectangle bounds, IPartialArgb32PixelLoader loader) {
        // Runs first, so a loader whose parent is unset throws before the stream is touched.
        EnsureCanLoad();
        StreamContainer container = this.stream;
        InterlacedScanlineDecoder decoder;
        // Seeking, reader setup and decoder construction share the container's lock, so another
        // user of the stream cannot move its position between these steps.
        lock (container.SyncRoot) {
            container.Seek(dataPosition, SeekOrigin.Begin);
            var str = new GifBlockReader(container, dataSize);
            str.Initialize();
            decoder = new InterlacedScanlineDecoder(str, frameBounds.Width, frameBounds.Height, interlaced);
        }

        DecodePixels(decoder, bounds, loader);
    }

    private void EnsureCanLoad() {
        // Reading Parent here throws if no parent is attached; a non-standalone loader whose
        // parent has a non-null Container is refused.
        if (!this.isStandalone && this.Parent.Container != null) {
            throw new InvalidOperationException();
        }
    }

    private static IEnumerable<KeyValuePair<Rectangle, byte[]>> ReadChunks(InterlacedScanlineDecoder decoder, Rectangle rectangle) {
        // Interlaced frames are decoded in one pass over the whole height. Otherwise enough rows
        // for about 65536 pixels are read per chunk, at least one: width 300 gives ceil(218.45) =
        // 219 rows.
        int rowsToRead = decoder.IsInterlaced ? rectangle.Height : (int)Math.Max(1d, Math.Ceiling(65536d / rectangle.Width));
        byte[] indexes = new byte[rowsToRead * rectangle.Width];
        // The same index buffer is yielded for every chunk, so a consumer must use its contents
        // before asking for the next one.
        foreach (var rect in rectangle.Split(rectangle.Width, rowsToRead))
        {
            int count = rect.Width * rect.Height;
            ResultInfo read = decoder.Decode(indexes, count);
            // A short read or an invalid result from the decoder ends decoding with a
            // GifImageException.
            if (count != read.Code || !read.IsValid)
            {
                throw new GifImageException(StringExtensions.Concat("iVVV *   O \x01", "U\x3555\x797C\x6825\x9EEE"));
            }
            yield return new KeyValuePair<Rectangle, byte[]>(rect, indexes);
        }
    }

    private void DecodePixels(InterlacedScanlineDecoder decoder, Rectangle boundingRectangle, IPartialArgb32PixelLoader loader)
    {
        // Pixels of the requested rectangle that no chunk covers stay 0.
        var output = new int[boundingRectangle.Width * boundingRectangle.Height];
        // The whole frame is always decoded, even when only part of it is requested, because
        // chunks come out in stream order.
        foreach (var data in ReadChunks(decoder, frameBounds))
        {
            var line = data.Key;
            // Without custom bounds, chunk rectangles are shifted into frame-relative coordinates
            // before being matched against the request.
            if (!this.customBounds.HasValue) {
                line.Offset(-frameBounds.X, -frameBounds.Y);
            }

            CopyChunk(data.Value, line, output, boundingRectangle);
        }

        loader.Process(boundingRectangle, output, boundingRectangle.Location, boundingRectangle.GetEndPoint());
    }

    private void CopyChunk(byte[] index, Rectangle line, int[] output, Rectangle boundingRectangle)
    {
        var intersection = Rectangle.Intersect(line, boundingRectangle);
        for (int y = intersection.Top; y < intersection.Bottom; y++)
        {
            // Example: chunk (0,10,100×5) and request (20,12,30×10) intersect at (20,12,30×3). For
            // y=12 this gives dataOffset (12-10)*100+20-0 = 220 and outputOffset 0*30+20-20 = 0.
            int dataOffset = (y - line.Top) * line.Width + intersection.Left - line.X;
            int outputOffset = (y - boundingRectangle.Top) * boundingRectangle.Width + intersection.Left - boundingRectangle.X;
            for (int x = 0; x < intersection.Width; x++)
            {
                int bchr = index[dataOffset + x];
                output[outputOffset + x] = this.palette[bchr];
            }
        }
    }
}

internal sealed class MonochromeRowDecoder : BmpImageLoaderBase {
    public override void FillArgb32Pixels(int[] data, byte[] rawData, Rectangle bounds, int stride) {
        if (GetColorPalette() == null) {
            throw new NotSupportedException(StringExtensions.Concat("mwBO}\x60B2R\x363Ç›ç¹¬á¹²\x57٣×³ק۱ݫ566\x5555R9M2WO<KYL`BaFYIgBc @k", "?tBqBrDrBqBqDlEiEgBrBsDnJkIǕ͢⡆ᢅ\x633鸉卌㽘\x5B6̲اޫܰآ֯ʶştyu\x6447\x7527\x68556Ê\x64C9ý½Ǐ¿Å¿ÿÿÿÿ±²ų¹Ë·ȹǱȲâãÿÿÿÿƿּ̽ٺԼçèĺȹ\x79èøìñĮͱ˪Ա¦Ĳîíæ曈√槈¼²®Áμãúéìͫê˧FÁʹ½Âå¨ª¯¨øúñëýon{§­˩Ē亢k©Ë®ĮηĭnoÅ","¯ª±ăغ¬²²¥±°­šdª±¨®ĮǮúÿ¼¸hiĥʸÿÿÿ¹¸īǸź·ôÿý~·ŬҰÊϰfdp©¯Ÿ±£®Ăé÷Ű³ÁԳêîÂÊ±Úݧ¡ï÷ÓøƲ®°²Óã¤¥Ďб¤^亢ئ®Ü÷ÿ±̱Ű«®³éíľ\x3Ϸɸsĭǭȯò{stΌ⡈ᢇᴸ㷇ۦ奯C"));
        }

        for (var y = 0; y < bounds.Height; y++)
        {
            int dataOffset = bounds.Width * y;
            int rawDataOffset = stride * y;
            int x;
            // Handles a rectangle that starts partway into a byte. With X=13, bitOffset is 5, so
            // x=0 reads bit index 7-5 = 2 of the row's first byte, most significant bit first.
            int bitOffset = bounds.X % 8;
            for (x = 0; x < bounds.Width; x++)
            {
                int rawDataByteOffset = rawDataOffset + ((x + bitOffset) / 8);
                int bitPixelindex = 7 - ((x + bitOffset) % 8);
                // The isolated bit, 0 or 1, is the palette index.
                int rawDataBitValue = (rawData[rawDataByteOffset] >> bitPixelindex) & 0x01;
                var color = GetColorPalette().GetArgb32Color(rawDataBitValue);
                data[dataOffset + x] = (int)color;
            }
        }
    }
}

[Api]
internal static class BitPacking
{
    [Api]
    public static byte[] PackBits(bool[] bits, bool normalize)
    {
        // BitArray.CopyTo puts bit 0 into the least significant bit of byte 0; normalizing first
        // flips each group of 8 so the first bool becomes a byte's top bit on little-endian
        // machines.
        var bitArray = new System.Collections.BitArray(normalize ? normalizeAccordingToEndianness(bits) : bits);
        // Rounded up from the packed bit count: 20 unnormalized bits give 3 bytes.
        var result1 = new byte[(bitArray.Length + 7) / 8];
        bitArray.CopyTo(result1, 0);
        return result1;
    }

    [Api]
    public static bool[] UnpackBits(byte[] bytes)
    {
        var result = new List<bool>(bytes.Length * 8);
        var bitmeanings = new bool[8];
        foreach (var x in bytes)
        {
            bitmeanings[0] = (x & 0x01) != 0;
            bitmeanings[1] = (x & 0x02) != 0;
            bitmeanings[2] = (x & 0x04) != 0;
            bitmeanings[3] = (x & 0x08) != 0;
            bitmeanings[4] = (x & 0x10) != 0;
            bitmeanings[5] = (x & 0x20) != 0;
            bitmeanings[6] = (x & 0x40) != 0;
            bitmeanings[7] = (x & 0x80) != 0;
            // On little-endian machines each byte is emitted most significant bit first, so
            // unpacking always yields bytes.Length × 8 values.
            if (BitConverter.IsLittleEndian) Array.Reverse(bitmeanings);
            result.AddRange(bitmeanings);
        }

        return result.ToArray();
    }

    /// <summary>
    ///     Makes a bool array flattened (one dimension) from given 2d jagged array.
    /// </summary>
    [Api]
    public static bool[] Flatten(bool[][] bits) {
        var retval = new List<bool>();
        foreach (var r in bits) retval.AddRange(r);
        return retval.ToArray();
    }

    [Api]
    public static bool[][] SplitIntoRows(bool[] bits, int height, int width) {
        var retval = new bool[height][];
        // Row length comes from the array size, and only the first width bits of each row are
        // kept: 24 bits, height 2 and width 10 read row 1 from bits 12 to 21. A height of 0 throws
        // DivideByZeroException.
        int rowLength = bits.Length / height;
        for (int y = 0; y < height; ++y) {
            retval[y] = new bool[width];
            for (int x = 0; x < width; x++) retval[y][x] = bits[y * rowLength + x];
        }

        return retval;
    }

    [Api]
    public static bool[] ReverseBits(bool[] bits) {
        // Reverses in place and returns the same array.
        Array.Reverse(bits);
        return bits;
    }

    [Api]
    public static bool[][] ReverseBits(bool[][] bits) {
        // Only the row order is reversed; the returned array shares the caller's row arrays.
        var result = new List<bool[]>();
        foreach (var r in bits) result.Add(r);
        result.Reverse();
        return result.ToArray();
    }

    [Api]
    private static bool[] normalizeAccordingToEndianness(bool[] bits) {
        if (BitConverter.IsLittleEndian) {
            var padded = new List<bool>(bits.Length);
            var buffer = new Stack<bool>(8); // notation of a byte as it looks in a binary editor
            int i = 0;
            // Only whole groups of 8 are copied; trailing bits are dropped, so 20 bits become 16.
            while (i <= bits.Length - 8) {
                for (var j = 0; j < 8; j++) buffer.Push(bits[i++]);
                // The stack enumerates last-pushed first, which reverses the 8 bits of the group.
                padded.AddRange(buffer);
                buffer.Clear();
            }

            return padded.ToArray();
        }

        return bits;
    }
}
