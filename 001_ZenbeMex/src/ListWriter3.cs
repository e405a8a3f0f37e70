/*
 * Turns list and quote markup into document list formatting through a DocumentBuilder. Each level
 * opened by BeginList or BeginBlock is pushed as a numbering state onto listStack and popped by
 * EndLevel; a new level's index is one more than CurrentLevelIndex(). StartItem chooses or builds
 * the item's numbering, attaches the builder to a document list and level, and stores a label
 * indent object for the current paragraph in listIndent. ApplyIndents later writes that object's
 * left, first-line and tab settings, but only while the builder is still on that paragraph.
 * EndParagraph and a new BeginList discard the stored object.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

internal sealed partial class ListWriter3
{
    private readonly DocumentBuilder builder;
    private readonly akp context;
    private readonly LinkOptions measurer;

    /// <summary>
    /// Passed only to the ImageInserter built in the constructor.
    /// </summary>
    private readonly string numberingPattern;

    /// <summary>
    /// Open list levels, innermost on top; when EndLevel leaves it empty, the base indent returns
    /// to 0.
    /// </summary>
    private readonly Stack<ListNumberingState2> listStack;

    /// <summary>
    /// Maps a list symbol to an image list index through GetOrInsertImage; a negative index means
    /// the symbol has no image.
    /// </summary>
    private readonly ImageInserter documentListRepository;

    private readonly bool alwaysUseCustomIndent;

    /// <summary>
    /// Base indent for the outermost list when neither the left-indent flag nor the list attribute
    /// is set; see ResetIndent.
    /// </summary>
    private readonly double numberingIndent;

    /// <summary>
    /// Indent for list depending on nesting level.
    /// </summary>
    private double indent;

    /// <summary>
    /// Label indent settings that StartItem built for one paragraph; null while no item is pending.
    /// </summary>
    private ListFormatterBase listIndent;

    /// <summary>
    /// Count of nested quotes like &gt;, &gt;&gt;, &gt;&gt;&gt;.
    /// </summary>
    private int quoteLevel;
    private readonly wts lastUsedListNumbers;
    /// <summary>
    /// Set for each item by StartItem; while it is true, EndLevel skips lastUsedListNumbers.ewfr()
    /// when the outermost level closes.
    /// </summary>
    private bool isImageListStyleAndMarkup;

    internal ListWriter3(DocumentBuilder builder, akp context, LinkOptions measurer, string numberingPattern, double numberingIndent, bool useCustomIndent)
    {
        this.builder = builder;
        this.context = context;
        this.measurer = measurer;
        this.numberingPattern = numberingPattern;
        this.documentListRepository = new ImageInserter(this.builder.Document, this.measurer, this.numberingPattern);
        this.listStack = new System.Collections.Generic.Stack<ListNumberingState2>();
        this.alwaysUseCustomIndent = useCustomIndent;
        this.numberingIndent = numberingIndent;
        this.quoteLevel = 0;
        this.lastUsedListNumbers = new wts(this.builder.Document);
        this.isImageListStyleAndMarkup = false;
    }

    /// <summary>
    /// Opens a regular list level; BeginBlock calls the private overload with isMarkdownQuote set
    /// to true instead.
    /// </summary>
    internal void BeginList(string listStyleTypeName)
    {
        BeginList(listStyleTypeName, false);
    }

    /// <summary>
    /// On an empty stack the pop is skipped but the reset below still runs, so a call with no open
    /// list sets indent back to 0.
    /// </summary>
    internal void EndLevel()
    {
        if (this.listStack.Count > 0)
            this.listStack.Pop();

        if (this.listStack.Count == 0)
        {
            this.indent = 0;
            if (!isImageListStyleAndMarkup)
                lastUsedListNumbers.ewfr();
        }
    }

    /// <summary>
    /// Opens an implicit quote list when no list is open, starts an item in it, and counts one more
    /// nested quote level.
    /// </summary>
    internal void BeginBlock(SourceDocument listElement)
    {
        if (this.listStack.Count == 0)
            BeginList(StringTable.cgza(1247618101), true);

        StartItem(listElement);
        this.quoteLevel++;
    }

    /// <summary>
    /// Drops the pending label indent; when the last quote level closes and the current list is
    /// bulleted, that level is ended as well.
    /// </summary>
    internal void EndParagraph()
    {
        this.listIndent = null;
        this.quoteLevel--;

        if (this.quoteLevel == 0 && djxw() != null && djxw().IsBulleted())
            EndLevel();
    }

    /// <summary>
    /// Writes the pending label indents into the builder's paragraph format, doing nothing when no
    /// item is pending or the builder has moved past the paragraph they were built for.
    /// </summary>
    internal void ApplyIndents()
    {
        if ((this.listIndent == null) || (this.builder.CurrentParagraph != this.listIndent.ayob()))
            return;

        ZenbeMex.Lists.ListLevel level = djxw().GetLevel();

        Fragment leftIndent = GetLeftIndent();
        Fragment firstLineIndent = context.adjg().byxu(StringTable.cgza(1247612111));

        Fragment paragraphIndent = this.listIndent.ayob(leftIndent, firstLineIndent);
        // Custom values are written only when forced, when either fragment passes cqmq(), or when
        // the base indent fails MathUtil.adyp; otherwise the paragraph keeps its list level's own
        // indents.
        if (alwaysUseCustomIndent || leftIndent.cqmq() || paragraphIndent.cqmq() || !MathUtil.adyp(this.indent))
        {
            this.builder.ParagraphFormat.LeftIndent = this.listIndent.ayoc(leftIndent, firstLineIndent).cqmp();
            this.builder.ParagraphFormat.FirstLineIndent = paragraphIndent.cqmp();

            Fragment position = this.listIndent.BuildLabel(leftIndent, firstLineIndent, level);

            // Existing tab stops are cleared so the label position is the only stop, right-aligned
            // when context.adjs() is true.
            this.builder.ParagraphFormat.TabStops.Clear();
            if (position != null)
            {
                TabAlignment alignment = context.adjs() ? TabAlignment.Right : TabAlignment.Left;
                this.builder.ParagraphFormat.TabStops.Add(position.cqmp(), alignment, TabLeader.None);
            }

            if (level != null)
                level.fgnv().cgic().Clear();
        }
    }

    /// <summary>
    /// True only when an item's indents are pending, the builder is on that item's paragraph and
    /// the builder is at the start of that paragraph.
    /// </summary>
    internal bool IsAtItemStart()
    {
        return (this.listIndent != null) && (this.builder.CurrentParagraph == this.listIndent.ayob())
            && this.builder.IsAtStartOfParagraph;
    }

    internal bool HasPendingEntry()
    {
        return (this.listIndent != null) && this.listIndent.ayoe();
    }

    /// <summary>
    /// Returns -1 when no list is open, so BeginList gives the first level index 0 and each nested
    /// level the next number.
    /// </summary>
    internal int CurrentLevelIndex()
    {
        ListNumberingState2 list = djxw();
        if (list == null)
            return -1;

        return list.GetCurrentIndex();
    }

    internal ZenbeMex.Lists.ListLevel CurrentListLevel()
    {
        ListNumberingState2 list = djxw();
        if (list == null)
            return null;

        return list.GetLevel();
    }

    internal bool HasItemsInLevel()
    {
        if (djxw() == null)
            return false;

        return djxw().GetItemCount() > 0;
    }

    /// <summary>
    /// ApplyIndents and both label builders in StartItem take the left indent from this one choice
    /// between two adjx() fragments.
    /// </summary>
    private Fragment GetLeftIndent()
    {
        if (!context.adjs())
            return context.adjx().zjo();
        return context.adjx().zjp();
    }

    /// <summary>
    /// Builds the numbering state for the next nesting level and pushes it; any pending label
    /// indent is dropped first.
    /// </summary>
    private void BeginList(string listStyleTypeName, bool isMarkdownQuote)
    {
        this.listIndent = null;

        int listLevel = CurrentLevelIndex() + 1;
        ListNumberingState2 list = new ListNumberingState2(listLevel, isMarkdownQuote);

        list.SetTemplate(GetTemplate(listStyleTypeName, listLevel));
        list.SetNumberingState(ListStyle2.GetByNameAndIndex(listStyleTypeName, listLevel));
        list.SetContinuesPrevious(context.adjg().byxt(StringTable.cgza(1247614355), StringTable.cgza(1247103498)));

        // Start number defaults to 1 and is replaced by the parsed attribute only when that is
        // non-negative: "0" starts at 0, while a parse result of -3 keeps 1.
        int numberingStart = 1;
        string quoteStart = ((INameTree)context.adjh()).agtp(StringTable.cgza(1246911068));
        if (quoteStart != null)
        {
            int parsed = FormatHelper.ParseIntOrMin(quoteStart);
            if (parsed >= 0)
                numberingStart = parsed;
        }
        list.SetStartIndex(numberingStart);

        // Only the outermost list sets the base indent; nested levels reuse it.
        if (this.listStack.Count == 0)
        {
            ResetIndent();
        }

        this.listStack.Push(list);
    }

    /// <summary>
    /// The base indent is 0 when the left-indent flag from adjx() is set or the attribute chosen by
    /// context.adjs() is present; otherwise numberingIndent is used.
    /// </summary>
    private void ResetIndent()
    {
        var isOrderedList = context.adjs();
        bool leftIndent = isOrderedList ? context.adjx().zjn() : context.adjx().zjm();

        var wellKnownAttributeName = isOrderedList ? StringTable.cgza(1247615968) : StringTable.cgza(1247618061);
        var isListAttribute = context.adjg()[wellKnownAttributeName] != null;

        this.indent = leftIndent || isListAttribute ? 0 : this.numberingIndent;
    }

    /// <summary>
    /// Sets up numbering and label geometry for a new item in the current list and stores the
    /// resulting label builder in listIndent for ApplyIndents.
    /// </summary>
    private void StartItem(SourceDocument listItem)
    {
        ListNumberingState2 item = djxw();

        // A style found from the element's number format attribute takes precedence over the
        // level's stored numbering state.
        ListStyle2 numberingState = GetListStyle();
        if (numberingState == null)
        {
            numberingState = item.GetNumberingState();
        }

        string markupListSymbol = context.adjg().byxw(StringTable.cgza(1247614429));
        bool isOrderedList = context.adjg().byxt(StringTable.cgza(1247614355), StringTable.cgza(1247103498));

        int currentListStyle = FormatHelper.ParseIntOrMin(((INameTree)context.adjh()).agtp(StringTable.cgza(1247080929), StringTable.cgza(1246910540)));

        // When the parsed value passes ListLevel.fgnq, numbering restarts from it and the item
        // count is cleared before this item is counted below.
        if (ZenbeMex.Lists.ListLevel.fgnq(currentListStyle))
        {
            item.SetStartIndex(currentListStyle);
            item.SetItemCount(0);
        }

        isImageListStyleAndMarkup = CharClass.camq(context.adjh().Value());
        // Switches to the list label element only to read its font, then switches back to the
        // default element.
        context.adja(ElementId.ListLabel, false);
        string originalListLabelFont = context.adjd();
        context.adja(ElementId.Default, false);

        // An ordered item whose markup symbol and label font both pass dwlf, without an image
        // style, keeps its markup symbol: no numbering, list or level is set and the marker width
        // counts as 0.
        var useMarkupSymbol = isOrderedList && !isImageListStyleAndMarkup &&
                              !StringHelper.dwlf(markupListSymbol) && !StringHelper.dwlf(originalListLabelFont);

        bool forceLeftAligned = false;
        gym numbering = null;
        ZenbeMex.Lists.ListLevel level = null;

        if (!useMarkupSymbol)
        {
            numbering = CreateNumbering(item, numberingState, markupListSymbol, originalListLabelFont,
                isOrderedList,
                isImageListStyleAndMarkup);

            // Registers the numbering against the level's template to get the document list;
            // bpai().dzss() gives the level number used on the builder.
            ListNumberingState list = lastUsedListNumbers.ewfr(item.GetTemplate(), numbering);

            forceLeftAligned = numbering.bpaj();

            var skip = numbering.bpai().dzss();
            builder.ListFormat.List = list.GetList();
            builder.ListFormat.ListLevelNumber = skip;

            level = list.GetLevel(skip).bdps();
            item.SetLevel(level);

            // Bulleted levels put number and text at position 0 so that only the custom indents
            // place the label.
            if (item.IsBulleted())
            {
                level.TextPosition = 0;
                level.NumberPosition = 0;
            }

            if (isImageListStyleAndMarkup)
                ApplyParagraphBreakFont();
        }

        item.SetRestartState(numberingState);
        ListNumberingState2 itemWrapper = item;
        itemWrapper.SetItemCount(itemWrapper.GetItemCount() + 1);

        if (!useMarkupSymbol && alwaysUseCustomIndent)
        {
            // If marker is not on the left side then reset it to the left side to follow our indents.
            item.GetLevel().Alignment = ZenbeMex.Lists.ListLevelAlignment.Left;
        }

        double markerWidth = useMarkupSymbol ? 0 :
            GetMarkerWidth(numbering, markupListSymbol);

        double indentInsteadOfNumbering = context.adjg().byxt(StringTable.cgza(1247678093));

        // A value failing MathUtil.adyr is treated as no extra indent.
        if (MathUtil.adyr(indentInsteadOfNumbering))
            indentInsteadOfNumbering = 0.0;

        // For force-left-aligned labels, 5 is added when the item's first text, after
        // CharClass.caml, starts with a fixed prefix.
        if (!isImageListStyleAndMarkup && forceLeftAligned)
        {
            bool isList = CharClass.caml(GetFirstText(listItem), false)
                .StartsWith(StringTable.cgza(1247032340), System.StringComparison.Ordinal);
            if (isList)
                indentInsteadOfNumbering += 5;
        }

        string spaceAfterMarker = context.adjg().byxv(StringTable.cgza(1247615198));

        // An empty attribute counts as a space after the marker.
        bool isSpaceAfterMarker = (spaceAfterMarker == string.Empty) ||
                                  StringHelper.dwlh(spaceAfterMarker, StringTable.cgza(1247610228));

        var customFirstLineIndent = context.adjg().byxu(StringTable.cgza(1247612111));

        bool isHangingDisabled = !forceLeftAligned
            && context.adjg().byxt(StringTable.cgza(1247614406), StringTable.cgza(1247259746));

        // Left alignment is used for image or markup labels, bullets, continued lists without
        // forced alignment, no space after the marker, disabled hanging, or a forced label whose
        // custom first-line indent is non-negative or no wider than the marker.
        bool useLeftAlignment = isImageListStyleAndMarkup || useMarkupSymbol || item.IsBulleted()
            || (item.GetContinuesPrevious() && !forceLeftAligned) || !isSpaceAfterMarker || isHangingDisabled
            || (forceLeftAligned && (customFirstLineIndent.cqmp() >= 0
                || Math.Abs(customFirstLineIndent.cqmp()) <= markerWidth));

        if (!useMarkupSymbol && useLeftAlignment)
        {
            item.GetLevel().Alignment = ZenbeMex.Lists.ListLevelAlignment.Left;
            // Continued lists and items without a space after the marker lose their trailing
            // character unless alignment is forced or the style is an image.
            if ((!forceLeftAligned) && (!isImageListStyleAndMarkup))
            {
                if ((item.GetContinuesPrevious()) || (!isSpaceAfterMarker))
                    item.GetLevel().TrailingCharacter = ZenbeMex.Lists.ListTrailingCharacter.Nothing;
            }
        }

        // Example: markerWidth 12 with no extra indent gives 17, because non-image, non-forced
        // labels add 5; otherwise the gap between the level's text and number positions is used,
        // or 0 for markup symbols.
        double hangingIndent = 0;
        if (alwaysUseCustomIndent || useLeftAlignment)
        {
            hangingIndent = markerWidth + indentInsteadOfNumbering;
            if ((!isImageListStyleAndMarkup) && (!forceLeftAligned))
                hangingIndent += 5;
        }
        else if (!useMarkupSymbol)
            hangingIndent = item.GetLevel().TextPosition - item.GetLevel().NumberPosition;

        // Forced left-aligned labels use iqt with an absolute position and a hanging indent of
        // marker width plus extra indent; when both the position and the extra indent are 0, the
        // trailing character is dropped.
        if (forceLeftAligned && (!isImageListStyleAndMarkup))
        {
            var absolutePosition = context.adjz().byxu(StringTable.cgza(1247615957));

            if ((absolutePosition.cqmp() == 0) && (indentInsteadOfNumbering == 0))
                item.GetLevel().TrailingCharacter = ZenbeMex.Lists.ListTrailingCharacter.Nothing;

            hangingIndent = markerWidth + indentInsteadOfNumbering;
            this.listIndent = new iqt(
                builder.CurrentParagraph,
                new Fragment(this.indent, true),
                GetLeftIndent(),
                absolutePosition,
                new Fragment(hangingIndent, true),
                useLeftAlignment,
                isOrderedList);

        }
        else
        {
            // Other labels use ListLabelBuilder, reading the first-line indent attribute chosen by
            // context.adjs().
            string leftIndentAttribute = context.adjs() ? StringTable.cgza(1247615957) : StringTable.cgza(1247615987);

            Fragment firstLineIndent = context.adjg().byxu(leftIndentAttribute);

            this.listIndent = new ListLabelBuilder(
                builder.CurrentParagraph,
                new Fragment(this.indent, true),
                GetLeftIndent(),
                firstLineIndent,
                new Fragment(hangingIndent, true),
                useLeftAlignment,
                isOrderedList);
        }
    }

    /// <summary>
    /// Chooses the label numbering in this order: image symbol, then numbered image markup or a
    /// label font field, then bullet variants, then a numeric sequence.
    /// </summary>
    private gym CreateNumbering(ListNumberingState2 item, ListStyle2 listStyle, string symbol, string originalListLabelFont, bool isOrderedList,
        bool isImageListStyleAndMarkup)
    {
        double inputNumber = context.adjg().byxx(StringTable.cgza(1247678058));

        // An explicit input number attribute overrides the item's current index unless the number
        // fails MathUtil.adyr.
        int countOfList = (!MathUtil.adyr(inputNumber)) ? (int)inputNumber : item.GetCurrentIndex();
        int listIndex = documentListRepository.GetOrInsertImage(symbol);
        if (listIndex >= 0)
        {
            // Image labels take the padded shape height from GetShapeHeight, converted by
            // UnitConverter4.dosm.
            int height = UnitConverter4.dosm(GetShapeHeight(builder.Document.Lists.fgkp(listIndex)));

            return new FillOperation(new sni(countOfList), listIndex, height);
        }

        if (isImageListStyleAndMarkup)
        {
            string inputFormatSpecifier = context.adjg().byxz(StringTable.cgza(1247678038));
            string inputNumberMarker = context.adjg().byxz(StringTable.cgza(1247678001));
            string inputFormat = context.adjg().byxz(StringTable.cgza(1247677980));

            gym numbered = hdl.CreateNumbered(inputFormatSpecifier, inputNumberMarker, inputFormat, countOfList);
            // A null result from CreateNumbered or ReadField falls through to the style-based
            // choices below.
            if (numbered != null)
                return numbered;
        }
        else if (StringHelper.dwlf(originalListLabelFont))
        {
            gym field = hdl.ReadField(context, originalListLabelFont, countOfList);
            if (field != null)
                return field;
        }

        if (listStyle.IsBullet())
        {
            string inputFormatSpecifier = context.adjg().byxz(StringTable.cgza(1247677951));
            string inputFormatMarker = context.adjg().byxz(StringTable.cgza(1247739269));

            // A single-symbol specifier whose marker passes dwlf gives a text label; a
            // single-symbol format on an ordered item with adjs() false gives a character label
            // counted from the current index rather than countOfList; otherwise the style's bullet
            // font and character are used.
            if (IsSingleSymbol(inputFormatSpecifier) && StringHelper.dwlf(inputFormatMarker))
                return new kjk(new sni(countOfList), gjf.Text, this.builder, this.context,
                    inputFormatSpecifier, listStyle.GetNumberStyle(), inputFormatMarker);

            string inputFormat = context.adjz().byxz(StringTable.cgza(1247103946));

            if (!context.adjs() && isOrderedList && IsSingleSymbol(inputFormat))
                return new kjk(new sni(item.GetCurrentIndex()), gjf.Character, this.builder, this.context,
                    inputFormat, listStyle.GetNumberStyle(), string.Empty);

            return new kjk(new sni(countOfList), gjf.Bullet, this.builder, this.context,
                listStyle.GetBulletFont(), listStyle.GetNumberStyle(), listStyle.GetBulletCharacter());
        }

        // Non-bullet styles get a sequence that starts from countOfList and also receives the
        // item's end index plus 1.
        return hdl.CreateSequence(countOfList, item.GetEndIndex() + 1, listStyle.GetNumberStyle());
    }

    /// <summary>
    /// Steps down through leading first children whose value matches a fixed name, counting each
    /// one, sets the paragraph break font at that depth, calls adjc() once per level stepped, then
    /// calls adjc() once more and re-adds the markup that was current before that call.
    /// </summary>
    private void ApplyParagraphBreakFont()
    {
        int paragraphLevel = 0;
        INameTree getMarkup = context.adjh();
        while (getMarkup.First() != null && getMarkup.First().Value() == StringTable.cgza(1247103157))
        {
            getMarkup = getMarkup.First();
            context.adja((IEditableNameTree)getMarkup, false);
            paragraphLevel++;
        }

        // Use the current paragraph's break font for its list symbols.
        context.adja(
            builder.CurrentParagraph.ParagraphBreakFont, builder.CurrentParagraph.fhls());

        for (int innerLevels = 0; innerLevels < paragraphLevel; ++innerLevels)
            context.adjc();

        IEditableNameTree currentMarkup = context.adjh();

        context.adjc();
        context.adja(currentMarkup, false);
    }

    /// <summary>
    /// Depth-first search for the first text node that CharClass.camm accepts; an empty result from
    /// a child lets the search move on to the next sibling, and an empty string is returned when
    /// nothing matches.
    /// </summary>
    private static string GetFirstText(SourceDocument node)
    {
        foreach (LayoutNode6 child in node.axjy())
        {
            EscapedTextNode textNode = child as EscapedTextNode;
            if (textNode != null && CharClass.camm(textNode.GetText(), true))
                return textNode.GetText();

            SourceDocument childNode = child as SourceDocument;
            if (childNode != null)
            {
                string text = GetFirstText(childNode);
                if (text != string.Empty)
                    return text;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// An image symbol is scaled to its padded height: a 30-wide, 20-high image has GetShapeHeight
    /// 22, so the width is 30 * 22 / 20 = 33. Other labels are measured as the numbering's bpak()
    /// text in the paragraph's list label font.
    /// </summary>
    private double GetMarkerWidth(gym numbering, string markupListSymbol)
    {
        int listItemsCount = this.documentListRepository.GetOrInsertImage(markupListSymbol);

        if (listItemsCount >= 0)
        {
            Shape shape = builder.Document.Lists.fgkp(listItemsCount);
            double height = shape.ImageData.ImageSize.HeightPoints;
            double heightFactor = GetShapeHeight(shape);

            return shape.ImageData.ImageSize.WidthPoints * heightFactor / height;
        }

        ZenbeMex.Font listSymbolMarkupFont = builder.CurrentParagraph.ListLabel.Font;
        return builder.Document.fcrx().aksl(listSymbolMarkupFont.Name,
            (float)listSymbolMarkupFont.Size, listSymbolMarkupFont.ffws()).ejkn(numbering.bpak());
    }

    /// <summary>
    /// True only for a single character that passes StringHelper.dwlf and is rejected by
    /// ListLevel.fgnj.
    /// </summary>
    private static bool IsSingleSymbol(string markupListSymbol)
    {
        return StringHelper.dwlf(markupListSymbol)
               && (markupListSymbol.Length == 1)
               && (!ZenbeMex.Lists.ListLevel.fgnj(markupListSymbol[0]));
    }

    /// <summary>
    /// Adds 2 to the image height; the image label height in CreateNumbering and the width scaling
    /// in GetMarkerWidth both use this padded value.
    /// </summary>
    internal static double GetShapeHeight(ZenbeMex.Drawing.Shape shape)
    {
        return shape.ImageData.ImageSize.HeightPoints + 2;
    }

    /// <summary>
    /// May return null; StartItem and GetTemplate then fall back to other styles.
    /// </summary>
    private ListStyle2 GetListStyle()
    {
        return ListStyle2.FindByNumberFormat(context.adjg().byxv(StringTable.cgza(1247614355)));
    }

    /// <summary>
    /// The number format style wins; otherwise the style for the name and nesting slot supplies the
    /// template.
    /// </summary>
    private ZenbeMex.Lists.ListTemplate GetTemplate(string listStyleName, int slotNumber)
    {
        ListStyle2 listStyle = GetListStyle();

        if (listStyle == null)
            listStyle = ListStyle2.GetByNameAndIndex(listStyleName, slotNumber);

        return listStyle.GetTemplate();
    }
}
