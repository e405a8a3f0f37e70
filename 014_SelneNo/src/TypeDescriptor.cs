/// <summary>
/// Exposes naming and type flags for an extracted PositionTagValuePair and blocks raw-value access
/// and item lookup. GetRawValue, both FindItem overloads and GetItems throw NotApplicableException,
/// and SetRawValue discards its argument. The three name getters cast GetExtractedInstance to
/// PositionTagValuePair, so any other instance type throws InvalidCastException. GetEntryCount
/// returns 0 when the base descriptor is null, and otherwise counts the entries of that descriptor
/// cast to CmapGlyphMapper. GetTypeFlags starts from General and adds Empty when the lowercased
/// full name contains one decoded substring. It adds Enhanced when the numeric value is nonzero or
/// the name contains either of two others. A null full name skips both tests. If no flag was added,
/// Neutral replaces General.
/// </summary>
internal sealed class TypeDescriptor : ImageChunk
{
    internal override RenderState7 GetRawValue()
    {
        throw new NotApplicableException(StringDecoder.DecodeString(312483319));
    }

    internal override void SetRawValue(RenderState7 value)
    {
    }

    public override CharMap GetBaseDescriptor()
    {
        var baseDescriptor = base.GetBaseDescriptor();
        return baseDescriptor;
    }

    public override string GetDisplayName()
    {
        return ((PositionTagValuePair)GetExtractedInstance()).GetDisplayName();
    }

    public override string GetShortName()
    {
        return ((PositionTagValuePair)GetExtractedInstance()).GetShortName();
    }

    public override string GetFullName()
    {
        return ((PositionTagValuePair)GetExtractedInstance()).GetFullName();
    }

    public override FontMetrics3 GetTypeFlags()
    {
        var flags = ComputeTypeFlags();
        return flags;
    }

    public override int GetEntryCount()
    {
        if (GetBaseDescriptor() == null)
        {
            return 0;
        }
        var count = ((CmapGlyphMapper)GetBaseDescriptor()).GetEntries().Count;
        return count;
    }

    public override CachedPage FindItem(string name)
    {
        throw new NotApplicableException(StringDecoder.DecodeString(312483319));
    }

    public override CachedPage FindItem(GlyphBase glyph)
    {
        throw new NotApplicableException(StringDecoder.DecodeString(312483319));
    }

    public override GlyphBase[] GetItems()
    {
        throw new NotApplicableException(StringDecoder.DecodeString(312483319));
    }

    private FontMetrics3 ComputeTypeFlags()
    {
        FontMetrics3 flags = FontMetrics3.General;
        var fullName = ((PositionTagValuePair)GetExtractedInstance()).GetFullName();
        var numericValue = ((PositionTagValuePair)GetExtractedInstance()).GetNumericValue();
        if (fullName != null)
        {
            var toLower = fullName.ToLower();
            if (toLower.IndexOf(StringDecoder.DecodeString(312697430)) != -1)
            {
                flags |= FontMetrics3.Empty;
            }
            if (numericValue != 0.0 || toLower.IndexOf(StringDecoder.DecodeString(312697195)) != -1 || toLower.IndexOf(StringDecoder.DecodeString(312697212)) != -1)
            {
                flags |= FontMetrics3.Enhanced;
            }
        }
        if (flags == FontMetrics3.General)
        {
            flags = FontMetrics3.Neutral;
        }
        return flags;
    }
}
