/*
 * Collects comments, comment range marks and editable range marks into records keyed by id while a
 * visitor calls the Process methods node by node. Duplicate or misplaced marks are removed on the
 * spot and their children skipped. ValidateAll works over the collected records, so it must run
 * after the whole visit. It warns about comment records that fail its checks and calls eoav on
 * them, remaps comment parent ids, and removes editable ranges that lack one of their ends.
 * Warnings go to the optional callback, and comments that pass are registered with the optional
 * save context.
 */
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Checks comment and editable range marks in a document and removes the broken ones.
/// </summary>
internal class CommentRangeValidator
{
    internal CommentRangeValidator(DocumentBase document, SaveContext saveContext, IWarningCallback warningCallback)
    {
        mDocument = document;
        mSaveContext = saveContext;
        mDocument.fcyc();
        mWarningCallback = warningCallback;
    }

    internal void ValidateAll()
    {
        ValidateComments();
        UpdateCommentParentIds();
        ValidateEditableRanges();
    }

    /// <summary>
    /// The first comment seen for an id is stored in the record's eoaq. A later comment with the
    /// same id is not stored; it gets a new fcyd() value through IPositionable.SetX instead. For
    /// two comments with id 5, only the first becomes eoaq.
    /// </summary>
    internal VisitorAction ProcessComment(Comment comment)
    {
        comment.EnsureMinimum();

        vly record = GetRecord(comment.Id);
        if (record.eoaq != null)
        {
            ((IPositionable)comment).SetX(mDocument.fcyd());
        }
        else
        {
            record.eoaq = comment;
        }
        return VisitorAction.Continue;
    }

    /// <summary>
    /// A start whose record already reports eoaw() is removed and its subtree skipped. Otherwise
    /// this node becomes the record's eoar.
    /// </summary>
    internal VisitorAction ProcessCommentRangeStart(CommentRangeStart commentRangeStart)
    {
        vly record = GetRecord(commentRangeStart.Id);
        if (record.eoaw())
        {
            commentRangeStart.Remove();
            return VisitorAction.SkipThisNode;
        }

        record.eoar = commentRangeStart;
        return VisitorAction.Continue;
    }

    /// <summary>
    /// An end is removed and skipped when the record already reports eoax() or does not report
    /// eoaw(). Only an end that passes both tests is stored in eoas.
    /// </summary>
    internal VisitorAction ProcessCommentRangeEnd(CommentRangeEnd commentRangeEnd)
    {
        vly record = GetRecord(commentRangeEnd.Id);
        if (record.eoax() || !record.eoaw())
        {
            commentRangeEnd.Remove();
            return VisitorAction.SkipThisNode;
        }

        record.eoas = commentRangeEnd;
        return VisitorAction.Continue;
    }

    /// <summary>
    /// GetRangeRecord returns the open pair for this id, so a repeated start inside an open range
    /// is removed. A start that comes after its range has closed gets a new pair: start 3, end 3,
    /// start 3 yields two pairs.
    /// </summary>
    internal VisitorAction ProcessEditableRangeStart(EditableRangeStart rangeStart)
    {
        EditableRangePair record = GetRangeRecord(rangeStart.Id);

        if (record.HasStart())
        {
            rangeStart.Remove();
            return VisitorAction.SkipThisNode;
        }

        record.Start = rangeStart;
        return VisitorAction.Continue;
    }

