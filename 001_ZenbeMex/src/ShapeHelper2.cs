/*
 * Turns shapes into replacement shapes while saving and swaps the replacements into the node tree.
 * ConvertShape calls ConvertShapeCore, which writes the shape's records, picks a conversion by
 * shape kind and returns a picture, an image, a rebuilt group or the fallback shape. ReplaceShape
 * then inserts that result and removes the original. For group kinds, ConvertGroup builds a new
 * GroupShape and calls back into ConvertShapeCore for each child. It scales every converted child
 * into the group's coordinate space and corrects the size of children turned sideways. The
 * remaining helpers test anchoring, strip formatting keys, render a shape to PNG bytes and map
 * alignment values.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

internal static partial class ShapeHelper2
{
    /// <summary>
    /// Drawing property keys removed from every shape by StripVmlFormatting; the list includes 508,
    /// which ConvertShapeCore sets, and the inset keys 4106 to 4109 tested by HasInsetOverrides.
    /// </summary>
    private static readonly int[] FormattingKeys =
    {
        508, 459, 462, 461, 505, 471, 470, 464, 467, 466, 465, 469, 468, 460,
        452, 448, 449, 4107, 4109, 4106, 4108, 257, 258, 259, 256, 4, 265, 264
    };

    /// <summary>
    /// Extra keys removed only when the shape's markup language is Dml.
    /// </summary>
    private static readonly int[] DmlFormattingKeys = { 4160, 4161, 4156 };

    /// <summary>
    /// A shape that is not top level is never floating. A top-level Ink shape qualifies in any
    /// mode; in Legacy mode nothing else does. Otherwise WordArt, DrawingGroup, Canvas and
    /// AlternateContent qualify.
    /// </summary>
    internal static bool IsFloatingTopLevel(ShapeBase shape, CompatMode mode)
    {
        if (!shape.IsTopLevel)
        {
            return false;
        }

        ShapeType2 kind = shape.GetTypeInfo().GetKind();
        if (kind == ShapeType2.Ink)
        {
            return true;
        }
        if (mode == CompatMode.Legacy)
        {
            return false;
        }

        return kind == ShapeType2.WordArt || kind == ShapeType2.DrawingGroup || kind == ShapeType2.Canvas || kind == ShapeType2.AlternateContent;
    }

    /// <summary>
    /// Narrower than IsFloatingTopLevel: only a top-level Ink shape, and the compatibility mode
    /// plays no part.
    /// </summary>
    internal static bool IsPageAnchored(ShapeBase shape)
    {
        return shape.IsTopLevel && shape.GetTypeInfo().GetKind() == ShapeType2.Ink;
    }

    /// <summary>
    /// A null replacement leaves the tree untouched. The replacement is inserted while the original
    /// is still in the tree, and only then is the original removed. The document is invalidated
    /// only when asked and only when the replacement's Document is a Document.
    /// </summary>
    internal static void ReplaceShape(ShapeBase shape, ShapeBase replacement, bool updateDocument)
    {
        if (replacement == null)
        {
            return;
        }

        NodeUtils.InsertIntoAncestor(replacement, shape);
        shape.Remove();

        if (updateDocument)
        {
            Document document = replacement.Document as Document;
            if (document != null)
            {
                document.InvalidateShapes();
            }
        }
    }

    /// <summary>
    /// When conversion yields null, ReplaceShape returns early, so the original stays in place and
    /// null is returned.
    /// </summary>
    internal static ShapeBase ConvertShape(ShapeBase shape, SaveContext context, bool forceImage)
    {
        ShapeBase converted = ConvertShapeCore(shape, context, forceImage);
        ReplaceShape(shape, converted, true);
        return converted;
    }

    /// <summary>
    /// Builds the replacement without changing the tree, so ConvertGroup can call it for each child
    /// and append the results to a new group; kinds outside the switch give null.
    /// </summary>
    internal static ShapeBase ConvertShapeCore(ShapeBase shape, SaveContext context, bool forceImage)
    {
        ShapeRecordWriter.WriteShapeRecords(shape);

        // When any of the inset keys 4106 to 4109 is present, key 508 is set to true on the
        // original shape's drawing properties before the dispatch.
        if (HasInsetOverrides(shape.GetDrawingProperties()))
        {
            shape.GetDrawingProperties().SetValue(508, true);
        }

        ShapeType2 kind = shape.GetTypeInfo().GetKind();
        switch (kind)
        {
            case ShapeType2.Picture:
                OoxmlSaveOptions ooxmlOptions = context.saveOptions as OoxmlSaveOptions;
                // | binds tighter than &&, so this reads (render-as-images option or forceImage)
                // and the shape has neither an image nor a shape style; forceImage with an image
                // present therefore falls through to ConvertToPicture.
                if ((ooxmlOptions != null && ooxmlOptions.RenderShapesAsImages()) | forceImage && !HasImageOrShape(shape))
                {
                    ShapeImageHelper imageHelper = new ShapeImageHelper();
                    return imageHelper.ConvertToImage((Shape)shape, context);
                }
                return ConvertToPicture(shape, context);

            case ShapeType2.AutoShape:
            case ShapeType2.TextBox:
            case ShapeType2.WordArt:
                ShapeImageConverter converter = new ShapeImageConverter();
                return converter.Convert((Shape)shape, false);

            case ShapeType2.Group:
            case ShapeType2.DrawingGroup:
            case ShapeType2.Canvas:
                // Group kinds recurse: ConvertGroup calls ConvertShapeCore for each child.
                return ConvertGroup(shape, context, forceImage);

            case ShapeType2.Chart:
            case ShapeType2.SmartArt:
            case ShapeType2.OleObject:
            case ShapeType2.Diagram:
                return ConvertToPicture(shape, context);

            case ShapeType2.Ink:
                // The Dml fallback is converted instead of the Ink shape only when
                // FillRules.IsInkShape accepts the shape, given whether the rendering mode is
                // InkML, and a fallback in Dml markup exists; in every other case the Ink shape
                // itself is converted.
                if (FillRules.IsInkShape(shape, context.saveOptions.ImlRenderingMode == ImlRenderingMode.InkML)
                    && shape.GetFallbackShape() != null
                    && shape.GetFallbackShape().MarkupLanguage == ShapeMarkupLanguage.Dml)
                {
                    return ConvertToPicture(shape.GetFallbackShape(), context);
                }
                return ConvertToPicture(shape, context);

            case ShapeType2.AlternateContent:
                // The fallback is returned without conversion; if it is null, ConvertShape leaves
                // the original in place.
                return shape.GetFallbackShape();

            default:
                return null;
        }
    }

    /// <summary>
    /// Turns the stroke off and removes every key in FormattingKeys, then, for Dml shapes only, the
    /// keys in DmlFormattingKeys as well.
    /// </summary>
    internal static void StripVmlFormatting(Shape shape)
    {
        if (shape.Stroked)
        {
            shape.Stroked = false;
        }

        foreach (int key in FormattingKeys)
        {
            shape.GetDrawingProperties().Remove(key);
        }

        if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
        {
            foreach (int key in DmlFormattingKeys)
            {
                shape.GetDrawingProperties().Remove(key);
            }
        }
    }

    /// <summary>
    /// Builds fresh PNG options with page mode off and copies anti-aliasing from the save options;
    /// only HTML saves pass on their image resolution, and any other save keeps the default of
    /// ImageSaveOptions.
    /// </summary>
    internal static byte[] RenderToPng(ShapeRenderer renderer, SaveContext context)
    {
        ImageSaveOptions options = new ImageSaveOptions(SaveFormat.Png);
        options.SetPageMode(false);
        options.UseAntiAliasing = context.saveOptions.UseAntiAliasing;

        HtmlSaveOptions htmlOptions = context.saveOptions as HtmlSaveOptions;
        if (htmlOptions != null)
        {
            options.Resolution = htmlOptions.ImageResolution;
        }

        using (MemoryStream stream = new MemoryStream())
        {
            renderer.Save(stream, options);
            // Rewinds after Save has left the position at the end, so the read starts from the
            // first byte.
            stream.Position = 0L;
            return StreamUtil.ReadAllBytes(stream);
        }
    }

    /// <summary>
    /// The cast throws if the type info does not implement IStyleSet; the method returns true when
    /// either an image or a shape is present.
    /// </summary>
    private static bool HasImageOrShape(ShapeBase shape)
    {
        IStyleSet info = (IStyleSet)shape.GetTypeInfo();
        return info.Image() != null || info.Shape() != null;
    }

    /// <summary>
    /// A shape with no children gives null, which ConvertShape treats as no replacement.
    /// </summary>
    private static ShapeBase ConvertGroup(ShapeBase shape, SaveContext context, bool forceImage)
    {
        if (!shape.HasChildNodes)
        {
            return null;
        }

        GroupShape group = new GroupShape(shape.Document);
        shape.GetDrawingProperties().CopyTo((PropertyMap)group.GetDrawingProperties(), false);

        ShapeBase converted;
        double scaleX, scaleY;
        bool isCanvas = shape.GetTypeInfo().GetKind() == ShapeType2.Canvas;
        if (isCanvas)
        {
            ApplyCanvasDefaults(group);
        }

        group.FlipOrientation = shape.FlipOrientation;
        // Attributes 4127 and 4128 start at 21600 and are replaced by the source's coordinate
        // width or height only when that value fits within the limit computed below.
        group.SetShapeAttr(4127, 21600);
        group.SetShapeAttr(4128, 21600);
        group.SetWidthEmu(shape.GetWidthEmu());
        group.SetHeightEmu(shape.GetHeightEmu());
        // Grows the group by its own inset attributes after its size has been copied from the
        // source.
        ExpandByInsets(group);

        scaleX = 1d;
        scaleY = 1d;
        // Each limit is the absolute EMU extent times coordFactor, rounded: a group 914400 EMU
        // wide gives about 9.197, so maxCoordWidth is 9.
        double coordFactor = 1.0058283810530921e-05;
        int maxCoordWidth = (int)Math.Round(coordFactor * Math.Abs(group.GetWidthEmu()));
        int maxCoordHeight = (int)Math.Round(coordFactor * Math.Abs(group.GetHeightEmu()));

        // A coordinate width above the limit gives scaleX = 21600 / coordWidth; for example, 43200
        // gives 0.5. A coordinate width within the limit keeps scaleX at 1 and becomes attribute
        // 4127. With no coordinate width, a nonzero Width gives 21600 divided by the point width
        // converted to EMUs; otherwise the scale is 1.
        if (shape.GetCoordWidth() > 0)
        {
            if (shape.GetCoordWidth() > maxCoordWidth)
            {
                scaleX = 21600d / shape.GetCoordWidth();
            }
            else
            {
                group.SetShapeAttr(4127, shape.GetCoordWidth());
            }
        }
        else if (!MathUtil.IsZero(shape.Width))
        {
            scaleX = 21600d / UnitConverter.PointsToEmus(shape.SizeInPoints.Width);
        }
        else
        {
            scaleX = 1d;
        }

        // Height follows the same rules with attribute 4128, except that the zero test uses
        // MathUtil.AreEqual against 0 instead of MathUtil.IsZero.
        if (shape.GetCoordHeight() > 0)
        {
            if (shape.GetCoordHeight() > maxCoordHeight)
            {
                scaleY = 21600d / shape.GetCoordHeight();
            }
            else
            {
                group.SetShapeAttr(4128, shape.GetCoordHeight());
            }
        }
        else if (!MathUtil.AreEqual(shape.Height, 0d))
        {
            scaleY = 21600d / UnitConverter.PointsToEmus(shape.SizeInPoints.Height);
        }
        else
        {
            scaleY = 1d;
        }

        // The group's EMU size is multiplied by the same factors as each child below; the int cast
        // truncates, so 1001 EMU times 0.5 becomes 500.
        group.SetWidthEmu((int)(group.GetWidthEmu() * scaleX));
        group.SetHeightEmu((int)(group.GetHeightEmu() * scaleY));

        foreach (ShapeBase child in shape.GetChildNodes(NodeType.Any, false))
        {
            // In a canvas, a new background shape is appended just before any child that needs
            // one, so the background sits earlier in the group than that child's conversion.
            if (child.NeedsBackground() & isCanvas)
            {
                AppendBackgroundShape(group);
            }

            // A child that converts to null is dropped, and the group is still returned even if
            // every child is dropped.
            converted = ConvertShapeCore(child, context, forceImage);
            if (converted != null)
            {
                // Position and size are scaled first, and the rotation correction then works on
                // these scaled values.
                converted.Left = converted.Left * scaleX;
                converted.Top = converted.Top * scaleY;
                converted.SetWidthInternal(converted.Width * scaleX);
                converted.SetHeightInternal(converted.Height * scaleY);
                AdjustRotatedShape(converted, scaleX, scaleY);
                group.AppendChild(converted);
            }
        }

        return group;
    }

    private static void AppendBackgroundShape(GroupShape group)
    {
        Shape background = new Shape(group.Document, ShapeType.Image);
        background.SetShapeAttr(4131, 21600d);
        background.SetShapeAttr(4132, 21600d);
        background.SetShapeAttr(447, true);
        group.AppendChild(background);
    }

    private static void ApplyCanvasDefaults(GroupShape group)
    {
        group.SetKind(CykKind.None);
        group.SetShapeFlags(896);
    }

    /// <summary>
    /// For rotations in [45, 135) or [225, 315), the scaling is redone with the axes exchanged, and
    /// the shape is moved so that its center does not change. Example: width 100 and height 50 with
    /// scaleX 2 and scaleY 1 arrive here as 200 by 50 and become 100 by 100. The center moves from
    /// (L+100, T+25) to (L+50, T+50), so Left gains 50 and Top loses 25.
    /// </summary>
    private static void AdjustRotatedShape(ShapeBase shape, double scaleX, double scaleY)
    {
        double rotation = shape.Rotation;
        if (rotation >= 45d && rotation < 135d || rotation >= 225d && rotation < 315d)
        {
            double offsetX, offsetY;
            PointF oldCenter = GeometryHelper3.GetCenter(new RectangleF((float)shape.Left, (float)shape.Top, (float)shape.Width, (float)shape.Height));
            shape.SetWidthInternal(shape.Width / scaleX * scaleY);
            shape.SetHeightInternal(shape.Height / scaleY * scaleX);
            PointF newCenter = GeometryHelper3.GetCenter(new RectangleF((float)shape.Left, (float)shape.Top, (float)shape.Width, (float)shape.Height));
            offsetX = oldCenter.X - newCenter.X;
            offsetY = oldCenter.Y - newCenter.Y;
            shape.Left = shape.Left + offsetX;
            shape.Top = shape.Top + offsetY;
        }
    }

    /// <summary>
    /// Insets are converted from EMUs to points. Left and right (4143, 4145) are added to a
    /// positive width, and top and bottom (4146, 4144) to a positive height; a zero or negative
    /// size is written back unchanged.
    /// </summary>
    private static void ExpandByInsets(ShapeBase shape)
    {
        double topInset = UnitConverter.EmusToPoints((int)shape.GetShapeAttr(4146));
        double bottomInset = UnitConverter.EmusToPoints((int)shape.GetShapeAttr(4144));
        double leftInset = UnitConverter.EmusToPoints((int)shape.GetShapeAttr(4143));
        double rightInset = UnitConverter.EmusToPoints((int)shape.GetShapeAttr(4145));

        if (shape.Width > 0d)
        {
            shape.SetWidthInternal(shape.Width + leftInset + rightInset);
        }
        else
        {
            shape.SetWidthInternal(shape.Width);
        }

        if (shape.Height > 0d)
        {
            shape.SetHeightInternal(shape.Height + topInset + bottomInset);
            return;
        }
        shape.SetHeightInternal(shape.Height);
    }

    private static bool HasInsetOverrides(DrawingDefaults properties)
    {
        return properties.ContainsKey(4106) || properties.ContainsKey(4108) || properties.ContainsKey(4109) || properties.ContainsKey(4107);
    }

    /// <summary>
    /// Gives the fallback the shape's anchor and z-order, and the shape's hyperlink only when the
    /// fallback has none of its own. The fallback is inserted and visited while the original is
    /// still in the tree, and then the original is removed. Without a fallback, nothing changes and
    /// the result is false.
    /// </summary>
    internal static bool AcceptReplacement(ShapeBase shape, DocumentVisitor visitor)
    {
        ShapeBase fallback = shape.GetFallbackShape();
        if (fallback == null)
        {
            return false;
        }

        fallback.SetAnchor(shape.GetAnchor());
        fallback.ZOrder = shape.ZOrder;
        if (shape.HasHyperlink() && !fallback.HasHyperlink())
        {
            fallback.HRef = shape.HRef;
        }

        NodeUtils.InsertIntoAncestor(fallback, shape);
        fallback.Accept(visitor);
        shape.Remove();
        return true;
    }

    /// <summary>
    /// Divides the raw value by 60000, scales it by 65536 and truncates toward zero: a raw 5400000
    /// gives 90 times 65536, which is 5898240.
    /// </summary>
    internal static int ToFixedRotation(Angle angle)
    {
        return (int)(angle.GetRawValue() / 60000d * 65536d);
    }

    /// <summary>
    /// The three justify-style values all become Justify; any value not listed falls back to Left.
    /// </summary>
    internal static ParagraphAlignment ToParagraphAlignment(TextPathAlignment alignment)
    {
        switch (alignment)
        {
            case TextPathAlignment.Left:
                return ParagraphAlignment.Left;
            case TextPathAlignment.Right:
                return ParagraphAlignment.Right;
            case TextPathAlignment.Center:
                return ParagraphAlignment.Center;
            case TextPathAlignment.Stretch:
            case TextPathAlignment.LetterJustify:
            case TextPathAlignment.WordJustify:
                return ParagraphAlignment.Justify;
            default:
                return ParagraphAlignment.Left;
        }
    }

    /// <summary>
    /// Matches only exact float points with -0.5, 0 or 0.5 on each axis, where negative Y is the
    /// top row; any other point, such as (0.25, 0), gives None.
    /// </summary>
    internal static GridPosition ToAlignmentIndex(PointF point)
    {
        if (point == new PointF(-0.5f, -0.5f))
            return GridPosition.TopLeft;
        if (point == new PointF(0f, -0.5f))
            return GridPosition.Top;
        if (point == new PointF(0.5f, -0.5f))
            return GridPosition.TopRight;
        if (point == new PointF(-0.5f, 0f))
            return GridPosition.Left;
        if (point == new PointF(0f, 0f))
            return GridPosition.Center;
        if (point == new PointF(0.5f, 0f))
            return GridPosition.Right;
        if (point == new PointF(-0.5f, 0.5f))
            return GridPosition.BottomLeft;
        if (point == new PointF(0f, 0.5f))
            return GridPosition.Bottom;
        if (point == new PointF(0.5f, 0.5f))
            return GridPosition.BottomRight;

        return GridPosition.None;
    }

    /// <summary>
    /// A null node counts as untransformed; otherwise any nonzero rotation or a flip on either axis
    /// counts.
    /// </summary>
    private static bool IsTransformed(CloneableNode3 node)
    {
        if (node == null)
        {
            return false;
        }

        return node.GetRotation() != 0d || node.IsFlippedX() || node.IsFlippedY();
    }
}
