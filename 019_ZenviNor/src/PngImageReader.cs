/*
 * Decodes a bit-packed four-byte-per-pixel image. Decode reads the dimensions, either from the
 * stream or, when header.IsEncrypted() is true, from the header. It then reads up to four
 * transform records, some of which decode their own sub-image into one of five CellGrid planes,
 * then decodes the main pixel stream into grids[0], and finally undoes the transforms in reverse
 * order. TryDecode first checks an 8-bit signature. ReadPixels drives decoding to fill plane 3 of
 * a caller's ScanContext, then optionally reverses row and column delta prediction. All grids
 * share one BitStreamReader4, so every read happens in stream order.
 */
using System;

internal sealed partial class PngImageReader
{
    /// <summary>
    /// Passed to every ScanContext created in Initialize, so both constructors assign it before
    /// calling Initialize.
    /// </summary>
    private readonly CacheNode cacheNode;
    private BitStreamReader4 reader;
    private int height;
    private int width;
    private FileHeader8 header;
    private bool alphaUsed;
    /// <summary>
    /// Set by ReadMetaPrefixCodes to one more than the largest group index found in the entropy
    /// image.
    /// </summary>
    private int groupCount;
    /// <summary>
    /// Packed column count set by ReadColorIndexTransform when several palette indices share a
    /// byte. It is left unchanged when each index needs a full byte, and ReadMetaPrefixCodes
    /// prefers it over width when it is positive.
    /// </summary>
    private int packedWidth;
    /// <summary>
    /// Filled in stream order by Decode; it holds at most four entries and is reallocated on each
    /// Decode call.
    /// </summary>
    private LayoutInfo4[] transforms;
    private int version;
    /// <summary>
    /// Index 0 holds the main image, 1 the entropy image, 2 predictor data, 3 colour-transform data
    /// and 4 the palette. Initialize gives each grid the PlaneKind whose value equals its index.
    /// </summary>
    private readonly CellGrid[] grids = new CellGrid[5];
    #region Constructors

    /// <summary>
    /// Wraps the stream in a new BitStreamReader4; the other constructor takes an existing reader
    /// as is.
    /// </summary>
    public PngImageReader(System.IO.Stream stream, FileHeader8 fileHeader, CacheNode cache)
    {
        cacheNode = cache;
        BitStreamReader4 bitReader = new BitStreamReader4(stream);
        Initialize(bitReader, fileHeader);
    }
    public PngImageReader(BitStreamReader4 bitReader, FileHeader8 fileHeader, CacheNode cache)
    {
        cacheNode = cache;
        Initialize(bitReader, fileHeader);
    }
    #endregion Constructors
    #region Methods

