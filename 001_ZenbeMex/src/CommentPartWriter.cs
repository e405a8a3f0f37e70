/*
 * Writes document comments into up to four XML parts. The main part is always created; when the
 * writer's afca() is non-zero, an extended part is also created, plus ids and extensible parts
 * gated by clns(). The constructor opens each part's document, WriteComment writes one comment's
 * entries across the parts, EndComment closes its main element, and CloseAll finishes every part
 * that exists. A per-comment paragraph id links replies to their parent in the extended part, and
 * durable ids are shared between the ids and extensible parts.
 */
using System;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class CommentPartWriter
{
    [LinkAttribute]
    private readonly ChartContext3 writer;
    private readonly XmlWriter mainWriter;
    private readonly XmlWriter extendedWriter;
    private readonly XmlWriter idsWriter;
    private readonly XmlWriter extensibleWriter;
    /// <summary>
    /// Maps a comment's Id to its paragraph hash, so a later reply can find its parent's value
    /// through ParentId.
    /// </summary>
    private readonly ChangeList paragraphIds = new ChangeList();

    internal CommentPartWriter(ChartContext3 writer)
    {
        this.writer = writer;
        if (writer.afca() != 0)
        {
            extendedWriter = this.writer.clmr(StringTable2.Lookup(-2076401545), StringTable2.Lookup(-2076401508), writer.clno().aigm());
            extendedWriter.WriteDocument(StringTable2.Lookup(-2076401414));
            // The thresholds are cumulative: a clns() value of 16 creates the ids part but not the
            // extensible one, and 17 or more creates both.
            if (this.writer.clns() >= (anx)16)
            {
                idsWriter = this.writer.clmr(StringTable2.Lookup(-2076401427), StringTable2.Lookup(-2076400873), writer.clno().aign());
                idsWriter.WriteDocument(StringTable2.Lookup(-2076400774));
            }
            if (this.writer.clns() >= (anx)17)
            {
                extensibleWriter = this.writer.clmr(StringTable2.Lookup(-2076400799), StringTable2.Lookup(-2076400756), writer.clno().aigo());
                extensibleWriter.WriteDocument(StringTable2.Lookup(-2076400664));
            }
        }
        // The main part is opened unconditionally, which is why CloseAll finishes it without a
        // null check.
        mainWriter = this.writer.clmr(StringTable2.Lookup(-2076401144), StringTable2.Lookup(-2076401091), writer.clno().aigl());
        mainWriter.WriteDocument(StringTable2.Lookup(-2076401053));
        return;
    }

    internal void WriteComment(Comment comment, int id)
    {
        // The paragraph id is registered first because the extended and ids entries both write it.
        // Registering it here is also what lets replies written later find this comment as their
        // parent.
        int num = this.RegisterParagraphId(comment);
        this.WriteExtendedComment(comment, num);
        // Runs before the extensible entry, so a durable id assigned here is the one that entry
        // writes.
        this.WriteCommentId(comment, num);
        this.WriteExtensibleComment(comment);
        // Opens the comment element in the main part. It stays open for the comment's content and
        // is closed by EndComment, so each WriteComment needs a matching EndComment.
        mainWriter.efsg(StringTable2.Lookup(-2076401006));
        mainWriter.cmva(StringTable2.Lookup(-2076401022), id);
        mainWriter.cmvb(StringTable2.Lookup(-2076400961), comment.Author);
        // A MinValue date counts as unset, and the attribute is then omitted.
        if (comment.fcme() != DateTime.MinValue)
        {
            mainWriter.cmuy(StringTable2.Lookup(-2076400984), comment.fcme(), DateTimeKind.Unspecified);
        }
        mainWriter.cmvb(StringTable2.Lookup(-2076400933), comment.Initial);
        writer.clmr(mainWriter);
        return;
    }

    internal void EndComment()
    {
        mainWriter.efsg();
        writer.clmu();
        return;
    }

    internal void CloseAll()
    {
        mainWriter.efsf();
        if (extendedWriter != null)
        {
            extendedWriter.efsf();
        }
        if (idsWriter != null)
        {
            idsWriter.efsf();
        }
        if (extensibleWriter != null)
        {
            extensibleWriter.efsf();
        }
        return;
    }

    private void WriteExtendedComment(Comment deleteComment, int id)
    {
        if (extendedWriter == null)
        {
            return;
        }
        extendedWriter.efsg(StringTable2.Lookup(-2076400950));
        extendedWriter.cmvb(StringTable2.Lookup(-2076400898), ValueConverter8.IntToString(id));
        // A reply gets a parent attribute only if its parent was already written through this
        // instance. A ParentId of -1 means no parent, and an unknown parent is left out.
        if (deleteComment.ParentId != -1 && paragraphIds.evlx(deleteComment.ParentId))
        {
            extendedWriter.cmvb(StringTable2.Lookup(-2076400915), ValueConverter8.IntToString(paragraphIds[deleteComment.ParentId]));
        }
        extendedWriter.WriteBoolValue(StringTable2.Lookup(-2076400362), deleteComment.Done);
        extendedWriter.efsg();
    }

    private int RegisterParagraphId(Comment comment)
    {
        // Reuses the last paragraph's existing value. Zero is treated as none, and a new value is
        // then obtained from the writer for that paragraph's story type.
        int hashCode = comment.LastParagraph.fhgi();
        if (hashCode == 0)
        {
            hashCode = writer.clmr(comment.LastParagraph.ParentStory.StoryType);
        }
        writer.clnr().dufo(comment.LastParagraph, hashCode);
        this.paragraphIds.Set(comment.Id, hashCode);
        return hashCode;
    }

    private void WriteCommentId(Comment committedComment, int markupId)
    {
        if (idsWriter == null)
        {
            return;
        }
        idsWriter.efsg(StringTable2.Lookup(-2076400377));
        idsWriter.cmvb(StringTable2.Lookup(-2076400344), ValueConverter8.IntToString(markupId));
        // Zero marks a comment without a durable id, so one is created once and stored on the
        // comment for reuse.
        if (committedComment.fcmj() == 0)
        {
            committedComment.fcmj(this.CreateDurableId());
        }
        idsWriter.cmvb(StringTable2.Lookup(-2076400292), ValueConverter8.IntToString(committedComment.fcmj()));
        idsWriter.efsg();
    }

    private int CreateDurableId()
    {
        int num;
        Guid guid;
        do
        {
            guid = GuidFactory.bzmc(System.Array.Empty<object>());
            num = guid.GetHashCode();
            // Clearing the sign bit keeps ids non-negative: a hash of -5 (0xFFFFFFFB) becomes
            // 0x7FFFFFFB, which is 2147483643.
            num &= 0x7fffffff;
        }
        while (num == 0 || writer.aawv().paragraphIndexes.ehts(num));
        writer.aawv().paragraphIndexes.Add(num);
        return num;
    }

    private void WriteExtensibleComment(Comment comment)
    {
        // Because && binds tighter than ||, the entry is skipped when the part is absent, or when
        // there is no UTC date and both fcmk() and fcmi() are false.
        if (extensibleWriter == null || comment.DateTimeUtc == DateTime.MinValue && !comment.fcmk() && !comment.fcmi())
        {
            return;
        }
        extensibleWriter.efsg(StringTable2.Lookup(-2076400315));
        extensibleWriter.cmvb(StringTable2.Lookup(-2076400282), ValueConverter8.IntToString(comment.fcmj()));
        if (comment.DateTimeUtc != DateTime.MinValue)
        {
            extensibleWriter.cmuy(StringTable2.Lookup(-2076400241), comment.DateTimeUtc);
        }
        if (comment.fcmk())
        {
            extensibleWriter.cmuy(StringTable2.Lookup(-2076400206), comment.DateTimeUtc);
        }
        if (comment.fcmi())
        {
            this.WriteReactions(comment.fcmh());
        }
        extensibleWriter.efsg();
    }

    private void WriteReactions(aji reactions)
    {
        extensibleWriter.efsg(StringTable2.Lookup(-2076400170));
        extensibleWriter.efsg(StringTable2.Lookup(-2076400134));
        extensibleWriter.efsh(StringTable2.Lookup(-2076400140), StringTable2.Lookup(-2076357516));
        extensibleWriter.efsg(StringTable2.Lookup(-2076400154));
        // The registry is built with a flag that is true only when the writer's level is
        // (CompatMode)2; it supplies the reaction namespace declared next.
        NamespaceRegistry registry = new NamespaceRegistry(extensibleWriter.GetLevel() == (CompatMode)2);
        extensibleWriter.efsh(StringTable2.Lookup(-2076400629), registry.GetCommentReactionNamespace());
        foreach (vsz reaction in reactions)
        {
            this.WriteReaction(reaction);
        }
        // These three closes match the three elements opened at the start of this method.
        extensibleWriter.efsg();
        extensibleWriter.efsg();
        extensibleWriter.efsg();
    }

    private void WriteReaction(vsz reaction)
    {
        extensibleWriter.efsg(StringTable2.Lookup(-2076400636));
        extensibleWriter.cmva(StringTable2.Lookup(-2076357472), reaction.epxx());
        foreach (oml info in reaction.epxy())
        {
            this.WriteReactionInfo(info);
        }
        extensibleWriter.efsg();
    }

    private void WriteReactionInfo(oml info)
    {
        extensibleWriter.efsg(StringTable2.Lookup(-2076400598));
        // Unset dates are skipped, and the user sub-element is written only when defe() passes
        // StringHelper.IsValid.
        if (info.defh() != DateTime.MinValue)
        {
            extensibleWriter.cmuy(StringTable2.Lookup(-2076357537), info.defh());
        }
        if (StringHelper.IsValid(info.defe()))
        {
            extensibleWriter.efsg(StringTable2.Lookup(-2076400548));
            extensibleWriter.cmvb(StringTable2.Lookup(-2076357382), info.defe());
            extensibleWriter.cmvb(StringTable2.Lookup(-2076357402), info.defg());
            extensibleWriter.cmvb(StringTable2.Lookup(-2076357387), info.deff());
            extensibleWriter.efsg();
        }
        extensibleWriter.efsg();
    }
}
