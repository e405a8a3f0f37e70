/// <summary>
/// Writes borders to an export context.
/// </summary>
internal static class BorderWriter
{
    /// <summary>
    /// Writes a border if it is visible.
    /// </summary>
    internal static void WriteIfVisible(ExportContext context, ZenbeMex.Border border)
    {
        // Invisible borders write no attributes at all.
        if (border.IsVisible)
            WriteBorder(context, border);
    }

    /// <summary>
    /// Writes a border.
    /// </summary>
    internal static void WriteBorder(ExportContext context, ZenbeMex.Border border)
    {
        ElementWriter writer = context.agbu();

        int weight = 0;
        // The branches write different style attributes and convert LineWidth with different
        // converters, so the weight written below depends on which branch ran.
        if (border.fcqd())
        {
            writer.bjza(StringTable.cgza(1247307252), DocumentFormatConverter.LineStyleToInt(border.LineStyle));

            weight = DocumentFormatConverter.PointsToUnits(border.LineWidth);
        }
        else
        {
            writer.bjza(BorderStyleMapper.brqj(border.LineStyle));
            weight = UnitConverter4.dosp(border.LineWidth);
        }

        writer.bjza(StringTable.cgza(1247307314), weight);
        writer.bjza(StringTable.cgza(1247307309), context.agbk(border.fcqg()));
        writer.bjza(StringTable.cgza(1247307295), UnitConverter4.dosp(border.DistanceFromText));
        writer.bjza(StringTable.cgza(1247307275), border.fcqh());
        writer.bjza(StringTable.cgza(1247307258), border.Shadow);
    }
}
