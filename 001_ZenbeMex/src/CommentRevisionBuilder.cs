/*
 * Builds the bold prefix runs shown ahead of a comment in layout and returns them as keep-together
 * layout entities. The comment is taken from the context's current node. Unmarked stories get a
 * reply header with the author, a running reply number and a parent label. Marked stories get a
 * header taken from the comment's revision group. The counters persist across calls, so comments
 * are numbered in call order until ResetCounters clears them. Each prefix part becomes a Run in a
 * fresh paragraph, and the BalloonText style is applied when the document defines it.
 */
using System;
using System.Collections.Generic;

using ZenbeMex;

internal sealed class CommentRevisionBuilder
{
    private int commentIndex;
    private int replyCount;
    private int parentReplyCount;
    private readonly CommentContext context;
    private int lastParentId = -1;

    public CommentRevisionBuilder(CommentContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// lastParentId is reset here too, so the first reply with a parent after the reset records its
    /// parent's number again.
    /// </summary>
    internal void ResetCounters()
    {
        commentIndex = 0;
        replyCount = 0;
        parentReplyCount = 0;
        lastParentId = -1;
    }

    internal List<LayoutEntity> BuildComments(CommentStory story)
    {
        // The current context node must be a Comment; any other node type makes this cast throw.
        Comment comment = (Comment)context.GetCurrent().GetNode();
        string[] prefixParts = GetPrefixParts(story, comment);
        DocumentBase document = comment.Document;
        Paragraph paragraph = new Paragraph(document);
        // When the document has no such style, the paragraph keeps its default style and the runs
        // keep the default font size.
        Style style = document.Styles.GetByStyleIdentifier(StyleIdentifier.BalloonText, false);
        if (style != null)
        {
            paragraph.ParagraphFormat.Style = style;
        }
        List<LayoutEntity> entities = new List<LayoutEntity>();
        foreach (string part in prefixParts)
        {
            Run run = new Run(document, part);
            run.Font.Bold = true;
            if (style != null)
            {
                run.Font.Size = style.Font.Size;
                run.Font.SizeBi = style.Font.SizeBi;
            }
            paragraph.AppendChild(run);
            entities.AddRange(GetElementFactory().CreateRunElements(run, part, false));
        }
        // Every entity from every prefix part is flagged, including those from the trailing parts.
        foreach (LayoutEntity value in entities)
        {
            value.SetKeepTogether(true);
        }
        return entities;
    }

    private string[] GetPrefixParts(CommentStory story, Comment comment)
    {
        // The index is incremented before it is used, so the first comment after ResetCounters
        // gets 1, and the story stores that value.
        int index = commentIndex + 1;
        commentIndex = index;
        story.SetIndex2(index);
        if (!story.IsMarked())
        {
            return GetReplyPrefixParts(story, comment);
        }
        return GetRevisionPrefixParts(comment);
    }

    private string[] GetReplyPrefixParts(CommentStory story, Comment comment)
    {
        string parentLabel = GetParentLabel(comment);
        // The parent label is computed before this increment, so it refers to an earlier reply
        // number. Example: comment A has no parent and takes reply 1. Comments B and C both have
        // parent 5: B sets parentReplyCount to 1 and takes reply 2, then C reuses label 1 and
        // takes reply 3.
        replyCount++;
        return new string[]
        {
            string.Format(StringTable2.Lookup(-2076982884), LookupTables3.GetReplyText(), story.Author(), replyCount, parentLabel),
            StringTable2.Lookup(-2076895508),
            StringTable2.Lookup(-2076895500)
        };
    }

    private string[] GetRevisionPrefixParts(Comment comment)
    {
        RevisionGroup revisionGroup = GetRevisionsModel().FindGroup(comment);
        // Stays true, giving the three-part header, unless the secondary change is a deletion,
        // which gives a header-only array.
        bool num = true;
        string header;
        if (revisionGroup.GetPrimaryChange() != null)
        {
            // Only the Single decision is handled; any other decision on a primary change throws
            // NotSupportedException.
            if (revisionGroup.GetPrimaryChange().GetDecision() != BorderType2.Single)
            {
                throw new NotSupportedException(StringTable2.Lookup(-2076982906));
            }
            header = LookupTables3.GetAcceptedDeletionText();
        }
        else if (revisionGroup.GetSecondaryChange() != null)
        {
            header = GetDeletionText(revisionGroup, comment.GetOwnerDocument());
            num = !(revisionGroup.GetSecondaryChange().GetKind() == ChangeKind.Deletion);
        }
        else
        {
            header = LookupTables3.GetEditReplyText();
        }
        if (!num)
        {
            return new string[1] { header };
        }
        return new string[]
        {
            header,
            StringTable2.Lookup(-2076895508),
            StringTable2.Lookup(-2076895500)
        };
    }

    /// <summary>
    /// Walks the document's revision groups in order and counts the deletion groups up to and
    /// including the first deletion group whose index matches the target. That count is formatted
    /// into the chosen text. Example: with groups deletion, other, target deletion, the count is 2.
    /// If no deletion group with a matching index is met, the text stays empty and the result is
    /// empty.
    /// </summary>
    private string GetDeletionText(RevisionGroup group, Document document)
    {
        int num;
        string text = string.Empty;
        bool flag = false;
        num = 0;
        foreach (RevisionGroup current in document.Revisions.Groups)
        {
            if (IsDeletion(current))
            {
                num++;
            }
            if (current.GetIndex() == group.GetIndex())
            {
                if (IsDeletion(current))
                {
                    // The removed text is used when the target is itself a deletion. Otherwise the
                    // partial text is used if a non-deletion group with the same index came first,
                    // and the plain rejected text is used if not.
                    text = IsDeletion(group) ? LookupTables3.GetDeletionRemovedText() : (flag ? LookupTables3.GetDeletionRejectedPartiallyText() : LookupTables3.GetDeletionRejectedText());
                    break;
                }
                flag = true;
            }
        }
        return string.Format(text, (object)num);
    }

    private static bool IsDeletion(RevisionGroup group)
    {
        return group.GetSecondaryChange() != null && group.GetSecondaryChange().GetKind() == ChangeKind.Deletion;
    }

    private string GetParentLabel(Comment comment)
    {
        // -1 means the comment has no parent, and its label is empty.
        if (comment.ParentId == -1)
        {
            return string.Empty;
        }
        // A change of parent id records the current reply count. Consecutive replies to the same
        // parent then all share that number.
        if (lastParentId != comment.ParentId)
        {
            lastParentId = comment.ParentId;
            parentReplyCount = replyCount;
        }
        return string.Format(StringTable2.Lookup(-2076982829), (object)parentReplyCount);
    }

    private LayoutElementFactory GetElementFactory()
    {
        return context.ElementFactory;
    }

    private RevisionsModel GetRevisionsModel()
    {
        return context.RevisionsModel;
    }
}
