using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Diagram.Models;
using DrawingFontFamily = System.Drawing.FontFamily;

/// <summary>
/// Maps review annotations onto Aspose.Diagram shapes and comments. Sizes arrive in units of
/// 0.010417 inch (about 1/96), and page measures are in inches.
/// </summary>
internal sealed class DiagramAnnotationConverter
{
    /// <summary>
    /// Inches in one point
    /// </summary>
    private const float InchesPerPoint = 0.010417f;

    /// <summary>
    /// Returns the index of the occurrence of the needle that is closest to the specified index
    /// </summary>
    /// <param name="haystack">The string that will be searched</param>
    /// <param name="needle">The string that will be searched in the haystack string</param>
    /// <param name="index">The index the occurrence should be closest to</param>
    /// <param name="seekEnd">Flag if the end of the needle should be returned</param>
    /// <returns>Returns the index of the string</returns>
    internal static int FindClosestIndex(string haystack, string needle, int index, bool seekEnd)
    {
        // Scans occurrences from left to right and stops once the distance starts growing. This
        // works because later occurrences only move further right. Returns -1 when the needle does
        // not occur.
        int needleLength = needle.Length;
        int buffer = -1;
        int? minDistance = null;
        int result;

        // Find the nearest string index that has the minimal distance from index
        do
        {
            // The next search starts one past the last accepted index. With seekEnd that index is
            // the needle's end, so overlapping occurrences are skipped.
            result = haystack.IndexOf(needle, buffer + 1, StringComparison.Ordinal);

            if (result >= 0)
            {
                if (seekEnd)
                {
                    // Turns the start into the inclusive end index: "bc" found at 1 gives 2.
                    result += needleLength - 1;
                }

                int dist = Math.Abs(index - result);

                // On equal distance the later occurrence wins. In "abcabc", needle "bc", index 4:
                // distances 3 then 0, result 4.
                if (minDistance != null && minDistance < dist)
                {
                    // Distance gets bigger, we've gone too far!
                    break;
                }

                minDistance = dist;
                buffer = result;
            }
        } while (result >= 0);

        return buffer;
    }

    /// <summary>
    /// Defines line and fill parameters for a shape
    /// </summary>
    /// <param name="shape">The shape</param>
    /// <param name="annotation">The values with the parameters</param>
    internal static void ApplyShapeColors(Shape shape, NullableValues annotation)
    {
        // Define some parameters for an element that is not text, image or highlight
        int? PenColor = annotation.GetOffsetValue();
        // A missing pen colour becomes black, so the null branch of GetDefaultElementColor is
        // never reached here.
        PenColor = PenColor != null ? PenColor : 0x000000;
        shape.Line.LineColor.Value = DiagramAnnotationConverter.GetDefaultElementColor(new int?(PenColor.Value), AnnotationElement.PenColor);
        // The real value is used as an opacity: transparency is its complement, so 0.25 gives
        // 0.75. A null value gives 0, which is fully opaque.
        shape.Line.LineColorTrans.Value = annotation.GetRealValue() != null ? 1.0 - annotation.GetRealValue().Value : 0;
        // box background and opacity
        int? backgroundColor = annotation.GetIntegerValue();

        if (backgroundColor != null)
        {
            shape.Fill.FillForegnd.Value = DiagramAnnotationConverter.GetDefaultElementColor(new int?(backgroundColor.Value), AnnotationElement.BackgroundColor);
        }
        else
        {
            // With no background colour, pattern 0 removes the fill instead of painting a default
            // colour.
            shape.Fill.FillPattern.Value = 0;
        }

        // The same opacity value drives both the line and the fill transparency.
        shape.Fill.FillForegndTrans.Value = annotation.GetRealValue() != null ? 1.0 - annotation.GetRealValue().Value : 0;
        // weight of pen
        shape.Line.LineWeight.Value = annotation.GetByteValue() != null ? annotation.GetByteValue().Value * InchesPerPoint : 0.0;
    }

