/*
 * Writes a document's content through the visitor's content writer. WriteDocument opens an outer
 * element, resets the image context and visits each section in turn, and the Write methods here
 * emit elements for runs, shapes, inlines, comments, footnotes, styles, paragraphs, sections, list
 * levels and field codes. Most of them open an element through WriteElementStart with an id, a
 * kind value and a style reference, add children through the field, paragraph or section writers,
 * and then close the element with the same tag. Ids come from the AttributeSource counters and,
 * outside paginated mode, are made unique against the visitor's string cache. Style references
 * come from ResolveStyle via GetStyleId, and field code text is split by a compiled regular
 * expression whose match groups become toggle elements.
 */
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Notes;

internal sealed class DocumentWriter2
{
    /// <summary>
    /// Built once and shared by all instances. WriteMatch reads groups 1 to 22 by number, so those
    /// helpers must keep the same numbering as this pattern. Singleline lets '.' cross line breaks
    /// in multi-line field code.
    /// </summary>
    private static readonly Regex FormatPattern = new Regex(StringTable2.Lookup(-2076576198), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Document being exported.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;
    /// <summary>
    /// Hands out the sequential run, frame, paragraph, section, hyperlink and field ids that
    /// WriteElementStart turns into element ids.
    /// </summary>
    private readonly AttributeSource attributes;
    private readonly ImageContext imageContext;
    private readonly FieldWriter fieldWriter;
    /// <summary>
    /// WriteShape pushes each shape that does not start a block onto this stack.
    /// </summary>
    private readonly FlagStack flagStack;
    private readonly ParagraphPropertyWriter paragraphWriter;
    private readonly SectionColumnsWriter sectionWriter;

    /// <summary>
    /// Constructs an instance of this Writer.
    /// </summary>
    internal DocumentWriter2(OdtWriterVisitor doc,
        AttributeSource part,
        ImageContext charFormatter,
        FieldWriter frm,
        FlagStack shapeWriter,
        ParagraphPropertyWriter writer,
        SectionColumnsWriter sectionWriter)
    {
        this.visitor = doc;
        this.attributes = part;
        this.imageContext = charFormatter;
        this.fieldWriter = frm;
        this.flagStack = shapeWriter;
        this.paragraphWriter = writer;
        this.sectionWriter = sectionWriter;
    }

    internal void WriteDocument()
    {
        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();
        // Counters are reset before the pass and again after it, so each export starts from, and
        // leaves behind, the reset state.
        this.visitor.ResetCounters();
        this.visitor.SetLayoutMode(ExportFlags3.None);

        dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076582789));

        // Cleared before any section is visited, so no image state from an earlier export carries
        // into this one.
        this.imageContext.Reset();

        foreach (Section sect in this.visitor.GetDocument().Sections)
        {
            // The current section is set before Accept because callbacks read it through
            // GetCurrentSection, for example WriteParagraphPrefix and WriteSection when they
            // compute the section label.
            this.visitor.SetCurrentSection(sect);
            this.visitor.GetCurrentSection().Accept(this.visitor);
        }

        dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076582789));
        this.visitor.ResetCounters();
    }

    /// <summary>
    /// Output the run with shape.
    /// </summary>
    /// <param name="shape">Shape that should be saved.</param>
    /// <param name="isStartOfBlock">Whether this run is first in a block.</param>
    internal void WriteShape(ShapeBase shape, bool isStartOfBlock)
    {
        // A shape that starts a block is written as a run with a run id. Any other shape becomes a
        // frame with a frame id and a different kind value.
        string partId = isStartOfBlock ? this.attributes.NextRunId() : this.attributes.NextFrameId();

        string runTag = isStartOfBlock ?
            StringTable2.Lookup(-2076721033) : StringTable2.Lookup(-2076313213);

        this.WriteElementStart(partId, runTag, this.GetStyleId(shape));

        // Only block-start shapes carry run properties. Frame shapes are pushed on the flag stack
        // instead and may get a vertical text child.
        if (isStartOfBlock)
        {
            this.fieldWriter.WriteProperties(shape, shape.GetRunPr());
        }
        else
        {
            this.flagStack.Push(shape);
            this.WriteVerticalShapeStyle(shape);
        }

        // Closes the element opened by WriteElementStart; every Write method pairs with it through
        // the same tag key.
        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    private void WriteVerticalShapeStyle(ShapeBase shape)
    {
        if (IsVertical(shape))
        {
            AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();
            dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076584150));
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076585045),
                StringTable2.Lookup(-2076431105));
            dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076584150));
        }
    }

    /// <summary>
    /// Indicates whether shape is vertical.
    /// </summary>
    private static bool IsVertical(ShapeBase shape)
    {
        // Property key 136 holds the text direction as a boxed LayoutFlow. When it is unset (null)
        // the shape counts as horizontal, and only the two top-to-bottom flows count as vertical.
        object textDirection = shape.GetShapePr().GetValue(136);
        return textDirection != null && ((LayoutFlow)textDirection == LayoutFlow.TopToBottom
            || (LayoutFlow)textDirection == LayoutFlow.TopToBottomIdeographic);
    }

    /// <summary>
    /// Output the run with text.
    /// </summary>
    /// <param name="run">Run contains text that should be saved.</param>
    /// <param name="cdo">Extra information about the run.</param>
    internal void WriteRun(Run run, TextDiffState cdo)
    {
        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();

        // Two sibling elements are written. The first has a hyperlink id and no style, and its
        // child carries cdo.Owner; it is closed before the run element opens.
        this.WriteAttributeElement(this.attributes.NextHyperlinkId(), StringTable2.Lookup(-2076244821));

        dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076590020));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076576049), ValueConverter2.ToXmlValue(cdo.Owner));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076589992), StringTable2.Lookup(-2076810845));
        dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076590020));
        dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076576039));

        this.WriteElementStart(this.attributes.NextRunId(), StringTable2.Lookup(-2076721033), this.GetStyleId(run));
        // Run properties come from the first left run of cdo rather than from run itself, so
        // GetLeftRuns must hold at least one entry or indexing throws.
        this.fieldWriter.WriteProperties(run, cdo.GetLeftRuns()[0].RunProperties);

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Output the inline object.
    /// </summary>
    /// <param name="fieldStart">Inline that should be saved.</param>
    internal void WriteInline(Inline fieldStart)
    {
        // A deleted inline is dropped unless the visitor reports IsFontEmbedded or ImageContext
        // keeps the inline.
        if (this.IsSkippedDeletion(fieldStart))
            return;

        string rStyle = null;
        // When the inline has the Hyperlink character style while a heading is open, rStyle stays
        // null and no resolved style is passed.
        if (!this.IsHyperlinkStyled(fieldStart))
        {
            rStyle = this.GetStyleId(fieldStart);
        }

        string partId = this.attributes.NextRunId();
        this.WriteElementStart(partId, StringTable2.Lookup(-2076721033), rStyle);
        this.fieldWriter.WriteProperties(fieldStart, fieldStart.GetRunPr());

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Gets the style of the given <paramref name="node"/>.
    /// </summary>
    internal Style ResolveStyle(IPropertyStore node)
    {
        // The type checks run in this order; any node that matches none of them is cast to Inline,
        // so an unrelated type throws InvalidCastException.
        if (node is Style)
            return (Style)node;

        if (node is Paragraph)
            return GetParagraphStyle(this.visitor, (Paragraph)node);

        if (node is Footnote)
            return ((Footnote)node).ParentParagraph.GetParaStyle();

        if (node is Shape || node is GroupShape)
            return GetShapeStyle(node);

        Inline inline = (Inline)node;
        // A CellStyleInfo stored under key 10010 may carry a style index under key 1000. That
        // index, looked up in the visitor's document, takes priority over the run's named style.
        CellStyleInfo rPrChange = (CellStyleInfo)inline.GetRunPr().GetValue(10010);
        if (rPrChange != null)
        {
            object styleId = rPrChange.GetProperties().GetValue(1000);
            if (styleId != null)
            {
                Style stl = this.visitor.GetDocument().Styles.GetByIstd((int)styleId, 0);
                // DefaultParagraphFont is treated like no style, so resolution falls through to
                // the run's style name.
                if (stl != null && stl.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
                    return stl;
            }
        }

        // The name lookup uses the inline's own document, whereas the index lookup above uses the
        // visitor's document. DefaultParagraphFont again yields null.
        Style style = inline.Document.Styles.GetByName(inline.GetRunPr().GetStyleName(), false);
        if (style != null && style.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
            return style;

        return null;
    }

    private static Style GetParagraphStyle(OdtWriterVisitor doc, Paragraph para)
    {
        // Same key 10010 and 1000 lookup as for inlines, but the style found by index is returned
        // as is, even when GetByIstd returns null. GetParaStyle is used only when no index is
        // stored.
        CellStyleInfo rPrChange = (CellStyleInfo)para.GetParaPr().GetValue(10010);
        if (rPrChange != null)
        {
            object styleId = rPrChange.GetProperties().GetValue(1000);
            if (styleId != null)
            {
                return doc.GetDocument().Styles.GetByIstd((int)styleId, 0);
            }
        }

        return para.GetParaStyle();
    }

    private static Style GetShapeStyle(IPropertyStore node)
    {
        ShapeBase shape = (ShapeBase)node;
        Paragraph cpv = shape.ParentParagraph;
        // A shape inside a group takes its style from the group's parent paragraph, which replaces
        // the shape's own parent paragraph. When neither paragraph exists the result is null.
        GroupShape groupShape = shape.ParentNode as GroupShape;
        if (groupShape != null)
        {
            cpv = groupShape.ParentParagraph;
        }

        if (cpv != null)
            return cpv.GetParaStyle();
        
        return null;
    }

    private bool IsSkippedDeletion(Inline inline)
    {
        return inline.IsDeleteRevision && !this.visitor.IsFontEmbedded()
            && !ImageContext.IsKept(inline);
    }

    private bool IsHyperlinkStyled(Inline run)
    {
        return run.GetCharacterStyle().StyleIdentifier == StyleIdentifier.Hyperlink && this.visitor.IsHeadingOpen();
    }

    /// <summary>
    /// Write a comment.
    /// </summary>
    /// <param name="cmt"></param>
    internal void WriteComment(Comment cmt)
    {
        // A deleted comment is skipped unless fonts are embedded. Its style and node come from the
        // parent paragraph, while its run properties come from the comment itself.
        if (cmt.IsDeleteRevision && !this.visitor.IsFontEmbedded())
            return;

        string partId = this.attributes.NextRunId();
        this.WriteElementStart(partId, StringTable2.Lookup(-2076721033), this.GetStyleId(cmt.ParentParagraph));
        this.fieldWriter.WriteProperties(cmt.ParentParagraph, cmt.GetRunPr());

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Write a footnote
    /// </summary>
    /// <param name="fn"></param>
    internal void WriteFootnote(Footnote fn)
    {
        string partId = this.attributes.NextRunId();
        // ResolveStyle's Footnote branch makes this the parent paragraph's style.
        this.WriteElementStart(partId, StringTable2.Lookup(-2076721033), this.GetStyleId(fn));

        this.fieldWriter.WriteProperties(fn, fn.GetRunPr());

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Write a style.
    /// </summary>
    /// <param name="style"></param>
    internal void WriteStyle(Style style)
    {
        // Table styles are never written, and neither is a style whose XML value fails
        // StringHelper.IsValid.
        if (style.Type == StyleType.Table)
            return;

        string reference = ValueConverter2.ToXmlValue(style);
        if (!StringHelper.IsValid(reference))
            return;

        // Because the node is a Style, GetStyleId returns the base style's reference here, or null
        // when there is no base style.
        this.WriteElementStart(reference, ValueConverter2.ToXmlValue(style.Type), this.GetStyleId(style));

        ParagraphFormatData2 spr = style.GetParaPr();

        // Outline levels are written one-based as (int)level + 1, so an enum value of 0 is written
        // as 1. BodyText writes no attribute.
        if (spr.GetOutlineLevel() != OutlineLevel.BodyText)
        {
            this.visitor.GetContentWriter().WriteIntAttribute(StringTable2.Lookup(-2076576016), (int)spr.GetOutlineLevel() + 1);
        }

        // Character styles carry no paragraph properties, only run properties.
        if (style.Type != StyleType.Character)
        {
            this.paragraphWriter.WriteNode(style, spr);
        }

        this.fieldWriter.WriteProperties(style, style.GetRunPr());

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Write a paragraph. Paragraph formatting.
    /// </summary>
    /// <param name="para"></param>
    public void WriteParagraphFormat(Paragraph para)
    {
        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();

        ParagraphFormatData2 toc = para.GetParaPr(); 
        
        string partId = this.attributes.NextFrameId();
        // Writes a frame element with a fixed style reference. Its child holds fixed attribute
        // values plus the paragraph's alignment and relative positions in both directions.
        this.WriteElementStart(partId, StringTable2.Lookup(-2076313213), StringTable2.Lookup(-2077113310));

        dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076299739));

        // Write the paragraph's properties.
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579562), StringTable2.Lookup(-2076936680));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076299575), StringTable2.Lookup(-2076936680));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579580), StringTable2.Lookup(-2076936680));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579544), StringTable2.Lookup(-2076936680));

        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579503), StringTable2.Lookup(-2076936680));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579516), StringTable2.Lookup(-2076936680));

        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076303306), ValueConverter2.ToXmlValue(toc.GetHorizontalAlignment()));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076303333), ValueConverter2.ToXmlValue(toc.GetRelativeHorizontalPosition()));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579474), ValueConverter2.ToXmlValue(toc.GetVerticalAlignment()));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579435), ValueConverter2.ToXmlValue(toc.GetRelativeVerticalPosition()));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579396), StringTable2.Lookup(-2076897058));

        // This extra attribute is written only for TopBottom wrapping.
        if (toc.GetWrapType() == WrapType.TopBottom)
        {
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579367), StringTable2.Lookup(-2076936680));
        }

        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579384), StringTable2.Lookup(-2076299716));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579341), StringTable2.Lookup(-2076897078));
        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579809), StringTable2.Lookup(-2076897078));

        dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076299739));

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Write the paragraph itself.
    /// </summary>
    private void WriteParagraph(Paragraph para)
    {
        // In round-trip mode without embedded fonts, paragraphs inside a deleted comment are not
        // written at all.
        if (this.IsInDeletedComment(para))
            return;

        // BeginParagraph runs before the id and the count are read, so the count at the next check
        // already includes this paragraph.
        this.attributes.BeginParagraph();
        string partId = this.attributes.NextParagraphId();
        this.WriteElementStart(partId, StringTable2.Lookup(-2076890679), this.GetStyleId(para));

        // True only when the attribute source counts this paragraph as its first and the
        // paragraph's section is the last one, for example the first paragraph of a single-section
        // document.
        bool omitEmptyParagraph = (this.attributes.GetParagraphCount() == 1 && para.ParentSection.IsLastSection());
        // The section prefix attribute goes on right after the start tag, before any child element
        // such as the fill properties is written.
        this.WriteParagraphPrefix(para, omitEmptyParagraph, false);

        this.WriteFillProperties(para.GetRunPr());

        this.paragraphWriter.WriteNode(para, para.GetParaPr());
        this.fieldWriter.WriteProperties(para, para.GetRunPr());

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    private bool IsInDeletedComment(Paragraph para)
    {
        if (!this.visitor.IsRoundTrip())
            return false;
        
        if (this.visitor.IsFontEmbedded())
            return false;

        Comment comment = para.ParentNode as Comment;
        return comment != null && comment.IsDeleteRevision;
    }

    /// <summary>
    /// Writes the section properties if needed.
    /// </summary>
    internal void WriteParagraphPrefix(Paragraph para, bool omitEmptySectionPar, bool cleanSectionPr)
    {
        // True when para is non-null, has no previous break, its section starts continuously, and
        // its page size differs from that of the previous sibling section, which may be null.
        bool addsInternalTable = para != null && para.GetPreviousBreak() == null
            && para.ParentSection.PageSetup.SectionStart == SectionStart.Continuous
            && !OdtWriterVisitor.HasSamePageSize(para.ParentSection, para.ParentSection.PreviousSibling as Section);

        // The prefix is written only when fonts are not embedded and at least one of three
        // conditions holds: the body start page is open, omitEmptySectionPar is set, or
        // addsInternalTable is true. With all three false the method returns.
        if ((!this.visitor.IsBodyStartPage() && !omitEmptySectionPar && !(addsInternalTable)) || this.visitor.IsFontEmbedded())
        {
            return;
        }
        string partId = DocumentWriter2.SectionLabel(this.visitor, this.visitor.GetCurrentSection());
        // A null label (the first section in paginated mode) is replaced by the fixed default. The
        // exception is when cleanSectionPr is true and omitEmptySectionPar is false; then null is
        // written.
        if (partId == null && (!cleanSectionPr || omitEmptySectionPar))
        {
            partId = StringTable2.Lookup(-2077113310);
        }
        this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076579836), partId);
        // Clearing the flag means later paragraphs get the prefix only through omitEmptySectionPar
        // or addsInternalTable.
        this.visitor.SetBodyStartPage(false);
    }

    internal static string SectionLabel(OdtWriterVisitor exporter, Section section)
    {
        // Every section other than the first gets a label formatted with its index, so the third
        // section passes 2. The first section gets null in paginated mode and the fixed default
        // otherwise.
        int idx = exporter.GetDocument().Sections.IndexOf(section);

        if (idx != 0)
        {
            return string.Format(StringTable2.Lookup(-2076579801), idx);
        }

        if (exporter.IsPaginated())
            return null;

        return StringTable2.Lookup(-2077113310);
    }

    /// <summary>
    /// Write a paragraph. Run level.
    /// </summary>
    internal void WriteParagraphWithFlags(Paragraph para, bool extraOutput, bool skipComments)
    {
        // Both paragraph writer flags are set only while this one paragraph is written, and are
        // cleared to false afterwards.
        this.paragraphWriter.SetInCell(extraOutput);
        this.paragraphWriter.SetNested(skipComments);
        this.WriteParagraph(para);
        this.paragraphWriter.SetInCell(false);
        this.paragraphWriter.SetNested(false);
    }

    /// <summary>
    /// Write a section.
    /// </summary>
    internal void WriteSection(Section section)
    {
        this.WriteElementStart(this.attributes.NextSectionId(), StringTable2.Lookup(-2076890855), null);

        // The label is written only for sections that start a new page, and it is computed from
        // the visitor's current section rather than the parameter.
        if (OdtWriterVisitor.StartsNewPage(section))
        {
            string partId = DocumentWriter2.SectionLabel(this.visitor, this.visitor.GetCurrentSection());
            this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076579836), partId);
        }

        this.sectionWriter.WriteSection(section);

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Write a list level.
    /// </summary>
    internal void WriteListLevel(ListLevel listLevel, List list, string id)
    {
        // A list level with no run properties, as judged by the field writer, produces no element.
        if (!this.fieldWriter.HasProperties(null, listLevel.GetRunPr()))
        {
            return;
        }

        Style style = this.visitor.GetDocument().Styles.GetByName(list.GetListDefinition().GetStyleName(), false);

        // A missing list style, or the NoList style, gives an empty style reference instead of a
        // style value.
        string listStyle = DocumentWriter2.IsDefaultListStyle(style) ? string.Empty : ValueConverter2.ToXmlValue(style);

        this.WriteElementStart(id, StringTable2.Lookup(-2076721033), listStyle);

        this.fieldWriter.WriteProperties(false);

        this.visitor.GetContentWriter().WriteEndElement(StringTable2.Lookup(-2076576039));
    }

    private static bool IsDefaultListStyle(Style style)
    {
        return style == null || style.StyleIdentifier == StyleIdentifier.NoList;
    }

    private void WriteElementStart(string externalPart, string attrValue, string attrStyle)
    {
        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();

        // Opens the element that every caller later closes with the same tag key. The id is made
        // unique first, and the style name is escaped before it is written.
        dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076576039));

        dpwLeaf2.WriteIdAttribute(this.GetUniqueId(externalPart));

        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579765), attrValue);

        dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579720), FormatHelper3.EscapeXmlName(attrStyle));
    }

    private string GetUniqueId(string externalPart)
    {
        string idRef = externalPart;

        // Ids are not deduplicated in paginated mode.
        if (this.visitor.IsPaginated())
            return idRef;

        IndexedList<string> listOfSavedIds = this.visitor.GetStringCache();

        // The suffix counter restarts at 0 on each call. Each candidate is formatted from the
        // original externalPart and i, and the loop runs until the cache lacks it.
        int i = 0;
        //Create new id string until we find an unique one.
        while (listOfSavedIds.Contains(idRef))
        {
            idRef = string.Format(StringTable2.Lookup(-2076934775), externalPart, i++);
        }
        // The chosen id is appended to the cache so that later calls treat it as taken.
        listOfSavedIds.Insert(listOfSavedIds.GetCount(), idRef);

        return idRef;
    }

    internal void WriteAttributeElement(string type, string id)
    {
        // The first argument becomes the id base and the second the kind value, regardless of the
        // parameter names.
        this.WriteElementStart(type, id, null);
    }

    internal void WriteInstruction(string itm)
    {
        // The element is left open; the caller must write its end element.
        this.visitor.GetContentWriter().WriteStartElement(StringTable2.Lookup(-2076579686));
        this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076579765), itm);
    }

    /// <summary>
    /// Gets style from node and returns its id.
    /// </summary>
    private string GetStyleId(IPropertyStore node)
    {
        Style style = this.ResolveStyle(node);

        if (style == null)
            return null;

        // Non-style nodes get the reference of their resolved style. A Style node instead gets its
        // base style's reference, or null when it has no base.
        if (!(node is Style))
            return ValueConverter2.ToXmlValue(style);

        Style baseStyle = style.Styles.GetByName(style.GetBaseStyleName(), false);

        if (baseStyle == null)
            return null;

        return ValueConverter2.ToXmlValue(baseStyle);
    }

    internal void WriteFieldCode(string styleId)
    {
        // The argument is the field code text that the pattern is run over. Invalid text writes
        // nothing.
        if (!StringHelper.IsValid(styleId))
            return;

        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();

        dpwLeaf2.WriteStartElement(StringTable2.Lookup(-2076579712));
        dpwLeaf2.WriteIdAttribute(this.attributes.NextFieldId());
        // Two fixed attributes are added when any of the three values on the Normal style's run
        // properties equals 127.
        if (this.HasDefaultCharacterAttributes())
        {
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579672), StringTable2.Lookup(-2076897078));
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076579637), StringTable2.Lookup(-2076356730));
        }
        foreach (Match m in DocumentWriter2.FormatPattern.Matches(styleId))
        {
            this.WriteMatch(m);
        }

        dpwLeaf2.WriteEndElement(StringTable2.Lookup(-2076579712));
    }

    private void WriteMatch(Match m)
    {
        // The call order fixes the order of the child elements: group 2, then 3/4, 5-8, 11/12,
        // 13-16, 17/18, 19/20, 9/10, then group 1, then the bookmark.
        this.WriteGroup2Element(m);
        this.WriteGroups3And4(m);
        this.WriteGroups5To8(m);
        this.WriteGroups11And12(m);
        this.WriteGroups13To16(m);
        this.WriteGroups17And18(m);
        this.WriteGroups19And20(m);
        this.WriteGroups9And10(m);
        if (StringHelper.IsValid(m.Groups[1].Value))
        {
            this.visitor.GetContentWriter().WriteEmptyElement(StringTable2.Lookup(-2076579600));
        }

        // Groups 21 and 22 are joined; a group that did not match contributes an empty Value.
        string bookmark = DocumentWriter2.ParseBookmarkName(m.Groups[21].Value + m.Groups[22].Value);
        if (StringHelper.IsValid(bookmark))
        {
            this.visitor.GetContentWriter().WriteElementString(StringTable2.Lookup(-2076579611), bookmark);
        }
    }

    /// <summary>
    /// Parses the bookmark name.
    /// </summary>
    private static string ParseBookmarkName(string bookmark)
    {
        // A quoted name has its outer single quotes stripped before one table string is replaced
        // by another, so 'My Mark' becomes My Mark.
        if (bookmark.Length >= 2 && bookmark[0] == '\'' && bookmark[bookmark.Length - 1] == '\'')
            return bookmark.Substring(1, bookmark.Length - 2).Replace(StringTable2.Lookup(-2076309812), StringTable2.Lookup(-2076845273));

        // Otherwise each backslash is dropped and the next character is kept as is. a\b gives ab,
        // a\\b gives a\b, and a trailing lone backslash vanishes.
        StringBuilder sb = new StringBuilder(bookmark.Length);
        bool escaped = false;
        foreach (char ch in bookmark)
        {
            if (!escaped && ch == '\\')
                escaped = true;
            else
            {
                sb.Append(ch);
                escaped = false;
            }
        }
        return sb.ToString();
    }

    private bool HasDefaultCharacterAttributes()
    {
        FontProperties inherentInDoc = this.visitor.GetDocument().Styles[StyleIdentifier.Normal].GetRunPr();
        return inherentInDoc.GetValueA() == 127 || inherentInDoc.GetValueB() == 127 || inherentInDoc.GetValueC() == 127;
    }

    private void WriteGroup2Element(Match m)
    {
        if (StringHelper.IsValid(m.Groups[2].Value))
        {
            this.visitor.GetContentWriter().WriteEmptyElement(StringTable2.Lookup(-2076579061));
        }
    }

    private void WriteGroups3And4(Match m)
    {
        this.WriteToggleElement(StringTable2.Lookup(-2076579014), StringHelper.IsValid(m.Groups[4].Value), StringHelper.IsValid(m.Groups[3].Value));
    }

    private void WriteGroups5To8(Match m)
    {
        GroupCollection groups = m.Groups;
        // Applicable when group 8 or 6 matched, set when group 7 or 5 matched, and zero flag when
        // group 6 or 5 matched. If only group 6 matched, the element is written with the zero
        // attribute but not the set attribute.
        this.WriteToggleElement(StringTable2.Lookup(-2076579032), StringHelper.IsValid(groups[8].Value) || StringHelper.IsValid(groups[6].Value),
            StringHelper.IsValid(groups[7].Value) || StringHelper.IsValid(groups[5].Value), StringHelper.IsValid(groups[6].Value) || StringHelper.IsValid(groups[5].Value));
    }

    private void WriteGroups11And12(Match m)
    {
        this.WriteToggleElement(StringTable2.Lookup(-2076578979), StringHelper.IsValid(m.Groups[12].Value), StringHelper.IsValid(m.Groups[11].Value));
    }

    private void WriteGroups9And10(Match m)
    {
        this.WriteToggleElement(StringTable2.Lookup(-2076578996), StringHelper.IsValid(m.Groups[10].Value), StringHelper.IsValid(m.Groups[9].Value));
    }

    private void WriteGroups13To16(Match m)
    {
        GroupCollection groups = m.Groups;
        // Applicable when group 14 or 16 matched, set when group 13 or 15 matched.
        this.WriteToggleElement(StringTable2.Lookup(-2076578965), StringHelper.IsValid(groups[14].Value) || StringHelper.IsValid(groups[16].Value),
            StringHelper.IsValid(groups[13].Value) || StringHelper.IsValid(groups[15].Value));
    }

    private void WriteGroups17And18(Match m)
    {
        this.WriteToggleElement(StringTable2.Lookup(-2076578920), StringHelper.IsValid(m.Groups[18].Value), StringHelper.IsValid(m.Groups[17].Value));
    }

    private void WriteGroups19And20(Match m)
    {
        this.WriteToggleElement(StringTable2.Lookup(-2076578941), StringHelper.IsValid(m.Groups[20].Value), StringHelper.IsValid(m.Groups[19].Value));
    }

    /// <summary>
    /// Writes an element when it is applicable or set.
    /// </summary>
    /// <param name="styleName">Name of the element.</param>
    /// <param name="itmIsApplicable">Whether the element should be written.</param>
    /// <param name="itm">Whether the element is set.</param>
    private void WriteToggleElement(string styleName, bool itmIsApplicable, bool itm)
    {
        this.WriteToggleElement(styleName, itmIsApplicable, itm, false);
    }

    private void WriteToggleElement(string styleName, bool itmIsApplicable, bool itm, bool itmIsZero)
    {
        // Nothing is written when the element is neither applicable nor set. Otherwise set adds
        // one attribute and itmIsZero adds another.
        if (!itmIsApplicable && !itm)
            return;
        AttributeWriter2 dpwLeaf2 = this.visitor.GetContentWriter();
        dpwLeaf2.WriteStartElement(styleName);
        if (itm)
        {
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076578890), StringTable2.Lookup(-2076734177));
        }
        if (itmIsZero)
        {
            dpwLeaf2.WriteAttribute(StringTable2.Lookup(-2076578853), StringTable2.Lookup(-2076897078));
        }
        dpwLeaf2.WriteEndElement(styleName);
    }

    private void WriteFillProperties(FontProperties textStyle)
    {
        // Key 830 holds an optional FillStyle3; without one no element is written.
        FillStyle3 fontInfo = (FillStyle3)textStyle[830];
        if (fontInfo == null)
            return;
        this.visitor.GetContentWriter().WriteStartElement(StringTable2.Lookup(-2076578866));
        this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076299575), ValueConverter2.ToXmlValue(fontInfo.GetFillType()));
        this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076578833), FormatHelper3.FormatColor(fontInfo.ForeColor().ToColor()));
        // The opacity attribute is written only when ForeOpacity is not 1. The value passed is 1 −
        // opacity, so an opacity of 0.25 passes 0.75 to UnitConverter.ToPercent.
        if (!MathUtil.AreEqual(fontInfo.ForeOpacity(), 1))
        {
            this.visitor.GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076579311), FormatHelper3.FormatOpacity(UnitConverter.ToPercent(1 - fontInfo.ForeOpacity())));
        }
        this.visitor.GetContentWriter().WriteEndElement();
    }
}
