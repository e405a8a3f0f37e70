/*
 * Replaces one color with another on a BlockNode, taking both colors from a LineOutline resolved
 * against the paragraph layout. Render either edits raster content directly or, for other formats,
 * records the color pair in the node's metadata. Convert applies the same substitution to a single
 * color value.
 */
using System;

sealed class PixelMapper : ShapeApplierBase
{
    private readonly LineOutline outline;

    public PixelMapper(LineOutline outline, IThemeResolver themeResolver)
        : base(themeResolver)
    {
        this.outline = outline;
    }

    public override void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout)
    {
        switch (format)
        {
            case ImageFormat3.Raster:
                ColorValue2 source = this.GetSourceColor(layout);
                ColorValue2 target = GetTargetColor(layout);
                ReplaceColor(node, source, target);
                break;
            default:
                // Non-raster content is left unchanged here; the source and target pair is stored
                // as a DrawCommand through the metadata's ecco.
                DrawCommand[] commands = new DrawCommand[]{new DrawCommand(this.GetSourceColor(layout),GetTargetColor(layout))};
                node.GetMetadata().ecco(commands);
                break;
        }
    }

    public override ColorValue2 Convert(ColorValue2 color, IParagraphLayout layout)
    {
        // Returns the target only when ColorValue2.dicc matches the color against the source; any
        // other color passes through unchanged.
        return ColorValue2.dicc(color, GetSourceColor(layout)) ? GetTargetColor(layout) : color;
    }

    private static void ReplaceColor(BlockNode node, ColorValue2 source, ColorValue2 target)
    {
        node.GetMetadata().ecco(new ColorRange(source, 10));
        node.Flatten(target);
    }

    private ColorValue2 GetSourceColor(IParagraphLayout layout)
    {
        var color = outline.ebqj().fbvb(bene, layout);
        if (!outline.ebql())
            color = new ColorValue2(255, color);
        return color;
    }

    private ColorValue2 GetTargetColor(IParagraphLayout layout)
    {
        return outline.ebqk().fbvb(bene, layout);
    }

    public override DefaultPropertyValue GetDefaultValue()
    {
        return DefaultPropertyValue.Replace;
    }
}
