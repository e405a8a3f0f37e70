/*
 * Decodes picture planes and overlays synthetic grain noise on them, and also holds several small
 * rendering and parsing helpers. FrameDecoder.Decode copies the luma and chroma samples from one
 * of two sources into new arrays. When the block and the header both enable it, ApplyGrain then
 * seeds a pseudo-random register, builds grain templates from a lookup table with an
 * autoregressive filter, builds a 256-entry scaling curve per plane, and adds scaled, blended
 * noise blocks to the planes. These steps share state through the instance fields, so within one
 * Decode they must run in that order. The other classes are a 16-bit grayscale pixel writer, a
 * background-clip CSS property reader, a bit-stream table box, a region fill shape and a fixed
 * three-entry label matcher.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// One instance holds the planes, templates, curves and random register of the decode in progress,
/// so Decode calls on the same instance must not overlap.
/// </summary>
internal sealed class FrameDecoder
{
    public FrameDecoder(CodecContext context)
    {
        this.context = context;
    }

    public int[,] GetCurve()
    {
        return this.curve;
    }

    /// <summary>
    /// Must be given an array with a row for each plane the block has and at least 256 columns
    /// before a grain-enabled Decode. BuildScalingCurves writes into this array rather than
    /// allocating one.
    /// </summary>
    public void SetCurve(int[,] value)
    {
        this.curve = value;
    }

    private int GetMaxValue()
    {
        return this.maxValue;
    }

    private void SetMaxValue(int value)
    {
        this.maxValue = value;
    }

    private int GetMinValue()
    {
        return this.minValue;
    }

    private void SetMinValue(int value)
    {
        this.minValue = value;
    }

    private int GetGrainCenter()
    {
        return this.grainCenter;
    }

    private void SetGrainCenter(int value)
    {
        this.grainCenter = value;
    }

    private int GetRandomRegister()
    {
        return this.randomRegister;
    }

    private void SetRandomRegister(int value)
    {
        this.randomRegister = value;
    }

    private int[,] GetCrGrain()
    {
        return this.crGrain;
    }

    private void SetCrGrain(int[,] value)
    {
        this.crGrain = value;
    }

    private int[,] GetCbGrain()
    {
        return this.cbGrain;
    }

    private void SetCbGrain(int[,] value)
    {
        this.cbGrain = value;
    }

    private int[,] GetLumaGrain()
    {
        return this.lumaGrain;
    }

    private void SetLumaGrain(int[,] value)
    {
        this.lumaGrain = value;
    }

    private int GetScalingShift()
    {
        return this.scalingShift;
    }

    private void SetScalingShift(int value)
    {
        this.scalingShift = value;
    }

    /// <summary>
    /// Returns the arrays held in the plane fields. LoadPlanes allocates new arrays on every call,
    /// so a result from an earlier call keeps its own arrays. The result also carries aebl(), which
    /// the grain code treats as the sample bit depth, and aebe, the number of planes processed.
    /// </summary>
    public fh Decode(EncodedBlock block, DecoderState4 state, FrameHeader header)
    {
        if (block.bufd != 0 && this.IsGrainEnabled() == 0)
        {
            return null;
        }
        int width;
        int height;
        int shiftX;
        int shiftY;
        this.LoadPlanes(out width, out height, out shiftX, out shiftY, block, state, header);
        // Grain is added only when both the block flag buer and the header flag bpve are set; with
        // either one off, the planes are returned exactly as loaded.
        if (block.buer)
        {
            if (header.akll.bpve)
            {
                this.ApplyGrain(width, height, shiftX, shiftY, header, block);
            }
        }
        fh result = new fh();
        result.oha = block.buea.aebl();
        result.ohb = block.buea.aebe;
        result.ohe = this.lumaPlane;
        result.ohc = this.cbPlane;
        result.ohd = this.crPlane;
        return result;
    }

    private int IsGrainEnabled()
    {
        return 1;
    }

    /// <summary>
    /// Fills the three plane fields and reports the luma size and the chroma shifts that ApplyGrain
    /// needs. With header.aknn set, everything comes from the stored entry akmu in state. Otherwise
    /// the samples come from the residual decoder's bqvn() array, the size from header.akln and the
    /// shifts from block.buea.
    /// </summary>
    private void LoadPlanes(out int width, out int height, out int shiftX, out int shiftY, EncodedBlock block, DecoderState4 state, FrameHeader header)
    {
        if (header.aknn)
        {
            width = state.GetIndexSetA()[header.akmu];
            height = state.GetIndexSetC()[header.akmu];
            shiftX = state.GetScratchBuffer()[(int)header.akmu];
            shiftY = state.GetOutputBuffer()[(int)header.akmu];
            this.lumaPlane = new int[height, width];
            for (int i = 0; i < height; i = checked(i + 1))
            {
                for (int j = 0; j < width; j = checked(j + 1))
                {
                    this.lumaPlane[i, j] = state.GetTree()[(int)header.akmu, 0, i, j];
                }
            }
            // The chroma size rounds up: with height 1081 and shiftY 1, (1081 + 1) >> 1 gives 541
            // rows, and a shift of 0 leaves the size unchanged.
            int chromaHeight = checked(height + shiftY) >> shiftY;
            int chromaWidth = checked(width + shiftX) >> shiftX;
            this.cbPlane = new int[chromaHeight, chromaWidth];
            this.crPlane = new int[chromaHeight, chromaWidth];
            int k = 0;
            // Chroma samples are copied only when aebe is above 1. For a single plane the chroma
            // arrays stay allocated but zero-filled.
            while (block.buea.aebe > 1 && k < chromaHeight)
            {
                for (int col = 0; col < chromaWidth; col = checked(col + 1))
                {
                    this.cbPlane[k, col] = state.GetTree()[(int)header.akmu, 1, k, col];
                    this.crPlane[k, col] = state.GetTree()[(int)header.akmu, 2, k, col];
                }
                k = checked(k + 1);
            }
            block.buea.aebm(checked((int)state.GetWeights()[(int)header.akmu]));
            return;
        }
        width = header.akln.pim;
        height = header.akln.pij;
        shiftX = block.buea.aebg;
        shiftY = block.buea.aebh;
        this.lumaPlane = new int[height, width];
        for (int i = 0; i < height; i = checked(i + 1))
        {
            for (int j = 0; j < width; j = checked(j + 1))
            {
                this.lumaPlane[i, j] = this.context.GetResidualDecoder().bqvn()[0, i, j];
            }
        }
        int planeHeight = checked(height + shiftY) >> shiftY;
        int planeWidth = checked(width + shiftX) >> shiftX;
        this.cbPlane = new int[planeHeight, planeWidth];
        this.crPlane = new int[planeHeight, planeWidth];
        int row = 0;
        while (block.buea.aebe > 1 && row < planeHeight)
        {
            for (int col = 0; col < planeWidth; col = checked(col + 1))
            {
                this.cbPlane[row, col] = this.context.GetResidualDecoder().bqvn()[1, row, col];
                this.crPlane[row, col] = this.context.GetResidualDecoder().bqvn()[2, row, col];
            }
            row = checked(row + 1);
        }
    }

    /// <summary>
    /// This order is required. InitializeGrainRange sets the clamp range and seeds the register
    /// that the luma template draws from first. AddGrain then reads the templates and curves that
    /// the two calls before it build.
    /// </summary>
    private void ApplyGrain(int width, int height, int shiftX, int shiftY, FrameHeader header, EncodedBlock block)
    {
        this.InitializeGrainRange(block.buea.aebl(), header.akll.bpvv);
        this.GenerateGrainTemplates(block, header);
        this.BuildScalingCurves(block, header);
        this.AddGrain(width, height, shiftX, shiftY, block, header);
    }

    /// <summary>
    /// The range is centred on zero. For bit depth 8 the centre is 128, giving -128..127; for depth
    /// 10 it is 512, giving -512..511. These bounds clamp every filtered template sample and every
    /// blended noise value.
    /// </summary>
    private void InitializeGrainRange(int bitDepth, int seed)
    {
        this.SetRandomRegister(seed);
        this.SetGrainCenter(128 << bitDepth - 8);
        this.SetMinValue(0 - this.GetGrainCenter());
        this.SetMaxValue((256 << bitDepth - 8) - 1 - this.GetGrainCenter());
    }

    /// <summary>
    /// Steps a 16-bit linear feedback shift register. The feedback bit is the XOR of bits 0, 1, 3
    /// and 12; the register shifts right by one and that bit enters at bit 15. The new state is
    /// stored back for the next call.
    /// </summary>
    private int NextRandom(int bits)
    {
        int register = this.GetRandomRegister();
        int bit = (register ^ register >> 1 ^ register >> 3 ^ register >> 12) & 1;
        register = (register >> 1 | bit << 15);
        // Takes the top bits of the 16-bit register. For bits 11 this is (register >> 5) & 2047,
        // an index 0..2047 into the short table; for bits 8 it is the high byte.
        int result = checked((register >> 16 - bits & (1 << bits) - 1));
        this.SetRandomRegister(register);
        return result;
    }

    /// <summary>
    /// Builds a 73 by 82 luma template and, unless aebd is set, two chroma templates sized for the
    /// subsampling. Each template is filled with table values picked by NextRandom and scaled down,
    /// then filtered in place in raster order. Because of that order, the neighbours above and to
    /// the left of each sample are already filtered when it is reached.
    /// </summary>
    private void GenerateGrainTemplates(EncodedBlock block, FrameHeader header)
    {
        {
            this.SetLumaGrain(new int[73, 82]);
            // With bit depth 8 and bpvt 0, the table values are rounded right by 4. A higher bit
            // depth shifts by less, so the grain values come out larger.
            int shift = checked(checked(12 - block.buea.aebl()) + header.akll.bpvt);
            for (int i = 0; i < 73; i = checked(i + 1))
            {
                for (int j = 0; j < 82; j = checked(j + 1))
                {
                    int value = 0;
                    // When bpvy is 0, no numbers are drawn and the luma template stays all zero.
                    if (header.akll.bpvy > 0)
                    {
                        value = LookupTables.GetShortTable02()[this.NextRandom(11)];
                    }
                    this.GetLumaGrain()[i, j] = BitMath.RoundedShiftRight(value, shift);
                }
            }
            shift = checked(header.akll.bpvg + 6);
            // The filter leaves a 3-sample border at the top, left and right so that the
            // neighbourhood stays inside the array. With bpvf above 3, the reads at y = 3 would go
            // above row 0.
            for (int y = 3; y < 73; y = checked(y + 1))
            {
                for (int x = 3; x < 79; x = checked(x + 1))
                {
                    int sum = 0;
                    int coefficient = 0;
                    // Coefficients cover the rows above in full, 2 * bpvf + 1 each, and the
                    // current row up to but not including the sample. So bpvf 3 uses 3 * 7 + 3 =
                    // 24 weights from bpvj, each stored offset by 128.
                    for (int dy = checked(0 - header.akll.bpvf); dy <= 0; dy = checked(dy + 1))
                    {
                        for (int dx = checked(0 - header.akll.bpvf); dx <= header.akll.bpvf; dx = checked(dx + 1))
                        {
                            if (dy == 0 && dx == 0)
                            {
                                // This break leaves the column loop at the sample itself; dy then
                                // becomes 1, so the row loop ends as well.
                                break;
                            }
                            int weight = checked(header.akll.bpvj[coefficient] - 128);
                            sum = checked(sum + checked(this.GetLumaGrain()[checked(y + dy), checked(x + dx)] * weight));
                            coefficient = checked(coefficient + 1);
                        }
                    }
                    // The weighted sum is rounded right by bpvg + 6, added to the sample, and the
                    // result is clamped to the range from InitializeGrainRange.
                    this.GetLumaGrain()[y, x] = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), checked(this.GetLumaGrain()[y, x] + BitMath.RoundedShiftRight(sum, shift)));
                }
            }
        }
        if (!block.buea.aebd)
        {
            checked
            {
                // Subsampled chroma uses a smaller template, 44 wide or 38 high. This still leaves
                // room for the 3-sample border and for the 17-sample reads that AddGrain makes
                // from offsets up to 21.
                int templateWidth = (block.buea.aebg > 0) ? 44 : 82;
                int templateHeight = (block.buea.aebh > 0) ? 38 : 73;
                this.SetCbGrain(new int[templateHeight, templateWidth]);
                this.SetCrGrain(new int[templateHeight, templateWidth]);
                int shift = checked(checked(12 - block.buea.aebl()) + header.akll.bpvt);
                // Cb and Cr reseed from bpvv with different constants. This gives the two planes
                // separate sequences that do not depend on how many numbers luma drew.
                this.SetRandomRegister(header.akll.bpvv ^ 46372);
                for (int i = 0; i < templateHeight; i++)
                {
                    for (int j = 0; j < templateWidth; j++)
                    {
                        int value = 0;
                        // A chroma template gets noise when its plane has scaling points or when
                        // bpvn is set. With bpvn set, BuildScalingCurves gives chroma the luma
                        // points.
                        if (header.akll.bpvw > 0 || header.akll.bpvn)
                        {
                            value = LookupTables.GetShortTable02()[this.NextRandom(11)];
                        }
                        this.GetCbGrain()[i, j] = BitMath.RoundedShiftRight(value, shift);
                    }
                }
                this.SetRandomRegister(header.akll.bpvv ^ 18904);
                for (int i = 0; i < templateHeight; i++)
                {
                    for (int j = 0; j < templateWidth; j++)
                    {
                        int value = 0;
                        if (header.akll.bpvx > 0 || header.akll.bpvn)
                        {
                            value = LookupTables.GetShortTable02()[this.NextRandom(11)];
                        }
                        this.GetCrGrain()[i, j] = BitMath.RoundedShiftRight(value, shift);
                    }
                }
                shift = checked(header.akll.bpvg + 6);
                // x stops 3 short of the template width. y runs to the last row because the
                // neighbourhood never reaches below the current row.
                for (int y = 3; y < templateHeight; y++)
                {
                    for (int x = 3; x < checked(templateWidth - 3); x++)
                    {
                        int sumCb = 0;
                        int sumCr = 0;
                        int coefficient = 0;
                        for (int dy = checked(0 - header.akll.bpvf); dy <= 0; dy = checked(dy + 1))
                        {
                            for (int dx = checked(0 - header.akll.bpvf); dx <= header.akll.bpvf; dx = checked(dx + 1))
                            {
                                int weightCb = header.akll.bpvh[coefficient] - 128;
                                int weightCr = header.akll.bpvi[coefficient] - 128;
                                // At the centre position, the extra weight (at the index equal to
                                // the neighbour count) multiplies the co-located luma grain. This
                                // term is used only when luma has points; otherwise the loop just
                                // stops.
                                if (dy == 0 && dx == 0)
                                {
                                    if (header.akll.bpvy <= 0)
                                    {
                                        break;
                                    }
                                    int luma = 0;
                                    // Maps the chroma sample back to luma template coordinates and
                                    // averages the 1, 2 or 4 luma samples it covers. With both
                                    // shifts 1, chroma (10, 10) reads luma rows and columns 17 and
                                    // 18, and the sum is rounded right by 2.
                                    int lumaX = (x - 3 << block.buea.aebg) + 3;
                                    int lumaY = (y - 3 << block.buea.aebh) + 3;
                                    for (int subRow = 0; subRow <= block.buea.aebh; subRow = checked(subRow + 1))
                                    {
                                        for (int subCol = 0; subCol <= block.buea.aebg; subCol = checked(subCol + 1))
                                        {
                                            luma = checked(luma + this.GetLumaGrain()[checked(lumaY + subRow), checked(lumaX + subCol)]);
                                        }
                                    }
                                    luma = BitMath.RoundedShiftRight(luma, block.buea.aebg + block.buea.aebh);
                                    sumCb = checked(sumCb + luma * weightCb);
                                    sumCr = checked(sumCr + luma * weightCr);
                                    break;
                                }
                                sumCb = checked(sumCb + this.GetCbGrain()[checked(y + dy), checked(x + dx)] * weightCb);
                                sumCr = checked(sumCr + this.GetCrGrain()[checked(y + dy), checked(x + dx)] * weightCr);
                                coefficient = checked(coefficient + 1);
                            }
                        }
                        this.GetCbGrain()[y, x] = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), checked(this.GetCbGrain()[y, x] + BitMath.RoundedShiftRight(sumCb, shift)));
                        this.GetCrGrain()[y, x] = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), checked(this.GetCrGrain()[y, x] + BitMath.RoundedShiftRight(sumCr, shift)));
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Writes one 256-entry curve row per plane, indexed by a sample value in 8-bit units. The row
    /// holds the first point's y below that point's x, a linear ramp between consecutive points,
    /// and the last point's y from its x up to 255.
    /// </summary>
    private void BuildScalingCurves(EncodedBlock block, FrameHeader header)
    {
        for (int plane = 0; plane < block.buea.aebe; plane = checked(plane + 1))
        {
            int pointCount;
            // With bpvn set, every chroma plane takes the luma points and count, so all three
            // curves are the same.
            if (plane == 0 || header.akll.bpvn)
            {
                pointCount = header.akll.bpvy;
            }
            else if (plane == 1)
            {
                pointCount = header.akll.bpvw;
            }
            else
            {
                pointCount = header.akll.bpvx;
            }
            // With no points the curve is all zero, so that plane receives no grain.
            if (pointCount == 0)
            {
                for (int j = 0; j < 256; j = checked(j + 1))
                {
                    this.GetCurve()[plane, j] = 0;
                }
            }
            else
            {
                for (int k = 0; k < this.GetScalingPointX(plane, 0, header); k = checked(k + 1))
                {
                    this.GetCurve()[plane, k] = checked(this.GetScalingPointY(plane, 0, header));
                }
                for (int point = 0; point < checked(pointCount - 1); point = checked(point + 1))
                {
                    int deltaY = checked(checked(this.GetScalingPointY(plane, point + 1, header) - this.GetScalingPointY(plane, point, header)));
                    int deltaX = checked(checked(this.GetScalingPointX(plane, point + 1, header) - this.GetScalingPointX(plane, point, header)));
                    // Segments whose x does not increase are skipped, which also avoids dividing
                    // by zero.
                    if (deltaX <= 0)
                    {
                        continue;
                    }
                    // The slope is in 16.16 fixed point. From (0, 20) to (64, 40), (65536 + 32) /
                    // 64 gives 1024 and the step is 20480. At m = 32, (32 * 20480 + 32768) >> 16
                    // gives 10, so entry 32 is 30.
                    int step = checked(checked(deltaY * checked((65536 + (deltaX >> 1)) / deltaX)));
                    for (int m = 0; m < deltaX; m = checked(m + 1))
                    {
                        int value = checked(this.GetScalingPointY(plane, point, header) + (checked(m * step + 32768) >> 16));
                        this.GetCurve()[plane, checked(this.GetScalingPointX(plane, point, header) + m)] = value;
                    }
                }
                for (int n = this.GetScalingPointX(plane, checked(pointCount - 1), header); n < 256; n = checked(n + 1))
                {
                    this.GetCurve()[plane, n] = this.GetScalingPointY(plane, checked(pointCount - 1), header);
                }
            }
        }
    }

    /// <summary>
    /// Returns a byte, so point positions lie in 0..255 and the curve fills stay inside the 256
    /// columns.
    /// </summary>
    private byte GetScalingPointX(int plane, int index, FrameHeader header)
    {
        if (plane == 0 || header.akll.bpvn)
        {
            return header.akll.bpwf[index];
        }
        if (plane == 1)
        {
            return header.akll.bpwb[index];
        }
        return header.akll.bpwd[index];
    }

    private int GetScalingPointY(int plane, int index, FrameHeader header)
    {
        if (plane == 0 || header.akll.bpvn)
        {
            return (int)header.akll.bpwe[index];
        }
        if (plane == 1)
        {
            return header.akll.bpwa[index];
        }
        return header.akll.bpwc[index];
    }

    /// <summary>
    /// Lays 34 by 34 template crops on a 32-sample grid to build noise, blending the overlaps when
    /// bpvz is set. It then scales the noise by each pixel's curve value and adds it. Chroma is
    /// grained before luma, so the luma values chroma reads for its scaling are still the
    /// originals.
    /// </summary>
    private void AddGrain(int width, int height, int shiftX, int shiftY, EncodedBlock block, FrameHeader header)
    {
        // One stripe per 32 luma rows, so 1080 rows take 34 stripes.
        int stripeCount = checked(checked(height + 1) / 2 + 15) / 16;
        int[][][][] blocks = new int[stripeCount][][][];
        for (int i = 0; i < stripeCount; i = checked(i + 1))
        {
            blocks[i] = new int[3][][];
            blocks[i][0] = new int[34][];
            // A block writes 34 samples from its start, which can reach past the width; those
            // extra samples are never read.
            for (int row = 0; row < 34; row = checked(row + 1))
            {
                blocks[i][0][row] = new int[checked(width + 34)];
            }
            // Vertically subsampled chroma keeps 17 rows per stripe. Its rows are sized from the
            // rounded half width plus the same 34 spare samples.
            int chromaRows = 34 >> shiftY;
            blocks[i][1] = new int[chromaRows][];
            blocks[i][2] = new int[chromaRows][];
            for (int row = 0; row < chromaRows; row = checked(row + 1))
            {
                blocks[i][1][row] = new int[checked(BitMath.RoundedShiftRight(width, shiftX) + 34)];
                blocks[i][2][row] = new int[checked(BitMath.RoundedShiftRight(width, shiftX) + 34)];
            }
        }
        int stripe = 0;
        // Both loops count in half-resolution units with steps of 16, so each iteration covers 32
        // luma rows or columns. x * 2 is the luma column where a block starts; x itself is the
        // column for horizontally subsampled chroma.
        for (int i = 0; i < checked(height + 1) / 2; i = checked(i + 16))
        {
            // Each stripe reseeds from bpvv with two stripe-dependent bytes, so its offsets do not
            // depend on earlier stripes. Stripe 0 XORs 178 into the high byte and 105 into the low
            // byte; stripe 1 XORs 215 and 22.
            this.SetRandomRegister(header.akll.bpvv);
            this.SetRandomRegister(this.GetRandomRegister() ^ (checked(stripe * 37 + 178) & 255) << 8);
            this.SetRandomRegister(this.GetRandomRegister() ^ (checked(stripe * 173 + 105) & 255));
            for (int x = 0; x < checked(width + 1) / 2; x = checked(x + 16))
            {
                // One 8-bit draw per block position is shared by all planes. The high nibble gives
                // the column offset and the low nibble the row offset, each 0..15.
                int offsets = this.NextRandom(8);
                int offsetX = offsets >> 4;
                int offsetY = offsets & 15;
                for (int plane = 0; plane < block.buea.aebe; plane = checked(plane + 1))
                {
                    int subX = (plane > 0) ? shiftX : 0;
                    int subY = (plane > 0) ? shiftY : 0;
                    // Full-resolution crops start at 9 plus twice the offset, at most 39, so their
                    // 34 samples reach index 72. Subsampled crops start at 6 plus the offset, at
                    // most 21, and their 17 samples reach 37.
                    int startX = (subX > 0) ? checked(6 + offsetX) : checked(9 + offsetX * 2);
                    int startY = (subY > 0) ? checked(6 + offsetY) : checked(9 + offsetY * 2);
                    for (int row = 0; row < 34 >> subY; row = checked(row + 1))
                    {
                        for (int col = 0; col < 34 >> subX; col = checked(col + 1))
                        {
                            int grain;
                            if (plane == 0)
                            {
                                grain = checked(this.GetLumaGrain()[checked(startY + row), checked(startX + col)]);
                            }
                            else if (plane == 1)
                            {
                                grain = checked(this.GetCbGrain()[checked(startY + row), checked(startX + col)]);
                            }
                            else
                            {
                                grain = checked(this.GetCrGrain()[checked(startY + row), checked(startX + col)]);
                            }
                            if (subX == 0)
                            {
                                // With bpvz set, every block after the first blends its first two
                                // columns with the two columns the previous block wrote past its
                                // own 32. The weights are 27 and 17, then 17 and 27, and the
                                // result is rounded right by 5 and clamped.
                                if (col < 2 && header.akll.bpvz && x > 0)
                                {
                                    int previous = blocks[stripe][plane][row][checked(x * 2 + col)];
                                    if (col == 0)
                                    {
                                        grain = checked(checked(previous * 27 + grain * 17));
                                    }
                                    else
                                    {
                                        grain = checked(checked(previous * 17 + grain * 27));
                                    }
                                    grain = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), BitMath.RoundedShiftRight(grain, 5));
                                }
                                blocks[stripe][plane][row][checked(x * 2 + col)] = grain;
                            }
                            else
                            {
                                // Horizontally subsampled planes overlap by one column, blended as
                                // 23 times the previous value plus 22 times the new one.
                                if (col == 0 && header.akll.bpvz && x > 0)
                                {
                                    int previous = blocks[stripe][plane][row][checked(x + col)];
                                    grain = checked(checked(previous * 23 + grain * 22));
                                    grain = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), BitMath.RoundedShiftRight(grain, 5));
                                }
                                blocks[stripe][plane][row][checked(x + col)] = grain;
                            }
                        }
                    }
                }
            }
            stripe = checked(stripe + 1);
        }
        // Builds per-plane noise at plane size from the stripe buffers. A stripe spans 32 rows at
        // full resolution and 16 when the plane is vertically subsampled.
        int[][][] noise = new int[(int)block.buea.aebe][][];
        for (int plane = 0; plane < block.buea.aebe; plane = checked(plane + 1))
        {
            int subX = (plane > 0) ? shiftX : 0;
            int subY = (plane > 0) ? shiftY : 0;
            int rows = checked(height + subY) >> subY;
            noise[plane] = new int[rows][];
            for (int y = 0; y < rows; y = checked(y + 1))
            {
                stripe = y >> checked(5 - subY);
                int rowInStripe = checked(y - (stripe << 5 - subY));
                int cols = checked(width + subX) >> subX;
                noise[plane][y] = new int[cols];
                for (int x = 0; x < cols; x = checked(x + 1))
                {
                    int grain;
                    grain = blocks[stripe][plane][rowInStripe][x];
                    if (subY == 0)
                    {
                        // The first two rows of a later stripe blend with rows 32 and 33 of the
                        // stripe above, which hold that stripe's overrun. For example, luma row 33
                        // is stripe 1, row 1, and mixes with row 33 of stripe 0 using 17 and 27.
                        if (rowInStripe < 2 && stripe > 0 && header.akll.bpvz)
                        {
                            int previous = blocks[checked(stripe - 1)][plane][checked(rowInStripe + 32)][x];
                            if (rowInStripe == 0)
                            {
                                grain = checked(checked(previous * 27 + grain * 17));
                            }
                            else
                            {
                                grain = checked(checked(previous * 17 + grain * 27));
                            }
                            grain = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), BitMath.RoundedShiftRight(grain, 5));
                        }
                    }
                    else if (rowInStripe < 1 && stripe > 0 && header.akll.bpvz)
                    {
                        // Vertically subsampled planes blend only their first row, using row 16 of
                        // the stripe above.
                        int previous = blocks[checked(stripe - 1)][plane][checked(rowInStripe + 16)][x];
                        grain = checked(checked(previous * 23 + grain * 22));
                        grain = BitMath.Clamp(this.GetMinValue(), this.GetMaxValue(), BitMath.RoundedShiftRight(grain, 5));
                    }
                    noise[plane][y][x] = grain;
                }
            }
        }
        int low;
        int lumaHigh;
        int chromaHigh;
        // With bpvo set, output is clipped to a limited range. For bit depth 10 that is 64..940
        // for luma and 64..960 for chroma, or 64..940 for chroma too when aebc is 0. Otherwise the
        // full range 0 to 2^depth - 1 is used.
        if (header.akll.bpvo)
        {
            low = 16 << checked(block.buea.aebl() - 8);
            lumaHigh = 235 << checked(block.buea.aebl() - 8);
            if (block.buea.aebc == 0)
            {
                chromaHigh = lumaHigh;
            }
            else
            {
                chromaHigh = (240 << checked(block.buea.aebl() - 8));
            }
        }
        else
        {
            low = 0;
            lumaHigh = checked((256 << block.buea.aebl() - 8) - 1);
            chromaHigh = lumaHigh;
        }
        this.SetScalingShift(checked(header.akll.bpvu + 8));
        int chromaY = 0;
        while (chromaY < checked(height + shiftY) >> shiftY)
        {
            int chromaX = 0;
            while (chromaX < checked(width + shiftX) >> shiftX)
            {
                // Chroma scaling reads the luma at the co-sited position. With horizontal
                // subsampling it averages that sample with its right neighbour, clamped to the
                // last column, so for width 5 and chromaX 2 both reads are column 4.
                int lumaX = chromaX << shiftX;
                int lumaY = chromaY << shiftY;
                int nextX = checked(Math.Min(lumaX + 1, width - 1));
                int averageLuma;
                if (shiftX > 0)
                {
                    averageLuma = (BitMath.RoundedShiftRight(checked(this.lumaPlane[lumaY, lumaX] + this.lumaPlane[lumaY, nextX]), 1));
                }
                else
                {
                    averageLuma = this.lumaPlane[lumaY, lumaX];
                }
                // Cb changes only when it has scaling points or bpvn is set; otherwise it keeps
                // its loaded value.
                if (header.akll.bpvw > 0 || header.akll.bpvn)
                {
                    int original = this.cbPlane[chromaY, chromaX];
                    int merged;
                    if (header.akll.bpvn)
                    {
                        merged = averageLuma;
                    }
                    else
                    {
                        // Mixes luma and chroma with weights offset by 128, shifts by 6, and adds
                        // an offset centred on 256 and scaled to the bit depth. With bpvk 128,
                        // bpvl 192 and bpvm 256, the result is just the original Cb value.
                        merged = BitMath.ClampToBitDepth(checked((averageLuma * (header.akll.bpvk - 128) + original * (header.akll.bpvl - 128) >> 6) + (header.akll.bpvm - 256 << block.buea.aebl() - 8)), block.buea.aebl());
                    }
                    int grain = noise[1][chromaY][chromaX];
                    // The curve value times the noise is rounded right by bpvu + 8 before it is
                    // added and clipped.
                    grain = BitMath.RoundedShiftRight(checked(this.ScaleValue(1, merged, block) * grain), this.GetScalingShift());
                    this.cbPlane[chromaY, chromaX] = BitMath.Clamp(low, chromaHigh, checked(original + grain));
                }
                if (header.akll.bpvx > 0 || header.akll.bpvn)
                {
                    int original = this.crPlane[chromaY, chromaX];
                    int merged;
                    if (header.akll.bpvn)
                    {
                        merged = averageLuma;
                    }
                    else
                    {
                        merged = BitMath.ClampToBitDepth(checked((averageLuma * (header.akll.bpvp - 128) + original * (header.akll.bpvq - 128) >> 6) + (header.akll.bpvr - 256 << block.buea.aebl() - 8)), block.buea.aebl());
                    }
                    int grain = noise[2][chromaY][chromaX];
                    grain = BitMath.RoundedShiftRight(checked(this.ScaleValue(2, merged, block) * grain), this.GetScalingShift());
                    this.crPlane[chromaY, chromaX] = BitMath.Clamp(low, chromaHigh, checked(original + grain));
                }
                chromaX = checked(chromaX + 1);
            }
            chromaY = checked(chromaY + 1);
        }
        // Luma is grained last. Its noise is scaled for every pixel but written only when luma has
        // scaling points.
        for (int y = 0; y < height; y = checked(y + 1))
        {
            for (int x = 0; x < width; x = checked(x + 1))
            {
                int luma = this.lumaPlane[y, x];
                int grain = noise[0][y][x];
                grain = BitMath.RoundedShiftRight(checked(this.ScaleValue(0, luma, block) * grain), this.GetScalingShift());
                if (header.akll.bpvy > 0)
                {
                    this.lumaPlane[y, x] = BitMath.Clamp(low, lumaHigh, checked(luma + grain));
                }
            }
        }
    }

    /// <summary>
    /// Looks up the curve in 8-bit units and, for higher bit depths, interpolates between
    /// neighbouring entries. At bit depth 10, value 514 gives index 128 and remainder 2, returning
    /// curve[128] plus (curve[129] - curve[128]) * 2 rounded right by 2. Index 255 has no next
    /// entry, so its value is returned directly.
    /// </summary>
    private int ScaleValue(int plane, int value, EncodedBlock block)
    {
        int shift = checked(block.buea.aebl() - 8);
        int index = value >> shift;
        int remainder = checked(value - (index << shift));
        if (block.buea.aebl() == 8 || index == 255)
        {
            return this.GetCurve()[plane, index];
        }
        int start = this.GetCurve()[plane, index];
        int end = this.GetCurve()[plane, checked(index + 1)];
        return checked(start + BitMath.RoundedShiftRight(checked((end - start) * remainder), shift));
    }

    private readonly CodecContext context;

    /// <summary>
    /// Replaced on every LoadPlanes call, then changed in place by AddGrain; Decode returns this
    /// same array.
    /// </summary>
    private int[,] lumaPlane;

    private int[,] cbPlane;

    private int[,] crPlane;

    /// <summary>
    /// Supplied through SetCurve and filled by BuildScalingCurves; this class never allocates it.
    /// </summary>
    private int[,] curve;

    /// <summary>
    /// Upper clamp for grain values, set by InitializeGrainRange.
    /// </summary>
    private int maxValue;

    private int minValue;

    private int grainCenter;

    /// <summary>
    /// Shared register state for NextRandom. It is reseeded by InitializeGrainRange, before each
    /// chroma template, and at each stripe in AddGrain.
    /// </summary>
    private int randomRegister;

    private int[,] crGrain;

    private int[,] cbGrain;

    private int[,] lumaGrain;

    private int scalingShift;
}

/// <summary>
/// Writes each RGB pixel as one little-endian 16-bit gray sample. WriteRgbPixel uses the 2 from
/// GetBitsPerSample as the byte stride, so pixel index 3 starts at byte 6.
/// </summary>
internal sealed class GrayscalePixelWriter : RowEncoderBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    protected override int GetBitsPerSample()
    {
        return 2;
    }

    protected override void WriteRgbPixel(int index, byte red, byte green, byte blue, byte[] buffer)
    {
        int offset = index * this.GetBitsPerSample();
        // Uses BT.601 luma weights and multiplies by 257, so 0..255 spans 0..65535. White gives
        // 65535, and pure red 255 gives 19595 after adding 0.5 and truncating.
        ushort gray = (ushort)((red * 0.299 + green * 0.587 + blue * 0.114) * 257.0 + 0.5);
        // The low byte is written first.
        buffer[offset] = (byte)gray;
        buffer[offset + 1] = (byte)(gray >> 8);
    }
}

/// <summary>
/// Describes the background-clip CSS property. Its name comes from StringDecoder, empty values are
/// accepted, and CreateRoot returns bvwc, the value registered under the first of the three lookup
/// keys.
/// </summary>
internal sealed class BackgroundClipProperty : NamedValueReader
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312674658);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.BackgroundClip;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvwc;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return BackgroundClipProperty.lookup;
    }

    /// <summary>
    /// Runs once, before the class is first used, and fills the shared registry with three keys,
    /// each paired with one of bvwc, bvwd and bvwe. Every instance returns this same registry from
    /// GetLookup.
    /// </summary>
    static BackgroundClipProperty()
    {
        BackgroundClipProperty.lookup = new Registry<ValueBase>();
        BackgroundClipProperty.lookup.ceqf(StringDecoder.DecodeString(312695575), ValueCatalog.StandardProperties.bvwc);
        BackgroundClipProperty.lookup.ceqf(StringDecoder.DecodeString(312695588), ValueCatalog.StandardProperties.bvwd);
        BackgroundClipProperty.lookup.ceqf(StringDecoder.DecodeString(312695602), ValueCatalog.StandardProperties.bvwe);
    }

    private static Registry<ValueBase> lookup;
}

/// <summary>
/// Reads, in this order, a type field that is bits wide, a 16-bit count, then that many entries
/// each bits wide. The count is therefore at most 65535.
/// </summary>
internal sealed class ValueTable : Box
{
    public ValueTable(BitStreamReader reader, int bits) : base(reader)
    {
        this.ImageType = (uint)reader.ReadBits(bits);
        this.EntryCount = (uint)reader.ReadBits(16);
        this.Entries = new uint[(int)this.EntryCount];
        for (int i = 0; i < (long)((ulong)this.EntryCount); i++)
        {
            this.Entries[i] = (uint)reader.ReadBits(bits);
        }
    }

    /// <summary>
    /// Every entry is followed by the same separator, including the last. The box type, type field
    /// and entry list are joined with two more strings from StringDecoder.
    /// </summary>
    public string Describe3()
    {
        string text = string.Empty;
        foreach (uint entry in this.Entries)
        {
            text = text + entry.ToString() + StringDecoder.DecodeString(312691584);
        }
        return $"{this.BoxType}{StringDecoder.DecodeString(312672045)}{this.ImageType}{StringDecoder.DecodeString(312672055)}{text}";
    }

    public uint ImageType;

    public uint EntryCount;

    public uint[] Entries;
}

/// <summary>
/// Fills a stored region with the painter's brush and measures its bounds. Each call converts the
/// region to a GDI+ Region and disposes it afterwards.
/// </summary>
internal sealed class RegionShape : BrushPainter
{
    public SelneNo.Region GetRegion()
    {
        return this.region;
    }

    public void SetRegion(SelneNo.Region value)
    {
        this.region = value;
    }

    /// <summary>
    /// Equal only to an object of the exact same runtime type whose base state and region both
    /// compare equal. GetHashCode mixes the same two parts, so equal shapes hash alike.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        return obj.GetType() == base.GetType() && this.EqualsCore((RegionShape)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ ((this.region != null) ? this.region.GetHashCode() : 0);
    }

    /// <summary>
    /// GDI+ gives the bounds in the graphics' coordinates, and they are converted to a device
    /// rectangle using the painter's PageUnit.
    /// </summary>
    public override SelneNo.Rectangle MeasureBounds(Graphics graphics)
    {
        RectangleF bounds;
        using (Region gdiRegion = SelneNo.Extensions.RegionExtensions.ToGdiRegion(this.region))
        {
            bounds = gdiRegion.GetBounds(graphics);
        }
        return RenderSurfaceBase.ToDeviceRectangle(graphics, base.PageUnit, new SelneNo.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
    }

    protected override void DrawTo(SelneNo.RasterImage image, Bitmap bitmap, Graphics graphics, Brush brush)
    {
        using (Region gdiRegion = SelneNo.Extensions.RegionExtensions.ToGdiRegion(this.region))
        {
            graphics.FillRegion(brush, gdiRegion);
        }
    }

    private bool EqualsCore(RegionShape other)
    {
        return base.Equals(other) && object.Equals(this.region, other.region);
    }

    private SelneNo.Region region;
}

/// <summary>
/// Sets the inherited parts list to three fixed strings from StringDecoder; each instance gets its
/// own new list.
/// </summary>
internal sealed class DefaultLabels : PartsMatcher
{
    public DefaultLabels()
    {
        this.parts = new List<string>(new string[]
        {
            StringDecoder.DecodeString(312647724),
            StringDecoder.DecodeString(312647733),
            StringDecoder.DecodeString(312648671)
        });
    }
}
