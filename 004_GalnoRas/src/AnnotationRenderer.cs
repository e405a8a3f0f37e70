/*
 * Turns annotation models into PDF markup by editing both PDF annotation objects and the page text
 * they cover. The text-markup creators resolve quad points first. These come either from the
 * layout's explicit points or from word boxes that overlap the layout area. The creators then
 * derive a bounding rectangle, record the text's current styling on the model and restyle the
 * covered fragments. Finally they build a PDF annotation that carries the quad points. The
 * per-word passes read the points in groups of four, one group per word box, and the remaining
 * helpers handle style copying, watermark stamps, coordinates, naming and units.
 */
using System;
using System.Collections.Generic;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Text;

/// <summary>
/// Holds only static helpers and no fields, so every call works solely on the Document, annotation
/// and layout passed in; only the creator methods below fix an order of calls.
/// </summary>
internal sealed class AnnotationRenderer
{
    /// <summary>
    /// Copies a ShapeStyle3 onto a PDF annotation. The three SetBorderDash calls resolve among the
    /// colour, pen-style and width overloads by the return types of the style accessors. The width
    /// overload replaces Border with a fresh object, so a dash set before it would be lost. Keep
    /// the width call ahead of the pen-style call if these lines are reordered. Interior colour and
    /// opacity apply only to figure annotations, and other types return after the border.
    /// </summary>
    internal static void ApplyStyle(Annotation annotation, ShapeStyle3 style)
    {
        SetBorderDash(annotation, style.Alpha());
        SetBorderDash(annotation, style.Layer());
        SetBorderDash(annotation, style.DashStyle());
        CommonFigureAnnotation figure = annotation as CommonFigureAnnotation;
        if (figure == null)
        {
            return;
        }
        SetInteriorColor(figure, style.LineWidth());
        SetInteriorColor(figure, style.Left());
    }

    /// <summary>
    /// This overload sets the annotation's main Color. A null colour becomes opaque black through
    /// ToPdfColor, so the existing colour is always overwritten.
    /// </summary>
    internal static void SetBorderDash(Annotation annotation, int? color)
    {
        annotation.Color = ToPdfColor(color);
    }

    /// <summary>
    /// Makes the border dashed, with the dash pattern looked up in
    /// DefaultStyles.PenAnnotationStyles by pen style; a null pen style leaves the border
    /// untouched. It writes into annotation.Border, so a Border must already exist, as the width
    /// overload creates.
    /// </summary>
    internal static void SetBorderDash(Annotation annotation, GalnoRas.Annotation.Models.PenStyle? penStyle)
    {
        if (penStyle != null)
        {
            annotation.Border.Style = BorderStyle.Dashed;
            annotation.Border.Dash = DefaultStyles.PenAnnotationStyles[penStyle.Value];
        }
    }

    /// <summary>
    /// Replaces the annotation's border with a new Border and sets its width, defaulting to 1 when
    /// none is given; any style or dash on the previous border is discarded.
    /// </summary>
    internal static void SetBorderDash(Annotation annotation, byte? penWidth)
    {
        annotation.Border = new Border(annotation);
        Border border = annotation.Border;
        border.Width = penWidth.HasValue ? penWidth.Value : 1;
    }

    /// <summary>
    /// Sets the fill colour only when one is given, so null keeps the current interior colour,
    /// unlike the main-colour overload, which falls back to black.
    /// </summary>
    internal static void SetInteriorColor(CommonFigureAnnotation annotation, int? color)
    {
        if (color != null)
        {
            annotation.InteriorColor = ToPdfColor(color);
        }
    }

    /// <summary>
    /// Always assigns opacity; a null value becomes 0.5.
    /// </summary>
    internal static void SetInteriorColor(CommonFigureAnnotation annotation, double? opacity)
    {
        annotation.Opacity = opacity ?? 0.5;
    }

    /// <summary>
    /// Reads the int as packed ARGB and discards its alpha, so the result is always opaque:
    /// 0x4000FF00 becomes full-opacity green. Null gives black.
    /// </summary>
    internal static DraneZo.Color ToPdfColor(int? color)
    {
        if (color.HasValue)
        {
            System.Drawing.Color argb = System.Drawing.Color.FromArgb(color.Value);
            return DraneZo.Color.FromRgb(System.Drawing.Color.FromArgb(255, argb.R, argb.G, argb.B));
        }
        return DraneZo.Color.Black;
    }

