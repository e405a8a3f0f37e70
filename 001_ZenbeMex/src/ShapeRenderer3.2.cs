/*
 * Renders a chart shape into a Drawable by laying it out with ChartShapeLayout inside a
 * ChartContext4. Before layout it pushes the builder's fkgs onto czke and, if the builder has a
 * theme, installs a resolved copy of that theme in place of the current resolver. After layout it
 * restores both in reverse order.
 */
using ZenbeMex.Themes;

internal sealed class ShapeRenderer3 : IBuilder
{
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    internal ShapeRenderer3(ZenbeMex.Drawing.ShapeBase shapeBase)
    {
        shape = shapeBase;
    }

    public Drawable RenderShape(BuildInput input)
    {
        // Shapes narrower or shorter than 0.05 produce an empty group and leave input untouched.
        if (input.czki().Width < 0.05 || input.czki().Height < 0.05)
        {
            // Skip empty shapes.
            return new ShapeGroup(null);
        }

        // Paired with the argument-less etuq call after layout, so the two calls must stay
        // balanced.
        input.czke().etuq(this.GetBuilder().fkgs);
        bool hasTheme = this.GetBuilder().cgjz() != null;
        IThemeResolver resolver = input.czkd().bruq();
        if (hasTheme)
        {
            input.czkd().bruo((IThemeResolver)CreateResolvedTheme(resolver, this.GetBuilder().cgjz()));
        }

        ChartContext4 context = new ChartContext4(this.GetBuilder(), input);
        Drawable result = ChartShapeLayout.Layout(shape, context);
        if (hasTheme)
        {
            input.czkd().bruo(resolver);
        }

        input.czke().etuq();
        return result;
    }

    private static ZenbeMex.Themes.Theme CreateResolvedTheme(IThemeResolver resolver, ZenbeMex.Themes.Theme source)
    {
        // When fiza is true the source theme is used as it is; otherwise every ThemeColor is
        // resolved onto the object returned by fiyf, so source itself is left unchanged.
        if (source.fiyn().fiza())
        {
            return source;
        }

        ZenbeMex.Themes.Theme theme = (ZenbeMex.Themes.Theme)source.fiyf();
        foreach (ThemeColor item in ThemeColors.fiys)
        {
            ColorConverter4 converter = resolver.ResolveColor(item);
            theme.fiyn().fiyx(converter, item);
        }

        return theme;
    }

    private ChartPartBuilder GetBuilder()
    {
        // The as cast gives null when feqe returns anything other than a ChartPartBuilder.
        return (object)this.shape.feqe() as ChartPartBuilder;
    }
}
