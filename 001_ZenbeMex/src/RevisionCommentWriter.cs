/// <summary>
/// Produces the layout nodes for a comment balloon. It picks the text lines for the comment under
/// the enumerator's cursor, turns each line into a bold run in a new paragraph styled from the
/// balloon-text style, and converts the runs through the enumerator's converter. The break, comment
/// and parent counters persist across calls until ResetCounters, so numbering depends on the order
/// in which comments are processed.
/// </summary>
internal sealed class RevisionCommentWriter
{
    private int breakCount;
    private int commentCount;
    private int parentCommentNumber;
    private readonly ElementEnumerator enumerator;
    private int lastParentId = -1;

    public RevisionCommentWriter(ElementEnumerator enumerator)
    {
        this.enumerator = enumerator;
    }

    internal void ResetCounters()
    {
        this.breakCount = 0;
        this.commentCount = 0;
        this.parentCommentNumber = 0;
        this.lastParentId = -1;
    }

    internal System.Collections.Generic.List<LayoutNode11> BuildCommentEntries(BreakNode breakNode)
    {
        // The cursor's current item must be a Comment; anything else makes this cast throw.
        ZenbeMex.Comment comment = (ZenbeMex.Comment)this.enumerator.GetCurrentCursor().bhvd();
        string[] lines = this.GetCommentLines(breakNode, comment);
        ZenbeMex.DocumentBase document = comment.Document;
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(document);
        // When the style is missing, the paragraph keeps its default style and the runs keep their
        // default sizes.
        ZenbeMex.Style style = document.Styles.fiwt(ZenbeMex.StyleIdentifier.BalloonText, false);
        if (style != null)
        {
            paragraph.ParagraphFormat.Style = style;
        }

        System.Collections.Generic.List<LayoutNode11> nodes = new System.Collections.Generic.List<LayoutNode11>();
        foreach (string line in lines)
        {
            ZenbeMex.Run run = new ZenbeMex.Run(document, line);
            run.Font.Bold = true;
            if (style != null)
            {
                run.Font.Size = style.Font.Size;
                run.Font.SizeBi = style.Font.SizeBi;
            }

            paragraph.AppendChild<ZenbeMex.Run>(run);
            nodes.AddRange(this.GetConverter().dkdn(run, line, false));
        }

        foreach (LayoutNode11 node in nodes)
        {
            node.farg(true);
        }

        return nodes;
    }

    private string[] GetCommentLines(BreakNode breakNode, ZenbeMex.Comment comment)
    {
        // Every call, on either path, advances the break count and hands the new value to the
        // break node before the path is chosen.
        breakNode.cxni((this.breakCount += 1));
        return breakNode.cxnn() ? this.GetRevisionLines(comment) : this.GetNumberedCommentLines(breakNode, comment);
    }

    private string[] GetNumberedCommentLines(BreakNode breakNode, ZenbeMex.Comment comment)
    {
        // Called before the increment, so a parent reference records how many comments came
        // before; after comment 1, two replies to parent 5 both record 1 while the count moves to
        // 2 and then 3.
        string parentReference = this.GetParentReference(comment);
        this.commentCount++;

        return new string[]
        {
            string.Format(StringTable.cgza(1246945351), LookupTables2.dcjm(), breakNode.cxng(), this.commentCount, parentReference),
            StringTable.cgza(1247032332),
            StringTable.cgza(1247032340)
        };
    }

    private string[] GetRevisionLines(ZenbeMex.Comment comment)
    {
        ZenbeMex.RevisionGroup group = this.GetNotifier().euno(comment);
        bool withSuffix = true;
        string label;
        if (group.fhvh() != null)
        {
            if (group.fhvh().adpe() != FieldMarkerType.aduu)
            {
                // Only the aduu marker type is supported; any other throws before a label is
                // built.
                throw new System.NotSupportedException(StringTable.cgza(1246945321));
            }

            label = LookupTables2.dcjn();
        }
        else if (group.fhvi() != null)
        {
            label = this.GetRevisionLabel(group, comment.fhfu());
            // Counted revisions get the label alone, without the two extra lines.
            withSuffix = group.fhvi().dwnj() != BindingState.axaj;
        }
        else
        {
            label = LookupTables2.dcjr();
        }

        return !withSuffix ? new string[] { label } : new string[] { label, StringTable.cgza(1247032332), StringTable.cgza(1247032340) };
    }

    /// <summary>
    /// Counts counted revision groups up to and including the first counted group whose fhvm
    /// matches, so two counted groups with the match second give 2; if no counted match exists the
    /// format stays empty and the result is an empty string.
    /// </summary>
    private string GetRevisionLabel(ZenbeMex.RevisionGroup group, ZenbeMex.Document document)
    {
        string format = string.Empty;
        int count = 0;
        bool seen = false;
        foreach (ZenbeMex.RevisionGroup current in document.Revisions.Groups)
        {
            if (IsCountedRevision(current))
            {
                count++;
            }

            if (current.fhvm() != group.fhvm())
            {
                continue;
            }

            if (IsCountedRevision(current))
            {
                format = IsCountedRevision(group) ? LookupTables2.dcjo() : (seen ? LookupTables2.dcjp() : LookupTables2.dcjq());
                break;
            }

            seen = true;
        }

        return string.Format(format, count);
    }

    private static bool IsCountedRevision(ZenbeMex.RevisionGroup group)
    {
        return group.fhvi() != null && group.fhvi().dwnj() == BindingState.axaj;
    }

    private string GetParentReference(ZenbeMex.Comment comment)
    {
        if (comment.ParentId == -1)
        {
            return string.Empty;
        }

        if (this.lastParentId != comment.ParentId)
        {
            this.lastParentId = comment.ParentId;
            this.parentCommentNumber = this.commentCount;
        }

        return string.Format(StringTable.cgza(1246945286), this.parentCommentNumber);
    }

    private NodeConverter GetConverter()
    {
        return this.enumerator.Builder;
    }

    private RevisionCommentBuilder GetNotifier()
    {
        return this.enumerator.Notifier;
    }
}