    /// <summary>
    /// Prefers the layout's explicit points, converted one to one. Only when the layout has none is
    /// the page text searched, and then the layout must carry a page index or reading Value throws.
    /// </summary>
    internal static List<DraneZo.Point> GetAnnotationPoints(Document document, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation, PageAnnotationLayout layout)
    {
        List<DraneZo.Point> points;
        if (layout.GetPoints() == null)
        {
            int? pageNumber = layout.GetPageIndex();
            points = FindTextQuadPoints(document, pageNumber.Value, layout.GetTop(), layout.GetBottom(), layout.GetLeft(), layout.GetRight());
        }
        else
        {
            points = new List<DraneZo.Point>();
            foreach (GalnoRas.Annotation.Models.Point p in layout.GetPoints())
            {
                // No grouping or reordering happens here, so the per-word passes rely on the
                // layout supplying four corners per box in the same order FindTextQuadPoints emits
                // them.
                points.Add(new DraneZo.Point((double)p.X, (double)p.Y));
            }
        }
        return points;
    }

    /// <summary>
    /// Returns four corner points for every word on the page whose box overlaps the given area.
    /// Coordinates are truncated to integers for the overlap test, and the points come from those
    /// integer boxes rather than from the original fragment rectangles.
    /// </summary>
    internal static List<DraneZo.Point> FindTextQuadPoints(Document document, int pageNumber, double top, double bottom, double left, double right)
    {
        TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
        document.Pages[pageNumber].Accept(textAbsorber);
        TextFragmentCollection textFragmentCollection = textAbsorber.TextFragments;
        double width = right - left;
        double height = top - bottom;
        // Example: left 100.7, right 300.2, top 700 and bottom 680 give width 199.5 and height 20,
        // so the search rectangle becomes (100, 680, 199, 20) after truncation.
        System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle((int)left, (int)bottom, (int)width, (int)height);
        Dictionary<System.Drawing.Rectangle, DraneZo.Rectangle> allWords = new Dictionary<System.Drawing.Rectangle, DraneZo.Rectangle>();
        foreach (TextFragment textFragment in textFragmentCollection)
        {
            DraneZo.Rectangle wordRectangle = textFragment.Rectangle;
            // Each word box is widened by one unit on every side so that touching words still
            // count as overlapping. Boxes that become equal after widening and truncation are kept
            // once, and the first fragment wins.
            System.Drawing.Rectangle wordSystemRectangle = System.Drawing.Rectangle.Inflate(wordRectangle.ToRect(), 1, 1);
            if (!allWords.ContainsKey(wordSystemRectangle))
            {
                allWords.Add(wordSystemRectangle, wordRectangle);
            }
        }
        Dictionary<System.Drawing.Rectangle, DraneZo.Rectangle> words = allWords;
        List<DraneZo.Point> points = new List<DraneZo.Point>();
        foreach (KeyValuePair<System.Drawing.Rectangle, DraneZo.Rectangle> kvKeyValuePair in words)
        {
            System.Drawing.Rectangle rect = kvKeyValuePair.Key;
            if (rect.IntersectsWith(rectangle))
            {
                rect = kvKeyValuePair.Key;
                // Words must also start no more than 20 units left of the search area: with the
                // area at X 100, a word box at 80 is kept and one at 79 is skipped even though it
                // overlaps.
                if (rectangle.X - 20 <= rect.X)
                {
                    // Corners are added as (X, Y), (Right, Y), (X, Bottom), (Right, Bottom) of the
                    // integer box. Consumers treat the first and fourth of each group as opposite
                    // corners, so this order must be kept.
                    points.Add(new DraneZo.Point(kvKeyValuePair.Key.X, kvKeyValuePair.Key.Y));
                    points.Add(new DraneZo.Point(kvKeyValuePair.Key.Right, kvKeyValuePair.Key.Y));
                    points.Add(new DraneZo.Point(kvKeyValuePair.Key.X, kvKeyValuePair.Key.Bottom));
                    points.Add(new DraneZo.Point(kvKeyValuePair.Key.Right, kvKeyValuePair.Key.Bottom));
                }
            }
        }
        return points;
    }

