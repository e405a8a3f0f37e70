/*
 * Converts paragraph markup read from the context's current reader into document paragraphs, runs,
 * fields, bookmarks, shapes, footnotes and comments. ImportBlockContent is the main path. It gets
 * or reuses a paragraph and inserts any pending field. It reads the paragraph's attributes, then
 * re-reads the element's inner markup through a fresh in-memory reader, and sends each child
 * through ImportRunContainer and ImportRunElement. Last, it adjusts style, cell alignment and
 * indent. The context holds the shared state: the current reader (swapped and restored), the
 * current style name, the open bookmark names, and the flag that StartsNewRun reads to decide when
 * text begins a new run. Footnotes, comments and nested spans call back into ImportBlockContent or
 * ImportRunContainer, and unsupported markup produces warnings instead of exceptions.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal static partial class ParagraphImporter
{
    /// <summary>
    /// String-table keys for comment attributes that IsIgnoredCommentAttribute treats as
    /// unsupported. Each key is looked up and compared against the attribute's local name. A
    /// matching attribute only raises a formatting-loss warning and is not passed on to the
    /// context.
    /// </summary>
    private static readonly int[] IgnoredCommentAttributeKeys =
    {
        -2076306561, -2076306591, -2076306549, -2076306516, -2076306478,
        -2076306444, -2076904362, -2076306464, -2076306916, -2076940081,
        -2076440638, -2076306936, -2076306895, -2076306496, -2076903949,
        -2076914704, -2076304612, -2076847148, -2076904322, -2076306854
    };

    /// <summary>
    /// Imports the block into parent first, then applies list numbering only when a list context is
    /// given and context.eogb() holds. The node returned by parent.fcoh() is cast to Paragraph, so
    /// it must be a paragraph or the cast throws.
    /// </summary>
    internal static void ImportParagraphWithList(DocumentContext9 context, string elementName, string styleName, CompositeNode parent, ListContext2 listContext, bool restartNumbering)
    {
        ImportBlockContent(context, elementName, parent);
        if (listContext != null && context.eogb())
        {
            // A restart is requested only when the caller asks for one and the style name differs
            // from one fixed string-table entry. For that style, the paragraph keeps the
            // else-branch treatment in ApplyListFormatting.
            bool restart = restartNumbering && styleName != StringTable2.Lookup(-2076302665);
            ApplyListFormatting(context, (Paragraph)parent.fcoh(), listContext, restart);
        }
    }

    /// <summary>
    /// With restart set, this points the paragraph at a list and level and may create a fresh list
    /// so numbering starts over. Without restart, it only copies the level's start indent onto the
    /// paragraph.
    /// </summary>
    private static void ApplyListFormatting(DocumentContext9 context, Paragraph paragraph, ListContext2 listContext, bool restart)
    {
        ParagraphFormatData2 format = paragraph.fhfa();
        int level = context.eofg();
        // A level of -1 means no list level, so there is no level format and neither branch
        // applies a level indent.
        ParagraphFormatData2 levelFormat = level != -1 ? listContext.GetCurrentList().ListLevels.fghj(level).fggz() : null;
        if (restart)
        {
            List list = listContext.GetCurrentList();
            // The label compared here is the same string-table key that ReadListAttributes uses to
            // fetch its list context from eofb(). That makes a context found that way a shared
            // list.
            bool usesSharedList = listContext.GetLabel() == StringTable2.Lookup(-2077228414);
            // A separate list is created only for a non-shared context, outside footnote bodies
            // (ReadFootnoteContent sets eofp while importing them), while the restart flag is
            // still set, at a real level, and when that level is not bulleted. Bulleted levels
            // always keep the current list.
            if (!usesSharedList && !context.eofp() && listContext.GetRestartNumbering() && level != -1 && list.ListLevels[level].NumberStyle != NumberStyle.Bullet)
            {
                // The new multi-level list receives fgcv() from the current list through fgcz. It
                // gets a LevelOverride for this level only, with ajnc 1 and ajnd set, attached
                // through fgcw().djxy.
                list = context.eoey().Lists.fgdl(ListTemplateKind.MultiLevel);
                list.fgcz(listContext.GetCurrentList().fgcv());
                LevelOverride levelOverride = new LevelOverride(context.eoey(), level);
                levelOverride.ajnc = 1;
                levelOverride.ajnd = true;
                list.fgcw().djxy(levelOverride);
            }
            if (usesSharedList)
            {
                // Shared lists take their level from eofh() instead of eofg(). levelFormat was
                // already resolved from the earlier level, so the indent step below uses that
                // earlier format with this new index.
                level = context.eofh();
            }
            format.SetListId(list.ListId);
            format.SetListLevelNumber(level);
            // Clearing the flag means later paragraphs in the same list context fail the check
            // above and reuse the list chosen here rather than creating another.
            listContext.SetRestartNumbering(false);
            paragraph.fhfb().bfvw(830);
            // Indent values from the level are added only when the item count stored for this
            // level is zero. GetLevelItems() must have an entry at level, and the return skips
            // nothing else because this is the branch's last step.
            if (levelFormat != null && (int)listContext.GetLevelItems()[level] == 0)
            {
                AddLevelIndent(paragraph, levelFormat, 1160);
                AddLevelIndent(paragraph, levelFormat, 1170);
                return;
            }
        }
        else if (levelFormat != null)
        {
            // For paragraphs that are not restarting, the level's start indent replaces the
            // paragraph's own value instead of being added to it.
            format.SetIndentStart(levelFormat.GetIndentStart());
            format.bfvw(1170);
        }
    }

    /// <summary>
    /// Adds the list level's value for key to the paragraph's own value, or to the value inherited
    /// through fhey().finj in the Original revision view. If neither exists, the paragraph is left
    /// untouched and the level value is not applied. For example, an own value of 360 plus a level
    /// value of 720 stores 1080.
    /// </summary>
    private static void AddLevelIndent(Paragraph paragraph, ParagraphFormatData2 levelFormat, int key)
    {
        ParagraphFormatData2 format = paragraph.fhfa();
        int value;
        if (format.bfwa(key))
        {
            value = (int)format.bvuf(key);
        }
        else
        {
            object inherited = paragraph.fhey().finj(key, RevisionsView.Original);
            if (inherited != null)
            {
                value = (int)inherited;
            }
            else
            {
                return;
            }
        }
        value += (int)levelFormat.bvuh(key);
        format.bvuf(key, value);
    }

    /// <summary>
    /// Builds one paragraph from the element the context reader is on. The order matters: a pending
    /// field must go in before any content so it leads the paragraph, and the style and alignment
    /// fixes run after all runs exist, because they read run counts and fonts.
    /// </summary>
    internal static void ImportBlockContent(DocumentContext9 context, string elementName, CompositeNode parent)
    {
        Paragraph paragraph = GetOrCreateParagraph(context, parent);
        InsertPendingField(context, paragraph);
        ImportParagraphContent(context, paragraph);
        // Paragraph style info is looked up by the current style name, which
        // ImportParagraphContent may have reset. It uses the same style-kind string that
        // ImportRunContainer uses for non-span elements, and it is null when nothing matches.
        ParagraphStyleInfo styleInfo = (ParagraphStyleInfo)context.eofb()[context.eofe(), StringTable2.Lookup(-2076890679), context.eoew(), true];
        FontProperties font = styleInfo == null ? null : styleInfo.GetLayout();
        // ImportParagraphContent leaves the reader on the element's attributes. MoveToElement goes
        // back to the element so its inner markup can be read, unescaped and
        // whitespace-normalized. That text is then installed as a new UTF-8 reader for the run
        // import. The original reader must be put back before the style steps, because callers go
        // on reading siblings from it.
        PathDataStream savedReader = context.eofa();
        context.eofa().GetReader().MoveToElement();
        string content = XmlWhitespaceNormalizer.Normalize(StringUnescaper.cuvl(context.eofa().GetReader()));
        PathDataStream contentReader = new PathDataStream(new MemoryStream(Encoding.UTF8.GetBytes(content)));
        context.eoeu(contentReader);
        ImportRunContainer(context, paragraph, elementName, font, parent);
        context.eoeu(savedReader);
        ApplyParagraphStyle(context, styleInfo, paragraph);
        ApplyCellVerticalAlignment(paragraph);
        ApplyFontSizeIndent(styleInfo, paragraph);
    }

    /// <summary>
    /// Sets the end indent from a font size through UnitConverter.dprs when the style's cssl()
    /// holds. With exactly one run, the size comes from the run fhfw() returns; with zero or
    /// several runs, it comes from the paragraph break font. A single 12-point run gives dprs(12).
    /// </summary>
    private static void ApplyFontSizeIndent(ParagraphStyleInfo styleInfo, Paragraph paragraph)
    {
        if (styleInfo != null && styleInfo.cssl())
        {
            paragraph.fhfa().SetIndentEnd(UnitConverter.dprs(paragraph.Runs.Count == 1 ? paragraph.fhfw().Font.Size : paragraph.ParagraphBreakFont.Size));
        }
    }

    /// <summary>
    /// Paragraphs queued in eofm() are consumed last-in first-out, and only when importing straight
    /// into a Body. A reused paragraph already under parent keeps its position; any other is
    /// appended. In all other cases a new paragraph is created and appended.
    /// </summary>
    private static Paragraph GetOrCreateParagraph(DocumentContext9 context, CompositeNode parent)
    {
        Paragraph paragraph;
        if (context.eofm().Count > 0 && parent is Body)
        {
            paragraph = context.eofm()[context.eofm().Count - 1];
            context.eofm().RemoveAt(context.eofm().Count - 1);
            if (paragraph.ParentNode != parent)
            {
                parent.AppendChild(paragraph);
            }
        }
        else
        {
            paragraph = new Paragraph(context.eoey());
            parent.AppendChild(paragraph);
        }
        return paragraph;
    }

    /// <summary>
    /// Writes the context's pending field into the paragraph's start as FieldStart, code run and
    /// FieldSeparator. Each node is anchored on the one inserted before it, so the order is fixed
    /// ahead of any existing children. A FieldEnd is added only when dsxl() holds. Otherwise the
    /// end is left for content imported later. dsxg(true) is then called on the field.
    /// </summary>
    private static void InsertPendingField(DocumentContext9 context, Paragraph paragraph)
    {
        FieldCodeSpec field = context.eofn();
        if (field == null || field.dsxk())
        {
            return;
        }
        Document document = context.eoey();
        paragraph.InsertBefore(new FieldStart(document, new FontProperties(), field.dsxi()), paragraph.FirstChild);
        Node node = paragraph.InsertAfter(new Run(document, field.dsxj(), new FontProperties()), paragraph.FirstChild);
        node = paragraph.InsertAfter(new FieldSeparator(document, new FontProperties(), field.dsxi()), node);
        if (field.dsxl())
        {
            paragraph.InsertAfter(new FieldEnd(document, new FontProperties(), field.dsxi(), true), node);
        }
        field.dsxg(true);
    }

    /// <summary>
    /// The context's style name is reset to null before attributes are read, so each attribute
    /// handled by context.eoes(reader) may set it afresh. Three attribute names also raise a
    /// formatting-loss warning, but they are still passed on.
    /// </summary>
    internal static void ImportParagraphContent(DocumentContext9 context, Paragraph paragraph)
    {
        PathDataStream reader = context.eofa();
        context.eoff((string)null);
        // The composite prefix/local-name string is captured while the reader is still on the
        // element, before the attribute loop moves it.
        string elementName = string.Format(StringTable2.Lookup(-2076723146), reader.GetPrefix(), reader.GetLocalName());
        while (reader.HasAttributes())
        {
            string attributeName = reader.GetLocalName();
            if (attributeName == StringTable2.Lookup(-2076306516) || attributeName == StringTable2.Lookup(-2076584405) || attributeName == StringTable2.Lookup(-2076903949))
            {
                context.eoes(WarningType.MajorFormattingLoss, false, elementName);
            }
            context.eoes(context.eofa());
        }
        if (elementName == StringTable2.Lookup(-2076584355))
        {
            ReadListAttributes(context, paragraph);
        }
    }

    /// <summary>
    /// Applies section-level values carried by a paragraph style, but only to the first paragraph
    /// of its section's body; any other paragraph returns at once.
    /// </summary>
    private static void ApplySectionSettings(DocumentContext9 context, Paragraph paragraph, ParagraphStyleInfo styleInfo)
    {
        Section section = paragraph.ParentSection;
        if (section == null || paragraph != section.Body.FirstParagraph)
        {
            return;
        }
        SectionProperties properties = section.fifw();
        if (StringHelper.IsValid(styleInfo.cssp()))
        {
            properties.bvuf(2200, NumberFormatter3.dxgs(styleInfo.cssp()));
            properties.bvuf(2050, true);
        }
        // A section without headers or footers gets deep clones of every header and footer from
        // the section located through FieldResultUpdater.FindField with the style's cusw() value.
        // Sections that already have some are left alone.
        if (section.HeadersFooters.Count == 0)
        {
            foreach (HeaderFooter headerFooter in FieldResultUpdater.FindField(context.eofc(), styleInfo.cusw()).GetSection().HeadersFooters)
            {
                section.HeadersFooters.Add(headerFooter.Clone(true));
            }
        }
        // Keys 2180 and 2110 are set only when cssi() is positive and the restart mode is not
        // Continuous; a zero or negative value changes nothing further.
        if (styleInfo.cssi() <= 0 || properties.ehnh() == LineNumberRestartMode.Continuous)
        {
            return;
        }
        properties.bvuf(2180, styleInfo.cssi());
        properties.bvuf(2110, LineNumberRestartMode.RestartSection);
        paragraph.fhfa().bvuf(1130, false);
    }

    /// <summary>
    /// Only paragraphs in a cell whose text orientation is Upward are changed. Each paragraph
    /// alignment maps to a new paragraph alignment, a new cell vertical alignment, or both. For a
    /// bottom-aligned cell, Left becomes cell Top; Right becomes paragraph Left; Center becomes
    /// paragraph Left with cell Center. For any other cell alignment, Left becomes paragraph Right;
    /// Right becomes cell Bottom; Center becomes paragraph Right with cell Center. Alignments other
    /// than Left, Right and Center are never changed.
    /// </summary>
    internal static void ApplyCellVerticalAlignment(Paragraph paragraph)
    {
        if (!paragraph.IsInCell || paragraph.fhet().fisv().agvu() != TextOrientation.Upward)
        {
            return;
        }
        CellProperties cellProperties = paragraph.fhet().fisv();
        CellVerticalAlignment verticalAlignment = cellProperties.agvv();
        ParagraphFormatData2 format = paragraph.fhfa();
        ParagraphAlignment alignment = format.GetAlignment();
        if (verticalAlignment == CellVerticalAlignment.Bottom)
        {
            if (alignment == ParagraphAlignment.Left)
            {
                cellProperties.agvm(CellVerticalAlignment.Top);
                return;
            }
            if (alignment == ParagraphAlignment.Right)
            {
                format.SetAlignment(ParagraphAlignment.Left);
                return;
            }
            if (alignment == ParagraphAlignment.Center)
            {
                format.SetAlignment(ParagraphAlignment.Left);
                cellProperties.agvm(CellVerticalAlignment.Center);
                return;
            }
        }
        else
        {
            if (alignment == ParagraphAlignment.Left)
            {
                format.SetAlignment(ParagraphAlignment.Right);
                return;
            }
            if (alignment == ParagraphAlignment.Right)
            {
                cellProperties.agvm(CellVerticalAlignment.Bottom);
                return;
            }
            if (alignment == ParagraphAlignment.Center)
            {
                format.SetAlignment(ParagraphAlignment.Right);
                cellProperties.agvm(CellVerticalAlignment.Center);
            }
        }
    }

    /// <summary>
    /// Each tab stop in source that has no match in target, looked up by its fiqw() key, is copied
    /// through fiqv() into target with Clear alignment. Stops present in both are not touched, and
    /// a null collection makes this a no-op.
    /// </summary>
    private static void MarkRemovedTabStops(TabStopCollection source, TabStopCollection target)
    {
        if (source == null || target == null)
        {
            return;
        }
        for (int i = 0; i < source.Count; i++)
        {
            if (target.fird(source[i].fiqw()) == null)
            {
                TabStop tabStop = source[i].fiqv();
                tabStop.Alignment = TabAlignment.Clear;
                target.Add(tabStop);
            }
        }
    }

    /// <summary>
    /// Splits the paragraph's first characters into a new paragraph. That paragraph is a childless
    /// clone passed to paragraph.fgzc and then given drop-cap settings. The character count is
    /// cssd() when above 1, otherwise 1. When csse() holds, it is instead the length of the first
    /// regex match in the paragraph text, which requires at least one match.
    /// </summary>
    private static void ApplyDropCap(Paragraph paragraph, ParagraphStyleInfo styleInfo)
    {
        if (!HasDropCap(paragraph, styleInfo))
        {
            return;
        }
        Paragraph dropCap = (Paragraph)paragraph.Clone(false);
        paragraph.fgzc(dropCap);
        int remaining = styleInfo.cssd() > 1 ? styleInfo.cssd() : 1;
        if (styleInfo.csse())
        {
            remaining = Regex.Matches(paragraph.GetText(), StringTable2.Lookup(-2076584376))[0].Length;
        }
        int index = 0;
        // Runs fully covered are removed, so the next run shifts into the same index and index is
        // not advanced. A partly covered run is split. For example, with 3 characters to take from
        // runs "Ab" and "cdef", "Ab" moves whole (2 left), then "c" is copied out and "def" stays.
        while (index < paragraph.Runs.Count && remaining > 0)
        {
            Run run = paragraph.Runs[index];
            Run copy = (Run)run.Clone(true);
            string text = run.Text;
            if (remaining >= text.Length)
            {
                run.Remove();
                remaining -= text.Length;
            }
            else
            {
                copy.Text = copy.Text.Substring(0, remaining);
                run.Text = text.Substring(remaining);
                remaining = 0;
                index++;
            }
            dropCap.Runs.Add(copy);
        }
        dropCap.fhfa().bvuf(1440, DropCapPosition.Normal);
        dropCap.fhfa().bvuf(1340, WrapType.Square);
        // If text remains, key 1450 is cleared on the remaining paragraph; if every run moved into
        // the drop cap, the now-empty paragraph is removed.
        if (paragraph.HasChildNodes)
        {
            paragraph.fhfa().bfvw(1450);
            return;
        }
        paragraph.Remove();
    }

    private static bool HasDropCap(Paragraph paragraph, ParagraphStyleInfo styleInfo)
    {
        return paragraph.fhfa().bfvz(1450) && paragraph.Runs.Count != 0 && styleInfo != null;
    }

    /// <summary>
    /// The level attribute is 1-based on the paragraph and 0-based in the context. A value of "3"
    /// stores 3 under key 1000 and passes 2 to eoev. When the shared list context exists, list
    /// formatting is then applied with restart set.
    /// </summary>
    private static void ReadListAttributes(DocumentContext9 context, Paragraph paragraph)
    {
        PathDataStream reader = context.eofa();
        reader.MoveToElement();
        while (reader.HasAttributes())
        {
            string attributeName = reader.GetLocalName();
            if (reader.GetLocalName() == StringTable2.Lookup(-2076584378) && StringHelper.IsValid(reader.GetValue()))
            {
                int level = NumberFormatter3.dxgs(reader.GetValue());
                paragraph.fhfa().bvuf(1000, level);
                context.eoev(level - 1);
                ListContext2 listContext = context.eofb().bfvb(StringTable2.Lookup(-2077228414), (string)null) as ListContext2;
                if (listContext != null)
                {
                    ApplyListFormatting(context, paragraph, listContext, true);
                }
            }
            // attributeName was captured at the top of the iteration, so this check still sees the
            // same attribute as the level check above. These three attributes only produce
            // warnings.
            if (attributeName == StringTable2.Lookup(-2076584342) || attributeName == StringTable2.Lookup(-2076584291) || attributeName == StringTable2.Lookup(-2076302071))
            {
                context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076584355));
            }
        }
    }

    /// <summary>
    /// Imports every child of elementName into paragraph using one font object, runFont, built from
    /// the parent font and the style settings. That object is passed as both parentFont and font,
    /// so changes made to it apply to all later siblings. Non-span elements return null. Spans
    /// return the last child's result or runFont, so an enclosing container can see the font the
    /// span ended with.
    /// </summary>
    internal static FontProperties ImportRunContainer(DocumentContext9 context, Paragraph paragraph, string elementName, FontProperties parentFont, CompositeNode parent)
    {
        bool isSpan = elementName == StringTable2.Lookup(-2076940222);
        string styleKind = isSpan ? StringTable2.Lookup(-2076721033) : StringTable2.Lookup(-2076890679);
        TextBoxSettings settings = GetTextBoxSettings(context, context.eofe(), styleKind);
        FontProperties runFont = CreateRunFont(parentFont, settings);
        runFont.bfvw(830);
        Style style = GetCharacterStyle(context, settings, styleKind);
        ApplyLockedFormatting(settings, runFont);
        // Setting this before the loop makes the first text child start a new run instead of
        // extending a run left by earlier content.
        context.eoff(true);
        FontProperties lastFont = null;
        while (context.eofa().ReadUntilElement(elementName, MatchMode.All))
        {
            // lastFont holds only the final child's result; a later child that returns null erases
            // an earlier sub-span's font.
            lastFont = ImportRunElement(context, paragraph, elementName, runFont, parent, runFont, style);
        }
        ApplyParagraphFont(paragraph, elementName, settings, lastFont);
        if (!isSpan)
        {
            return null;
        }
        return lastFont ?? runFont;
    }

    /// <summary>
    /// Calls bfvw(160) on the run font when the style settings report GetLocked(); a null settings
    /// object leaves the font unchanged.
    /// </summary>
    private static void ApplyLockedFormatting(TextBoxSettings settings, FontProperties font)
    {
        if (settings != null && settings.GetLocked())
        {
            font.bfvw(160);
        }
    }

    /// <summary>
    /// A character style is resolved only for the span style kind and only when the settings name
    /// one through cusx(); paragraph-level elements always get null.
    /// </summary>
    private static Style GetCharacterStyle(DocumentContext9 context, TextBoxSettings settings, string styleKind)
    {
        Style style = null;
        if (settings != null && styleKind == StringTable2.Lookup(-2076721033) && StringHelper.IsValid(settings.cusx()))
        {
            style = context.eoey().Styles[settings.cusx()];
        }
        return style;
    }

    /// <summary>
    /// The first lookup passes the context's eoew() flag with true. Only when it finds nothing is a
    /// second lookup made with both flags false. The result is null when both miss.
    /// </summary>
    private static TextBoxSettings GetTextBoxSettings(DocumentContext9 context, string name, string styleKind)
    {
        return (TextBoxSettings)context.eofb()[name, styleKind, context.eoew(), true] ?? (TextBoxSettings)context.eofb()[name, styleKind, false, false];
    }

    /// <summary>
    /// Dispatches one child node of a run container. The context's own handler gets first chance,
    /// then known element names, then xop.DispatchField. Only sub-spans return a font; every other
    /// branch returns null. Elements that end a run call eoff(true), so following text starts a
    /// fresh run. Text, spaces, tabs and line breaks append instead.
    /// </summary>
    private static FontProperties ImportRunElement(DocumentContext9 context, Paragraph paragraph, string elementName, FontProperties parentFont, CompositeNode parent, FontProperties font, Style style)
    {
        PathDataStream reader = context.eofa();
        if (DocumentContext9.eoes(context, paragraph, font, style, elementName))
        {
            context.eoff(true);
            return null;
        }
        string name = reader.GetLocalName();
        if (name != null)
        {
            // Text nodes have an empty local name, so this branch imports character data, not an
            // element.
            if (name.Length == 0)
            {
                ImportTextValue(context, paragraph, font, style);
                return null;
            }
            if (name == StringTable2.Lookup(-2076887514))
            {
                ImportSpace(context, paragraph, font, style);
                return null;
            }
            if (name == StringTable2.Lookup(-2076315679))
            {
                ImportTab(context, paragraph, font, style);
                return null;
            }
            if (name == StringTable2.Lookup(-2076258241))
            {
                AppendText(context, paragraph, font, ControlChar.LineBreak, style);
                return null;
            }
            if (name == StringTable2.Lookup(-2076984789))
            {
                ImportShape(context, paragraph);
                return null;
            }
            if (name == StringTable2.Lookup(-2076940222))
            {
                FontProperties result = ImportSubRun(context, paragraph, parentFont, parent);
                context.eoff(true);
                return result;
            }
            if (name == StringTable2.Lookup(-2076584315))
            {
                ImportFootnote(context, paragraph, font, parentFont);
                context.eoff(true);
                return null;
            }
            if (name == StringTable2.Lookup(-2076270647))
            {
                ImportComment(context, paragraph, font);
                context.eoff(true);
                return null;
            }
            if (name == StringTable2.Lookup(-2076726102))
            {
                ImportBookmark(context, paragraph);
                return null;
            }
            if (name == StringTable2.Lookup(-2076584270))
            {
                // Names of bookmark starts are recorded in eogm() so that ImportBookmarkEnd later
                // accepts only ends with a known start.
                context.eogm().Add(ImportBookmarkStart(context, paragraph).Name);
                return null;
            }
            if (name == StringTable2.Lookup(-2076584283))
            {
                ImportBookmarkEnd(context, paragraph);
                return null;
            }
            if (name == StringTable2.Lookup(-2076244821))
            {
                ImportNestedRun(context, paragraph, font, parentFont, parent);
                return null;
            }
            if (name == StringTable2.Lookup(-2076303197))
            {
                ParagraphMerger2.esst(context, paragraph);
                return null;
            }
            if (name == StringTable2.Lookup(-2076303138))
            {
                ParagraphMerger2.esst(context);
                return null;
            }
            if (name == StringTable2.Lookup(-2076303120))
            {
                ParagraphMerger2.essu(context);
                return null;
            }
        }
        if (xop.DispatchField(context, paragraph, font, style, parentFont, parent))
        {
            context.eoff(true);
            return null;
        }
        // Unknown elements raise a data-loss warning. They are then imported recursively as a
        // container of their own name with the current font, so their text is still kept.
        context.eoes(WarningType.DataLoss, true, elementName);
        ImportRunContainer(context, paragraph, reader.GetLocalName(), font, parent);
        return null;
    }

    /// <summary>
    /// Style-settings layout is applied to the paragraph for either of two element names. After
    /// that, a font from the content is applied only for the first of those names and only when the
    /// paragraph ended up with no children, so it overrides the settings layout there.
    /// </summary>
    private static void ApplyParagraphFont(Paragraph paragraph, string elementName, TextBoxSettings settings, FontProperties font)
    {
        if (settings != null && settings.GetLayout() != null)
        {
            if (elementName == StringTable2.Lookup(-2076887490) || elementName == StringTable2.Lookup(-2076887050))
            {
                paragraph.fheo(settings.GetLayout());
            }
        }
        if (font != null && elementName == StringTable2.Lookup(-2076887490) && !paragraph.HasChildNodes)
        {
            paragraph.fheo(font);
        }
    }

    private static INamed2 ImportBookmarkStart(DocumentContext9 context, Paragraph paragraph)
    {
        INamed2 bookmark = new BookmarkStart(context.eoey());
        ReadBookmarkName(context, bookmark);
        paragraph.AppendChild((Node)bookmark);
        context.eoff(true);
        return bookmark;
    }

    /// <summary>
    /// An end whose name was never registered by ImportBookmarkStart is dropped without a warning.
    /// A matched end is appended and its name is unregistered, so a second end with the same name
    /// is dropped too.
    /// </summary>
    private static void ImportBookmarkEnd(DocumentContext9 context, Paragraph paragraph)
    {
        INamed2 bookmark = new BookmarkEnd(context.eoey());
        ReadBookmarkName(context, bookmark);
        if (context.eogm().ehts(bookmark.Name))
        {
            paragraph.AppendChild((Node)bookmark);
            context.eoff(true);
            context.eogm().ehtt(bookmark.Name);
        }
    }

    /// <summary>
    /// A single bookmark element yields a start and an end placed next to each other. The name is
    /// not added to eogm(), so it cannot pair with a later separate end.
    /// </summary>
    private static void ImportBookmark(DocumentContext9 context, Paragraph paragraph)
    {
        INamed2 bookmarkStart = ImportBookmarkStart(context, paragraph);
        paragraph.AppendChild(new BookmarkEnd(context.eoey(), bookmarkStart.Name));
    }

    /// <summary>
    /// If the name attribute appears more than once, the last value wins. Every other attribute
    /// produces a warning naming both the element and the attribute.
    /// </summary>
    private static void ReadBookmarkName(DocumentContext9 context, INamed2 bookmark)
    {
        PathDataStream reader = context.eofa();
        string elementName = reader.GetName();
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076914704))
            {
                bookmark.Name = reader.GetValue();
            }
            else
            {
                context.eoes(WarningType.MajorFormattingLoss, false, elementName, reader.GetName());
            }
        }
    }

    /// <summary>
    /// The shape's text is built by repeatedly formatting its current fegr() value together with
    /// each value read before the closing element. The result is passed to fefk, so the values
    /// accumulate in reading order. bvuf(952, true) is then set on fepd(), and the shape is
    /// appended.
    /// </summary>
    private static void ImportShape(DocumentContext9 context, Paragraph paragraph)
    {
        PathDataStream reader = context.eofa();
        Shape shape = new Shape(context.eoey());
        shape.fefl(StringTable2.Lookup(-2076584246));
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076984789), MatchMode.All))
        {
            shape.fefk(string.Format(StringTable2.Lookup(-2076897589), shape.fegr(), reader.GetValue()));
        }
        shape.fepd().bvuf(952, true);
        paragraph.AppendChild(shape);
    }

    /// <summary>
    /// Either starts a new run with the given font and clears the new-run flag through eoff(false),
    /// or appends text to the paragraph's last run. In the append case, script flags go to that
    /// run's font (ffyk()), not to the passed font.
    /// </summary>
    private static void AppendText(DocumentContext9 context, Paragraph paragraph, FontProperties font, string text, Style style)
    {
        if (StartsNewRun(context, paragraph))
        {
            // ApplyScriptFlags changes the passed font object itself before the run is created.
            // ImportRunContainer shares that object among all children of one container.
            ApplyScriptFlags(font, text);
            paragraph.Runs.Add(CreateRun(context, font, text, style));
            context.eoff(false);
            return;
        }
        Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
        ApplyScriptFlags(lastRun.ffyk(), text);
        lastRun.Text = string.Format(StringTable2.Lookup(-2076897589), lastRun.Text, text);
    }

    /// <summary>
    /// For Thai-range characters, afgm(1054) is called only while bvuf(340) returns null. For
    /// complex-script characters, afhh(BoolValueWrapper.dhmb) is called while afif().dhmf() is
    /// false. Both checks run for every character of the text.
    /// </summary>
    private static void ApplyScriptFlags(FontProperties font, string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (UnicodeHelper2.IsThaiRange(c) && font.bvuf(340) == null)
            {
                font.afgm(1054);
            }
            if (FormatHelper3.IsComplexScriptCharacter(c) && !font.afif().dhmf())
            {
                font.afhh(BoolValueWrapper.dhmb);
            }
        }
    }

    /// <summary>
    /// A paragraph with no runs always needs a new run, whatever the context flag says.
    /// </summary>
    private static bool StartsNewRun(DocumentContext9 context, Paragraph paragraph)
    {
        return context.eofo() || paragraph.Runs.Count == 0;
    }

    /// <summary>
    /// A value read through eoeu() sets key 1060 on this paragraph and is then cleared. eoes(bool)
    /// then stores this style's cssg() result, or false when there is no style. Column breaks go
    /// into run text: one before the first run when NeedsBreakBefore holds, one after the last when
    /// cssh() holds.
    /// </summary>
    private static void ApplyColumnBreaks(DocumentContext9 context, Paragraph paragraph, ParagraphStyleInfo styleInfo)
    {
        if (context.eoeu())
        {
            paragraph.fhfa().bvuf(1060, true);
            context.eoes(false);
        }
        context.eoes(styleInfo != null && styleInfo.cssg());
        if (styleInfo == null)
        {
            return;
        }
        bool breakBefore = NeedsBreakBefore(paragraph, styleInfo);
        if (paragraph.Runs.Count > 0)
        {
            if (breakBefore)
            {
                paragraph.fhfw().Text = string.Format(StringTable2.Lookup(-2076897589), ControlChar.ColumnBreak, paragraph.fhfw().Text);
            }
            if (styleInfo.cssh())
            {
                Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
                lastRun.Text = string.Format(StringTable2.Lookup(-2076897589), lastRun.Text, ControlChar.ColumnBreak);
                return;
            }
        }
        else if (breakBefore || styleInfo.cssh())
        {
            paragraph.Runs.Add(new Run(context.eoey(), ControlChar.ColumnBreak));
        }
    }

    /// <summary>
    /// A paragraph that opens its section never gets a break before it unless it is in a table
    /// cell; a paragraph with no parent section needs to be in a cell.
    /// </summary>
    private static bool NeedsBreakBefore(Paragraph paragraph, ParagraphStyleInfo styleInfo)
    {
        Section section = paragraph.ParentSection;
        return styleInfo.cssj() && ((section != null && section.Body.FirstParagraph != paragraph) || paragraph.IsInCell);
    }

    private static void ImportSpace(DocumentContext9 context, Paragraph paragraph, FontProperties font, Style style)
    {
        PathDataStream reader = context.eofa();
        // The space count comes from one attribute, for example 3 giving three spaces. A count of
        // 0 gives an empty string, which is still passed to AppendText. Without the attribute,
        // ControlChar.fcqn is used.
        string text = ControlChar.fcqn;
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076896413))
            {
                text = new string(' ', reader.ValueInt());
            }
        }
        AppendText(context, paragraph, font, text, style);
    }

    private static void ImportTab(DocumentContext9 context, Paragraph paragraph, FontProperties font, Style style)
    {
        // The tab is appended before attributes are read. The scan stops at the first matching
        // attribute after one warning, and any later attributes are not visited.
        AppendText(context, paragraph, font, ControlChar.Tab, style);
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076587748))
            {
                context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076584577));
                return;
            }
        }
    }

    private static FontProperties ImportSubRun(DocumentContext9 context, Paragraph paragraph, FontProperties font, CompositeNode parent)
    {
        // Nested attribute handling can change the context's style name. The saved name is
        // restored after the span so the remaining siblings of the outer container use the outer
        // name again.
        string savedName = context.eofe();
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            if (!context.eoes(reader) && reader.GetLocalName() == StringTable2.Lookup(-2076306516))
            {
                context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076940222));
            }
        }
        FontProperties result = ImportRunContainer(context, paragraph, StringTable2.Lookup(-2076940222), font, parent);
        context.eoff(savedName);
        return result;
    }

    /// <summary>
    /// The footnote is always appended, but FinishFootnote runs only when some paragraph was
    /// imported into it.
    /// </summary>
    private static void ImportFootnote(DocumentContext9 context, Paragraph paragraph, FontProperties font, FontProperties parentFont)
    {
        Footnote footnote = CreateFootnote(context, parentFont);
        ReadFootnoteContent(context, paragraph, font, footnote);
        if (footnote.FirstParagraph != null)
        {
            FinishFootnote(context, parentFont, footnote);
        }
        paragraph.AppendChild(footnote);
    }

    private static void ReadFootnoteContent(DocumentContext9 context, Paragraph paragraph, FontProperties font, Footnote footnote)
    {
        PathDataStream reader = context.eofa();
        // A citation child with a mark attribute turns off automatic numbering and uses the mark.
        // Without the attribute the child is passed over. The body child is imported with eofp
        // set, which stops ApplyListFormatting from creating new lists inside notes. Any other
        // child is skipped whole.
        while (reader.bcub(StringTable2.Lookup(-2076584315)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076587762))
            {
                string mark = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076358316), null);
                if (mark == null)
                {
                    continue;
                }
                footnote.IsAuto = false;
                footnote.ReferenceMark = mark;
            }
            else if (name == StringTable2.Lookup(-2076587726))
            {
                context.eofp(true);
                ImportNoteContent(context, paragraph, StringTable2.Lookup(-2076587726), font, footnote);
                context.eofp(false);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Reads the children of a note body into parent until the element closes. Children with known
    /// attribute-style names go to vbj.elnc and are skipped when it declines them. Next, the
    /// context handler gets a chance, then heading and paragraph elements recurse into
    /// ImportBlockContent. Embedded document parts, content and continuous section breaks are
    /// handled. Five element names only warn, and anything else is skipped.
    /// </summary>
    private static void ImportNoteContent(DocumentContext9 context, Paragraph paragraph, string elementName, FontProperties font, CompositeNode parent)
    {
        PathDataStream reader = context.eofa();
        string styleKind = GetStyleKind(elementName);
        TextBoxSettings settings = GetTextBoxSettings(context, context.eofe(), styleKind);
        FontProperties runFont = CreateRunFont(font, settings);
        Style style = GetCharacterStyle(context, settings, styleKind);
        context.eoff(true);
        SectionInfo section = FieldResultUpdater.ResolveField(context);
        while (reader.bcub(elementName))
        {
            string name = reader.GetLocalName();
            if (FormatHelper3.IsKnownAttributeName(name))
            {
                if (!vbj.elnc(context, parent, section, elementName))
                {
                    context.eofa().SkipToEnd();
                }
            }
            else if (DocumentContext9.eoes(context, paragraph, runFont, style, elementName))
            {
                context.eoff(true);
            }
            else if (name == "h" || name == "p")
            {
                ImportBlockContent(context, name, parent);
            }
            else if (name == StringTable2.Lookup(-2076872756))
            {
                RtfReader2.ReadDocumentPart(context, parent, null);
            }
            else if (name == StringTable2.Lookup(-2076873820))
            {
                ContentImporter2.ImportContent(context, parent);
            }
            else if (name == StringTable2.Lookup(-2076890855))
            {
                SectionBreakHelper.InsertContinuousSection(context, section, paragraph, elementName);
            }
            else if (name == StringTable2.Lookup(-2076301995) || name == StringTable2.Lookup(-2076303197) || name == StringTable2.Lookup(-2076303120) || name == StringTable2.Lookup(-2076303138) || name == StringTable2.Lookup(-2076587694))
            {
                context.eoes(WarningType.DataLoss, true, elementName);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
        // No content font is passed here, so only the settings layout can be applied to the
        // paragraph.
        ApplyParagraphFont(paragraph, elementName, settings, null);
    }

    /// <summary>
    /// Uses the same span versus non-span mapping as ImportRunContainer, so both paths resolve
    /// settings and character styles the same way.
    /// </summary>
    private static string GetStyleKind(string elementName)
    {
        if (elementName != StringTable2.Lookup(-2076940222))
        {
            return StringTable2.Lookup(-2076890679);
        }
        return StringTable2.Lookup(-2076721033);
    }

    /// <summary>
    /// Attributes must be read while the reader is still on the comment element, before ReadComment
    /// moves into its children.
    /// </summary>
    private static void ImportComment(DocumentContext9 context, Paragraph paragraph, FontProperties font)
    {
        ReadCommentAttributes(context);
        Comment comment = ReadComment(context, font);
        paragraph.AppendChild(comment);
    }

    private static void ReadCommentAttributes(DocumentContext9 context)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name != null && IsIgnoredCommentAttribute(name))
            {
                context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076584654));
                continue;
            }
            context.eoes(StringTable2.Lookup(-2076584654), reader.GetLocalName());
        }
    }

    /// <summary>
    /// Performs a linear scan: the literal names "x" and "y" match first, then each of the twenty
    /// keys is looked up and compared in order.
    /// </summary>
    private static bool IsIgnoredCommentAttribute(string name)
    {
        if (name == "x" || name == "y")
        {
            return true;
        }
        foreach (int key in IgnoredCommentAttributeKeys)
        {
            if (name == StringTable2.Lookup(key))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the comment's children until its element closes. Author text also sets Initial to its
    /// first character in upper case, so text beginning with "d" gives "D". When the author text
    /// fails StringHelper.IsValid, Initial is left unset. A second child is parsed with
    /// NumberFormatter3.dxgm and passed to fcmf. Paragraph children are imported into the comment
    /// itself, and one child name only warns.
    /// </summary>
    private static Comment ReadComment(DocumentContext9 context, FontProperties font)
    {
        PathDataStream reader = context.eofa();
        Comment comment = new Comment(context.eoey(), font);
        while (reader.bcub(StringTable2.Lookup(-2076270647)))
        {
            string name = context.eofa().GetLocalName();
            if (name == StringTable2.Lookup(-2076992211))
            {
                comment.Author = reader.ReadText();
                if (!StringHelper.IsValid(comment.Author))
                {
                    continue;
                }
                comment.Initial = comment.Author.Substring(0, 1).ToUpper();
            }
            else if (name == StringTable2.Lookup(-2076983762))
            {
                comment.fcmf(NumberFormatter3.dxgm(reader.ReadText()));
            }
            else if (name == StringTable2.Lookup(-2076887490))
            {
                ImportBlockContent(context, reader.GetLocalName(), comment);
            }
            else if (name == StringTable2.Lookup(-2076872756))
            {
                RtfReader2.ReadDocumentPart(context, comment, null);
            }
            else if (name == StringTable2.Lookup(-2076587655))
            {
                context.eoes(WarningType.DataLoss, true, StringTable2.Lookup(-2076584654));
            }
            else
            {
                context.eofa().SkipToEnd();
            }
        }
        return comment;
    }

    /// <summary>
    /// The non-breaking hyphen U+2011 and the soft hyphen U+00AD are mapped to the control
    /// characters U+001E and U+001F before appending. Text that fails StringHelper.IsValid after
    /// mapping is dropped, and the new-run flag is left as it was.
    /// </summary>
    private static void ImportTextValue(DocumentContext9 context, Paragraph paragraph, FontProperties font, Style style)
    {
        string text = context.eofa().GetValue();
        text = text.Replace('\u2011', '\u001E');
        text = text.Replace('\u00AD', '\u001F');
        if (StringHelper.IsValid(text))
        {
            AppendText(context, paragraph, font, text, style);
        }
    }
}
