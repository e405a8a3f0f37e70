/*
 * Converts YCbCr sample rows, with Y, Cb and Cr in separate planes, into interleaved RGB bytes.
 * Every two horizontal luma samples share one chroma sample. Per-chroma offsets come from four
 * lookup tables built once in the constructor, and each sum is looked up in the settings'
 * range-limit table. When vertical sampling is 2, one chroma row serves two luma rows, so output
 * is produced in pairs; a spare row holds the lower row when only one can be delivered. Reset must
 * run first so that rowsLeft is set.
 */
using ZenbeMex;

internal sealed class YcbcrTileDecoder : ScalerBase {
    private ChunkSettings settings;
    private bool upsampleVertically;
    /// <summary>
    /// Tables indexed by the chroma byte 0 to 255, which stands for the signed values -128 to 127.
    /// </summary>
    private int[] crToRed;
    private int[] cbToBlue;
    private int[] crToGreen;
    private int[] cbToGreen;
    /// <summary>
    /// Holds the lower row of a converted pair when the output had room for only one row;
    /// hasSpareRow makes the next call emit it before any new input is used.
    /// </summary>
    private byte[] spareRow;
    private bool hasSpareRow;
    /// <summary>
    /// Bytes in one output row: a width of 5 with 3 components gives 15.
    /// </summary>
    private int rowLength;
    /// <summary>
    /// Output rows still owed for the tile; it starts at Height on Reset and caps each pair.
    /// </summary>
    private int rowsLeft;
    public YcbcrTileDecoder(ChunkSettings settings) {
        this.settings = settings;
        RequiresContext = false;
        rowLength = settings.Width * settings.Components;
        if (settings.VerticalSampling == 2) {
            upsampleVertically = true;
            spareRow = new byte[rowLength];
        } else {
            upsampleVertically = false;
        }
        // Scaled YCbCr uses doubled coefficients; any other colour space uses the plain tables.
        if (settings.ColorSpace == TileColorSpace.ScaledYcbcr) {
            BuildScaledTables();
            return;
        }
        this.BuildTables();
    }
    public override void Reset() {
        hasSpareRow = false;
        rowsLeft = settings.Height;
    }
    public override void ProcessRows(ByteRowTable[] input, ref int inputRow, int inputRowCount, byte[][] output, ref int outputRow, int outputRowCount) {
        if (upsampleVertically) {
            this.ProcessRowPair(input, ref inputRow, output, ref outputRow, outputRowCount);
            return;
        }
        this.ProcessSingleRow(input, ref inputRow, output, ref outputRow);
    }
    /// <summary>
    /// One input row becomes one output row, and both positions advance by one.
    /// </summary>
    private void ProcessSingleRow(ByteRowTable[] input, ref int inputRow, byte[][] output, ref int outputRow) {
        this.ConvertRow(input, inputRow, output, outputRow);
        outputRow = outputRow + 1;
        inputRow = inputRow + 1;
    }
    /// <summary>
    /// With no pending spare, the count is min(2, rowsLeft, outputRowCount - outputRow), since
    /// outputRowCount is an end index. For example, with outputRow 2 and outputRowCount 3 only 1
    /// fits, so the lower row goes to spareRow and inputRow stays put. The next call copies the
    /// spare, counts 1 and only then advances inputRow. For a height of 5 the calls produce 2, 2
    /// and then 1.
    /// </summary>
    private void ProcessRowPair(ByteRowTable[] input, ref int inputRow, byte[][] output, ref int outputRow, int outputRowCount) {
        int produced;
        if (hasSpareRow) {
            ArrayHelper2.CopyRows(new byte[][]{spareRow}, 0, output, outputRow, 1, rowLength);
            produced = 1;
            hasSpareRow = false;
        } else {
            produced = 2;
            if (produced > rowsLeft) {
                produced = rowsLeft;
            }
            outputRowCount -= outputRow;
            if (produced > outputRowCount) {
                produced = outputRowCount;
            }
            byte[][] rows = new byte[2][];
            rows[0] = output[outputRow];
            if (produced > 1) {
                rows[1] = output[outputRow + 1];
            } else {
                rows[1] = spareRow;
                hasSpareRow = true;
            }
            this.ConvertTwoRows(input, inputRow, rows);
        }
        outputRow = outputRow + produced;
        rowsLeft -= produced;
        if (!hasSpareRow) {
            inputRow = inputRow + 1;
        }
    }
    /// <summary>
    /// Each chroma sample gives red, green and blue offsets that are reused for two luma samples.
    /// Red and blue table entries are already shifted; the green halves are added and then shifted,
    /// because + binds tighter than &gt;&gt;. Each channel is read from RangeLimit at
    /// RangeLimitOffset + Y + offset, so the table bounds the result. With an odd width, the last
    /// pixel uses the next chroma sample alone.
    /// </summary>
    private void ConvertRow(ByteRowTable[] input, int inputRow, byte[][] output, int outputRow) {
        byte[] rangeLimit = settings.RangeLimit;
        int rangeOffset = settings.RangeLimitOffset;
        byte[] luma = input[0][inputRow];
        byte[] blueChroma = input[1][inputRow];
        byte[] redChroma = input[2][inputRow];
        byte[] target = output[outputRow];
        int lumaIndex = 0;
        int chromaIndex = 0;
        int outIndex = 0;
        int value;
        for (int pairs = settings.Width >> 1; pairs > 0; pairs--) {
            int cb = blueChroma[chromaIndex];
            int cr = redChroma[chromaIndex];
            chromaIndex++;
            int red = crToRed[cr];
            int green = cbToGreen[cb] + crToGreen[cr] >> 16;
            int blue = cbToBlue[cb];
            value = luma[lumaIndex++];
            target[outIndex] = rangeLimit[rangeOffset + value + red];
            target[outIndex + 1] = rangeLimit[rangeOffset + value + green];
            target[outIndex + 2] = rangeLimit[rangeOffset + value + blue];
            outIndex += 3;
            value = luma[lumaIndex++];
            target[outIndex] = rangeLimit[rangeOffset + value + red];
            target[outIndex + 1] = rangeLimit[rangeOffset + value + green];
            target[outIndex + 2] = rangeLimit[rangeOffset + value + blue];
            outIndex += 3;
        }
        if ((settings.Width & 1) != 0) {
            int cb = blueChroma[chromaIndex];
            int cr = redChroma[chromaIndex];
            int red = crToRed[cr];
            int green = cbToGreen[cb] + crToGreen[cr] >> 16;
            int blue = cbToBlue[cb];
            value = luma[lumaIndex];
            target[outIndex] = rangeLimit[rangeOffset + value + red];
            target[outIndex + 1] = rangeLimit[rangeOffset + value + green];
            target[outIndex + 2] = rangeLimit[rangeOffset + value + blue];
        }
    }
    /// <summary>
    /// Luma rows inputRow * 2 and inputRow * 2 + 1 share chroma row inputRow, so inputRow 3 reads
    /// luma rows 6 and 7 with chroma row 3. They are written to output[0] and output[1], which may
    /// be the spare row.
    /// </summary>
    private void ConvertTwoRows(ByteRowTable[] input, int inputRow, byte[][] output) {
        byte[] rangeLimit = settings.RangeLimit;
        int rangeOffset = settings.RangeLimitOffset;
        byte[] upperLuma = input[0][inputRow * 2];
        byte[] lowerLuma = input[0][inputRow * 2 + 1];
        byte[] blueChroma = input[1][inputRow];
        byte[] redChroma = input[2][inputRow];
        byte[] upperRow = output[0];
        byte[] lowerRow = output[1];
        int upperLumaIndex = 0;
        int lowerLumaIndex = 0;
        int chromaIndex = 0;
        int upperIndex = 0;
        int lowerIndex = 0;
        int value;
        for (int pairs = settings.Width >> 1; pairs > 0; pairs--) {
            int cb = blueChroma[chromaIndex];
            int cr = redChroma[chromaIndex];
            chromaIndex++;
            int red = crToRed[cr];
            int green = cbToGreen[cb] + crToGreen[cr] >> 16;
            int blue = cbToBlue[cb];
            value = upperLuma[upperLumaIndex++];
            upperRow[upperIndex] = rangeLimit[rangeOffset + value + red];
            upperRow[upperIndex + 1] = rangeLimit[rangeOffset + value + green];
            upperRow[upperIndex + 2] = rangeLimit[rangeOffset + value + blue];
            upperIndex += 3;
            value = upperLuma[upperLumaIndex++];
            upperRow[upperIndex] = rangeLimit[rangeOffset + value + red];
            upperRow[upperIndex + 1] = rangeLimit[rangeOffset + value + green];
            upperRow[upperIndex + 2] = rangeLimit[rangeOffset + value + blue];
            upperIndex += 3;
            value = lowerLuma[lowerLumaIndex++];
            lowerRow[lowerIndex] = rangeLimit[rangeOffset + value + red];
            lowerRow[lowerIndex + 1] = rangeLimit[rangeOffset + value + green];
            lowerRow[lowerIndex + 2] = rangeLimit[rangeOffset + value + blue];
            lowerIndex += 3;
            value = lowerLuma[lowerLumaIndex++];
            lowerRow[lowerIndex] = rangeLimit[rangeOffset + value + red];
            lowerRow[lowerIndex + 1] = rangeLimit[rangeOffset + value + green];
            lowerRow[lowerIndex + 2] = rangeLimit[rangeOffset + value + blue];
            lowerIndex += 3;
        }
        if ((settings.Width & 1) != 0) {
            int cb = blueChroma[chromaIndex];
            int cr = redChroma[chromaIndex];
            int red = crToRed[cr];
            int green = cbToGreen[cb] + crToGreen[cr] >> 16;
            int blue = cbToBlue[cb];
            value = upperLuma[upperLumaIndex];
            upperRow[upperIndex] = rangeLimit[rangeOffset + value + red];
            upperRow[upperIndex + 1] = rangeLimit[rangeOffset + value + green];
            upperRow[upperIndex + 2] = rangeLimit[rangeOffset + value + blue];
            value = lowerLuma[lowerLumaIndex];
            lowerRow[lowerIndex] = rangeLimit[rangeOffset + value + red];
            lowerRow[lowerIndex + 1] = rangeLimit[rangeOffset + value + green];
            lowerRow[lowerIndex + 2] = rangeLimit[rangeOffset + value + blue];
        }
    }
    /// <summary>
    /// The fixed-point 16.16 constants are the usual JPEG YCbCr-to-RGB factors. Red and blue add
    /// 32768 and shift, which rounds: at index 255 (chroma 127), (91881 * 127 + 32768) &gt;&gt; 16
    /// gives 178. The green halves stay unshifted and only cbToGreen carries the 32768, so the
    /// combined sum is rounded once.
    /// </summary>
    private void BuildTables() {
        crToRed = new int[256];
        cbToBlue = new int[256];
        crToGreen = new int[256];
        cbToGreen = new int[256];
        int index = 0;
        int chroma = -128;
        while (index <= 255) {
            crToRed[index] = ToFixed(1.402) * chroma + 32768 >> 16;
            cbToBlue[index] = ToFixed(1.772) * chroma + 32768 >> 16;
            crToGreen[index] = -ToFixed(0.714136286) * chroma;
            cbToGreen[index] = -ToFixed(0.344136286) * chroma + 32768;
            index++;
            chroma++;
        }
    }
    /// <summary>
    /// Every factor is double the plain one (2.804 = 2 * 1.402), so each chroma offset is about
    /// twice as large.
    /// </summary>
    private void BuildScaledTables() {
        crToRed = new int[256];
        cbToBlue = new int[256];
        crToGreen = new int[256];
        cbToGreen = new int[256];
        int index = 0;
        int chroma = -128;
        while (index <= 255) {
            crToRed[index] = ToFixed(2.804) * chroma + 32768 >> 16;
            cbToBlue[index] = ToFixed(3.544) * chroma + 32768 >> 16;
            crToGreen[index] = -ToFixed(1.428272572) * chroma;
            cbToGreen[index] = -ToFixed(0.688272572) * chroma + 32768;
            index++;
            chroma++;
        }
    }
    /// <summary>
    /// Rounds to 16.16 fixed point by adding 0.5 before truncating: 1.772 * 65536 = 116129.79,
    /// which becomes 116130. The +0.5 rounds correctly for the positive inputs used here.
    /// </summary>
    private static int ToFixed(double value) {
        return (int)(value * 65536d + 0.5);
    }
}