    /// <summary>
    /// Returns the smallest rectangle holding all points by tracking minimum and maximum X and Y.
    /// The first point seeds the bounds, so the list must not be empty. Example: (10,5), (30,5),
    /// (10,15) and (30,15) give left 10, bottom 5, right 30 and top 15.
    /// </summary>
    internal static DraneZo.Rectangle GetBoundingRectangle(List<DraneZo.Point> points)
    {
        double left = points[0].X;
        double bottom = points[0].Y;
        double right = points[0].X;
        double top = points[0].Y;
        foreach (DraneZo.Point point in points)
        {
            if (point.X < left)
            {
                left = point.X;
            }
            if (point.X > right)
            {
                right = point.X;
            }
            if (point.Y < bottom)
            {
                bottom = point.Y;
            }
            if (point.Y > top)
            {
                top = point.Y;
            }
        }
        return new DraneZo.Rectangle(left, top, right, bottom, true);
    }

    /// <summary>
    /// Stores the covered text's styling on the model as StateBeforeAnnotation, which is why the
    /// creators call it before ApplyTextMarkup changes that text. Points are read in fours, so a
    /// count that is not a multiple of four throws on the last group. Every fragment overwrites the
    /// same state object, so the last fragment of the last box wins. With no text at all, a fresh
    /// default state is stored.
    /// </summary>
    internal static void CaptureTextState(Document document, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation, List<DraneZo.Point> points, PageAnnotationLayout layout)
    {
        GalnoRas.Annotation.Projects.Pdf.Models.PdfTextDefaultState defaultState = new GalnoRas.Annotation.Projects.Pdf.Models.PdfTextDefaultState();
        List<DraneZo.Rectangle> rectangles = new List<DraneZo.Rectangle>();
        for (int index = 0; index < points.Count; index += 4)
        {
            // The first and fourth point of a group, (X, Y) and (Right, Bottom) in
            // FindTextQuadPoints order, are opposite corners of one word box.
            rectangles.Add(new DraneZo.Rectangle(points[index].X, points[index].Y, points[index + 3].X, points[index + 3].Y, true));
        }
        foreach (DraneZo.Rectangle rectangle in rectangles)
        {
            TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
            textAbsorber.TextSearchOptions = new TextSearchOptions(rectangle);
            document.Pages[layout.GetPageIndex().Value].Accept(textAbsorber);
            if (textAbsorber.TextFragments.Count > 0)
            {
                foreach (TextFragment textFragment in textAbsorber.TextFragments)
                {
                    if (annotation.Type != GalnoRas.Annotation.Options.AnnotationType.TextSquiggly)
                    {
                        // Squiggly markup leaves the background out, because CreateSquiggly has
                        // already painted its own background onto this text before capturing. A
                        // fragment without a background records 16777215, which is 0xFFFFFF.
                        defaultState.BackgroundColor = new int?(textFragment.TextState.BackgroundColor != null ? Convert.ToInt32(textFragment.TextState.BackgroundColor.ToRgb().ToArgb()) : 16777215);
                    }
                    defaultState.FontName = textFragment.TextState.Font.FontName;
                    // The colour's string form loses its first character and the rest is parsed as
                    // hex, so a form such as "#FF0000" stores 16711680. A missing foreground
                    // stores 0.
                    defaultState.FontColor = new int?(textFragment.TextState.ForegroundColor != null ? int.Parse(textFragment.TextState.ForegroundColor.ToString().Substring(1, textFragment.TextState.ForegroundColor.ToString().Length - 1), System.Globalization.NumberStyles.HexNumber) : 0);
                    // The font size is truncated, so 10.8 is stored as 10.
                    defaultState.FontSize = (int)textFragment.TextState.FontSize;
                    defaultState.IsStrikeout = textFragment.TextState.StrikeOut;
                    defaultState.IsUnderline = textFragment.TextState.Underline;
                    defaultState.IsSubscript = textFragment.TextState.Subscript;
                    defaultState.IsSuperscript = textFragment.TextState.Superscript;
                }
            }
        }
        annotation.StateBeforeAnnotation = defaultState;
    }

    /// <summary>
    /// Sets the foreground of every fragment found inside each four-point word box on the given
    /// page; boxes without text are skipped.
    /// </summary>
    internal static void SetTextForeground(Document document, DraneZo.Color color, int pageNumber, List<DraneZo.Point> points)
    {
        List<DraneZo.Rectangle> rectangles = new List<DraneZo.Rectangle>();
        for (int index = 0; index < points.Count; index += 4)
        {
            rectangles.Add(new DraneZo.Rectangle(points[index].X, points[index].Y, points[index + 3].X, points[index + 3].Y, true));
        }
        foreach (DraneZo.Rectangle rectangle in rectangles)
        {
            TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
            textAbsorber.TextSearchOptions = new TextSearchOptions(rectangle);
            document.Pages[pageNumber].Accept(textAbsorber);
            if (textAbsorber.TextFragments.Count > 0)
            {
                foreach (TextFragment textFragment in textAbsorber.TextFragments)
                {
                    textFragment.TextState.ForegroundColor = color;
                }
            }
        }
    }

