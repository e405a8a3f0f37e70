/// <summary>
/// Walks the glyph positions of a GlyphRun and, at each position, asks the child iterators in turn
/// to advance. The subclass's InitializeRules builds the child array on the first TryAdvance call.
/// TryNext indexes that array by header.GetItems().Count, so the two sizes must match. A position
/// is rejected when its glyph has bit 0x4 set under a CMYK layout, or when IsExcluded rejects the
/// glyph's key.
/// </summary>
internal abstract class LayerCandidateFilter : IAdvancingIterator, IIterator
{
    protected RecordBase2 header;
    protected ItemOwner settings;
    protected IIterator[] children;

    protected abstract void InitializeRules();

    internal LayerCandidateFilter(RecordBase2 header, ItemOwner settings)
    {
        this.header = header;
        this.settings = settings;
    }

    public virtual bool TryAdvance(GlyphRun record, ref int currentTagPosition, int toTagPosition)
    {
        if (children == null)
        {
            InitializeRules();
        }

        bool result = false;
        // The end is clamped to the glyph count, so a larger toTagPosition stops at the last
        // glyph.
        if (toTagPosition > record.GetGlyphCount())
        {
            toTagPosition = record.GetGlyphCount();
        }

        while (currentTagPosition < toTagPosition)
        {
            // The loop steps forward only on failure, so on success progress depends on the child
            // changing currentTagPosition. The result is true if any position matched.
            if (TryNext(record, ref currentTagPosition))
            {
                result = true;
            }
            else
            {
                currentTagPosition++;
            }
        }

        return result;
    }

    public virtual bool TryAdvance(GlyphRun record)
    {
        if (children == null)
        {
            InitializeRules();
        }

        int currentTagPosition = 0;
        bool result = false;
        while (currentTagPosition < record.GetGlyphCount())
        {
            if (TryNext(record, ref currentTagPosition))
            {
                result = true;
            }
            else
            {
                currentTagPosition++;
            }
        }

        return result;
    }

    public virtual bool TryNext(GlyphRun record, ref int currentTagPosition)
    {
        if (record.GetLayout() != null && record.GetLayout().xiy().Equals("CMYK") && (record.GetGlyph(currentTagPosition).atwm() & 0x4) != 0)
        {
            return false;
        }

        if (IsExcluded(record.GetGlyph(currentTagPosition).afjb(), record))
        {
            return false;
        }

        for (int i = 0; i < header.GetItems().Count; i++)
        {
            // The first child that succeeds ends the search, and the later children are not tried
            // at that position.
            if (children[i].TryNext(record, ref currentTagPosition))
            {
                return true;
            }
        }

        return false;
    }

    protected bool IsExcluded(EquatableKey type, GlyphRun record)
    {
        // The lookup outcome decides the rule. First and Second use two flags of the header
        // format, RuleBased calls the rule matcher, and any other outcome keeps the glyph.
        switch (ColorSpace3.gqj(record.GetTypeface().mhh().arqd().aoys().aury(type)))
        {
            case ColorSpace3.EvaluationOutcome.First:
                if (header.GetFormat().ahqv())
                {
                    return true;
                }

                break;

            case ColorSpace3.EvaluationOutcome.Second:
                if (header.GetFormat().ahqw())
                {
                    return true;
                }

                break;

            case ColorSpace3.EvaluationOutcome.RuleBased:
                return RasterHelpers.IsMatchingRule(type, record.GetTypeface().mhh().arqd(), header, header.GetFormat());

            default:
                return false;
        }

        return false;
    }
}
