/*
 * Decodes a lossless, transform-coded image from a bit stream into a JpegEncoderState canvas.
 * Decode checks an 8-bit signature. DecodeImage then reads the size header, unless the image info
 * supplies the canvas size, reads up to four transforms with their block sub-images, decodes the
 * main pixel stream and undoes the transforms last-first. Five PixelTileGrid objects share one
 * BitReader5 and hold the main image and its side images; the group map in grids[1] picks the
 * Huffman decoders for each block. Pixels take four bytes each, and the predictors combine
 * neighbouring pixels channel by channel.
 */
using System;

internal sealed partial class PngDecoder
{
    private readonly BufferPool2 bufferPool;
    private BitReader5 reader;
    private int height;
    private int width;
    private WebpImageInfo imageInfo;
    private bool hasAlpha;
    private int huffmanGroupCount;
    private int transformedWidth;
    private DecoderState[] transforms;
    private int version;
    /// <summary>
    /// Sub-images: index 0 holds the main image and 1 the Huffman group map, while 2 and 3 receive
    /// the predictor and cross-color block levels.
    /// </summary>
    private readonly PixelTileGrid[] grids = new PixelTileGrid[5];

    public PngDecoder(System.IO.Stream stream, WebpImageInfo info, BufferPool2 pool)
    {
        // The pool is stored before Initialize because Initialize hands it to each grid's new
        // canvas; in the other order every canvas would get a null pool.
        bufferPool = pool;
        var bitReader = new BitReader5(stream);
        Initialize(bitReader, info);
    }

    public PngDecoder(BitReader5 bitReader, WebpImageInfo info, BufferPool2 pool)
    {
        bufferPool = pool;
        Initialize(bitReader, info);
    }

    public static sbyte ScaleDelta(sbyte color, sbyte delta)
    {
        // Multiplies two signed bytes and drops the low five bits by an arithmetic shift: color 40
        // and delta -16 give -640 >> 5 = -20. The sbyte cast wraps any result outside -128..127.
        return (sbyte)(color*delta >> 5);
    }

    private void DecodeImage()
    {
        DecodeImage(null);
    }

    private void DecodeImage(JpegEncoderState canvas)
    {
        var count = 0;
        var info = imageInfo;
        var bits = reader;
        // The header stores width-1 and height-1 in 14 bits each, so sizes run from 1 to 16384,
        // followed by an alpha bit and a 3-bit version. When the info reports alpha and not
        // lossless, nothing is read and the canvas size from the info is used instead.
        if (!info.HasAlpha() || info.IsLossless())
        {
            width = bits.ReadBitCount(14) + 1;
            height = bits.ReadBitCount(14) + 1;
            hasAlpha = bits.ReadBit();
            version = bits.ReadBitCount(3);
        }
        else
        {
            width = info.GetCanvasWidth();
            height = info.GetCanvasHeight();
        }

        transforms = new DecoderState[4];
        // Each set bit announces one more transform with a 2-bit type, and a fifth one throws.
        // Predictor and cross-color transforms read their block sub-images here; subtract-green
        // carries no data.
        for (; bits.ReadBit(); count++)
        {
            if (count >= transforms.Length)
            {
                throw new System.IO.InvalidDataException("Too many image transforms.");
            }

            transforms[count] = new DecoderState();
            transforms[count].SetStream((BlockType) bits.ReadBitCount(2));
            switch (transforms[count].GetStream())
            {
                case BlockType.Predictor:
                    ReadPredictorTransform(transforms[count]);
                    break;

                case BlockType.CrossColor:
                    ReadCrossColorTransform(transforms[count]);
                    break;

                case BlockType.ColorIndexing:
                    ReadColorIndexingTransform();
                    break;
            }
        }

        var mainGrid = grids[0];
        if (canvas != null)
        {
            mainGrid.SetCanvas(canvas);
        }

        mainGrid.DrawPoint(width, height);
        if (info.HasAlpha())
        {
            grids[0].SetWidth(1);
        }

        DecodeImageStream(ChannelInfo.Main, width, height);
        // Transforms are undone in reverse reading order: if predictor and then subtract-green
        // were read, green is added back first and the predictor is undone last.
        for (var index = count - 1; index >= 0; index--)
        {
            switch (transforms[index].GetStream())
            {
                case BlockType.Predictor:
                    InversePredictor();
                    break;

                case BlockType.CrossColor:
                    InverseCrossColor();
                    break;

                case BlockType.SubtractGreen:
                    AddGreenToRedAndBlue();
                    break;

                case BlockType.ColorIndexing:
                    InverseColorIndexing();
                    break;
            }
        }
    }

