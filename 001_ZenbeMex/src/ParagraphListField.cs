/*
 * Exposes one paragraph as a cursor whose text is the paragraph's list label rather than its runs.
 * GetListLabel reads a list id and a level from the paragraph, finds that list in the owning
 * document and renders its label. Text and Node rebuild the label on each call, and both GetOffset
 * overloads throw InvalidOperationException.
 */
using System;
using ZenbeMex;

internal sealed class ParagraphListField : IParagraphCursor
{
    private readonly Paragraph paragraph;
    private readonly int index;
    internal ParagraphListField(Paragraph paragraph, int index)
    {
        this.paragraph = paragraph;
        this.index = index;
    }
    NodeRange IParagraphCursor.InsertBookmark(string name)
    {
        BookmarkStart start = new BookmarkStart(GetDocument(), name);
        BookmarkEnd end = new BookmarkEnd(GetDocument(), name);
        // The start and end are appended one after the other at the paragraph's end, so the
        // bookmark encloses nothing.
        paragraph.AppendChild(start);
        paragraph.AppendChild(end);
        return NodeRange.Empty;
    }
    int IParagraphCursor.GetIndex()
    {
        return index;
    }
    bool IParagraphCursor.OmitPageNumber
    {
        get
        {
            return false;
        }
    }
    Paragraph IParagraphCursor.Current
    {
        get
        {
            return paragraph;
        }
    }
    string IParagraphCursor.Text()
    {
        return GetListLabel();
    }
    NodeRange IParagraphCursor.Node()
    {
        Run run = new Run(GetDocument(), GetListLabel());
        // The run is built fresh from the current label and serves as both the start and the end
        // of the range.
        return new NodeRange(run, run);
    }
    string GetListLabel()
    {
        // Both values come from the paragraph's revision accessor and are cast to int before use.
        int listId = (int)((IRevisionAccessor2)paragraph).GetRevisionId(1120);
        int level = (int)((IRevisionAccessor2)paragraph).GetRevisionId(1110);
        ZenbeMex.Lists.List list = paragraph.Document.Lists.FindById(listId);
        ListTextBuilder builder = new ListTextBuilder(list);
        builder.Build(list, level);
        return TextRenderer.Render(builder, null, null);
    }
    bool IParagraphCursor.IsAtEnd
    {
        get
        {
            return true;
        }
    }
    bool IParagraphCursor.MoveNext()
    {
        return true;
    }
    bool IParagraphCursor.MovePrevious()
    {
        return false;
    }
    int IParagraphCursor.GetOffset(string name)
    {
        throw new System.InvalidOperationException();
    }
    int IParagraphCursor.GetOffset()
    {
        throw new System.InvalidOperationException();
    }
    Document GetDocument()
    {
        return paragraph.GetOwnerDocument();
    }
}
