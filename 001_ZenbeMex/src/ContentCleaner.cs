/*
 * Decides for each paragraph and field whether to drop it, holding back bookmarked paragraphs
 * until Reset. Paragraphs with a BookmarkStart or BookmarkEnd anywhere beneath them are collected
 * and reported as not matched; all other paragraphs are removed at once and reported as matched.
 * Fields go through ShouldKeepFieldNode, which subclasses can override, and kept fields are
 * tracked. Reset then runs gmy.blmu on every tracked field and removes collected paragraphs that
 * still have a parent.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal class ContentCleaner : IParagraphMatcher
{
    public ContentCleaner()
    {
    }

    bool IParagraphMatcher.Matches(Paragraph paragraph)
    {
        if (this.KeepBookmarkedParagraph(paragraph))
        {
            this.keptParagraphs.Add(paragraph);
            return false;
        }
        paragraph.Remove();
        return true;
    }

    bool IParagraphMatcher.MatchesItem(FieldKey item)
    {
        return this.KeepFieldNode(item);
    }

    void IParagraphMatcher.Reset()
    {
        foreach (Field field in this.trackedFields)
        {
            gmy.blmu(field);
        }
        foreach (Paragraph paragraph in this.keptParagraphs)
        {
            // A collected paragraph may already be detached, so only paragraphs that still have a
            // parent are removed.
            if (paragraph.ParentNode != null)
            {
                paragraph.Remove();
            }
        }
    }

    protected virtual bool KeepFieldNode(FieldKey item)
    {
        if (this.ShouldKeepFieldNode(item))
        {
            this.TrackField(item.chis());
            return false;
        }
        gmy.blmu(item.chis());
        return true;
    }

    protected virtual bool KeepBookmarkedParagraph(Paragraph paragraph)
    {
        return paragraph.GetChild(NodeType.BookmarkStart, 0, true) != null || paragraph.GetChild(NodeType.BookmarkEnd, 0, true) != null;
    }

    protected virtual bool ShouldKeepFieldNode(FieldKey item)
    {
        return false;
    }

    protected void TrackField(Field field)
    {
        this.trackedFields.Add(field);
    }

    private readonly List<Paragraph> keptParagraphs = new List<Paragraph>();

    private readonly List<Field> trackedFields = new List<Field>();
}