    /// <summary>
    /// Runs the same search as SetTextForeground but sets each fragment's background colour
    /// instead.
    /// </summary>
    internal static void SetTextBackground(Document document, DraneZo.Color color, int pageNumber, List<DraneZo.Point> points)
    {
        List<DraneZo.Rectangle> rectangles = new List<DraneZo.Rectangle>();
        for (int index = 0; index < points.Count; index += 4)
        {
            rectangles.Add(new DraneZo.Rectangle(points[index].X, points[index].Y, points[index + 3].X, points[index + 3].Y, true));
        }
        foreach (DraneZo.Rectangle rectangle in rectangles)
        {
            TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
            textAbsorber.TextSearchOptions = new TextSearchOptions(rectangle);
            document.Pages[pageNumber].Accept(textAbsorber);
            if (textAbsorber.TextFragments.Count > 0)
            {
                foreach (TextFragment textFragment in textAbsorber.TextFragments)
                {
                    textFragment.TextState.BackgroundColor = color;
                }
            }
        }
    }

    internal static void SetAnnotationName(Annotation pdfAnnotation, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation)
    {
        int id = annotation.Id;
        // Example: Id 42 gives "GalnoRas.Annotation42".
        pdfAnnotation.Name = "GalnoRas.Annotation" + id.ToString();
    }

    /// <summary>
    /// Finds the text inside the box spanned by the first and last annotation point on one page.
    /// Each fragment's text is replaced with the given string and restyled, and the absorber is
    /// returned so the caller can reach the changed fragments. fontColor is required, because its
    /// Value is read even when no text is found.
    /// </summary>
    internal static TextFragmentAbsorber FindAndStyleText(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation, PageAnnotationLayout layout, string text, int? fontColor, double? fontSize, int? backgroundColor)
    {
        TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
        List<DraneZo.Point> points = GetAnnotationPoints(pdfDocument, annotation, layout);
        textAbsorber.TextSearchOptions.LimitToPageBounds = true;
        // In FindTextQuadPoints order, the first point is the (X, Y) corner of the first collected
        // word and the last point is the (Right, Bottom) corner of the last one, so the box spans
        // all collected words; the point list must not be empty.
        textAbsorber.TextSearchOptions.Rectangle = new DraneZo.Rectangle(points[0].X, points[0].Y, points[points.Count - 1].X, points[points.Count - 1].Y, true);
        // Only the layout's page is searched, or page 1 when the layout has no page index.
        pdfDocument.Pages[layout.GetPageIndex() ?? 1].Accept(textAbsorber);
        // Unlike ToPdfColor, these conversions keep the alpha byte, so 0x80FF0000 gives red with
        // alpha 128.
        System.Drawing.Color foreground = System.Drawing.Color.FromArgb(fontColor.Value);
        System.Drawing.Color background = (backgroundColor != null) ? System.Drawing.Color.FromArgb(backgroundColor.Value) : System.Drawing.Color.Empty;
        foreach (TextFragment fragment in textAbsorber.TextFragments)
        {
            fragment.Text = text;
            // Font size defaults to 10. The background changes only when a colour is passed;
            // otherwise the existing one stays.
            fragment.TextState.FontSize = (fontSize != null) ? (float)fontSize.Value : 10f;
            if (backgroundColor != null)
            {
                fragment.TextState.BackgroundColor = DraneZo.Color.FromArgb(background.A, background.R, background.G, background.B);
            }
            fragment.TextState.ForegroundColor = DraneZo.Color.FromArgb(foreground.A, foreground.R, foreground.G, foreground.B);
        }
        return textAbsorber;
    }

