/*
 * Runs an in-place edge-smoothing pass over a sample grid indexed by plane, y and x. FilterFrame
 * installs the grid as the context's bit stream and walks every 4-sample unit of each enabled
 * plane, first across vertical edges and then across horizontal ones. FilterEdge uses per-unit
 * header data to decide whether a unit lies on a transform edge that needs filtering, and it picks
 * the filter width. GetFilterParameters and GetFilterLevel derive the strength from header levels,
 * segment values and reference-frame deltas. FilterSegment tests one line of samples across the
 * edge with ComputeMasks and rewrites it with the narrow or wide filter. All reads and writes go
 * through context.GetBitStream(), so SetBitStream must come first.
 */
using System;

internal sealed class FrameLoopFilter
{
    private readonly CodecContext context;
    public FrameLoopFilter(CodecContext context)
    {
        this.context = context;
    }
    public void FilterFrame(Grid3D<int> frame, EncodedBlock block, FrameHeader header)
    {
        // Every later read and write targets the grid installed here, so the frame is changed in
        // place.
        context.SetBitStream(frame);
        for (int plane = 0; plane < block.buea.aebe; plane++)
        {
            // Plane 0 is always filtered. A plane p above 0 is filtered only when its base level
            // header.aklq.cgkg[p + 1] is positive, which is the same slot GetFilterLevel reads for
            // that plane.
            if (plane == 0 || header.aklq.cgkg[1 + plane] > 0)
            {
                // Direction 0 compares samples along x, so it smooths vertical edges. All of them
                // in a plane are done before direction 1 handles horizontal edges, and the second
                // pass therefore sees the first pass's output.
                for (int direction = 0; direction < 2; direction++)
                {
                    int row, column;
                    // Row and column count 4-sample units of plane 0. For subsampled planes the
                    // step skips units so that each visited unit maps to a new 4-sample unit of
                    // that plane; e.g. with shift 1, columns 0, 2, 4 become plane x 0, 4, 8.
                    int rowStep = ((plane == 0) ? 1 : (1 << block.buea.aebh));
                    int columnStep = ((plane == 0) ? 1 : (1 << block.buea.aebg));
                    for (row = 0; row < header.aknh; row += rowStep)
                    {
                        for (column = 0; column < header.akng; column += columnStep)
                        {
                            FilterEdge(plane, direction, row, column, block, header);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Filters up to four lines crossing one 4-sample piece of edge at unit (row, column), after
    /// deciding whether that piece must be filtered.
    /// </summary>
    private void FilterEdge(int plane, int direction, int row, int column, EncodedBlock block, FrameHeader header)
    {
        int subY;
        int subX;
        if (plane == 0)
        {
            subX = (subY = 0);
        }
        else
        {
            subX = block.buea.aebg;
            subY = block.buea.aebh;
        }
        int index;
        int deltaX, deltaY;
        // deltaX/deltaY step across the edge. The swapped pair steps along it when FilterSegment
        // positions are built below.
        if (direction == 0)
        {
            deltaX = 1;
            deltaY = 0;
        }
        else
        {
            deltaX = 0;
            deltaY = 1;
        }
        // Pixel positions come from the unit index before the OR below changes it.
        int pixelX = column * 4;
        int pixelY = row * 4;
        // For a subsampled plane this sets the low bit, e.g. row 4 with subY 1 becomes 5, so
        // per-unit header arrays are read from the odd unit of each pair.
        row |= subY;
        column |= subX;
        int planeX;
        int planeY;
        int txSize, blockEdge, txEdge, apply, inside;
        // The frame's left column (direction 0) and top row (direction 1) have no neighbour across
        // the edge, and positions at or past header.akln.pik/pij lie outside the frame; both cases
        // return without filtering.
        if (pixelX < header.akln.pik && pixelY < header.akln.pij && ((direction == 0 && pixelX != 0) || (direction == 1 && pixelY != 0)))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if (inside == 0)
        {
            return;
        }
        planeX = pixelX >> subX;
        planeY = pixelY >> subY;
        // Unit on the other side of the edge, one plane unit back: deltaY << subY steps two luma
        // units for a vertically subsampled plane.
        int previousRow = row - (deltaY << subY);
        int previousColumn = column - (deltaX << subX);
        header.akuc(header.akth()[row, column]);
        txSize = header.aknd[plane, row >> subY, column >> subX];
        int blockSize = (int)context.ancc.coqg(header.akub(), plane);
        int skip = header.aktl()[row, column];
        // A non-positive first entry of header.aksn() for the unit forces filtering on any
        // transform edge (see apply below).
        bool isIntra = header.aksn()[row, column, 0] <= 0;
        int previousTxSize = header.aknd[plane, previousRow >> subY, previousColumn >> subX];
        // A position is a block edge when it is a multiple of the table entry for blockSize along
        // the filtered axis; txEdge below does the same with the transform-size tables.
        if (direction == 0 && planeX % LookupTables.GetIntTable01()[blockSize] == 0)
        {
            blockEdge = 1;
        }
        else if (direction == 1 && planeY % LookupTables.GetIntTable02()[blockSize] == 0)
        {
            blockEdge = 1;
        }
        else
        {
            blockEdge = 0;
        }
        if (direction == 0 && planeX % LookupTables.GetByteTable18()[txSize] == 0)
        {
            txEdge = 1;
        }
        else if (direction == 1 && planeY % LookupTables.GetByteTable19()[txSize] == 0)
        {
            txEdge = 1;
        }
        else
        {
            txEdge = 0;
        }
        // Filtering needs a transform edge. Given one, it applies on a block edge, on a unit whose
        // skip value is 0, or when isIntra is set. A transform edge inside a skipped, non-intra
        // block is left alone.
        if (txEdge == 0)
        {
            apply = 0;
        }
        else if ((blockEdge == 1 || skip == 0) | isIntra)
        {
            apply = 1;
        }
        else
        {
            apply = 0;
        }
        int filterSize = GetFilterSize(txSize, previousTxSize, direction, plane);
        GetFilterParameters(row, column, plane, direction, out var level, out var limit, out var blimit, out var threshold, header);
        // A zero level on this unit falls back to the neighbour across the edge, so the edge is
        // filtered if either side has a level.
        if (level == 0)
        {
            GetFilterParameters(previousRow, previousColumn, plane, direction, out level, out limit, out blimit, out threshold, header);
        }
        // One call per line along the edge: index advances y for direction 0 and x for direction
        // 1, covering the unit's four lines.
        for (index = 0; index < 4; index++)
        {
            if (apply == 1 && level > 0)
            {
                FilterSegment(planeX + deltaY * index, planeY + deltaX * index, plane, limit, blimit, threshold, deltaX, deltaY, filterSize, block);
            }
        }
    }
    /// <summary>
    /// Takes the smaller of the two sides' table entries along the filtered axis, capped at 16 for
    /// plane 0 and 8 for other planes. For example, entries 16 and 32 on plane 1 give 8.
    /// </summary>
    private int GetFilterSize(int txSize, int previousTxSize, int direction, int plane)
    {
        int size = ((direction != 0) ? Math.Min(LookupTables.GetByteTable19()[previousTxSize], LookupTables.GetByteTable19()[txSize]) : Math.Min(LookupTables.GetByteTable18()[previousTxSize], LookupTables.GetByteTable18()[txSize]));
        return Math.Min((plane == 0) ? 16 : 8, size);
    }
    /// <summary>
    /// limit shrinks level by a shift taken from header.aklq.cgkj (2 above 4, 1 above 0, else 0).
    /// It is kept at least 1, and at most 9 − cgkj when cgkj is positive. Then blimit = 2·(level +
    /// 2) + limit and threshold = level / 16. E.g. level 40 and cgkj 5: the shift of 2 gives 10,
    /// clamped to 4, so blimit is 88 and threshold is 2.
    /// </summary>
    private void GetFilterParameters(int row, int column, int plane, int direction, out int level, out int limit, out int blimit, out int threshold, FrameHeader header)
    {
        level = 0;
        limit = 0;
        blimit = 0;
        threshold = 0;
        int shift, mode;
        int segment = header.aksp()[row, column];
        int referenceFrame = header.aksn()[row, column, 0];
        mode = header.akst()[row, column];
        int modeType;
        // Modes below 14, and modes 16 and 24, form mode type 0; all other modes are type 1. The
        // type selects the cgkh delta in GetFilterLevel.
        if (mode < 14 || (mode == 16 || mode == 24))
        {
            modeType = 0;
        }
        else
        {
            modeType = 1;
        }
        // With header.aklj.bggm off, one delta serves every plane and direction. With it on, the
        // third index matches GetFilterLevel's levelIndex: direction for plane 0, plane + 1
        // otherwise.
        int deltaLevel = ((!header.aklj.bggm) ? header.aktf()[row, column, 0] : header.aktf()[row, column, (plane != 0) ? (plane + 1) : direction]);
        level = GetFilterLevel(segment, referenceFrame, modeType, deltaLevel, plane, direction, header);
        if (header.aklq.cgkj > 4)
        {
            shift = 2;
        }
        else if (header.aklq.cgkj > 0)
        {
            shift = 1;
        }
        else
        {
            shift = 0;
        }
        limit = ((header.aklq.cgkj > 0) ? BitMath.Clamp(1, 9 - header.aklq.cgkj, level >> shift) : Math.Max(1, level >> shift));
        blimit = 2 * (level + 2) + limit;
        threshold = level >> 4;
    }
    /// <summary>
    /// Adds the delta to the base level cgkg[levelIndex] and clamps to 0..63. It then adds the
    /// segment's feature value when header.akuo allows and clamps again. When cgke is set, it also
    /// adds reference-frame and mode deltas, doubled for levels of 32 and above.
    /// </summary>
    private int GetFilterLevel(int segment, int referenceFrame, int modeType, int deltaLevel, int plane, int direction, FrameHeader header)
    {
        int levelIndex = ((plane == 0) ? direction : (plane + 1));
        int level = BitMath.Clamp(0, 63, deltaLevel + header.aklq.cgkg[levelIndex]);
        int feature = 1 + levelIndex;
        if (header.akuo(segment, feature))
        {
            level = header.aklv.adma[segment, feature] + level;
            level = BitMath.Clamp(0, 63, level);
        }
        if (header.aklq.cgke)
        {
            // E.g. level 40 gives scale 1, so a reference delta of 2 and a mode delta of −1 add 4
            // − 2, giving 42. Reference frame 0 uses cgki[0] only, with no mode delta.
            int scale = level >> 5;
            level = ((referenceFrame != 0) ? (level + ((header.aklq.cgki[referenceFrame] << scale) + (header.aklq.cgkh[modeType] << scale))) : (level + (header.aklq.cgki[0] << scale)));
            level = BitMath.ClampBetween(level, 0, 63);
        }
        return level;
    }
    /// <summary>
    /// Nothing changes unless the mask test passes. Flat lines get the wide filter, with shift 4
    /// only when the outer samples are flat too; other lines get the narrow filter.
    /// </summary>
    private void FilterSegment(int x, int y, int plane, int limit, int blimit, int threshold, int deltaX, int deltaY, int filterSize, EncodedBlock block)
    {
        ComputeMasks(x, y, plane, limit, blimit, threshold, deltaX, deltaY, filterSize, out var highEdgeVariance, out var filterMask, out var flat, out var flat2, block);
        if (filterMask > 0)
        {
            if (filterSize == 4 || flat == 0)
            {
                ApplyNarrowFilter(highEdgeVariance > 0, x, y, plane, deltaX, deltaY, block);
            }
            else if (filterSize == 8 || flat2 == 0)
            {
                ApplyWideFilter(x, y, plane, deltaX, deltaY, 3);
            }
            else
            {
                ApplyWideFilter(x, y, plane, deltaX, deltaY, 4);
            }
        }
    }
    /// <summary>
    /// Reads seven samples on each side of the edge: q0..q6 from (x, y) onward and p0..p6 backward
    /// from one step before it. The grid must therefore be addressable 7 samples before and 6 after
    /// the edge, whatever the filter size.
    /// </summary>
    private void ComputeMasks(int x, int y, int plane, int limit, int blimit, int threshold, int deltaX, int deltaY, int filterSize, out int highEdgeVariance, out int filterMask, out int flat, out int flat2, EncodedBlock block)
    {
        int q0 = context.GetBitStream()[plane, y, x];
        int q1 = context.GetBitStream()[plane, y + deltaY, x + deltaX];
        int q2 = context.GetBitStream()[plane, y + deltaY * 2, x + deltaX * 2];
        int q3 = context.GetBitStream()[plane, y + deltaY * 3, x + deltaX * 3];
        int q4 = context.GetBitStream()[plane, y + deltaY * 4, x + deltaX * 4];
        int q5 = context.GetBitStream()[plane, y + deltaY * 5, x + deltaX * 5];
        int q6 = context.GetBitStream()[plane, y + deltaY * 6, x + deltaX * 6];
        int p0 = context.GetBitStream()[plane, y - deltaY, x - deltaX];
        int p1 = context.GetBitStream()[plane, y - deltaY * 2, x - deltaX * 2];
        int p2 = context.GetBitStream()[plane, y - deltaY * 3, x - deltaX * 3];
        int p3 = context.GetBitStream()[plane, y - deltaY * 4, x - deltaX * 4];
        int p4 = context.GetBitStream()[plane, y - deltaY * 5, x - deltaX * 5];
        int p5 = context.GetBitStream()[plane, y - deltaY * 6, x - deltaX * 6];
        int p6 = context.GetBitStream()[plane, y - deltaY * 7, x - deltaX * 7];
        highEdgeVariance = 0;
        // Thresholds are given for 8-bit samples and are shifted left by aebl() − 8 bits, e.g.
        // multiplied by 4 at 10; subtraction binds before the shift.
        int thresholdScaled = threshold << block.buea.aebl() - 8;
        highEdgeVariance |= ((Math.Abs(p1 - p0) > thresholdScaled) ? 1 : 0);
        highEdgeVariance |= ((Math.Abs(q1 - q0) > thresholdScaled) ? 1 : 0);
        int length;
        // length sets how many inner differences the mask checks: 4 for size 4, 6 for other sizes
        // on planes other than 0, and 8 or 16 for plane 0.
        if (filterSize == 4)
        {
            length = 4;
        }
        else if (plane != 0)
        {
            length = 6;
        }
        else if (filterSize == 8)
        {
            length = 8;
        }
        else
        {
            length = 16;
        }
        int limitScaled = limit << block.buea.aebl() - 8;
        int blimitScaled = blimit << block.buea.aebl() - 8;
        int mask = 0;
        mask |= ((Math.Abs(p1 - p0) > limitScaled) ? 1 : 0);
        mask |= ((Math.Abs(q1 - q0) > limitScaled) ? 1 : 0);
        // E.g. at 8 bits with limit 4 and blimit 88, the samples p1 100, p0 102, q0 110, q1 111
        // give differences 2 and 1 and a cross term of 8·2 + 11/2 = 21, so no bit is set and
        // filterMask is 1.
        mask |= ((Math.Abs(p0 - q0) * 2 + Math.Abs(p1 - q1) / 2 > blimitScaled) ? 1 : 0);
        if (length >= 6)
        {
            mask |= ((Math.Abs(p2 - p1) > limitScaled) ? 1 : 0);
            mask |= ((Math.Abs(q2 - q1) > limitScaled) ? 1 : 0);
        }
        if (length >= 8)
        {
            mask |= ((Math.Abs(p3 - p2) > limitScaled) ? 1 : 0);
            mask |= ((Math.Abs(q3 - q2) > limitScaled) ? 1 : 0);
        }
        filterMask = ((mask == 0) ? 1 : 0);
        int flatThreshold = 1 << block.buea.aebl() - 8;
        flat = 0;
        // flat is 1 when p1..p3 and q1..q3 all lie within 1 << (aebl() − 8) of p0/q0, i.e. within
        // 1 at 8 bits; p3/q3 are checked only for length 8 or more. flat stays 0 for size-4
        // filters.
        if (filterSize >= 8)
        {
            mask = 0;
            mask |= ((Math.Abs(p1 - p0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(q1 - q0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(p2 - p0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(q2 - q0) > flatThreshold) ? 1 : 0);
            if (length >= 8)
            {
                mask |= ((Math.Abs(p3 - p0) > flatThreshold) ? 1 : 0);
                mask |= ((Math.Abs(q3 - q0) > flatThreshold) ? 1 : 0);
            }
            flat = ((mask == 0) ? 1 : 0);
        }
        flatThreshold = 1 << block.buea.aebl() - 8;
        flat2 = 0;
        // flat2 extends the test to p4..p6 and q4..q6 and is computed only for size 16. Planes
        // other than 0 are capped at 8, so they never reach the shift-4 filter.
        if (filterSize >= 16)
        {
            mask = 0;
            mask |= ((Math.Abs(p6 - p0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(q6 - q0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(p5 - p0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(q5 - q0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(p4 - p0) > flatThreshold) ? 1 : 0);
            mask |= ((Math.Abs(q4 - q0) > flatThreshold) ? 1 : 0);
            flat2 = ((mask == 0) ? 1 : 0);
        }
    }
    /// <summary>
    /// Recentres samples around zero, builds a correction from 3·(q0 − p0), plus p1 − q1 when
    /// highEdgeVariance is set, and moves p0 and q0 toward each other. E.g. at 8 bits with p0 102,
    /// q0 110 and the flag clear: filter is 24, filter1 and filter2 are both 3, so q0 becomes 107
    /// and p0 becomes 105.
    /// </summary>
    private void ApplyNarrowFilter(bool highEdgeVariance, int x, int y, int plane, int deltaX, int deltaY, EncodedBlock block)
    {
        int q0 = context.GetBitStream()[plane, y, x];
        int q1 = context.GetBitStream()[plane, y + deltaY, x + deltaX];
        int p0 = context.GetBitStream()[plane, y - deltaY, x - deltaX];
        int signedP1 = context.GetBitStream()[plane, y - deltaY * 2, x - deltaX * 2] - (128 << block.buea.aebl() - 8);
        int signedP0 = p0 - (128 << block.buea.aebl() - 8);
        int signedQ0 = q0 - (128 << block.buea.aebl() - 8);
        int signedQ1 = q1 - (128 << block.buea.aebl() - 8);
        int filter = (highEdgeVariance ? ClampSigned(signedP1 - signedQ1, block) : 0);
        filter = ClampSigned(filter + 3 * (signedQ0 - signedP0), block);
        int filter1 = ClampSigned(filter + 4, block) >> 3;
        int filter2 = ClampSigned(filter + 3, block) >> 3;
        int newQ0 = ClampSigned(signedQ0 - filter1, block) + (128 << block.buea.aebl() - 8);
        int newP0 = ClampSigned(signedP0 + filter2, block) + (128 << block.buea.aebl() - 8);
        context.GetBitStream()[plane, y, x] = newQ0;
        context.GetBitStream()[plane, y - deltaY, x - deltaX] = newP0;
        // Without high edge variance, p1 and q1 also move, by filter1 halved with
        // RoundedShiftRight.
        if (!highEdgeVariance)
        {
            filter = BitMath.RoundedShiftRight(filter1, 1);
            int newQ1 = ClampSigned(signedQ1 - filter, block) + (128 << block.buea.aebl() - 8);
            int newP1 = ClampSigned(signedP1 + filter, block) + (128 << block.buea.aebl() - 8);
            context.GetBitStream()[plane, y + deltaY, x + deltaX] = newQ1;
            context.GetBitStream()[plane, y - deltaY * 2, x - deltaX * 2] = newP1;
        }
    }
    /// <summary>
    /// Keeps a value in the range of a recentred sample, e.g. −128..127 when aebl() is 8.
    /// </summary>
    private int ClampSigned(int value, EncodedBlock block)
    {
        int minimum = 0 - (1 << block.buea.aebl() - 1);
        int maximum = (1 << block.buea.aebl() - 1) - 1;
        return BitMath.Clamp(minimum, maximum, value);
    }
    /// <summary>
    /// Replaces the 2·radius samples at offsets −radius..radius−1 (0 is q0) with weighted sums over
    /// 2·radius + 1 taps, shifted right. Weight 2 on taps within centerWidth makes the weights
    /// total 1 &lt;&lt; shift in each reachable case: radius 3 gives 7 + 1 = 8, radius 2 gives 5 +
    /// 3 = 8, and radius 6 gives 13 + 3 = 16.
    /// </summary>
    private void ApplyWideFilter(int x, int y, int plane, int deltaX, int deltaY, int shift)
    {
        int radius = ((shift != 4) ? ((plane != 0) ? 2 : 3) : 6);
        int index;
        int position, tap, sum, centerWidth;
        if (shift == 3 && plane == 0)
        {
            centerWidth = 0;
        }
        else
        {
            centerWidth = 1;
        }
        // Outputs are buffered and written only after all of them are computed, so every sum uses
        // unfiltered samples.
        OffsetBuffer<int> filtered = new OffsetBuffer<int>(radius * 2, 2, true);
        for (position = 0 - radius; position < radius; position++)
        {
            sum = 0;
            for (tap = 0 - radius; tap <= radius; tap++)
            {
                // Taps past the ends repeat the outermost read sample; e.g. radius 3, position −3,
                // tap −3 gives −6, which is read at −4 (p3).
                int offset = BitMath.Clamp(0 - (radius + 1), radius, position + tap);
                int weight = ((Math.Abs(tap) <= centerWidth) ? 2 : 1);
                sum += context.GetBitStream()[plane, y + offset * deltaY, x + offset * deltaX] * weight;
            }
            filtered[position] = BitMath.RoundedShiftRight(sum, shift);
        }
        for (index = 0 - radius; index < radius; index++)
        {
            context.GetBitStream()[plane, y + index * deltaY, x + index * deltaX] = filtered[index];
        }
    }
}
