/*
 * Copies border settings from an attribute set onto document objects: a single border, the sides
 * of a paragraph format, or a shape. Each path builds an FUw for one BorderType, through either
 * the static FUw.X or a supplied aUw factory. It writes into the target through L only when n3
 * returns false, so target borders without a matching source keep their values. VML shapes get a
 * new Border per side, stored under a numeric key. Other shapes take their outline from the Top
 * source and widen four stored values by the stroke width.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class BorderImporter
{
    internal static void ImportBorder(zU9 attributes, BorderType borderType, Border border)
    {
        FUw source = FUw.X(attributes, borderType, false);
        if (!source.n3())
        {
            source.L(border);
        }
    }

    internal static void ImportParagraphBorders(zU9 attributes, ParagraphFormat format)
    {
        FUw leftSource = FUw.X(attributes, BorderType.Left, false);
        if (!leftSource.n3())
        {
            leftSource.L(format.Borders.Left);
        }
        FUw rightSource = FUw.X(attributes, BorderType.Right, false);
        if (!rightSource.n3())
        {
            rightSource.L(format.Borders.Right);
        }
        FUw topSource = FUw.X(attributes, BorderType.Top, false);
        if (!topSource.n3())
        {
            topSource.L(format.Borders.Top);
        }
        FUw bottomSource = FUw.X(attributes, BorderType.Bottom, false);
        if (!bottomSource.n3())
        {
            bottomSource.L(format.Borders.Bottom);
        }
    }

    /// <summary>
    /// Works like the overload above, but gets its sources from the given factory and also fills a
    /// fifth, Horizontal, border.
    /// </summary>
    internal static void ImportParagraphBorders(zU9 attributes, ParagraphFormat format, aUw sourceFactory)
    {
        FUw leftSource = sourceFactory.v(attributes, BorderType.Left, false);
        if (!leftSource.n3())
        {
            leftSource.L(format.Borders.Left);
        }
        FUw rightSource = sourceFactory.v(attributes, BorderType.Right, false);
        if (!rightSource.n3())
        {
            rightSource.L(format.Borders.Right);
        }
        FUw topSource = sourceFactory.v(attributes, BorderType.Top, false);
        if (!topSource.n3())
        {
            topSource.L(format.Borders.Top);
        }
        FUw bottomSource = sourceFactory.v(attributes, BorderType.Bottom, false);
        if (!bottomSource.n3())
        {
            bottomSource.L(format.Borders.Bottom);
        }
        FUw horizontalSource = sourceFactory.v(attributes, BorderType.Horizontal, false);
        if (!horizontalSource.n3())
        {
            horizontalSource.L(format.Borders[BorderType.Horizontal]);
        }
    }

    internal static void ImportShapeBorders(zU9 attributes, Shape shape)
    {
        if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
            BorderImporter.ImportVmlShapeBorders(attributes, shape);
            return;
        }
        BorderImporter.ImportDmlShapeOutline(attributes, shape);
    }

    private static void ImportVmlShapeBorders(zU9 attributes, Shape shape)
    {
        // Each side is stored under its own key, and a side whose source fails the n3 check adds
        // nothing to the shape.
        BorderImporter.ImportShapeBorder(attributes, shape, BorderType.Top, 4106);
        BorderImporter.ImportShapeBorder(attributes, shape, BorderType.Right, 4109);
        BorderImporter.ImportShapeBorder(attributes, shape, BorderType.Bottom, 4108);
        BorderImporter.ImportShapeBorder(attributes, shape, BorderType.Left, 4107);
    }

    private static void ImportShapeBorder(zU9 attributes, Shape shape, BorderType borderType, int propertyKey)
    {
        FUw source = FUw.X(attributes, borderType, false);
        if (!source.n3())
        {
            // A fresh Border is filled and then handed to the shape, so no existing shape border
            // is changed in place.
            Border border = new Border();
            source.L(border);
            shape.V3(propertyKey, border);
        }
    }

    private static void ImportDmlShapeOutline(zU9 attributes, Shape shape)
    {
        // Only the Top source feeds the outline; the other sides are never read.
        FUw source = FUw.X(attributes, BorderType.Top, false);
        if (!source.n3())
        {
            source.a(shape.Stroke);
            if (shape.Stroke.On)
            {
                mUy properties = shape.Om();
                int left = (int)properties.B(4143);
                int right = (int)properties.B(4145);
                int top = (int)properties.B(4144);
                int bottom = (int)properties.B(4146);
                // All four values grow by the same width: 100 with a width of 12 becomes 112, and
                // a second call on the same shape adds the width again.
                int strokeWidth = Ru.D(shape.Stroke.Weight);
                properties.m(4143, left + strokeWidth);
                properties.m(4145, right + strokeWidth);
                properties.m(4144, top + strokeWidth);
                properties.m(4146, bottom + strokeWidth);
            }
        }
    }
}
