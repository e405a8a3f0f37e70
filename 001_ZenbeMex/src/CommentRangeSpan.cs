/*
 * Groups one comment with its start and end range markers under a shared id. SyncIds writes that
 * id into each part that is present, and RemoveRange detaches both markers. The query methods
 * report whether both markers exist, whether they share a parent node, and whether the siblings
 * between them have no content.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Pairs commentrangestart and commentrangeend together for given commend id in the document.
/// </summary>
internal sealed class CommentRangeSpan
{
    internal Comment Comment;
    internal CommentRangeStart Start;
    internal CommentRangeEnd End;
    internal int Id;

    /// <summary>
    /// Build linking for comments.
    /// </summary>
    internal void SyncIds()
    {
        // Each part is optional, and a missing one is skipped. The comment receives the id through
        // IPositionable.SetX rather than through an Id field.
        if (Comment != null)
        {
            ((IPositionable)Comment).SetX(Id);
        }

        if (Start != null)
        {
            Start.Id = Id;
        }

        if (End != null)
        {
            End.Id = Id;
        }
    }

    internal void RemoveRange()
    {
        if (Start != null)
        {
            // Only markers still attached to a tree are removed. The fields are cleared either
            // way, so the span no longer refers to the markers.
            if (Start.ParentNode != null)
            {
                Start.Remove();
            }

            Start = null;
        }

        if (End != null)
        {
            if (End.ParentNode != null)
            {
                End.Remove();
            }

            End = null;
        }
    }

    internal bool HasStart()
    {
        return Start != null;
    }

    internal bool HasEnd()
    {
        return End != null;
    }

    internal bool SpansSameParent()
    {
        return HasStart() && HasEnd() && Start.ParentNode == End.ParentNode;
    }

    internal bool HasNoContentBetween()
    {
        if (!SpansSameParent())
        {
            return false;
        }

        // The walk starts at the start marker itself and stops before End. If End comes before
        // Start among the siblings, the walk runs on to the last sibling and returns true only if
        // every node it passes is empty.
        for (Node n = Start; n != null && n != End; n = n.NextSibling)
        {
            if (n.GetContentLength() > 0)
            {
                return false;
            }
        }

        return true;
    }
}