    public JpegEncoderState Decode(JpegEncoderState canvas)
    {
        // The signature byte is consumed even on a mismatch, which returns null before any
        // decoding.
        if (!HasValidSignature())
        {
            return null;
        }

        DecodeImage(canvas);
        return grids[0].GetCanvas();
    }

    private int AddGreenToRedAndBlue()
    {
        var grid = grids[0];
        // Byte 0 of a pixel is alpha, 1 red, 2 green and 3 blue. Green is added to red and blue
        // with byte wraparound, so red 250 plus green 10 stores 4. GetSampleMode bounds the rows
        // and GetRestartInterval the columns.
        var pixels = grid.GetCanvas().GetDcTables()[0];
        for (var y = 0; y < grid.GetCanvas().GetSampleMode(); y++)
        for (var x = 0; x < grid.GetCanvas().GetRestartInterval(); x++)
        {
            var offset = grid.GetCanvas().ComputeCoefficientIndex(x, y);
            var green = pixels[offset + 2];
            pixels[offset + 1] += green;
            pixels[offset + 3] += green;
        }

        return 0;
    }

    private byte Average(byte first, byte second)
    {
        // The operands widen to int before the add and shift, so 255 and 255 give 255, and 3 and 6
        // round down to 4.
        return (byte) (first + second >> 1);
    }

    private void AverageArrays(byte[] first, byte[] second, byte[] result)
    {
        for (var i = 0; i < 4; i++)
            result[i] = Average(first[i], second[i]);
    }

    private bool HasValidSignature()
    {
        return reader.ReadBitCount(8) == 47;
    }

    private byte ClampAddSubtractFull(int first, int second, int third)
    {
        // Computes left + top - topLeft per channel, then ClampToByte; 200 + 100 - 50 gives 250.
        var sum = first + second - third;
        return MathUtil.ClampToByte(sum);
    }

    private byte ClampAddSubtractHalf(int average, int other)
    {
        var value = average;
        // Moves the average half its distance from the other value, and integer division truncates
        // toward zero: average 100 with other 60 gives 120, and with other 103 gives 99.
        return MathUtil.ClampToByte(value + (average - other)/2);
    }

    private void InsertIntoCache(PixelTileGrid grid, int color)
    {
        // The int product wraps, is masked to its unsigned 32-bit value and is shifted right by 32
        // minus the grid depth, since minus binds tighter than the shift. Only the top depth bits
        // remain, so depth 4 gives keys 0..15.
        var key = (4294967295L & (506832829*color)) >> 32 - grid.GetDepth();
        grid.GetLookup()[key] = color;
    }

    private int ReadHuffmanImage()
    {
        var imageWidth = width;
        // A positive transformedWidth takes the place of the full width for the group map.
        if (transformedWidth > 0)
        {
            imageWidth = transformedWidth;
        }

        // The block side is 1 << (3 bits + 2), from 4 to 512. Width 100 with sizeBits 4 gives
        // AlignUp(100, 16) = 112 >> 4 = 7 blocks across.
        var sizeBits = reader.ReadBitCount(3) + 2;
        var blocksWide = MathUtil.AlignUp(imageWidth, 1 << sizeBits) >> sizeBits;
        var blocksHigh = MathUtil.AlignUp(height, 1 << sizeBits) >> sizeBits;
        var result = DecodeImageStream(ChannelInfo.HuffmanImage, blocksWide, blocksHigh);
        if (result < 0)
        {
            return result;
        }

        var grid = grids[1];
        grid.SetLevel(sizeBits);
        var maxGroup = 0;
        // A block's group number is red << 8 | green, and the group count is the largest such
        // number plus one; red 1 with green 3 gives 259, so 260 groups.
        for (var y = 0; y < grid.GetCanvas().GetSampleMode(); y++)
        for (var x = 0; x < grid.GetCanvas().GetRestartInterval(); x++)
        {
            var red = GetChannel(grid.GetCanvas(), x, y, 1);
            var green = GetChannel(grid.GetCanvas(), x, y, 2);
            var group = red << 8 | green;
            maxGroup = MathUtil.Max(maxGroup, group);
        }

        huffmanGroupCount = maxGroup + 1;
        return 0;
    }

    private HuffmanDecoder[] GetHuffmanGroup(PixelTileGrid grid, int x, int y)
    {
        var huffmanGrid = grids[1];
        var group = 0;
        // At level 0 every pixel uses group 0. Otherwise shifting finds the pixel's block, so
        // level 4 maps x 37, y 5 to block (2, 0).
        if (huffmanGrid.GetLevel() > 0)
        {
            var blockX = x >> huffmanGrid.GetLevel();
            var blockY = y >> huffmanGrid.GetLevel();
            var red = GetChannel(huffmanGrid.GetCanvas(), blockX, blockY, 1);
            var green = GetChannel(huffmanGrid.GetCanvas(), blockX, blockY, 2);
            group = red << 8 | green;
        }

        var tiles = grid.GetTiles();
        // A group number beyond the grid's decoder tiles is treated as invalid data and throws
        // instead of indexing out of range.
        if (group < 0 || group >= tiles.Length)
        {
            throw new System.IO.InvalidDataException("Huffman group index out of range.");
        }

        return tiles[group];
    }

