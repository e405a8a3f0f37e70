/*
 * Converts a Pen2 into a System.Drawing.Pen by copying width, caps, join, miter limit, dash
 * settings and alignment. For custom dash styles, the dash pattern is first normalized by dropping
 * non-positive entries. Fewer than two entries fall back to a solid line. Otherwise the dash
 * offset is wrapped into one pattern period, and a round or square start cap may be switched to
 * flat when the offset lands near the end of a gap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

[MetadataAttribute("Manual porting by design.")]
internal sealed class DashPenFactory
{
    /// <summary>
    /// Get System.Drawing.Pen from <see cref="Pen2"/>
    /// </summary>
    /// <param name="pen">Source <see cref="Pen2"/></param>
    /// <returns>Converted <see cref="System.Drawing.Pen"/></returns>
    internal static System.Drawing.Pen CreatePen(Pen2 pen)
    {
        // The converted brush is disposed when the method returns, after the pen has been built
        // from it.
        using (Brush brush = BrushConverter.ConvertBrush(pen.Brush()))
        {
            System.Drawing.Pen sysPen = new System.Drawing.Pen(brush);
            sysPen.Width = pen.Width();
            sysPen.StartCap = pen.StartCap();
            sysPen.EndCap = pen.EndCap();
            sysPen.LineJoin = pen.LineJoin();
            sysPen.MiterLimit = pen.MiterLimit();
            sysPen.DashOffset = pen.DashOffset();
            sysPen.DashCap = pen.DashCap();
            sysPen.Alignment = pen.Alignment();
            sysPen.DashStyle = pen.DashStyle();
            if (pen.DashStyle() == DashStyle.Custom)
            {
                ApplyDashPattern(sysPen, pen.DashPattern());
            }

            // The compound array is copied only when it has entries and the alignment is not
            // Inset.
            if (pen.CompoundArray().Length > 0 && sysPen.Alignment != PenAlignment.Inset)
            {
                sysPen.CompoundArray = pen.CompoundArray();
            }

            return sysPen;
        }
    }

    private static void ApplyDashPattern(Pen a, float[] b)
    {
        b = NormalizeDashPattern(b);
        // A normalized pattern of zero or one entry cannot alternate dash and gap, so the style is
        // reset to Solid.
        if (b == null || b.Length <= 1)
        {
            a.DashStyle = DashStyle.Solid;
        }
        else
        {
            a.DashPattern = b;
            float num = 0f;
            float[] array = b;
            foreach (float num2 in array)
            {
                num += num2;
            }

            if (!FloatComparer.aswe(num, 0f))
            {
                // The offset is reduced to one period of the pattern. Example: pattern {6, 3} with
                // offset 20 gives 20 % 9 = 2.
                a.DashOffset %= num;
                AdjustStartCap(a, a.DashOffset);
            }
        }
    }

    /// <summary>
    /// Drops zero and negative entries, and merges a positive entry that follows one into the
    /// previous kept entry. Example: {4, 0, 2, 3} becomes {6, 3}. The result holds the kept
    /// entries, but at least one entry.
    /// </summary>
    private static float[] NormalizeDashPattern(float[] a)
    {
        if (a == null || a.Length == 0)
        {
            return a;
        }

        int num = CountNonPositive(a);
        if (num == 0)
        {
            return a;
        }

        // Sized for the positive entries, with a minimum of one, so an all-non-positive input
        // still yields an array.
        float[] array = new float[Math.Max(a.Length - num, 1)];
        int num2 = 0;
        bool flag = false;
        foreach (float num3 in a)
        {
            if (num3 > 0f)
            {
                // Only a positive entry that follows a skipped one is merged. With a leading skip
                // (num2 == 0) it is kept on its own. Example: {0, 4, 2} becomes {4, 2}.
                if (flag && num2 > 0)
                {
                    array[num2 - 1] += num3;
                }
                else
                {
                    array[num2++] = num3;
                }

                flag = false;
            }
            else
            {
                flag = true;
            }
        }

        // If every entry was non-positive, the result is a single 0, which ApplyDashPattern treats
        // as solid.
        Array.Resize(ref array, Math.Max(num2, 1));
        return array;
    }

    private static int CountNonPositive(float[] a)
    {
        int num = 0;
        foreach (float num2 in a)
        {
            if (num2 <= 0f)
            {
                num++;
            }
        }

        return num;
    }

    private static void AdjustStartCap(Pen a, float b)
    {
        bool num = a.StartCap == LineCap.Round || a.StartCap == LineCap.Square;
        bool flag = a.DashCap == DashCap.Flat;
        // This only applies to a round or square start cap combined with a flat dash cap.
        if (!num || !flag)
        {
            return;
        }

        float num2 = 0f;
        bool flag2 = false;
        // The loop walks the pattern, subtracting each entry until the offset falls inside one.
        // Odd indices are gaps.
        for (int i = 0; i < a.DashPattern.Length; i++)
        {
            num2 = a.DashPattern[i];
            flag2 = i % 2 != 0;
            if (b < num2)
            {
                break;
            }

            b -= num2;
        }

        // Example: pattern {6, 3} and offset 8.5. The walk leaves 2.5 inside the gap of 3, so 3 -
        // 2.5 = 0.5 is passed to FloatComparer.aswe, and when it holds the start cap becomes Flat.
        if (flag2 && FloatComparer.aswe(num2 - b, 0.5f))
        {
            a.StartCap = LineCap.Flat;
        }
    }
}