    /// <summary>
    /// Defines default annotation parameters as inablility to display annotation indicator, make it unmoveable and etc.
    /// </summary>
    /// <param name="shape">The shape</param>
    /// <param name="annotationType">The type of the annotation</param>
    internal static void ApplyShapeProtection(Shape shape, AnnotationType annotationType)
    {
        // Define some default annotation parameters for every elements
        shape.Protection.LockRotate.Value = BOOL.True;
        // Every annotation shape is fixed in place and size and cannot have its text edited.
        shape.Protection.LockMoveX.Value = BOOL.True;
        shape.Protection.LockMoveY.Value = BOOL.True;
        shape.Protection.LockTextEdit.Value = BOOL.True;
        shape.Protection.LockWidth.Value = BOOL.True;
        shape.Protection.LockHeight.Value = BOOL.True;

        if (annotationType == AnnotationType.Watermark)
        {
            // Only watermarks also refuse selection and deletion.
            shape.Protection.LockSelect.Value = BOOL.True;
            shape.Protection.LockDelete.Value = BOOL.True;
        }
    }

    /// <summary>
    /// Validates the date
    /// </summary>
    /// <param name="date">The date to be validated</param>
    /// <returns>Returns true if date is valid, default otherwise.</returns>
    internal static bool IsValidDate(DateTime date)
    {
        // Both bounds are inclusive.
        if (date >= AnnotationMappings.FileTimeEpoch && date <= AnnotationMappings.MaxDate)
        {
            return true;
        }

        return false;
    }