    private void GetPixel(JpegEncoderState state, byte[] pixels, int x, int y, byte[] result)
    {
        var offset = state.ComputeCoefficientIndex(x, y);
        // A negative offset yields an all-zero pixel instead of a read before the array.
        if (offset < 0)
        {
            for (var i = 0; i < 4; i++)
                result[i] = 0;
            return;
        }

        for (var i = 0; i < 4; i++)
            result[i] = pixels[offset + i];
    }

    private byte[] GetPixel(JpegEncoderState state, byte[] pixels, int x, int y)
    {
        var result = new byte[4];
        var offset = state.ComputeCoefficientIndex(x, y);
        if (offset < 0)
        {
            return result;
        }

        for (var i = 0; i < 4; i++)
            result[i] = pixels[offset + i];
        return result;
    }

    private void Predict(FilterType mode, byte[] result, byte[] left, byte[] topLeft, byte[] top, byte[] topRight)
    {
        // Byte 0 acts as alpha here, so Black gives opaque black. Each averaging mode combines the
        // neighbours per channel through Average, which rounds down.
        switch (mode)
        {
            case FilterType.Black:
                result[0] = 255;
                result[1] = 0;
                result[2] = 0;
                result[3] = 0;

                break;

            case FilterType.Left:
                ByteOrderConverter2.CopyFourBytes(result, left, 0);
                break;

            case FilterType.Top:
                ByteOrderConverter2.CopyFourBytes(result, top, 0);
                break;

            case FilterType.TopRight:
                ByteOrderConverter2.CopyFourBytes(result, topRight, 0);
                break;

            case FilterType.TopLeft:
                ByteOrderConverter2.CopyFourBytes(result, topLeft, 0);
                break;

            case FilterType.AverageLeftTopRightTop:
                result[0] = Average(Average(left[0], topRight[0]), top[0]);
                result[1] = Average(Average(left[1], topRight[1]), top[1]);
                result[2] = Average(Average(left[2], topRight[2]), top[2]);
                result[3] = Average(Average(left[3], topRight[3]), top[3]);

                break;

            case FilterType.AverageLeftTopLeft:
                AverageArrays(left, topLeft, result);
                break;

            case FilterType.AverageLeftTop:
                AverageArrays(left, top, result);
                break;

            case FilterType.AverageTopLeftTop:
                AverageArrays(topLeft, top, result);
                break;

            case FilterType.AverageTopTopRight:
                AverageArrays(top, topRight, result);
                break;

            case FilterType.AverageOfAverages:
                result[0] = Average(Average(left[0], topLeft[0]), Average(top[0], topRight[0]));
                result[1] = Average(Average(left[1], topLeft[1]), Average(top[1], topRight[1]));
                result[2] = Average(Average(left[2], topLeft[2]), Average(top[2], topRight[2]));
                result[3] = Average(Average(left[3], topLeft[3]), Average(top[3], topRight[3]));

                break;

            case FilterType.Select:
                ByteOrderConverter2.CopyFourBytes(result, Select(left, top, topLeft), 0);
                break;

            case FilterType.ClampAddSubtractFull:
                result[0] = ClampAddSubtractFull(left[0], top[0], topLeft[0]);
                result[1] = ClampAddSubtractFull(left[1], top[1], topLeft[1]);
                result[2] = ClampAddSubtractFull(left[2], top[2], topLeft[2]);
                result[3] = ClampAddSubtractFull(left[3], top[3], topLeft[3]);

                break;

            case FilterType.ClampAddSubtractHalf:
                result[0] = ClampAddSubtractHalf(Average(left[0], top[0]), topLeft[0]);
                result[1] = ClampAddSubtractHalf(Average(left[1], top[1]), topLeft[1]);
                result[2] = ClampAddSubtractHalf(Average(left[2], top[2]), topLeft[2]);
                result[3] = ClampAddSubtractHalf(Average(left[3], top[3]), topLeft[3]);

                break;
        }
    }

