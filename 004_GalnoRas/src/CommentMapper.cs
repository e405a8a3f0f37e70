/*
 * Collects the Comment nodes met during a document walk, keyed by Id, and maps them to
 * WordProcessingComment objects and back. The walk has to run first, because GetComments and
 * ApplyComments only see comments that VisitCommentStart stored. ApplyComments writes edited
 * comments back into the matching nodes. RemoveCollected deletes the stored nodes from the
 * document and empties the map.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CommentMapper : DocumentVisitorBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<int, Comment> collectedComments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CommentConverter converter;

    public CommentMapper()
    {
        collectedComments = new Dictionary<int, Comment>();
        converter = new CommentConverter();
    }

    public List<WordProcessingComment> GetComments()
    {
        return MapComments();
    }

    public override VisitorAction VisitCommentStart(Comment comment)
    {
        // When two comments share an Id, the first one stays and later ones are ignored.
        if (!collectedComments.ContainsKey(comment.Id))
        {
            collectedComments.Add(comment.Id, comment);
        }
        return base.VisitCommentStart(comment);
    }

    public override void RemoveCollected()
    {
        foreach (Comment comment in this.collectedComments.Values)
        {
            // Each stored node is removed from its document, and the map is then cleared so that
            // later calls do not touch detached nodes.
            comment.Remove();
        }
        this.collectedComments.Clear();
    }

    public void ApplyComments(WordProcessingComment[] comments)
    {
        if (comments != null)
        {
            foreach (WordProcessingComment comment in comments)
            {
                if (comment != null)
                {
                    // Only comments with pending changes and an Id seen during the walk are
                    // written back; all others, including unknown Ids, are skipped.
                    if (comment.HasPendingChanges() && this.collectedComments.ContainsKey(comment.Id))
                    {
                        // Pending changes are committed before conversion, so the converter reads
                        // the edited state.
                        comment.CommitStore();
                        Comment comment2 = this.collectedComments[comment.Id];
                        if (comment.Id == comment2.Id)
                        {
                            this.converter.Convert(comment, comment2);
                        }
                    }
                }
            }
        }
    }

    private List<WordProcessingComment> MapComments()
    {
        List<WordProcessingComment> result = new();
        foreach (KeyValuePair<int, Comment> pair in collectedComments)
        {
            // A comment that fails to convert is logged and left out, so the list can be shorter
            // than the number of collected comments.
            try
            {
                WordProcessingComment annotation = converter.Convert(pair.Value);
                annotation.CommitStore();
                result.Add(annotation);
            }
            catch
            {
                Logging.LogWarning("Get MappedComments error");
            }
        }
        return result;
    }
}
