/*
 * Turns a StrokeStyle3 into an indexed paint entity, with flag bits derived from its brush side,
 * cap and transform. CreateFromStyle turns a ColorWrapper source into a PointMarker and a
 * MaterialStyle source into a textured IndexedShape2, using GetFillFlags. CreateFromPen accepts
 * only a ColorWrapper and uses GetPenFlags. A null source yields null, and any other source type
 * throws ArgumentOutOfRangeException.
 */
using System;
using ZenviNor;

internal static class PaintFactory
{
    public static AbstractIndexedEntity CreateFromStyle(StrokeStyle3 cellSerie)
    {
        if (cellSerie.GetSource() == null)
            return null;
        // Flags are computed before the source type is checked, so an unsupported source still
        // runs GetFillFlags before the throw.
        ElementNode2 xFPBarStyle = GetFillFlags(cellSerie);
        if (cellSerie.GetSource() is ColorWrapper)
        {
            // The scale, cast to int, becomes the X of the location, and Y is always 0; the colour
            // travels as its ARGB integer.
            Point xyValue = new Point((int)cellSerie.GetScale(), 0);
            Color color = ((ColorWrapper)cellSerie.GetSource()).GetFillColor();
            int colorCode = color.ToArgb();
            PointMarker marker = new PointMarker();
            marker.SetIndex(xFPBarStyle);
            marker.SetLocation(xyValue);
            marker.SetColor(colorCode);
            return marker;
        }
        else if (cellSerie.GetSource() is MaterialStyle)
        {
            MaterialStyle gradientFill = cellSerie.GetSource() as MaterialStyle;
            // The texture is converted into a BrushInfo; the shape carries the ambient colour, the
            // scale as its ordinal, and the Textured style.
            BrushInfo scale = EntityConverter2.ToPixelFormat(gradientFill.GetTexture());
            Color color = gradientFill.GetAmbientColor();
            int colorCode = color.ToArgb();
            IndexedShape2 shape = new IndexedShape2();
            shape.SetIndex(xFPBarStyle);
            shape.SetOrdinal((int)cellSerie.GetScale());
            shape.SetColor(colorCode);
            shape.SetStyle(ColorValue3.Textured);
            shape.SetBrush(scale);
            return shape;
        }
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685404), ResourceStrings2.GetString(-923685399));
    }

    public static AbstractIndexedEntity CreateFromPen(StrokeStyle3 cellSerie)
    {
        if (cellSerie.GetSource() == null)
            return null;
        ElementNode2 xFPBarStyle = GetPenFlags(cellSerie);
        if (cellSerie.GetSource() is ColorWrapper)
        {
            Point xyValue = new Point((int)cellSerie.GetScale(), (int)0);
            Color color = ((ColorWrapper)cellSerie.GetSource()).GetFillColor();
            int colorCode = color.ToArgb();
            PointMarker marker = new PointMarker();
            marker.SetIndex(xFPBarStyle);
            marker.SetLocation(xyValue);
            marker.SetColor(colorCode);
            return marker;
        }
        // A MaterialStyle source is rejected here, unlike in CreateFromStyle.
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685457), ResourceStrings2.GetString(-923685452));
    }

    private static ElementNode2 GetFillFlags(StrokeStyle3 cellSerie)
    {
        // Every fill carries Gradient; each of the three switches adds at most one bit, and values
        // they do not list add nothing. Example: Right, Radial and Brick give Gradient | FromRight
        // | LinearFill | PatternBrick.
        ElementNode2 xFPBarStyle = ElementNode2.Gradient;
        switch (cellSerie.GetStrokeBrush())
        {
            case ItemKind.Left:
                xFPBarStyle |= ElementNode2.FromLeft; break;
            case ItemKind.Right:
                xFPBarStyle |= ElementNode2.FromRight; break;
            case ItemKind.Middle:
                break;
        }

        switch (cellSerie.GetCap())
        {
            case Anchor.Linear:
            case Anchor.Radial:
                xFPBarStyle |= ElementNode2.LinearFill; break;
            case Anchor.RectAngular:
                xFPBarStyle |= ElementNode2.RectangularFill; break;
            // Unlike the pen rule, Rectangle adds no fill bit here.
            case Anchor.Rectangle:
                break;
        }
        switch (cellSerie.GetTransform())
        {
            case Flags2.Brick:
                xFPBarStyle |= ElementNode2.PatternBrick; break;
            case Flags2.HalfTone:
                xFPBarStyle |= ElementNode2.PatternHalfTone; break;
            case Flags2.Scale:
                xFPBarStyle |= ElementNode2.PatternScale; break;
            case Flags2.ScallopDownLeft:
                xFPBarStyle |= ElementNode2.PatternScallop; break;
            case Flags2.Solid:
                break;
            case Flags2.Transparent:
                break;
        }
        return xFPBarStyle;
    }

    private static ElementNode2 GetPenFlags(StrokeStyle3 cellSerie)
    {
        // Pen flags start empty, with no Gradient bit. Side and cap bits are added only for a
        // Solid transform, while a pattern transform yields its pattern bit alone. Example: Brick
        // with Left gives just PatternBrick, and Transparent gives 0.
        ElementNode2 xFPBarStyle = 0;
        switch (cellSerie.GetTransform())
        {
            case Flags2.Solid:
                switch (cellSerie.GetStrokeBrush())
                {
                    case ItemKind.Left:
                        xFPBarStyle |= ElementNode2.FromLeft; break;
                    case ItemKind.Right:
                        xFPBarStyle |= ElementNode2.FromRight; break;
                    case ItemKind.Middle:
                        break;
                }

                switch (cellSerie.GetCap())
                {
                    case Anchor.Linear:
                    case Anchor.Radial:
                        xFPBarStyle |= ElementNode2.LinearFill; break;
                    case Anchor.RectAngular:
                    // Here both rectangle caps map to RectangularFill.
                    case Anchor.Rectangle:
                        xFPBarStyle |= ElementNode2.RectangularFill; break;
                }
                break;
            case Flags2.Brick:
                xFPBarStyle |= ElementNode2.PatternBrick; break;
            case Flags2.HalfTone:
                xFPBarStyle |= ElementNode2.PatternHalfTone; break;
            case Flags2.Scale:
                xFPBarStyle |= ElementNode2.PatternScale; break;
            case Flags2.ScallopDownLeft:
                xFPBarStyle |= ElementNode2.PatternScallop; break;
            case Flags2.Transparent:
                break;
        }
        return xFPBarStyle;
    }

}