    /// <summary>
    /// With no open pair for the id, GetRangeRecord hands back a fresh pair without a start, so
    /// this end is removed. An open pair takes the end and becomes closed.
    /// </summary>
    internal VisitorAction ProcessEditableRangeEnd(EditableRangeEnd rangeEnd)
    {
        EditableRangePair record = GetRangeRecord(rangeEnd.Id);

        if (record.HasEnd() || !record.HasStart())
        {
            rangeEnd.Remove();
            return VisitorAction.SkipThisNode;
        }

        record.End = rangeEnd;
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Each pair left with only one end produces a warning and loses both nodes. SyncIds is then
    /// called on every pair, whether or not its nodes were removed.
    /// </summary>
    private void ValidateEditableRanges()
    {
        foreach (EditableRangePair rec in mRangeList)
        {
            if (rec.HasStart() && !rec.HasEnd())
            {
                AddWarning(StringTable2.Lookup(-2076689124));
                rec.RemoveBoth();
            }

            if (!rec.HasStart() && rec.HasEnd())
            {
                AddWarning(StringTable2.Lookup(-2076689073));
                rec.RemoveBoth();
            }

            rec.SyncIds();
        }
    }

    private void ValidateComments()
    {
        // The checks below are independent, so one record can raise several warnings and several
        // eoav calls. Only the eoaz check and the fgza check exclude each other.
        foreach (vly rec in mCommentList.abeq())
        {
            if (rec.eoaw() && !rec.eoax())
            {
                AddWarning(StringTable2.Lookup(-2076688966));
                rec.eoav();
            }

            if (!rec.eoaw() && rec.eoax())
            {
                AddWarning(StringTable2.Lookup(-2076688903));
                rec.eoav();
            }

            if (rec.eoaq == null && rec.eoaw() && rec.eoax())
            {
                AddWarning(StringTable2.Lookup(-2076689352));
                rec.eoav();
            }

            if (rec.eoaz())
            {
                AddWarning(StringTable2.Lookup(-2076689286));
                rec.eoav();
            }
            else if (rec.eoaq != null && rec.eoaw() && rec.eoaq.fgza((Node)rec.eoar))
            {
                AddWarning(StringTable2.Lookup(-2076689261));
                rec.eoav();
            }

            // This test runs after all the eoav calls above, so the save context only gets
            // comments whose record still reports both eoaw() and eoax() at this point.
            if (rec.eoaq != null && mSaveContext != null && rec.eoaw() && rec.eoax())
                mSaveContext.AddComment(rec.eoaq);

            // eoau is called on every record, whatever the checks found.
            rec.eoau();
        }
    }

    /// <summary>
    /// Passes a warning to the warning callback if there is one.
    /// </summary>
    private void AddWarning(string description)
    {
        // Without a callback, warnings are dropped. Each warning is sent as UnexpectedContent with
        // an Unknown source.
        if (mWarningCallback != null)
            mWarningCallback.Warning(new WarningInfo(WarningType.UnexpectedContent, WarningSource.Unknown, description));
    }

    /// <summary>
    /// Gets the record for a comment. If the record doesn't exist
    /// yet it creates the record and adds it to the collection.
    /// </summary>
    private vly GetRecord(int id)
    {
        // The indexer yields null for an id that has no record yet. A new record's eoat is taken
        // from fcyd() when the record is created.
        vly record = mCommentList[id];
        if (record == null)
        {
            record = new vly();
            record.eoat = mDocument.fcyd();
            mCommentList[id] = record;
        }

        return record;
    }

    /// <summary>
    /// Gets the unfinished record for an editable range. If the record doesn't exist
    /// yet it creates the record and adds it to the collection.
    /// </summary>
    private EditableRangePair GetRangeRecord(int currRangeId)
    {
        EditableRangePair record = null;
        foreach (EditableRangePair rec in mRangeList)
        {
            // Only a pair with a start of this id and no end matches, so closed pairs are never
            // reused.
            if (rec.HasStart() && rec.Start.Id == currRangeId && !rec.HasEnd())
            {
                record = rec;
                break;
            }
        }

        if (record == null)
        {
            record = new EditableRangePair();
            record.djge = mDocument.fcyd();
            mRangeList.Add(record);
        }

        return record;
    }

    /// <summary>
    /// Assigns the correct parent IDs to comment nodes.
    /// </summary>
    private void UpdateCommentParentIds()
    {
        // A comment's ParentId is rewritten from the parent comment's id to that parent record's
        // eoat. ParentId 7 with a record for 7 whose eoat is 2 becomes 2, and a ParentId with no
        // record becomes -1.
        vly record;
        IndexedList<vly>.abp enumerator = mCommentList.abef();
        while (enumerator.abew())
        {
            record = enumerator.abfb();
            if (record.eoaq != null)
            {
                int parentId = IdDefault;
                if (record.eoaq.ParentId != IdDefault)
                {
                    vly parentRecord = mCommentList[record.eoaq.ParentId];
                    parentId = parentRecord != null ? parentRecord.eoat : IdDefault;
                }

                record.eoaq.ParentId = parentId;
            }
        }
    }

    /// <summary>
    /// -1 marks a comment with no parent.
    /// </summary>
    private const int IdDefault = -1;

    private readonly DocumentBase mDocument;
    private readonly IWarningCallback mWarningCallback;
    private readonly SaveContext mSaveContext;
    /// <summary>
    /// Comment records are indexed by comment id. Editable ranges go in a plain list because closed
    /// pairs can share a start id.
    /// </summary>
    private readonly IndexedList<vly> mCommentList = new IndexedList<vly>();
    private readonly List<EditableRangePair> mRangeList = new List<EditableRangePair>();
}
