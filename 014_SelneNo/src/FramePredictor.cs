/*
 * Computes predicted sample values for blocks and writes them into the plane grid returned by the
 * decoder context's GetBitStream(). PredictBlock builds an above row and a left column of
 * neighbouring samples, then dispatches to filter, directional, smooth, DC or Paeth prediction.
 * CopyPaletteBlock and ApplyDcCorrection also write or adjust samples in those planes.
 * ReconstructBlock forms one or two motion-compensated predictions, either by two-pass 8-tap
 * filtering with optional reference scaling or by an affine warp in 8x8 pieces. It merges them by
 * averaging, by distance weights or by a per-sample mask, and can finish with overlapped blending
 * from neighbouring blocks. The edge buffers, shifts, _postRoundBits, blend mask and local warp
 * model are instance state shared across calls, and luma calls build state that later chroma calls
 * reuse.
 */
using System;

internal sealed class FramePredictor
{
    /// <summary>
    /// Warp interpolation taps, indexed by a rounded phase biased by 64 and by tap position 0..7.
    /// PredictWarpBlock uses the same table for both its horizontal and its vertical pass.
    /// </summary>
    private static readonly int[, ] WarpedFilter;
    private readonly CodecContext _decoderContext;
    /// <summary>
    /// Rows of 5-tap smoothing kernels for FilterEdge, chosen by strength minus one, so strengths
    /// 1..3 use rows 0..2.
    /// </summary>
    private readonly int[, ] _edgeFilterKernels;
    /// <summary>
    /// Subsample interpolation taps indexed by filter kind, by a phase of 0..15 taken from bits
    /// 6..9 of a 1/1024-sample position, and by tap 0..7.
    /// </summary>
    private readonly int[, , ] _subpelFilters;
    /// <summary>
    /// Reciprocal table read by ResolveDivisor with the 8 fractional bits that follow the divisor's
    /// leading one.
    /// </summary>
    private readonly int[] _divLut;
    /// <summary>
    /// Overlapped-blend weights out of 64 for strips 2, 4, 8, 16 and 32 samples long; GetObmcMask
    /// picks one and BlendOverlapped gives weight m to the existing sample.
    /// </summary>
    private readonly int[] _obmcMask2;
    private readonly int[] _obmcMask4;
    private readonly int[] _obmcMask8;
    private readonly int[] _obmcMask16;
    private readonly int[] _obmcMask32;
    /// <summary>
    /// Indexed by GetBlockShape's result, a wedge index, and 0..2 for direction, X offset and Y
    /// offset.
    /// </summary>
    private readonly int[, , ] _wedgeCodebook;
    /// <summary>
    /// Inter-intra weights indexed by distance from the edge, scaled so the longer block side spans
    /// 128 entries.
    /// </summary>
    private readonly int[] _interIntraWeights;
    /// <summary>
    /// ComputeDistanceWeights compares the two reference distances against rows 0..2 of
    /// _distanceWeights and reads the chosen weight pair from the matching row of _distanceLookup;
    /// row 3 is used when either distance is zero.
    /// </summary>
    private readonly int[, ] _distanceWeights;
    private readonly int[, ] _distanceLookup;
    /// <summary>
    /// Neighbour edges rebuilt by every PredictBlock call and read by all the intra predictors.
    /// They accept negative indices: -1 holds the shared top-left corner and UpsampleEdge also
    /// writes -2.
    /// </summary>
    private OffsetBuffer<int> _leftCol;
    private OffsetBuffer<int> _aboveRow;
    /// <summary>
    /// Precision bits still present in inter predictions after both filter passes; set by
    /// SetupTransformShifts and removed when predictions are written or blended.
    /// </summary>
    private int _postRoundBits;
    /// <summary>
    /// Local warp model from ComputeLocalWarp: entries 0..1 are the translation and 2..5 the 2x2
    /// matrix in 1/65536 units. The flag is false when the solve fails or SetupShear rejects the
    /// model.
    /// </summary>
    private bool _localWarpValid;
    private int[] _localWarpParams;
    /// <summary>
    /// Per-sample weights 0..64 used by BlendMasked, sized to the block of the plane that built the
    /// mask.
    /// </summary>
    private int[, ] _blendMask;
    /// <summary>
    /// Weights for the distance-weighted compound average, set by ComputeDistanceWeights.
    /// </summary>
    private int _secondWeight;
    private int _firstWeight;
    /// <summary>
    /// Rounding shifts applied after the vertical (primary) and horizontal (secondary) filter
    /// passes.
    /// </summary>
    private int _primaryShift;
    private int _secondaryShift;
    /// <summary>
    /// Exposed through GetShapeCosts. _modeCosts is read by BuildWedgeMask as per-sample wedge
    /// weights, indexed by block size, two wedge fields and the sample position.
    /// </summary>
    private readonly int[, , ] _shapeCosts;
    private readonly int[, , , , ] _modeCosts;

    public int GetPrimaryShift()
    {
        return _primaryShift;
    }

    public void SetPrimaryShift(int value)
    {
        _primaryShift = value;
    }

    public int GetSecondaryShift()
    {
        return _secondaryShift;
    }

    public void SetSecondaryShift(int value)
    {
        _secondaryShift = value;
    }

    public int[, , ] GetShapeCosts()
    {
        return _shapeCosts;
    }

    /// <summary>
    /// Source of the wedge masks read by BuildWedgeMask.
    /// </summary>
    public int[, , , , ] GetModeCosts()
    {
        return _modeCosts;
    }

