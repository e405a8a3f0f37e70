/*
 * Holds fixed point lists and 3-by-3 lookup tables of sizes, ratios and limits, plus two helpers:
 * one picks the first or last segment index of a path shape, the other reads a padding width.
 */
using System.Drawing;

internal static class Tables2
{
    /// <summary>
    /// As x,y pairs this is (-1.5, 3), (0, 0), (1.5, 3), and ExtendedPoints appends (0, 1.8000001).
    /// </summary>
    internal static readonly float[] LinePoints = new float[]
    {
        -1.5f,
        3f,
        0f,
        0f,
        1.5f,
        3f
    };

    internal static readonly float[] ExtendedPoints = new float[]
    {
        -1.5f,
        3f,
        0f,
        0f,
        1.5f,
        3f,
        0f,
        1.8000001f
    };

    internal static readonly float[] OffsetPoints = new float[]
    {
        0f,
        -1.5f,
        1.5f,
        0f,
        0f,
        1.5f,
        -1.5f,
        0f
    };

    internal static readonly float[] ScaleFactors = new float[3] { 0.65f, 1f, 1.68f };

    /// <summary>
    /// Sizes, Ratios and Limits each have three rows of three, and Ratios is zero on its diagonal.
    /// </summary>
    internal static readonly SizeF[][] Sizes = new SizeF[3][]
    {
        new SizeF[3]
        {
            new SizeF(0.7f, 0.75f),
            new SizeF(0.7f, 1.1f),
            new SizeF(0.7f, 1.6f)
        },
        new SizeF[3]
        {
            new SizeF(1f, 0.65f),
            new SizeF(0.97f, 1f),
            new SizeF(1f, 1.5f)
        },
        new SizeF[3]
        {
            new SizeF(1.4f, 0.65f),
            new SizeF(1.4f, 0.97f),
            new SizeF(1.4f, 1.4f)
        }
    };

    internal static readonly float[][] Ratios = new float[3][]
    {
        new float[3] { 0f, -0.3f, 0.6f },
        new float[3] { 0.33f, 0f, -0.4f },
        new float[3] { 0.33f, 0.2f, 0f }
    };

    internal static readonly float[][] Limits = new float[3][]
    {
        new float[3] { 0.6f, 1.5f, 2f },
        new float[3] { 0.6f, 1f, 1.4f },
        new float[3] { 0.6f, 0.8f, 1f }
    };

    /// <summary>
    /// An empty segment list gives -1 for the last index.
    /// </summary>
    internal static int GetLastIndex(PathShape3 collection, bool isFirst)
    {
        return isFirst ? 0 : (collection.GetSegments().GetCount() - 1);
    }

    /// <summary>
    /// Uses horizontal padding when isTop is true and vertical padding otherwise; a null style or
    /// one that is not a Result gives 0.
    /// </summary>
    internal static float GetValue(bool isTop, LayoutOptions2 borders)
    {
        return ((isTop ? borders.GetHorizontalPadding().GetStyle() : borders.GetVerticalPadding().GetStyle()) as Result)?.GetWidth() ?? 0f;
    }
}
