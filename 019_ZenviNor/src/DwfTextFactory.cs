/*
 * Turns a DWF drawable whose source is a TextElementSource into a TextShape. A drawable of another
 * type, or one with another source, yields an empty VisitableNode2 rather than null. The font
 * comes from DwfTextRenderer.GetOrCreateFont with text checking on. The shape is sized by
 * measuring the text in that font, then given the source's render transform and clip and linked
 * back to the source.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed class DwfTextFactory : DrawableElementFactory
{
    public override NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        WhipDrawable whipDrawable = drawable as WhipDrawable;
        if (whipDrawable == null)
        {
            return new VisitableNode2();
        }

        TextElementSource source = whipDrawable.GetDrawableSource() as TextElementSource;
        if (source == null)
        {
            return new VisitableNode2();
        }

        // Fill stays null when the source has none. The same fill is also used for the shape's
        // 0.5-wide pen.
        Brush3 fill = null;
        if (source.GetFill() != null)
        {
            fill = source.GetFill();
        }

        string text;
        // A NaN font size from the source becomes 0.
        float fontSize = 0f;
        if (!float.IsNaN(source.GetFontSize()))
        {
            fontSize = source.GetFontSize();
        }

        FontStyle3 style = source.GetFontStyle();
        Vector3D2 origin;
        string fontSource = source.GetFontSource();
        text = source.GetUnicodeText();
        TextLayout5 layout = DwfTextRenderer.GetOrCreateFont(renderer, text, fontSource, ResourceStrings2.GetString(-923316577), style, true);
        TextFont2 font = new TextFont2(fontSize, style, layout);
        // Origin stays at (0, 0) unless both coordinates are numbers; a single NaN coordinate
        // discards both.
        origin = new Vector3D2(0d, 0d);
        if (!double.IsNaN(source.GetOriginX()) && !double.IsNaN(source.GetOriginY()))
        {
            origin = new Vector3D2(source.GetOriginX(), source.GetOriginY());
        }

        FloatPoint size = font.MeasureSize(text);
        TextShape shape = new TextShape(font, fill, new PenSettings(fill, 0.5f), origin, text, size, 0f);
        shape.SetCurrent(source.GetRenderTransform());
        shape.SetStyle(source.GetClip());
        // The renderer's current shift point is copied onto the source before the source is
        // recorded in the shape's Sources.
        source.ShiftPoint = renderer.ShiftPoint;
        shape.Sources.Add(source);
        return shape;
    }
}
