/*
 * Helper routines that write annotations into a word-processing document and read them back out.
 * Text annotations work on bookmark spans. A span's content can be exported as a standalone DOCX
 * in Base64, restyled run by run, collapsed into one run of new text, or wrapped in a hyperlink
 * field. Drawn annotations become shapes positioned relative to the page, and a LayoutCollector's
 * page indexes decide which paragraph, or which run of a paragraph that crosses pages, receives
 * each shape. Within one SetBookmarkText call, two dictionaries are shared with RemoveParagraph
 * and AddToGroup, so a table is dropped once every one of its cells has been emptied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Notes;
using ZenbeMex.Tables;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using Color = System.Drawing.Color;
using Document = ZenbeMex.Document;
using RectangleF = System.Drawing.RectangleF;
using Section = ZenbeMex.Section;
using Shape = ZenbeMex.Drawing.Shape;

internal sealed class AnnotationWordsHelper
{
    /// <summary>
    /// Fixed culture for the localized error message, so the text does not depend on the thread's
    /// culture.
    /// </summary>
    private static readonly CultureInfo Culture = new CultureInfo("en-US");
    /// <summary>
    /// Only used to build the exception message when a shape cannot be placed on a page.
    /// </summary>
    private static readonly ICultureFormatter Localizer = new MessageSource();

    /// <summary>
    /// The Base64 result lands in the out parameter as a string typed as object.
    /// </summary>
    internal static void ExportRangeToBase64(BookmarkSpan instance, out object v)
    {
        List<Run> i = new List<Run>();
        Document i2 = new Document();
        Node startNode = DocumentAnnotationWriter.GetBodyLevelAncestor(instance.StartBookmark);
        MemoryStream memoryStream;
        Node i3 = DocumentAnnotationWriter.GetBodyLevelAncestor(instance.EndBookmark);
        // Every bookmark in the whole source document gets text marker runs named after it, right
        // after its start and its end. The exported copy then still shows where bookmarks sat. The
        // markers are collected in the list so they can be taken out again afterwards.
        foreach (Bookmark bookmark in startNode.Document.Range.Bookmarks)
        {
            Run val2 = new Run(startNode.Document, "bs_" + bookmark.Name + "_bs");
            i.Add(val2);
            bookmark.BookmarkStart.ParentNode.InsertAfter(val2, bookmark.BookmarkStart);
            val2 = new Run(startNode.Document, "be_" + bookmark.Name + "_be");
            i.Add(val2);
            bookmark.BookmarkEnd.ParentNode.InsertAfter(val2, bookmark.BookmarkEnd);
        }
        // Copies body-level siblings from the start ancestor up to and including the end ancestor.
        // If the end ancestor is never met, copying runs to the last sibling.
        for (Node val = startNode; val != null; val = val.NextSibling)
        {
            Node val3 = i2.ImportNode(val.Clone(true), true, ImportFormatMode.KeepSourceFormatting);
            i2.LastSection.Body.AppendChild(val3);
            if (val == i3)
            {
                break;
            }
        }
        // Drops the body's first child before saving.
        i2.LastSection.Body.FirstChild.Remove();
        memoryStream = new MemoryStream();
        i2.Save(memoryStream, SaveFormat.Docx);
        v = Convert.ToBase64String(memoryStream.ToArray());
        // Marker runs are removed only after saving, which restores the source document. If Save
        // throws, the markers stay in the source.
        foreach (Run item in i)
        {
            item.Remove();
        }
    }

    /// <summary>
    /// Walks paragraphs from the one holding the first run, looking at every descendant in order.
    /// Formatting starts at the first run and stops after the second run, so both ends are
    /// included. If the second run is never found, styling goes on until GetParagraphAfterNode
    /// returns null.
    /// </summary>
    internal static void ApplyFormattingBetweenRuns(Run a, Run b, ColorOptions c)
    {
        Paragraph val = a.ParentParagraph;
        bool flag = false;
        while (val != null)
        {
            NodeCollection val2 = GetAllChildNodes(val);
            for (int i = 0; i < val2.Count; i++)
            {
                Node val3 = val2[i];
                if (val3 == a)
                {
                    flag = true;
                }
                if (flag)
                {
                    if (val3 is Run)
                    {
                        // The page colour is handed to Apply, but Apply does not read it.
                        Apply((val3 as Run).Font, val3.Document.PageColor, c);
                    }
                    if (val3 is Footnote)
                    {
                        Apply((val3 as Footnote).Font, val3.Document.PageColor, c);
                    }
                    if (val3 == b)
                    {
                        return;
                    }
                }
            }
            val = DocumentAnnotationWriter.GetParagraphAfterNode(val);
        }
    }

    /// <summary>
    /// ct is a fraction from 0 to 1 that becomes the alpha channel. For example, 0.5 gives
    /// (int)127.5 = 127. Values above 1 push alpha past 255, and Color.FromArgb then throws. With
    /// no ct, the colour is fully opaque.
    /// </summary>
    internal static Color BuildColorWithOpacity(int? ca, double? ct)
    {
        int num = 255;
        if (ct.HasValue)
        {
            num = (int)(255.0 * ct.Value);
        }
        if (!ca.HasValue)
        {
            return Color.FromArgb(num, 0, 0, 0);
        }
        // ca is an RGB integer written as six hex digits. For example, 0xFF0000 becomes "#FF0000",
        // which is red. Its alpha is replaced by the computed one.
        Color color = ColorTranslator.FromHtml("#" + ca.Value.ToString("X6"));
        return Color.FromArgb(num, (int)color.R, (int)color.G, (int)color.B);
    }

    /// <summary>
    /// Each option that is set turns on one font effect, in the pairing written here: PrimaryColor
    /// sets highlight, SecondaryColor sets text colour and TertiaryColor sets underline colour.
    /// IsBold sets strike-through, IsItalic a thick underline, IsUnderlined full fill transparency
    /// and IsStrikeout a wavy underline. IsStrikeout is checked after IsItalic, so if both are set,
    /// the wavy underline wins.
    /// </summary>
    private static void Apply(ZenbeMex.Font a, Color b, ColorOptions c)
    {
        if (c.PrimaryColor.HasValue)
        {
            a.HighlightColor = c.PrimaryColor.Value;
        }
        if (c.SecondaryColor.HasValue)
        {
            a.Color = c.SecondaryColor.Value;
        }
        if (c.TertiaryColor.HasValue)
        {
            a.UnderlineColor = c.TertiaryColor.Value;
        }
        if (c.IsBold)
        {
            a.StrikeThrough = true;
        }
        if (c.IsItalic)
        {
            a.Underline = Underline.Thick;
        }
        if (c.IsUnderlined)
        {
            Fill fill = a.Fill;
            fill.Transparency = 1.0;
        }
        if (c.IsStrikeout)
        {
            a.Underline = Underline.Wavy;
        }
    }

    /// <summary>
    /// Collapses the bookmarked content into its first run, then gives that run text b, font size c
    /// and an optional ARGB highlight d. The bookmark itself is removed instead when its start is
    /// not inside a paragraph, when its text is empty, or when the span holds no run.
    /// </summary>
    internal static void SetBookmarkText(BookmarkSpan a, string b, double c, int? d)
    {
        Node node = a.StartBookmark;
        Node endNode = a.EndBookmark;
        Paragraph paragraph = node.ParentNode as Paragraph;
        Run run = null;
        Bookmark val = node.Document.Range.Bookmarks[a.BookmarkName];
        if (paragraph == null || string.IsNullOrEmpty(val.Text))
        {
            val.Remove();
            return;
        }
        Paragraph val2 = paragraph;
        bool flag2 = false;
        bool flag3 = false;
        Node val3 = paragraph.ParentNode;
        Dictionary<Row, List<Cell>> dictionary = new Dictionary<Row, List<Cell>>();
        Dictionary<Table, List<Row>> dictionary2 = new Dictionary<Table, List<Row>>();
        // Walks paragraphs from the start paragraph until the end bookmark is met. Nodes before
        // the start bookmark are left alone. After it, the first run is kept and later runs are
        // deleted. Non-run nodes from later paragraphs move into the start paragraph. Once the end
        // is reached in a later paragraph with the same parent, the end node and everything after
        // it move up as well.
        while (!flag2)
        {
            foreach (Node val4 in GetChildNodes(val2, false))
            {
                if (val4 == node)
                {
                    flag3 = true;
                }
                if (!flag3)
                {
                    continue;
                }
                if (val4 == endNode)
                {
                    flag2 = true;
                    if (val2 == paragraph)
                    {
                        break;
                    }
                    // When the end sits under a different parent, such as another table cell, the
                    // rest of that paragraph stays where it is.
                    if (val2.ParentNode != val3)
                    {
                        break;
                    }
                }
                if (flag2)
                {
                    val2.RemoveChild(val4);
                    paragraph.AppendChild(val4);
                }
                else if (val4 is Run)
                {
                    if (run == null)
                    {
                        run = val4 as Run;
                    }
                    else
                    {
                        val2.RemoveChild(val4);
                    }
                }
                else if (val2 != paragraph)
                {
                    val2.RemoveChild(val4);
                    paragraph.AppendChild(val4);
                }
            }
            // The next paragraph is fetched before this one may be removed, so the walk can still
            // go on.
            Paragraph val5 = DocumentAnnotationWriter.GetParagraphAfterNode(val2);
            // A paragraph counts as empty if it has no runs, or if its text is just one of these
            // single marker characters.
            bool isEmpty = val2.Runs.Count == 0 || val2.Range.Text == "\u0007" || val2.Range.Text == "\r";
            bool canMerge = !flag2 || val2.ParentNode == val3;
            // Later paragraphs that end up empty are merged into the start paragraph and removed.
            // After the end is reached, this only happens when they share the start paragraph's
            // parent.
            if (val2 != paragraph && isEmpty && canMerge)
            {
                foreach (Node val6 in GetAllChildNodes(val2))
                {
                    val2.RemoveChild(val6);
                    paragraph.AppendChild(val6);
                }
                RemoveParagraph(val2, dictionary, dictionary2);
            }
            val2 = val5;
        }
        if (run == null)
        {
            val.Remove();
            return;
        }
        run.Text = b;
        run.Font.Size = c;
        if (d.HasValue)
        {
            run.Font.HighlightColor = Color.FromArgb(d.Value);
        }
    }

    internal static void InsertHyperlinkAtBookmark(BookmarkSpan a, string b, LinkAnnotation c)
    {
        // Only absolute, well-formed URIs get a link. Anything else leaves the document unchanged.
        if (!Uri.IsWellFormedUriString(b, UriKind.Absolute) || string.IsNullOrEmpty(b))
        {
            return;
        }
        DocumentBuilder documentBuilder = new DocumentBuilder((Document)a.StartBookmark.Document);
        documentBuilder.MoveTo(a.StartBookmark);
        // The hyperlink is inserted with empty display text at the start bookmark. Its field end
        // is then moved to the end bookmark, so the existing bookmarked text becomes the field
        // result.
        FieldEnd end = documentBuilder.InsertHyperlink(string.Empty, b, false).End;
        end.Remove();
        documentBuilder.MoveTo(a.EndBookmark);
        documentBuilder.InsertNode(end);
        Run g = a.StartRun;
        Run h = a.EndRun;
        ColorOptions colorOptions = new ColorOptions();
        colorOptions.SecondaryColor = Color.FromArgb(5, 99, 193);
        colorOptions.PrimaryColor = GetLinkBackgroundColor(c);
        // Through Apply, this gives a blue font, a highlight from the link background, and a thick
        // underline (the IsItalic effect).
        colorOptions.IsItalic = true;
        ApplyFormattingBetweenRuns(g, h, colorOptions);
    }

    /// <summary>
    /// Returns null when the link has no background. Otherwise the integer is read as 32-bit ARGB,
    /// so 0xFFFFFF00 is opaque yellow and a zero top byte gives a transparent colour.
    /// </summary>
    internal static Color? GetLinkBackgroundColor(LinkAnnotation a)
    {
        ColorOptions colorOptions = new ColorOptions();
        if (a.BackgroundColor.HasValue)
        {
            colorOptions.PrimaryColor = Color.FromArgb(a.BackgroundColor.Value);
        }
        return colorOptions.PrimaryColor;
    }

    /// <summary>
    /// Outside a table, the paragraph is simply removed. Inside a cell, the shared dictionaries
    /// record cells left with no paragraphs and rows whose cells are all recorded. The table is
    /// removed once all its rows are recorded. For example, in a 2x2 table, each row is recorded
    /// after both of its cells empty, and the table goes after the second row.
    /// </summary>
    private static void RemoveParagraph(Paragraph a, Dictionary<Row, List<Cell>> b, Dictionary<Table, List<Row>> c)
    {
        if (!(a.ParentNode is Cell))
        {
            a.Remove();
            return;
        }
        Cell cell = (Cell)a.ParentNode;
        Row parentRow = cell.ParentRow;
        Table parentTable = parentRow.ParentTable;
        a.Remove();
        if (cell.Paragraphs.Count > 0)
        {
            return;
        }
        AddToGroup(b, parentRow, cell);
        if (parentRow.Cells.Count > b[parentRow].Count)
        {
            return;
        }
        AddToGroup(c, parentTable, parentRow);
        if (parentTable.Rows.Count == c[parentTable].Count)
        {
            parentTable.Remove();
        }
    }

    /// <summary>
    /// Groups children under their parent. Duplicates are skipped, so list counts can be compared
    /// with Cells.Count and Rows.Count.
    /// </summary>
    private static void AddToGroup<TParent, TObject>(Dictionary<TParent, List<TObject>> a, TParent b, TObject c)
    {
        if (!a.ContainsKey(b))
        {
            a[b] = new List<TObject>();
            a[b].Add(c);
            return;
        }
        if (!a[b].Contains(c))
        {
            a[b].Add(c);
        }
    }

    /// <summary>
    /// Builds a page-relative line from (c, d) with extent (e, f). Negative extents are made
    /// positive by moving the origin and setting a flip, which keeps the line's direction. For
    /// example, c=100 and e=-40 give x=60 and width 40, flipped horizontally.
    /// </summary>
    internal static Shape CreateShape(Document a, double b, float c, float d, float e, float f)
    {
        Shape val = new Shape(a, ShapeType.Line);
        val.Fill.Opacity = b;
        val.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
        val.RelativeVerticalPosition = RelativeVerticalPosition.Page;
        float num2 = c;
        float num3 = d;
        float num4 = e;
        float num5 = f;
        if (num4 < 0f)
        {
            num2 += num4;
            num4 = 0f - num4;
            val.FlipOrientation |= FlipOrientation.Horizontal;
        }
        if (num5 < 0f)
        {
            num3 += num5;
            num5 = 0f - num5;
            val.FlipOrientation |= FlipOrientation.Vertical;
        }
        val.Bounds = new RectangleF(num2, num3, num4, num5);
        return val;
    }

    /// <summary>
    /// Values are mapped by what each getter feeds. GetOpacity gives a hex fill colour, GetRotation
    /// gives fill opacity (0.5 if unset), GetStrokeWidth gives an ARGB stroke colour and GetAlpha
    /// gives stroke weight.
    /// </summary>
    internal static Shape ApplyShapeStyle(Shape a, ShapeStyle4 b)
    {
        a.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
        a.RelativeVerticalPosition = RelativeVerticalPosition.Page;
        a.Bounds = b.GetBounds();
        a.Width = b.GetBounds().Width;
        a.Height = b.GetBounds().Height;
        if (b.GetOpacity().HasValue)
        {
            a.FillColor = ColorTranslator.FromHtml("#" + b.GetOpacity().Value.ToString("X6"));
        }
        Fill fill = a.Fill;
        double? num = b.GetRotation();
        fill.Opacity = ((!num.HasValue) ? 0.5 : ((double)num));
        if (b.GetStrokeWidth().HasValue)
        {
            a.StrokeColor = Color.FromArgb(b.GetStrokeWidth().Value);
        }
        if (b.GetAlpha().HasValue)
        {
            a.StrokeWeight = b.GetAlpha().Value;
        }
        ApplyDashStyle(a, b.GetLineStyle());
        return a;
    }

    /// <summary>
    /// A null style leaves the stroke as it was. Otherwise the stroke is switched on and its dash
    /// style looked up in the map.
    /// </summary>
    internal static void ApplyDashStyle(Shape a, PenStyle? penStyle)
    {
        if (penStyle.HasValue)
        {
            a.Stroked = true;
            a.Stroke.DashStyle = StyleMaps2.DashStyles[penStyle.Value];
        }
    }

    internal static void ApplyTextShapeModel(Document a, Shape b, AnnotationStyle4 c)
    {
        b.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
        b.RelativeVerticalPosition = RelativeVerticalPosition.Page;
        b.Bounds = new RectangleF(c.Bounds.X, c.Bounds.Y, c.Bounds.Width, c.Bounds.Height);
        b.Width = c.Bounds.Width;
        b.Height = c.Bounds.Height;
        // An enum value of 0 leaves the shape's default alignment in place.
        if ((int)c.ContentAlignment != 0)
        {
            b.HorizontalAlignment = StyleMaps2.HorizontalAlignments[c.ContentAlignment];
        }
        if ((int)c.VerticalPlacement != 0)
        {
            b.VerticalAlignment = StyleMaps2.VerticalAlignments[c.VerticalPlacement];
        }
        if (c.BorderWidth.HasValue)
        {
            b.StrokeColor = Color.FromArgb(c.BorderWidth.Value);
        }
        if (c.ShadowOffset.HasValue)
        {
            Color color = Color.FromArgb(c.ShadowOffset.Value);
            // Rotation works as a 0–1 fill alpha here. For example, 0.25 gives 63, and no value
            // gives 255.
            int alpha = c.Rotation.HasValue ? (int)(255.0 * c.Rotation.Value) : 255;
            b.FillColor = Color.FromArgb(alpha, color);
        }
        if (c.Transparency.HasValue)
        {
            b.StrokeWeight = c.Transparency.Value;
        }
        ApplyDashStyle(b, c.LineStyle);
        // When Scale is set, the text is drawn as a text path rotated by Scale. MaxWidth then
        // colours both fill and stroke, and no paragraph is added.
        if (c.Scale.HasValue)
        {
            b.TextPath.Text = c.Title;
            b.TextPath.Size = c.Opacity ?? 12.0;
            b.TextPath.FontFamily = (string.IsNullOrEmpty(c.FontName) ? "Arial" : c.FontName);
            b.Rotation = c.Scale ?? 0.0;
            if (c.MaxWidth.HasValue)
            {
                b.FillColor = Color.FromArgb(c.MaxWidth.Value);
                b.StrokeColor = Color.FromArgb(c.MaxWidth.Value);
            }
            return;
        }
        // Otherwise the title goes into a new paragraph inside the shape, with Opacity as font
        // size (12 if unset), Arial when no font is named, and MaxWidth as text colour.
        Paragraph val = new Paragraph(a);
        val.ParagraphFormat.FirstLineIndent = 0.0;
        if ((int)c.TextAlignment != 0)
        {
            val.ParagraphFormat.Alignment = StyleMaps2.ParagraphAlignments[c.TextAlignment];
        }
        Run val2 = new Run(a, c.Title);
        val2.Font.Size = c.Opacity ?? 12.0;
        val2.Font.Name = (string.IsNullOrEmpty(c.FontName) ? "Arial" : c.FontName);
        if (c.MaxWidth.HasValue)
        {
            val2.Font.Color = Color.FromArgb(c.MaxWidth.Value);
        }
        val.AppendChild(val2);
        b.AppendChild(val);
    }

    /// <summary>
    /// Puts one clone of the shape at each page change, counting pages from 1. A top-level body
    /// paragraph that starts on the expected page gets the clone first. One that ends on or after
    /// the expected page gets it last, and counting goes on from the page after its end.
    /// </summary>
    internal static void PlaceShapeOnPages(Shape a, LayoutCollector b, int c)
    {
        // The name carries the given number, which makes the clones of one annotation findable by
        // name.
        a.Name = "sh_" + c.ToString();
        int num = 1;
        foreach (Section section in b.Document.Sections)
        {
            IEnumerator<Node> enumerator = section.Body.Paragraphs.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    Paragraph val = (Paragraph)enumerator.Current;
                    // For example, with num=2, a paragraph on pages 2–4 gets a clone first and num
                    // becomes 3. Its end page, 4, is at least 3, so it also gets a clone last and
                    // counting resumes at 5.
                    if (b.GetStartPageIndex(val) == num)
                    {
                        if (GetAllChildNodes(val).Count > 0)
                        {
                            val.InsertBefore(a.Clone(true), val.FirstChild);
                        }
                        else
                        {
                            val.AppendChild(a.Clone(true));
                        }
                        num++;
                    }
                    if (b.GetEndPageIndex(val) >= num)
                    {
                        val.AppendChild(a.Clone(true));
                        num = b.GetEndPageIndex(val) + 1;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Finds the first section covering page c and inserts the shape there, naming it after d. If
    /// no section covers the page, or no paragraph or run in it starts or ends on that page, an
    /// AnnotatorException is thrown with the page number appended.
    /// </summary>
    internal static void PlaceShapeOnPage(ShapeBase a, LayoutCollector b, int c, int d)
    {
        a.Name = "sh_" + d.ToString();
        Section section2 = null;
        foreach (Section section in b.Document.Sections)
        {
            if (SectionContainsPage(b, section, c))
            {
                section2 = section;
                break;
            }
        }
        if (!TryInsertInSection(section2, b, c, a))
        {
            throw new AnnotatorException(Localizer.LocalizeWithCulture("CANNOT.FIND.SECTION.ON.PAGE", Culture) + c.ToString());
        }
    }

    /// <summary>
    /// Only markup annotations are mapped, and those whose range cannot be resolved are skipped.
    /// Passing the same annotation twice makes Dictionary.Add throw.
    /// </summary>
    internal static Dictionary<AnnotationBase, BookmarkSpan> MapAnnotationsToRanges(Document a, List<AnnotationBase> b)
    {
        AnnotationBase val = default(AnnotationBase);
        Dictionary<AnnotationBase, BookmarkSpan> dictionary = new Dictionary<AnnotationBase, BookmarkSpan>();
        for (int i = 0; i < b.Count; i++)
        {
            val = b[i];
            if (AnnotationFilters.IsMarkupAnnotation(val))
            {
                BookmarkSpan i2 = DocumentAnnotationWriter.ResolveAnnotationRange(a, val, false);
                if (i2 != null)
                {
                    dictionary.Add(val, i2);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Formats missing from the table fall back to Docx. Txt maps to the library's Text format.
    /// </summary>
    internal static ZenbeMex.SaveFormat ToSaveFormat(DocumentFormat2 a)
    {
        ZenbeMex.SaveFormat saveFormat = ZenbeMex.SaveFormat.Docx;
        Dictionary<DocumentFormat2, ZenbeMex.SaveFormat> dictionary = new Dictionary<DocumentFormat2, ZenbeMex.SaveFormat>
        {
            [DocumentFormat2.Doc] = ZenbeMex.SaveFormat.Doc,
            [DocumentFormat2.Docx] = ZenbeMex.SaveFormat.Docx,
            [DocumentFormat2.Dot] = ZenbeMex.SaveFormat.Dot,
            [DocumentFormat2.Dotm] = ZenbeMex.SaveFormat.Dotm,
            [DocumentFormat2.Dotx] = ZenbeMex.SaveFormat.Dotx,
            [DocumentFormat2.Docm] = ZenbeMex.SaveFormat.Docm,
            [DocumentFormat2.Rtf] = ZenbeMex.SaveFormat.Rtf,
            [DocumentFormat2.Txt] = ZenbeMex.SaveFormat.Text,
            [DocumentFormat2.Odt] = ZenbeMex.SaveFormat.Odt,
            [DocumentFormat2.Ott] = ZenbeMex.SaveFormat.Ott
        };
        if (dictionary.ContainsKey(a))
        {
            saveFormat = dictionary[a];
        }
        return saveFormat;
    }

    /// <summary>
    /// Paragraphs are checked in order. The first one starting on page c gets the shape prepended,
    /// and one ending on c gets it appended. If a paragraph runs past c on both sides first, the
    /// shape is placed among its runs instead. With no match, the result is false.
    /// </summary>
    private static bool TryInsertInSection(Section a, LayoutCollector b, int c, ShapeBase d)
    {
        if (a != null)
        {
            Paragraph spanning = null;
            foreach (Paragraph paragraph in a.Body.Paragraphs)
            {
                if (b.GetStartPageIndex(paragraph) == c)
                {
                    paragraph.PrependChild(d);
                    return true;
                }
                if (b.GetEndPageIndex(paragraph) == c)
                {
                    paragraph.AppendChild(d);
                    return true;
                }
                if (ParagraphSpansPage(b, paragraph, c))
                {
                    spanning = paragraph;
                    break;
                }
            }
            return TryInsertInParagraph(spanning, b, c, d);
        }
        return false;
    }

    /// <summary>
    /// Same as start &lt;= c &lt;= end.
    /// </summary>
    private static bool SectionContainsPage(LayoutCollector a, Section b, int c)
    {
        int startPageIndex = a.GetStartPageIndex(b);
        int num = c;
        if (startPageIndex != num)
        {
            return a.GetStartPageIndex(b) < c && a.GetEndPageIndex(b) >= c;
        }
        return true;
    }

    /// <summary>
    /// Strict on both sides, so a paragraph starting or ending on the page does not count.
    /// </summary>
    private static bool ParagraphSpansPage(LayoutCollector a, Paragraph b, int c)
    {
        return a.GetStartPageIndex(b) < c && a.GetEndPageIndex(b) > c;
    }

    /// <summary>
    /// The shape goes before the first run that starts on page c, or after one that ends on it. A
    /// null paragraph or no matching run gives false.
    /// </summary>
    private static bool TryInsertInParagraph(Paragraph a, LayoutCollector b, int c, ShapeBase d)
    {
        if (a == null)
        {
            return false;
        }
        foreach (Run val in a.Runs)
        {
            if (b.GetStartPageIndex(val) == c)
            {
                a.InsertBefore(d, val);
                return true;
            }
            if (b.GetEndPageIndex(val) == c)
            {
                a.InsertAfter(d, val);
                return true;
            }
        }
        return false;
    }

    internal static NodeCollection GetAllChildNodes(CompositeNode a)
    {
        return GetChildNodes(a, true);
    }

    /// <summary>
    /// Returns null for a null node. Otherwise it returns nodes of every type, either direct
    /// children or all descendants when isDeep is true.
    /// </summary>
    internal static NodeCollection GetChildNodes(CompositeNode a, bool isDeep)
    {
        if (a == null)
        {
            return null;
        }
        return a.GetChildNodes(NodeType.Any, isDeep);
    }
}
