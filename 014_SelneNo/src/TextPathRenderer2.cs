/*
 * When the text settings report mode -1, appends the glyph outline of glyphText to the current
 * node's path and moves its current point past it; in any other mode it only moves to the previous
 * point. The glyphs are built with the font at size 1, placed by a transform from the settings,
 * then by the entity's own transform.
 */
using System.Drawing;
using Aspose.Rendering;

internal sealed class TextPathRenderer2 : IProcessor2
{
    private readonly bool enabled;
    private readonly string glyphText;

    public string GetGlyphText() 
    {
        return glyphText;
    }

    public void Process(LoadContext2 context)
    {
        var entity = context.GetCurrentNode();
        Transform2D transform;
        var settings = entity.TextSettings;
        GarmenixPath contextPath;
        float height;
        var arr = entity.GetPreviousPoint().Value;

        if (settings.GetMode() == -1)
        {
            transform = settings.GetTransform();
            height = transform.ScaleX;
            var flip = -transform.ScaleY;
            transform = new Transform2D(height, transform.ShearY, transform.ShearX, flip, arr.X, arr.Y);

            var globalFontEntity = settings.GetFont(1f);
            contextPath = GarmenixPath.FromGlyphs(new GarmenixGlyphs(globalFontEntity, null, null, PointF.Empty, GetGlyphText(), SizeF.Empty, 0f));

            contextPath.ApplyTransform(transform);
            contextPath.ApplyTransform(entity.Transform);
            // The advance is the unit-size width scaled by ScaleX; a width of 0.5 and a ScaleX of
            // 12 move the point 6 units along X.
            var height_to_width = globalFontEntity.MeasureWidth(GetGlyphText()) * height;
            var off_point = entity.GetLastPoint().Value;
            off_point.X += height_to_width;
            entity.GetPath().AddPath(contextPath);
            entity.MoveTo(off_point);
        }
        else
        {
            entity.MoveTo(arr);
        }
    }
}