    /// <summary>
    /// Searches every page, numbered from 1, for the given phrase and restyles each match. The
    /// defaults are Times New Roman at size 9 with blue text on yellow, and each one is overridden
    /// by a passed value.
    /// </summary>
    internal static TextFragmentAbsorber FindAndFormatText(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotation, PageAnnotationLayout layout, string text, int? fontColor, string fontFamily, double? fontSize, int? backgroundColor)
    {
        TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber(text);
        for (int i = 1; i <= pdfDocument.Pages.Count; i++)
        {
            pdfDocument.Pages[i].Accept(textAbsorber);
            TextFragmentCollection tfc = textAbsorber.TextFragments;
            System.Drawing.Color foreground = System.Drawing.Color.Blue;
            System.Drawing.Color background = System.Drawing.Color.Yellow;
            // The colours are rebuilt on each page pass but depend only on the arguments, so every
            // page receives the same values.
            if (fontColor != null)
            {
                foreground = System.Drawing.Color.FromArgb(fontColor.Value);
            }
            if (backgroundColor != null)
            {
                background = System.Drawing.Color.FromArgb(backgroundColor.Value);
            }
            foreach (TextFragment fragment in tfc)
            {
                if (fontFamily != null)
                {
                    // There is no fallback font here, unlike AddWatermark, so a family FindFont
                    // cannot resolve surfaces as its exception on the first match.
                    fragment.TextState.Font = FontRepository.FindFont(fontFamily);
                }
                else
                {
                    fragment.TextState.Font = FontRepository.FindFont("Times New Roman");
                }
                double? size = (fontSize != null) ? fontSize : 9;
                fragment.TextState.FontSize = (float)size.Value;
                fragment.TextState.ForegroundColor = DraneZo.Color.FromRgb(foreground);
                fragment.TextState.BackgroundColor = DraneZo.Color.FromRgb(background);
            }
        }
        return textAbsorber;
    }

    /// <summary>
    /// Builds a strikeout for the covered text. The state is captured before ApplyTextMarkup
    /// strikes and recolours the fragments, so StateBeforeAnnotation keeps the original look. The
    /// annotation gets opacity 0: the visible strike comes from the edited text, while the
    /// annotation carries the bounding box and quad points.
    /// </summary>
    internal static MarkupAnnotation CreateStrikeout(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.StrikeoutAnnotation strikeout, PageAnnotationLayout layout, ShapeStyle3 style)
    {
        List<DraneZo.Point> quadPoints = GetAnnotationPoints(pdfDocument, strikeout, layout);
        DraneZo.Rectangle rect = GetBoundingRectangle(quadPoints);
        CaptureTextState(pdfDocument, strikeout, quadPoints, layout);
        StrikeOutAnnotation annotation = new StrikeOutAnnotation(pdfDocument.Pages[layout.GetPageIndex().Value], rect);
        ApplyTextMarkup(pdfDocument, quadPoints, layout, GalnoRas.Annotation.Options.AnnotationType.TextStrikeout, style);
        annotation.QuadPoints = quadPoints.ToArray();
        annotation.Opacity = 0d;
        return annotation;
    }

