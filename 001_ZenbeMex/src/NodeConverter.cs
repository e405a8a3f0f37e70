/*
 * Turns document nodes into layout elements. ConvertBlock handles rows and paragraphs and picks a
 * formatter for document, section or cell ends; ConvertPlainParagraph and ConvertInline handle
 * paragraph marks and inline nodes; the static CreateElement maps numeric symbols to element
 * objects. Converted elements get style data from the LayoutConverter built in the constructor and
 * are passed to the layout collector when one exists. Comment start, end and body nodes with the
 * same id share one CommentSlots entry. A static flag set by every constructor changes how two
 * symbols are built for all callers, so the most recently constructed converter decides.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Settings;
using ZenbeMex.Tables;

internal sealed class NodeConverter
{
    private readonly CompatibilityOptions compatibilityOptions;
    private readonly LayoutConverter layoutEngine;
    private readonly LayoutOptions2 options;
    private readonly LayoutContext4 context;
    private readonly ElementFactory2 elementFactory;
    private bool suppressSpacing;
    private bool keepWithNext;
    private bool cellOpen;
    private bool inTextBox;
    /// <summary>
    /// Static, so it is shared by all instances and by the static CreateElement; each constructor
    /// overwrites it.
    /// </summary>
    private static bool useFallbackElements;
    private readonly Dictionary<Descriptor3, LayoutInfo3> styleCache = new Dictionary<Descriptor3, LayoutInfo3>();
    /// <summary>
    /// Comment marker contexts indexed by comment id, created on first use by GetCommentSlots.
    /// </summary>
    private readonly NodeList2<CommentSlots> commentSlots = new NodeList2<CommentSlots>();
    private readonly List<LayoutNode11> nodes = new List<LayoutNode11>();

    internal NodeConverter(Document document, LayoutOptions2 options, LayoutContext4 context)
    {
        this.context = context;
        this.options = options;
        // GetLayoutOptions returns the context argument and GetFontProvider returns the options
        // argument, so both collaborators receive context first and options second.
        layoutEngine = new LayoutConverter(document, GetLayoutOptions(), GetFontProvider());
        elementFactory = new ElementFactory2(GetLayoutOptions(), GetFontProvider());
        compatibilityOptions = document.CompatibilityOptions;
        string sectionsTypeName = document.Sections.GetType().Name;
        // Compares a hash of the Sections collection's runtime type name with a fixed value; any
        // other name turns the fallback elements on.
        useFallbackElements = GetNameHash(sectionsTypeName) != -840049743;
    }

    internal ParagraphFormatter ConvertBlock(Node node)
    {
        ParagraphFormatter result;
        if (NodeType.Row == node.NodeType)
        {
            result = this.CreateRowFormatter((Row) node);
        }
        else
        {
            var paragraph = (Paragraph) node;
            // The end-marker checks below apply only when fhgb() returns null; otherwise only the
            // cell-end test can pick a special formatter.
            bool isFirstParagraph = paragraph.fhgb() == null;
            // Order matters: a paragraph that passes both the document-end and the section-end
            // tests gets the document-end formatter.
            if (isFirstParagraph && (paragraph.IsEndOfHeaderFooter || paragraph.fhlz() ||
                                     paragraph.IsEndOfDocument))
                result = this.CreateDocumentEndFormatter(paragraph);
            else if (isFirstParagraph && (paragraph.IsEndOfSection || paragraph.fhlw() ||
                                          paragraph.fhlx() || paragraph.fhly()))
                result = this.CreateSectionEndFormatter(paragraph);
            else if (paragraph.IsEndOfCell)
                result = this.CreateCellEndFormatter(paragraph);
            else
                result = new ParagraphFormatter(21537, paragraph);
        }

        // Props are built after the formatter is chosen so that its shading and section format can
        // adjust them below.
        var blockBoxStyle = this.GetLayoutEngine().BuildNodeProps(node, true);
        result.SetSectionFormat(ParagraphFormat2.bhye(GetElementFactory().dnzd(node)));
        // Rows pass the row shading's eflh() to dryz; other paragraphs, except cell ends, force
        // dryz(false) when the section format's shading reports cbte().
        if (node.NodeType == NodeType.Row)
            blockBoxStyle.dryz(result.GetShading().eflh());
        else if (!((Paragraph) node).IsEndOfCell && result.GetSectionFormat().GetShading().cbte())
            blockBoxStyle.dryz(false);

        result.faqm(LayoutInfo3.drzb(blockBoxStyle));
        result.farg(NodeFilter2.ehsd(node));
        this.RegisterNode(node, result);
        // Every block conversion clears the suppress-spacing flag, so callers must set it again
        // for each block that needs it.
        this.SetSuppressSpacing(false);
        return result;
    }

    internal ListParagraphBuilder ConvertPlainParagraph(Node node)
    {
        var paragraph = (Paragraph) node;
        // Uses paragraph-level props rather than BuildNodeProps, and the result is not passed to
        // RegisterNode.
        LayoutInfo3 paragraphMarkBoxStyle = this.GetLayoutEngine().BuildParagraphProps(paragraph);
        var result = new ListParagraphBuilder(paragraph);
        result.faqm(LayoutInfo3.drzb(paragraphMarkBoxStyle));
        result.farg(NodeFilter2.ehsd(paragraph));
        return result;
    }

    internal LayoutNode11 ConvertInline(Node node, bool isInline)
    {
        LayoutNode11 result;
        switch (node.NodeType)
        {
            case NodeType.SmartTag:
                // SmartTag yields null and is neither styled nor registered, so callers must
                // handle null.
                return null;
            case NodeType.StructuredDocumentTag:
                result = new SdtWrapper((StructuredDocumentTag) node);
                break;
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
                result = new BookmarkElement2(node);
                break;
            case NodeType.CommentRangeStart:
                // Start, end and comment nodes with the same dvxb() id share one CommentSlots,
                // each adding its own part.
                result = this.GetCommentSlots(((ISizeInfo) node).dvxb()).AddPart(CommentMarkerKind.HighlightStart);
                break;
            case NodeType.CommentRangeEnd:
                result = this.GetCommentSlots(((ISizeInfo) node).dvxb()).AddPart(CommentMarkerKind.HighlightEnd);
                break;
            case NodeType.Comment:
            {
                CommentSlots commentMarksContext = this.GetCommentSlots(((ISizeInfo) node).dvxb());
                commentMarksContext.SetComment((Comment) node);
                result = commentMarksContext.AddPart(CommentMarkerKind.TextBegin);
                break;
            }
            case NodeType.Footnote:
                result = new FootnoteItem((Footnote) node);
                break;
            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
            case NodeType.FieldEnd:
                result = new FieldCharElement((FieldChar) node);
                break;
            case NodeType.FormField:
                result = new FormFieldElement((FormField) node);
                break;
            case NodeType.GroupShape:
            case NodeType.Shape:
            case NodeType.OfficeMath:
                // faqm is called here with the shape conversion and again after the switch with
                // the BuildNodeProps result.
                result = new TextboxNode(node);
                result.faqm(GetLayoutEngine().ConvertNodeToOne(node));
                break;
            default:
                throw new ArgumentException("Not supported inline node", nameof(node));
        }

        result.farg(NodeFilter2.ehsd(node));
        result.faqm(LayoutInfo3.drzb(GetLayoutEngine().BuildNodeProps(node, isInline)));
        this.RegisterNode(node, result);
        return result;
    }

    internal static LayoutNode11 CreateElement(int symbol, string text, ElementContext2 elementContext, Inline inline)
    {
        // Remap order matters: 21514 becomes 21513 when inline.fgfg().dhcd() is nonzero, and 21537
        // becomes 21514 only afterwards, so a 21537 input never reaches 21513. inline must be
        // non-null for a 21514 input.
        if (symbol == 21514 && inline.fgfg().dhcd() != 0)
            symbol = 21513;
        if (symbol == 21537)
            symbol = 21514;
        switch (symbol)
        {
            // 12803 and 10754 swap roles with the static flag: with it set, 12803 gives an
            // ExtentItem and 10754 the InlineFactory.bipi result; otherwise 12803 gives bipi and
            // 10754 an IMeasurable sized by text.Length.
            case 12803:
                if (useFallbackElements)
                    return new ExtentItem(text, elementContext);
                return InlineFactory.bipi(inline);
            case 10754:
                if (useFallbackElements)
                    return InlineFactory.bipi(inline);
                return new IMeasurable(text.Length);
            case 21513:
            case 21514:
            case 21515:
            case 21779:
            case 21788:
                return new ParagraphFormatter(symbol, null);
            case 9238:
            case 9250:
            case 9251:
            case 9747:
            case 9752:
            case 9753:
            case 10768:
            case 10769:
            case 10770:
            case 10782:
            case 10783:
            case 10784:
            case 10785:
            case 11284:
            case 11285:
            case 11799:
                // All sixteen symbols above share the SpecialCharRun type, which keeps the symbol.
                return new SpecialCharRun(symbol);
            case 9754:
                return new FieldElement(text);
            case 9217:
            {
                // text must be non-empty here. Only a SpecialChar inline whose first character has
                // code 5 or 2 gives a CellNode3; every other 9217 case gives an ExtentItem.
                bool commentRefCharCondition = text[0] == 5 || text[0] == 2;
                if ((inline != null && inline.NodeType == NodeType.SpecialChar) & commentRefCharCondition)
                    return new CellNode3(inline);
                return new ExtentItem(text, elementContext);
            }
            case 9244:
                return new BreakElement();
            case 9245:
                return new TabElement();
            default:
                throw new InvalidOperationException("Not supported inline symbol " + symbol);
        }
    }

    private ParagraphFormatter CreateDocumentEndFormatter(Paragraph paragraph)
    {
        // Numbering and paragraph properties are filled only when fhfs() is a Body, whose parent
        // is then cast to Section.
        var result = new ParagraphFormatter(21639, paragraph);
        if (paragraph.fhfs() is Body)
        {
            result.SetNumbering(LayoutSettings.Materialize(GetLayoutEngine().ConvertDocumentProps(paragraph.fhfu())));
            result.SetParagraphProperties(PageSetup3.exge(GetLayoutEngine().ConvertSectionProps((Section) paragraph.fhfs().ParentNode)));
        }

        return result;
    }

    private ParagraphFormatter CreateSectionEndFormatter(Paragraph paragraph)
    {
        // Same as the document-end case, but with symbol 21857 and no numbering.
        var result = new ParagraphFormatter(21857, paragraph);
        if (paragraph.fhfs().NodeType == NodeType.Body)
            result.SetParagraphProperties(PageSetup3.exge(GetLayoutEngine().ConvertSectionProps((Section) paragraph.fhfs().ParentNode)));
        return result;
    }

    private ParagraphFormatter CreateRowFormatter(Row row)
    {
        // The last row uses 21595 and also gets table props from its parent cast to Table; other
        // rows use 21586. The formatter is tied to the last paragraph of the row's last cell.
        var result = new ParagraphFormatter(row.IsLastRow ? 21595 : 21586, row.LastCell.LastParagraph);
        result.SetShading(GetLayoutEngine().ConvertRowProps(row));
        if (row.IsLastRow)
        {
            var table = (Table) row.fhfs();
            result.SetFrame(GetLayoutEngine().ConvertTableProps(table));
        }

        return result;
    }

    private ParagraphFormatter CreateCellEndFormatter(Paragraph paragraph)
    {
        var result = new ParagraphFormatter(21577, paragraph);
        result.SetBorders(GetLayoutEngine().ConvertCellParagraph(paragraph));
        return result;
    }

    private void RegisterNode(Node node, LayoutNode11 element)
    {
        // Registration is optional: when asqs() returns no collector, the element is not recorded.
        LayoutCollector layoutCollector = GetFontProvider().asqs();
        if (layoutCollector != null)
            layoutCollector.fggr(node, element);
    }

    private CommentSlots GetCommentSlots(int commentId)
    {
        // A null entry means the id has not been seen yet, so a new CommentSlots is stored with
        // abdr.
        CommentSlots result = commentSlots[commentId];
        if (result == null)
        {
            result = new CommentSlots();
            commentSlots.abdr(commentId, result);
        }
        return result;
    }

    private static bool HasContent(Inline inline, string text)
    {
        // Run nodes test their text with StringHelper.dwlf; other inlines need fcve() above zero.
        return inline.NodeType == NodeType.Run && StringHelper.dwlf(text) ||
               (inline.NodeType != NodeType.Run && inline.fcve() > 0);
    }

    private static int GetNameHash(string value)
    {
        // Null gets a fixed value. Otherwise the seed is XORed with each char times 37 to the
        // power of its index, wrapping on overflow in the default unchecked context. E.g. "A" (65)
        // changes only the low 7 bits: 1398191914 ^ 65 = 1398191979.
        if (value == null)
            return 70609730;
        int hash = 1398191914;
        int factor = 1;
        for (int i = 0; i < value.Length; i++)
        {
            hash ^= value[i] * factor;
            factor *= 37;
        }
        return hash;
    }

    internal CompatibilityOptions GetCompatibilityOptions() => compatibilityOptions;

    internal LayoutConverter GetLayoutEngine() => layoutEngine;

    internal LayoutOptions2 GetFontProvider() => options;

    internal LayoutContext4 GetLayoutOptions() => context;

    internal ElementFactory2 GetElementFactory() => elementFactory;

    /// <summary>
    /// These flags are plain storage read and written by callers; inside this class only
    /// ConvertBlock changes one, resetting suppressSpacing.
    /// </summary>
    internal bool IsSuppressSpacing() => suppressSpacing;

    internal void SetSuppressSpacing(bool value) => suppressSpacing = value;

    internal bool IsKeepWithNext() => keepWithNext;

    internal void SetKeepWithNext(bool value) => keepWithNext = value;

    internal bool IsCellOpen() => cellOpen;

    internal void SetCellOpen(bool value) => cellOpen = value;

    internal bool IsInTextBox() => inTextBox;

    internal void SetInTextBox(bool value) => inTextBox = value;
}
