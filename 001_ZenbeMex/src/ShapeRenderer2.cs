/// <summary>
/// Renders its shape through ars.afda with options built from the shape's chart, bracketing the
/// call with erjd().cdtc. When the chart has a theme, it swaps the context's color map for that
/// theme and restores the previous map afterwards.
/// </summary>
internal sealed class ShapeRenderer2 : ele
{
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    internal ShapeRenderer2(ZenbeMex.Drawing.ShapeBase shape)
    {
        this.shape = shape;
    }

    public DrawingElement Render(vyt context)
    {
        // A width or height under 0.05 returns a GradientBrush built with null before any context
        // state is touched.
        if (context.erjh().Width < 0.05 || context.erjh().Height < 0.05)
        {
            return new GradientBrush(null);
        }

        context.erjd().cdtc(GetChart().fjtu);
        bool hasTheme = GetChart().dyos() != null;
        IThemeColorMap colorMap = context.erjc().edng();
        if (hasTheme)
        {
            context.erjc().edne((IThemeColorMap)ResolveTheme(colorMap, GetChart().dyos()));
        }

        RenderOptions options = new RenderOptions(GetChart(), context);
        DrawingElement result = ars.afda(shape, options);
        if (hasTheme)
        {
            context.erjc().edne(colorMap);
        }

        context.erjd().cdtc();
        return result;
    }

    private static ZenbeMex.Themes.Theme ResolveTheme(IThemeColorMap colorMap, ZenbeMex.Themes.Theme theme)
    {
        // When fjfm().fjfz() is false, the theme from fjfe() receives each color in
        // ThemeColors.fjfr as resolved by the current map.
        if (theme.fjfm().fjfz())
        {
            return theme;
        }

        ZenbeMex.Themes.Theme resolved = theme.fjfe();
        foreach (ZenbeMex.Themes.ThemeColor themeColor in ZenbeMex.Themes.ThemeColors.fjfr)
        {
            Block2 color = colorMap.ResolveThemeColor(themeColor);
            resolved.fjfm().fjfw(color, themeColor);
        }

        return resolved;
    }

    private ChartBuilder GetChart()
    {
        return shape.fexa() as ChartBuilder;
    }
}
