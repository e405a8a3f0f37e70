/*
 * Builds a shape from an element's child content and produces placed copies of it at the start or
 * end of a line, rotated and scaled. Create reads the reference point, size, units and rotation
 * attributes and lays the children out into a ShapeGroup. ApplyViewBox then settles width and
 * height and derives the scale factors. BuildLine and BuildMirroredLine each return a new group
 * holding a clone of that content, turned either to a fixed angle or along the line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeTransform
{
    private double referenceX;
    private double referenceY;
    private double orientAngle;
    private ShapeGroup content;
    private bool reverseAtStart;
    private bool autoOrient;
    /// <summary>
    /// Width and height default to 3, and ApplyViewBox treats a value equal to 3 as unset, so an
    /// explicit 3 is replaced just like a missing attribute. units defaults to the same looked-up
    /// string that BuildTransform compares against to scale by stroke width.
    /// </summary>
    private string units  = StringTable2.Lookup(-2076664564);
    private double width  = 3;
    private double height = 3;
    private float  scaleX = 1;
    private float  scaleY = 1;

    public ShapeTransform()
    {
    }

    internal static ShapeTransform? Create(FontResolver3 resolver, ElementNode5 element)
    {
        // Without children there is nothing to draw, so no transform is created and callers get
        // null.
        if (element.GetChildren3().Count == 0)
        {
            return default;
        }

        ShapeTransform result = new ShapeTransform();

        string units = element.GetAttribute(StringTable2.Lookup(-2076229789));
        if (StringHelper.IsValid(units))
        {
            result.units = units;
        }

        result.referenceX = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076233362), (float)result.referenceX);
        result.referenceY = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076233328), (float)result.referenceY);
        result.width = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076229753), (float)result.width);
        result.height = CssValueParser.ReadFloatDefault(resolver, element, StringTable2.Lookup(-2076229816), (float)result.height);

        // These calls run before ApplyViewBox. The element therefore receives the attribute values
        // (or the default 3), not sizes later taken from the format or from measured bounds.
        element.SetLeftIndent(result.width);
        element.SetSpaceAfter(result.width);
        element.SetFirstLineIndent(result.height);
        element.SetLineSpacing(result.height);

        // Two special rotation strings switch to following the line, and the first of them also
        // flips the shape placed at the start. Any other value is parsed as a fixed angle in
        // degrees.
        if (element.HasAttribute(StringTable2.Lookup(-2076275468)))
        {
            string rotation = element.GetAttribute(StringTable2.Lookup(-2076275468));
            if (rotation == StringTable2.Lookup(-2076768867))
            {
                result.reverseAtStart = true;
            }
            else if (rotation == StringTable2.Lookup(-2076664526))
            {
                result.autoOrient = true;
            }
            else
            {
                result.orientAngle = NumberFormatter3.ParseDouble(rotation);
            }
        }

        // The children are laid out between PushElement and PopElement on the resolver. The pop
        // must stay paired with the push to restore the resolver's state.
        resolver.PushElement(false);
        result.content = DocumentLayoutCalculator.LayoutBlock(resolver, element);
        resolver.PopElement();

        ApplyViewBox(element, result);
        return result;
    }

    private static void ApplyViewBox(ElementNode5 element, ShapeTransform shapeData)
    {
        // With a format, the content transform is reset and scale = requested size / format size.
        // Example: width 6 over a format 12 wide gives scaleX 0.5. Width left at 3 takes the
        // format width, and scale stays 1.
        if (element.HasFormat())
        {
            PageSize viewBox = element.GetFormat();
            shapeData.content.SetTransform(new TransformMatrix());

            if (MathUtil.AreEqual(shapeData.width, 3))
            {
                shapeData.width = viewBox.GetWidth();
            }
            if (MathUtil.AreEqual(shapeData.height, 3))
            {
                shapeData.height = viewBox.GetHeight();
            }
            if (!MathUtil.AreEqual(shapeData.width, viewBox.GetWidth()) || !MathUtil.AreEqual(shapeData.height, viewBox.GetHeight()))
            {
                shapeData.scaleX = (float)(shapeData.width / viewBox.GetWidth());
                shapeData.scaleY = (float)(shapeData.height / viewBox.GetHeight());
            }
        }
        else
        {
            // Without a format, unset sizes take the measured bounds of the laid-out content, and
            // the scale factors stay 1.
            RectangleF bounds = CssValueParser.MeasureBounds(shapeData.content);

            if (MathUtil.AreEqual(shapeData.width, 3))
            {
                shapeData.width = bounds.Width;
            }
            if (MathUtil.AreEqual(shapeData.height, 3))
            {
                shapeData.height = bounds.Height;
            }
        }
    }

    internal ShapeGroup BuildLine(PointF start, PointF end, float strokeWidth)
    {
        return BuildTransform(start, end, strokeWidth, false);
    }

    internal ShapeGroup BuildMirroredLine(PointF start, PointF end, float strokeWidth)
    {
        return BuildTransform(start, end, strokeWidth, true);
    }

    private ShapeGroup BuildTransform(PointF start, PointF end, float strokeWidth, bool atStart)
    {
        // Angles here are in degrees. The fixed orientAngle applies unless one of the
        // line-following flags is set.
        double angle = orientAngle;

        if (reverseAtStart || autoOrient)
        {
            // At both points the direction runs from start to end, following the line.
            angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            angle = MathUtil.ToDegrees(angle);
        }

        // Only the shape at the start is flipped. For a line along +X the end gets 0 and the start
        // gets 180.
        if (reverseAtStart & atStart)
        {
            angle += 180;
        }

        ShapeGroup group = new ShapeGroup(null);
        group.SetTransform(new TransformMatrix());

        float xScale = scaleX;
        float yScale = scaleY;

        // In the default units the pixel size of strokeWidth multiplies both scales, so a thicker
        // line gets a larger shape.
        if (units == StringTable2.Lookup(-2076664564))
        {
            float pixelScale = (float)ZenbeMex.ConvertUtil.PointToPixel(strokeWidth);
            xScale *= pixelScale;
            yScale *= pixelScale;
        }
        // The reference point is scaled into output space so it can serve as the rotation centre
        // and then be moved onto the line point.
        PointF origin = new PointF((float)referenceX * xScale, (float)referenceY * yScale);

        // Rotate and Scale are prepended and Translate is appended. A point is therefore first
        // scaled uniformly by the smaller factor, then rotated about origin, then shifted so that
        // origin lands on start or end.
        group.GetTransform().Rotate((float)angle, origin, MatrixOrder.Prepend);
        group.GetTransform().Scale(Math.Min(xScale, yScale), MatrixOrder.Prepend);

        if (atStart)
        {
            group.GetTransform().Translate(start.X - origin.X, start.Y - origin.Y, MatrixOrder.Append);
        }
        else
        {
            group.GetTransform().Translate(end.X - origin.X, end.Y - origin.Y, MatrixOrder.Append);
        }

        // A clone made with a new dictionary is added on each call, so every returned group holds
        // its own clone rather than content itself.
        group.AddChild(content.Clone(new Dictionary<object, object>()));
        return group;
    }
}
