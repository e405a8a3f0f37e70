/*
 * Decodes a WebP lossless bitstream into a DecodingState. Decode checks the 0x2F signature byte,
 * then ReadFrame reads the image size, up to four transforms and the main image, and finally
 * undoes the transforms in reverse order. The TileGrid objects in coeff are each tagged with the
 * TableKind of their index and share one bit reader; the first four hold the main image, the
 * entropy image, and the predictor and cross-colour sub-images. The predictor helpers rebuild each
 * pixel by adding a prediction from already decoded neighbours to the stored residual, byte by
 * byte modulo 256.
 */
using System.IO;

internal sealed partial class PredictiveImageDecoder
{
    #region Fields

    private readonly MemoryTracker _bufferFactory;
    /// <summary>
    /// Shared with every TileGrid, so all reads advance the same bit position.
    /// </summary>
    private BitStreamReader3 m_imageInputStream;
    private int m_width;
    private int m_height;
    private WebpFileInfo m_header;
    private bool grayScale;
    /// <summary>
    /// When positive, replaces m_width as the width that the entropy image covers.
    /// </summary>
    private int scan0;
    /// <summary>
    /// Set by ReadEntropyImage to one more than the largest group index found, which is the number
    /// of groups.
    /// </summary>
    private int palette;
    /// <summary>
    /// Transforms as ReadFrame read them, in stream order; there are four slots.
    /// </summary>
    private DrawingState3[] block;
    private int subsampling_x;
    /// <summary>
    /// Indexed by TableKind value: 0 is the main image, 1 the entropy image, 2 the predictor and 3
    /// the cross colour.
    /// </summary>
    private readonly TileGrid[] coeff = new TileGrid[5];

    #endregion

    #region Constructors

    public PredictiveImageDecoder(Stream input, WebpFileInfo header, MemoryTracker bufferFactory)
    {
        _bufferFactory = bufferFactory;
        // Initialize must run before Decode; both constructors call it.
        Initialize(new BitStreamReader3(input), header);
    }

