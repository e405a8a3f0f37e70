/// <summary>
/// Base class for appliers that turn an element's attributes into NamedAttribute entries in a
/// RuleSink. ApplyElement runs a fixed sequence: the mode attributes, then the subclass's
/// ApplyCore, then the ApplyExtras hook unless SkipExtras is set, and last the marker when
/// RequiresPostProcessing allows it. Entries therefore reach the sink in that order. ApplyLanguage
/// and ApplyAlignment are shared helpers that subclasses call from their own steps.
/// </summary>
internal abstract class ElementStyleApplier
{
    internal void ApplyElement(INode2 element, RuleSink doc, ApplyOptions flags)
    {
        ApplyMode(element, doc);
        ApplyCore(element, doc);
        if ((flags & ApplyOptions.SkipExtras) == 0)
            ApplyExtras(element, doc);
        if (RequiresPostProcessing())
            ApplyMarker(element, doc);
    }
    protected abstract void ApplyCore(INode2 element, RuleSink doc);
    /// <summary>
    /// Subclasses return false to skip ApplyMarker; the base default keeps it on.
    /// </summary>
    protected virtual bool RequiresPostProcessing()
    {
        return true;
    }
    protected virtual void ApplyExtras(INode2 element, RuleSink doc)
    {
    }
    protected static void ApplyLanguage(INode2 element, RuleSink doc)
    {
        // An entry is added only when ValueKind3.Parse returns a non-null value.
        var style = ValueKind3.Parse(element.GetAttribute(StringTable2.Lookup(-2076431457)));
        if (style != null)
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076939467), style));
    }
    protected static void ApplyAlignment(INode2 element, RuleSink doc)
    {
        // The attribute is lowered with the invariant culture and compared by ordinal equality, so
        // only lower-case table strings can match. A value matching none of the four adds nothing,
        // and all four cases write under the same attribute name.
        var type = element.GetAttributeOrDefault(StringTable2.Lookup(-2076431776), string.Empty).ToLowerInvariant();
        if (type == StringTable2.Lookup(-2076939414))
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.AlignmentFirst));
        else if (type == StringTable2.Lookup(-2076430504))
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.AlignmentSecond));
        else if (type == StringTable2.Lookup(-2076799589))
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.AlignmentThird));
        else if (type == StringTable2.Lookup(-2077015067))
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.AlignmentFourth));
    }
    private static void ApplyMode(INode2 element, RuleSink doc)
    {
        // Each recognised mode adds two entries, its own mode value and ModeFlag; a value matching
        // neither string adds none.
        var mode = element.GetAttributeOrDefault(StringTable2.Lookup(-2076849706), string.Empty).ToLowerInvariant();
        if (mode == StringTable2.Lookup(-2076849716))
        {
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076940242), ValueKind3.ModeFirst));
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076721066), ValueKind3.ModeFlag));
        }
        else if (mode == StringTable2.Lookup(-2076849680))
        {
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076940242), ValueKind3.ModeSecond));
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076721066), ValueKind3.ModeFlag));
        }
    }
    private static void ApplyMarker(INode2 element, RuleSink doc)
    {
        // Only whether the attribute is present matters; its value is not read.
        if (element.GetAttribute(StringTable2.Lookup(-2076936620)) != null)
            doc.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Marker));
    }
}