    private void ApplyPredictor(JpegEncoderState state, FilterType mode, int x, int y)
    {
        var left = GetPixel(state, x - 1, y);
        var topLeft = GetPixel(state, x - 1, y - 1);
        var top = GetPixel(state, x, y - 1);
        // In the last column the top-right neighbour comes from the leftmost pixel of the current
        // row, at (0, y), instead of from past the row's end.
        var topRight = x == state.GetRestartInterval() - 1 ? GetPixel(state, 0, y) : GetPixel(state, x + 1, y - 1);
        var prediction = new byte[4];
        Predict(mode, prediction, left, topLeft, top, topRight);
        var pixel = GetPixel(state, x, y);
        // Residual plus prediction wraps per byte, so 200 + 100 stores 44.
        pixel[0] += prediction[0];
        pixel[1] += prediction[1];
        pixel[2] += prediction[2];
        pixel[3] += prediction[3];
        SetPixel(state, x, y, pixel);
    }

    private void ApplyPredictor(JpegEncoderState state, byte[] pixels, FilterType mode, int x, int y)
    {
        var left = GetPixel(state, pixels, x - 1, y);
        var topLeft = GetPixel(state, pixels, x - 1, y - 1);
        var top = GetPixel(state, pixels, x, y - 1);
        var topRight = x == state.GetRestartInterval() - 1
            ? GetPixel(state, pixels, 0, y)
            : GetPixel(state, pixels, x + 1, y - 1);
        var prediction = new byte[4];
        Predict(mode, prediction, left, topLeft, top, topRight);
        var pixel = GetPixel(state, pixels, x, y);
        pixel[0] += prediction[0];
        pixel[1] += prediction[1];
        pixel[2] += prediction[2];
        pixel[3] += prediction[3];
        SetPixel(state, pixels, x, y, pixel);
    }

    private void ReadCrossColorTransform(DecoderState transform)
    {
        ReadTransformSize(transform);
        // The transform's fields hold the size bits (width) and the block counts across (height)
        // and down (channels). The counts size the decoded sub-image, and the grid level set to
        // the size bits lets pixel coordinates shift down to blocks.
        DecodeImageStream(ChannelInfo.CrossColor, transform.GetHeight(), transform.GetChannels());
        grids[3].SetLevel(transform.GetWidth());
    }

    private void ReadPredictorTransform(DecoderState transform)
    {
        ReadTransformSize(transform);
        DecodeImageStream(ChannelInfo.Predictor, transform.GetHeight(), transform.GetChannels());
        grids[2].SetLevel(transform.GetWidth());
    }

    private void ReadTransformSize(DecoderState transform)
    {
        // Size bits run from 2 to 9. With a read of 3 they are 5, giving 32-pixel blocks, so width
        // 100 gives AlignUp(100, 32) = 128 >> 5 = 4 blocks across.
        transform.SetWidth(reader.ReadBitCount(3) + 2);
        transform.SetHeight(MathUtil.AlignUp(width, 1 << transform.GetWidth()) >> transform.GetWidth());
        transform.SetChannels(MathUtil.AlignUp(height, 1 << transform.GetWidth()) >> transform.GetWidth());
    }

    private byte[] Select(byte[] first, byte[] second, byte[] third)
    {
        // Estimates the pixel as first + second - third per channel and returns whichever of first
        // and second has the smaller summed absolute distance to that estimate; a tie returns
        // second.
        var predictedAlpha = first[0] + second[0] - third[0];
        var predictedRed = first[1] + second[1] - third[1];
        var predictedGreen = first[2] + second[2] - third[2];
        var predictedBlue = first[3] + second[3] - third[3];
        var distanceToFirst = Math.Abs(predictedAlpha - first[0]) + Math.Abs(predictedRed - first[1]) + Math.Abs(predictedGreen - first[2]) + Math.Abs(predictedBlue - first[3]);
        var distanceToSecond = Math.Abs(predictedAlpha - second[0]) + Math.Abs(predictedRed - second[1]) + Math.Abs(predictedGreen - second[2]) + Math.Abs(predictedBlue - second[3]);
        return distanceToFirst < distanceToSecond ? first : second;
    }

    private void SetPixel(JpegEncoderState state, byte[] pixels, int x, int y, byte[] pixel)
    {
        var offset = state.ComputeCoefficientIndex(x, y);
        for (var i = 0; i < 4; i++)
            pixels[offset + i] = pixel[i];
    }

    private void Initialize(BitReader5 bitReader, WebpImageInfo info)
    {
        reader = bitReader;
        imageInfo = info;
        // Every grid reads from the same BitReader5, so grids must decode in bitstream order; grid
        // i is tagged with ChannelInfo i.
        for (var i = 0; i < grids.Length; i++)
        {
            grids[i] = new PixelTileGrid(reader);
            grids[i].SetChannelInfo((ChannelInfo) i);
            grids[i].SetCanvas(new JpegEncoderState(bufferPool));
        }
    }
}
