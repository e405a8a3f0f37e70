/// <summary>
/// Places an item of a given size inside a rectangle according to horizontal and vertical alignment.
/// </summary>
internal sealed class ThemeAlignmentPlacer
{
    private readonly HorizontalAlignment3 horizontalAlignment;

    private readonly LayoutKind4 verticalAlignment;

    private ThemeAlignmentPlacer(HorizontalAlignment3 horizontal, LayoutKind4 vertical)
    {
        horizontalAlignment = horizontal;
        verticalAlignment = vertical;
    }

    /// <summary>
    /// Missing keys leave the defaults, centered horizontally and middle vertically. Present values
    /// are parsed through EnumTables.
    /// </summary>
    public static ThemeAlignmentPlacer FromSettings(SortedStringList<string> settings)
    {
        HorizontalAlignment3 horizontal = HorizontalAlignment3.Center;
        LayoutKind4 vertical = LayoutKind4.Middle;
        if (settings.ContainsKey(StringTable.Get(1247160845)))
        {
            horizontal = EnumTables.ParseTierKind(settings[StringTable.Get(1247160845)]);
        }

        if (settings.ContainsKey(StringTable.Get(1247160829)))
        {
            vertical = EnumTables.ParseLayoutKind(settings[StringTable.Get(1247160829)]);
        }

        return new ThemeAlignmentPlacer(horizontal, vertical);
    }

    /// <summary>
    /// Returns a rectangle of the given size whose origin follows the alignments; Justified is
    /// treated like Left or Top. For example, with area X=10, Width=100 and size width 40, Center
    /// gives x=40 and Right gives x=70. A size larger than the area yields an origin before area.X
    /// or area.Y. Enum values not listed throw InvalidOperationException.
    /// </summary>
    public System.Drawing.RectangleF ComputeBounds(System.Drawing.SizeF size, System.Drawing.RectangleF area)
    {
        float x;
        switch (horizontalAlignment)
        {
            case HorizontalAlignment3.Left:
            case HorizontalAlignment3.Justified:
                x = area.X;
                break;

            case HorizontalAlignment3.Center:
                x = area.X + (area.Width - size.Width) / 2;
                break;

            case HorizontalAlignment3.Right:
                x = area.X + (area.Width - size.Width);
                break;

            default:
                throw new System.InvalidOperationException(StringTable.Get(1247160813));
        }

        float y;
        switch (verticalAlignment)
        {
            case LayoutKind4.Top:
            case LayoutKind4.Justified:
                y = area.Y;
                break;

            case LayoutKind4.Middle:
                y = area.Y + (area.Height - size.Height) / 2;
                break;

            case LayoutKind4.Bottom:
                y = area.Y + (area.Height - size.Height);
                break;

            default:
                throw new System.InvalidOperationException(StringTable.Get(1247160813));
        }

        return new System.Drawing.RectangleF(new System.Drawing.PointF(x, y), size);
    }
}
