/*
 * Loop-filters pixel edges in byte planes and inverse-transforms a block's 16 DC values. Each
 * filter call names a pixel position and a step that crosses the edge there. A threshold test on
 * the pixels around it decides whether to filter, and a variance test chooses between a filter
 * that changes one or two pixels on each side and one that changes three. Per-pixel arithmetic is
 * looked up in CodecTables.Table00 at offset 1024. The inverse transforms write into the first
 * entry of each of 16 component arrays and zero the DC inputs they consume.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Loop filtering and inverse transforms for decoded macroblocks.
/// </summary>
internal sealed class BlockTransforms
{
    #region Fields

    /// <summary>
    /// These four values are only stored and returned; none of the static filter methods can read
    /// them.
    /// </summary>
    private bool filterEnabled;

    private byte alphaOffset;

    private byte betaOffset;

    private int qpIndex;

    #endregion

    #region Methods

    public bool GetFilterEnabled()
    {
        return this.filterEnabled;
    }

    public void SetFilterEnabled(bool value)
    {
        this.filterEnabled = value;
    }

    public byte GetAlphaOffset()
    {
        return this.alphaOffset;
    }

    public void SetAlphaOffset(byte value)
    {
        this.alphaOffset = value;
    }

    public byte GetBetaOffset()
    {
        return this.betaOffset;
    }

    public void SetBetaOffset(byte value)
    {
        this.betaOffset = value;
    }

    public int GetQpIndex()
    {
        return this.qpIndex;
    }

    public void SetQpIndex(int value)
    {
        this.qpIndex = value;
    }

    /// <summary>
    /// Applies the simple loop filter to the luma edges of a macroblock.
    /// </summary>
    /// <param name="context">The scan context holding planes and strides.</param>
    /// <param name="offset">The offset of the macroblock in the luma plane.</param>
    /// <param name="strengths">The filter level, interior limit and inner-edge flag.</param>
    /// <param name="filterLeft">Non-zero to filter the left macroblock edge.</param>
    /// <param name="filterTop">Non-zero to filter the top macroblock edge.</param>
    public static void FilterMacroblockEdges(
        ScanContext context,
        int offset,
        RgbColor4 strengths,
        int filterLeft,
        int filterTop)
    {
        int stride;
        int innerLimit;
        int level = strengths.GetRed();
        int innerEdges;
        int edgeLimit;
        int interiorLimit = strengths.GetGreen();
        innerEdges = strengths.GetBlue();
        stride = context.GetStrides()[0];

        // Level 0 turns filtering off for the whole macroblock before any limit is computed.
        if (level == 0)
        {
            return;
        }

        // With level 10 and interior limit 2, inner edges use threshold 2*10+2 = 22 and the
        // macroblock's outer edges use 26, so larger differences still count as filterable on
        // outer edges.
        innerLimit = 2 * level + interiorLimit;
        edgeLimit = innerLimit + 4;

        // Every column edge (x offsets 0, 4, 8, 12) is filtered before any row edge, so the row
        // passes below see pixels already changed by the column passes.
        if (filterLeft != 0)
        {
            FilterHorizontalSubblockEdges(context.GetPlanes()[0], offset, stride, edgeLimit);
        }

        if (innerEdges != 0)
        {
            FilterHorizontalSubblockEdges(context.GetPlanes()[0], offset + 4, stride, innerLimit);
            FilterHorizontalSubblockEdges(context.GetPlanes()[0], offset + 8, stride, innerLimit);
            FilterHorizontalSubblockEdges(context.GetPlanes()[0], offset + 12, stride, innerLimit);
        }

        if (filterTop != 0)
        {
            FilterVerticalSubblockEdges(context.GetPlanes()[0], offset, stride, edgeLimit);
        }

        if (innerEdges != 0)
        {
            FilterVerticalSubblockEdges(context.GetPlanes()[0], offset + 4 * stride, stride, innerLimit);
            FilterVerticalSubblockEdges(context.GetPlanes()[0], offset + 8 * stride, stride, innerLimit);
            FilterVerticalSubblockEdges(context.GetPlanes()[0], offset + 12 * stride, stride, innerLimit);
        }
    }

    /// <summary>
    /// Positions step down a column by stride (hstep) and the filter crosses each one with step 1,
    /// comparing pixels to its left and right; low variance selects the six-tap filter.
    /// </summary>
    public static void NormalFilterHorizontalEdge(IList<byte> data, int offset, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        MacroblockFilterLoop(16, data, offset, stride, 1, threshold, interiorLimit, hevThreshold);
    }

    /// <summary>
    /// Same positions as the normal version, but every filtered position goes through FilterCommon,
    /// with the variance result deciding whether the second pixel on each side also changes.
    /// </summary>
    public static void SimpleFilterHorizontalEdge(IList<byte> data, int offset, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        SubblockFilterLoop(16, data, offset, stride, 1, threshold, interiorLimit, hevThreshold);
    }

    /// <summary>
    /// Runs the normal loop over 8 positions in each of two planes, which share one stride but have
    /// separate offsets.
    /// </summary>
    public static void NormalFilterChromaHorizontalEdge(IList<byte> data1, IList<byte> data2, int offset1, int offset2, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        MacroblockFilterLoop(8, data1, offset1, stride, 1, threshold, interiorLimit, hevThreshold);
        MacroblockFilterLoop(8, data2, offset2, stride, 1, threshold, interiorLimit, hevThreshold);
    }

    public static void SimpleFilterChromaHorizontalEdge(IList<byte> data1, IList<byte> data2, int offset1, int offset2, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        SubblockFilterLoop(8, data1, offset1, stride, 1, threshold, interiorLimit, hevThreshold);
        SubblockFilterLoop(8, data2, offset2, stride, 1, threshold, interiorLimit, hevThreshold);
    }

    public static void FilterHorizontalSubblockEdges(IList<byte> data, int offset, int stride, int threshold)
    {
        // Walks 16 rows down from offset and filters across the boundary just left of each
        // position with step 1; each row needs two readable bytes before its position and one
        // after.
        for (int k = 0; k < 16; ++k)
        {
            if (NeedsSimpleFilter(data, offset + k * stride, 1, threshold))
            {
                FilterCommon(data, offset + k * stride, 1, true);
            }
        }
    }

    public static void InverseWalshTransform(short[][][] components, short[] dcoffsets)
    {
        // First pass combines each column of the 4x4 input (indices i, 4+i, 8+i, 12+i) with sums
        // and differences in place; results are cast to short, so values outside the short range
        // wrap.
        int i = 0;
        while (i < 4)
        {
            int k = dcoffsets[i] + dcoffsets[12 + i];
            int x1 = dcoffsets[4 + i] + dcoffsets[8 + i];
            int x2 = dcoffsets[4 + i] - dcoffsets[8 + i];
            int k0 = dcoffsets[i] - dcoffsets[12 + i];
            dcoffsets[i] = (short)(k + x1);
            dcoffsets[4 + i] = (short)(k0 + x2);
            dcoffsets[8 + i] = (short)(k - x1);
            dcoffsets[12 + i] = (short)(k0 - x2);
            i = i + 1;
        }

        i = 0;

        // Second pass does the same along each row, adds 3 and shifts right by 3, writes row i's
        // results to components[i][0..3][0] and zeroes the consumed inputs. With only dcoffsets[0]
        // = 8 set, the first pass puts 8 at indices 0, 4, 8 and 12, and every output becomes
        // (8+3)>>3 = 1.
        while (i < 4)
        {
            int k = dcoffsets[i * 4] + dcoffsets[i * 4 + 3] + 3;
            int x1 = dcoffsets[i * 4 + 1] + dcoffsets[i * 4 + 2];
            int x2 = dcoffsets[i * 4 + 1] - dcoffsets[i * 4 + 2];
            int k0 = dcoffsets[i * 4] - dcoffsets[i * 4 + 3] + 3;
            dcoffsets[i * 4] = 0;
            dcoffsets[i * 4 + 1] = 0;
            dcoffsets[i * 4 + 2] = 0;
            dcoffsets[i * 4 + 3] = 0;
            components[i][0][0] = (short)(k + x1 >> 3);
            components[i][1][0] = (short)(k0 + x2 >> 3);
            components[i][2][0] = (short)(k - x1 >> 3);
            components[i][3][0] = (short)(k0 - x2 >> 3);
            i = i + 1;
        }
    }

    public static void ApplyDcPrediction(short[][][] components, short[] dcoffsets)
    {
        // Matches InverseWalshTransform when the other 15 inputs are zero: dcoffsets[0] = 8 gives
        // 1 in all 16 outputs. Only dcoffsets[0] is cleared here.
        short pp = (short)(dcoffsets[0] + 3 >> 3);
        dcoffsets[0] = 0;
        for (int z = 0; z < 4; z++)
        {
            components[z][0][0] = pp;
            components[z][1][0] = pp;
            components[z][2][0] = pp;
            components[z][3][0] = pp;
        }
    }

    /// <summary>
    /// Positions step along a row by 1 and the filter crosses each one with step stride, comparing
    /// pixels above and below it.
    /// </summary>
    public static void NormalFilterVerticalEdge(IList<byte> data, int offset, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        MacroblockFilterLoop(16, data, offset, 1, stride, threshold, interiorLimit, hevThreshold);
    }

    /// <summary>
    /// Like the normal vertical version, but every filtered position uses FilterCommon, with the
    /// variance result choosing how many pixels change.
    /// </summary>
    public static void SimpleFilterVerticalEdge(IList<byte> data, int offset, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        SubblockFilterLoop(16, data, offset, 1, stride, threshold, interiorLimit, hevThreshold);
    }

    /// <summary>
    /// Runs the normal loop over 8 positions in each of two planes that share one stride but have
    /// their own offsets.
    /// </summary>
    public static void NormalFilterChromaVerticalEdge(IList<byte> data1, IList<byte> data2, int offset1, int offset2, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        MacroblockFilterLoop(8, data1, offset1, 1, stride, threshold, interiorLimit, hevThreshold);
        MacroblockFilterLoop(8, data2, offset2, 1, stride, threshold, interiorLimit, hevThreshold);
    }

    public static void SimpleFilterChromaVerticalEdge(IList<byte> data1, IList<byte> data2, int offset1, int offset2, int stride, int threshold, int interiorLimit, int hevThreshold)
    {
        SubblockFilterLoop(8, data1, offset1, 1, stride, threshold, interiorLimit, hevThreshold);
        SubblockFilterLoop(8, data2, offset2, 1, stride, threshold, interiorLimit, hevThreshold);
    }

    public static void FilterVerticalSubblockEdges(IList<byte> data, int offset, int stride, int threshold)
    {
        // Walks 16 columns across from offset and compares pixels above and below each position
        // through a step of stride; the two rows above and the one row below must exist in data.
        for (int k = 0; k < 16; ++k)
        {
            if (NeedsSimpleFilter(data, offset + k, stride, threshold))
            {
                FilterCommon(data, offset + k, stride, true);
            }
        }
    }

    private static int ClampSigned(int data, byte[] table, int offset)
    {
        // Returns the table byte minus 128; with offset 1024, an input of -128 reads index 1024.
        // Callers must keep offset + data + 128 inside the table.
        return table[offset + data + 128] - 128;
    }

    private static void FilterCommon(
        IList<byte> data,
        int start,
        int step,
        bool useOuterTaps)
    {
        // Call the two pixels before start p1 and p0 (one step apart), the pixel at start q0 and
        // the next one q1. The filter value starts as 3*(q0-p0), adds the looked-up p1-q1
        // difference when useOuterTaps is set, and is looked up again.
        int a1;

        byte Vna = data[start + -2 * step];
        byte Vnb = data[start + -1 * step];
        int Vnc = data[start + 0];
        int Vne = data[start + 1 * step];
        byte[] clip_tab_p = CodecTables.Table00;
        a1 = 3 * (Vnc - Vnb);
        if (useOuterTaps)
        {
            a1 += ClampSigned(Vna - Vne, clip_tab_p, 1024);
        }

        a1 = ClampSigned(a1, clip_tab_p, 1024);
        // Wna is subtracted from q0 and Wnb is added to p0. Each is the filter value plus 4 or 3,
        // passed with 127 through MathUtil3.Min, then shifted right by 3.
        int Wna = MathUtil3.Min(a1 + 4, 127) >> 3;

        int Wnb = MathUtil3.Min(a1 + 3, 127) >> 3;

        data[start - step] = clip_tab_p[1024 + Vnb + Wnb];
        data[start + 0] = clip_tab_p[1024 + Vnc - Wna];

        // Without the outer taps, p1 and q1 also move, by q0's share halved and rounded up; a
        // share of 3 moves them by 2.
        if (!useOuterTaps)
        {
            a1 = Wna + 1 >> 1;

            data[start + -2 * step] = clip_tab_p[1024 + Vna + a1];

            data[start + 1 * step] = clip_tab_p[1024 + Vne - a1];
        }
    }

    private static void FilterSixTaps(
        IList<byte> data,
        int start,
        int step)
    {
        int a1;

        byte[] clip_tab_p = CodecTables.Table00;

        byte Vnb = data[start + -3 * step];

        byte Vnc = data[start + -2 * step];
        byte Vne = data[start + -1 * step];

        int Vnf = data[start + 0];
        int Vng = data[start + 1 * step];
        int Vnh = data[start + 2 * step];

        // The filter value is the looked-up difference of the second pixels on each side, plus 3
        // times the step across the edge, looked up again.
        a1 = ClampSigned(Vnc - Vng, clip_tab_p, 1024);
        a1 = ClampSigned(a1 + 3 * (Vnf - Vne), clip_tab_p, 1024);

        // The shares are rounded 27/128, 18/128 and 9/128 of the filter value, applied to the
        // nearest, second and third pixel on each side. A value of 10 gives (270+63)>>7 = 2,
        // (180+63)>>7 = 1 and (90+63)>>7 = 1.
        int Wna = a1 * 27 + 63 >> 7;
        int Wnb = a1 * 18 + 63 >> 7;
        int Wnc = a1 * 9 + 63 >> 7;

        data[start + -3 * step] = clip_tab_p[1024 + Vnb + Wnc];
        data[start + -2 * step] = clip_tab_p[1024 + Vnc + Wnb];
        data[start + -1 * step] = clip_tab_p[1024 + Vne + Wna];
        data[start + 0] = clip_tab_p[1024 + Vnf - Wna];
        data[start + 1 * step] = clip_tab_p[1024 + Vng - Wnb];
        data[start + 2 * step] = clip_tab_p[1024 + Vnh - Wnc];
    }

    private static bool IsHighEdgeVariance(
        IList<byte> data,
        int start,
        int step,
        int magic)
    {
        byte a = data[start + -2 * step];
        byte b = data[start + -1 * step];
        byte c = data[start + 0];
        byte d = data[start + 1 * step];

        int val1 = a; int val2 = b; int val3 = c; int val4 = d;
        // The result is true when either side's step between its two pixels nearest the edge
        // exceeds magic; |p1-p0| = 5 with magic 4 returns true without checking the other side.
        if (System.Math.Abs(val1 - val2) <= magic)
        {
            return System.Math.Abs(val4 - val3) > magic;
        }

        return true;
    }

    private static void MacroblockFilterLoop(int count, IList<byte> data, int start, int hstep, int vstep, int threshold, int interiorLimit, int hevThreshold)
    {
        // Position k is start + k*hstep, and the filter crosses it with vstep. NeedsNormalFilter
        // reads four pixels on each side, so data must hold them. High variance changes only the
        // nearest pixel on each side; otherwise the six-tap filter changes three.
        for (int k = 0; k < count; ++k)
        {
            if (NeedsNormalFilter(data, start + k * hstep, vstep, threshold, interiorLimit))
            {
                if (IsHighEdgeVariance(data, start + k * hstep, vstep, hevThreshold))
                {
                    FilterCommon(data, start + k * hstep, vstep, true);
                }
                else
                {
                    FilterSixTaps(data, start + k * hstep, vstep);
                }
            }
        }
    }

    private static void SubblockFilterLoop(int count, IList<byte> data, int start, int hstep, int vstep, int threshold, int interiorLimit, int hevThreshold)
    {
        for (int k = 0; k < count; ++k)
        {
            if (NeedsNormalFilter(data, start + k * hstep, vstep, threshold, interiorLimit))
            {
                // The variance result becomes useOuterTaps, so high variance changes only the
                // nearest pixel on each side and low variance also moves the second.
                bool hev = IsHighEdgeVariance(data, start + k * hstep, vstep, hevThreshold);
                FilterCommon(data, start + k * hstep, vstep, hev);
            }
        }
    }

    private static bool NeedsNormalFilter(
        IList<byte> data,
        int start,
        int step,
        int threshold,
        int magimax)
    {
        byte Vna = data[start + -4 * step];
        byte Vnb = data[start + -3 * step];
        byte Vnc = data[start + -2 * step];
        byte u = data[start + -1 * step];
        int Vnf = data[start + 0];
        int Vne = data[start + 1 * step];
        int p = data[start + 2 * step];
        int Vnh = data[start + 3 * step];

        // The edge needs the simple test at threshold to pass, and every neighbouring step within
        // each side (four pixels per side) must be at most magimax; a single step of magimax+1
        // rejects the edge.
        if (NeedsSimpleFilter(data, start, step, threshold))
        {
            if (Math.Abs(Vna - Vnb) <= magimax && Math.Abs(Vnb - Vnc) <= magimax
                && Math.Abs(Vnc - u) <= magimax && Math.Abs(Vnh - p) <= magimax && Math.Abs(p - Vne) <= magimax)
            {
                return Math.Abs(Vne - Vnf) <= magimax;
            }
        }

        return false;
    }

    private static bool NeedsSimpleFilter(
        IList<byte> data,
        int start,
        int step,
        int threshold)
    {
        byte Vna = data[start + -2 * step];
        byte Vnb = data[start + -1 * step];
        int Vnc = data[start + 0];
        int Vne = data[start + 1 * step];
        // The step across the edge counts twice and the outer step counts half. For p1=10, p0=20,
        // q0=24 and q1=30, this gives 2*4 + (20>>1) = 18, which passes a threshold of 22.
        return 2 * Math.Abs(Vnb - Vnc) + (Math.Abs(Vna - Vne) >> 1) <= threshold;
    }

    #endregion
}
