/*
 * Builds one transformed PathFigure per text line, splitting the lines into up to three
 * consecutive sections that use figures[0], figures[1] and figures[2]. Layout creates a one-shot
 * instance whose Run fills result in the order top, middle, bottom. The order matters because
 * LayoutTop stores topInset and LayoutBottom starts from it. Top and bottom lines are scaled about
 * the point from GeometryHelper3.evjb, using insets that change by the gap between neighbouring
 * lines; middle lines are shifted by accumulated gaps and scaled by fixed factors.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class TextPathLayout
{
    /// <summary>
    /// The first longerSections sections hold linesPerSection + 1 lines each, and the remaining
    /// sections hold linesPerSection.
    /// </summary>
    private readonly int linesPerSection;

    private readonly int longerSections;

    private readonly float heightScale;

    private readonly float widthScale;

    /// <summary>
    /// Written by LayoutTop and read by LayoutBottom. It stays 0 when there is no top figure or the
    /// top section is empty.
    /// </summary>
    private float topInset;

    private readonly PathFigure[] figures;

    private System.Drawing.RectangleF bounds;

    /// <summary>
    /// Indexed like lineBounds; the slots of a section with no figure stay null.
    /// </summary>
    private PathFigure[] result;

    private readonly List<System.Drawing.RectangleF> lineBounds;

    private TextPathLayout(List<System.Drawing.RectangleF> lines, System.Drawing.RectangleF area, PathFigure[] sectionFigures, int perSection, int longer, float vertical, float horizontal)
    {
        lineBounds = lines;
        bounds = area;
        figures = sectionFigures;
        linesPerSection = perSection;
        longerSections = longer;
        heightScale = vertical;
        widthScale = horizontal;
    }

    internal static PathFigure[] Layout(List<System.Drawing.RectangleF> lines, System.Drawing.RectangleF area, PathFigure[] sectionFigures, int perSection, int longer, float vertical, float horizontal)
    {
        TextPathLayout layout = new TextPathLayout(lines, area, sectionFigures, perSection, longer, vertical, horizontal);
        return layout.Run();
    }

    private PathFigure[] Run()
    {
        result = new PathFigure[lineBounds.Count];
        LayoutTop();
        LayoutMiddle();
        LayoutBottom();
        return result;
    }

    private float[] ComputeGaps(int first, int last)
    {
        if (first == last)
        {
            return null;
        }

        // Holds one gap per adjacent pair of lines, so count minus one entries. A single line
        // returns null, and callers index the array only when there is more than one line.
        float[] gaps = new float[last - first + 1 - 1];
        for (int i = first; i < last; i++)
        {
            float height = lineBounds[i].Height;
            System.Drawing.RectangleF rectangleF = lineBounds[i + 1];
            float nextHeight = rectangleF.Height;
            gaps[i - first] = ComputeGap(height, nextHeight);
        }

        return gaps;
    }

    private static float ComputeGap(float height, float nextHeight)
    {
        // A height that is zero, negative or NaN gives no gap.
        if (!(height > 0f))
        {
            return 0f;
        }

        // For heights 10 and 20 this gives 3.49 + 13.03 = 16.52.
        return 0.34897205f * height + 0.65132874f * nextHeight;
    }

    private float ComputeMiddleOffset(int first, int last)
    {
        if (first == last)
        {
            return 0f;
        }

        System.Drawing.RectangleF rectangleF = lineBounds[first];
        float firstHeight = rectangleF.Height;
        float restHeight = 0f;
        for (int i = first + 1; i <= last; i++)
        {
            float previous = restHeight;
            rectangleF = lineBounds[i];
            restHeight = previous + rectangleF.Height;
        }

        // For heights 10, 20 and 30 this is 1.5 - 25 = -23.5, which becomes the vertical offset of
        // the first middle line.
        return firstHeight * 0.15f - restHeight * 0.5f;
    }

    private void LayoutTop()
    {
        if (figures.Length < 1)
        {
            return;
        }

        PointF origin = GeometryHelper3.evjb(bounds);
        int first = GetFirstIndex(0);
        int last = GetLastIndex(0, first);
        IndexRange range = new IndexRange(last, first);
        int count = last - first + 1;
        if (count <= 0)
        {
            return;
        }

        bool clockwise = IsClockwise(0);
        float[] gaps = ComputeGaps(first, last);
        float[] insets = new float[count];
        float totalHeight = SumHeights(first, last, gaps);
        // With several lines, the inset starts from the summed heights times heightScale. A single
        // line gets half of what widthScale leaves: height 100 and widthScale 0.6 give (100 - 60)
        // / 2 = 20.
        float inset = ((count > 1) ? (totalHeight * heightScale) : ((bounds.Height - bounds.Height * widthScale) / 2f));
        // For wide bounds with several lines, the inset is reduced by the aspect ratio; width 200
        // and height 100 halve it.
        if (count > 1 && bounds.Width > bounds.Height)
        {
            inset *= bounds.Height / bounds.Width;
        }

        topInset = inset;
        // Counter-clockwise figures take the gaps in mirrored order, to match the slot reversal at
        // the end.
        if (!clockwise && gaps != null)
        {
            Array.Reverse(gaps);
        }

        // Each visited index records the running inset; visiting any index above first then
        // subtracts the gap below it, scaled by heightScale.
        foreach (int index in range)
        {
            insets[index - first] = inset;
            if (index > first)
            {
                inset -= gaps[index - first - 1] * heightScale;
            }
        }

        // Horizontal insets start from the inset stored for the last line, multiplied by width
        // over height.
        float sideInset = insets[last - first] * (bounds.Width / bounds.Height);
        float[] sideInsets = new float[count];
        foreach (int index in range)
        {
            sideInsets[index - first] = sideInset;
            if (index > first)
            {
                sideInset -= gaps[index - first - 1] * heightScale;
            }
        }

        foreach (int index in range)
        {
            PathFigure figure = figures[0].copi();
            float verticalInset = insets[index - first];
            float horizontalInset = sideInsets[index - first];
            float scaleY = (bounds.Height - 2f * verticalInset) / bounds.Height;
            // The last line uses scaleY on both axes; height 100 with inset 20 gives a scaleY of
            // 0.6.
            float scaleX = ((index != last) ? ((bounds.Width - 2f * horizontalInset) / bounds.Width) : scaleY);
            TransformMatrix matrix = new TransformMatrix();
            ApplyScale(matrix, origin, scaleX, scaleY);
            figure.copg(matrix);
            result[index] = figure;
        }

        if (!clockwise)
        {
            // Reverses the top section's slots only.
            Array.Reverse(result, first, count);
        }
    }

    private void LayoutBottom()
    {
        if (figures.Length < 3)
        {
            return;
        }

        PointF origin = GeometryHelper3.evjb(bounds);
        int first = GetFirstIndex(2);
        int last = GetLastIndex(2, first);
        IndexRange range = new IndexRange(first, last);
        int count = last - first + 1;
        if (count <= 0)
        {
            return;
        }

        float[] gaps = ComputeGaps(first, last);
        float[] insets = new float[count];
        // Continues from the top section's starting inset, walking from first to last and
        // subtracting each following gap.
        float inset = topInset;
        foreach (int index in range)
        {
            insets[index - first] = inset;
            if (index < last)
            {
                inset -= gaps[index - first] * heightScale;
            }
        }

        float sideInset = insets[0] * (bounds.Width / bounds.Height);
        float[] sideInsets = new float[count];
        foreach (int index in range)
        {
            sideInsets[index - first] = sideInset;
            if (index < last)
            {
                sideInset -= gaps[index - first] * heightScale;
            }
        }

        foreach (int index in range)
        {
            PathFigure figure = figures[2].copi();
            float verticalInset = insets[index - first];
            float horizontalInset = sideInsets[index - first];
            float scaleY = (bounds.Height - 2f * verticalInset) / bounds.Height;
            // Mirrors the top section: here the first line, not the last, is scaled uniformly.
            float scaleX = ((index != first) ? ((bounds.Width - 2f * horizontalInset) / bounds.Width) : scaleY);
            TransformMatrix matrix = new TransformMatrix();
            ApplyScale(matrix, origin, scaleX, scaleY);
            figure.copg(matrix);
            result[index] = figure;
        }
    }

    private void LayoutMiddle()
    {
        if (figures.Length < 2)
        {
            return;
        }

        System.Drawing.PointF origin = GeometryHelper3.evjb(bounds);
        int first = GetFirstIndex(1);
        int last = GetLastIndex(1, first);
        IndexRange range = new IndexRange(first, last);
        if (last - first + 1 <= 0)
        {
            return;
        }

        // Middle lines ignore insets; every one of them uses widthScale and heightScale unchanged.
        float horizontalScale = widthScale;
        float verticalScale = heightScale;
        float offset = ComputeMiddleOffset(first, last);
        foreach (int index in range)
        {
            PathFigure figure = figures[1].copi();
            if (index > first)
            {
                System.Drawing.RectangleF rectangleF = lineBounds[index - 1];
                float height = rectangleF.Height;
                rectangleF = lineBounds[index];
                float nextHeight = rectangleF.Height;
                float gap = ComputeGap(height, nextHeight);
                // Continuing the -23.5 example, the second line moves to -23.5 + 16.52 = -6.98 and
                // the third to about 19.54.
                offset += gap;
            }

            float scaleX = horizontalScale;
            float scaleY = verticalScale;
            TransformMatrix matrix = new TransformMatrix();
            // Appended ahead of the ApplyScale steps, so it applies before them.
            matrix.elfp(0f, offset, MatrixOrder.Append);
            ApplyScale(matrix, origin, scaleX, scaleY);
            figure.copg(matrix);
            result[index] = figure;
        }
    }

    private int GetFirstIndex(int section)
    {
        if (section >= longerSections)
        {
            return longerSections + section * linesPerSection;
        }

        return section * (linesPerSection + 1);
    }

    private int GetLastIndex(int section, int first)
    {
        return first - 1 + ((section < longerSections) ? (linesPerSection + 1) : linesPerSection);
    }

    private float SumHeights(int first, int last, float[] gaps)
    {
        float total = 0f;
        for (int i = first; i <= last; i++)
        {
            // Adds the first line's height and then the gaps, not the later heights; heights 10
            // and 20 give 10 + 16.52 = 26.52.
            total += ((i > first) ? gaps[i - first - 1] : lineBounds[i].Height);
        }

        return total;
    }

    /// <summary>
    /// Appends elfp with the negated origin, elfq with the factors and elfp with the origin.
    /// Because each call appends, they apply in that order, so the factors act relative to origin.
    /// </summary>
    private static void ApplyScale(TransformMatrix matrix, System.Drawing.PointF origin, float scaleX, float scaleY)
    {
        matrix.elfp(0f - origin.X, 0f - origin.Y, MatrixOrder.Append);
        matrix.elfq(scaleX, scaleY, MatrixOrder.Append);
        matrix.elfp(origin.X, origin.Y, MatrixOrder.Append);
    }

    private bool IsClockwise(int section)
    {
        // Defaults to clockwise when the section's first item is not a PathShape3.
        bool clockwise = true;
        if (figures[section].copk()[0] is PathShape3 shape)
        {
            clockwise = GeometryHelper3.evjd(shape.dwdj());
        }

        return clockwise;
    }
}
