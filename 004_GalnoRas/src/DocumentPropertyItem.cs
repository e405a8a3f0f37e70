/*
 * Wraps a DocumentProperty so it can be compared, and holds a change kind that callers can set and
 * read back. The getters pass straight through to the wrapped property. Equality works at two
 * levels. EqualsOther pairs items by name alone. Equals requires all five property fields to
 * match, so it can tell whether a paired property changed. The hash uses only the name, which
 * keeps it consistent with both checks.
 */
using System;
using ZenbeMex.Properties;
using GalnoRas.Comparison.Options;

/// <summary> Implements <see cref="IChangeTypeHolder"/> interface </summary>
internal sealed class DocumentPropertyItem : IChangeTypeHolder
{
    /// <summary> Initializes a new instance of the <see cref="DocumentPropertyItem"/> class. </summary>
    public DocumentPropertyItem(DocumentProperty property)
    {
        this.property = property;
    }

    public bool GetIsLinkToContent()
    {
        return this.property.IsLinkToContent;
    }

    public String GetLinkSource()
    {
        return this.property.LinkSource;
    }

    public String GetName()
    {
        return this.property.Name;
    }

    public ZenbeMex.Properties.PropertyType GetPropertyType()
    {
        return this.property.Type;
    }

    public Object GetValue()
    {
        return this.property.Value;
    }

    public ChangeType GetChangeKind()
    {
        return this.changeKind;
    }

    public void SetChangeKind(ChangeType changeKind)
    {
        this.changeKind = changeKind;
    }

    /// <summary>
    /// Pairs items by name only, so two items with the same name but different values still match.
    /// Any other IChangeTypeHolder type gives false.
    /// </summary>
    public bool EqualsOther(IChangeTypeHolder other)
    {
        var property = other as DocumentPropertyItem;
        if (property == null)
        {
            return false;
        }
        return this.GetName().Equals(property.GetName());
    }

    public override bool Equals(object other)
    {
        var prop = other as DocumentPropertyItem;
        if (prop == null)
            return false;
        if (ReferenceEquals(this, prop))
            return true;
        // Equals calls are chained with &&, so the first mismatch, such as differing link sources,
        // stops the comparison.
        return this.GetIsLinkToContent().Equals(prop.GetIsLinkToContent())
               && this.GetLinkSource().Equals(prop.GetLinkSource())
               && this.GetName().Equals(prop.GetName())
               && this.GetPropertyType().Equals(prop.GetPropertyType())
               && this.GetValue().Equals(prop.GetValue());
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Hashes only the name, because equal items always share a name. A null property or
            // null name hashes to 0.
            return (this.property != null && this.GetName() != null ? this.GetName().GetHashCode() : 0) * 397;
        }
    }

    private readonly ZenbeMex.Properties.DocumentProperty property;
    private ChangeType changeKind;
}
