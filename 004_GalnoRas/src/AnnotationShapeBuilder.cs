/*
 * Turns annotations into Aspose.Slides objects: connector lines, rectangles or ellipses, and slide
 * comments whose author is found or created by name. It also rewrites the text an annotation
 * covers. Portions are collected from text-bearing shapes under flipped-Y rectangles, grouped by
 * shape and paragraph, cleared and merged, and then formatted or used to anchor a comment. All
 * members are static and share no state. Slide indices, colors and widths come from annotation
 * getters, with null meaning slide 0, a default or red color, and width 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Util;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Projects.Slides.Models;

internal sealed class AnnotationShapeBuilder
{
    /// <summary>
    /// Prefix plus the decimal number, so 7 gives shp_7.
    /// </summary>
    internal static string ShapeName(Int32 slideNumber)
    {
        return "shp_" + slideNumber.ToString();
    }

    internal static IConnector AddConnector(Presentation presentation, AnnotationProperties annotation)
    {
        // Slide index comes from GetStrokeWidth(), with null meaning slide 0; an index past the
        // last slide fails at this lookup.
        ISlide slide = presentation.Slides[annotation.GetStrokeWidth().GetValueOrDefault()];
        IConnector connector;

        // For a negative height, say X=10, Y=50, Width=30, Height=-20, the connector starts at
        // (40, 30) with width -30 and height 20, so it is laid out from the other end. The begin
        // head is always Stealth, and the end head is a Triangle only in Arrow mode.
        if (annotation.GetBounds().Height < 0)
        {
            var x2 = annotation.GetBounds().X + annotation.GetBounds().Width;
            var y2 = annotation.GetBounds().Y - Math.Abs(annotation.GetBounds().Height);

            connector = slide.Shapes.AddConnector(ShapeType.StraightConnector1, x2, y2, -annotation.GetBounds().Width, Math.Abs(annotation.GetBounds().Height));
            connector.LineFormat.BeginArrowheadStyle = LineArrowheadStyle.Stealth;
            connector.LineFormat.EndArrowheadStyle = annotation.GetAppearance() == ArrowMode.Arrow ? LineArrowheadStyle.Triangle : LineArrowheadStyle.None;
        }
        else
        {
            connector = slide.Shapes.AddConnector(ShapeType.StraightConnector1, annotation.GetBounds().X, annotation.GetBounds().Y, annotation.GetBounds().Width, annotation.GetBounds().Height);

            // For a non-negative height, Arrow mode puts heads on both ends; any other mode leaves
            // the start bare and puts a Stealth head at the end.
            if (annotation.GetAppearance() == ArrowMode.Arrow)
            {
                connector.LineFormat.BeginArrowheadStyle = LineArrowheadStyle.Stealth;
                connector.LineFormat.EndArrowheadStyle = LineArrowheadStyle.Triangle;
            }
            else
            {
                connector.LineFormat.BeginArrowheadStyle = LineArrowheadStyle.None;
                connector.LineFormat.EndArrowheadStyle = LineArrowheadStyle.Stealth;
            }
        }

        connector.LineFormat.Style = Aspose.Slides.LineStyle.Single;
        // Solid is the base, which ApplyDashStyle below replaces only when a pen style is set.
        connector.LineFormat.DashStyle = LineDashStyle.Solid;
        connector.LineFormat.EndArrowheadLength = LineArrowheadLength.Short;
        connector.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        // The GetLayer() value is read as ARGB with its alpha replaced by the opacity; without it
        // the line is red.
        connector.LineFormat.FillFormat.SolidFillColor.Color = annotation.GetLayer().HasValue ? ToColor(annotation.GetLayer(), annotation.GetOpacity()) : Color.Red;
        // Line width is GetTransparency(), or 1 when that is null.
        connector.LineFormat.Width = (double)(annotation.GetTransparency() ?? 1);
        ApplyDashStyle(connector, annotation.GetLineStyle());

        return connector;
    }

    internal static IShape AddShape(Presentation presentation, AnnotationStyle5 annotation)
    {
        Color color = ToColor(annotation.Priority(), annotation.Opacity());
        ISlide slide = presentation.Slides[annotation.StrokeWidth().GetValueOrDefault()];
        // Ellipse kind gives an ellipse and any other kind a rectangle; only the height goes
        // through Math.Abs.
        ShapeType shapeType = annotation.Text() == ShapeKind5.Ellipse ? ShapeType.Ellipse : ShapeType.Rectangle;

        IShape shape = slide.Shapes.AddAutoShape(shapeType, annotation.Bounds().X, annotation.Bounds().Y, annotation.Bounds().Width, Math.Abs(annotation.Bounds().Height));

        // Fill is solid only when ColorIndex() has a value; otherwise only the outline, colored
        // from Priority(), is drawn.
        if (annotation.ColorIndex().HasValue)
        {
            shape.FillFormat.FillType = Aspose.Slides.FillType.Solid;
            shape.FillFormat.SolidFillColor.Color = ToColor(annotation.ColorIndex(), annotation.Opacity());
        }
        else
        {
            shape.FillFormat.FillType = Aspose.Slides.FillType.NoFill;
        }

        shape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        shape.LineFormat.FillFormat.SolidFillColor.Color = color;
        shape.LineFormat.Width = (double)(annotation.Transparency() ?? 1);
        ApplyDashStyle(shape, annotation.LineStyle());
        return shape;
    }

    internal static void AddComment(Presentation presentation, MetadataHolder2 annotation, PointF shapeLocationInPoints)
    {
        // Slide index comes from GetNumber(), with null meaning 0. The author is the first one
        // matching the label, or a new one with empty initials, so comments with the same label
        // share one author.
        ISlide comentSlide = presentation.Slides[annotation.GetNumber().GetValueOrDefault()];
        (presentation.CommentAuthors.FindByName(annotation.GetLabel()).Length == 0 ? presentation.CommentAuthors.AddAuthor(annotation.GetLabel(), "") : presentation.CommentAuthors.FindByName(annotation.GetLabel())[0])
            .Comments.AddComment(annotation.GetText(), comentSlide, shapeLocationInPoints, annotation.GetTimestamp());
    }

    internal static void ApplyDashStyle(IShape shape, GalnoRas.Annotation.Models.PenStyle? penStyle)
    {
        // A null style keeps the current dash style; a style missing from PenDashStyles throws on
        // lookup.
        if (penStyle.HasValue)
            shape.LineFormat.DashStyle = AnnotationStyleMaps.PenDashStyles[penStyle.Value];
    }

    /// <summary>
    /// Needs at least one portion, because portions[0] is read first. Each portion's text is
    /// cleared while GroupPortionByParagraph tracks the shape's anchor paragraph and its other
    /// paragraphs. Groups are only flushed when the shape changes, so the final
    /// MovePortionsToParagraph call handles the last shape. The first portion then holds imageHtml,
    /// or "." when that is empty, at the given font size, with an optional ARGB highlight.
    /// </summary>
    internal static void ApplyPortionText(List<ExtendedPortion> portions, string imageHtml, double fontSize, int? highlightColor)
    {
        ExtendedParagraph lastParagraph = portions[0].ExtendedParagraph;
        ExtendedPortion previousPortion = portions[0];
        List<ExtendedParagraph> sameShapeParagraphs = new List<ExtendedParagraph>();

        for (int portionIndex = 0; portionIndex < portions.Count; portionIndex++)
        {
            portions[portionIndex].Original.Text = String.Empty;

            lastParagraph = GroupPortionByParagraph(portions[portionIndex], previousPortion, lastParagraph, sameShapeParagraphs);
            previousPortion = portions[portionIndex];
        }

        AnnotationPortionEditor.MovePortionsToParagraph(sameShapeParagraphs, lastParagraph);

        portions[0].Original.Text = String.IsNullOrEmpty(imageHtml) ? "." : imageHtml;
        portions[0].Original.PortionFormat.FontHeight = (float)fontSize;

        if (highlightColor != null)
            portions[0].Original.PortionFormat.HighlightColor.Color = Color.FromArgb(highlightColor.Value);
    }

    internal static void RemoveEmptyParagraphs(Dictionary<IParagraph, ExtendedParagraph> allParagraphs)
    {
        foreach (ExtendedParagraph extendedParagraph in allParagraphs.Values)
        {
            // Only tabs and spaces are stripped, so a paragraph with any other character, such as
            // a line break, stays.
            bool isEmptyParagraph = extendedParagraph.Paragraph.Text.Replace("\t", "").Replace(" ", "") == "";

            // The owner must be an AutoShape, or the as-cast gives null and this call throws.
            if (isEmptyParagraph)
                (extendedParagraph.Shape as AutoShape).TextFrame.Paragraphs.Remove(extendedParagraph.Paragraph);
        }
    }

    /// <summary>
    /// Records the text each paragraph holds at call time into its state.
    /// </summary>
    internal static void SetupDefaultTextAfterReplaceForRemove(Dictionary<DefaultParagraphState, IParagraph> defaultState)
    {
        foreach (DefaultParagraphState state in defaultState.Keys)
        {
            state.AfterReplaceText = defaultState[state].Text;
        }
    }

    /// <summary>
    /// Returns the anchor paragraph for the current shape. Within the same shape, a portion in the
    /// anchor paragraph clears the portions between it and the previous one. A portion in another
    /// paragraph clears its preceding portions and adds that paragraph to sameShapeParagraphs once.
    /// A new shape first merges the collected paragraphs into the old anchor, then empties the list
    /// and becomes the anchor itself.
    /// </summary>
    internal static ExtendedParagraph GroupPortionByParagraph(ExtendedPortion currentPortion, ExtendedPortion previousPortion, ExtendedParagraph lastParagraph, List<ExtendedParagraph> sameShapeParagraphs)
    {
        ExtendedParagraph _lastParagraph = lastParagraph;
        if (currentPortion.ExtendedParagraph.Shape == _lastParagraph.Shape)
        {
            if (currentPortion.ExtendedParagraph == _lastParagraph)
            {
                AnnotationPortionEditor.ClearPortionsBetween(currentPortion, previousPortion);
            }
            else
            {
                AnnotationPortionEditor.ClearPrecedingPortions(currentPortion);
            }

            if (currentPortion.ExtendedParagraph.Paragraph != _lastParagraph.Paragraph && !sameShapeParagraphs.Contains(currentPortion.ExtendedParagraph))
                sameShapeParagraphs.Add(currentPortion.ExtendedParagraph);
        }
        else
        {
            AnnotationPortionEditor.MovePortionsToParagraph(sameShapeParagraphs, _lastParagraph);

            _lastParagraph = currentPortion.ExtendedParagraph;
            sameShapeParagraphs.Clear();
        }
        return _lastParagraph;
    }

    internal static void ApplyReplacements(Presentation presentation, Dictionary<AnnotationBase, List<ExtendedPortion>> annotations)
    {
        foreach (KeyValuePair<AnnotationBase, List<ExtendedPortion>> portions in annotations)
        {
            ReplacementAnnotation replacementAnnotation = portions.Key as ReplacementAnnotation;

            // A replacement with no replacement text gets its comment at the first portion, at
            // shape offset plus portion coordinates, and that portion is then emptied.
            if (replacementAnnotation != null && String.IsNullOrEmpty(replacementAnnotation.TextToReplace))
            {
                IPortion original = portions.Value[0].Original;
                PointF shapeOffset = portions.Value[0].ExtendedParagraph.ShapeOffset;
                PointF portionPosition = AnnotationPortionEditor.GetPortionCoordinates(portions.Value[0]);
                AddComment(presentation, CreateComment(portions.Key), new PointF(shapeOffset.X + portionPosition.X, shapeOffset.Y + portionPosition.Y));
                original.Text = String.Empty;
                continue;
            }

            // Any other annotation anchors at the last portion that still holds text, scanning
            // backward; if all portions are empty, no comment is added.
            for (int portionIndex = portions.Value.Count - 1; portionIndex >= 0; portionIndex--)
            {
                if (!String.IsNullOrEmpty(portions.Value[portionIndex].Original.Text))
                {
                    PointF portionPosition = AnnotationPortionEditor.GetPortionCoordinates(portions.Value[portionIndex]);
                    PointF shapeOffset = portions.Value[portionIndex].ExtendedParagraph.ShapeOffset;
                    AddComment(presentation, CreateComment(portions.Key), new PointF(shapeOffset.X + portionPosition.X, shapeOffset.Y + portionPosition.Y));
                    break;
                }
            }
        }
    }

    internal static void ApplyPortionFormat(IList<ExtendedPortion> portions, ColorOptions2 formattingStrategy)
    {
        foreach (ExtendedPortion portion in portions)
        {
            Color? highlightColor = formattingStrategy.GetPrimaryColor();

            if (highlightColor != null)
                portion.Original.PortionFormat.HighlightColor.Color = highlightColor.Value;

            Color? textColor = formattingStrategy.GetSecondaryColor();

            if (textColor != null)
                portion.Original.PortionFormat.FillFormat.SolidFillColor.Color = textColor.Value;

            // GetUsePrimaryColor() adds strikethrough. When both GetIsHidden() and GetIsEnabled()
            // are true, the later wavy underline replaces the single one.
            if (formattingStrategy.GetUsePrimaryColor())
                portion.Original.PortionFormat.StrikethroughType = TextStrikethroughType.Single;
            if (formattingStrategy.GetIsHidden())
                portion.Original.PortionFormat.FontUnderline = TextUnderlineType.Single;
            if (formattingStrategy.GetIsEnabled())
                portion.Original.PortionFormat.FontUnderline = TextUnderlineType.Wavy;

            // Fill type is set to Solid even when no text color was given.
            portion.Original.PortionFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
        }
    }

    /// <summary>
    /// Returns the direction from p1 to p2 in degrees, in [0, 360). Atan2 of p1 minus p2 points the
    /// other way, so 180 is subtracted and negatives are wrapped. With p2 - p1 = (0, 1), atan2
    /// gives -90, then -270, then 90; with (1, 0) it gives 180 - 180 = 0.
    /// </summary>
    internal static float GetAngle(PointF p1, PointF p2)
    {
        double angleInRadians = Math.Atan2(p1.Y - p2.Y, p1.X - p2.X);

        // Convert from radians to degrees
        double angleInDegrees = (angleInRadians / Math.PI) * 180;

        angleInDegrees -= 180;

        double correctAngleInDegrees = angleInDegrees >= 0 ? angleInDegrees : angleInDegrees + 360;

        return (float)correctAngleInDegrees;
    }

    internal static List<ExtendedPortion> GetPortionsInArea(ISlide slide, IList<GalnoRas.Annotation.Models.Point> appliedAnnotationPoints, Dictionary<IParagraph, ExtendedParagraph> allParagraphs)
    {
        List<ExtendedPortion> result = new List<ExtendedPortion>();
        List<RectangleF> appliedRectangles = PointGeometry.ToRectangles(appliedAnnotationPoints);

        //If you use rect with y point in left top corner - need reverse y points in Rectangle, for point in left bottom corner
        for (int annotationCountIndex = 0; annotationCountIndex < appliedRectangles.Count; annotationCountIndex++)
        {
            // Y is flipped against slide height, so on a 540-point slide y=100 becomes 440; each
            // rectangle is flipped just before its index is used for collection.
            appliedRectangles[annotationCountIndex] = new RectangleF(appliedRectangles[annotationCountIndex].X, slide.Presentation.SlideSize.Size.Height - appliedRectangles[annotationCountIndex].Y, appliedRectangles[annotationCountIndex].Width, appliedRectangles[annotationCountIndex].Height);

            foreach (AutoShape shape in GetAutoShapesWithText(slide.Shapes))
            {
                AnnotationPortionEditor.CollectParagraphPortions(shape, appliedRectangles, result, annotationCountIndex, allParagraphs);
            }
        }

        return result;
    }

    /// <summary>
    /// Matches exact runtime types, so subclasses of AutoShape or GroupShape are skipped; groups
    /// are searched recursively, keeping depth-first collection order.
    /// </summary>
    internal static List<AutoShape> GetAutoShapesWithText(IShapeCollection shapeCollection)
    {
        List<AutoShape> result = new List<AutoShape>();

        foreach (IShape shape in shapeCollection)
        {
            if (shape.GetType() == typeof(AutoShape))
            {
                AutoShape autoShape = (AutoShape)shape;
                if (!String.IsNullOrEmpty(autoShape.TextFrame.Text))
                {
                    result.Add(autoShape);
                }
            }

            if (shape.GetType() == typeof(GroupShape))
            {
                foreach (AutoShape autoShape in GetAutoShapesWithText(((GroupShape)shape).Shapes))
                {
                    result.Add(autoShape);
                }
            }
        }

        return result;
    }

    internal static Size MeasureText(string text, Font font)
    {
        // The 1x1 bitmap only supplies a Graphics context for measuring; both sizes are truncated
        // to whole pixels.
        using (Bitmap bm = new Bitmap(1, 1))
        using (Graphics graphics = Graphics.FromImage(bm))
        {
            SizeF stringSize = graphics.MeasureString(text, font);
            int stringWidth = (int)stringSize.Width;

            stringSize = graphics.MeasureString(text, font);
            int stringHeight = (int)stringSize.Height;

            return new Size(stringWidth, stringHeight);
        }
    }

    internal static Color ToColor(int? hexValue, double? opacity)
    {
        // Opacity scales alpha: 0.5 gives (int)127.5 = 127, and null gives 255. The base color's
        // own alpha is discarded, and an opacity outside 0 to 1 gives an alpha that Color.FromArgb
        // rejects.
        int alphaValue = opacity.HasValue ? (int)(255 * opacity.Value) : 255;
        Color pageColor = hexValue != null ? Color.FromArgb(hexValue.Value) : AnnotationStyleMaps.DefaultColor;
        Color result = Color.FromArgb(alphaValue, pageColor);
        return result;
    }

    /// <summary>
    /// A null message becomes empty text and a null user becomes Guest.
    /// </summary>
    internal static MetadataHolder2 CreateComment(AnnotationBase annotation)
    {
        MetadataHolder2 result = new MetadataHolder2();
        result.SetText(annotation.Message ?? String.Empty);
        result.SetNumber(annotation.PageNumber);
        result.SetTimestamp(annotation.CreatedOn);
        result.SetLabel(annotation.User != null ? annotation.User.Name : "Guest");
        return result;
    }
}
