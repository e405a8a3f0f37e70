/*
 * Builds word-processing text-box shapes from a rendered text frame. CreateShapeColumns returns
 * either one text box or a group of side-by-side column boxes, and CreateTextBox fills the first
 * box with paragraphs converted from the frame's content. Each paragraph goes through
 * CreateParagraph, which converts its content items with ConvertNode (recursing into math) and
 * then applies paragraph formatting and list formatting. GetListId creates document lists on
 * demand and caches their ids per shape, under keys built by GetListKey. ApplyWrap then adjusts
 * the last or only box according to the frame's wrap option.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Themes;

internal static partial class DocumentShapeBuilder
{
    /// <summary>
    /// Returns either a GroupShape holding one text box per column or a single text box. The caller
    /// receives the result unattached, though ApplyWrap may append a clone to the document body.
    /// </summary>
    internal static ShapeBase CreateShapeColumns(RenderState5 inform, RectangleF bounds, DocumentBase doc)
    {
        ShapeProperties textFrame = inform.GetOrCreateBorders().egce();
        int columnCount = textFrame.LineWidth();
        // Columns are built only when LineWidth() reports more than one. A count of 0, 1 or a
        // negative value falls through to a single text box covering the whole bounds.
        if (columnCount > 1)
        {
            // The group takes the full converted bounds. Child sizes below come from the group's
            // fenf() and feng() rather than directly from points.
            GroupShape result = new GroupShape(doc);
            result.Width = UnitConverter.dpru(bounds.Width);
            result.Height = UnitConverter.dpru(bounds.Height);
            // d is one column's width in the bounds' units. num is the running left offset,
            // advanced by each column's width so the boxes sit edge to edge.
            double d = bounds.Width / columnCount;
            double num = 0.0;
            Shape[] array = new Shape[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                // When MathUtil.efpr holds for the group width, each column takes fenf() whole.
                // Otherwise it takes the converted column width as a share of the group width,
                // scaled by fenf(). Example: bounds width 300 with 3 columns gives d = 100, so d2
                // = dpru(100) / dpru(300) × fenf().
                double d2 = (MathUtil.efpr(result.Width) ? result.fenf() : (UnitConverter.dpru(d) / result.Width * result.fenf()));
                double num2 = result.feng();
                // Only the first column receives the frame's paragraphs, because
                // makeHorizontalAdjustments is true only for i == 0. Later columns start as empty
                // text boxes.
                array[i] = CreateTextBox(inform, doc, d2, num2, num, i == 0);
                // Each column gets half the ZOrder() spacing on both sides, so two neighbouring
                // columns together leave the full spacing between their text. The outer edges are
                // overwritten after the loop.
                array[i].TextBox.InternalMarginLeft = UnitConverter.dpsa(textFrame.ZOrder()) / 2.0;
                array[i].TextBox.InternalMarginRight = UnitConverter.dpsa(textFrame.ZOrder()) / 2.0;
                // feog numbers the boxes 1..n, and feph receives feoe() + 1 only where feoe() is
                // below the column count. Example with 3 columns: feog gets 1, 2 and 3, and feph
                // is set only where feoe() returns less than 3.
                array[i].feog(i + 1);
                if (array.Length > array[i].feoe())
                {
                    array[i].feph(array[i].feoe() + 1);
                }
                result.AppendChild(array[i]);
                num += d2;
            }
            // This runs after the loop so the outer margins replace the half spacing set above.
            // The first box keeps the frame's left margin and the last box keeps its right margin.
            array[0].TextBox.InternalMarginLeft = UnitConverter.dpsa(textFrame.MarginLeft());
            array[array.Length - 1].TextBox.InternalMarginRight = UnitConverter.dpsa(textFrame.MarginRight());
            // In the column case, only the last column gets the wrap handling.
            ApplyWrap(array[array.Length - 1], textFrame);
            return result;
        }
        // Single-box path: one box spans the whole bounds at left 0 and receives all paragraphs.
        double widthPts = UnitConverter.dpru(bounds.Width);
        double heightPts = UnitConverter.dpru(bounds.Height);
        Shape shape = CreateTextBox(inform, doc, widthPts, heightPts, 0.0, makeHorizontalAdjustments: true);
        ApplyWrap(shape, textFrame);
        return shape;
    }

    /// <summary>
    /// Creates an unstroked, unfilled text box whose inner margins, anchor, layout flow and wrap
    /// mode come from the frame properties. The box fits its shape to text when the frame's
    /// Borders() is an AutoFitMarker. w, h and x are used as given, without conversion.
    /// </summary>
    private static Shape CreateTextBox(RenderState5 inform, DocumentBase doc, double w, double h, double x, bool makeHorizontalAdjustments)
    {
        ShapeProperties textFrame = inform.GetOrCreateBorders().egce();
        Shape shape = new Shape(doc, ShapeType.TextBox);
        shape.Width = w;
        shape.Height = h;
        shape.Stroked = false;
        shape.Filled = false;
        shape.TextBox.InternalMarginBottom = UnitConverter.dpsa(textFrame.MarginBottom());
        shape.TextBox.InternalMarginLeft = UnitConverter.dpsa(textFrame.MarginLeft());
        shape.TextBox.InternalMarginRight = UnitConverter.dpsa(textFrame.MarginRight());
        shape.TextBox.InternalMarginTop = UnitConverter.dpsa(textFrame.MarginTop());
        shape.TextBox.fesu(DrawingConverters.ToTextBoxAnchor(textFrame.TextFlow()));
        shape.TextBox.LayoutFlow = DrawingConverters.ToLayoutFlow(textFrame.TextOrientation(), false);
        shape.TextBox.TextBoxWrapMode = textFrame.WrapMode();
        shape.TextBox.FitShapeToText = textFrame.Borders() is AutoFitMarker;
        shape.Left = x;
        // The frame's paragraphs are appended only when makeHorizontalAdjustments is true.
        // Otherwise the box reaches trimming with no converted content.
        if (makeHorizontalAdjustments)
        {
            AppendParagraphs(inform, shape);
        }

        // Trimming runs for every box, including boxes that received no paragraphs.
        TrimEmptyListParagraphs(textFrame, shape);
        return shape;
    }

    /// <summary>
    /// Removes empty list-item paragraphs from both ends of the shape, stopping at the first
    /// paragraph that has child nodes or is not a list item. Empty list items that sit between
    /// other paragraphs stay. If every paragraph is an empty list item, both loops leave the shape
    /// with no paragraphs and the spacing step finds nothing to change.
    /// </summary>
    private static void TrimEmptyListParagraphs(ShapeProperties textFrame, Shape shape)
    {
        while (true)
        {
            Paragraph firstParagraph = shape.FirstParagraph;
            // FirstParagraph is read again on every pass because removing the current first
            // paragraph exposes the next one.
            if (firstParagraph == null || firstParagraph.HasChildNodes || !firstParagraph.IsListItem)
            {
                break;
            }

            shape.FirstParagraph.Remove();
        }

        while (true)
        {
            Paragraph lastParagraph = shape.LastParagraph;
            if (lastParagraph == null || lastParagraph.HasChildNodes || !lastParagraph.IsListItem)
            {
                break;
            }

            shape.LastParagraph.Remove();
        }

        // When the frame is not a text box, the outer spacing is zeroed: SpaceBefore on the first
        // paragraph and SpaceAfter on the last, which may be the same paragraph.
        if (!textFrame.IsTextBox())
        {
            Paragraph paragraph = shape.FirstParagraph;
            if (paragraph != null)
            {
                paragraph.ParagraphFormat.SpaceBefore = 0.0;
            }
            paragraph = shape.LastParagraph;
            if (paragraph != null)
            {
                paragraph.ParagraphFormat.SpaceAfter = 0.0;
            }
        }
    }

    /// <summary>
    /// Clip changes nothing and AutoFit forces FitShapeToText. Any other Wrap() value passes
    /// through the switch with no effect.
    /// </summary>
    private static void ApplyWrap(Shape shape, ShapeProperties textFrame)
    {
        switch (textFrame.Wrap())
        {
            case OpaqueOption.Clip:
                break;
            case OpaqueOption.Overflow:
                // For Overflow with a wrap mode other than None, the source's feph is set to
                // feoe() + 1. A childless clone then gets feog set to that number and feph
                // cleared, and is appended to the first paragraph of the first section body.
                // shape.Document must be a Document, or the cast throws InvalidCastException.
                if (textFrame.WrapMode() != TextBoxWrapMode.None)
                {
                    Shape source = shape;
                    int num = source.feoe() + 1;
                    source.feph(source.feoe() + 1);
                    Shape shape2 = (Shape)source.Clone(false);
                    shape2.feog(num);
                    shape2.feph(0);
                    ((Document)shape.Document).FirstSection.Body.FirstParagraph.AppendChild(shape2);
                }
                break;
            case OpaqueOption.AutoFit:
                shape.TextBox.FitShapeToText = true;
                break;
        }
    }

    private static void AppendParagraphs(RenderState5 inform, Shape shape)
    {
        // One map is created per shape, so paragraphs inside this shape that share a list key
        // reuse one document list. A shape built later starts a new map and creates its own lists.
        BookmarkIds listIdMap = new BookmarkIds();
        foreach (NodeReference2 obj in inform.GetOrCreateBorders().egcf())
        {
            shape.AppendChild(CreateParagraph(obj, shape.Document, listIdMap));
        }
    }

    /// <summary>
    /// Children are appended before formatting. ApplyListFormat reads run properties from the
    /// paragraph after ApplyParagraphFormat has copied the source's properties into fhfb(), so
    /// those two calls must stay in this order.
    /// </summary>
    private static Paragraph CreateParagraph(NodeReference2 paragraph, DocumentBase doc, BookmarkIds listIdMap)
    {
        Paragraph paragraph2 = new Paragraph(doc);
        double num = 0.0;
        foreach (ContentItem node in paragraph.eppu())
        {
            // Keeps the largest ctha() value among the content items' properties. Multiple-based
            // spacing before and after is scaled by this value, which is 0 for a paragraph with no
            // items. Example: items at 10 and 14 give 14.
            num = Math.Max(num, node.bpfi().ccvl().ctha());
            Node[] array2 = ConvertNode(node, doc);
            foreach (Node child in array2)
            {
                paragraph2.AppendChild(child);
            }
        }
        ApplyParagraphFormat(paragraph2, paragraph, num);
        ApplyListFormat(paragraph2, paragraph, listIdMap);
        IParagraphSource lastSource = paragraph2.LastChild as IParagraphSource;
        // When eppw().ccvy() holds and the last appended child is an IParagraphSource, that
        // child's abzh() value is passed to fheo. A paragraph with no children skips this, because
        // LastChild is null and the 'as' cast yields null.
        if (paragraph.eppw().ccvy() && lastSource != null)
        {
            paragraph2.fheo(lastSource.abzh());
        }

        return paragraph2;
    }

    /// <summary>
    /// Applies list numbering when the attributes report a list item through aclb(). A positive
    /// ackk() with no list info first gets a new ListInfo2, since GetListKey and GetListId call
    /// methods on ackf() without a null check. Non-list paragraphs return before anything is set.
    /// </summary>
    private static void ApplyListFormat(Paragraph paragraph, NodeReference2 inNode, BookmarkIds listIdMap)
    {
        AttributeSet obj = inNode.eppv();
        if (obj.ackk() > 0 && obj.ackf() == null)
        {
            obj.acke(new ListInfo2());
            obj.ackf().bgvo(StringTable2.Lookup(-2076758947));
        }

        if (!obj.aclb())
        {
            return;
        }

        // The list id is stored under key 1120 of the paragraph's properties.
        int num = GetListId(listIdMap, inNode, paragraph.Document);
        paragraph.fhfa().SetValue(1120, num);
        // Each flag is true when its attribute is missing or its own check (efup, eyfj, aeee)
        // holds. In that case the value comes from the run properties (830 for fill, 230 for font,
        // afhn for 190); otherwise it comes from the explicit list attribute.
        bool flag = obj.ackh() == null || obj.ackh().efup();
        bool flag2 = obj.ackj() == null || obj.ackj().eyfj();
        bool flag3 = obj.acki() == null || obj.acki().aeee();
        // Run properties come from fhfw().ffyk() when fhfw() is not null, and from the paragraph's
        // own fhfb() otherwise.
        FontProperties runProps = ((paragraph.fhfw() == null) ? paragraph.fhfb() : paragraph.fhfw().ffyk());
        FillStyle3 fill = ((!flag) ? new ShadingNode(obj.ackh().efuq()) : ((FillStyle3)DrawingConverters.FilterFcs(runProps.GetValueOrDefault(830))));
        FontInfo4 font = ((!flag2) ? CreateFont(obj.ackj().eyfk(), FontSlot2.BulletFont, paragraph.Document.fcle()) : ((FontInfo4)runProps.GetValueOrDefault(230)));
        int num2 = ((!flag3) ? obj.acki().aeec(runProps) : runProps.afhn());
        // Fill and font are written only when they resolve to a value, so a missing run entry
        // leaves fhfb() unchanged. The 190 value is always written.
        if (fill != null)
        {
            paragraph.fhfb().SetValue(830, fill);
        }

        if (font != null)
        {
            paragraph.fhfb().SetValue(230, font);
        }

        paragraph.fhfb().SetValue(190, num2);
    }

    /// <summary>
    /// Returns the cached list id for a known list key. For a new key, it creates a document list,
    /// configures that list's first level and caches the new id.
    /// </summary>
    private static int GetListId(BookmarkIds listIdMap, NodeReference2 inNode, DocumentBase doc)
    {
        string text = GetListKey(inNode);
        if (!listIdMap.dglr(text))
        {
            ListInfo2 listInfo = inNode.eppv().ackf();
            List list;
            switch (listInfo.bgvt())
            {
                // Picture bullets: the bytes go into an inline image shape sized to the image's
                // own point size. That shape is registered with the document's lists to obtain a
                // resource index for level 0 of a default bullet list.
                case ListKind.Picture:
                    {
                        Shape imageShape = new Shape(doc, ShapeType.Image);
                        imageShape.ImageData.ImageBytes = listInfo.bgvu().euvx();
                        imageShape.WrapType = WrapType.Inline;
                        ImageSize imageSize = imageShape.ImageData.ImageSize;
                        imageShape.femx(imageSize.WidthPoints, imageSize.HeightPoints);
                        int resource = doc.Lists.fgdl(imageShape);
                        list = doc.Lists.Add(ListTemplate.BulletDefault);
                        list.ListLevels[0].fggq(resource);
                        break;
                    }
                case ListKind.Character:
                    {
                        list = doc.Lists.Add(ListTemplate.NumberDefault);
                        // Only the first character of bgvv() is used. An empty bullet text would
                        // throw IndexOutOfRangeException here.
                        list.ListLevels[0].NumberFormat = listInfo.bgvv()[0].ToString();
                        break;
                    }
                default:
                    list = doc.Lists.Add(ListTemplate.NumberDefault);
                    SetNumberStyle(list.ListLevels[0], listInfo.bgvt());
                    break;
            }

            // Every new list's first level gets a single list-aligned tab stop at position 0, plus
            // 0 under key 1160, whatever its kind.
            TabStopCollection tabStopCollection = new TabStopCollection();
            tabStopCollection.Add(new TabStop(0.0, TabAlignment.List, TabLeader.None));
            list.ListLevels[0].fggz().emkm(tabStopCollection);
            list.ListLevels[0].fggz().SetValue(1160, 0);
            // The two-argument dglr stores the id under the key, so a later paragraph with the
            // same key gets the cached id from the indexer.
            listIdMap.dglr(text, list.ListId);
        }

        return listIdMap[text];
    }

    /// <summary>
    /// Maps each supported numbering kind to a number style and a format string from the lookup
    /// table. Kinds with the same punctuation share the same lookup id. Kinds not listed keep the
    /// style and format set by the NumberDefault template.
    /// </summary>
    private static void SetNumberStyle(ListLevel listLevel, ListKind inNumFmt)
    {
        switch (inNumFmt)
        {
            case ListKind.AlphaLcParenBoth:
                listLevel.NumberStyle = NumberStyle.LowercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.AlphaUcParenBoth:
                listLevel.NumberStyle = NumberStyle.UppercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.AlphaLcParenR:
                listLevel.NumberStyle = NumberStyle.LowercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.AlphaUcParenR:
                listLevel.NumberStyle = NumberStyle.UppercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.AlphaLcPeriod:
                listLevel.NumberStyle = NumberStyle.LowercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.AlphaUcPeriod:
                listLevel.NumberStyle = NumberStyle.UppercaseLetter;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.ArabicParenBoth:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.ArabicParenR:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.ArabicPeriod:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.ArabicPlain:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.RomanLcParenBoth:
                listLevel.NumberStyle = NumberStyle.LowercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.RomanUcParenBoth:
                listLevel.NumberStyle = NumberStyle.UppercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.RomanLcParenR:
                listLevel.NumberStyle = NumberStyle.LowercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.RomanUcParenR:
                listLevel.NumberStyle = NumberStyle.UppercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.RomanLcPeriod:
                listLevel.NumberStyle = NumberStyle.LowercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.RomanUcPeriod:
                listLevel.NumberStyle = NumberStyle.UppercaseRoman;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            // All three circled-number kinds produce identical settings here.
            case ListKind.CircleNumDbPlain:
                listLevel.NumberStyle = NumberStyle.NumberInCircle;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.CircleNumWdBlackPlain:
                listLevel.NumberStyle = NumberStyle.NumberInCircle;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.CircleNumWdWhitePlain:
                listLevel.NumberStyle = NumberStyle.NumberInCircle;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.ArabicDbPeriod:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.ArabicDbPlain:
                listLevel.NumberStyle = NumberStyle.Arabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.Ea1ChsPeriod:
                listLevel.NumberStyle = NumberStyle.SimpChinNum3;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.Ea1ChsPlain:
                listLevel.NumberStyle = NumberStyle.SimpChinNum3;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.Ea1ChtPeriod:
                listLevel.NumberStyle = NumberStyle.TradChinNum3;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.Ea1ChtPlain:
                listLevel.NumberStyle = NumberStyle.TradChinNum3;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.Ea1JpnChsDbPeriod:
                listLevel.NumberStyle = NumberStyle.Kanji;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.Ea1JpnKorPlain:
                listLevel.NumberStyle = NumberStyle.HanjaReadDigit;
                listLevel.NumberFormat = StringTable2.Lookup(-2076746645);
                break;
            case ListKind.Ea1JpnKorPeriod:
                listLevel.NumberStyle = NumberStyle.HanjaReadDigit;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.Arabic1Minus:
                listLevel.NumberStyle = NumberStyle.Arabic1;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758928);
                break;
            case ListKind.Arabic2Minus:
                listLevel.NumberStyle = NumberStyle.Arabic2;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758928);
                break;
            case ListKind.Hebrew2Minus:
                listLevel.NumberStyle = NumberStyle.Hebrew1;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758928);
                break;
            case ListKind.ThaiAlphaPeriod:
                listLevel.NumberStyle = NumberStyle.ThaiCardinalText;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.ThaiAlphaParenR:
                listLevel.NumberStyle = NumberStyle.ThaiCardinalText;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.ThaiAlphaParenBoth:
                listLevel.NumberStyle = NumberStyle.ThaiCardinalText;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.ThaiNumPeriod:
                listLevel.NumberStyle = NumberStyle.ThaiArabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.ThaiNumParenR:
                listLevel.NumberStyle = NumberStyle.ThaiArabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.ThaiNumParenBoth:
                listLevel.NumberStyle = NumberStyle.ThaiArabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758956);
                break;
            case ListKind.HindiAlphaPeriod:
                listLevel.NumberStyle = NumberStyle.HindiCardinalText;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.HindiNumPeriod:
                listLevel.NumberStyle = NumberStyle.HindiArabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
            case ListKind.HindiNumParenR:
                listLevel.NumberStyle = NumberStyle.HindiArabic;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758974);
                break;
            case ListKind.HindiAlpha1Period:
                listLevel.NumberStyle = NumberStyle.HindiLetter1;
                listLevel.NumberFormat = StringTable2.Lookup(-2076758919);
                break;
        }
    }

    /// <summary>
    /// Builds the cache key from the list kind, start value, bullet text and a fourth value,
    /// formatted through a lookup-table pattern. The fourth value is the hash code of the picture
    /// bytes when bgvq() holds, and 0 otherwise. Paragraphs share a list only when all four parts
    /// format identically.
    /// </summary>
    private static string GetListKey(NodeReference2 paragraph)
    {
        AttributeSet attributes = paragraph.eppv();
        int kind = (int)attributes.ackf().bgvt();
        int startAt = attributes.ackf().bgvw();
        string bulletText = attributes.ackf().bgvv();
        int num = (attributes.ackf().bgvq() ? attributes.ackf().bgvu().euvx().GetHashCode() : 0);
        return string.Format(StringTable2.Lookup(-2076758929), kind, startAt, bulletText, num);
    }

    /// <summary>
    /// Dispatches on the runtime type of the content item. Any other type, including null, converts
    /// to an empty array, so its content is dropped from the paragraph.
    /// </summary>
    private static Node[] ConvertNode(ContentItem node, DocumentBase doc)
    {
        switch (node)
        {
            case Field2 textRun:
                return eggd(textRun, doc);
            case Bookmark2 lineBreak:
                return ConvertLineBreak(lineBreak, doc);
            case CompositeNode2 math:
                return ConvertMath(math, doc);
            case SessionState plainText:
                return ConvertPlainText(plainText, doc);
            default:
                return new Node[0];
        }
    }

    private static Node[] ConvertPlainText(SessionState nomath, DocumentBase doc)
    {
        // The run's text comes from GetTitle(), and its formatting from the node's bpfi()
        // properties mapped against the document's fcle().
        FontProperties runProps = StylePropertyMapper.ExtractProperties(nomath.bpfi(), doc.fcle());
        Run run = new Run(doc, nomath.GetTitle(), runProps);
        return new Node[] { run };
    }

    private static Node[] ConvertMath(CompositeNode2 math, DocumentBase doc)
    {
        // Copies the math node's mapped properties into fgyj(), then converts each child through
        // ConvertNode. Nested math is therefore converted recursively, and unknown child types are
        // skipped.
        OfficeMath officeMath = new OfficeMath(doc, math.GetSource());
        StylePropertyMapper.ExtractProperties(math.bpfi(), doc.fcle()).CopyEntriesTo(officeMath.fgyj());
        foreach (ContentItem node in math.GetChildren())
        {
            Node[] children = ConvertNode(node, doc);
            foreach (Node child in children)
            {
                officeMath.AppendChild(child);
            }
        }

        return new Node[] { officeMath };
    }

    /// <summary>
    /// Creates a run and, for non-empty text, may set its far-east font from the EastAsianFontMap
    /// entry for the first character. That happens only when the mapped name differs from a fixed
    /// lookup string, afio() is neither 0 nor 1024, afhd() holds, and the theme's minor east-asian
    /// font is null or empty. Null or empty text returns the plain run.
    /// </summary>
    private static Run CreateRun(DocumentBase doc, string srcText, FontProperties runProps)
    {
        var run = new Run(doc, srcText, runProps);
        if (string.IsNullOrEmpty(srcText))
        {
            return run;
        }

        string fontName = EastAsianFontMap.anss(srcText[0]);
        string text = ((Document)doc).Theme.MinorFonts.EastAsian;
        if (fontName != StringTable2.Lookup(-2076889016) && runProps.afio() != 1024 && runProps.afio() != 0 && runProps.afhd() && string.IsNullOrEmpty(text))
        {
            run.Font.NameFarEast = fontName;
        }

        return run;
    }

    /// <summary>
    /// Returns true at the first character that CharClassifier.IsHebrewOrDigit accepts. An empty
    /// string returns false.
    /// </summary>
    private static bool ContainsHebrewOrDigit(string str)
    {
        string text = str;
        for (int num = 0; num < text.Length; num++)
        {
            if (CharClassifier.IsHebrewOrDigit(text[num]))
            {
                return true;
            }
        }

        return false;
    }

    private static Node[] ConvertLineBreak(Bookmark2 lineBreak, DocumentBase doc)
    {
        // A line break becomes a run containing ControlChar.LineBreak that carries the break
        // node's mapped properties.
        Run run = new Run(doc, ControlChar.LineBreak);
        StylePropertyMapper.ExtractProperties(lineBreak.bpfi(), doc.fcle()).CopyEntriesTo(run.ffyk());
        return new Node[1] { run };
    }

    /// <summary>
    /// Writes the source paragraph's attributes into the paragraph's property set under numeric
    /// keys: spacing, baseline alignment, line spacing, indents and a single tab stop.
    /// </summary>
    private static void ApplyParagraphFormat(Paragraph paragraph, NodeReference2 inNode, double maxFontSizePts)
    {
        paragraph.fhfa().SetValue(1470, false);
        paragraph.fhfa().emkm(new Shading());
        StylePropertyMapper.ExtractProperties(inNode.eppw(), paragraph.Document.fcle()).CopyEntriesTo(paragraph.fhfb());
        // Keys 1200 and 1220 take spacing from acky() and ackx(), scaled by the largest item size
        // found in CreateParagraph when the spacing is a multiple.
        paragraph.fhfa().SetValue(1200, GetSpacing(maxFontSizePts, inNode.eppv().acky()));
        paragraph.fhfa().SetValue(1220, GetSpacing(maxFontSizePts, inNode.eppv().ackx()));
        paragraph.fhfa().SetValue(1650, GetBaselineAlignment(inNode.eppv().ackw()));
        paragraph.fhfa().SetValue(1020, inNode.eppv().ackl());
        paragraph.fhfa().SetValue(1510, GetLineSpacing(inNode.eppv().acko()));
        int num = UnitConverter.dprc(inNode.eppv().ackq());
        int num2 = UnitConverter.dprc(inNode.eppv().acks());
        // For a non-list paragraph with a negative converted ackq(), the 1170 value becomes the
        // negated acks() value. Example: ackq converting to -200 and acks to 720 stores -720 under
        // 1170 and 720 under 1160. List paragraphs keep the converted ackq value.
        if (num < 0 && !inNode.eppv().aclb())
        {
            num = -num2;
        }

        paragraph.fhfa().SetValue(1170, num);
        paragraph.fhfa().SetValue(1160, num2);
        paragraph.fhfa().SetValue(1150, UnitConverter.dprc(inNode.eppv().ackt()));
        paragraph.fhfa().SetValue(1560, inNode.eppv().acku());
        TabStopCollection tabStopCollection = new TabStopCollection();
        // List paragraphs and paragraphs with a non-zero ackk() get the tab at 0. All others get
        // ackm() converted by dpsa.
        double position = ((inNode.eppv().aclb() || inNode.eppv().ackk() != 0) ? 0.0 : UnitConverter.dpsa((double)inNode.eppv().ackm()));
        tabStopCollection.Add(new TabStop(position, TabAlignment.Left, TabLeader.None));
        paragraph.fhfa().emkm(tabStopCollection);
        // This changes the document-wide default tab stop, so the last paragraph processed with a
        // positive tab position decides its value.
        if (tabStopCollection[0].Position > 0.0)
        {
            ((Document)paragraph.Document).DefaultTabStop = tabStopCollection[0].Position;
        }
    }

    /// <summary>
    /// Resolves the font name through the theme. A null primaryFont, or a name that
    /// StringHelper.IsValid rejects, falls back to the given default font slot.
    /// </summary>
    private static FontInfo4 CreateFont(CloneableState primaryFont, FontSlot2 defaultFont, Theme theme)
    {
        string fontName = ((primaryFont != null) ? FontNameResolver.bwqp(primaryFont.GetText(), theme) : string.Empty);
        if (!StringHelper.IsValid(fontName))
        {
            return FontInfo4.eidm(defaultFont);
        }

        return FontInfo4.eidm(fontName);
    }

    /// <summary>
    /// Exact spacing converts its point value with dprs and uses the Exactly rule. A multiple is
    /// scaled against dprs(12.0) and truncated to int; for example, 1.5 gives (int)(1.5 ×
    /// dprs(12.0)). Any other value, including null, gives 0 with the AtLeast rule.
    /// </summary>
    private static LineSpacing2 GetLineSpacing(ContextBase3 inLineSpac)
    {
        switch (inLineSpac)
        {
            case ExactSpacing f:
                return new LineSpacing2(UnitConverter.dprs(f.dvzd().ctha()), LineSpacingRule.Exactly);
            case ConstantNode multiple:
                return new LineSpacing2((int)(multiple.GetValue() * (double)UnitConverter.dprs(12.0)), LineSpacingRule.Multiple);
            default:
                return new LineSpacing2(0, LineSpacingRule.AtLeast);
        }
    }

    /// <summary>
    /// Unlike line spacing, a multiple here is scaled by the paragraph's largest font size: 0.5
    /// with a largest size of 20 gives dprs(10.0). Any other value, including null, gives 0.
    /// </summary>
    private static int GetSpacing(double fontSize, ContextBase3 inLineSpac)
    {
        switch (inLineSpac)
        {
            case ExactSpacing f:
                return UnitConverter.dprs(f.dvzd().ctha());
            case ConstantNode multiple:
                return UnitConverter.dprs(multiple.GetValue() * fontSize);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Four values map directly, and every other value falls back to Baseline.
    /// </summary>
    private static BaselineAlignment GetBaselineAlignment(ChoiceSetSeventeen vertTextAlign)
    {
        switch (vertTextAlign)
        {
            case ChoiceSetSeventeen.Auto:
                return BaselineAlignment.Auto;
            case ChoiceSetSeventeen.Bottom:
                return BaselineAlignment.Bottom;
            case ChoiceSetSeventeen.Center:
                return BaselineAlignment.Center;
            case ChoiceSetSeventeen.Top:
                return BaselineAlignment.Top;
            default:
                return BaselineAlignment.Baseline;
        }
    }
}