    internal static void AddAnnotationComments(Shape shape, Page page, AnnotationBase annotation)
    {
        // With replies, each reply becomes its own comment and the annotation message is not
        // written. Without replies, the message is the single comment.
        if (annotation.Replies != null && annotation.Replies.Count > 0)
        {
            // Add cached date
            DateTime dt = IsValidDate(annotation.Replies[0].RepliedOn) ? annotation.Replies[0].RepliedOn : DateTime.Now;
            // The accepted first date is written back, so the caller sees the date actually
            // stored.
            annotation.Replies[0].RepliedOn = dt;

            for (int i = 0; i < annotation.Replies.Count; i++)
            {
                page.AddComment(shape, !string.IsNullOrEmpty(annotation.Replies[i].Comment) ? annotation.Replies[i].Comment : string.Empty);
                DateTime replyDate = annotation.Replies[i].RepliedOn;

                // Each later reply is kept at least one second after the previous one. A date that
                // is out of range, earlier, or too close becomes previous + 1 s. For example, two
                // replies at 10:00:00 are stored as 10:00:00 and 10:00:01.
                if ((i > 0) && (!IsValidDate(replyDate) || (replyDate.Subtract(dt).TotalSeconds < 1)))
                {
                    replyDate = dt.AddSeconds(1);
                }

                dt = replyDate;

                // The comment just added is taken as the last entry in shape.Page's list. This
                // holds only when page is the shape's own page.
                shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].Date.Value = replyDate;
                shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].EditDate.Value = replyDate;
                annotation.Replies[i].RepliedOn = replyDate;
                // A reply without a user is filed under the "Guest" reviewer.
                string replyUserName = annotation.Replies[i].User != null ? annotation.Replies[i].User.Name : null;
                shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].ReviewerID.Value = GetOrAddReviewerId(shape.Diagram, replyUserName);
            }
        }
        else
        {
            DateTime dt = IsValidDate(annotation.CreatedOn) ? annotation.CreatedOn : DateTime.Now;
            annotation.CreatedOn = dt;

            page.AddComment(shape, !string.IsNullOrEmpty(annotation.Message) ? annotation.Message : string.Empty);

            shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].Date.Value = dt;

            shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].EditDate.Value = dt;

            // Without a user, the reviewer is left as AddComment set it.
            if (annotation.User != null)
            {
                shape.Page.PageSheet.Annotations[shape.Page.PageSheet.Annotations.Count - 1].ReviewerID.Value = GetOrAddReviewerId(shape.Diagram, annotation.User.Name);
            }
        }
    }

    /// <summary>
    /// Gets a hex color of a color value
    /// </summary>
    /// <param name="value">The color value</param>
    /// <param name="annotationElement">The annotation type we need a color of</param>
    /// <returns>The hex color</returns>
    internal static string GetDefaultElementColor(int? value, AnnotationElement annotationElement)
    {
        // A given value always wins. Otherwise pen and unknown elements default to black and
        // background to white.
        if (value != null)
        {
            return ToHexColor(value.Value);
        }
        else
        {
            switch (annotationElement)
            {
                case AnnotationElement.PenColor:
                    return "#000000";
                case AnnotationElement.BackgroundColor:
                    return "#FFFFFF";
                default:
                    return "#000000";
            }
        }
    }

    /// <summary>
    /// Gets a reviewer Id
    /// </summary>
    /// <param name="diagram">The diagram as a collection of reviewers</param>
    /// <param name="name">The name of the review we're trying to retrieve</param>
    /// <returns>The reviewer Id</returns>
    internal static int GetOrAddReviewerId(Aspose.Diagram.Diagram diagram, string name)
    {
        int id = 1;
        // Null or empty names share one "Guest" reviewer. Matching is exact and case-sensitive.
        string subName = string.IsNullOrEmpty(name) ? "Guest" : name;

        foreach (Aspose.Diagram.Reviewer reviewer in diagram.DocumentSheet.Reviewers)
        {
            if (subName.Equals(reviewer.Name.Value))
            {
                return reviewer.ReviewerID.Value;
            }
            else if (reviewer.ReviewerID.Value >= id)
            {
                // A new id is one past the highest id seen. Ids 1 and 3 give 4, and an empty list
                // gives 1.
                id = reviewer.ReviewerID.Value + 1;
            }
        }

        // No review with specified index exists. Adding a new one
        Aspose.Diagram.Reviewer newReviewer = new Aspose.Diagram.Reviewer();
        newReviewer.Name.Value = subName;
        newReviewer.ReviewerID.Value = id;
        diagram.DocumentSheet.Reviewers.Add(newReviewer);
        return id;
    }

    /// <summary>
    /// Adds metadata to diagram shapes
    /// </summary>
    /// <param name="page">The page to put metadata into</param>
    /// <param name="shape">The shape that determines text sequence</param>
    /// <param name="collection">The collection of annotations</param>
    internal static void ApplyFragmentAnnotations(Page page, Shape shape, List<AnnotationExtended> collection)
    {
        AnnotationFragmentHelper getValue = new AnnotationFragmentHelper(shape);
        int start;
        int finish;

        // Get shape value which we will invage to found needed annotation searchzise
        string selected = getValue.GetShapeTextWithoutAnnotationMarks();

        foreach (var ann in collection)
        {
            if (ann.Fragments.Count > 0 && ann.Begin != null && ann.End != null)
            {
                // The start comes from the first fragment near Begin, and the inclusive end from
                // the last fragment near End.
                start = FindClosestIndex(selected, ann.Fragments[0].Text, ann.Begin.Value, false);
                finish = FindClosestIndex(selected, ann.Fragments[ann.Fragments.Count - 1].Text, ann.End.Value, true);

                // Annotations whose text is not found, or whose end falls before its start, get no
                // range and no comment. They still reach SetShapeExtends below.
                if (start >= 0 && finish >= start)
                {
                    getValue.SetAnnotationExtend(ann, start, finish);

                    // Creates default comment
                    AddAnnotationComments(shape, page, ann.Annotation);
                }
            }
        }

        // Adds shape extend section
        getValue.SetShapeExtends(collection);

        // Set masked text
        getValue.SetShapeMaskedText(shape);
    }

    /// <summary>
    /// Copies the diagram to stream as pdf file
    /// </summary>
    /// <param name="diagram">The diagram to be copied</param>
    /// <returns>Returns a diagram as pdf file</returns>
    internal static Stream RenderToPdfStream(Aspose.Diagram.Diagram diagram)
    {
        MemoryStream result = new MemoryStream();

        PdfSaveOptions saveOptions = new PdfSaveOptions();
        // Every page is sized from page 0. Inches times 96 gives the same unit as the annotation
        // boxes.
        saveOptions.PageSize = new PageSize(
            (float)diagram.Pages[0].PageSheet.PageProps.PageWidth.Value * 96,
            (float)diagram.Pages[0].PageSheet.PageProps.PageHeight.Value * 96);
        diagram.Save(result, saveOptions);

        // The stream is not disposed here; the caller owns it.
        return result;
    }

    /// <summary>
    /// Add text identification information for highlights 
    /// </summary>
    /// <param name="doc">Current diagram as a pdf file</param>
    /// <param name="pageNumber">Page number of current pdf file</param>
    /// <param name="collection">List of highlight annotations</param>
    internal static void AbsorbTextFragments(DraneZo.Document doc, int pageNumber, List<AnnotationExtended> collection)
    {
        foreach (var annotation in collection)
        {
            // Temporary list to store text fragments
            List<AnnotatedFragment> tmpFragments = new List<AnnotatedFragment>();

            // Each highlight on multiple lines conssist of several rectanfles. Each rectangle has
            // specific text fragments which we need to put into source diagram
            foreach (DraneZo.Rectangle word_rectangle in annotation.WordRectangles)
            {
                // Create text fragment absorver and invoke default search area
                DraneZo.Text.TextFragmentAbsorber absorber = new DraneZo.Text.TextFragmentAbsorber();
                absorber.TextSearchOptions = new DraneZo.Text.TextSearchOptions(word_rectangle);

                // DraneZo pages are 1-based, so callers pass the diagram page index + 1.
                doc.Pages[pageNumber].Accept(absorber);

                // The TextFragments collection is 1-based as well.
                for (int i = 1; i <= absorber.TextFragments.Count; i++)
                {
                    // We accept only those fragments that overlap that rectangle
                    DraneZo.Text.TextFragment tf = absorber.TextFragments[i];

                    // The search area alone is not relied on, so each fragment is checked again
                    // for overlap.
                    if (RectangleOverlap.Overlaps(tf.Rectangle, word_rectangle))
                    {
                        tmpFragments.Add(new AnnotatedFragment(tf.Text, tf.Rectangle));
                    }
                }
            }

            // Replaces any earlier fragments rather than appending to them.
            annotation.Fragments = tmpFragments;
        }

        // Runs backwards so that RemoveAt does not shift the entries still to be checked. This
        // changes the caller's list.
        for (int p = collection.Count - 1; p >= 0; p--)
        {
            if (collection[p].Fragments.Count == 0)
            {
                collection.RemoveAt(p);
            }
        }
    }

    internal static Dictionary<int, List<AnnotationBase>> GetAnnotationsByPage(List<AnnotationBase> collection)
    {
        Dictionary<int, List<AnnotationBase>> dictionary = new Dictionary<int, List<AnnotationBase>>();
        AnnotationBase ann;
        int page_num;

        foreach (var annotation in collection)
        {
            ann = annotation;
            // Annotations without a page number go to page 0. Order within a page is kept.
            page_num = ann.PageNumber != null ? ann.PageNumber.Value : 0;

            if (dictionary.ContainsKey(page_num))
            {
                dictionary[page_num].Add(ann);
            }
            else
            {
                dictionary[page_num] = new List<AnnotationBase>();
                dictionary[page_num].Add(ann);
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Applies all defined annotations for every shape in diagram
    /// </summary>
    /// <param name="shape">The shape of diagram</param>
    /// <param name="pageNumber">Page number of the annotation</param>
    /// <param name="stream">The stream that defines source shape</param>
    /// <param name="position">Contains all parents of the shape</param>
    /// <param name="collection">The annotations for the page</param>
    /// <param name="defaultState">The default state of shape</param>
    internal static void ProcessShapeTree(
        Shape shape,
        int pageNumber,
        Stream stream,
        List<int> position,
        List<AnnotationBase> collection,
        List<ShapeDefaultState> defaultState)
    {
        int iShape;

        // We use only shape which contain text
        if (!string.IsNullOrEmpty(shape.Text.Value.Text))
        {
            List<AnnotationExtended> annotationsExtended; 
            // The diagram is reloaded for every shape with text and cut down to this shape's
            // branch. The PDF then contains only this shape's text, so fragments cannot come from
            // other shapes.
            var diagram = VisioDiagramLoader.LoadDiagram(stream);
            var diagramShapes = diagram.Pages[pageNumber].Shapes;

            // Remove all shapes except the current one
            RemoveShapesExcept(diagramShapes, position);

            // Get pdf version of the current diagram
            Stream pdfStream = RenderToPdfStream(diagram);
            DraneZo.Document doc = PdfDocumentLoader4.LoadDocumentFromStream(pdfStream, string.Empty);

            // List of 'good' annotations converted to extended ohe
            annotationsExtended = new List<AnnotationExtended>();

            // A fresh list per shape, so the removals in AbsorbTextFragments leave the page's
            // annotation list intact.
            foreach (var anntation in collection)
            {
                annotationsExtended.Add(new AnnotationExtended(anntation));
            }

            // Add rectangles and text fragments to annotations
            AbsorbTextFragments(doc, pageNumber + 1, annotationsExtended);

            // Get only those annotations that que to current sequence and contain text fragments
            if (annotationsExtended.Count > 0)
            {
                // Shapes named with the "shp_" prefix are not recorded in the default states.
                if (!shape.Name.StartsWith("shp_"))
                {
                    defaultState.Add(new ShapeDefaultState(shape));
                }

                AnnotationShapeBinder append = new AnnotationShapeBinder();
                append.AddMetaInformation(doc, pageNumber + 1, annotationsExtended);
                ApplyFragmentAnnotations(shape.Page, shape, annotationsExtended);
            }

            doc.Dispose();
            pdfStream.Dispose();
        }

        // And go deeper...
        for (iShape = 0; iShape < shape.Shapes.Count; iShape++)
        {
            // Each child gets its own copy of the index path, so siblings do not share one list.
            List<int> properPosition = new List<int>();
            
            properPosition.AddRange(position);
            properPosition.Add(iShape);

            // Children are visited whether or not this shape has text.
            ProcessShapeTree(shape.Shapes[iShape], pageNumber, stream, properPosition, collection, defaultState);
        }
    }

    /// <summary>
    /// Removes shapes from the given collection depending on their
    /// presence in the list of positions: if shapes does not present
    /// in the postition list they are considered redundant
    /// </summary>
    /// <param name="shapeCollection">The provided collection of shapes</param>
    /// <param name="position">The list of parental setnence</param>
    internal static void RemoveShapesExcept(ShapeCollection shapeCollection, List<int> position)
    {
        // Runs backwards so that removals leave the lower indices, which the position path refers
        // to, unchanged. The position list must not be empty.
        for (int i = shapeCollection.Count - 1; i >= 0; i--)
        {
            if (i == position[0])
            {
                if (position.Count > 1)
                {
                    // Ancestors of the target lose their text so it does not render. The target
                    // keeps its own text.
                    shapeCollection[i].Text.Value.SetWholeText("");
                    RemoveShapesExcept(shapeCollection[i].Shapes, new List<int>(position.GetRange(1, position.Count - 1)));
                }
                else
                {
                    // Remove all collections
                    if (shapeCollection[i].Shapes.Count > 0)
                    {
                        // The target's children are cleared; each child is handled on its own pass
                        // of ProcessShapeTree.
                        shapeCollection[i].Shapes.Clear();
                    }
                }
            }
            else
            {
                // Remove element
                shapeCollection.Remove(shapeCollection[i]);
            }
        }
    }

    /// <summary>
    /// Returns the page height in points reduced by the given value
    /// </summary>
    /// <param name="page">The page of the diagram</param>
    /// <param name="pageheight">The value to subtract</param>
    /// <returns>The converted coordinate</returns>
    internal static float ConvertYFromTop(Page page, float pageheight)
    {
        // Dividing inches by 0.010417 is about ×96: an 11-inch page gives about 1056 minus the
        // value.
        return ((float)page.PageSheet.PageProps.PageHeight.Value / InchesPerPoint) - pageheight;
    }

    /// <summary>
    /// Returns angle of arrow in radians. Calculate along x axis.
    /// </summary>
    /// <param name="coords">The coordinates of start and finish points</param>
    /// <returns>An angle in radians</returns>
    internal static double ComputeAngle(List<GalnoRas.Annotation.Models.Point> coords)
    {
        // Needs at least two points. The result lies in [0, 2π); coinciding points give NaN.
        var x = (double)(coords[1].X - coords[0].X);
        var y = (double)(coords[1].Y - coords[0].Y);
        var hypotenuse = Math.Sqrt(x * x + y * y);

        if (y < 0)
        {
            // Acos alone only covers 0..π, so a negative y is mirrored. (1, -1) gives 2π - π/4 =
            // 7π/4.
            return (2 * Math.PI) - Math.Acos(x / hypotenuse);
        }

        return Math.Acos(x / hypotenuse);
    }

    /// <summary>
    /// Defines the position of a watermark annotation
    /// </summary>
    /// <param name="shape">The annotation shape</param>
    /// <param name="annotation">The annotation that contains parameters of the text watermark</param>
    /// <param name="page">The source page that contains second anntation shape</param>
    /// <param name="rectangle">Source rectangle</param>
    internal static void PositionWatermark(Shape shape, WatermarkAnnotation annotation, Page page, GalnoRas.Annotation.Models.Rectangle rectangle)
    {
        double x = rectangle.X;
        double y = rectangle.Y;

        // Define horizontal position depending on alignment mode
        if (annotation.HorizontalAlignment != GalnoRas.Annotation.Models.HorizontalAlignment.None)
        {
            const float offset = 5f; // offset for horizontal positioning
            DrawingFontFamily drawFontFamily;

            try
            {
                // An unknown font family makes the FontFamily constructor throw, so Arial is used
                // instead.
                drawFontFamily = new DrawingFontFamily(annotation.FontFamily);
            }
            catch (Exception)
            {
                drawFontFamily = new DrawingFontFamily("Arial");
            }

            System.Drawing.SizeF size;
            using (System.Drawing.Bitmap tmpBitmap = new System.Drawing.Bitmap(1, 1))
            using (System.Drawing.Graphics tmpGraphics = System.Drawing.Graphics.FromImage(tmpBitmap))
            using (System.Drawing.Font measureFont = new System.Drawing.Font(drawFontFamily, annotation.FontSize != null ? (float)annotation.FontSize.Value : 12.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                // The text is measured in pixels at size 12 unless a font size is given.
                size = tmpGraphics.MeasureString(annotation.Text, measureFont);
            }

            switch (annotation.HorizontalAlignment)
            {
                case GalnoRas.Annotation.Models.HorizontalAlignment.Left:
                    x = 0;
                    break;
                case GalnoRas.Annotation.Models.HorizontalAlignment.Center:
                    // Widens the measured width by 1.2 + length/2000 and adds a margin, then
                    // converts to inches. For example, width 200 and 100 characters give 200 *
                    // 1.25 + 10 = 260, about 2.708 in. On an 8.5 in page, x is about 2.896.
                    x = ((page.PageSheet.PageProps.PageWidth.Value - ((offset * 2) + size.Width * (1.2f + annotation.Text.Length / 2000f)) * InchesPerPoint) / 2);
                    break;
                case GalnoRas.Annotation.Models.HorizontalAlignment.Right:
                    x = (page.PageSheet.PageProps.PageWidth.Value - ((offset) + size.Width * (1.2f + annotation.Text.Length / 2000f)) * InchesPerPoint);
                    break;
            }
        }

        // Define vertical position depending on alignment mode
        if (annotation.VerticalAlignment != GalnoRas.Annotation.Models.VerticalAlignment.None)
        {
            double pageHeight = page.PageSheet.PageProps.PageHeight.Value;
          
            switch (annotation.VerticalAlignment)
            {
                // +1 for some shift; -height*0.5 is vertical center of annnotation
                case GalnoRas.Annotation.Models.VerticalAlignment.Top:
                    y = Convert.ToSingle(pageHeight) + 1.041700f - rectangle.Height * 0.5f;
                    break;
                case GalnoRas.Annotation.Models.VerticalAlignment.Center:
                    y = Convert.ToSingle(pageHeight) * 0.5f + 1.14587010946867f - rectangle.Height * 0.5f;
                    break;
                case GalnoRas.Annotation.Models.VerticalAlignment.Bottom:
                    y = 1.250040054321289;
                    break;
            }
        }

        // The shape is moved only when an alignment changed the position.
        if ((x != rectangle.X || y != rectangle.Y))
        {
            shape.MoveTo(x, y);
        }
    }

    /// <summary>
    /// Converts rectangle to internal format
    /// </summary>
    /// <param name="rectangle">The rectangle to convert</param>
    /// <param name="height">The height of the page</param>
    /// <returns>The converted rectangle into the internal format</returns>
    internal static GalnoRas.Annotation.Models.Rectangle ConvertRectangleToPoints(GalnoRas.Annotation.Models.Rectangle rectangle, double height)
    {
        // Recalculated in inches
        float width = rectangle.Width * InchesPerPoint;
        float calcheight = rectangle.Height * InchesPerPoint;
        float offsetX = rectangle.X * InchesPerPoint;
        float offsetY = rectangle.Y * InchesPerPoint;

        // Converts a top-left box to its centre in inches with y measured up from the bottom. For
        // X=96, Y=96, W=192, H=96 on an 11 in page this gives about (2.0, 9.5), size 2.0 × 1.0.
        float x = offsetX + (width / 2);
        float y = Convert.ToSingle(height) - offsetY - (calcheight / 2);

        return new GalnoRas.Annotation.Models.Rectangle(x, y, width, calcheight);
    }

    /// <summary>
    /// Creates mandatory master shape for diagram
    /// </summary>
    /// <param name="diagram">The diagram that needs custom master shape</param>
    /// <param name="name">The name of the shape</param>
    internal static void AddMasterFromName(Aspose.Diagram.Diagram diagram, string name)
    {
        string resource;

        switch (name)
        {
            case "AnnotationImage":
            // Images share the rectangle master.
            case "AnnotationRectangle":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.Rectangle.vsx";
                break;
            case "AnnotationEllipse":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.Ellipse.vsx";
                break;
            case "AnnotationDotAndArrow":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.Arrow.vsx";
                break;
            case "AnnotationPoint":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.Point.vsx";
                break;
            case "AnnotationPolyline":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.Polyline.vsx";
                break;
            case "AnnotationSingleArrowhead":
                resource = "GalnoRas.Annotation.Projects.Diagram.Diagram.Masters.SimpleDoubleArrow.vsx";
                break;
            default:
                // Unknown names add no master.
                return;
        }

        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
        diagram.AddMaster(stream, name);
    }

    /// <summary>
    /// Converts annotations to shapes
    /// </summary>
    /// <param name="diagram">The source diagram</param>
    /// <param name="collection">The collection of annotations to convert</param>
    /// <param name="stream">The stream that defines source shape</param>
    /// <returns>The list with default states of the shapes which was converted from existing annotations</returns>
    internal static List<ShapeDefaultState> LoadShapeDefaults(Aspose.Diagram.Diagram diagram, List<AnnotationBase> collection, Stream stream)
    {
        // Create a set of pages on which presents defined collection of annotations
        int iShape;
        var annotationsByPage = GetAnnotationsByPage(collection);
        List<ShapeDefaultState> defaultStates = new List<ShapeDefaultState>();

        foreach (int numOfPage in annotationsByPage.Keys)
        {
            // Page numbers index diagram.Pages directly, so page 0 is the first page.
            var page = diagram.Pages[numOfPage];

            // Only top-level shapes start here; ProcessShapeTree walks their children.
            for (iShape = 0; iShape < page.Shapes.Count; iShape++)
            {
                var shape = page.Shapes[iShape];
                var position = new List<int>(new[] { iShape });
                ProcessShapeTree(shape, numOfPage, stream, position, annotationsByPage[numOfPage], defaultStates);
            }
        }

        return defaultStates;
    }

    /// <summary>
    /// Defines a shape for annotation
    /// </summary>
    /// <param name="diagram">The diagram the annotation shape will present on</param>
    /// <param name="annotation">The annotation that defines a shape</param>
    /// <returns>The shape that was created</returns>
    internal static Shape CreateAnnotationShape(Aspose.Diagram.Diagram diagram, AnnotationBase annotation)
    {
        Shape createShape;
        string shapeType;
        long id;
        int pageNumber = annotation.PageNumber != null ? annotation.PageNumber.Value : 0;
        GalnoRas.Annotation.Models.Rectangle externalRectangle;
        Page page = diagram.Pages[pageNumber];

        // According to type of annotation we define appropriate image
        shapeType = AnnotationMappings.AnnotationTypeShapeNames[annotation.Type];

        // Each master is loaded once per diagram.
        if (diagram.Masters.GetMasterByName(shapeType) == null)
        {
            AddMasterFromName(diagram, shapeType);
        }

        // The annotation must implement IBox. Otherwise the cast gives null and reading Box
        // throws.
        externalRectangle = ConvertRectangleToPoints((annotation as IBox).Box, page.PageSheet.PageProps.PageHeight.Value);
        id = diagram.AddShape(externalRectangle.X, externalRectangle.Y, externalRectangle.Width, externalRectangle.Height, shapeType, pageNumber);
        createShape = page.Shapes.GetShape(id);

        return createShape;
    }

    /// <summary>
    /// Defines a point
    /// </summary>
    /// <param name="x">The x coodinate</param>
    /// <param name="y">The y coordinate</param>
    /// <param name="width">The width of the box going to contain the point</param>
    /// <param name="height">The width of the box going to contain the point</param>
    /// <param name="pageHeight">Page height to invert y coordinate if necessary</param>
    /// <returns>The point calculated basing on the parameters provided</returns>
    internal static GalnoRas.Annotation.Models.Point ComputePoint(double x, double y, double width, double height, double pageHeight)
    {
        // Moves x left by the width and flips y so that it is measured from the other page edge.
        return new GalnoRas.Annotation.Models.Point((float)(x - width), (float)(pageHeight - y - height));
    }

    /// <summary>
    /// Gets a hex color of a color value
    /// </summary>
    /// <param name="value">The color value</param>
    /// <returns>The hex color</returns>
    internal static string ToHexColor(int value)
    {
        System.Drawing.Color c = System.Drawing.Color.FromArgb(value);

        // Setting alpha to 0 keeps the output at six digits: 0x80FF0000 gives "#FF0000".
        return string.Format("#{0:X6}", System.Drawing.Color.FromArgb(0, c).ToArgb());
    }

    /// <summary>
    /// Defines pen mode for an annotation
    /// </summary>
    /// <param name="shape">The annotation shape</param>
    /// <param name="penStyle">The pen style of an annotation</param>
    internal static void ApplyLinePattern(Shape shape, PenStyle? penStyle)
    {
        // A null style leaves the existing pattern. A style missing from PenStyleCodes throws
        // KeyNotFoundException.
        if (penStyle != null)
        {
            shape.Line.LinePattern.Value = AnnotationMappings.PenStyleCodes[penStyle.Value];
        }
    }
}