    /// <summary>
    /// annotationBase must be the squiggly model; otherwise the as cast yields null and reading
    /// BackgroundColor throws. An optional background is painted onto the text before the state
    /// capture, and CaptureTextState leaves it out of the recorded state for this type.
    /// </summary>
    internal static MarkupAnnotation CreateSquiggly(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase, PageAnnotationLayout layout, ShapeStyle3 style, int? color)
    {
        GalnoRas.Annotation.Options.AnnotationType type = GalnoRas.Annotation.Options.AnnotationType.TextSquiggly;
        List<DraneZo.Point> quadPoints = GetAnnotationPoints(pdfDocument, annotationBase, layout);
        DraneZo.Rectangle rect = GetBoundingRectangle(quadPoints);
        SquigglyAnnotation annotation = new SquigglyAnnotation(pdfDocument.Pages[layout.GetPageIndex().Value], rect);
        GalnoRas.Annotation.Models.AnnotationModels.SquigglyAnnotation squigglyAnnotation = annotationBase as GalnoRas.Annotation.Models.AnnotationModels.SquigglyAnnotation;
        if (squigglyAnnotation.BackgroundColor.HasValue)
        {
            System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(squigglyAnnotation.BackgroundColor.Value);
            SetTextBackground(pdfDocument, DraneZo.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B), layout.GetPageIndex().Value, quadPoints);
        }
        SetAnnotationName(annotation, squigglyAnnotation);
        CaptureTextState(pdfDocument, annotationBase, quadPoints, layout);
        // TextSquiggly has no case in ApplyTextMarkup's switch, so the text only gets the
        // foreground blend. The annotation's opacity comes from the style, defaulting to 0.5, and
        // its colour comes from the color argument, black when null.
        ApplyTextMarkup(pdfDocument, quadPoints, layout, type, style);
        annotation.QuadPoints = quadPoints.ToArray();
        annotation.Opacity = style.LineWidth() ?? 0.5;
        annotation.Color = ToPdfColor(color);
        return annotation;
    }

    /// <summary>
    /// Restyles the text in each four-point word box on the layout's page according to the markup
    /// type. Every fragment's foreground is then set to the style colour, blended toward a
    /// background by the style's opacity. Types without a switch case, such as squiggly and
    /// redaction, get only the foreground change.
    /// </summary>
    internal static void ApplyTextMarkup(Document document, List<DraneZo.Point> points, PageAnnotationLayout layout, GalnoRas.Annotation.Options.AnnotationType type, ShapeStyle3 style)
    {
        DraneZo.Color backgroundColor;
        try
        {
            // Any failure while reading the page background, including a missing page index, falls
            // back to white.
            backgroundColor = document.Pages[layout.GetPageIndex().Value].Background;
        }
        catch
        {
            backgroundColor = DraneZo.Color.White;
        }
        List<DraneZo.Rectangle> rectangles = new List<DraneZo.Rectangle>();
        for (int index = 0; index < points.Count; index += 4)
        {
            rectangles.Add(new DraneZo.Rectangle(points[index].X, points[index].Y, points[index + 3].X, points[index + 3].Y, true));
        }
        foreach (DraneZo.Rectangle rectangle in rectangles)
        {
            TextFragmentAbsorber textAbsorber = new TextFragmentAbsorber();
            textAbsorber.TextSearchOptions = new TextSearchOptions(rectangle);
            document.Pages[layout.GetPageIndex().Value].Accept(textAbsorber);
            if (textAbsorber.TextFragments.Count > 0)
            {
                foreach (TextFragment textFragment in textAbsorber.TextFragments)
                {
                    DraneZo.Color blendTarget = backgroundColor;
                    switch (type)
                    {
                        case GalnoRas.Annotation.Options.AnnotationType.TextStrikeout:
                            textFragment.TextState.StrikeOut = true;
                            break;
                        case GalnoRas.Annotation.Options.AnnotationType.TextHighlight:
                            textFragment.TextState.BackgroundColor = ToPdfColor(style.Left());
                            break;
                        case GalnoRas.Annotation.Options.AnnotationType.TextUnderline:
                            textFragment.TextState.Underline = true;
                            break;
                    }
                    // The foreground is reset to the style's Top colour, black when absent, before
                    // blending, so the text's earlier colour never enters the result.
                    textFragment.TextState.ForegroundColor = ToPdfColor(style.Top());
                    // A fragment's own non-transparent background replaces the page background as
                    // the blend target. For highlights this is the colour just set above. The
                    // target starts again from the page background for each fragment.
                    if (textFragment.TextState.BackgroundColor != null && textFragment.TextState.BackgroundColor != DraneZo.Color.FromArgb(0, 0, 0, 0))
                    {
                        blendTarget = textFragment.TextState.BackgroundColor;
                    }
                    double? opacityValue = style.LineWidth();
                    double opacity = opacityValue.HasValue ? opacityValue.GetValueOrDefault() : 0.5;
                    TextFragmentState state = textFragment.TextState;
                    int alpha = 255;
                    byte redFrom = textFragment.TextState.ForegroundColor.ToRgb().R;
                    byte redTo = textFragment.TextState.ForegroundColor.ToRgb().R;
                    System.Drawing.Color redBackground = blendTarget.ToRgb();
                    // From and To read the same foreground channel, so the result is fg − (fg −
                    // bg)·(1 − opacity), and a missing style opacity counts as 0.5. Foreground
                    // 200, target 100 and opacity 0.5 give 200 − 50 = 150; opacity 1 keeps the
                    // foreground and 0 yields the target. The cast truncates, and values stay
                    // within 0–255 only for opacities from 0 to 1.
                    int red = redFrom - (int)((redTo - redBackground.R) * (1d - opacity));
                    byte greenFrom = textFragment.TextState.ForegroundColor.ToRgb().G;
                    byte greenTo = textFragment.TextState.ForegroundColor.ToRgb().G;
                    System.Drawing.Color greenBackground = blendTarget.ToRgb();
                    int green = greenFrom - (int)((greenTo - greenBackground.G) * (1d - opacity));
                    byte blueFrom = textFragment.TextState.ForegroundColor.ToRgb().B;
                    byte blueTo = textFragment.TextState.ForegroundColor.ToRgb().B;
                    System.Drawing.Color blueBackground = blendTarget.ToRgb();
                    // Alpha is fixed at 255, so the blended text is opaque. Blue uses the same
                    // formula as red and green, written inline.
                    state.ForegroundColor = DraneZo.Color.FromArgb(alpha, red, green, blueFrom - (int)((blueTo - blueBackground.B) * (1d - opacity)));
                }
            }
        }
    }

    /// <summary>
    /// Returns the page's upper edge minus the coordinate's offset within the page, turning a
    /// downward offset into a PDF Y counted up from the bottom. Pages rotated 0 or 180 degrees use
    /// height and URY; other rotations use width and URX. In continuous mode the earlier pages are
    /// subtracted on the assumption that each matches this page's size. Example: page 3, height
    /// 792, URY 792 and coordinate 1700 give 1700 − 1584 = 116, then 792 − 116 = 676.
    /// </summary>
    internal static double ConvertYCoordinate(Document document, int pageNumber, double coordinate, bool isContinuous)
    {
        bool isUpright = document.Pages[pageNumber].Rotate == Rotation.None;
        bool isUpsideDown = document.Pages[pageNumber].Rotate == Rotation.on180;
        if (isUpright | isUpsideDown)
        {
            double pageHeight = document.Pages[pageNumber].Rect.Height;
            return document.Pages[pageNumber].Rect.URY - (coordinate - (isContinuous ? (pageHeight * (pageNumber - 1)) : 0d));
        }
        double pageWidth = document.Pages[pageNumber].Rect.Width;
        return document.Pages[pageNumber].Rect.URX - (coordinate - (isContinuous ? (pageWidth * (pageNumber - 1)) : 0d));
    }

    /// <summary>
    /// Adds one text stamp per line of the watermark text to the page; null or empty text adds
    /// nothing. Lines step down from the layout's top by one font size each, so top 500 with size
    /// 20 puts them at 480, 460 and so on. Without a font size, every line sits at the top.
    /// </summary>
    internal static void AddWatermark(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.WatermarkAnnotation watermark, int pageNumber, PageAnnotationLayout layout)
    {
        if (!string.IsNullOrEmpty(watermark.Text))
        {
            string[] texts = ReplaceNonBreakingSpaces(watermark.Text).Split(new char[] { '\n' });
            for (int i = 0; i < texts.Length; ++i)
            {
                TextStamp textStamp = new TextStamp(texts[i] ?? "");
                textStamp.Background = false;
                textStamp.XIndent = layout.GetLeft();
                textStamp.YIndent = layout.GetTop() - ((watermark.FontSize ?? 0) * (i + 1));
                textStamp.RotateAngle = watermark.Angle ?? 0;
                textStamp.Opacity = watermark.Opacity ?? 0.5;
                DraneZo.Text.Font font;
                try
                {
                    // A null family goes straight to Arial, and an unknown family also falls back
                    // to Arial.
                    font = FontRepository.FindFont(watermark.FontFamily ?? "Arial");
                }
                catch (FontNotFoundException)
                {
                    font = FontRepository.FindFont("Arial");
                }
                textStamp.TextState.Font = font;
                if (watermark.FontSize != null)
                {
                    textStamp.TextState.FontSize = (float)watermark.FontSize.Value;
                }
                // Alignments are mapped to the stamp's own values only when set; None leaves the
                // stamp's default.
                if (watermark.HorizontalAlignment != GalnoRas.Annotation.Options.HorizontalAlignment.None)
                {
                    textStamp.HorizontalAlignment = DefaultStyles.HorizontalAlignmentToStampHorizontalAlignment[watermark.HorizontalAlignment];
                }
                if (watermark.VerticalAlignment != GalnoRas.Annotation.Options.VerticalAlignment.None)
                {
                    textStamp.VerticalAlignment = DefaultStyles.VerticalAlignmentToStampVerticalAlignment[watermark.VerticalAlignment];
                }
                // Auto scaling starts at half the page diagonal and shrinks by one until the
                // measured width of the whole watermark text plus 50 fits within the page height.
                // It stops after the size drops below 10, keeping that last value. A 612 by 792
                // page has a diagonal of about 1000.9, so sizing starts near 500.5. The whole text
                // is measured, so every line gets one size, replacing any explicit FontSize.
                if (watermark.AutoScale)
                {
                    const int Deviation = 50;
                    double diagonalLength = Math.Sqrt(Math.Pow(pdfDocument.Pages[pageNumber].GetPageRect(true).Width, 2) + Math.Pow(pdfDocument.Pages[pageNumber].GetPageRect(true).Height, 2));
                    textStamp.TextState.FontSize = (float)(diagonalLength / 2);
                    float fontSize = textStamp.TextState.FontSize;
                    TextState measure = new TextState();
                    measure.FontSize = (float)(diagonalLength / 2);
                    double textWidth = font.MeasureString(watermark.Text, fontSize);
                    while (textWidth + Deviation > pdfDocument.Pages[pageNumber].GetPageRect(true).Height)
                    {
                        --fontSize;
                        textWidth = font.MeasureString(watermark.Text, fontSize);
                        textStamp.TextState.FontSize = fontSize;
                        if (fontSize < 10)
                        {
                            break;
                        }
                    }
                }
                // ToPdfColor gives opaque black for a missing colour and ignores alpha, so
                // transparency comes only from Opacity, which defaults to 0.5. Every line's stamp
                // receives the same fixed id.
                textStamp.TextState.ForegroundColor = ToPdfColor(watermark.FontColor);
                textStamp.setStampId(54123);
                pdfDocument.Pages[pageNumber].AddStamp(textStamp);
            }
        }
    }

    /// <summary>
    /// Follows the strikeout order: state first, then ApplyTextMarkup paints each fragment's
    /// background with the style's Left colour, which also becomes the blend target for the text.
    /// The annotation is fully transparent and carries only the box and quad points.
    /// </summary>
    internal static MarkupAnnotation CreateHighlight(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.HighlightAnnotation highlight, PageAnnotationLayout layout, ShapeStyle3 style)
    {
        List<DraneZo.Point> quadPoints = GetAnnotationPoints(pdfDocument, highlight, layout);
        DraneZo.Rectangle rect = GetBoundingRectangle(quadPoints);
        CaptureTextState(pdfDocument, highlight, quadPoints, layout);
        ApplyTextMarkup(pdfDocument, quadPoints, layout, GalnoRas.Annotation.Options.AnnotationType.TextHighlight, style);
        HighlightAnnotation annotation = new HighlightAnnotation(pdfDocument.Pages[layout.GetPageIndex().Value], rect);
        annotation.QuadPoints = quadPoints.ToArray();
        annotation.Opacity = 0d;
        return annotation;
    }

    /// <summary>
    /// Covers the text with an opaque, locked highlight annotation coloured from the model's
    /// FontColor, or black when none is set. TextRedaction has no case in ApplyTextMarkup, so the
    /// text underneath only has its foreground reset and blended.
    /// </summary>
    internal static MarkupAnnotation CreateRedaction(Document pdfDocument, GalnoRas.Annotation.Models.AnnotationModels.TextRedactionAnnotation redaction, PageAnnotationLayout layout, ShapeStyle3 style)
    {
        List<DraneZo.Point> quadPoints = GetAnnotationPoints(pdfDocument, redaction, layout);
        DraneZo.Rectangle rect = GetBoundingRectangle(quadPoints);
        CaptureTextState(pdfDocument, redaction, quadPoints, layout);
        ApplyTextMarkup(pdfDocument, quadPoints, layout, GalnoRas.Annotation.Options.AnnotationType.TextRedaction, style);
        HighlightAnnotation annotation = new HighlightAnnotation(pdfDocument.Pages[layout.GetPageIndex().Value], rect);
        annotation.QuadPoints = quadPoints.ToArray();
        annotation.Color = ToPdfColor(redaction.FontColor);
        annotation.Opacity = 1d;
        annotation.Flags = AnnotationFlags.Locked;
        return annotation;
    }

    internal static string ReplaceNonBreakingSpaces(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        // Only the literal "&nbsp;" entity is replaced, not the U+00A0 character. Null and empty
        // input are returned as they are.
        return text.Replace("&nbsp;", " ");
    }

    /// <summary>
    /// Scales by 72/96, the ratio between 72-per-inch PDF points and 96-per-inch pixels: 96 gives
    /// 72 and 20 gives 15.
    /// </summary>
    internal static double PointsToPixels(double periodPx)
    {
        return periodPx * 72d / 96d;
    }
}
