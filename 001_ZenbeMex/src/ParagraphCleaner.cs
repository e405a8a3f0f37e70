/*
 * Filters paragraphs and fields by removing them. A paragraph without BookmarkStart or BookmarkEnd
 * nodes is removed at once, while one that has such a node is queued and removed in Reset. Fields
 * are unlinked at once unless a subclass keeps them through IsFieldRetained; kept fields are
 * queued and unlinked in Reset, before the queued paragraphs are removed.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Fields;

internal class ParagraphCleaner : IParagraphFilter
{
    private readonly List<Paragraph> toremove = new List<Paragraph>();
    private readonly List<Field> fieldsToUnlink = new List<Field>();

    public ParagraphCleaner()
    {
    }

    bool IParagraphFilter.Accepts(Paragraph p)
    {
        if (ShouldKeepParagraph(p))
        {
            toremove.Add(p);
            return false;
        }
        else
        {
            p.Remove();
            return true;
        }
    }

    bool IParagraphFilter.Accepts(FieldUpdater f)
    {
        return ShouldKeepNode(f);
    }

    void IParagraphFilter.Reset()
    {
        foreach (Field field in fieldsToUnlink)
        {
            FieldRemover.UnlinkField(field);
        }

        foreach (Paragraph t in toremove)
        {
            // Paragraphs that have been detached since they were queued are skipped.
            if (t.ParentNode != null)
                t.Remove();
        }
    }

    protected virtual bool ShouldKeepNode(FieldUpdater f)
    {
        if (IsFieldRetained(f))
        {
            RegisterField(f.GetField());
            return false;
        }
        else
        {
            FieldRemover.UnlinkField(f.GetField());
            return true;
        }
    }

    protected virtual bool ShouldKeepParagraph(Paragraph p)
    {
        if (p.GetChild(NodeType.BookmarkStart, 0, true) != null)
            return true;

        if (p.GetChild(NodeType.BookmarkEnd, 0, true) != null)
            return true;

        return false;
    }

    protected virtual bool IsFieldRetained(FieldUpdater f)
    {
        return false;
    }

    protected void RegisterField(Field field)
    {
        fieldsToUnlink.Add(field);
    }
}