    /// <summary>
    /// Multiplies in int, shifts right by 5 (a floor division by 32), and narrows to sbyte; value
    /// 40 and factor 16 give 640 &gt;&gt; 5 = 20.
    /// </summary>
    public static sbyte ScaleSByte(sbyte value, sbyte factor)
    {
        return (sbyte)(value * factor >> 5);
    }
    /// <summary>
    /// Decodes into the ScanContext that grids[0] already holds.
    /// </summary>
    public void Decode()
    {
        Decode(null);
    }
    public void Decode(ScanContext target)
    {
        // Width and height are stored as 14-bit fields minus one, so 0 means 1 and the largest is
        // 16384. They are followed by a one-bit alpha flag and a 3-bit version.
        if (!header.IsEncrypted())
        {
            width = reader.ReadBitsAsInt(14) + 1;
            height = reader.ReadBitsAsInt(14) + 1;
            alphaUsed = reader.ReadBool();
            version = reader.ReadBitsAsInt(3);
        }
        else
        {
            // In this case the header's major and minor version values serve as width and height.
            width = header.GetMajorVersion();
            height = header.GetMinorVersion();
        }
        // Each transform is announced by a 1 bit, and a 0 bit ends the list. Once four are stored,
        // a further 1 bit throws FormatException.
        transforms = new LayoutInfo4[4];
        int count = 0;
        while (reader.ReadBool())
        {
            if (count >= transforms.Length)
            {
                throw new FormatException("Too many image transforms.");
            }
            var transform = new LayoutInfo4();
            transform.SetRoot((BlockKind2)reader.ReadBitsAsInt(2));
            transforms[count] = transform;
            // Only these three kinds read extra data; any other kind, such as SubtractGreen, is
            // recorded with nothing more read.
            switch (transforms[count].GetRoot())
            {
                case BlockKind2.Predictor:
                    ReadPredictorTransform(transforms[count]);
                    break;
                case BlockKind2.ColorTransform:
                    ReadColorTransform(transforms[count]);
                    break;
                case BlockKind2.ColorIndexing:
                    ReadColorIndexTransform();
                    break;
            }

            count++;
        }
        // A caller's target replaces the grid's own ScanContext before ApplyToTarget(width,
        // height) is applied to it.
        CellGrid main = grids[0];
        if (target != null)
        {
            main.SetTarget(target);
        }
        main.ApplyToTarget(width, height);
        if (header.IsEncrypted())
        {
            grids[0].SetWidth(1);
        }
        // The main image is read only after all transform data, matching the order in which the
        // reads consume the stream.
        DecodeImageStream(PlaneKind.Argb, width, height);
        // Transforms are undone from the last read to the first: with transforms A then B, B is
        // inverted first, and A's inverse then runs on that output.
        for (int i = count - 1; i >= 0; i--)
        {
            switch (transforms[i].GetRoot())
            {
                case BlockKind2.Predictor:
                    InversePredictorTransform();
                    break;
                case BlockKind2.ColorTransform:
                    InverseColorTransform();
                    break;
                case BlockKind2.SubtractGreen:
                    AddGreen();
                    break;
                case BlockKind2.ColorIndexing:
                    InverseColorIndexTransform();
                    break;
            }
        }
    }
    /// <summary>
    /// Consumes the 8-bit signature and returns null without decoding if it is not 47. Otherwise it
    /// returns grids[0]'s target, which is the caller's context when one was passed.
    /// </summary>
    public ScanContext TryDecode(ScanContext target)
    {
        if (!HasSignature())
        {
            return null;
        }
        Decode(target);
        return grids[0].GetTarget();
    }
    /// <summary>
    /// Same as the overload above, but decodes into the grid's own context.
    /// </summary>
    public ScanContext TryDecode()
    {
        if (!HasSignature())
        {
            return null;
        }
        Decode();
        return grids[0].GetTarget();
    }
    /// <summary>
    /// Fills plane 3 of target with target.GetHeight() rows of target.GetWidth() bytes, each row
    /// placed at row * stride, and always returns 0.
    /// </summary>
    public int ReadPixels(ScanContext target)
    {
        // The mode comes from header.GetByteOrder(); a value other than the two handled leaves
        // plane 3 untouched before the prediction step.
        CompressionMode3 mode = header.GetByteOrder();
        switch (mode)
        {
            case CompressionMode3.Uncompressed:
                for (int row = 0; row < target.GetHeight(); row++)
                {
                    byte[] line = reader.ReadBytes(target.GetWidth());
                    MemoryUtility.CopyList(line, 0L, target.GetPlanes()[3], row * target.GetStrides()[3], line.Length);
                }
                break;
            // Unlike TryDecode, this path does not read or check a signature byte before decoding.
            case CompressionMode3.Lossless:
                Decode();
                ScanContext decoded = grids[0].GetTarget();
                for (int row = 0; row < target.GetHeight(); row++)
                {
                    // Only byte 2 of each 4-byte decoded pixel is kept, so source starts at offset
                    // + 2 and steps by 4; column 3 of a row reads offset + 14.
                    int source = decoded.ComputeOffset(0, row) + 2;
                    int destination = target.GetStrides()[3] * row;
                    for (int column = 0; column < target.GetWidth(); column++)
                    {
                        target.GetPlanes()[3][destination] = decoded.GetPlanes()[0][source];
                        destination++;
                        source += 4;
                    }
                }
                break;
        }
        // Delta decoding runs after either path, so the bytes written above are still differences
        // until this step.
        if (header.GetColorMode() != PredictionKind.None)
        {
            ApplyDeltaEncoding(target);
        }
        return 0;
    }
    /// <summary>
    /// Reverses prediction in place on plane 3. The first row becomes a running sum from the left
    /// and the first column a running sum from above. Every other byte then adds its left, top or
    /// gradient predictor, depending on header.GetColorMode().
    /// </summary>
    public void ApplyDeltaEncoding(ScanContext target)
    {
        int offset = 1;
        for (int i = 1; i < target.GetWidth(); offset++)
        {
            target.GetPlanes()[3][i] += target.GetPlanes()[3][i - 1];
            i++;
        }
        offset = target.GetStrides()[3];
        // Column 0 of each later row adds the byte directly above it.
        for (var i = 1; i < target.GetHeight(); i++)
        {
            target.GetPlanes()[3][offset] += target.GetPlanes()[3][offset - target.GetStrides()[3]];
            offset += target.GetStrides()[3];
        }
        switch (header.GetColorMode())
        {
            case PredictionKind.Horizontal:
                for (int row = 1; row < target.GetHeight(); row++)
                {
                    offset = row * target.GetStrides()[3] + 1;
                    for (int i = 1; i < target.GetWidth(); i++)
                    {
                        target.GetPlanes()[3][offset] += target.GetPlanes()[3][offset - 1];
                        offset++;
                    }
                }
                break;
            // Rows and columns start at 1 because row 0 and column 0 were already restored above.
            case PredictionKind.Vertical:
                for (int row = 1; row < target.GetHeight(); row++)
                {
                    offset = row * target.GetStrides()[3] + 1;
                    for (int i = 1; i < target.GetWidth(); i++)
                    {
                        target.GetPlanes()[3][offset] += target.GetPlanes()[3][offset - target.GetStrides()[3]];
                        offset++;
                    }
                }
                break;
            // Adds left + top - topLeft passed through EndianBitConverter.ClampToByte; left 100,
            // top 120 and topLeft 90 add 130.
            case PredictionKind.Gradient:
                for (int row = 1; row < target.GetHeight(); row++)
                {
                    offset = row * target.GetStrides()[3] + 1;
                    for (int i = 1; i < target.GetWidth(); i++)
                    {
                        target.GetPlanes()[3][offset] += EndianBitConverter.ClampToByte(target.GetPlanes()[3][offset - 1] + target.GetPlanes()[3][offset - target.GetStrides()[3]] - target.GetPlanes()[3][offset - target.GetStrides()[3] - 1]);
                        offset++;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Adds byte 2 of every pixel to bytes 1 and 3 with byte wrap-around, so adding 100 to 200
    /// stores 44. Always returns 0.
    /// </summary>
    private int AddGreen()
    {
        CellGrid grid = grids[0];
        System.Collections.Generic.IList<byte> pixels = grid.GetTarget().GetPlanes()[0];
        for (int y = 0; y < grid.GetTarget().GetHeight(); y++)
        {
            for (int x = 0; x < grid.GetTarget().GetWidth(); x++)
            {
                int offset = grid.GetTarget().ComputeOffset(x, y);
                byte green = pixels[offset + 2];
                pixels[offset + 1] += green;
                pixels[offset + 3] += green;
            }
        }
        return 0;
    }
    /// <summary>
    /// The sum is formed in int before the shift, so 255 and 255 give 255 without overflow; odd
    /// sums round down, so 3 and 4 give 3.
    /// </summary>
    private byte Average2(byte first, byte second)
    {
        return (byte)(first + second >> 1);
    }
    private void AveragePixels(byte[] first, byte[] second, byte[] result)
    {
        for (int i = 0; i < 4; i++)
        {
            result[i] = Average2(first[i], second[i]);
        }
    }
    /// <summary>
    /// Consumes 8 bits whatever the result, so a failed check still advances the reader.
    /// </summary>
    private bool HasSignature()
    {
        return reader.ReadBitsAsInt(8) == 47;
    }
    /// <summary>
    /// Example: left 200, top 100 and topLeft 50 pass 250 to MathUtil3.ToByteClamped.
    /// </summary>
    private byte ClampAddSubtractFull(int left, int top, int topLeft)
    {
        return MathUtil3.ToByteClamped(left + top - topLeft);
    }
    /// <summary>
    /// Integer division truncates toward zero, so average 100 and topLeft 105 pass 100 + (-5) / 2 =
    /// 98 to MathUtil3.ToByteClamped.
    /// </summary>
    private byte ClampAddSubtractHalf(int average, int topLeft)
    {
        return MathUtil3.ToByteClamped(average + (average - topLeft) / 2);
    }
    /// <summary>
    /// Multiplies the colour by a fixed constant, keeps the low 32 bits, and takes their top
    /// GetLevel() bits as the slot; level 4 yields slots 0..15. A later colour with the same slot
    /// overwrites the earlier one.
    /// </summary>
    private void AddToColorCache(CellGrid cache, int color)
    {
        ulong index = (4294967295L & 506832829L * (ulong)color) >> 32 - cache.GetLevel();
        cache.GetIndices()[(int)index] = color;
    }
    /// <summary>
    /// Reads a 3-bit block-size exponent plus 2, giving blocks of 4 to 512 pixels per side. It
    /// decodes the entropy image with one pixel per block, stores the exponent as grids[1]'s depth,
    /// then scans every entry for the largest group index. A negative result from DecodeImageStream
    /// is returned unchanged, leaving depth and groupCount as they were.
    /// </summary>
    private int ReadMetaPrefixCodes()
    {
        int imageWidth = width;
        if (packedWidth > 0)
        {
            imageWidth = packedWidth;
        }
        int bits = reader.ReadBitsAsInt(3) + 2;
        int blockWidth = MathUtil3.AlignUp(imageWidth, 1 << bits) >> bits;
        int blockHeight = MathUtil3.AlignUp(height, 1 << bits) >> bits;
        int result = DecodeImageStream(PlaneKind.Entropy, blockWidth, blockHeight);
        if (result < 0)
        {
            return result;
        }
        CellGrid entropy = grids[1];
        entropy.SetDepth(bits);
        int maxGroup = 0;
        for (int y = 0; y < entropy.GetTarget().GetHeight(); y++)
        {
            for (int x = 0; x < entropy.GetTarget().GetWidth(); x++)
            {
                int high = GetComponent(entropy.GetTarget(), x, y, 1);
                int low = GetComponent(entropy.GetTarget(), x, y, 2);
                // Byte 1 becomes the high byte and byte 2 the low byte, so bytes 1 and 5 give
                // group 261.
                int group = high << 8 | low;
                maxGroup = MathUtil3.Max(maxGroup, group);
            }
        }
        groupCount = maxGroup + 1;
        return 0;
    }
    /// <summary>
    /// Picks the decoder set for pixel (x, y): with entropy depth 3, pixel (17, 9) maps to block
    /// (2, 1), whose bytes 1 and 2 give the group. With depth 0, every pixel uses group 0.
    /// </summary>
    private HuffmanDecoder4[] GetHuffmanGroup(CellGrid grid, int x, int y)
    {
        CellGrid entropy = grids[1];
        int group = 0;
        if (entropy.GetDepth() > 0)
        {
            int blockX = x >> entropy.GetDepth();
            int blockY = y >> entropy.GetDepth();
            int high = GetComponent(entropy.GetTarget(), blockX, blockY, 1);
            int low = GetComponent(entropy.GetTarget(), blockX, blockY, 2);
            group = high << 8 | low;
        }
        return grid.GetCells()[group];
    }
    /// <summary>
    /// Copies the four bytes at (x, y) from plane 0 into pixel; a negative offset from
    /// ComputeOffset yields zeros instead.
    /// </summary>
    private void GetPixel(ScanContext context, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        if (offset < 0)
        {
            for (int i = 0; i < 4; i++)
            {
                pixel[i] = 0;
            }
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            pixel[i] = context.GetPlanes()[0][offset + i];
        }
    }
    /// <summary>
    /// Same, but reads from buffer, using context only to compute the offset.
    /// </summary>
    private void GetPixel(ScanContext context, byte[] buffer, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        if (offset < 0)
        {
            for (int i = 0; i < 4; i++)
            {
                pixel[i] = 0;
            }
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            pixel[i] = buffer[offset + i];
        }
    }
    /// <summary>
    /// Allocating variant; the new array stays all zero for a negative offset.
    /// </summary>
    private byte[] GetPixel(ScanContext context, int x, int y)
    {
        byte[] pixel = new byte[4];
        int offset = context.ComputeOffset(x, y);
        if (offset < 0)
        {
            return pixel;
        }
        for (int i = 0; i < 4; i++)
        {
            pixel[i] = context.GetPlanes()[0][offset + i];
        }

        return pixel;
    }
    private byte[] GetPixel(ScanContext context, byte[] buffer, int x, int y)
    {
        byte[] pixel = new byte[4];
        int offset = context.ComputeOffset(x, y);
        if (offset < 0)
        {
            return pixel;
        }

        for (int i = 0; i < 4; i++)
        {
            pixel[i] = buffer[offset + i];
        }
        return pixel;
    }
    /// <summary>
    /// Reads from buffer when it is not null and from plane 0 otherwise, and gives zeros for a
    /// negative offset.
    /// </summary>
    private void ReadPixel(ScanContext context, byte[] buffer, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        if (offset < 0)
        {
            for (int i = 0; i < 4; i++)
            {
                pixel[i] = 0;
            }
            return;
        }

        if (buffer != null)
        {
            for (int i = 0; i < 4; i++)
            {
                pixel[i] = buffer[offset + i];
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                pixel[i] = context.GetPlanes()[0][offset + i];
            }
        }
    }
    /// <summary>
    /// Returns byte channel of the pixel at (x, y) in plane 0; ReadMetaPrefixCodes and
    /// GetHuffmanGroup read channels 1 and 2.
    /// </summary>
    private int GetComponent(ScanContext context, int x, int y, int channel)
    {
        int offset = context.ComputeOffset(x, y) + channel;
        if (offset < 0)
        {
            return 0;
        }
        return context.GetPlanes()[0][offset];
    }
    /// <summary>
    /// Fills result with the four predicted bytes for one pixel. Black gives (255, 0, 0, 0), and a
    /// mode not listed leaves result unchanged.
    /// </summary>
    private void Predict(FilterKind mode, byte[] result, byte[] left, byte[] topLeft, byte[] top, byte[] topRight)
    {
        switch (mode)
        {
            case FilterKind.Black:
                result[0] = 255;
                result[1] = 0;
                result[2] = 0;
                result[3] = 0;
                break;
            case FilterKind.Left:
                EndianBitConverter.CopyFourBytes(result, left);
                break;
            case FilterKind.Top:
                EndianBitConverter.CopyFourBytes(result, top);
                break;
            case FilterKind.TopRight:
                EndianBitConverter.CopyFourBytes(result, topRight);
                break;
            case FilterKind.TopLeft:
                EndianBitConverter.CopyFourBytes(result, topLeft);
                break;
            // Averages left with top-right first, then averages that with top: 10, 30 and 40 give
            // 30.
            case FilterKind.AverageLeftTopRightTop:
                result[0] = Average2(Average2(left[0], topRight[0]), top[0]);
                result[1] = Average2(Average2(left[1], topRight[1]), top[1]);
                result[2] = Average2(Average2(left[2], topRight[2]), top[2]);
                result[3] = Average2(Average2(left[3], topRight[3]), top[3]);
                break;
            case FilterKind.AverageLeftTopLeft:
                AveragePixels(left, topLeft, result);
                break;
            case FilterKind.AverageLeftTop:
                AveragePixels(left, top, result);
                break;
            case FilterKind.AverageTopLeftTop:
                AveragePixels(topLeft, top, result);
                break;
            case FilterKind.AverageTopTopRight:
                AveragePixels(top, topRight, result);
                break;
            case FilterKind.AverageOfAverages:
                result[0] = Average2(Average2(left[0], topLeft[0]), Average2(top[0], topRight[0]));
                result[1] = Average2(Average2(left[1], topLeft[1]), Average2(top[1], topRight[1]));
                result[2] = Average2(Average2(left[2], topLeft[2]), Average2(top[2], topRight[2]));
                result[3] = Average2(Average2(left[3], topLeft[3]), Average2(top[3], topRight[3]));
                break;
            case FilterKind.Select:
                EndianBitConverter.CopyFourBytes(result, SelectPixel(left, top, topLeft));
                break;
            case FilterKind.ClampAddSubtractFull:
                result[0] = ClampAddSubtractFull(left[0], top[0], topLeft[0]);
                result[1] = ClampAddSubtractFull(left[1], top[1], topLeft[1]);
                result[2] = ClampAddSubtractFull(left[2], top[2], topLeft[2]);
                result[3] = ClampAddSubtractFull(left[3], top[3], topLeft[3]);
                break;
            case FilterKind.ClampAddSubtractHalf:
                result[0] = ClampAddSubtractHalf(Average2(left[0], top[0]), topLeft[0]);
                result[1] = ClampAddSubtractHalf(Average2(left[1], top[1]), topLeft[1]);
                result[2] = ClampAddSubtractHalf(Average2(left[2], top[2]), topLeft[2]);
                result[3] = ClampAddSubtractHalf(Average2(left[3], top[3]), topLeft[3]);
                break;
        }
    }
    /// <summary>
    /// Reconstructs one pixel in place: it reads its neighbours and stored residual from plane 0,
    /// adds the prediction byte by byte with wrap-around, and writes the result back. Neighbours
    /// come from the plane being rewritten, so they are reconstructed only if the caller has
    /// already processed the pixels above and to the left.
    /// </summary>
    private void ApplyPredictor(ScanContext context, FilterKind mode, int x, int y)
    {
        byte[] left = GetPixel(context, x - 1, y);
        byte[] topLeft = GetPixel(context, x - 1, y - 1);
        byte[] top = GetPixel(context, x, y - 1);
        // On the last column, the first pixel of the current row stands in for the top-right
        // neighbour.
        byte[] topRight = x == context.GetWidth() - 1
            ? GetPixel(context, 0, y)
            : GetPixel(context, x + 1, y - 1);

        byte[] prediction = new byte[4];
        Predict(mode, prediction, left, topLeft, top, topRight);

        byte[] pixel = GetPixel(context, x, y);
        pixel[0] += prediction[0];
        pixel[1] += prediction[1];
        pixel[2] += prediction[2];
        pixel[3] += prediction[3];
        SetPixel(context, x, y, pixel);
    }
    /// <summary>
    /// Same steps on buffer; context supplies only offsets and width, so buffer must share its
    /// layout.
    /// </summary>
    private void ApplyPredictor(ScanContext context, byte[] buffer, FilterKind mode, int x, int y)
    {
        byte[] left = GetPixel(context, buffer, x - 1, y);
        byte[] topLeft = GetPixel(context, buffer, x - 1, y - 1);
        byte[] top = GetPixel(context, buffer, x, y - 1);
        byte[] topRight = x == context.GetWidth() - 1
            ? GetPixel(context, buffer, 0, y)
            : GetPixel(context, buffer, x + 1, y - 1);

        byte[] prediction = new byte[4];
        Predict(mode, prediction, left, topLeft, top, topRight);

        byte[] pixel = GetPixel(context, buffer, x, y);
        pixel[0] += prediction[0];
        pixel[1] += prediction[1];
        pixel[2] += prediction[2];
        pixel[3] += prediction[3];
        SetPixel(context, buffer, x, y, pixel);
    }

    /// <summary>
    /// Reads the block size, decodes one colour-transform entry per block, and stores the
    /// block-size exponent on grids[3].
    /// </summary>
    private void ReadColorTransform(LayoutInfo4 transform)
    {
        ReadTransformSize(transform);
        DecodeImageStream(PlaneKind.ColorTransform, transform.GetTop(), transform.GetRight());
        grids[3].SetDepth(transform.GetLeft());
    }
    /// <summary>
    /// Reads a palette size of 1 to 256 and chooses how many indices share one byte. It then
    /// decodes the palette as a colorCount x 1 image into grids[4] and turns its stored differences
    /// into absolute values. Always returns 0.
    /// </summary>
    private int ReadColorIndexTransform()
    {
        int colorCount = reader.ReadBitsAsInt(8) + 1;
        int bits;
        // The depth is log2 of indices per byte: up to 2 colours pack 8 per byte, up to 4 pack 4,
        // up to 16 pack 2, and larger palettes use a whole byte.
        if (colorCount <= 2)
        {
            bits = 3;
        }
        else if (colorCount <= 4)
        {
            bits = 2;
        }
        else if (colorCount <= 16)
        {
            bits = 1;
        }
        else
        {
            bits = 0;
        }
        DecodeImageStream(PlaneKind.ColorIndex, colorCount, 1);
        CellGrid palette = grids[4];
        palette.SetDepth(bits);

        if (bits > 0)
        {
            // Rounded-up division: width 10 with depth 2 gives (10 + 3) >> 2 = 3 packed columns.
            packedWidth = (width + (1 << bits) - 1) >> bits;
        }

        // From the second entry on, each byte adds the matching byte of the previous entry, so
        // stored 10 then 5 become 10 and 15. Ascending order lets each addition see an already
        // restored predecessor.
        for (int i = 4; i < palette.GetTarget().GetWidth() * 4; i++)
        {
            palette.GetTarget().GetPlanes()[0][i] += palette.GetTarget().GetPlanes()[0][i - 4];
        }
        return 0;
    }


    /// <summary>
    /// Same shape as ReadColorTransform, but the exponent goes on grids[2] for predictor modes.
    /// </summary>
    private void ReadPredictorTransform(LayoutInfo4 transform)
    {
        ReadTransformSize(transform);
        DecodeImageStream(PlaneKind.Predictor, transform.GetTop(), transform.GetRight());
        grids[2].SetDepth(transform.GetLeft());
    }

    /// <summary>
    /// SetLeft stores the exponent (2..9), and SetTop and SetRight store the block counts across
    /// and down. Each count is the dimension passed through MathUtil3.AlignUp with the block size,
    /// then shifted right by the exponent.
    /// </summary>
    private void ReadTransformSize(LayoutInfo4 transform)
    {
        transform.SetLeft(reader.ReadBitsAsInt(3) + 2);
        transform.SetTop(MathUtil3.AlignUp(width, 1 << transform.GetLeft()) >> transform.GetLeft());
        transform.SetRight(MathUtil3.AlignUp(height, 1 << transform.GetLeft()) >> transform.GetLeft());
    }
    /// <summary>
    /// Forms the estimate left + top - topLeft per byte and returns whichever of left or top has
    /// the smaller summed absolute difference from it; ties return top. With one differing channel,
    /// left 10, top 20 and topLeft 12 give estimate 18 and distances 8 and 2, so top wins.
    /// </summary>
    private byte[] SelectPixel(byte[] left, byte[] top, byte[] topLeft)
    {
        int alpha = left[0] + top[0] - topLeft[0];
        int red = left[1] + top[1] - topLeft[1];
        int green = left[2] + top[2] - topLeft[2];
        int blue = left[3] + top[3] - topLeft[3];
        int leftDistance = Math.Abs(alpha - left[0]) + Math.Abs(red - left[1]) + Math.Abs(green - left[2]) +
                Math.Abs(blue - left[3]);
        int topDistance = Math.Abs(alpha - top[0]) + Math.Abs(red - top[1]) + Math.Abs(green - top[2]) +
                Math.Abs(blue - top[3]);
        return (leftDistance < topDistance) ? left : top;
    }
    /// <summary>
    /// Unlike the readers, there is no negative-offset check here, so coordinates must lie inside
    /// the image.
    /// </summary>
    private void SetPixel(ScanContext context, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        for (int i = 0; i < 4; i++)
        {
            context.GetPlanes()[0][offset + i] = pixel[i];
        }
    }
    private void SetPixel(ScanContext context, byte[] buffer, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        for (int i = 0; i < 4; i++)
        {
            buffer[offset + i] = pixel[i];
        }
    }

    /// <summary>
    /// Writes to buffer when it is not null, otherwise to plane 0; like SetPixel, it has no bounds
    /// guard.
    /// </summary>
    private void WritePixel(ScanContext context, byte[] buffer, int x, int y, byte[] pixel)
    {
        int offset = context.ComputeOffset(x, y);
        if (buffer != null)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = pixel[i];
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                context.GetPlanes()[0][offset + i] = pixel[i];
            }
        }
    }

    /// <summary>
    /// Every grid shares the same reader, takes the PlaneKind whose value equals its index, and
    /// gets a fresh ScanContext bound to cacheNode.
    /// </summary>
    private void Initialize(BitStreamReader4 bitReader, FileHeader8 fileHeader)
    {
        reader = bitReader;
        header = fileHeader;
        for (int i = 0; i < grids.Length; i++)
        {
            grids[i] = new CellGrid(reader);
            grids[i].SetStyle((PlaneKind)i);
            grids[i].SetTarget(new ScanContext(cacheNode));
        }
    }
    #endregion Methods
}
