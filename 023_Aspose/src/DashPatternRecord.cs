/*
 * Cuts path contours into dashes from an even-length on/off pattern in which even indices are
 * dashes and odd indices are gaps. The constructor validates and copies the pattern, then turns
 * the offset into a starting segment and the length left in it. qUBiFd walks each contour from
 * that point and emits dash pieces. AddDash trims each piece by any negative start and end offsets
 * before adding it.
 */
using System;

internal sealed class DashPatternRecord : qUB
{
    private float[] pattern;

    private int count;

    private float dashOffset;

    private float period;

    private float firstRemaining;

    private int firstIndex;

    private float? startOffset;

    private float? endOffset;

    public DashPatternRecord(float[] dashes, int count, float offset, float? startOffset = null, float? endOffset = null)
    {
        if (dashes == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596876582), ResourceCache.Lookup(596876589));
        }
        // The pattern needs an even number of entries, at least two, all within dashes; only the
        // first count entries are used.
        if (count <= 1 || (count & 1) != 0 || count > dashes.Length)
        {
            throw new ArgumentException(ResourceCache.Lookup(596876657), ResourceCache.Lookup(596876610));
        }
        this.startOffset = startOffset;
        this.endOffset = endOffset;
        pattern = new float[count];
        this.count = count;
        float total = 0f;
        for (int index = 0; index < count; index++)
        {
            if (dashes[index] < 0f)
            {
                throw new ArgumentException(ResourceCache.Lookup(596876617), ResourceCache.Lookup(596876459));
            }
            pattern[index] = dashes[index];
            total += dashes[index];
        }
        // A zero total would keep the walk from ever advancing, so it is rejected along with
        // non-finite values.
        if (total <= 0f || !FixedPoint.IsFinite(offset) || !FixedPoint.IsFinite(total))
        {
            throw new ArgumentException(ResourceCache.Lookup(596876446));
        }
        SetOffset(offset, total);
    }

    public override bool qUBiFd(GraphicsPath2 output, GraphicsPath2 source, PUn pen, FloatRect bounds)
    {
        if (firstRemaining < 0f)
        {
            return false;
        }

        GUz contour;
        int index;
        bool dashAdded;
        float[] dashes = pattern;
        float dashTotal = 0f;
        contour = new GUz(source, false);
        bool skipFirst;
        float contourLength;
        do
        {
            skipFirst = contour.irb();
            dashAdded = false;
            contourLength = contour.d();
            index = firstIndex;
            // Running estimate of dashes emitted: length times pattern pairs over the period. A
            // 600-long contour with pattern [4, 2] adds 100, and past one million the output is
            // cleared and the call fails.
            dashTotal += contourLength * (count >> 1) / period;
            if (dashTotal > 1E+06f)
            {
                output.iea();
                return false;
            }
            double position = 0.0;
            double segment = firstRemaining;
            while (position < contourLength)
            {
                dashAdded = false;
                if (IsDash(index) && segment > 0.0 && !skipFirst)
                {
                    dashAdded = true;
                    AddDash(contour, (float)position, (float)(position + segment), output, true, source.idr());
                }
                position += segment;
                skipFirst = false;
                index++;
                if (index == count)
                {
                    index = 0;
                }
                segment = dashes[index];
            }
            // When contour.irb() is true, the first segment is skipped during the walk and drawn
            // here at the end instead. It is joined to the last dash when the walk ended inside
            // one.
            if (contour.irb() && IsDash(firstIndex) && firstRemaining > 0f)
            {
                AddDash(contour, 0f, firstRemaining, output, !dashAdded, source.idr());
            }
        } while (contour.v());

        return true;
    }

    private bool AddDash(GUz contour, float start, float end, GraphicsPath2 output, bool startNewFigure, BUn joinType)
    {
        if (joinType != BUn.Diffuse)
        {
            end = Math.Min(end, contour.d());
            // Only negative start and end offsets trim the dash, each by its magnitude, so a
            // 10..14 dash with both offsets at -1 becomes 11..13.
            float startInset = (startOffset.HasValue && startOffset.Value < 0f) ? Math.Abs(startOffset.Value) : 0f;
            float endInset = (endOffset.HasValue && endOffset.Value < 0f) ? Math.Abs(endOffset.Value) : 0f;
            float remaining = end - start - startInset - endInset;
            float minimumLength = 0.01f;
            if (remaining >= minimumLength)
            {
                start += startInset;
                end -= endInset;
            }
            else
            {
                // Too short to trim, so a 0.01-long piece is placed at the midpoint instead:
                // 10..11.5 with both insets at 1 becomes 10.75..10.76.
                start += (end - start) / 2f;
                end = start + minimumLength;
            }
            if (end + endInset > contour.d())
            {
                return false;
            }
            if (startInset > 0f || endInset > 0f)
            {
                startNewFigure = true;
            }
        }
        return contour.d(start, end, output, startNewFigure);
    }

    private static bool IsDash(int index)
    {
        // True for even indices, because shifting ~index left by 31 keeps only its lowest bit.
        return (~index << 31) != 0;
    }

    /// <summary>
    /// Subtracts whole segments until the offset falls inside one, then returns what is left of
    /// that segment. For [4, 2] and offset 5 this gives index 1 with 1 left; an offset of exactly 4
    /// stays in index 0 with 0 left.
    /// </summary>
    private static float FindSegment(float[] dashes, float offset, out int index, int count)
    {
        for (int current = 0; current < count; current++)
        {
            if (offset > dashes[current])
            {
                offset -= dashes[current];
                continue;
            }
            index = current;
            return dashes[current] - offset;
        }
        index = 0;
        return dashes[0];
    }

    private void SetOffset(float offset, float length)
    {
        period = length;
        if (offset < 0f)
        {
            // A negative offset counts back from the end of the period, so with total 6 both -1
            // and -7 become 5. Offsets at or beyond the total wrap, so 8 becomes 2.
            offset = 0f - offset;
            if (offset > length)
            {
                offset %= length;
            }
            offset = length - offset;
            if (offset == length)
            {
                offset = 0f;
            }
        }
        else if (offset >= length)
        {
            offset %= length;
        }
        dashOffset = offset;
        firstRemaining = FindSegment(pattern, dashOffset, out firstIndex, count);
    }
}
