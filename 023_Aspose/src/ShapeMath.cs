/// <summary>
/// Geometry helpers that pick coordinates or edges by a side, order curve cursors by position, and
/// walk linked endpoints for a segment. The low bit from GetParity drives the pick, tolerance and
/// MatchesParity methods, so odd and even sides choose opposite members.
/// </summary>
internal sealed class ShapeMath

{

    /// <summary>
    /// For a non-negative value, returns 0.5 halved once per shift before the value reaches zero,
    /// then scaled by 1 + 2*index, and sets parity to the low bit. Example: 5 gives parity 1, two
    /// shifts and index 1, so 0.125 * 3 = 0.375; 0 and 1 return 0.5.
    /// </summary>
    public static double ComputeFraction(int value, ref int parity)

    {

        double fraction = 0.5;

        parity = value & 1;

        int half = value >> 1;

        int bits = 0;

        while ((value = value >> 1) != 0)

        {

            fraction /= 2;

            bits++;

        }

        if (bits != 0)

        {

            // index is half minus one masked to bits bits, so 6 (half 3, bits 2) gives index 2 and
            // 0.125 * 5 = 0.625.
            int index = (half - 1) & ((1 << bits) - 1);

            fraction += fraction * 2 * index;

        }

        return fraction;

    }



    public static int GetParity(SideResult side)

    {

        return ((int)side) & 0x01;

    }



    /// <summary>
    /// Odd sides take hfp and even sides take hfo; the Inverse variant swaps the choice.
    /// </summary>
    public static float PickByParity(Arc arc, SideResult side)

    {

        return GetParity(side) != 0 ? arc.hfp : arc.hfo;

    }



    public static float PickByParityInverse(Arc arc, SideResult side)

    {

        return GetParity(side) == 0 ? arc.hfp : arc.hfo;

    }



    public static double PickRangeByParity(Bounds bounds, SideResult side)

    {

        return GetParity(side) != 0 ? bounds.v() : bounds.d();

    }



    public static double PickRangeByParityInverse(Bounds bounds, SideResult side)

    {

        return GetParity(side) == 0 ? bounds.v() : bounds.d();

    }



    public static float GetMargin(FloatRect rect, SideResult side)

    {

        switch (side)

        {

            case SideResult.Left:

                return rect.left;

            case SideResult.Top:

                return rect.top;

            case SideResult.Right:

                return rect.right;

            case SideResult.Bottom:

                return rect.bottom;

            // Any value other than the four single sides yields 0.
            default:

                return 0f;

        }

    }



    /// <summary>
    /// Even sides test hfp against top to bottom, and odd sides test hfo against left to right.
    /// </summary>
    public static bool IsWithinTolerance(FloatRect rect, Arc arc, SideResult side)

    {

        return GetParity(side) == 0

            ? ApproxMath.IsWithinSingleRange(rect.top, arc.hfp, rect.bottom)

            : ApproxMath.IsWithinSingleRange(rect.left, arc.hfo, rect.right);

    }



    /// <summary>
    /// True when none of the bits of SideResult.Right are set in side.
    /// </summary>
    public static bool IsFlagTwoClear(SideResult side)

    {

        return (side & SideResult.Right) == 0;

    }



    /// <summary>
    /// Sorts ascending by hfo, and the Reversed variants sort descending; NaN compares equal to
    /// anything.
    /// </summary>
    public static int CompareVertical(CurveCursor first, CurveCursor second)

    {

        if (first.curveSegment.hfo > second.curveSegment.hfo)

        {

            return 1;

        }

        if (first.curveSegment.hfo < second.curveSegment.hfo)

        {

            return -1;

        }

        return 0;

    }



    public static int CompareVerticalReversed(CurveCursor first, CurveCursor second)

    {

        if (second.curveSegment.hfo > first.curveSegment.hfo)

        {

            return 1;

        }

        if (second.curveSegment.hfo < first.curveSegment.hfo)

        {

            return -1;

        }

        return 0;

    }



    public static int CompareHorizontal(CurveCursor first, CurveCursor second)

    {

        if (first.curveSegment.hfp > second.curveSegment.hfp)

        {

            return 1;

        }

        if (first.curveSegment.hfp < second.curveSegment.hfp)

        {

            return -1;

        }

        return 0;

    }



    public static int CompareHorizontalReversed(CurveCursor first, CurveCursor second)

    {

        if (second.curveSegment.hfp > first.curveSegment.hfp)

        {

            return 1;

        }

        if (second.curveSegment.hfp < first.curveSegment.hfp)

        {

            return -1;

        }

        return 0;

    }



    public static bool MatchesParity(Bounds bounds, SideResult side)

    {

        bool positive = PickRangeByParityInverse(bounds, side) > 0;

        // Addition binds before &, so expected is true when (int)side mod 4 is 1 or 2, and it must
        // agree with the sign of the inverse-parity range.
        bool expected = ((int)side + 1 & 2) != 0;

        return positive == expected;

    }



    /// <summary>
    /// Walks the chain through nej, starting at start itself, and skips endpoints whose nem() is
    /// true. It returns the first non-null segment that ner gives, and repeats the whole walk up to
    /// ten times before returning null.
    /// </summary>
    public static Segment2D FindFirstCandidate(Endpoint start)

    {

        for (int attempt = 0; attempt < 10; attempt++)

        {

            Endpoint current = start;

            Endpoint next;

            do

            {

                if (!current.nem())

                {

                    Segment2D segment = current.ner(start);

                    if (segment != null)

                    {

                        return segment;

                    }

                }

                next = current.nej();

                current = next;

            }

            while (next != null);

        }

        return null;

    }

}