    public void PredictBlock(
        int plane,
        int x,
        int y,
        int haveLeft,
        int haveAbove,
        bool haveAboveRight,
        bool haveBelowLeft,
        int mode,
        int log2Width,
        int log2Height,
        EncodedBlock block,
        BlockContext context,
        FrameHeader header)
    {
        // Block sizes are powers of two. maxX and maxY are the last valid column and row of the
        // plane: header.akng and header.aknh times four, shifted down by the subsampling amounts
        // aebg and aebh for chroma.
        int width = 1 << log2Width;
        int height = 1 << log2Height;
        int maxX = header.akng * 4 - 1;
        int maxY = header.aknh * 4 - 1;
        if (plane > 0) {
            maxX = (header.akng * 4 >> block.buea.aebg) - 1;
            maxY = (header.aknh * 4 >> block.buea.aebh) - 1;
        }
        // Each edge holds width+height entries so directional prediction can read past the block
        // side into the area along the other dimension.
        _aboveRow = new OffsetBuffer<int>(width + height, 3, false);
        for (int i = 0; i < width + height; i++) {
            // Without an above row, every entry repeats the sample left of the block. With neither
            // neighbour, the above row is filled one below mid-range (127 at 8 bits), the left
            // column one above (129), and the corner exactly mid (128).
            if (haveAbove == 0 && haveLeft == 1) {
                _aboveRow[i] = _decoderContext.GetBitStream()[plane, y, x - 1];
            } else if (haveAbove == 0 && haveLeft == 0) {
                _aboveRow[i] = (1 << (block.buea.aebl() - 1)) - 1;
            } else {
                // Above samples are read to the block's right end, or to twice its width when the
                // above-right area is available, clamped to maxX; later entries repeat the last
                // readable sample. For example, width 8 at x 16 without above-right gives a limit
                // of 23, so entries 8..15 all copy column 23.
                int aboveLimit = Math.Min(maxX, x + (haveAboveRight ? 2 * width : width) - 1);
                _aboveRow[i] = _decoderContext.GetBitStream()[plane, y - 1, Math.Min(aboveLimit, x + i)];
            }
        }
        _leftCol = new OffsetBuffer<int>(width + height, 3, false);
        for (int i = 0; i < width + height; i++) {
            // The left column mirrors the above-row rules: with only an above row it repeats the
            // sample just above the block.
            if (haveLeft == 0 && haveAbove == 1) {
                _leftCol[i] = _decoderContext.GetBitStream()[plane, y - 1, x];
            } else if (haveLeft == 0 && haveAbove == 0) {
                _leftCol[i] = (1 << (block.buea.aebl() - 1)) + 1;
            } else {
                // The left column extends downward to twice the height only when the below-left
                // area is available, clamped to maxY.
                int leftLimit = Math.Min(maxY, y + (haveBelowLeft ? 2 * height : height) - 1);
                _leftCol[i] = _decoderContext.GetBitStream()[plane, Math.Min(leftLimit, y + i), x - 1];
            }
        }
        // The corner prefers the diagonal neighbour, then the nearest available edge sample, then
        // mid-range. The left column shares it at index -1 so both edges see the same corner.
        if (haveAbove == 1 && haveLeft == 1) {
            _aboveRow[-1] = _decoderContext.GetBitStream()[plane, y - 1, x - 1];
        } else if (haveAbove == 1) {
            _aboveRow[-1] = _decoderContext.GetBitStream()[plane, y - 1, x];
        } else if (haveLeft == 1) {
            _aboveRow[-1] = _decoderContext.GetBitStream()[plane, y, x - 1];
        } else {
            _aboveRow[-1] = 1 << (block.buea.aebl() - 1);
        }
        _leftCol[-1] = _aboveRow[-1];
        int[, ] pred;
        // Filter intra takes precedence for luma whenever its flag is set. Any mode not matched by
        // the earlier tests falls through to Paeth.
        if (plane == 0 && context.colorSpace.bnzm.akkz) {
            pred = PredictFilterIntra(width, height, context, block);
        } else if (header.akuq(mode) > 0) {
            pred = PredictDirectional(plane, x, y, haveLeft, haveAbove, mode, width, height, maxX, maxY, context, block, header);
        } else if (mode == 9 || mode == 10 || mode == 11) {
            pred = PredictSmooth(mode, log2Width, log2Height, width, height);
        } else if (mode == 0) {
            pred = PredictDc(haveLeft, haveAbove, log2Width, log2Height, width, height, block);
        } else {
            pred = PredictPaeth(width, height);
        }
        // The prediction goes straight into the plane so blocks predicted later can read it as
        // their edge.
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                _decoderContext.GetBitStream()[plane, y + i, x + j] = pred[i, j];
            }
        }
    }

    public void ReconstructBlock(
        int plane,
        int x,
        int y,
        int width,
        int height,
        int row,
        int col,
        FrameHeader header,
        DecoderState4 state,
        BlockContext context,
        EncodedBlock block)
    {
        // The block is compound when the second reference entry at its position is positive.
        bool isCompound = header.aksn()[row, col, 1] > 0;
        SetupTransformShifts(isCompound ? 1 : 0, block);
        // The local warp is estimated only on the luma call. Chroma calls reuse _localWarpParams
        // and _localWarpValid as luma left them, and SetupShear's range test can narrow the
        // validity further.
        if (plane == 0) {
            if (context.colorSpace.bnzu.bdnf == FilterMode.LocalWarp) {
                ComputeLocalWarp(context);
            }
        }
        bool warpValid = false;
        int alpha = 0;
        int beta = 0;
        int gamma = 0;
        int delta = 0;
        if (plane == 0) {
            if (context.colorSpace.bnzu.bdnf == FilterMode.LocalWarp && _localWarpValid) {
                SetupShear(_localWarpParams, out warpValid, out alpha, out beta, out gamma, out delta);
                _localWarpValid = warpValid;
            }
        }
        int refList = 0;
        // Both buffers are allocated up front. PredictFromReference either fills preds[refList] in
        // place for a warp or replaces it with a fresh array.
        int[][, ] preds = { new int[height, width], new int[height, width] };
        PredictFromReference(plane, x, y, width, height, row, col, preds, ref warpValid, ref alpha, ref beta, ref gamma, ref delta, header, state, context, block, refList);
        if (isCompound) {
            refList = 1;
            PredictFromReference(plane, x, y, width, height, row, col, preds, ref warpValid, ref alpha, ref beta, ref gamma, ref delta, header, state, context, block, refList);
        }
        // Wedge and difference masks are built only on the luma call and stay in _blendMask for
        // chroma, because the last else-if clears the mask only for other kinds. BlendMasked then
        // averages that luma-sized mask down for subsampled planes. Inter-intra masks are rebuilt
        // at each plane's own size.
        if (context.colorSpace.bnzq.csge == InterpFilter.Wedge && plane == 0) {
            BuildWedgeMask(width, height, context);
        } else if (context.colorSpace.bnzq.csge == InterpFilter.InterIntra) {
            BuildInterIntraMask(width, height, context);
        } else if (context.colorSpace.bnzq.csge == InterpFilter.Difference && plane == 0) {
            BuildDifferenceMask(preds, width, height, block, context);
        } else if (context.colorSpace.bnzq.csge != InterpFilter.Wedge && context.colorSpace.bnzq.csge != InterpFilter.Difference) {
            _blendMask = null;
        }
        // The distance weights must be in place before the Distance branch below reads them.
        if (context.colorSpace.bnzq.csge == InterpFilter.Distance) {
            ComputeDistanceWeights(row, col, header);
        }
        // A single prediction is clamped without a shift because _postRoundBits is zero when not
        // compound: the shifts are 11 and 3, or 9 and 5 at depth 12, and both pairs sum to 14.
        if (!isCompound && !context.isFlipped) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    _decoderContext.GetBitStream()[plane, y + i, x + j] = BitMath.ClampToBitDepth(preds[0][i, j], block.buea.aebl());
                }
            }
        } else if (context.colorSpace.bnzq.csge == InterpFilter.Average) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    _decoderContext.GetBitStream()[plane, y + i, x + j] = BitMath.ClampToBitDepth(
                        BitMath.RoundedShiftRight(preds[0][i, j] + preds[1][i, j], 1 + _postRoundBits),
                        block.buea.aebl());
                }
            }
        } else if (context.colorSpace.bnzq.csge == InterpFilter.Distance) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    _decoderContext.GetBitStream()[plane, y + i, x + j] = BitMath.ClampToBitDepth(
                        BitMath.RoundedShiftRight(_firstWeight * preds[0][i, j] + _secondWeight * preds[1][i, j], 4 + _postRoundBits),
                        block.buea.aebl());
                }
            }
        } else {
            BlendMasked(preds, plane, x, y, width, height, block, context);
        }
        // Overlapped prediction runs after the block's own samples are written, because it blends
        // neighbour-based predictions into those samples.
        if (context.colorSpace.bnzu.bdnf == FilterMode.Overlapped) {
            ApplyOverlappedPrediction(plane, width, height, block, context, header, state);
        }
    }

    /// <summary>
    /// Worked values: at 8 or 10 bits a single prediction gives secondary 3, primary 11 and
    /// post-round 0, while compound gives 3, 7 and 4. At 12 bits a single prediction gives 5, 9 and
    /// 0, and compound gives 5, 7 and 2.
    /// </summary>
    public void SetupTransformShifts(int isCompound, EncodedBlock block)
    {
        SetSecondaryShift(3);
        SetPrimaryShift(isCompound == 1 ? 7 : 11);
        if (block.buea.aebl() == 12) {
            SetSecondaryShift(GetSecondaryShift() + 2);
        }
        if (block.buea.aebl() == 12 && isCompound == 0) {
            SetPrimaryShift(GetPrimaryShift() - 2);
        }
        _postRoundBits = 14 - (GetSecondaryShift() + GetPrimaryShift());
    }

    /// <summary>
    /// Writes palette colours over a transform-size area whose width and height come from two byte
    /// tables indexed by txSize. Both chroma planes read the index map bjad, each with its own
    /// colour array. The index map is addressed with blockX and blockY scaled by four plus the
    /// offset inside the area.
    /// </summary>
    public void CopyPaletteBlock(int plane, int x, int y, int blockX, int blockY, int txSize, BlockContext context)
    {
        int width = LookupTables.GetByteTable18()[txSize];
        int height = LookupTables.GetByteTable19()[txSize];
        short[] colors;
        short[, ] indices;
        if (plane == 0) {
            colors = context.colorSpace.bnzp.clhx;
            indices = context.palette.bjac;
        } else if (plane == 1) {
            colors = context.colorSpace.bnzp.clhv;
            indices = context.palette.bjad;
        } else {
            colors = context.colorSpace.bnzp.clhw;
            indices = context.palette.bjad;
        }
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                _decoderContext.GetBitStream()[plane, y + i, x + j] = colors[indices[blockY * 4 + i, blockX * 4 + j]];
            }
        }
    }

    /// <summary>
    /// Adds to each existing sample a scaled difference between the co-located luma value and the
    /// luma average over the area. alpha comes from ccik for plane 1 and from ccil otherwise, and
    /// is applied with a signed rounded shift of 6 before clamping.
    /// </summary>
    public void ApplyDcCorrection(int plane, int x, int y, int txSize, EncodedBlock block, FrameHeader header, BlockContext context)
    {
        int width = LookupTables.GetByteTable18()[txSize];
        int height = LookupTables.GetByteTable19()[txSize];
        int subX = block.buea.aebg;
        int subY = block.buea.aebh;
        int alpha = (int)(plane == 1 ? context.colorSpace.boay().ccik : context.colorSpace.boay().ccil);
        int[, ] luma = new int[height, width];
        int sum = 0;
        for (int i = 0; i < height; i++) {
            // Luma coordinates are clamped so the subsampled footprint stays inside header.akne
            // rows and header.aknf columns.
            int lumaY = (y + i) << subY;
            lumaY = (int)Math.Min((long)lumaY, (long)header.akne - (1 << subY));
            for (int j = 0; j < width; j++) {
                int lumaX = (x + j) << subX;
                lumaX = (int)Math.Min((long)lumaX, (long)header.aknf - (1 << subX));
                int total = 0;
                for (int dy = 0; dy <= subY; dy++) {
                    for (int dx = 0; dx <= subX; dx++) {
                        total += _decoderContext.GetBitStream()[0, lumaY + dy, lumaX + dx];
                    }
                }
                // Summing (subY+1)*(subX+1) luma samples and shifting left by 3-subX-subY always
                // yields eight times their mean. With both directions subsampled, four samples are
                // shifted by 1; with none, one sample is shifted by 3.
                int value = total << (3 - subX - subY);
                luma[i, j] = value;
                sum += value;
            }
        }
        // The average divides the sum by a power of two whose exponent is the sum of two per-size
        // table entries.
        int average = BitMath.RoundedShiftRight(sum, LookupTables.GetByteTable20()[txSize] + LookupTables.GetByteTable21()[txSize]);
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                int dc = _decoderContext.GetBitStream()[plane, y + i, x + j];
                // Example: alpha 16 and a luma difference of 40 give 640 >> 6 = 10 added to the
                // sample before clamping to the bit depth aebl().
                int scaled = BitMath.SignedRoundedShiftRight(alpha * (luma[i, j] - average), 6);
                _decoderContext.GetBitStream()[plane, y + i, x + j] = BitMath.ClampToBitDepth(dc + scaled, block.buea.aebl());
            }
        }
    }

    /// <summary>
    /// For each sample, picks whichever of left, above and corner is closest to above+left-corner;
    /// ties go to left, then above. Example: left 100, above 120 and corner 110 give a base of 110
    /// and distances 10, 10 and 0, so the corner wins.
    /// </summary>
    private int[, ] PredictPaeth(int width, int height)
    {
        int[, ] pred = new int[height, width];
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                int baseValue = _aboveRow[j] + _leftCol[i] - _aboveRow[-1];
                int pLeft = Math.Abs(baseValue - _leftCol[i]);
                int pTop = Math.Abs(baseValue - _aboveRow[j]);
                int pTopLeft = Math.Abs(baseValue - _aboveRow[-1]);
                if (pLeft <= pTop && pLeft <= pTopLeft) {
                    pred[i, j] = _leftCol[i];
                } else if (pTop <= pTopLeft) {
                    pred[i, j] = _aboveRow[j];
                } else {
                    pred[i, j] = _aboveRow[-1];
                }
            }
        }
        return pred;
    }

    /// <summary>
    /// Predicts 4x2 cells in row-major order, each from seven neighbours taken from the edge
    /// buffers on the first cell row or column and otherwise from cells already predicted, so the
    /// order of cells must stay as it is. Each output is a 7-tap sum with signed table weights
    /// chosen by mode akky and the sample's place in the cell, rounded by 4 bits and clamped.
    /// </summary>
    private int[, ] PredictFilterIntra(int width, int height, BlockContext context, EncodedBlock block)
    {
        int width4 = width >> 2;
        int height2 = height >> 1;
        int[, ] pred = new int[height, width];
        for (int i2 = 0; i2 < height2; i2++) {
            for (int j4 = 0; j4 < width4; j4++) {
                int[] p = new int[7];
                for (int k = 0; k < 7; k++) {
                    // p[0] is the sample above-left of the cell, p[1..4] are the four above it,
                    // and p[5..6] are the two to its left.
                    if (k < 5) {
                        if (i2 == 0) {
                            p[k] = _aboveRow[(j4 << 2) + k - 1];
                        } else if (j4 == 0 && k == 0) {
                            p[k] = _leftCol[(i2 << 1) - 1];
                        } else {
                            p[k] = pred[(i2 << 1) - 1, (j4 << 2) + k - 1];
                        }
                    } else if (j4 == 0) {
                        p[k] = _leftCol[(i2 << 1) + k - 5];
                    } else {
                        p[k] = pred[(i2 << 1) + k - 5, (j4 << 2) - 1];
                    }
                }
                for (int i = 0; i < 2; i++) {
                    for (int j = 0; j < 4; j++) {
                        int sum = 0;
                        for (int k = 0; k < 7; k++) {
                            sum += LookupTables.GetSbyteCube01()[(int)context.colorSpace.bnzm.akky, (i << 2) + j, k] * p[k];
                        }
                        pred[(i2 << 1) + i, (j4 << 2) + j] = BitMath.ClampToBitDepth(BitMath.SignedRoundedShiftRight(sum, 4), block.buea.aebl());
                    }
                }
            }
        }
        return pred;
    }

    private int[, ] PredictDirectional(
        int plane,
        int x,
        int y,
        int haveLeft,
        int haveAbove,
        int mode,
        int width,
        int height,
        int maxX,
        int maxY,
        BlockContext context,
        EncodedBlock block,
        FrameHeader header)
    {
        int[, ] pred = new int[height, width];
        int angleDelta;
        if (plane == 0) {
            angleDelta = context.colorSpace.bnzk.cliz;
        } else {
            angleDelta = context.colorSpace.bnzk.cliy;
        }
        // The prediction angle in degrees is the mode's base angle plus three degrees per step of
        // the signed angle delta.
        int pAngle = LookupTables.GetByteTable15()[mode] + angleDelta * 3;
        int upsampleAbove = 0;
        int upsampleLeft = 0;
        // Edge smoothing and upsampling apply only when block.hasHeader is set. Exact vertical
        // (90) and horizontal (180) angles skip the smoothing.
        if (block.hasHeader) {
            int filterType = 0;
            if (pAngle != 90 && pAngle != 180) {
                // For angles strictly between 90 and 180 on blocks with width+height of at least
                // 24, the shared corner is replaced first by a 5-6-5 smoothed value.
                if (pAngle > 90 && pAngle < 180 && width + height >= 24) {
                    int corner = FilterCorner();
                    _leftCol[-1] = corner;
                    _aboveRow[-1] = corner;
                }
                filterType = GetFilterType(plane, block, context, header);
                if (haveAbove == 1) {
                    int strength = GetEdgeFilterStrength(width, height, filterType, pAngle - 90);
                    // numPx counts the corner, the samples inside the plane along the block, and
                    // the extra height samples needed when the angle leans above-right. Example:
                    // 10 columns left before maxX, width 16, height 8 and angle 45 give 10+8+1 =
                    // 19.
                    int numPx = Math.Min(width, maxX - x + 1) + (pAngle < 90 ? height : 0) + 1;
                    FilterEdge(numPx, strength, 0);
                }
                if (haveLeft == 1) {
                    int strength = GetEdgeFilterStrength(width, height, filterType, pAngle - 180);
                    int numPx = Math.Min(height, maxY - y + 1) + (pAngle > 180 ? width : 0) + 1;
                    FilterEdge(numPx, strength, 1);
                }
            }
            // The upsampling test runs even when filtering was skipped; filterType then stays 0.
            upsampleAbove = UseEdgeUpsample(width, height, filterType, pAngle - 90) ? 1 : 0;
            int numAbove = width + (pAngle < 90 ? height : 0);
            if (upsampleAbove == 1) {
                UpsampleEdge(numAbove, 0, block);
            }
            upsampleLeft = UseEdgeUpsample(width, height, filterType, pAngle - 180) ? 1 : 0;
            int numLeft = height + (pAngle > 180 ? width : 0);
            if (upsampleLeft == 1) {
                UpsampleEdge(numLeft, 1, block);
            }
        }
        // dx and dy are steps in 1/64-sample units from a table indexed by the angle's distance
        // from the nearest axis. Each is null where its zone never uses it.
        int? dx;
        if (pAngle < 90) {
            dx = LookupTables.GetShortTable01()[pAngle];
        } else if (pAngle > 90 && pAngle < 180) {
            dx = LookupTables.GetShortTable01()[180 - pAngle];
        } else {
            dx = null;
        }
        int? dy;
        if (pAngle > 90 && pAngle < 180) {
            dy = LookupTables.GetShortTable01()[pAngle - 90];
        } else if (pAngle > 180) {
            dy = LookupTables.GetShortTable01()[270 - pAngle];
        } else {
            dy = null;
        }
        // Angles below 90 project only onto the above row: row i moves (i+1)*dx sixty-fourths, and
        // a 5-bit fraction interpolates between two entries. For example, dx 64 without upsampling
        // gives base j+1 and fraction 0 on row 0, a plain diagonal copy. With upsampling,
        // positions count twice as many entries.
        if (pAngle < 90) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    int idx = (i + 1) * dx.Value;
                    int idxBase = (idx >> (6 - upsampleAbove)) + (j << upsampleAbove);
                    int shift = ((idx << upsampleAbove) >> 1) & 31;
                    int maxBaseX = (width + height - 1) << upsampleAbove;
                    // Positions past the last prepared above entry repeat that entry.
                    if (idxBase < maxBaseX) {
                        pred[i, j] = BitMath.RoundedShiftRight(_aboveRow[idxBase] * (32 - shift) + _aboveRow[idxBase + 1] * shift, 5);
                    } else {
                        pred[i, j] = _aboveRow[maxBaseX];
                    }
                }
            }
        } else if (pAngle > 90 && pAngle < 180) {
            // Between 90 and 180, each sample projects up and to the left. Positions that land
            // left of the corner (below -1, or -2 when upsampled) are taken from the left column
            // using dy instead.
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    int idx = (j << 6) - (i + 1) * dx.Value;
                    int idxBase = idx >> (6 - upsampleAbove);
                    if (idxBase >= -(1 << upsampleAbove)) {
                        int shift = ((idx << upsampleAbove) >> 1) & 31;
                        pred[i, j] = BitMath.RoundedShiftRight(_aboveRow[idxBase] * (32 - shift) + _aboveRow[idxBase + 1] * shift, 5);
                    } else {
                        idx = (i << 6) - (j + 1) * dy.Value;
                        idxBase = idx >> (6 - upsampleLeft);
                        int shift = ((idx << upsampleLeft) >> 1) & 31;
                        pred[i, j] = BitMath.RoundedShiftRight(_leftCol[idxBase] * (32 - shift) + _leftCol[idxBase + 1] * shift, 5);
                    }
                }
            }
        } else if (pAngle > 180) {
            // Above 180, only the left column is used, with the roles of rows and columns swapped.
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    int idx = (j + 1) * dy.Value;
                    int idxBase = (idx >> (6 - upsampleLeft)) + (i << upsampleLeft);
                    int shift = ((idx << upsampleLeft) >> 1) & 31;
                    pred[i, j] = BitMath.RoundedShiftRight(_leftCol[idxBase] * (32 - shift) + _leftCol[idxBase + 1] * shift, 5);
                }
            }
        } else if (pAngle == 90) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = _aboveRow[j];
                }
            }
        } else if (pAngle == 180) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = _leftCol[i];
                }
            }
        }
        return pred;
    }

    /// <summary>
    /// With both edges, the sum of width+height samples plus half is divided exactly, because
    /// rectangular sizes give non-powers of two: 8x4 divides by 12. A single edge uses a rounded
    /// shift by its log2 size. With neither edge, every sample is mid-range 1 &lt;&lt; (depth-1).
    /// </summary>
    private int[, ] PredictDc(int haveLeft, int haveAbove, int log2Width, int log2Height, int width, int height, EncodedBlock block)
    {
        int[, ] pred = new int[height, width];
        int sum = 0;
        if (haveLeft == 1 && haveAbove == 1) {
            for (int i = 0; i < height; i++) {
                sum += _leftCol[i];
            }
            for (int j = 0; j < width; j++) {
                sum += _aboveRow[j];
            }
            sum += (width + height) >> 1;
            int average = sum / (width + height);
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = average;
                }
            }
        } else if (haveLeft == 1 && haveAbove == 0) {
            for (int i = 0; i < height; i++) {
                sum += _leftCol[i];
            }
            int average = BitMath.ClampToBitDepth((sum + (height >> 1)) >> log2Height, block.buea.aebl());
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = average;
                }
            }
        } else if (haveLeft == 0 && haveAbove == 1) {
            for (int j = 0; j < width; j++) {
                sum += _aboveRow[j];
            }
            int average = BitMath.ClampToBitDepth((sum + (width >> 1)) >> log2Width, block.buea.aebl());
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = average;
                }
            }
        } else {
            int mid = 1 << (block.buea.aebl() - 1);
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    pred[i, j] = mid;
                }
            }
        }
        return pred;
    }

    /// <summary>
    /// Weight tables exist for log2 sizes 2..6; any other size throws, with a message built by
    /// StringDecoder from the given id.
    /// </summary>
    private static byte[] GetSmoothWeights(int log2Size, int messageId)
    {
        switch (log2Size) {
            case 2:
                return LookupTables.GetByteTable10();
            case 3:
                return LookupTables.GetByteTable11();
            case 4:
                return LookupTables.GetByteTable12();
            case 5:
                return LookupTables.GetByteTable13();
            case 6:
                return LookupTables.GetByteTable14();
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(messageId));
        }
    }

    /// <summary>
    /// Each sample blends an edge sample with the opposite far corner, each pair out of 256. Mode
    /// 10 pairs the above sample with the bottom-left sample, and mode 11 pairs the left sample
    /// with the top-right sample, so both shift by 8. Mode 9 adds both pairs, for a total weight of
    /// 512 and a shift of 9.
    /// </summary>
    private int[, ] PredictSmooth(int mode, int log2Width, int log2Height, int width, int height)
    {
        int[, ] pred = new int[height, width];
        if (mode == 9) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    byte[] weightsX = GetSmoothWeights(log2Width, 312608064);
                    byte[] weightsY = GetSmoothWeights(log2Height, 312608087);
                    int sum = weightsY[i] * _aboveRow[j] + (256 - weightsY[i]) * _leftCol[height - 1]
                        + weightsX[j] * _leftCol[i] + (256 - weightsX[j]) * _aboveRow[width - 1];
                    pred[i, j] = BitMath.RoundedShiftRight(sum, 9);
                }
            }
        } else if (mode == 10) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    byte[] weightsY = GetSmoothWeights(log2Height, 312608106);
                    int sum = weightsY[i] * _aboveRow[j] + (256 - weightsY[i]) * _leftCol[height - 1];
                    pred[i, j] = BitMath.RoundedShiftRight(sum, 8);
                }
            }
        } else if (mode == 11) {
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    byte[] weightsX = GetSmoothWeights(log2Width, 312608097);
                    int sum = weightsX[j] * _leftCol[i] + (256 - weightsX[j]) * _aboveRow[width - 1];
                    pred[i, j] = BitMath.RoundedShiftRight(sum, 8);
                }
            }
        }
        return pred;
    }

    /// <summary>
    /// The weights 5, 6 and 5 sum to 16, so the shift by 4 gives a weighted mean of the left,
    /// corner and above samples.
    /// </summary>
    private int FilterCorner()
    {
        return BitMath.RoundedShiftRight(_leftCol[0] * 5 + _aboveRow[-1] * 6 + _aboveRow[0] * 5, 4);
    }

    /// <summary>
    /// Returns 1 when the above or left neighbour used mode 9, 10 or 11, and 0 otherwise.
    /// Availability comes from context.stride and context.width for luma and from bitsPerPixel and
    /// height for chroma. The neighbour position comes from blueMask (row) and greenMask (column).
    /// </summary>
    private int GetFilterType(int plane, EncodedBlock block, BlockContext context, FrameHeader header)
    {
        bool aboveSmooth = false;
        bool leftSmooth = false;
        if ((plane == 0 ? context.stride : context.bitsPerPixel) > 0u) {
            int row = (int)(context.blueMask - 1u);
            int col = (int)context.greenMask;
            if (plane > 0) {
                // For subsampled chroma, the position is nudged within its pair: an even column
                // moves right for the above neighbour, and an odd row moves up. The left neighbour
                // uses the opposite parities.
                if (block.buea.aebg > 0 && (context.greenMask & 1u) == 0u) {
                    col++;
                }
                if (block.buea.aebh > 0 && (context.blueMask & 1u) > 0u) {
                    row--;
                }
            }
            aboveSmooth = IsSmoothMode(row, col, plane, header);
        }
        if ((plane == 0 ? context.width : context.height) > 0u) {
            int row = (int)context.blueMask;
            int col = (int)(context.greenMask - 1u);
            if (plane > 0) {
                if (block.buea.aebg > 0 && (context.greenMask & 1u) > 0u) {
                    col--;
                }
                if (block.buea.aebh > 0 && (context.blueMask & 1u) == 0u) {
                    row++;
                }
            }
            leftSmooth = IsSmoothMode(row, col, plane, header);
        }
        return aboveSmooth || leftSmooth ? 1 : 0;
    }

    /// <summary>
    /// Luma reads modes from akst and chroma from akns. A chroma neighbour with a positive first
    /// reference entry never counts as smooth.
    /// </summary>
    private bool IsSmoothMode(int row, int col, int plane, FrameHeader header)
    {
        int mode;
        if (plane == 0) {
            mode = header.akst()[row, col];
        } else {
            if (header.aksn()[row, col, 0] > 0) {
                return false;
            }
            mode = header.akns[row, col];
        }
        return mode == 9 || mode == 10 || mode == 11;
    }

    /// <summary>
    /// Strength 0..3 grows with width+height and with the angle's distance from the axis;
    /// filterType 1 uses different thresholds. Example: filterType 0 with an 8x8 block (sum 16) at
    /// delta 45 gives 1, while a 16x16 block (sum 32) at the same delta gives 3.
    /// </summary>
    private int GetEdgeFilterStrength(int width, int height, int filterType, int delta)
    {
        int strength = 0;
        int d = Math.Abs(delta);
        int blkWh = width + height;
        if (filterType == 0) {
            if (blkWh <= 8) {
                if (d >= 56) {
                    strength = 1;
                }
            } else if (blkWh <= 12) {
                if (d >= 40) {
                    strength = 1;
                }
            } else if (blkWh <= 16) {
                if (d >= 40) {
                    strength = 1;
                }
            } else if (blkWh <= 24) {
                if (d >= 8) {
                    strength = 1;
                }
                if (d >= 16) {
                    strength = 2;
                }
                if (d >= 32) {
                    strength = 3;
                }
            } else if (blkWh <= 32) {
                strength = 1;
                if (d >= 4) {
                    strength = 2;
                }
                if (d >= 32) {
                    strength = 3;
                }
            } else {
                strength = 3;
            }
        } else if (blkWh <= 8) {
            if (d >= 40) {
                strength = 1;
            }
            if (d >= 64) {
                strength = 2;
            }
        } else if (blkWh <= 16) {
            if (d >= 20) {
                strength = 1;
            }
            if (d >= 48) {
                strength = 2;
            }
        } else if (blkWh <= 24) {
            if (d >= 4) {
                strength = 3;
            }
        } else {
            strength = 3;
        }
        return strength;
    }

    /// <summary>
    /// Upsampling needs an angle strictly between 0 and 40 degrees from the axis and a small block:
    /// width+height of at most 16, or at most 8 when filterType is 1. A 4x4 block is upsampled at
    /// delta 30 but not at 45.
    /// </summary>
    private bool UseEdgeUpsample(int width, int height, int filterType, double delta)
    {
        double d = Math.Abs(delta);
        int blkWh = width + height;
        bool useUpsample;
        if (d <= 0d || d >= 40d) {
            useUpsample = false;
        } else if (filterType == 0) {
            useUpsample = blkWh <= 16;
        } else {
            useUpsample = blkWh <= 8;
        }
        return useUpsample;
    }

    /// <summary>
    /// Doubles edge resolution in place. dup holds the corner twice, then the edge, then the last
    /// sample repeated, so the 4-tap filter has neighbours at both ends. Afterwards original sample
    /// i sits at 2i, odd positions hold (-1,9,9,-1)/16 interpolations, and -2 holds the corner. The
    /// loop reads only dup because it overwrites buffer positions whose old values it still needs.
    /// </summary>
    private void UpsampleEdge(int numPx, int direction, EncodedBlock block)
    {
        OffsetBuffer<int> buffer;
        if (direction == 0) {
            buffer = _aboveRow;
        } else {
            buffer = _leftCol;
        }
        int[] dup = new int[numPx + 3];
        dup[0] = buffer[-1];
        for (int i = -1; i < numPx; i++) {
            dup[i + 2] = buffer[i];
        }
        dup[numPx + 2] = buffer[numPx - 1];
        buffer[-2] = dup[0];
        for (int i = 0; i < numPx; i++) {
            int sum = -dup[i] + 9 * dup[i + 1] + 9 * dup[i + 2] - dup[i + 3];
            sum = BitMath.ClampToBitDepth(BitMath.RoundedShiftRight(sum, 4), block.buea.aebl());
            buffer[2 * i - 1] = sum;
            buffer[2 * i] = dup[i + 2];
        }
    }

    /// <summary>
    /// Smooths size entries starting at index -1 with a 5-tap kernel, clamping reads at both ends.
    /// Results go to indexes 0..size-2, so the corner itself is never rewritten. Working from the
    /// copy keeps every output based on unfiltered inputs; strength 0 leaves the edge untouched.
    /// </summary>
    private void FilterEdge(int size, int strength, int direction)
    {
        if (strength == 0) {
            return;
        }
        int[] edge = new int[size];
        for (int i = 0; i < size; i++) {
            edge[i] = direction == 1 ? _leftCol[i - 1] : _aboveRow[i - 1];
        }
        for (int i = 1; i < size; i++) {
            int sum = 0;
            for (int k = 0; k < 5; k++) {
                int idx = BitMath.Clamp(0, size - 1, i - 2 + k);
                sum += _edgeFilterKernels[strength - 1, k] * edge[idx];
            }
            if (direction == 1) {
                _leftCol[i - 1] = (sum + 8) >> 4;
            } else {
                _aboveRow[i - 1] = (sum + 8) >> 4;
            }
        }
    }

    private void PredictFromReference(
        int plane,
        int x,
        int y,
        int width,
        int height,
        int row,
        int col,
        int[][, ] preds,
        ref bool warpValid,
        ref int alpha,
        ref int beta,
        ref int gamma,
        ref int delta,
        FrameHeader header,
        DecoderState4 state,
        BlockContext context,
        EncodedBlock block,
        int refList)
    {
        int refFrame = header.aksn()[row, col, refList];
        bool globalValid = false;
        // Global shear values are derived when bpeb[refFrame] exceeds 1. Their validity decides
        // warpType 2 below, and the out values also overwrite the caller's alpha, beta, gamma and
        // delta.
        if (context.colorSpace.boac == BlockSizeKind.GlobalMotion || context.colorSpace.boac == BlockSizeKind.GlobalGlobalMotion) {
            if (header.aklo.bpeb[refFrame] > 1) {
                SetupShear(header.aklo.bped[refFrame], out warpValid, out alpha, out beta, out gamma, out delta);
                globalValid = warpValid;
            }
        }
        int warpType = 0;
        // Blocks narrower or shorter than 8 and frames with header.akmr set never warp. A valid
        // local warp wins over global motion, and global motion also requires coqp to be false.
        if (width < 8 || height < 8) {
            warpType = 0;
        } else if (header.akmr) {
            warpType = 0;
        } else if (context.colorSpace.bnzu.bdnf == FilterMode.LocalWarp && _localWarpValid) {
            warpType = 1;
        } else if (context.colorSpace.boac == BlockSizeKind.GlobalMotion || context.colorSpace.boac == BlockSizeKind.GlobalGlobalMotion) {
            if (header.aklo.bpeb[refFrame] > 1 && !_decoderContext.ancc.coqp(refFrame, state, header) && globalValid) {
                warpType = 2;
            }
        } else {
            warpType = 0;
        }
        int[] mv = header.aksr()[row][col][refList];
        int refIdx;
        // With bnzz set, the current frame is the reference (refIdx -1). Index -1 of the state
        // size arrays first gets header.akln's dimensions, so ComputeScaledPosition yields a unit
        // scale of (pik<<14 + pik/2)/pik = 16384. They are then reset to akng*4 and aknh*4 for
        // clamping in PredictBlockScaled.
        if (!context.colorSpace.bnzz) {
            refIdx = header.akle[refFrame - 1];
        } else {
            refIdx = -1;
            state.GetIndexSetB()[-1] = header.akln.pik;
            state.GetIndexSetC()[-1] = header.akln.pij;
            state.GetIndexSetA()[-1] = header.akln.pim;
        }
        int startX, startY, stepX, stepY;
        ComputeScaledPosition(plane, refIdx, x, y, mv, out startX, out startY, out stepX, out stepY, block, state, header);
        if (context.colorSpace.bnzz) {
            state.GetIndexSetB()[-1] = header.akng * 4;
            state.GetIndexSetC()[-1] = header.aknh * 4;
            state.GetIndexSetA()[-1] = header.akng * 4;
        }
        // A warp fills preds[refList] in 8x8 pieces in place, and the return skips the scaled
        // path.
        if (warpType != 0) {
            for (int i = 0; i <= (height - 1) >> 3; i++) {
                for (int j = 0; j <= (width - 1) >> 3; j++) {
                    PredictWarpBlock(warpType, plane, refList, x, y, i, j, width, height, block, header, state, context, preds[refList]);
                }
            }
            return;
        }
        preds[refList] = PredictBlockScaled(plane, refIdx, startX, startY, stepX, stepY, width, height, row, col, block, state, header);
    }

    /// <summary>
    /// Returns the start position in 1/1024-sample units and the step per output sample. Throws
    /// CodecException when a reference dimension from index sets A and C exceeds twice akln.pik or
    /// akln.pij, or is less than a sixteenth of it.
    /// </summary>
    private void ComputeScaledPosition(
        int plane,
        int refIdx,
        int x,
        int y,
        int[] mv,
        out int startX,
        out int startY,
        out int stepX,
        out int stepY,
        EncodedBlock block,
        DecoderState4 state,
        FrameHeader header)
    {
        if (2 * header.akln.pik < state.GetIndexSetA()[refIdx]
            || 2 * header.akln.pij < state.GetIndexSetC()[refIdx]
            || header.akln.pik > 16 * state.GetIndexSetA()[refIdx]
            || header.akln.pij > 16 * state.GetIndexSetC()[refIdx]) {
            throw new CodecException(StringDecoder.DecodeString(312608116));
        }
        // The scale is reference size over current size in 14-bit fixed point with rounding, so
        // equal sizes give 16384.
        int xScale = ((state.GetIndexSetA()[refIdx] << 14) + header.akln.pik / 2) / header.akln.pik;
        int yScale = ((state.GetIndexSetC()[refIdx] << 14) + header.akln.pij / 2) / header.akln.pij;
        int subX, subY;
        if (plane == 0) {
            subX = 0;
            subY = 0;
        } else {
            subX = block.buea.aebg;
            subY = block.buea.aebh;
        }
        int halfSample = 8;
        // Positions are in 1/16 units: the sample position shifted by 4, plus twice the motion
        // vector shifted by the subsampling, plus 8 (half a sample) so that scaling is about
        // sample centres.
        int origX = (x << 4) + ((2 * mv[1]) >> subX) + halfSample;
        int origY = (y << 4) + ((2 * mv[0]) >> subY) + halfSample;
        int baseX = origX * xScale - (halfSample << 14);
        int baseY = origY * yScale - (halfSample << 14);
        int offset = 32;
        // Trace with equal sizes, x 8 and a zero vector: origX 136, baseX 136*16384-131072 =
        // 2097152, >>8 = 8192, +32 = 8224. That is column 8 (8224>>10) at phase 0 ((8224>>6)&15),
        // and stepX 16384>>4 = 1024 is one sample per column.
        startX = BitMath.SignedRoundedShiftRight(baseX, 8) + offset;
        startY = BitMath.SignedRoundedShiftRight(baseY, 8) + offset;
        stepX = BitMath.SignedRoundedShiftRight(xScale, 4);
        stepY = BitMath.SignedRoundedShiftRight(yScale, 4);
    }

    /// <summary>
    /// Separable 8-tap interpolation: a horizontal pass into intermediate rows, then a vertical
    /// pass over them. Source positions are clamped to the reference's last column and row, and
    /// each pass rounds by its own shift.
    /// </summary>
    private int[, ] PredictBlockScaled(
        int plane,
        int refIdx,
        int startX,
        int startY,
        int stepX,
        int stepY,
        int width,
        int height,
        int row,
        int col,
        EncodedBlock block,
        DecoderState4 state,
        FrameHeader header)
    {
        int[, ] pred = new int[height, width];
        Grid3D<int> reference;
        if (refIdx == -1) {
            reference = _decoderContext.GetBitStream();
        } else {
            reference = state.GetTree().bnyv(refIdx);
        }
        int subX, subY;
        if (plane == 0) {
            subX = 0;
            subY = 0;
        } else {
            subX = block.buea.aebg;
            subY = block.buea.aebh;
        }
        // The last index of a subsampled reference rounds up; for example, width 1921 with subX 1
        // gives 960.
        int lastX = ((state.GetIndexSetA()[refIdx] + subX) >> subX) - 1;
        int lastY = ((state.GetIndexSetC()[refIdx] + subY) >> subY) - 1;
        // Rows needed are the vertical span plus 8 for the taps. For example, 8 rows unscaled need
        // ((7*1024+1023)>>10)+8 = 15.
        int interHeight = (((height - 1) * stepY + (1 << 10) - 1) >> 10) + 8;
        int[, ] intermediate = new int[interHeight, width];
        int filterIdx = header.aksz()[row, col, 1];
        // For blocks 4 wide or less, filter kinds 0 and 2 become 4 and kind 1 becomes 5; other
        // kinds stay. The horizontal pass uses aksz entry 1 and the vertical pass entry 0.
        if (width <= 4) {
            if (filterIdx == 0 || filterIdx == 2) {
                filterIdx = 4;
            } else if (filterIdx == 1) {
                filterIdx = 5;
            }
        }
        for (int r = 0; r < interHeight; r++) {
            for (int c = 0; c < width; c++) {
                int sum = 0;
                int p = startX + stepX * c;
                // Taps span from 3 before to 4 after the integer position, so intermediate row 0
                // lies three rows above startY>>10.
                for (int t = 0; t < 8; t++) {
                    sum += _subpelFilters[filterIdx, (p >> 6) & 15, t]
                        * reference[plane, BitMath.Clamp(0, lastY, (startY >> 10) + r - 3), BitMath.Clamp(0, lastX, (p >> 10) + t - 3)];
                }
                intermediate[r, c] = BitMath.RoundedShiftRight(sum, GetSecondaryShift());
            }
        }
        filterIdx = header.aksz()[row, col, 0];
        if (height <= 4) {
            if (filterIdx == 0 || filterIdx == 2) {
                filterIdx = 4;
            } else if (filterIdx == 1) {
                filterIdx = 5;
            }
        }
        for (int r = 0; r < height; r++) {
            for (int c = 0; c < width; c++) {
                int sum = 0;
                // Vertical positions restart from the fractional part of startY, because
                // intermediate row 0 already covers the integer offset.
                int p = (startY & 1023) + stepY * r;
                for (int t = 0; t < 8; t++) {
                    sum += _subpelFilters[filterIdx, (p >> 6) & 15, t] * intermediate[(p >> 10) + t, c];
                }
                pred[r, c] = BitMath.RoundedShiftRight(sum, GetPrimaryShift());
            }
        }
        return pred;
    }

    /// <summary>
    /// For one 8x8 piece, maps the piece centre through the affine model. It then filters 15 source
    /// rows horizontally, with a phase that varies by alpha per column and beta per row, and
    /// filters vertically with gamma and delta into pred.
    /// </summary>
    private void PredictWarpBlock(
        int warpType,
        int plane,
        int refList,
        int x,
        int y,
        int blockRow,
        int blockCol,
        int width,
        int height,
        EncodedBlock block,
        FrameHeader header,
        DecoderState4 state,
        BlockContext context,
        int[, ] pred)
    {
        int refIdx = header.akle[(int)context.colorSpace.boaq().agek[refList] - 1];
        Grid3D<int> reference = state.GetTree().bnyv(refIdx);
        int subX, subY;
        if (plane == 0) {
            subX = 0;
            subY = 0;
        } else {
            subX = block.buea.aebg;
            subY = block.buea.aebh;
        }
        int lastX = ((state.GetIndexSetA()[refIdx] + subX) >> subX) - 1;
        int lastY = ((state.GetIndexSetC()[refIdx] + subY) >> subY) - 1;
        // The piece centre is offset by 4 and scaled to luma coordinates. The mapped position is
        // in 1/65536 units; after shifting back by the subsampling, ix4/iy4 are integer samples
        // and sx4/sy4 the fractions.
        int srcX = (x + blockCol * 8 + 4) << subX;
        int srcY = (y + blockRow * 8 + 4) << subY;
        int[] warpParams;
        if (warpType == 1) {
            warpParams = _localWarpParams;
        } else if (warpType == 2) {
            warpParams = header.aklo.bped[(int)context.colorSpace.boaq().agek[refList]];
        } else {
            // Any warpType other than 1 or 2 throws, with a message decoded by StringDecoder.
            throw new ArgumentException(StringDecoder.DecodeString(312608019));
        }
        int dstX = warpParams[2] * srcX + warpParams[3] * srcY + warpParams[0];
        int dstY = warpParams[4] * srcX + warpParams[5] * srcY + warpParams[1];
        bool valid;
        int alpha, beta, gamma, delta;
        // Shear values are recomputed from the chosen parameters; their validity flag is not
        // consulted here.
        SetupShear(warpParams, out valid, out alpha, out beta, out gamma, out delta);
        int[, ] intermediate = new int[16, 8];
        int x4 = dstX >> subX;
        int y4 = dstY >> subY;
        int ix4 = x4 >> 16;
        int sx4 = x4 & 65535;
        int iy4 = y4 >> 16;
        int sy4 = y4 & 65535;
        for (int i = -7; i < 8; i++) {
            for (int j = -4; j < 4; j++) {
                // Rounding by 10 bits leaves 64 phases per sample, and the bias of 64 is added
                // before indexing WarpedFilter.
                int offs = BitMath.RoundedShiftRight(sx4 + alpha * j + beta * i, 10) + 64;
                int sum = 0;
                for (int t = 0; t < 8; t++) {
                    sum += WarpedFilter[offs, t]
                        * reference[plane, BitMath.Clamp(0, lastY, iy4 + i), BitMath.Clamp(0, lastX, ix4 + j - 3 + t)];
                }
                intermediate[i + 7, j + 4] = BitMath.RoundedShiftRight(sum, GetSecondaryShift());
            }
        }
        // The bounds stop pieces that overhang the block edge; they equal 4 for whole pieces. For
        // example, height 12 and blockRow 1 give min(4, 0), so only rows -4..-1 of that piece are
        // written.
        for (int i = -4; i < Math.Min(4, height - blockRow * 8 - 4); i++) {
            for (int j = -4; j < Math.Min(4, width - blockCol * 8 - 4); j++) {
                int offs = BitMath.RoundedShiftRight(sy4 + gamma * j + delta * i, 10) + 64;
                int sum = 0;
                for (int t = 0; t < 8; t++) {
                    sum += WarpedFilter[offs, t] * intermediate[i + t + 4, j + 4];
                }
                pred[blockRow * 8 + i + 4, blockCol * 8 + j + 4] = BitMath.RoundedShiftRight(sum, GetPrimaryShift());
            }
        }
    }

    /// <summary>
    /// Derives alpha = m2-1, beta = m3, gamma = m4/m2 and delta = m5 - m3*m4/m2 - 1 in 1/65536
    /// units, with the divisions done by ResolveDivisor. Each value is clamped to 16 bits and
    /// rounded to a multiple of 64. Example: the model (65536, 0, 0, 65536) gives all four as zero,
    /// which is valid.
    /// </summary>
    private void SetupShear(int[] warpParams, out bool valid, out int alpha, out int beta, out int gamma, out int delta)
    {
        int alpha0 = BitMath.Clamp(-32768, 32767, warpParams[2] - 65536);
        int beta0 = BitMath.Clamp(-32768, 32767, warpParams[3]);
        int divShift, divFactor;
        ResolveDivisor(warpParams[2], out divShift, out divFactor);
        int v = warpParams[4] << 16;
        int gamma0 = BitMath.Clamp(-32768, 32767, BitMath.SignedRoundedShiftRight(v * divFactor, divShift));
        int w = warpParams[3] * warpParams[4];
        int delta0 = BitMath.Clamp(-32768, 32767, warpParams[5] - BitMath.SignedRoundedShiftRight(w * divFactor, divShift) - 65536);
        alpha = BitMath.SignedRoundedShiftRight(alpha0, 6) << 6;
        beta = BitMath.SignedRoundedShiftRight(beta0, 6) << 6;
        gamma = BitMath.SignedRoundedShiftRight(gamma0, 6) << 6;
        delta = BitMath.SignedRoundedShiftRight(delta0, 6) << 6;
        // The model is valid only while 4|alpha|+7|beta| and 4|gamma|+4|delta| both stay below
        // 65536.
        if (4 * Math.Abs(alpha) + 7 * Math.Abs(beta) >= 65536) {
            valid = false;
            return;
        }
        if (4 * Math.Abs(gamma) + 4 * Math.Abs(delta) >= 65536) {
            valid = false;
            return;
        }
        valid = true;
    }

    /// <summary>
    /// Approximates 1/d as divFactor/2^divShift. n is floor(log2|d|), the 8 bits after the leading
    /// one index _divLut, divShift is n+14, and divFactor carries the sign. Example: d = 1536 gives
    /// n 10, e 512, f 128 and divShift 24.
    /// </summary>
    private void ResolveDivisor(int d, out int divShift, out int divFactor)
    {
        int n = BitMath.FloorLog2(Math.Abs(d));
        int e = Math.Abs(d) - (1 << n);
        int f;
        if (n > 8) {
            // Longer remainders are rounded down to 8 bits, and shorter ones are shifted up to 8
            // bits.
            f = BitMath.RoundedShiftRight(e, n - 8);
        } else {
            f = e << (8 - n);
        }
        divShift = n + 14;
        if (d < 0) {
            divFactor = -_divLut[f];
            return;
        }
        divFactor = _divLut[f];
    }

    /// <summary>
    /// Fits an affine model by least squares to bdni() sample pairs from
    /// GetSuperResFilter().bcpi(). Source positions are taken relative to the block centre times 8,
    /// and destination positions relative to that centre moved by the motion vector bqad()[0].
    /// </summary>
    private void ComputeLocalWarp(BlockContext context)
    {
        _localWarpParams = new int[6];
        _localWarpValid = false;
        int[, ] a = new int[2, 2];
        int[] bx = new int[2];
        int[] by = new int[2];
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 2; j++) {
                a[i, j] = 0;
            }
            bx[i] = 0;
            by[i] = 0;
        }
        int width4 = LookupTables.GetByteTable03()[(int)context.alphaMask];
        int height4 = LookupTables.GetByteTable04()[(int)context.alphaMask];
        int midY = (int)((long)(context.blueMask * 4u) + height4 * 2 - 1L);
        int midX = (int)((long)(context.greenMask * 4u) + width4 * 2 - 1L);
        int suy = midY * 8;
        int sux = midX * 8;
        int duy = suy + context.colorSpace.bnzl.bqad()[0][0];
        int dux = sux + context.colorSpace.bnzl.bqad()[0][1];
        for (int i = 0; i < context.colorSpace.bnzu.bdni(); i++) {
            int sy = _decoderContext.GetSuperResFilter().bcpi()[i][0] - suy;
            int sx = _decoderContext.GetSuperResFilter().bcpi()[i][1] - sux;
            int dy = _decoderContext.GetSuperResFilter().bcpi()[i][2] - duy;
            int dx = _decoderContext.GetSuperResFilter().bcpi()[i][3] - dux;
            // Pairs whose displacement differs from the block's own displacement by 256 or more on
            // either axis are excluded.
            if (Math.Abs(sx - dx) < 256 && Math.Abs(sy - dy) < 256) {
                // The matrix is symmetric, so only a[0,1] is kept off the diagonal. Each term is
                // LsProduct plus a constant of 8 or 4.
                a[0, 0] += LsProduct(sx, sx) + 8;
                a[0, 1] += LsProduct(sx, sy) + 4;
                a[1, 1] += LsProduct(sy, sy) + 8;
                bx[0] += LsProduct(sx, dx) + 8;
                bx[1] += LsProduct(sy, dx) + 4;
                by[0] += LsProduct(sx, dy) + 4;
                by[1] += LsProduct(sy, dy) + 8;
            }
        }
        // A zero determinant leaves _localWarpValid false with all parameters zero.
        int det = a[0, 0] * a[1, 1] - a[0, 1] * a[0, 1];
        _localWarpValid = det != 0;
        if (det == 0) {
            return;
        }
        int divShift, divFactor;
        ResolveDivisor(det, out divShift, out divFactor);
        // Subtracting 16 makes the quotients come out in 1/65536 units. If the shift goes
        // negative, the factor is shifted left instead.
        divShift -= 16;
        if (divShift < 0) {
            divFactor <<= -divShift;
            divShift = 0;
        }
        // Cramer's rule: the inverse 2x2 matrix times bx and by. Diagonal terms are clamped to
        // 57345..73727 (65536 plus or minus 8191), and off-diagonal terms to plus or minus 8191.
        _localWarpParams[2] = DiagonalParam(a[1, 1] * bx[0] - a[0, 1] * bx[1], divFactor, divShift);
        _localWarpParams[3] = NonDiagonalParam(-a[0, 1] * bx[0] + a[0, 0] * bx[1], divFactor, divShift);
        _localWarpParams[4] = NonDiagonalParam(a[1, 1] * by[0] - a[0, 1] * by[1], divFactor, divShift);
        _localWarpParams[5] = DiagonalParam(-a[0, 1] * by[0] + a[0, 0] * by[1], divFactor, divShift);
        int mvX = context.colorSpace.bnzl.bqad()[0][1];
        int mvY = context.colorSpace.bnzl.bqad()[0][0];
        // The translation is chosen so the block centre moves by the motion vector times 8192,
        // then clamped to the signed 24-bit range.
        int offsetX = mvX * 8192 - (midX * (_localWarpParams[2] - 65536) + midY * _localWarpParams[3]);
        int offsetY = mvY * 8192 - (midX * _localWarpParams[4] + midY * (_localWarpParams[5] - 65536));
        _localWarpParams[0] = BitMath.Clamp(-8388608, 8388607, offsetX);
        _localWarpParams[1] = BitMath.Clamp(-8388608, 8388607, offsetY);
    }

    /// <summary>
    /// Product of the two positions shifted down by 2, plus both positions.
    /// </summary>
    private int LsProduct(int a, int b)
    {
        return ((a * b) >> 2) + a + b;
    }

    private int NonDiagonalParam(int value, int divFactor, int divShift)
    {
        int result = BitMath.SignedRoundedShiftRight(value * divFactor, divShift);
        result = BitMath.Clamp(-8191, 8191, result);
        return result;
    }

    private int DiagonalParam(int value, int divFactor, int divShift)
    {
        int result = BitMath.SignedRoundedShiftRight(value * divFactor, divShift);
        result = BitMath.Clamp(57345, 73727, result);
        return result;
    }

    /// <summary>
    /// Two passes: pass 0 blends a strip along the top edge from above neighbours, and pass 1 a
    /// strip along the left edge from left neighbours. Each walks neighbour blocks along its edge
    /// and uses at most min(4, table entry) inter neighbours.
    /// </summary>
    private void ApplyOverlappedPrediction(int plane, int width, int height, EncodedBlock block, BlockContext context, FrameHeader header, DecoderState4 state)
    {
        int subX, subY;
        if (plane == 0) {
            subX = 0;
            subY = 0;
        } else {
            subX = block.buea.aebg;
            subY = block.buea.aebh;
        }
        // The top pass also requires coqg for this block size and plane to be at least 3.
        if (context.stride > 0u && _decoderContext.ancc.coqg((int)context.alphaMask, plane) >= 3ul) {
            int pass = 0;
            int width4 = LookupTables.GetByteTable03()[(int)context.alphaMask];
            int x4 = (int)context.greenMask;
            int y4 = (int)context.blueMask;
            int predCount = 0;
            int maxCount = Math.Min(4, LookupTables.GetByteTable01()[(int)context.alphaMask]);
            // The walk stops at the block's right end or at the column limit header.akng.
            while (predCount < maxCount && x4 < Math.Min((long)header.akng, (long)context.greenMask + width4)) {
                int candRow = (int)(context.blueMask - 1u);
                // Each candidate is read from the row just above, at the odd column of its pair
                // (x4|1).
                int candCol = x4 | 1;
                int candSize = header.akth()[candRow, candCol];
                // The walk steps by the neighbour's width, clamped to 2..16. Neighbours without a
                // positive first reference entry are stepped past without being counted.
                int step4 = BitMath.Clamp(2, 16, LookupTables.GetByteTable03()[candSize]);
                if (header.aksn()[candRow, candCol, 0] > 0) {
                    predCount++;
                    int predWidth = Math.Min(width, (step4 * 4) >> subX);
                    // The strip covers half the block height, at most 32 luma rows. For example, a
                    // 16x16 luma block gets an 8-row strip and mask8.
                    int predHeight = Math.Min(height >> 1, 32 >> subY);
                    int[] mask = GetObmcMask(predHeight);
                    PredictOverlapped(plane, x4, y4, predWidth, predHeight, candRow, candCol, mask, pass, subX, subY, header, block, state);
                }
                x4 += step4;
            }
        }
        if (context.width > 0u) {
            int pass = 1;
            int height4 = LookupTables.GetByteTable04()[(int)context.alphaMask];
            int x4 = (int)context.greenMask;
            int y4 = (int)context.blueMask;
            int predCount = 0;
            int maxCount = Math.Min(4, LookupTables.GetByteTable02()[(int)context.alphaMask]);
            while (predCount < maxCount && y4 < Math.Min((long)header.aknh, (long)context.blueMask + height4)) {
                int candCol = (int)(context.greenMask - 1u);
                int candRow = y4 | 1;
                int candSize = header.akth()[candRow, candCol];
                int step4 = BitMath.Clamp(2, 16, LookupTables.GetByteTable04()[candSize]);
                if (header.aksn()[candRow, candCol, 0] > 0) {
                    predCount++;
                    // The left pass mirrors the top pass: strips are half the block width and as
                    // tall as the neighbour, clamped to the block.
                    int predWidth = Math.Min(width >> 1, 32 >> subX);
                    int predHeight = Math.Min(height, (step4 * 4) >> subY);
                    int[] mask = GetObmcMask(predWidth);
                    PredictOverlapped(plane, x4, y4, predWidth, predHeight, candRow, candCol, mask, pass, subX, subY, header, block, state);
                }
                y4 += step4;
            }
        }
    }

    /// <summary>
    /// Predicts the strip at this block's position using the neighbour's first motion vector and
    /// reference, clamps the result to the bit depth, then blends it into the existing samples.
    /// </summary>
    private void PredictOverlapped(
        int plane,
        int x4,
        int y4,
        int predWidth,
        int predHeight,
        int candRow,
        int candCol,
        int[] mask,
        int pass,
        int subX,
        int subY,
        FrameHeader header,
        EncodedBlock block,
        DecoderState4 state)
    {
        int[] mv = header.aksr()[candRow][candCol][0];
        int refIdx = header.akle[header.aksn()[candRow, candCol, 0] - 1];
        int predX = (x4 * 4) >> subX;
        int predY = (y4 * 4) >> subY;
        int startX, startY, stepX, stepY;
        ComputeScaledPosition(plane, refIdx, predX, predY, mv, out startX, out startY, out stepX, out stepY, block, state, header);
        int[, ] obmcPred = PredictBlockScaled(plane, refIdx, startX, startY, stepX, stepY, predWidth, predHeight, candRow, candCol, block, state, header);
        for (int i = 0; i < predHeight; i++) {
            for (int j = 0; j < predWidth; j++) {
                obmcPred[i, j] = BitMath.ClampToBitDepth(obmcPred[i, j], block.buea.aebl());
            }
        }
        BlendOverlapped(plane, predX, predY, predWidth, predHeight, pass, obmcPred, mask);
    }

    /// <summary>
    /// Lengths 2, 4, 8 and 16 get their own masks; every other length gets the 32-entry mask.
    /// </summary>
    private int[] GetObmcMask(int length)
    {
        if (length > 4) {
            switch (length) {
                case 8:
                    return _obmcMask8;
                case 16:
                    return _obmcMask16;
                default:
                    return _obmcMask32;
            }
        }
        if (length == 2) {
            return _obmcMask2;
        }
        if (length == 4) {
            return _obmcMask4;
        }
        return _obmcMask32;
    }

    /// <summary>
    /// Each output is m parts existing sample and 64-m parts neighbour prediction, rounded by 6
    /// bits. Pass 0 indexes the mask by row and pass 1 by column, so the weight depends on distance
    /// from the shared edge.
    /// </summary>
    private void BlendOverlapped(int plane, int predX, int predY, int predWidth, int predHeight, int pass, int[, ] obmcPred, int[] mask)
    {
        for (int i = 0; i < predHeight; i++) {
            for (int j = 0; j < predWidth; j++) {
                int m;
                if (pass == 0) {
                    m = mask[i];
                } else {
                    m = mask[j];
                }
                _decoderContext.GetBitStream()[plane, predY + i, predX + j] = BitMath.RoundedShiftRight(
                    m * _decoderContext.GetBitStream()[plane, predY + i, predX + j] + (64 - m) * obmcPred[i, j], 6);
            }
        }
    }

    private void BuildWedgeMask(int width, int height, BlockContext context)
    {
        _blendMask = new int[height, width];
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                _blendMask[i, j] = GetModeCosts()[(int)context.alphaMask, context.colorSpace.bnzq.csgh, context.colorSpace.bnzq.csgg, i, j];
            }
        }
    }

    /// <summary>
    /// Returns 0 for blocks taller than wide, 1 for wider than tall, and 2 for square ones.
    /// </summary>
    private int GetBlockShape(int blockSize)
    {
        int width4 = LookupTables.GetByteTable03()[blockSize];
        int height4 = LookupTables.GetByteTable04()[blockSize];
        if (height4 > width4) {
            return 0;
        }
        if (height4 < width4) {
            return 1;
        }
        return 2;
    }

    private int GetWedgeDirection(int blockSize, int wedgeIndex)
    {
        return _wedgeCodebook[GetBlockShape(blockSize), wedgeIndex, 0];
    }

    private int GetWedgeOffsetX(int blockSize, int wedgeIndex)
    {
        return _wedgeCodebook[GetBlockShape(blockSize), wedgeIndex, 1];
    }

    private int GetWedgeOffsetY(int blockSize, int wedgeIndex)
    {
        return _wedgeCodebook[GetBlockShape(blockSize), wedgeIndex, 2];
    }

    /// <summary>
    /// Weights follow how much the two predictions differ. Example at 8 bits compound
    /// (_postRoundBits 4): a difference of 320 becomes 320&gt;&gt;4 = 20, and 38+20/16 = 39. A
    /// positive csgf flips the mask to 64-m.
    /// </summary>
    private void BuildDifferenceMask(int[][, ] preds, int width, int height, EncodedBlock block, BlockContext context)
    {
        _blendMask = new int[height, width];
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                int diff = Math.Abs(preds[0][i, j] - preds[1][i, j]);
                diff = BitMath.RoundedShiftRight(diff, block.buea.aebl() - 8 + _postRoundBits);
                int m = BitMath.Clamp(0, 64, 38 + diff / 16);
                if (context.colorSpace.bnzq.csgf > 0) {
                    _blendMask[i, j] = 64 - m;
                } else {
                    _blendMask[i, j] = m;
                }
            }
        }
    }

    /// <summary>
    /// sizeScale stretches the weight table over the longer side; for example, a 16x8 block uses 8,
    /// so row i reads entry i*8. Directions other than the three gradients get a flat 32.
    /// </summary>
    private void BuildInterIntraMask(int width, int height, BlockContext context)
    {
        int sizeScale = 128 / Math.Max(height, width);
        _blendMask = new int[height, width];
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                if (context.colorSpace.bnzt.csdw == GradientDirection.Vertical) {
                    _blendMask[i, j] = _interIntraWeights[i * sizeScale];
                } else if (context.colorSpace.bnzt.csdw == GradientDirection.Horizontal) {
                    _blendMask[i, j] = _interIntraWeights[j * sizeScale];
                } else if (context.colorSpace.bnzt.csdw == GradientDirection.Smooth) {
                    _blendMask[i, j] = _interIntraWeights[Math.Min(i, j) * sizeScale];
                } else {
                    _blendMask[i, j] = 32;
                }
            }
        }
    }

    /// <summary>
    /// Blends with weights out of 64 and rounding by 6 bits, plus _postRoundBits when both
    /// predictions are raw filter output.
    /// </summary>
    private void BlendMasked(int[][, ] preds, int plane, int x, int y, int width, int height, EncodedBlock block, BlockContext context)
    {
        int subX;
        if (plane != 0) {
            subX = block.buea.aebg;
        } else {
            subX = 0;
        }
        int subY;
        if (plane != 0) {
            subY = block.buea.aebh;
        } else {
            subY = 0;
        }
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                int m;
                // The mask is used directly for luma, and when csdv is positive with csdy not
                // positive. Otherwise horizontal subsampling averages two mask columns, and the
                // other case averages a 2x2 group.
                if (subX <= 0 && subY <= 0 || context.colorSpace.bnzt.csdv > 0 && context.colorSpace.bnzt.csdy <= 0) {
                    m = _blendMask[i, j];
                } else if (subX > 0 && subY <= 0) {
                    m = BitMath.RoundedShiftRight(_blendMask[i, 2 * j] + _blendMask[i, 2 * j + 1], 1);
                } else {
                    m = BitMath.RoundedShiftRight(
                        _blendMask[2 * i, 2 * j] + _blendMask[2 * i, 2 * j + 1]
                        + _blendMask[2 * i + 1, 2 * j] + _blendMask[2 * i + 1, 2 * j + 1], 2);
                }
                // With csdv positive, the weight m goes to the sample already in the plane and
                // 64-m to preds[0], which is first rounded by _postRoundBits and clamped.
                if (context.colorSpace.bnzt.csdv > 0) {
                    int pred0 = BitMath.ClampToBitDepth(BitMath.RoundedShiftRight(preds[0][i, j], _postRoundBits), block.buea.aebl());
                    int pred1 = _decoderContext.GetBitStream()[plane, i + y, j + x];
                    _decoderContext.GetBitStream()[plane, i + y, j + x] = BitMath.RoundedShiftRight(m * pred1 + (64 - m) * pred0, 6);
                } else {
                    // Compound case: m goes to preds[0] and 64-m to preds[1]. At 8 bits the total
                    // shift is 6+4 = 10.
                    int pred0 = preds[0][i, j];
                    int pred1 = preds[1][i, j];
                    _decoderContext.GetBitStream()[plane, i + y, j + x] = BitMath.ClampToBitDepth(
                        BitMath.RoundedShiftRight(m * pred0 + (64 - m) * pred1, 6 + _postRoundBits),
                        block.buea.aebl());
                }
            }
        }
    }

    private void ComputeDistanceWeights(int row, int col, FrameHeader header)
    {
        int[] dist = new int[2];
        for (int i = 0; i < 2; i++) {
            // Each reference's hint from akld goes through coqj together with aknj; the absolute
            // result is clamped to 0..31.
            int hint = header.akld[header.aksn()[row, col, i]];
            dist[i] = BitMath.Clamp(0, 31, (int)Math.Abs(_decoderContext.ancc.coqj((uint)hint, header.aknj)));
        }
        // d0 is the second reference's distance and d1 the first's. order is 1 when the second is
        // nearer or equally near.
        int d0 = dist[1];
        int d1 = dist[0];
        int order = d0 <= d1 ? 1 : 0;
        // When either distance is zero, the weights come from row 3 of _distanceLookup.
        if (d0 == 0 || d1 == 0) {
            _firstWeight = _distanceLookup[3, order];
            _secondWeight = _distanceLookup[3, 1 - order];
            return;
        }
        int k = 0;
        // Rows 0..2 are scanned. With order 1 the scan continues while d0*c0 <= d1*c1; with order
        // 0 it stops at the first row where d0*c0 < d1*c1. If no row stops it, k ends at 3.
        for (; k < 3; k++) {
            int c0 = _distanceWeights[k, order];
            int c1 = _distanceWeights[k, 1 - order];
            if (order > 0) {
                if (d0 * c0 <= d1 * c1) {
                    continue;
                }
                break;
            }
            if (d0 * c0 < d1 * c1) {
                break;
            }
        }
        _firstWeight = _distanceLookup[k, order];
        _secondWeight = _distanceLookup[k, 1 - order];
    }
}
