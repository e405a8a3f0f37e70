/// <summary>
/// Converts Extent arrays to Offset arrays by cast and cleans Offsets by replacing NaN or infinite
/// coordinates with zero; the array methods return null for null input and otherwise a new array of
/// the same length, leaving the input array unchanged.
/// </summary>
internal static class PointConverter
{
    public static Offset[] ToPoints(Extent[] extents)
    {
        Offset[] points = null;
        if (extents != null)
        {
            points = new Offset[extents.Length];
            for (int i = 0; i < extents.Length; i++)
            {
                points[i] = (Offset)extents[i];
            }
        }
        return points;
    }

    public static Offset[] SanitizeAll(Offset[] offsets)
    {
        Offset[] points = null;
        if (offsets != null)
        {
            points = new Offset[offsets.Length];
            for (int i = 0; i < offsets.Length; i++)
            {
                points[i] = Sanitize(offsets[i]);
            }
        }
        return points;
    }

    public static Offset Sanitize(Offset offset)
    {
        offset = ReplaceNonFinite(offset);
        return new Offset(offset.GetX(), offset.GetY());
    }

    private static Offset ReplaceNonFinite(Offset offset)
    {
        // Each coordinate is checked on its own: (NaN, 3.5) becomes (0, 3.5).
        float x = float.IsNaN(offset.GetX()) || float.IsInfinity(offset.GetX()) ? 0f : offset.GetX();
        float y = float.IsNaN(offset.GetY()) || float.IsInfinity(offset.GetY()) ? 0f : offset.GetY();
        return new Offset(x, y);
    }
}
