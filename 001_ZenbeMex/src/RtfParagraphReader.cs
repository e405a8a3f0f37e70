/*
 * Imports one paragraph element and its children from a token reader into document nodes: text
 * runs, fields, bookmarks, shapes, footnotes and comments, with list and section formatting
 * applied afterwards. ImportParagraphContent gets the paragraph, inserts any pending field and
 * reads the element's attributes on the outer reader. It then installs a new TokenReader3 over the
 * element's inner XML as the context's current reader, lets ImportParagraphBody pass each child to
 * ImportElement, and restores the outer reader. The reading helpers all take their reader from
 * context.czja(), so whichever reader is installed at that moment decides what they see. Inline,
 * footnote and comment content re-enter ImportParagraphBody or ImportParagraphContent recursively
 * with a new parent.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal static partial class RtfParagraphReader
{
    /// <summary>
    /// Parses currently read pad group and updates top node of node stack
    /// </summary>
    internal static void ImportListParagraphs(ImportContext context, string elementName, string styleName, CompositeNode parent, ListInfo listInfo, bool applyList)
    {
        // Content is imported before any list formatting, so the node that parent.fcvc() returns
        // below, cast to Paragraph, must already be a paragraph by then. List formatting runs only
        // when a ListInfo is given and context.czkb() is true.
        ImportParagraphContent(context, elementName, parent);

        if (listInfo != null && context.czkb())
        {
            // Numbering is turned off when the style name equals this one table string, even if
            // applyList is true; otherwise applyList passes through unchanged.
            bool applyNumbering = applyList && styleName != StringTable.cgza(1247345125);
            ApplyListFormatting(context, (Paragraph) parent.fcvc(), listInfo, applyNumbering);
        }
    }

    /// <summary>
    /// With applyList true, the paragraph is bound to a list id and level, and that list may be a
    /// fresh copy made for it. With applyList false, only the level format's cghu() value is copied
    /// into the paragraph through cghn, and key 1170 is passed to bedi.
    /// </summary>
    private static void ApplyListFormatting(ImportContext context, Paragraph paragraph, ListInfo listInfo, bool applyList)
    {
        ParagraphFormat2 format = paragraph.fhlu();
        // context.czjg() yields -1 when no level is known. In that case levelFormat stays null and
        // the level-value additions further down are skipped.
        int level = context.czjg();
        ParagraphFormat2 levelFormat = level != -1
                      ? listInfo.dvth().ListLevels.fgof(level).fgnv()
                      : null;

        if (applyList)
        {
            List list = listInfo.dvth();

            // This is the same table string that ReadListInstruction uses to look up a ListInfo in
            // the context. When it matches, the level is later taken from context.czjh() instead.
            bool isOverride = listInfo.dvuv() == StringTable.cgza(1246831925);

            // A separate multi-level list is created only when all four checks pass: not an
            // override, context.czjp() false, listInfo.dvtk() true, and a level that is not
            // bulleted. Bulleted levels keep sharing the original list.
            if (!isOverride && !context.czjp() && listInfo.dvtk() && list.ListLevels[level].NumberStyle != NumberStyle.Bullet)
            {
                // If list was used previously, or list should be modified to show level number,
                // we want to create a new list that will not be modified by other paragraphs.
                // Keep one style for one RTF list.
                list = context.cziy().Lists.fgkh(ngj.MultiLevel);
                // The new list copies the source list's definition through fgjr(), so its levels
                // match, while the paragraph is given this new list's ListId below.
                list.fgjv(listInfo.dvth().fgjr());

                // The override for the same level carries citj = 1 and citk = true and is added to
                // the new list's fgjs() collection.
                ListLevelOverride levelOverride = new ListLevelOverride(context.cziy(), level)
                {
                    citj = 1,
                    citk = true
                };

                list.fgjs().atic(levelOverride);
            }

            // levelFormat was already resolved from the czjg() level, so for an override the level
            // written below and the level used for indentation values can differ.
            if (isOverride)
                level = context.czjh();

            format.cghl(list.ListId);
            format.cghj(level);

            // dvth(true) is called only after the list id and level have been written to the
            // paragraph format.
            listInfo.dvth(true);

            // Key 830 is passed to bedi on the paragraph's fhlv() object; ImportParagraphBody
            // passes the same key to its run format.
            paragraph.fhlv().bedi(830);

            // Keys 1160 and 1170 get the level's amounts added only when a level format exists and
            // listInfo.dvtj() holds 0 at this level index.
            if (levelFormat != null && listInfo.dvtj()[level] == 0)
            {
                AddLevelValue(paragraph, levelFormat, 1160);
                AddLevelValue(paragraph, levelFormat, 1170);
            }
        }
        else if (levelFormat != null)
        {
            format.cghn(levelFormat.cghu());
            format.bedi(1170);
        }
    }

    /// <summary>
    /// Adds the list level's amount for key to the paragraph's current value. The base is the
    /// paragraph's direct value if one is set; otherwise it is the value resolved through fhls() in
    /// the Original revisions view. When neither exists, nothing is written. Example: a direct
    /// value of 200 and a level value of 360 store 560.
    /// </summary>
    private static void AddLevelValue(Paragraph paragraph, ParagraphFormat2 levelFormat, int key)
    {
        ParagraphFormat2 format = paragraph.fhlu();
        int value;

        if (format.bedm(key))
            value = (int) format.eekw(key);
        else
        {
            object styleValue = paragraph.fhls().fiuf(key, RevisionsView.Original);

            if (styleValue != null)
                value = (int) styleValue;
            else
                return;
        }

        // The unboxing cast needs levelFormat.eeky(key) to return a boxed int; any other type
        // throws InvalidCastException.
        value += (int) levelFormat.eeky(key);

        format.eekw(key, (object)value);
    }

    /// <summary>
    /// Special processing for paragraph runs:
    /// - sets style character style object to the last run of the paragraph;
    /// - if necessary, insert EQ-field at the beginning of the paragraph.
    /// </summary>
    internal static void ImportParagraphContent(ImportContext context, string elementName, CompositeNode parent)
    {
        // A queued paragraph from context.czjm() is reused only when the parent is a Body; every
        // other parent gets a new paragraph.
        Paragraph paragraph = GetOrCreateParagraph(context, parent);

        InsertPendingField(context, paragraph);
        // ReadFieldInstruction consumes the element's attributes from the outer reader, so it has
        // to run before that reader is replaced below.
        ReadFieldInstruction(context, paragraph);

        // The section control is found by the style name from context.czje() under a fixed kind
        // string. The indexer arguments mirror the first lookup in FindStyleReference.
        SectionControl sectionControl = (SectionControl) context.czjb()[context.czje(), StringTable.cgza(1247021708), context.cziw(), true];
        RunFormat runFormat = sectionControl == null ? null : sectionControl.bmnk();

        // The outer reader is saved, and the element's inner XML is passed through lqi.cqnj and
        // wrapped as UTF-8 bytes in a new TokenReader3. That reader serves as the context's reader
        // for the body import. Restoring previousReader afterwards lets the caller carry on after
        // this element.
        TokenReader3 previousReader = context.czja();
        // ReadInnerXml on an attribute node returns only that attribute's value, so the XmlReader
        // is first moved back from the attributes read above to the element itself.
        context.czja().aavu().MoveToElement();
        string xml = lqi.cqnj(XmlHelper.ReadInnerXml(context.czja().aavu()));
        TokenReader3 innerReader = new TokenReader3(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
        context.cziu(innerReader);
        ImportParagraphBody(context, paragraph, elementName, runFormat, parent);
        context.cziu(previousReader);

        // Post-processing runs only after the outer reader is back in place: eckn with the section
        // control first, then rotated-cell alignment, then the paragraph mark font size.
        eckn(context, sectionControl, paragraph);
        AlignVerticalCell(paragraph);
        ApplyParagraphMarkFontSize(sectionControl, paragraph);
    }

    /// <summary>
    /// When sectionControl.ejxm() is true, the paragraph format receives, through
    /// PointConverter.dosp, the font size of its only run if there is exactly one run, and
    /// otherwise the paragraph break font size.
    /// </summary>
    private static void ApplyParagraphMarkFontSize(SectionControl sectionControl, Paragraph paragraph)
    {
        if (sectionControl != null && sectionControl.ejxm())
        {
            // Set paragraph properties of paragraph mark.
            paragraph.fhlu().cghe(PointConverter.dosp(paragraph.Runs.Count == 1 ? paragraph.fhmq().Font.Size : paragraph.ParagraphBreakFont.Size));
        }
    }

    private static Paragraph GetOrCreateParagraph(ImportContext context, CompositeNode parent)
    {
        Paragraph paragraph;
        // czjm() is used as a stack: the last entry is taken and removed. It is moved under parent
        // only if it currently has a different parent node.
        if (context.czjm().Count > 0 && parent is Body)
        {
            paragraph = context.czjm()[context.czjm().Count - 1];
            context.czjm().RemoveAt(context.czjm().Count - 1);

            if (paragraph.ParentNode != parent)
                parent.AppendChild(paragraph);
        }
        else
        {
            paragraph = new Paragraph(context.cziy());
            parent.AppendChild(paragraph);
        }

        return paragraph;
    }

    /// <summary>
    /// Wraps the start of the paragraph in the pending field from context.czjn(). Nothing happens
    /// when there is no pending field or when ajgr() is true, and ajgn(true) is called after
    /// insertion.
    /// </summary>
    private static void InsertPendingField(ImportContext context, Paragraph paragraph)
    {
        FieldInfo2 field = context.czjn();

        if (field == null || field.ajgr())
            return;

        Document document = context.cziy();

        paragraph.InsertBefore(new FieldStart(document, new RunFormat(), field.ajgp()), paragraph.FirstChild);
        // After the first insert, FirstChild is the FieldStart, so the Run goes right after it.
        // Each later node is chained after the previous one, giving Start, Run, Separator and,
        // when ajgs() is true, End, all ahead of the old content.
        Node lastNode = paragraph.InsertAfter(new Run(document, field.ajgq(), new RunFormat()), paragraph.FirstChild);
        lastNode = paragraph.InsertAfter(new FieldSeparator(document, new RunFormat(), field.ajgp()), lastNode);

        if (field.ajgs())
            paragraph.InsertAfter(new FieldEnd(document, new RunFormat(), field.ajgp(), true), lastNode);

        field.ajgn(true);
    }

    /// <summary>
    /// Calls czjf(null) before reading anything. Every remaining attribute is handed to
    /// context.czir(reader), and three attribute names also raise a MajorFormattingLoss warning
    /// tagged with the instruction string.
    /// </summary>
    internal static void ReadFieldInstruction(ImportContext context, Paragraph paragraph)
    {
        TokenReader3 reader = context.czja();

        context.czjf(null);

        // Both values are read before the loop advances the reader, so they describe the element
        // itself and not one of its attributes.
        string instruction = string.Format(StringTable.cgza(1247188995), reader.aavi(), reader.aavj());

        while (reader.aavb())
        {
            string token = reader.aavj();

            if (token == StringTable.cgza(1247750866) || token == StringTable.cgza(1247342169) || token == StringTable.cgza(1247139446))
                context.czir(WarningType.MajorFormattingLoss, false, instruction);

            context.czir(context.czja());
        }

        // ReadListInstruction calls reader.aava() before its own attribute loop, because this loop
        // has already walked past the attributes.
        if (instruction == StringTable.cgza(1247342147))
            ReadListInstruction(context, paragraph);
    }

    /// <summary>
    /// Applies only to the first paragraph of its section's body; detached paragraphs and all later
    /// paragraphs return at once. A non-empty ejxq() is parsed by DateFormatter2.dwod into key
    /// 2200, and key 2050 is set true. Headers and footers are cloned from the section found
    /// through FieldFormatter.cntv only if this section has none yet.
    /// </summary>
    private static void ApplyFirstParagraphSectionSettings(ImportContext context, Paragraph paragraph, SectionControl sectionControl)
    {
        Section section = paragraph.ParentSection;

        if (section == null || paragraph != section.Body.FirstParagraph)
            return;

        BorderKeys settings = section.fimt();

        if (TextUtilities.HasContent(sectionControl.ejxq()))
        {
            settings.eekw(2200, DateFormatter2.dwod(sectionControl.ejxq()));
            settings.eekw(2050, true);
        }

        if (section.HeadersFooters.Count == 0)
        {
            foreach (HeaderFooter headerFooter in FieldFormatter.cntv(context.czjc(), sectionControl.egpq()).egmr().HeadersFooters)
                section.HeadersFooters.Add(headerFooter.Clone(true));
        }

        // Example: ejxj() of 5 with a non-Continuous restart mode stores 5 under key 2180,
        // switches the mode to RestartSection, and sets key 1130 false on the paragraph. Zero or a
        // Continuous mode leaves everything as it is.
        if (!(sectionControl.ejxj() > 0) || settings.enij() == LineNumberRestartMode.Continuous)
            return;

        settings.eekw(2180, sectionControl.ejxj());
        settings.eekw(2110, LineNumberRestartMode.RestartSection);
        paragraph.fhlu().eekw(1130, false);
    }

    /// <summary>
    /// Only paragraphs in cells whose text orientation is Upward are changed. For these, paragraph
    /// alignment and the cell's vertical alignment are remapped as pairs. Alignments other than
    /// Left, Right and Center fall through both switches and stay unchanged.
    /// </summary>
    internal static void AlignVerticalCell(Paragraph paragraph)
    {
        if (!paragraph.IsInCell || paragraph.fhln().fizu().GetTextOrientation() != TextOrientation.Upward)
            return;

        CellPropertyBag cellProperties = paragraph.fhln().fizu();
        CellVerticalAlignment verticalAlignment = cellProperties.GetVerticalAlignment();
        ParagraphFormat2 format = paragraph.fhlu();
        ParagraphAlignment alignment = format.cghg();

        // Bottom-aligned cell: Left becomes a top-aligned cell, Right becomes a Left paragraph,
        // and Center becomes a Left paragraph in a centered cell.
        if (verticalAlignment == CellVerticalAlignment.Bottom)
        {
            switch (alignment)
            {
                case ParagraphAlignment.Left:
                    cellProperties.SetVerticalAlignment(CellVerticalAlignment.Top);
                    break;
                case ParagraphAlignment.Right:
                    format.cghf(ParagraphAlignment.Left);
                    break;
                case ParagraphAlignment.Center:
                    format.cghf(ParagraphAlignment.Left);
                    cellProperties.SetVerticalAlignment(CellVerticalAlignment.Center);
                    break;
            }
        }
        else
        {
            // Any other vertical alignment: Left becomes a Right paragraph, Right becomes a
            // bottom-aligned cell, and Center becomes a Right paragraph in a centered cell.
            switch (alignment)
            {
                case ParagraphAlignment.Left:
                    format.cghf(ParagraphAlignment.Right);
                    break;
                case ParagraphAlignment.Right:
                    cellProperties.SetVerticalAlignment(CellVerticalAlignment.Bottom);
                    break;
                case ParagraphAlignment.Center:
                    format.cghf(ParagraphAlignment.Right);
                    cellProperties.SetVerticalAlignment(CellVerticalAlignment.Center);
                    break;
            }
        }
    }

    /// <summary>
    /// For every source tab stop whose fixv() position fiyc does not find in target, a copy from
    /// fixu() is added to target with Clear alignment. Nothing happens when either collection is
    /// null.
    /// </summary>
    private static void ClearMissingTabStops(TabStopCollection source, TabStopCollection target)
    {
        if (source == null || target == null)
            return;

        for (int i = 0; i < source.Count; i++)
        {
            if (target.fiyc(source[i].fixv()) == null)
            {
                TabStop tabStop = source[i].fixu();
                tabStop.Alignment = TabAlignment.Clear;
                target.Add(tabStop);
            }
        }
    }

    /// <summary>
    /// Moves the first N characters of the paragraph's runs into a childless clone that fhfw
    /// places, and marks that clone with DropCapPosition.Normal under key 1440 and WrapType.Square
    /// under key 1340.
    /// </summary>
    private static void SplitDropCap(Paragraph paragraph, SectionControl sectionControl)
    {
        if (!HasDropCap(paragraph, sectionControl))
            return;

        Paragraph dropCapParagraph = (Paragraph)paragraph.Clone(false);
        paragraph.fhfw(dropCapParagraph);

        // ejxe() values of 0 or 1 both give one character. When ejxf() is true, N becomes the
        // length of the first regex match in the paragraph text.
        int remaining = sectionControl.ejxe() > 1 ? sectionControl.ejxe() : 1;

        /* Drop cap letters: number of drop cap characters is stored in whitespace length. Simultaneously, whitespace
         * itself contains same amount of characters, located at the end of cap text. If multiple spaces was present,
         * then markup uses whitespace length itself. Note: drop caps can include as many paragraphs as needed, but there
         * is no simple method to calculate, where to break drop cap text and insert spaces to next paragraphs. For simplicity,
         * everything is put into the first paragraph.
         */
        if (sectionControl.ejxf())
            remaining = Regex.Matches(paragraph.GetText(), StringTable.cgza(1247342142))[0].Length;

        int runIndex = 0;

        // Example with runs "Ab" and "cdef" and remaining 3: "Ab" is cloned into the drop cap and
        // removed, leaving remaining 1. "cdef" slides to index 0 and is split into "c" for the
        // drop cap and "def" kept in place.
        while (runIndex < paragraph.Runs.Count && remaining > 0)
        {
            Run run = paragraph.Runs[runIndex];
            Run dropCapRun = (Run)run.Clone(true);
            string text = run.Text;

            // runIndex advances only after a split. After a whole run is removed, the next run
            // already sits at the same index.
            if (remaining >= text.Length)
            {
                run.Remove();
                remaining -= text.Length;
            }
            else
            {
                dropCapRun.Text = dropCapRun.Text.Substring(0, remaining);
                run.Text = text.Substring(remaining);
                remaining = 0;

                runIndex++;
            }

            dropCapParagraph.Runs.Add(dropCapRun);
        }

        // Last run is always a drop cap character (in RTF, for example, whitespace can be at the end of drop cap).
        dropCapParagraph.fhlu().eekw(1440, DropCapPosition.Normal);
        dropCapParagraph.fhlu().eekw(1340, ZenbeMex.Drawing.WrapType.Square);

        // If every run went to the drop cap, the now empty original paragraph is removed;
        // otherwise key 1450 is cleared on it through bedi.
        if (paragraph.HasChildNodes)
        {
            paragraph.fhlu().bedi(1450);
        }
        else
        {
            paragraph.Remove();
        }
    }

    /// <summary>
    /// Requires bedl(1450) true, at least one run, and a non-null section control.
    /// </summary>
    private static bool HasDropCap(Paragraph paragraph, SectionControl sectionControl)
    {
        return paragraph.fhlu().bedl(1450) && paragraph.Runs.Count != 0 && sectionControl != null;
    }

    /// <summary>
    /// When one attribute has content, it is parsed by DateFormatter2.dwod and stored under key
    /// 1000, and context.czis receives that number minus one. If the context then holds a ListInfo
    /// under the override key, list formatting is applied with applyList true. Three other
    /// attribute names raise a MajorFormattingLoss warning.
    /// </summary>
    private static void ReadListInstruction(ImportContext context, Paragraph paragraph)
    {
        TokenReader3 reader = context.czja();
        reader.aava();

        while (reader.aavb())
        {
            string token = reader.aavj();

            if (reader.aavj() == StringTable.cgza(1247342132) && TextUtilities.HasContent(reader.aavm()))
            {
                int number = DateFormatter2.dwod(reader.aavm());
                paragraph.fhlu().eekw(1000, number);

                // DMAWS-551: text on previous page remains unbroken if the current page is split due to columns
                context.czis(number - 1);

                ListInfo listInfo = context.czjb().eyog(StringTable.cgza(1246831925), null) as ListInfo;
                if (listInfo != null)
                    ApplyListFormatting(context, paragraph, listInfo, true);
            }

            if (token == StringTable.cgza(1247342104) || token == StringTable.cgza(1247342083) || token == StringTable.cgza(1247345023))
                context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247342147));
        }
    }

    /// <summary>
    /// The element name picks the style kind: one name selects the character-level string, and any
    /// other name selects the kind that GetStyleType also returns. Each child up to the end of
    /// elementName goes to ImportElement. Only the inline case returns a format.
    /// </summary>
    internal static RunFormat ImportParagraphBody(ImportContext context, Paragraph paragraph, string elementName, RunFormat format, CompositeNode parent)
    {
        bool isInline = elementName == StringTable.cgza(1247103157);
        string styleType = isInline ? StringTable.cgza(1247207609) : StringTable.cgza(1247021708);

        StyleReference styleReference = FindStyleReference(context, context.czje(), styleType);

        // eckn derives the run format from the incoming format and the style reference. That same
        // object is passed as both the format and the runFormat argument of ImportElement.
        RunFormat runFormat = eckn(format, styleReference);

        runFormat.bedi(830);

        Style style = GetCharacterStyle(context, styleReference, styleType);
        ApplyStyleFlag(styleReference, runFormat);

        context.czix(true);

        RunFormat lastFormat = null;

        // lastFormat is overwritten on every pass, including with null, so it holds only the final
        // child's result.
        while (context.czja().aaux(elementName, TraversalFlag.All))
            lastFormat = ImportElement(context, paragraph, elementName, runFormat, parent, runFormat, style);

        ApplyParagraphBreakFormat(paragraph, elementName, styleReference, lastFormat);

        if (!isInline)
            return null;

        // Example: an inline body whose last child is plain text returns runFormat, because
        // ImportElement returned null for it.
        return lastFormat ?? runFormat;
    }

    private static void ApplyStyleFlag(StyleReference styleReference, RunFormat format)
    {
        if (styleReference != null && styleReference.bmno())
            format.bedi(160);
    }

    /// <summary>
    /// A style is looked up only for the character kind and only when the reference's egpr() name
    /// has content; otherwise null is returned.
    /// </summary>
    private static Style GetCharacterStyle(ImportContext context, StyleReference styleReference, string styleType)
    {
        Style style = null;

        if (styleReference != null && styleType == StringTable.cgza(1247207609) && TextUtilities.HasContent(styleReference.egpr()))
            style = context.cziy().Styles[styleReference.egpr()];

        return style;
    }

    /// <summary>
    /// First tries with context.cziw() and true, then falls back to false and false. Returns null
    /// when both lookups miss.
    /// </summary>
    private static StyleReference FindStyleReference(ImportContext context, string styleName, string styleType)
    {
        return (StyleReference)context.czjb()[styleName, styleType, context.cziw(), true] ?? (StyleReference)context.czjb()[styleName, styleType, false, false];
    }

    /// <summary>
    /// ImportContext.czir gets the first chance at every child; if it handles the child, nothing
    /// else is matched. Otherwise the name is matched in order against the table strings here, then
    /// offered to pqf.dkvn. Most branches return null, and only the nested inline branch returns a
    /// format.
    /// </summary>
    private static RunFormat ImportElement(ImportContext context, Paragraph paragraph, string elementName, RunFormat format, CompositeNode parent, RunFormat runFormat, Style style)
    {
        TokenReader3 reader = context.czja();

        if (ImportContext.czir(context, paragraph, runFormat, style, elementName))
        {
            context.czix(true);
            return null;
        }

        string token = reader.aavj();

        if (token != null)
        {
            // An empty name marks a text node, and AppendPlainText reads its value.
            if (token.Length == 0)
            {
                AppendPlainText(context, paragraph, runFormat, style);
                return null;
            }

            if (token == StringTable.cgza(1247024153))
            {
                AppendSpaces(context, paragraph, runFormat, style);
                return null;
            }

            if (token == StringTable.cgza(1247592637))
            {
                AppendTab(context, paragraph, runFormat, style);
                return null;
            }

            if (token == StringTable.cgza(1247802503))
            {
                AppendText(context, paragraph, runFormat, ControlChar.LineBreak, style);
                return null;
            }

            if (token == StringTable.cgza(1246928286))
            {
                InsertShape(context, paragraph);
                return null;
            }

            if (token == StringTable.cgza(1247103157))
            {
                // The nested inline body's returned format becomes this element's result, so the
                // enclosing ImportParagraphBody can pass it on.
                RunFormat result = ImportAnnotationBody(context, paragraph, format, parent);
                context.czix(true);
                return result;
            }

            if (token == StringTable.cgza(1247342059))
            {
                InsertFootnote(context, paragraph, runFormat, format);
                context.czix(true);
                return null;
            }

            if (token == StringTable.cgza(1247786753))
            {
                InsertComment(context, paragraph, runFormat);
                context.czix(true);
                return null;
            }

            if (token == StringTable.cgza(1247183751))
            {
                InsertBookmark(context, paragraph);
                return null;
            }

            if (token == StringTable.cgza(1247342048))
            {
                // The started bookmark's name is recorded in context.czkn(), where EndBookmark
                // checks it with eiea before it writes the matching end.
                context.czkn().eidy(StartBookmark(context, paragraph).Name);
                return null;
            }

            if (token == StringTable.cgza(1247342027))
            {
                EndBookmark(context, paragraph);
                return null;
            }

            if (token == StringTable.cgza(1247682547))
            {
                eckn(context, paragraph, runFormat, format, parent);
                return null;
            }

            if (token == StringTable.cgza(1247345617))
            {
                qkh.dpxe(context, paragraph);
                return null;
            }

            if (token == StringTable.cgza(1247345612))
            {
                qkh.dpxe(context);
                return null;
            }

            if (token == StringTable.cgza(1247345574))
            {
                qkh.dpxf(context);
                return null;
            }
        }

        if (pqf.dkvn(context, paragraph, runFormat, style, format, parent))
        {
            context.czix(true);
            return null;
        }

        // An unhandled element is not skipped. After the DataLoss warning, its children are still
        // imported into the same paragraph, with reader.aavj() as the end element name.
        context.czir(WarningType.DataLoss, true, elementName);
        ImportParagraphBody(context, paragraph, reader.aavj(), runFormat, parent);
        return null;
    }

    /// <summary>
    /// For two element names, the style reference's bmnk() format goes to paragraph.fhli. For the
    /// first of those names, an empty paragraph then gets lastFormat through fhli, after and over
    /// the style's format.
    /// </summary>
    private static void ApplyParagraphBreakFormat(Paragraph paragraph, string elementName, StyleReference styleReference, RunFormat lastFormat)
    {
        if (styleReference != null && styleReference.bmnk() != null)
        {
            if (elementName == StringTable.cgza(1247024177) || elementName == StringTable.cgza(1247024233))
                paragraph.fhli(styleReference.bmnk());
        }

        if (lastFormat != null && elementName == StringTable.cgza(1247024177) && !paragraph.HasChildNodes)
            paragraph.fhli(lastFormat);
    }

    /// <summary>
    /// Reads the name from the current element's attributes, appends the start at the end of the
    /// paragraph, and calls czix(true).
    /// </summary>
    private static BookmarkNode StartBookmark(ImportContext context, Paragraph paragraph)
    {
        BookmarkStart bookmarkStart = new BookmarkStart(context.cziy());
        ReadBookmarkName(context, bookmarkStart);
        paragraph.AppendChild(bookmarkStart);
        context.czix(true);

        return bookmarkStart;
    }

    /// <summary>
    /// A BookmarkEnd is appended only if czkn().eiea accepts its name; otherwise it is dropped. On
    /// success, the name is passed to czkn().eieb.
    /// </summary>
    private static void EndBookmark(ImportContext context, Paragraph paragraph)
    {
        BookmarkEnd bookmarkEnd = new BookmarkEnd(context.cziy());

        ReadBookmarkName(context, bookmarkEnd);

        if (context.czkn().eiea(bookmarkEnd.Name))
        {
            paragraph.AppendChild(bookmarkEnd);
            context.czix(true);
            context.czkn().eieb(bookmarkEnd.Name);
        }
    }

    /// <summary>
    /// Appends a start and an end with the same name back to back. This path does not record the
    /// name in czkn(), unlike the StartBookmark branch in ImportElement.
    /// </summary>
    private static void InsertBookmark(ImportContext context, Paragraph paragraph)
    {
        BookmarkNode bookmark = StartBookmark(context, paragraph);

        paragraph.AppendChild(new BookmarkEnd(context.cziy(), bookmark.Name));
    }

    /// <summary>
    /// One attribute name sets the bookmark name, and every other attribute raises a warning
    /// carrying the element and attribute names. If the name attribute is missing, the name keeps
    /// whatever the constructor set.
    /// </summary>
    private static void ReadBookmarkName(ImportContext context, BookmarkNode bookmark)
    {
        TokenReader3 reader = context.czja();
        string elementName = reader.aavk();

        while (reader.aavb())
        {
            if (reader.aavj() == StringTable.cgza(1247144043))
                bookmark.Name = reader.aavm();
            else
                context.czir(WarningType.MajorFormattingLoss, false, elementName, reader.aavk());
        }
    }

    /// <summary>
    /// Each piece of the element's content is joined onto the shape's fenn() value with the same
    /// two-argument format used to append run text, and is stored back through femg. Key 952 is set
    /// true on fevz().
    /// </summary>
    private static void InsertShape(ImportContext context, Paragraph paragraph)
    {
        TokenReader3 reader = context.czja();
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.cziy());

        shape.femh(StringTable.cgza(1247342008));

        while (reader.aaux(StringTable.cgza(1246928286), TraversalFlag.All))
            shape.femg(string.Format(StringTable.cgza(1247028110), shape.fenn(), reader.aavm()));

        shape.fevz().eekw(952, true);

        paragraph.AppendChild(shape);
    }

    /// <summary>
    /// Builds a new run through eckn when NeedsNewRun is true, then calls czix(false). Otherwise
    /// the text is appended to the last run, and the passed format and style are ignored, so a
    /// change of format alone does not start a new run.
    /// </summary>
    private static void AppendText(ImportContext context, Paragraph paragraph, RunFormat format, string text, Style style)
    {
        if (NeedsNewRun(context, paragraph))
        {
            MarkSpecialCharacters(format, text);
            paragraph.Runs.Add(eckn(context, format, text, style));
            context.czix(false);
            return;
        }

        Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
        // When merging, special characters are marked on the last run's own format, not on the
        // format that was passed in.
        MarkSpecialCharacters(lastRun.fgfg(), text);
        lastRun.Text = string.Format(StringTable.cgza(1247028110), lastRun.Text, text);
    }

    /// <summary>
    /// Sets the presence of an RTF-only characters to its attributes, no need to parse the whole string.
    /// </summary>
    private static void MarkSpecialCharacters(RunFormat format, string text)
    {
        // Both checks run for each character. The dhbz(1054) mark is made only while eekw(340)
        // returns null, and the ExportFlag.bdni flag is added only while dhds().bdnm() is false.
        foreach (char c in text)
        {
            if (TextEscaper.bncq(c) && format.eekw(340) == null)
                format.dhbz(1054);

            if (FieldHelper.agsb(c) && !format.dhds().bdnm())
                format.dhcu(ExportFlag.bdni);
        }
    }

    /// <summary>
    /// An empty paragraph always gets a new run. Otherwise the choice rests on context.czjo(),
    /// which ReadFootnoteOptions sets to true while note content is imported.
    /// </summary>
    private static bool NeedsNewRun(ImportContext context, Paragraph paragraph)
    {
        return context.czjo() || paragraph.Runs.Count == 0;
    }

    /// <summary>
    /// When cziv() is true, key 1060 is set on this paragraph and czir(false) is called. czir is
    /// then called with the ejxh() result, or false when there is no section control, before the
    /// early return.
    /// </summary>
    private static void ApplyColumnBreaks(ImportContext context, Paragraph paragraph, SectionControl sectionControl)
    {
        if (context.cziv())
        {
            paragraph.fhlu().eekw(1060, true);
            context.czir(false);
        }

        context.czir(sectionControl != null && sectionControl.ejxh());

        if (sectionControl == null)
            return;

        bool breakBefore = NeedsLeadingColumnBreak(paragraph, sectionControl);

        // A leading break goes in front of the first run's text, and a trailing break after the
        // last run's text.
        if (paragraph.Runs.Count > 0)
        {
            // Column break should be added to the first paragraph run
            if (breakBefore)
            {
                paragraph.fhmq().Text = string.Format(StringTable.cgza(1247028110), ControlChar.ColumnBreak, paragraph.fhmq().Text);
            }

            // Column break should be added to the last paragraph run
            if (sectionControl.ejxi())
            {
                Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];

                lastRun.Text = string.Format(StringTable.cgza(1247028110), lastRun.Text, ControlChar.ColumnBreak);
            }
        }
        else if (breakBefore || sectionControl.ejxi())
        {
            // An empty paragraph gets a single column-break run, even when both a leading and a
            // trailing break are due.
            paragraph.Runs.Add(new Run(context.cziy(), ControlChar.ColumnBreak));
        }
    }

    /// <summary>
    /// Requires ejxk() and either a paragraph in a cell or one that is not first in its section
    /// body. A paragraph outside any section and outside cells gets no leading break.
    /// </summary>
    private static bool NeedsLeadingColumnBreak(Paragraph paragraph, SectionControl sectionControl)
    {
        Section section = paragraph.ParentSection;

        return sectionControl.ejxk() && ((section != null && section.Body.FirstParagraph != paragraph) || paragraph.IsInCell);
    }

    /// <summary>
    /// Defaults to ControlChar.fcxi. One attribute name replaces that with as many spaces as aavn()
    /// gives, and the last such attribute wins; for example, 4 yields four spaces.
    /// </summary>
    private static void AppendSpaces(ImportContext context, Paragraph paragraph, RunFormat format, Style style)
    {
        TokenReader3 reader = context.czja();
        string text = ControlChar.fcxi;

        while (reader.aavb())
            if (reader.aavj() == StringTable.cgza(1247031683))
                text = new string(' ', reader.aavn());

        AppendText(context, paragraph, format, text, style);
    }

    /// <summary>
    /// The tab is appended before the attributes are read. The first matching attribute raises a
    /// warning and ends the scan, so later attributes stay unread.
    /// </summary>
    private static void AppendTab(ImportContext context, Paragraph paragraph, RunFormat format, Style style)
    {
        AppendText(context, paragraph, format, ControlChar.Tab, style);

        TokenReader3 reader = context.czja();

        while (reader.aavb())
        {
            if (reader.aavj() == StringTable.cgza(1247341954))
            {
                context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247340845));
                return;
            }
        }
    }

    /// <summary>
    /// The value czje() has on entry is passed to czjf once the nested body has been imported. A
    /// warning is raised only when context.czir(reader) returns false for an attribute with one
    /// specific name, and czir is still called for every attribute.
    /// </summary>
    private static RunFormat ImportAnnotationBody(ImportContext context, Paragraph paragraph, RunFormat format, CompositeNode parent)
    {
        string styleName = context.czje();

        TokenReader3 reader = context.czja();

        while (reader.aavb())
        {
            if (!context.czir(reader) && reader.aavj() == StringTable.cgza(1247750866))
                context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247103157));
        }

        RunFormat result = ImportParagraphBody(context, paragraph, StringTable.cgza(1247103157), format, parent);

        context.czjf(styleName);

        return result;
    }

    /// <summary>
    /// eckn creates the footnote from format, and the options and content are read into it. Only a
    /// footnote that gained a first paragraph goes through the second eckn overload. It is always
    /// appended at the end of the paragraph.
    /// </summary>
    private static void InsertFootnote(ImportContext context, Paragraph paragraph, RunFormat runFormat, RunFormat format)
    {
        Footnote footnote = eckn(context, format);

        ReadFootnoteOptions(context, paragraph, runFormat, footnote);

        if (footnote.FirstParagraph != null)
            eckn(context, format, footnote);

        paragraph.AppendChild(footnote);
    }

    /// <summary>
    /// A reference mark is applied only when BibliographyReader returns a non-null value, and
    /// IsAuto is turned off with it. Note content is imported with czjo(true) set before and
    /// czjo(false) after; other children go to reader.aauy().
    /// </summary>
    private static void ReadFootnoteOptions(ImportContext context, Paragraph paragraph, RunFormat format, Footnote footnote)
    {
        TokenReader3 reader = context.czja();

        while (reader.aaux(StringTable.cgza(1247342059)))
        {
            string token = reader.aavj();

            if (token == StringTable.cgza(1247341948))
            {
                string referenceMark = ((BibliographyReader)reader).aaux(StringTable.cgza(1247571808), (string)null);

                if (referenceMark != null)
                {
                    footnote.IsAuto = false;
                    footnote.ReferenceMark = referenceMark;
                }
            }
            else if (token == StringTable.cgza(1247341920))
            {
                context.czjo(true);

                ImportNoteContent(context, paragraph, StringTable.cgza(1247341920), format, footnote);

                context.czjo(false);
            }
            else
            {
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Code for both footnote and endnote is very similar.
    ///
    /// Do not leave out the first paragraph if it is empty. Only the first paragraph in a note can have text in
    /// the Word Document Model (This is not currently explicitly checked for, this will be the result of a flaw in
    /// the RTF.)
    /// </summary>
    private static void ImportNoteContent(ImportContext context, Paragraph paragraph, string elementName, RunFormat format, CompositeNode parent)
    {
        TokenReader3 reader = context.czja();

        string styleType = GetStyleType(elementName);
        StyleReference styleReference = FindStyleReference(context, context.czje(), styleType);
        RunFormat noteFormat = eckn(format, styleReference);
        Style style = GetCharacterStyle(context, styleReference, styleType);

        context.czix(true);

        // Find the options group. This is tricky because group nesting.
        FieldCode2 fieldCode = FieldFormatter.cntw(context);

        while (reader.aaux(elementName))
        {
            string token = reader.aavj();

            if (FieldHelper.agsb(token))
            {
                if (!FieldCodeImporter.ProcessField(context, parent, fieldCode, elementName))
                    context.czja().aauy();
            }
            else if (ImportContext.czir(context, paragraph, noteFormat, style, elementName))
            {
                context.czix(true);
            }
            else if (token == "h" || token == "p")
            {
                ImportParagraphContent(context, token, parent);
            }
            else if (token == StringTable.cgza(1247038764))
            {
                duo.avaz(context, parent, null);
            }
            else if (token == StringTable.cgza(1247037764))
            {
                ubv.ejtv(context, parent);
            }
            else if (token == StringTable.cgza(1247021916))
            {
                cbs.aogu(context, fieldCode, paragraph, elementName);
            }
            else if (token == StringTable.cgza(1247344955)
                     || token == StringTable.cgza(1247345617)
                     || token == StringTable.cgza(1247345574)
                     || token == StringTable.cgza(1247345612)
                     || token == StringTable.cgza(1247341888))
            {
                context.czir(WarningType.DataLoss, true, elementName);
            }
            else
            {
                reader.aauy();
            }
        }

        ApplyParagraphBreakFormat(paragraph, elementName, styleReference, null);
    }

    /// <summary>
    /// Gives the same choice as ImportParagraphBody: the character kind only for the inline element
    /// name, and the paragraph kind for every other name.
    /// </summary>
    private static string GetStyleType(string elementName)
    {
        if (elementName != StringTable.cgza(1247103157))
            return StringTable.cgza(1247021708);

        return StringTable.cgza(1247207609);
    }

    /// <summary>
    /// Creates a comment (\field{\*\comment{\*\atrfstart<commentid>}(TEXT)\fldrslt{\atnref<commentid>\annotation text}}).
    /// </summary>
    private static void InsertComment(ImportContext context, Paragraph paragraph, RunFormat format)
    {
        SkipCommentAttributes(context);

        Comment commentNode = CreateComment(context, format);

        paragraph.AppendChild(commentNode);
    }

    /// <summary>
    /// Twenty-two attribute names, counting "x" and "y", raise a MajorFormattingLoss warning. Every
    /// other attribute goes to context.czir with the comment tag and the attribute's name.
    /// </summary>
    private static void SkipCommentAttributes(ImportContext context)
    {
        TokenReader3 reader = context.czja();

        while (reader.aavb())
        {
            string token = reader.aavj();

            if (token == "x"
                || token == "y"
                || token == StringTable.cgza(1247750838)
                || token == StringTable.cgza(1247139446)
                || token == StringTable.cgza(1247144043)
                || token == StringTable.cgza(1247753090)
                || token == StringTable.cgza(1247080756)
                || token == StringTable.cgza(1247139313)
                || token == StringTable.cgza(1247750728)
                || token == StringTable.cgza(1247750905)
                || token == StringTable.cgza(1247750866)
                || token == StringTable.cgza(1247750848)
                || token == StringTable.cgza(1247750810)
                || token == StringTable.cgza(1247139337)
                || token == StringTable.cgza(1247750806)
                || token == StringTable.cgza(1247750786)
                || token == StringTable.cgza(1247103008)
                || token == StringTable.cgza(1247615198)
                || token == StringTable.cgza(1247750782)
                || token == StringTable.cgza(1247750759)
                || token == StringTable.cgza(1247750957)
                || token == StringTable.cgza(1247750935))
            {
                context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247340896));
            }
            else
            {
                context.czir(StringTable.cgza(1247340896), reader.aavj());
            }
        }
    }

    /// <summary>
    /// The author's first character, upper-cased, becomes Initial; for example, an author "editor"
    /// gets Initial "E". Initial is left unset for an author with no content. One child name builds
    /// a paragraph with the comment as parent, and one raises a DataLoss warning.
    /// </summary>
    private static Comment CreateComment(ImportContext context, RunFormat format)
    {
        TokenReader3 reader = context.czja();
        Comment comment = new Comment(context.cziy(), format);

        while (reader.aaux(StringTable.cgza(1247786753)))
        {
            string token = context.czja().aavj();

            if (token == StringTable.cgza(1246936208))
            {
                comment.Author = reader.aavc();

                if (TextUtilities.HasContent(comment.Author))
                    comment.Initial = comment.Author.Substring(0, 1).ToUpper();
            }
            else if (token == StringTable.cgza(1246925201))
            {
                // The date text is parsed by DateFormatter2.dwnx and passed to fcta.
                comment.fcta(DateFormatter2.dwnx(reader.aavc()));
            }
            else if (token == StringTable.cgza(1247024177))
            {
                ImportParagraphContent(context, reader.aavj(), comment);
            }
            else if (token == StringTable.cgza(1247038764))
            {
                duo.avaz(context, comment, null);
            }
            else if (token == StringTable.cgza(1247341871))
            {
                context.czir(WarningType.DataLoss, true, StringTable.cgza(1247340896));
            }
            else
            {
                context.czja().aauy();
            }
        }

        return comment;
    }

    private static void AppendPlainText(ImportContext context, Paragraph paragraph, RunFormat format, Style style)
    {
        string text = context.czja().aavm();

        // Deal with special hyphen characters. I hope I have got all possible cases.
        // We don't have much choice but to replace these with the non-breaking hyphen and
        // optional hyphen respectively.
        text = text.Replace('\u2011', ControlChar.NonBreakingHyphenChar);
        text = text.Replace('\u00AD', ControlChar.OptionalHyphenChar);

        // When TextUtilities.HasContent rejects the replaced text, nothing is appended and no run
        // is started.
        if (TextUtilities.HasContent(text))
            AppendText(context, paragraph, format, text, style);
    }
}
