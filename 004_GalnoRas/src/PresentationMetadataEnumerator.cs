/*
 * Turns a presentation into a pull stream of XML-like tags, one slide at a time. Read drains a
 * queue of pending tags. When the queue is empty, it advances the slide range and fills the queue
 * with the next slide's tags, returning null at the end. Each slide becomes a section holding its
 * shapes, tables, paragraphs, lists, hyperlinks and runs. A document element wraps them all, and
 * presentation sections add named outer sections. The tag queue, the remaining-sections queue and
 * the slide range are the state that Reset rebuilds.
 */
using System;
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Parser.Data;

internal sealed class PresentationMetadataEnumerator : IChangeSession, IDisposable
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IntRangeEnumerator slideRange;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Queue<XmlTag> tags;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private Queue<ISection> sections;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private Presentation presentation;

    public PresentationMetadataEnumerator(Presentation presentation)
    {
        if (presentation == null)
        {
            throw new global::System.ArgumentNullException("presentation");
        }
        this.presentation = presentation;
        slideRange = new IntRangeEnumerator(0, presentation.Slides.Count - 1);
        tags = new Queue<XmlTag>();
        LoadSections();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public int Version()
    {
        return 1;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public XmlTag Read()
    {
        if (tags.Count > 0)
        {
            return tags.Dequeue();
        }
        if (!slideRange.MoveNext())
        {
            return null;
        }
        ReadNextSlide();
        // The recursion goes at most one level deep: ReadNextSlide always enqueues at least the
        // slide's section start and end tags, so the nested call returns from the queue.
        return Read();
    }

    public void Reset()
    {
        // Sections are consumed as slides open them, so they are reloaded along with rewinding the
        // range; without this a second pass would write no named sections.
        tags.Clear();
        slideRange.Reset();
        LoadSections();
    }

    private static string GetListTag(IBulletFormat paragraphBullet)
    {
        // Numbered bullets map to "ol", and symbol and picture bullets map to "ul"; any other
        // bullet type yields null, which marks a plain paragraph.
        switch (paragraphBullet.Type)
        {
            default:
                break;
            case BulletType.Numbered:
                return "ol";
            case BulletType.Symbol:
            case BulletType.Picture:
                return "ul";
        }
        return null;
    }

    private static bool IsListParagraph(IBulletFormat paragraphBullet)
    {
        return !string.IsNullOrEmpty(GetListTag(paragraphBullet));
    }

    /// <summary>
    /// Empty paragraphs are skipped, as ReadTextFrame skips them. This is false for the last
    /// non-empty paragraph, because it has no next paragraph to compare with.
    /// </summary>
    private static bool IsFollowedByDeeperParagraph(IParagraphCollection paragraphs, int currentIndex)
    {
        int nextIndex = currentIndex + 1;
        while (paragraphs.Count > nextIndex && string.IsNullOrEmpty(paragraphs[nextIndex].Text))
            nextIndex++;
        if (paragraphs.Count > nextIndex)
        {
            IParagraph next = paragraphs[nextIndex];
            // For example, a depth-0 paragraph followed, after any empty ones, by a depth-1
            // bulleted paragraph returns true; a deeper paragraph without a list bullet returns
            // false.
            return paragraphs[currentIndex].ParagraphFormat.Depth < next.ParagraphFormat.Depth && IsListParagraph(next.ParagraphFormat.Bullet);
        }
        return false;
    }

    private void Dispose(bool disposing)
    {
        if (disposing && presentation != null)
        {
            presentation = null;
        }
    }

    private void LoadSections()
    {
        // Sections is null when the presentation has none, and that null, not an empty queue,
        // tells CloseDocumentIfLast whether an outer section is open.
        sections = ((presentation.Sections == null || presentation.Sections.Count == 0) ? null : new Queue<ISection>());
        if (sections != null)
        {
            foreach (ISection section in presentation.Sections)
            {
                sections.Enqueue(section);
            }
        }
    }

    private void ReadNextSlide()
    {
        int? current = slideRange.Current;
        if (!current.HasValue)
        {
            throw new InvalidOperationException();
        }
        current = slideRange.Current;
        bool isFirstSlide = current.Value == slideRange.GetStart();
        if (isFirstSlide)
        {
            tags.Enqueue(new XmlTag(NodeKind.Start, "document"));
        }
        ISlideCollection slides = presentation.Slides;
        current = slideRange.Current;
        ISlide slide = slides[current.Value];
        OpenSlideSection(isFirstSlide, slide);
        tags.Enqueue(new XmlTag(NodeKind.Start, "section"));
        ReadShapes(slide.Shapes);
        tags.Enqueue(new XmlTag(NodeKind.End, "section"));
        CloseDocumentIfLast();
    }

    private void OpenSlideSection(bool isFirstSlide, ISlide slide)
    {
        // A named section opens when the slide it starts from is reached. Example with three
        // slides and sections A at slide 1 and B at slide 3: slide 1 opens A, slide 3 closes A and
        // opens B, and the last slide closes B and then the document.
        if (sections != null && sections.Count > 0 && sections.Peek().StartedFromSlide.SlideNumber == slide.SlideNumber)
        {
            if (!isFirstSlide)
            {
                tags.Enqueue(new XmlTag(NodeKind.End, "section"));
            }
            IList<MetadataItem> attributes = null;
            attributes = MetadataHelpers.AddMetadataItem(attributes, "name", sections.Dequeue().Name);
            tags.Enqueue(new XmlTag(NodeKind.Start, "section", null, attributes));
        }
    }

    private void CloseDocumentIfLast()
    {
        if (slideRange.Current.Value == slideRange.GetEnd())
        {
            if (sections != null)
            {
                tags.Enqueue(new XmlTag(NodeKind.End, "section"));
            }
            tags.Enqueue(new XmlTag(NodeKind.End, "document"));
        }
    }

    private void ReadShapes(IShapeCollection shapes)
    {
        foreach (IShape shape in shapes)
        {
            IAutoShape autoShape = shape as IAutoShape;
            ITable table = shape as ITable;
            IGroupShape groupShape = shape as IGroupShape;
            bool isNotGroup = groupShape == null;
            bool isNotTable = table == null;
            bool isEmptyGeometryShape;
            if (autoShape == null)
            {
                isEmptyGeometryShape = true;
            }
            else
            {
                isEmptyGeometryShape = string.IsNullOrEmpty(autoShape.TextFrame.Text);
            }
            // A shape is kept if it is a table, a group, or an auto shape with text; any other
            // shape, or an auto shape with empty text, produces no tags.
            if (!(isEmptyGeometryShape & isNotTable & isNotGroup))
            {
                // Only groups and non-custom auto shapes get a wrapping shape element and a
                // shape-level hyperlink; tables and custom-geometry auto shapes write their
                // content straight into the enclosing element.
                bool writeShapeTag = groupShape != null || (autoShape != null && autoShape.ShapeType != ShapeType.Custom);
                if (writeShapeTag)
                {
                    tags.Enqueue(new XmlTag(NodeKind.Start, "shape"));
                    ReadShapeHyperlink(shape);
                }
                // Each of these calls returns at once on a null argument, so all three can run
                // whatever the shape's kind.
                ReadAutoShape(autoShape);
                ReadTable(table);
                ReadGroupShape(groupShape);
                CloseShape(writeShapeTag);
            }
        }
    }

    private void ReadShapeHyperlink(IShape shape)
    {
        IHyperlink hyperlinkClick = shape.HyperlinkClick;
        if (hyperlinkClick != null)
        {
            // Only the Hyperlink action type is written, as a self-closing tag with the
            // ExternalUrl ahead of the shape's content; other click actions are dropped.
            if (hyperlinkClick.ActionType == HyperlinkActionType.Hyperlink)
            {
                tags.Enqueue(new XmlTag(NodeKind.Single, "hyperlink", new MetadataItem[] { new MetadataItem("url", shape.HyperlinkClick.ExternalUrl) }));
            }
        }
    }

    private void ReadAutoShape(IAutoShape autoShape)
    {
        if (autoShape != null)
        {
            ReadTextFrame(autoShape.TextFrame);
        }
    }

    private void CloseShape(bool writeCloseTag)
    {
        if (writeCloseTag)
        {
            tags.Enqueue(new XmlTag(NodeKind.End, "shape"));
        }
    }

    private void ReadGroupShape(IGroupShape groupShape)
    {
        if (groupShape != null)
        {
            ReadShapes(groupShape.Shapes);
        }
    }

    private void ReadTable(ITable table)
    {
        if (table == null)
        {
            return;
        }
        tags.Enqueue(new XmlTag(NodeKind.Start, "table"));
        foreach (IRow row in table.Rows)
        {
            tags.Enqueue(new XmlTag(NodeKind.Start, "tr"));
            foreach (ICell cell in row)
            {
                IList<MetadataItem> attributes = null;
                attributes = MetadataHelpers.AddMetadataItem(attributes, "rowIndex", cell.FirstRowIndex);
                attributes = MetadataHelpers.AddMetadataItem(attributes, "columnIndex", cell.FirstColumnIndex);
                attributes = MetadataHelpers.AddMetadataItem(attributes, "rowSpan", cell.RowSpan);
                attributes = MetadataHelpers.AddMetadataItem(attributes, "columnSpan", cell.ColSpan);
                tags.Enqueue(new XmlTag(NodeKind.Start, "td", null, attributes));
                ReadTextFrame(cell.TextFrame);
                tags.Enqueue(new XmlTag(NodeKind.End, "td"));
            }
            tags.Enqueue(new XmlTag(NodeKind.End, "tr"));
        }
        tags.Enqueue(new XmlTag(NodeKind.End, "table"));
    }

    private void ReadTextFrame(ITextFrame textFrame)
    {
        if (string.IsNullOrEmpty(textFrame.Text))
        {
            return;
        }
        // The stack holds the list tags open in this text frame, and its count is the nesting
        // level; all lists still open are closed after the last paragraph.
        Stack<string> stack = new Stack<string>();
        for (int i = 0; i < textFrame.Paragraphs.Count; i++)
        {
            if (!string.IsNullOrEmpty(textFrame.Paragraphs[i].Text))
            {
                ReadParagraph(textFrame, stack, i);
            }
        }
        CloseLists(stack, -1);
    }

    private void ReadParagraph(ITextFrame textFrame, Stack<string> bulletTagsStack, int currentIndex)
    {
        IParagraph paragraph = textFrame.Paragraphs[currentIndex];
        string listTag = GetListTag(paragraph.ParagraphFormat.Bullet);
        string text = (string.IsNullOrEmpty(listTag) ? "p" : "li");
        bool flag = IsListParagraph(paragraph.ParagraphFormat.Bullet);
        if (bulletTagsStack.Count > 0)
        {
            // A non-list paragraph closes every open list. A list paragraph at depth d trims the
            // stack to at most d + 1 lists. Example: with two lists open, a depth-0 item closes
            // the inner list and its parent li.
            if (!flag || paragraph.ParagraphFormat.Depth <= bulletTagsStack.Count)
            {
                int num;
                if (flag)
                {
                    num = paragraph.ParagraphFormat.Depth;
                }
                else
                {
                    num = -1;
                }
                CloseLists(bulletTagsStack, num);
            }
        }
        if (flag)
        {
            // A new list opens when none is open or the depth reaches the open nesting count, as a
            // depth-1 item under one list does. The tag is not compared, so a numbered item after
            // a bulleted one at the same depth stays in that list.
            if (bulletTagsStack.Count == 0 || paragraph.ParagraphFormat.Depth >= bulletTagsStack.Count)
            {
                bulletTagsStack.Push(listTag);
                tags.Enqueue(new XmlTag(NodeKind.Start, listTag));
            }
        }
        tags.Enqueue(new XmlTag(NodeKind.Start, text));
        ReadPortions(paragraph);
        // A list item followed by a deeper list paragraph stays open so the nested list sits inside it.
        // CloseLists writes its closing "li" later.
        if (!flag || !IsFollowedByDeeperParagraph(textFrame.Paragraphs, currentIndex))
        {
            tags.Enqueue(new XmlTag(NodeKind.End, text));
        }
    }

    private void ReadPortions(IParagraph p)
    {
        string text = null;
        foreach (IPortion portion in p.Portions)
        {
            // Hyperlink tags are updated before the run is written, so a start tag precedes the
            // first linked run.
            text = UpdateHyperlink(portion, text);
            ReadPortionText(portion);
        }
        // A hyperlink still open after the last portion is closed here, so links never span
        // paragraphs.
        if (text != null)
        {
            tags.Enqueue(new XmlTag(NodeKind.End, "hyperlink"));
        }
    }

    private void ReadPortionText(IPortion portion)
    {
        int num;
        IList<MetadataItem> attributes;
        string[] array;
        // Bold and italic are true only when set explicitly to True; False and NotDefined both
        // give false.
        bool num2 = portion.PortionFormat.FontBold == NullableBool.True;
        bool num3 = portion.PortionFormat.FontItalic == NullableBool.True;
        attributes = null;
        attributes = MetadataHelpers.AddMetadataItem(attributes, "isItalic", num3);
        attributes = MetadataHelpers.AddMetadataItem(attributes, "isBold", num2);
        // Each '\v' becomes a br between runs, and empty pieces write no run. Example: "a\vb"
        // gives run a, br, run b; "a\v" gives run a, br.
        array = portion.Text.Split(new char[1] { '\v' });
        for (num = 0; num < array.Length; num++)
        {
            if (!string.IsNullOrEmpty(array[num]))
            {
                tags.Enqueue(new XmlTag(NodeKind.Single, "run", array[num], attributes));
            }
            if (num + 1 < array.Length)
            {
                tags.Enqueue(new XmlTag(NodeKind.Single, "br"));
            }
        }
    }

    private void CloseLists(Stack<string> bulletTagsStack, int currentDepth)
    {
        // Popping stops once count equals currentDepth + 1, so -1 closes every list. If an outer
        // list remains, the closed list sat inside an li that ReadParagraph left open, so that li
        // closes too.
        while (bulletTagsStack.Count > currentDepth + 1)
        {
            tags.Enqueue(new XmlTag(NodeKind.End, bulletTagsStack.Pop()));
            if (bulletTagsStack.Count > 0)
            {
                tags.Enqueue(new XmlTag(NodeKind.End, "li"));
            }
        }
    }

    private string UpdateHyperlink(IPortion portion, string openHyperlinkHRef)
    {
        IHyperlink hyperlinkClick = portion.PortionFormat.HyperlinkClick;
        string result = openHyperlinkHRef;
        // The open link closes when this portion has no Hyperlink action or its URL differs, so
        // consecutive portions with one URL share an element. Example: portions linked to U, U,
        // then none give start U, run, run, end, run.
        if (hyperlinkClick == null || hyperlinkClick.ActionType != HyperlinkActionType.Hyperlink)
        {
            if (result != null)
            {
                tags.Enqueue(new XmlTag(NodeKind.End, "hyperlink"));
                result = null;
            }
        }
        if (hyperlinkClick != null && hyperlinkClick.ActionType == HyperlinkActionType.Hyperlink)
        {
            if (result != null && result != hyperlinkClick.ExternalUrl)
            {
                tags.Enqueue(new XmlTag(NodeKind.End, "hyperlink"));
                result = null;
            }
            if (result == null)
            {
                tags.Enqueue(new XmlTag(NodeKind.Start, "hyperlink", new MetadataItem[] { new MetadataItem("url", hyperlinkClick.ExternalUrl) }));
            }
            result = portion.PortionFormat.HyperlinkClick.ExternalUrl;
        }
        return result;
    }
}
