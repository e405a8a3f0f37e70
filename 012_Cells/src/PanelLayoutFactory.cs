/*
 * Builds named style bindings for a workbook. Each builder creates a SheetBinding named through
 * StringPool. It then creates a new CellFormat7 for each table context or item kind, fills it with
 * font, color, gradient or marker settings, and registers it with SetValue before returning the
 * binding. Layouts 02 to 12 differ only in name key, theme color index and gradient mode, so they
 * delegate to BuildAccentLayout. BuildPanelLayout01 writes its steps out inline. CS1591 (missing
 * XML documentation) is suppressed for the file.
 */
#pragma warning disable 1591

using System.Drawing;

/// <summary>
/// Holds only static builders and keeps no data between calls.
/// </summary>
internal sealed class PanelLayoutFactory
{
    /// <summary>
    /// Differs from BuildAccentLayout(workbook, key, 4, false) in three places. The header row gets
    /// an extra SetAppearance with the shared lookup string and theme 4. The Header item uses theme
    /// color 1 instead of 4. On the row items, the font index is set after the appearance rather
    /// than before it. Change both paths together when shared steps change.
    /// </summary>
    internal static SheetBinding BuildPanelLayout01(Workbook3 workbook)
    {
        SheetBinding binding = new SheetBinding(workbook.GetStyleOwner(), StringPool.Lookup(-187908141), workbook.GetPalette());

        // Whole-table format: after the theme-1 and white settings, four SetAppearance calls with
        // first arguments 3, 4, 5 and 0 all take the same lookup string and theme color 4.
        CellFormat7 format = new CellFormat7(workbook);
        format.SetAppearance(0, ColorModel.Theme, 1, 0d);
        format.SetAppearance(Color.White);
        format.SetAppearance(3, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        format.SetAppearance(4, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        format.SetAppearance(5, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        format.SetAppearance(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        binding.SetValue(Context3.WholeTable, 1, format);

        format = new CellFormat7(workbook);
        format.GetFont().SetBold(true);
        format.GetFont().SetIndex(11);
        format.SetAppearance(0, ColorModel.Theme, 1, 0d);
        format.SetAppearance(0, StringPool.Lookup(-187867528), ColorModel.Theme, 4, 0d);
        binding.SetValue(Context3.HeaderRow, 1, format);

        format = new CellFormat7(workbook);
        format.SetAppearance(0, ColorModel.Theme, 1, -0.249977111117893);
        format.GetFont().SetIndex(10);
        binding.SetValue(ItemKind2.Header, format);

        format = new CellFormat7(workbook);
        format.SetAppearance(0, ColorModel.Theme, 1, 0.499984740745262);
        format.GetFont().SetIndex(9);
        // One format object is registered under FirstRow, SecondRow and ThirdRow, so all three
        // receive identical settings.
        binding.SetValue(ItemKind2.FirstRow, format);
        binding.SetValue(ItemKind2.SecondRow, format);
        binding.SetValue(ItemKind2.ThirdRow, format);

        // Two-stop gradient at angle 90: Positions[i] pairs with Colors[i], index 0 for the start
        // and 1 for the end. Only the start color is tinted, so the fill runs from theme 4 tinted
        // 0.5999938962981048 to plain theme 4.
        GradientFill fill = new GradientFill();
        fill.Angle = 90;
        fill.Positions = new double[2];
        fill.Colors = new CellColor[2];
        fill.Positions[0] = 0d;
        CellColor startColor = new CellColor(false);
        startColor.Set(ColorModel.Theme, 4);
        startColor.Set(0.5999938962981048);
        fill.Colors[0] = startColor;
        fill.Positions[1] = 1d;
        CellColor endColor = new CellColor(false);
        endColor.Set(ColorModel.Theme, 4);
        fill.Colors[1] = endColor;
        format = new CellFormat7(workbook);
        GradientFill.ApplyTo(fill, format);
        binding.SetValue(ItemKind2.PrimaryFill, format);

        // Both stops use theme color 0 with the same tint, so this gradient yields one even shade.
        // It still goes through GradientFill.ApplyTo like the primary fill.
        GradientFill shading = new GradientFill
        {
            Angle = 90,
            Positions = new double[2],
            Colors = new CellColor[2]
        };
        shading.Positions[0] = 0d;
        CellColor shadeStart = new CellColor(false);
        shadeStart.Set(ColorModel.Theme, 0);
        shadeStart.Set(-0.1499984740745262);
        shading.Colors[0] = shadeStart;
        shading.Positions[1] = 1d;
        CellColor shadeEnd = new CellColor(false);
        shadeEnd.Set(ColorModel.Theme, 0);
        shadeEnd.Set(-0.1499984740745262);
        shading.Colors[1] = shadeEnd;
        format = new CellFormat7(workbook);
        GradientFill.ApplyTo(shading, format);
        binding.SetValue(ItemKind2.SecondaryFill, format);

        format = new CellFormat7(workbook);
        // Primary and secondary are two separate CellColor objects with identical theme and tint.
        // SaveTo then writes the marker into the format.
        MarkerSeries marker = new MarkerSeries { Label = StringPool.Lookup(-187748145) };
        CellColor primary = new CellColor(false);
        primary.Set(ColorModel.Theme, 4);
        primary.Set(0.3999755851924192);
        CellColor secondary = new CellColor(false);
        secondary.Set(ColorModel.Theme, 4);
        secondary.Set(0.3999755851924192);
        marker.PrimaryBits = primary;
        marker.SecondaryBits = secondary;
        marker.SaveTo(format);
        binding.SetValue(ItemKind2.Marker, format);

        return binding;
    }

    /// <summary>
    /// Layouts 02 to 06 pass theme indexes 5 to 9 with deepGradient false.
    /// </summary>
    internal static SheetBinding BuildPanelLayout02(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188262662, 5, false);
    }

    internal static SheetBinding BuildPanelLayout03(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188262690, 6, false);
    }

    internal static SheetBinding BuildPanelLayout04(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188262734, 7, false);
    }

    internal static SheetBinding BuildPanelLayout05(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188262762, 8, false);
    }

