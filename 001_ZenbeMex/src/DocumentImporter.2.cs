/*
 * Builds the content of an existing document from a parsed source model. Import reads the source
 * from the model, creates the format, list, table and shape readers over the same document and
 * source, and clears the document. It then sets document defaults, builds the style array from the
 * source style table, and appends every source section in order. Each source section becomes one
 * or more document sections, and each block becomes paragraphs, runs, shapes and tables. Styles
 * are built before any section is imported, because ImportBlock looks styles up by index in the
 * style array. The table and shape readers receive this importer, and ImportBlocks is internal.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenbeMex;
using ZenbeMex.Settings;

/// <summary>
/// Builds a document from a parsed source model.
/// </summary>
internal sealed class DocumentImporter
{
    private readonly ZenbeMex.Document document;
    private fij source;
    private agw formatReader;
    private hge listReader;
    private wfj tableReader;
    private ovl shapeReader;
    /// <summary>
    /// List index passed to the list reader. Import sets it from the first section so style list
    /// formats can use it, and AppendSection replaces it for each section.
    /// </summary>
    private int currentListIndex;
    /// <summary>
    /// Character styles keyed by their source character-property id (azkk). AddRun assigns a run
    /// the style whose id matches the run's font id.
    /// </summary>
    private readonly Dictionary<int, ZenbeMex.Style> characterStyles = new Dictionary<int, ZenbeMex.Style>();
    /// <summary>
    /// Holds one slot per source style, at the same index. A slot stays null for a style whose azkh
    /// is neither 0 nor 1.
    /// </summary>
    private ZenbeMex.Style[] styles = new ZenbeMex.Style[0];
    /// <summary>
    /// Page setup of the section being imported. AddShape passes it to the shape reader for text
    /// box shapes.
    /// </summary>
    private puy currentPageSetup = puy.dmjy();

    internal DocumentImporter(ZenbeMex.Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// Imports all elements of the source model.
    /// </summary>
    /// <param name="model">Source model to be imported.</param>
    internal void Import(xav model)
    {
        // The source is read first because every reader below is built over it.
        this.source = model.eyaz();

        this.formatReader = new agw(this.source);
        this.listReader = new hge(this.document, this.source, this.formatReader);
        this.tableReader = new wfj(this.document, this.source, this);
        this.shapeReader = new ovl(this.document, model, this);

        // Removes any existing content, so the imported sections are the only children.
        this.document.RemoveAllChildren();

        SetDocumentDefaultConfiguration();
        // With no sections the list index is 0. Otherwise the first section's agnr is used while
        // DumpStyles applies list formats.
        this.currentListIndex = model.eyba().Count > 0 ? model.eyba()[0].agnr : 0;

        DumpStyles();
        foreach (axt aSection in model.eyba())
        {
            AppendSection(aSection);
        }
        this.document.EnsureMinimum();
    }

    private void SetDocumentDefaultConfiguration()
    {
        CompatibilityOptions options = this.document.CompatibilityOptions;
        options.UseFELayout = true;
        options.BalanceSingleByteDoubleByteWidth = true;
        options.SpaceForUL = true;
        options.DoNotLeaveBackslashAlone = true;
        options.UlTrailSpace = true;
        options.DoNotExpandShiftReturn = true;
        options.AdjustLineHeightInTable = true;

        this.document.Styles.DefaultFont.Size = 10;
        this.document.Styles.DefaultFont.LocaleIdFarEast = 0x0412;

        this.document.Styles.DefaultParagraphFormat.SpaceAfter = 0;
        this.document.Styles.DefaultParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
        this.document.Styles.DefaultParagraphFormat.LineSpacing = 12;
    }

    private void DumpStyles()
    {
        List<elx> styleInfos = this.source.bitq();

        // Sized to the source list so that index i of a source style maps to styles[i].
        this.styles = new ZenbeMex.Style[styleInfos.Count];

        for (int i = 0; i < styleInfos.Count; i++)
        {
            elx style = styleInfos[i];

            // An azkh of 0 marks a paragraph style and 1 a character style. Any other value is
            // skipped and its slot stays null.
            bool isParagraphStyle = (style.azkh == 0);
            if (isParagraphStyle || (style.azkh == 1))
            {
                ZenbeMex.Style newStyle = this.document.Styles.Add(isParagraphStyle ? StyleType.Paragraph : StyleType.Character, GetUniqueStyleName(style, i));

                this.styles[i] = newStyle;

                // Only paragraph styles read paragraph properties (id azkj), which also supply
                // their list format. Both kinds read character properties through azkk.
                mhd pap = isParagraphStyle ? this.source.bitl(style.azkj) : null;
                if (pap != null)
                {
                    agw.acln(newStyle.ParagraphFormat, pap, true);
                    this.listReader.bqvm(newStyle.ListFormat, pap, this.currentListIndex, true);
                }

                BitFieldState chp = this.source.bitk(style.azkk);
                if (chp != null)
                {
                    this.formatReader.acln(newStyle.Font, chp, true, true);
                }

                // Only the first character style for a given azkk is kept. Later styles with the
                // same id are created but not registered.
                if (!isParagraphStyle && !this.characterStyles.ContainsKey(style.azkk))
                {
                    characterStyles[style.azkk] = newStyle;
                }
            }
        }
    }

    private string GetUniqueStyleName(elx style, int index)
    {
        // Uses the trimmed azkf, else the trimmed azkg, else "Style" plus the index. For example,
        // index 3 with both names empty gives "Style3". If a style named "Heading" already exists,
        // source index 5 gives "Heading_5".
        string styleName = TextUtilities.HasContent(style.azkf) ? style.azkf.Trim()
            : (TextUtilities.HasContent(style.azkg) ? style.azkg.Trim()
            : ("Style" + index.ToString(CultureInfo.InvariantCulture)));
        if (this.document.Styles[styleName] != null)
        {
            styleName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", styleName, index);
        }

        return styleName;
    }

    private elx GetBaseStyleInfo(int id, out ZenbeMex.Style result)
    {
        // An id outside the style array gives no style.
        result = (id >= 0 && id < this.styles.Length) ? this.styles[id] : null;
        elx resultStyle = this.source.bitm(id);

        // A style is returned only when its slot exists and the source style at that id is a
        // paragraph style (azkh 0). Otherwise both results are null, so a character style never
        // becomes a block's paragraph style.
        if (result == null
            || resultStyle == null
            || resultStyle.azkh != 0)
        {
            result = null;

            return null;
        }

        return resultStyle;
    }

    /// <summary>
    /// Creates document sections from a source section.
    /// </summary>
    private void AppendSection(axt sourceSection)
    {
        // Both values are set before any content is imported, because CreateParagraph and AddShape
        // read them.
        this.currentListIndex = sourceSection.agnr;
        this.currentPageSetup = sourceSection.agnq;

        // The first section takes the first block's column set. Null, including when there are no
        // blocks, gives a single column.
        irx columns = sourceSection.agns.Count > 0 ? sourceSection.agns[0].ccti : null;
        ZenbeMex.Section section = AppendDocumentSection(sourceSection.agnq, columns, false);

        AddHeadersAndFooters(section, sourceSection);

        for (int i = 0; i < sourceSection.agns.Count; i++)
        {
            itj block = sourceSection.agns[i];

            // A change of columns starts a new continuous section.
            if (i > 0 && block.ccti != null && !CompareTwoColumns(columns, block.ccti))
            {
                // Before a new section is opened, an empty paragraph is appended to the body of
                // the section being closed.
                section.Body.AppendChild(new ZenbeMex.Paragraph(document));

                columns = block.ccti;
                // The new section reuses the same source page setup and starts continuously.
                section = AppendDocumentSection(sourceSection.agnq, columns, true);
            }

            // Parse the section content
            ImportBlock(section.Body, block);
        }

        section.EnsureMinimum();
    }

    /// <summary>
    /// Add document section.
    /// </summary>
    private ZenbeMex.Section AppendDocumentSection(puy pageInfo, irx columnSet, bool isContinuous)
    {
        // Creates a new section.
        ZenbeMex.Section section = new ZenbeMex.Section(this.document);
        // The section is attached to the document before its body and page setup are filled.
        this.document.AppendChild(section);

        // Creates a body.
        section.AppendChild(new ZenbeMex.Body(this.document));

        PageSetup pageSetup = section.PageSetup;

        pageSetup.SectionStart = isContinuous ? SectionStart.Continuous : SectionStart.NewPage;

        // Parse the page setup properties.
        SetPageSetupProperties(pageSetup, pageInfo);
        // Parse the column properties.
        SetColumnProperties(pageSetup, pageInfo, columnSet);
        return section;
    }

    /// <summary>
    /// Sets the page setup properties of the document.
    /// </summary>
    /// <param name="pageSetup">Destination section page setup.</param>
    /// <param name="pageInfo">Source page setup parameters.</param>
    private static void SetPageSetupProperties(PageSetup pageSetup, puy pageInfo)
    {
        // When dmjx is set the page is landscape and the two sizes are swapped. For example,
        // dmjo=100 and dmjp=200 give a width of 200 and a height of 100.
        int pageWidth = pageInfo.dmjx ? pageInfo.dmjp : pageInfo.dmjo;
        int pageHeight = pageInfo.dmjx ? pageInfo.dmjo : pageInfo.dmjp;

        pageSetup.Orientation = pageInfo.dmjx ? Orientation.Landscape : Orientation.Portrait;
        pageSetup.PageWidth = agw.aclp(pageWidth);
        pageSetup.PageHeight = agw.aclp(pageHeight);

        // The top and bottom margins add the header and footer distance (dmjs, dmjt) to dmju and
        // dmjv. The distances alone become HeaderDistance and FooterDistance.
        pageSetup.TopMargin = agw.aclp(pageInfo.dmjs + pageInfo.dmju);
        pageSetup.BottomMargin = agw.aclp(pageInfo.dmjt + pageInfo.dmjv);
        pageSetup.LeftMargin = agw.aclp(pageInfo.dmjq);
        pageSetup.RightMargin = agw.aclp(pageInfo.dmjr);
        pageSetup.HeaderDistance = agw.aclp(pageInfo.dmjs);
        pageSetup.FooterDistance = agw.aclp(pageInfo.dmjt);
        pageSetup.Gutter = agw.aclp(pageInfo.dmjw);
    }

    /// <summary>
    /// Sets the column format properties of the document.
    /// </summary>
    /// <param name="pageSetup">Destination section page setup.</param>
    /// <param name="pageInfo">Source page setup parameters.</param>
    /// <param name="columns">Source column format.</param>
    private static void SetColumnProperties(PageSetup pageSetup, puy pageInfo, irx columns)
    {
        TextColumnCollection columnCollection = pageSetup.TextColumns;
        // A null column set or a count of 1 or less gives one column, with no spacing or line
        // settings.
        if ((columns == null) || (columns.cclw <= 1))
        {
            columnCollection.SetCount(1);
            return;
        }

        columnCollection.SetCount(columns.cclw);
        columnCollection.LineBetween = columns.ccmb != 0;

        // Columns are evenly spaced when cclx is set or when the width list does not have one
        // entry per column. The shared spacing comes from ccly.
        if (columns.cclx || (columns.cclz.Count != columns.cclw))
        {
            columnCollection.EvenlySpaced = true;
            columnCollection.Spacing = agw.aclp(columns.ccly);
            return;
        }

        columnCollection.EvenlySpaced = false;

        // The available width is the orientation-adjusted page width minus the left and right
        // margins.
        double pageWidth = agw.aclp((pageInfo.dmjx ? pageInfo.dmjp : pageInfo.dmjo) - pageInfo.dmjq - pageInfo.dmjr);

        double sum = 0;
        for (int i = 0; i < columns.cclw; i++)
        {
            // Adds each column width plus the spacing after every column except the last, so ccma
            // needs at least cclw - 1 entries.
            sum += (columns.cclz[i]) + (i < columns.cclw - 1 ? (columns.ccma[i]) : 0);
        }

        // Scales the source sizes to fill the available width. For example, widths 40 and 50 with
        // a gap of 10 give a sum of 100. An available width of 200 then gives ratio 2, widths 80
        // and 100, and 20 after the first column. A zero sum gives ratio 0.
        double ratio = sum > 0 ? pageWidth / sum : 0;

        for (int i = 0; i < columns.cclw; i++)
        {
            columnCollection[i].Width = (columns.cclz[i]) * ratio;
            columnCollection[i].SpaceAfter = i < columns.cclw - 1 ? (columns.ccma[i]) * ratio : 0;
        }
    }

    /// <summary>
    /// Compares two column sets.
    /// </summary>
    private static bool CompareTwoColumns(irx column1, irx column2)
    {
        // A null set counts as one column. Two single-column sets compare equal whatever their
        // other fields hold.
        int n1 = column1 != null ? column1.cclw : 1;
        int n2 = column2 != null ? column2.cclw : 1;

        if (n1 != n2)
            return false;

        if (n1 == 1)
            return true;

        // Reaching here means n1 is greater than 1, so both sets are non-null. The widths and
        // spacings are then compared pairwise, which needs ccma to be at least as long as cclz.
        if (column1.cclx != column2.cclx
            || column1.ccly != column2.ccly
            || column1.ccmb != column2.ccmb
            || column1.cclz.Count != column2.cclz.Count)
        {
            return false;
        }
        for (int i = 0; i < column1.cclz.Count; i++)
        {
            if (column1.cclz[i] != column2.cclz[i] || column1.ccma[i] != column2.ccma[i])
                return false;
        }

        return true;
    }

    private void AddHeadersAndFooters(ZenbeMex.Section section, axt sourceSection)
    {
        foreach (oec header in sourceSection.agnt)
        {
            // A dbvs of 1 marks an even-page header or footer. A true dbvr selects a header,
            // otherwise a footer.
            bool isEvenPageHeaderOrFooter = header.dbvs == 1;
            HeaderFooterType headerOrFooterType =
                header.dbvr
                ? (isEvenPageHeaderOrFooter ? ZenbeMex.HeaderFooterType.HeaderEven : HeaderFooterType.HeaderPrimary)
                : (isEvenPageHeaderOrFooter ? ZenbeMex.HeaderFooterType.FooterEven : HeaderFooterType.FooterPrimary);

            if (isEvenPageHeaderOrFooter)
            {
                // Enabling separate odd and even pages is needed for the even variants to take
                // effect.
                section.PageSetup.OddAndEvenPagesHeaderFooter = true;
            }

            // Replace an existing header or footer of the same type.
            HeaderFooter oldHeaderOrFooter = section.HeadersFooters[headerOrFooterType];
            // Removing the old one means a later entry of the same type replaces an earlier one.
            if (oldHeaderOrFooter != null)
            {
                oldHeaderOrFooter.Remove();
            }

            // Create a Header or Footer
            HeaderFooter headerOrFooter = new HeaderFooter(this.document, headerOrFooterType);
            section.HeadersFooters.Add(headerOrFooter);

            // Parse the Header OR Footer content
            foreach (itj element in header.dbvt)
            {
                ImportBlock(headerOrFooter, element);
            }
            if (!headerOrFooter.HasChildNodes)
            {
                // Add new paragraph, as the header or footer can't be empty.
                headerOrFooter.AppendChild(new ZenbeMex.Paragraph(this.document));
            }
        }
    }

    /// <summary>
    /// Imports a list of blocks.
    /// </summary>
    internal void ImportBlocks(CompositeNode parent, List<itj> elements)
    {
        // Imports each block in order under the same parent. The table and shape readers are
        // handed this importer.
        foreach (itj element in elements)
        {
            ImportBlock(parent, element);
        }
    }

    private void ImportBlock(CompositeNode parent, itj element)
    {
        ZenbeMex.Style style;
        // Both values are null unless the block's cctg is a paragraph style.
        elx resultStyle = GetBaseStyleInfo(element.cctg, out style);
        // First pass: non-table chunks with an anchor whose alxd is 2 have their anchored blocks
        // imported before this block's own paragraphs.
        foreach (RecordBase4 chunk in element.cctj)
        {
            if (!(chunk is pbo) && chunk.ewly != null && chunk.ewly.alxd == 2)
            {
                ImportBlocks(parent, chunk.ewly.alxe);
            }
        }
        pbo tableChunk;
        {
            List<itj> textBoxElements = new List<itj>();
            ZenbeMex.Paragraph currentParagraph = null;

            // Tracks whether the block's first paragraph exists yet. Only that paragraph gets the
            // list format.
            bool elementWasParsed = false;

            foreach (RecordBase4 chunk in element.cctj)
            {
                tableChunk = chunk as pbo;

                if (tableChunk != null)
                {
                    // A table before any paragraph still needs the block's paragraph.
                    if (currentParagraph == null && !elementWasParsed)
                    {
                        // A table that comes before any text still gets one paragraph carrying the
                        // block's formatting and list format, placed before it.
                        parent.AppendChild(CreateParagraph(element, resultStyle, style, true));
                        elementWasParsed = true;
                    }

                    // Text after a table starts a new paragraph instead of continuing the one
                    // before the table.
                    currentParagraph = null;

                    AddTable(parent, tableChunk, element);
                }
                else
                {
                    //Create a new paragraph if it is required.
                    if (currentParagraph == null)
                    {
                        currentParagraph = CreateParagraph(element, resultStyle, style, !elementWasParsed);
                        parent.AppendChild(currentParagraph);
                        elementWasParsed = true;
                    }

                    AddChunk(currentParagraph, resultStyle, chunk, textBoxElements);
                }
            }

            //If no element was parsed then create an empty paragraph.
            if (!elementWasParsed)
            {
                // A block with no chunks still produces one paragraph with its list format.
                parent.AppendChild(CreateParagraph(element, resultStyle, style, true));
            }

            //Text box content collected from shapes goes after the block.
            ImportBlocks(parent, textBoxElements);
        }
    }

    private ZenbeMex.Paragraph CreateParagraph(itj element, elx resultStyle, ZenbeMex.Style style, bool addListFormat)
    {
        //Create a new paragraph.
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(this.document);

        // The style is set first, so the direct properties below are applied over it.
        if (style != null)
        {
            paragraph.ParagraphFormat.Style = style;
        }

        //Set paragraph properties.
        mhd pap = this.source.bitl(element.cctf);
        // Paragraph properties are skipped when they are the style's own (azkj equals cctf). The
        // last argument tells the reader whether a base style exists.
        if (pap != null && (resultStyle == null || resultStyle.azkj != element.cctf))
        {
            agw.acln(paragraph.ParagraphFormat, pap, resultStyle != null);

            if (addListFormat)
            {
                this.listReader.bqvm(paragraph.ListFormat, pap, this.currentListIndex, resultStyle != null);
            }
        }

        //Set character properties of a paragraph break, if any.
        if (element.ccth >= 0 && (resultStyle == null || resultStyle.azkk != element.ccth))
        {
            BitFieldState chp = this.source.bitk(element.ccth);
            if (chp != null)
            {
                this.formatReader.acln(paragraph.ParagraphBreakFont, chp, resultStyle != null, false);
            }
        }

        return paragraph;
    }

    private void AddTable(CompositeNode parent, pbo tableChunk, itj element)
    {
        btv anchor = tableChunk.ewly;
        // Anchored blocks go before the table unless the anchor's alxd is 3, in which case they
        // follow it.
        if (anchor != null && anchor.alxd != 3)
        {
            //Appends floating tables.
            ImportBlocks(parent, anchor.alxe);
        }

        mhd pap = this.source.bitl(element.cctf);
        // Justify is used when the block has no paragraph properties.
        ZenbeMex.ParagraphAlignment paragraphAlignment =
            pap != null ? agw.aclo(pap.cubq()) : ParagraphAlignment.Justify;

        // The table reader may return null. The trailing paragraph below is still appended in that
        // case.
        ZenbeMex.Tables.Table table = this.tableReader.esuz(tableChunk.dhkm, paragraphAlignment);
        if (table != null)
        {
            parent.AppendChild(table);
        }

        if (anchor != null && anchor.alxd == 3)
        {
            //Appends floating tables.
            ImportBlocks(parent, anchor.alxe);
        }

        // Every table is followed by its own paragraph, so following content never joins the
        // table.
        ZenbeMex.Paragraph paragraphFooter = new ZenbeMex.Paragraph(this.document);

        //Set the size of the paragraph mark to 1 point.
        paragraphFooter.ParagraphBreakFont.Size = 1d;

        parent.AppendChild(paragraphFooter);
    }

    private void AddChunk(ZenbeMex.Paragraph paragraph, elx style, RecordBase4 chunk, List<itj> textBoxElements)
    {
        // Shape chunks are handled first. Their anchored blocks are queued for after the block,
        // except alxd 2, which ImportBlock's first pass already imported.
        hxc shapeElement = chunk as hxc;
        if (shapeElement != null)
        {
            AddShape(paragraph, shapeElement, textBoxElements);
            if (shapeElement.ewly != null && shapeElement.ewly.alxd != 2)
            {
                textBoxElements.AddRange(shapeElement.ewly.alxe);
            }
            return;
        }

        lpx specialElement = chunk as lpx;
        if (specialElement != null)
        {
            // The chunk types are tried in order. lpx uses cqlr as the font id, afn uses acdp with
            // acdn in invariant culture, and ojr uses -1. Any other chunk type adds nothing.
            AddRun(paragraph, style, specialElement.cqlr, specialElement.cqls.ToString());
            return;
        }

        afn chunkElement = chunk as afn;
        if (chunkElement != null)
        {
            AddRun(paragraph, style, chunkElement.acdp, chunkElement.acdn.ToString(CultureInfo.InvariantCulture));
            return;
        }

        ojr currElement = chunk as ojr;
        if (currElement != null)
        {
            AddRun(paragraph, style, -1, currElement.ddau);
        }
    }

    private void AddShape(ZenbeMex.Paragraph paragraph, hxc rawEscher, List<itj> textBoxElements)
    {
        // Tries the plain shape reader first, then the text box overload with the current page
        // setup. When neither returns a shape, bvyq is still queued so its content is imported
        // after the block.
        ZenbeMex.Drawing.Shape drawObject = this.shapeReader.dgeb(rawEscher);
        if (drawObject != null)
        {
            paragraph.AppendChild(drawObject);

            textBoxElements.AddRange(rawEscher.bvyq);
            return;
        }

        ZenbeMex.Drawing.Shape textBoxShape = this.shapeReader.dgeb(rawEscher, this.currentPageSetup);
        if (textBoxShape != null)
        {
            paragraph.AppendChild(textBoxShape);
            return;
        }

        textBoxElements.AddRange(rawEscher.bvyq);
    }

    private void AddRun(ZenbeMex.Paragraph paragraph, elx style, int fontId, string text)
    {
        // Text for which TextUtilities.HasContent is false adds no run.
        if (!TextUtilities.HasContent(text))
        {
            return;
        }

        ZenbeMex.Run textChunk = new ZenbeMex.Run(this.document, text);
        paragraph.AppendChild(textChunk);

        // If this chunk uses the style chp, then there is no need to set additional font properties
        if (style != null && style.azkk == fontId)
            return;

        BitFieldState chp = this.source.bitk(fontId);
        // Without character properties the run keeps only the paragraph's formatting.
        if (chp == null)
            return;

        ZenbeMex.Style charStyle;
        // The matching character style is set before the direct properties, so those properties
        // are applied over it.
        if (characterStyles.TryGetValue(fontId, out charStyle))
            textChunk.Font.Style = charStyle;
        this.formatReader.acln(textChunk.Font, chp, style != null, false);
    }
}
