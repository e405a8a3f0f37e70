internal sealed partial class PageLimitReader : IChangeSession, System.IDisposable
{
    /// <summary>
    /// Upper limit on tr start tags counted within the table most recently opened.
    /// </summary>
    readonly int maxRows;

    /// <summary>
    /// Upper limit on section start tags directly under the root element.
    /// </summary>
    readonly int maxSections;

    /// <summary>
    /// Upper limit on the total length of non-empty run text passed through.
    /// </summary>
    readonly int maxCharacters;

    /// <summary>
    /// Tags handed out after the source is exhausted; the constructor fills it with the evaluation
    /// block so it is appended even when no limit is hit.
    /// </summary>
    readonly System.Collections.Generic.Queue<XmlTag> pendingTags;

    /// <summary>
    /// Names of the currently open elements, innermost on top; its count is the nesting depth used
    /// by the limit checks.
    /// </summary>
    readonly System.Collections.Generic.Stack<string> openTags;

    IChangeSession source;

    int rowCount;

    int sectionCount;

    int characterCount;

    public PageLimitReader(IChangeSession source, int maxRows, int maxSections, int maxCharacters)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException("source");
        }
        this.source = source;
        this.maxRows = maxRows;
        this.maxSections = maxSections;
        this.maxCharacters = maxCharacters;
        pendingTags = new System.Collections.Generic.Queue<XmlTag>();
        EnqueueEvaluationTags();
        openTags = new System.Collections.Generic.Stack<string>();
        rowCount = 0;
        sectionCount = 0;
        characterCount = 0;
    }

    public int Version()
    {
        return 1;
    }

    /// <summary>
    /// Wraps the source only while LayoutMath reports not activated; otherwise, or for a null
    /// source, the source is returned unchanged.
    /// </summary>
    public static IChangeSession Wrap(IChangeSession source)
    {
        if (source != null && !LayoutMath.IsActivated())
        {
            IChangeSession reader = new PageLimitReader(source);
            return reader;
        }
        return source;
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    public XmlTag Read()
    {
        XmlTag tag = source.Read();
        // Once the source yields null, each later call returns one pending tag until the queue is
        // empty, then null.
        if (tag == null)
        {
            if (pendingTags.Count <= 0)
            {
                return null;
            }
            return pendingTags.Dequeue();
        }
        // The source's own document end is swallowed so that the pending queue, which ends with a
        // document end tag, closes the root instead.
        if (tag.GetKind() == NodeKind.EndElement && tag.GetTagName() == "document")
        {
            return Read();
        }
        System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem> items = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
        if (ExceedsCharacterLimit(tag, items))
        {
            // Keeps just the characters left under the limit: with maxCharacters 100 and 90
            // already counted, a 20-character run raises the count to 110 and is cut to 100 - (110
            // - 20) = 10 characters, keeping the original run's metadata items.
            string text = tag.GetTagValue().Substring(0, maxCharacters - (characterCount - tag.GetTagValue().Length));
            return new XmlTag(NodeKind.Text, "run", text, items);
        }
        if (tag.GetKind() == NodeKind.StartElement && tag.GetTagName() == "table")
        {
            // Row counting restarts at every table start, so the row limit applies to each table
            // separately.
            rowCount = 0;
        }
        TrackNesting(tag);
        if (ExceedsSectionLimit(tag))
        {
            // The source has been drained, so the recursive call falls through to the pending
            // tags.
            return Read();
        }
        if (ExceedsRowLimit(tag))
        {
            // The remaining rows have already been consumed, so a synthetic table end closes the
            // table for the consumer.
            return new XmlTag(NodeKind.EndElement, "table");
        }
        return tag;
    }

    bool ExceedsRowLimit(XmlTag tag)
    {
        if (tag.GetKind() == NodeKind.StartElement && tag.GetTagName() == "tr")
        {
            rowCount++;
            if (rowCount > maxRows)
            {
                SkipRestOfTable();
                return true;
            }
        }
        return false;
    }

    bool ExceedsSectionLimit(XmlTag tag)
    {
        // A count of 2 after TrackNesting means the root plus this section, so only top-level
        // sections are counted.
        if (tag.GetKind() == NodeKind.StartElement && tag.GetTagName() == "section" && openTags.Count == 2)
        {
            sectionCount++;
            if (sectionCount > maxSections)
            {
                SkipToEnd();
                return true;
            }
        }
        return false;
    }

    bool ExceedsCharacterLimit(XmlTag tag, System.Collections.Generic.IList<GalnoRas.Parser.Data.MetadataItem> items)
    {
        if (tag.GetKind() == NodeKind.Text && tag.GetTagName() == "run" && !string.IsNullOrEmpty(tag.GetTagValue()))
        {
            characterCount += tag.GetTagValue().Length;
            if (characterCount > maxCharacters)
            {
                // Drains the source, then replaces the pending queue with end tags for every open
                // element except the root, followed by the evaluation block.
                SkipToEnd();
                pendingTags.Clear();
                while (openTags.Count > 1)
                {
                    pendingTags.Enqueue(new XmlTag(NodeKind.EndElement, openTags.Pop()));
                }
                EnqueueEvaluationTags();
                for (int i = 0; i < tag.GetItemCount(); i++)
                {
                    items.Add(tag[i]);
                }
                return true;
            }
        }
        return false;
    }

    void SkipRestOfTable()
    {
        // When called, the current table and tr are the top two entries, so tableDepth is the
        // depth before the table opened; the matching table end brings the count back to it.
        int tableDepth = openTags.Count - 2;
        XmlTag tag = source.Read();
        while (tag != null)
        {
            TrackNesting(tag);
            if (tag.GetKind() == NodeKind.EndElement)
            {
                if (tag.GetTagName() == "table" && openTags.Count == tableDepth)
                {
                    return;
                }
            }
            tag = source.Read();
        }
    }

    void SkipToEnd()
    {
        // Reads and discards every remaining tag so that later Read calls see the end of the
        // source.
        for (XmlTag tag = source.Read(); tag != null; tag = source.Read())
        {
        }
    }

    public void Reset()
    {
        // Clears the counters and nesting and resets the source; the pending queue is left as it
        // is.
        rowCount = 0;
        sectionCount = 0;
        characterCount = 0;
        openTags.Clear();
        source.Reset();
    }

    void TrackNesting(XmlTag tag)
    {
        if (tag.GetKind() == NodeKind.StartElement)
        {
            openTags.Push(tag.GetTagName());
        }
        if (tag.GetKind() == NodeKind.EndElement)
        {
            openTags.Pop();
        }
    }

    /// <summary>
    /// Builds a section holding one paragraph with the evaluation message, then closes the root
    /// with a document end tag.
    /// </summary>
    void EnqueueEvaluationTags()
    {
        pendingTags.Enqueue(new XmlTag(NodeKind.StartElement, "section"));
        pendingTags.Enqueue(new XmlTag(NodeKind.StartElement, "p"));
        pendingTags.Enqueue(new XmlTag(NodeKind.Text, "run", EvaluationMessages2.GetEvaluationMessage()));
        pendingTags.Enqueue(new XmlTag(NodeKind.EndElement, "p"));
        pendingTags.Enqueue(new XmlTag(NodeKind.EndElement, "section"));
        pendingTags.Enqueue(new XmlTag(NodeKind.EndElement, "document"));
    }

    void Dispose(bool disposing)
    {
        if (disposing && source != null)
        {
            source.Dispose();
            source = null;
        }
    }
}