    internal static SheetBinding BuildPanelLayout06(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241558, 9, false);
    }

    /// <summary>
    /// Layouts 07 to 12 pass theme indexes 4 to 9 with deepGradient true.
    /// </summary>
    internal static SheetBinding BuildPanelLayout07(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241586, 4, true);
    }

    internal static SheetBinding BuildPanelLayout08(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241629, 5, true);
    }

    internal static SheetBinding BuildPanelLayout09(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241660, 6, true);
    }

    internal static SheetBinding BuildPanelLayout10(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241639, 7, true);
    }

    internal static SheetBinding BuildPanelLayout11(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241422, 8, true);
    }

    internal static SheetBinding BuildPanelLayout12(Workbook3 workbook)
    {
        return BuildAccentLayout(workbook, -188241449, 9, true);
    }

    /// <summary>
    /// Shared body for layouts 02 to 12. nameKey selects the binding name, and accent is the theme
    /// color index used by the whole-table, Header item, primary fill and marker formats.
    /// deepGradient switches the primary fill and shading tints. Example: BuildPanelLayout07 passes
    /// 4 and true, which gives a primary fill from plain theme 4 to theme 4 tinted
    /// -0.499984740745262, and shading tinted -0.249977111117893.
    /// </summary>
    private static SheetBinding BuildAccentLayout(Workbook3 workbook, int nameKey, int accent, bool deepGradient)
    {
        SheetBinding binding = new SheetBinding(workbook.GetStyleOwner(), StringPool.Lookup(nameKey), workbook.GetPalette());

        CellFormat7 format = new CellFormat7(workbook);
        format.SetAppearance(0, ColorModel.Theme, 1, 0d);
        format.SetAppearance(Color.White);
        format.SetAppearance(3, StringPool.Lookup(-187867528), ColorModel.Theme, accent, 0d);
        format.SetAppearance(4, StringPool.Lookup(-187867528), ColorModel.Theme, accent, 0d);
        format.SetAppearance(5, StringPool.Lookup(-187867528), ColorModel.Theme, accent, 0d);
        format.SetAppearance(0, StringPool.Lookup(-187867528), ColorModel.Theme, accent, 0d);
        binding.SetValue(Context3.WholeTable, 1, format);

        // Here the header row gets only bold, font index 11 and the theme-1 appearance, with no
        // accent-colored call.
        format = new CellFormat7(workbook);
        format.GetFont().SetBold(true);
        format.GetFont().SetIndex(11);
        format.SetAppearance(0, ColorModel.Theme, 1, 0d);
        binding.SetValue(Context3.HeaderRow, 1, format);

        format = new CellFormat7(workbook);
        format.SetAppearance(0, ColorModel.Theme, accent, -0.249977111117893);
        format.GetFont().SetIndex(10);
        binding.SetValue(ItemKind2.Header, format);

        format = new CellFormat7(workbook);
        format.GetFont().SetIndex(9);
        format.SetAppearance(0, ColorModel.Theme, 1, 0.499984740745262);
        binding.SetValue(ItemKind2.FirstRow, format);
        binding.SetValue(ItemKind2.SecondRow, format);
        binding.SetValue(ItemKind2.ThirdRow, format);

        GradientFill fill = new GradientFill();
        fill.Angle = 90;
        fill.Positions = new double[2];
        fill.Colors = new CellColor[2];
        fill.Positions[0] = 0d;
        CellColor startColor = new CellColor(false);
        startColor.Set(ColorModel.Theme, accent);
        // Exactly one stop is tinted. When deepGradient is false, the start gets
        // 0.5999938962981048; when it is true, the end gets -0.499984740745262. The other stop
        // keeps the plain accent color.
        if (!deepGradient)
        {
            startColor.Set(0.5999938962981048);
        }
        fill.Colors[0] = startColor;
        fill.Positions[1] = 1d;
        CellColor endColor = new CellColor(false);
        endColor.Set(ColorModel.Theme, accent);
        if (deepGradient)
        {
            endColor.Set(-0.499984740745262);
        }
        fill.Colors[1] = endColor;
        format = new CellFormat7(workbook);
        GradientFill.ApplyTo(fill, format);
        binding.SetValue(ItemKind2.PrimaryFill, format);

        // Shading tint depends only on deepGradient. The false value matches layout 01, and the
        // true value equals the Header item's tint.
        double shadeTint = deepGradient ? -0.249977111117893 : -0.1499984740745262;
        GradientFill shading = new GradientFill
        {
            Angle = 90,
            Positions = new double[2],
            Colors = new CellColor[2]
        };
        shading.Positions[0] = 0d;
        CellColor shadeStart = new CellColor(false);
        shadeStart.Set(ColorModel.Theme, 0);
        shadeStart.Set(shadeTint);
        shading.Colors[0] = shadeStart;
        shading.Positions[1] = 1d;
        CellColor shadeEnd = new CellColor(false);
        shadeEnd.Set(ColorModel.Theme, 0);
        shadeEnd.Set(shadeTint);
        shading.Colors[1] = shadeEnd;
        format = new CellFormat7(workbook);
        GradientFill.ApplyTo(shading, format);
        binding.SetValue(ItemKind2.SecondaryFill, format);

        // Same marker as layout 01, with accent replacing theme 4; both colors use tint
        // 0.3999755851924192.
        format = new CellFormat7(workbook);
        MarkerSeries marker = new MarkerSeries { Label = StringPool.Lookup(-187748145) };
        CellColor primary = new CellColor(false);
        primary.Set(ColorModel.Theme, accent);
        primary.Set(0.3999755851924192);
        CellColor secondary = new CellColor(false);
        secondary.Set(ColorModel.Theme, accent);
        secondary.Set(0.3999755851924192);
        marker.PrimaryBits = primary;
        marker.SecondaryBits = secondary;
        marker.SaveTo(format);
        binding.SetValue(ItemKind2.Marker, format);

        return binding;
    }
}