    public PredictiveImageDecoder(BitStreamReader3 input, WebpFileInfo header, MemoryTracker bufferFactory)
    {
        _bufferFactory = bufferFactory;
        Initialize(input, header);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Multiplies two signed bytes, shifts right by 5 keeping the sign, and wraps to sbyte: 32·(−4)
    /// = −128 gives −4.
    /// </summary>
    public static sbyte MultiplyScaled(sbyte a, sbyte b) => (sbyte)((int)a * (int)b >> 5);

    private void ReadFrame() => ReadFrame(null);

    private void ReadFrame(DecodingState raster)
    {
        int count;
        var header = m_header;
        var imageInput = m_imageInputStream;
        // Unless the header reports alpha in a non-lossless image, the stream carries 14-bit width
        // and height minus one, a flag bit and a three-bit field; 14 bits holding 99 give a width
        // of 100. In the other case no bits are read here and the size comes from the header.
        if (!header.GetHasAlpha() || header.IsLossless())
        {
            m_width = imageInput.ReadBits(14) + 1;
            m_height = imageInput.ReadBits(14) + 1;
            grayScale = imageInput.ReadBit();
            subsampling_x = imageInput.ReadBits(3);
        }
        else
        {
            m_width = header.GetImageWidth();
            m_height = header.GetImageHeight();
        }

        block = new DrawingState3[4];
        // Each transform is announced by a set bit; a fifth one throws InvalidDataException before
        // the array would overflow.
        for (count = 0; imageInput.ReadBit(); count++)
        {
            if (count >= block.Length)
            {
                throw new InvalidDataException("Too many transforms in lossless image data.");
            }

            block[count] = new DrawingState3();
            block[count].SetPen((TransformType2)imageInput.ReadBits(2));
            // Predictor and cross-colour transforms read their size and sub-image here, colour
            // indexing calls bbuo, and subtract green carries no data.
            switch (block[count].GetPen())
            {
                case TransformType2.Predictor:
                    ReadPredictorTransform(block[count]);
                    break;
                case TransformType2.CrossColor:
                    ReadCrossColorTransform(block[count]);
                    break;
                case TransformType2.ColorIndexing:
                    bbuo();
                    break;
            }
        }

        TileGrid Y = coeff[0];

        // A caller-supplied raster becomes the output canvas; otherwise the canvas created in
        // Initialize is used.
        if (raster != null)
        {
            Y.SetCanvas(raster);
        }
        Y.ResetCell(m_width, m_height);

        if (header.GetHasAlpha())
        {
            coeff[0].SetColumns(1);
        }

        bbuf(TableKind.Image, m_width, m_height);
        // Transforms are undone last-first, the reverse of the order in which they were read.
        for (var k = count - 1; k >= 0; k--)
        {
            switch (block[k].GetPen())
            {
                case TransformType2.Predictor:
                    bbtx();
                    break;
                case TransformType2.CrossColor:
                    bbtw();
                    break;
                case TransformType2.SubtractGreen:
                    AddGreenToBlueAndRed();
                    break;
                case TransformType2.ColorIndexing:
                    bbtv();
                    break;
            }
        }
    }

    public DecodingState Decode(DecodingState final_rast)
    {
        // Any first byte other than 0x2F returns null without reading further.
        if (!m_imageInputStream.ReadBits(8).Equals(0x2F))
        {
            return null;
        }

        ReadFrame(final_rast);
        return coeff[0].GetCanvas();
    }

    /// <summary>
    /// Adds the green byte (offset 2) to the red and blue bytes (offsets 1 and 3) of every pixel,
    /// with wraparound: green 100 and red 200 give red 44. The outer loop is bounded by
    /// GetCurrentColumn and the inner one by GetCurrentRow. Always returns 0.
    /// </summary>
    private int AddGreenToBlueAndRed()
    {
        var coeff = this.coeff[0];
        var raster = coeff.GetCanvas();
        var data = raster.GetBuffers()[0];
        for (var h = 0; h < raster.GetCurrentColumn(); h++)
        {
            for (var w = 0; w < raster.GetCurrentRow(); w++)
            {
                var dataOffset = raster.ComputeOffset(w, h);
                var p = data[dataOffset + 2];
                data[dataOffset + 1] += p;
                data[dataOffset + 3] += p;
            }
        }

        return 0;
    }

    /// <summary>
    /// Floor of the mean: 3 and 4 give 3.
    /// </summary>
    private byte Average(byte a, byte b)
    {
        return (byte)((a + b) >> 1);
    }

    private void AverageInto(byte[] pixel_a, byte[] pixel_b, byte[] pixel_c)
    {
        for (var h = 0; h < 4; h++)
        {
            pixel_c[h] = (Average(pixel_a[h], pixel_b[h]));
        }
    }

    /// <summary>
    /// Consumes eight bits whether or not they match.
    /// </summary>
    private bool IsValidSignature() => m_imageInputStream.ReadBits(8) == 0x2F;

    /// <summary>
    /// a+b−c clamped to 0..255: 200+100−20 = 280 gives 255.
    /// </summary>
    private byte ClampAddSubtractFull(int a, int b, int c) => MathUtils.ClampToByte((double)(a + b - c));

    /// <summary>
    /// a plus half of (a−b), where C# integer division truncates toward zero: a = 100 and b = 51
    /// give 124.
    /// </summary>
    private byte ClampAddSubtractHalf(int a, int b) => MathUtils.ClampToByte((double)(a + (a - b) / 2));

    /// <summary>
    /// Multiplies the colour by 0x1E35A7BD, keeps the low 32 bits and takes the top GetWidth() bits
    /// as the slot. The colour is stored there, replacing any earlier colour in that slot.
    /// </summary>
    private void AddToColorCache(TileGrid coeff, int diff)
    {
        var huff_base_ind = ((uint)(4294967295L & (int)(0x1E35A7BDL * diff))) >> (32 - coeff.GetWidth());
        coeff.GetIndices()[huff_base_ind] = diff;
    }

    private int ReadEntropyImage()
    {
        var width = m_width;
        if (scan0 > 0)
        {
            width = scan0;
        }

        // The shift ranges from 2 to 9, and block counts round up: width 100 with shift 4 gives
        // AlignUp(100,16) = 112, so 7 columns.
        var sg_shift = (int)m_imageInputStream.ReadBits(3) + 2;
        var block_width = MathUtils.AlignUp(width, 1 << sg_shift) >> sg_shift;
        var block_height = MathUtils.AlignUp(m_height, 1 << sg_shift) >> sg_shift;

        var special_info = bbuf(TableKind.Entropy, block_width, block_height);
        // A negative result from bbuf is returned straight to the caller.
        if (special_info < 0)
        {
            return special_info;
        }

        var coeff = this.coeff[1];
        coeff.SetFlags(sg_shift);
        var huff_index = 0;
        var raster = coeff.GetCanvas();

        for (var y2 = 0; y2 < raster.GetCurrentColumn(); y2++)
        {
            for (var x2 = 0; x2 < raster.GetCurrentRow(); x2++)
            {
                var value1 = bbuk(raster, x2, y2, 1);
                var value2 = bbuk(raster, x2, y2, 2);
                // Each entropy pixel names a group, with channel 1 as the high byte and channel 2
                // as the low byte; the largest group seen sets palette.
                var sg_index = (value1 << 8) | value2;
                huff_index = MathUtils.Max(huff_index, sg_index);
            }
        }

        palette = huff_index + 1;
        return 0;
    }

    /// <summary>
    /// Finds the group for pixel (x, y) by scaling the coordinates down by the entropy image's
    /// shift; a shift of zero always selects group 0.
    /// </summary>
    private HuffmanDecoder2[] GetHuffmanGroup(TileGrid coeff, int x, int y)
    {
        var scanCoeff = this.coeff[1];
        var sg_index = 0;
        if (scanCoeff.GetFlags() > 0)
        {
            var value1 = x >> scanCoeff.GetFlags();
            var value2 = y >> scanCoeff.GetFlags();
            var value3 = bbuk(scanCoeff.GetCanvas(), value1, value2, 1);
            var value4 = bbuk(scanCoeff.GetCanvas(), value1, value2, 2);
            sg_index = (value3 << 8) | value4;
        }
        return coeff.GetTiles()[sg_index];
    }

    /// <summary>
    /// A coordinate outside the raster (negative offset) reads as four zero bytes, so edge pixels
    /// predict from zeros.
    /// </summary>
    private void ReadPixel(DecodingState raster, byte[] pixel, int x, int y, byte[] result)
    {
        var dataOffset = raster.ComputeOffset(x, y);
        if (dataOffset < 0)
        {
            for (var h = 0; h < 4; h++)
            {
                result[h] = 0;
            }

            return;
        }

        for (var h = 0; h < 4; h++)
        {
            result[h] = pixel[dataOffset + h];
        }
    }

    /// <summary>
    /// Allocating form of ReadPixel; an out-of-range coordinate returns the fresh all-zero array.
    /// </summary>
    private byte[] ReadPixel(DecodingState raster, byte[] pixel, int x, int y)
    {
        var result = new byte[4];
        var dataOffset = raster.ComputeOffset(x, y);
        if (dataOffset < 0)
        {
            return result;
        }

        for (var h = 0; h < 4; h++)
        {
            result[h] = pixel[dataOffset + h];
        }

        return result;
    }

    /// <summary>
    /// Computes the prediction for one pixel. As the callers pass them, pixel_a is (x−1, y),
    /// pixel_c is (x−1, y−1), pixel_b is (x, y−1) and pixel_d is (x+1, y−1), or (0, y) in the last
    /// column.
    /// </summary>
    private void Predict(PredictorMode fixel, byte[] each_pixel, byte[] pixel_a, byte[] pixel_c, byte[] pixel_b, byte[] pixel_d)
    {
        switch (fixel)
        {
            case PredictorMode.Black:
                // Byte 0 is alpha, so the black prediction is opaque with zero colour.
                each_pixel[0] = 0xFF;
                each_pixel[1] = (0);
                each_pixel[2] = (0);
                each_pixel[3] = (0);
                break;
            case PredictorMode.Left:
                BinaryHelpers2.CopyFourBytes(each_pixel, pixel_a, 0);
                break;
            case PredictorMode.Top:
                BinaryHelpers2.CopyFourBytes(each_pixel, pixel_b, 0);
                break;
            case PredictorMode.TopRight:
                BinaryHelpers2.CopyFourBytes(each_pixel, pixel_d, 0);
                break;
            case PredictorMode.TopLeft:
                BinaryHelpers2.CopyFourBytes(each_pixel, pixel_c, 0);
                break;
            case PredictorMode.AverageLeftTopRightTop:
                each_pixel[0] = (Average(Average(pixel_a[0], pixel_d[0]), pixel_b[0]));
                each_pixel[1] = (Average(Average(pixel_a[1], pixel_d[1]), pixel_b[1]));
                each_pixel[2] = (Average(Average(pixel_a[2], pixel_d[2]), pixel_b[2]));
                each_pixel[3] = (Average(Average(pixel_a[3], pixel_d[3]), pixel_b[3]));
                break;
            case PredictorMode.AverageLeftTopLeft:
                AverageInto(pixel_a, pixel_c, each_pixel);
                break;
            case PredictorMode.AverageLeftTop:
                AverageInto(pixel_a, pixel_b, each_pixel);
                break;
            case PredictorMode.AverageTopLeftTop:
                AverageInto(pixel_c, pixel_b, each_pixel);
                break;
            case PredictorMode.AverageTopTopRight:
                AverageInto(pixel_b, pixel_d, each_pixel);
                break;
            case PredictorMode.AverageAll:
                each_pixel[0] = (Average(Average(pixel_a[0], pixel_c[0]), Average(pixel_b[0], pixel_d[0])));
                each_pixel[1] = (Average(Average(pixel_a[1], pixel_c[1]), Average(pixel_b[1], pixel_d[1])));
                each_pixel[2] = (Average(Average(pixel_a[2], pixel_c[2]), Average(pixel_b[2], pixel_d[2])));
                each_pixel[3] = (Average(Average(pixel_a[3], pixel_c[3]), Average(pixel_b[3], pixel_d[3])));
                break;
            case PredictorMode.Select:
                // Select returns the whole of a or of b, never a per-channel mix.
                BinaryHelpers2.CopyFourBytes(each_pixel, Select(pixel_a, pixel_b, pixel_c), 0);
                break;
            case PredictorMode.ClampAddSubtractFull:
                each_pixel[0] = ClampAddSubtractFull(pixel_a[0], pixel_b[0], pixel_c[0]);
                each_pixel[1] = ClampAddSubtractFull(pixel_a[1], pixel_b[1], pixel_c[1]);
                each_pixel[2] = ClampAddSubtractFull(pixel_a[2], pixel_b[2], pixel_c[2]);
                each_pixel[3] = ClampAddSubtractFull(pixel_a[3], pixel_b[3], pixel_c[3]);
                break;
            case PredictorMode.ClampAddSubtractHalf:
                each_pixel[0] = ClampAddSubtractHalf(Average(pixel_a[0], pixel_b[0]), pixel_c[0]);
                each_pixel[1] = ClampAddSubtractHalf(Average(pixel_a[1], pixel_b[1]), pixel_c[1]);
                each_pixel[2] = ClampAddSubtractHalf(Average(pixel_a[2], pixel_b[2]), pixel_c[2]);
                each_pixel[3] = ClampAddSubtractHalf(Average(pixel_a[3], pixel_b[3]), pixel_c[3]);
                break;
        }
    }

    private void ApplyPredictor(DecodingState raster, PredictorMode fixel, int x, int y)
    {
        // Neighbours come from bbui; in the last column the upper-right neighbour is replaced by
        // (0, y).
        var upper = bbui(raster, x - 1, y);
        var upcorner = bbui(raster, x - 1, y - 1);
        var left = bbui(raster, x, y - 1);
        var right = x == raster.GetCurrentRow() - 1 ? bbui(raster, 0, y) : bbui(raster, x + 1, y - 1);
        var predictor = new byte[4];
        Predict(fixel, predictor, upper, upcorner, left, right);
        var actual_pixel = bbui(raster, x, y);
        // The stored value is a residual, and adding the prediction wraps per byte: residual 250
        // plus prediction 10 gives 4.
        actual_pixel[0] += predictor[0];
        actual_pixel[1] += predictor[1];
        actual_pixel[2] += predictor[2];
        actual_pixel[3] += predictor[3];
        bbus(raster, x, y, actual_pixel);
    }

    /// <summary>
    /// Same as the overload above, but reads and writes the raw byte buffer corner through
    /// ReadPixel and WritePixel.
    /// </summary>
    private void ApplyPredictor(DecodingState raster, byte[] corner, PredictorMode fixel, int x, int y)
    {
        var upper = ReadPixel(raster, corner, x - 1, y);
        var upcorner = ReadPixel(raster, corner, x - 1, y - 1);
        var left = ReadPixel(raster, corner, x, y - 1);
        var right = x == raster.GetCurrentRow() - 1 ? ReadPixel(raster, corner, 0, y) : ReadPixel(raster, corner, x + 1, y - 1);
        var predictor = new byte[4];
        Predict(fixel, predictor, upper, upcorner, left, right);
        var actual_pixel = ReadPixel(raster, corner, x, y);
        actual_pixel[0] += predictor[0];
        actual_pixel[1] += predictor[1];
        actual_pixel[2] += predictor[2];
        actual_pixel[3] += predictor[3];
        WritePixel(raster, corner, x, y, actual_pixel);
    }

    private void ReadCrossColorTransform(DrawingState3 scans)
    {
        ReadTransformSize(scans);
        // The sub-image has one pixel per block, and its shift is kept in coeff[3].
        bbuf(TableKind.CrossColor, scans.GetTop(), scans.GetRight());
        coeff[3].SetFlags(scans.GetLeft());
    }

    private void ReadPredictorTransform(DrawingState3 scans)
    {
        ReadTransformSize(scans);
        // The sub-image has one pixel per block, and its shift is kept in coeff[2].
        bbuf(TableKind.Predictor, scans.GetTop(), scans.GetRight());
        coeff[2].SetFlags(scans.GetLeft());
    }

    /// <summary>
    /// Reads in the shift, width and height of a transform.
    /// </summary>
    private void ReadTransformSize(DrawingState3 scans)
    {
        //Save Shift
        scans.SetLeft(m_imageInputStream.ReadBits(3) + 2);
        //Save Scan Block Width 
        scans.SetTop(MathUtils.AlignUp(m_width, 1 << scans.GetLeft()) >> scans.GetLeft());
        //Save Scan Block Height
        scans.SetRight(MathUtils.AlignUp(m_height, 1 << scans.GetLeft()) >> scans.GetLeft());
    }

    /// <summary>
    /// With p = a+b−c per channel, pa equals the sum of |b−c| and pb equals the sum of |a−c|. a is
    /// chosen only when pa is strictly smaller, so ties pick b.
    /// </summary>
    private byte[] Select(byte[] a, byte[] b, byte[] c)
    {
        var p = a[0] + b[0] - c[0];
        var q = a[1] + b[1] - c[1];
        var r = a[2] + b[2] - c[2];
        var s = a[3] + b[3] - c[3];
        var pa = System.Math.Abs(p - a[0]) + System.Math.Abs(q - a[1]) + System.Math.Abs(r - a[2]) + System.Math.Abs(s - a[3]);
        var pb = System.Math.Abs(p - b[0]) + System.Math.Abs(q - b[1]) + System.Math.Abs(r - b[2]) + System.Math.Abs(s - b[3]);
        return pa < pb ? a : b;
    }

    /// <summary>
    /// Writes four bytes at the offset that ComputeOffset gives; the coordinates must lie inside
    /// the raster, because the offset is used directly.
    /// </summary>
    private void WritePixel(DecodingState raster, byte[] corner, int x, int y, byte[] actual_pixel)
    {
        var dataOffset = raster.ComputeOffset(x, y);
        for (var h = 0; h < 4; h++)
        {
            corner[dataOffset + h] = actual_pixel[h];
        }
    }

    /// <summary>
    /// Must run before any read: it stores the reader and header, and gives every TileGrid the same
    /// reader, its TableKind and a fresh canvas from the MemoryTracker.
    /// </summary>
    private void Initialize(BitStreamReader3 input, WebpFileInfo header)
    {
        m_imageInputStream = input;
        m_header = header;
        for (var i = 0; i < coeff.Length; i++)
        {
            coeff[i] = new TileGrid(m_imageInputStream);
            coeff[i].SetCache((TableKind)i);
            coeff[i].SetCanvas(new DecodingState(_bufferFactory));
        }
    }
    #endregion
}
