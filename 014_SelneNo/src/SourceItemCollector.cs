/*
 * Builds a list of CssLength from a style value. A non-numeric value is either the shared Self
 * value, which only sets a flag and leaves the list empty, or one length. A numeric value is
 * treated as a ValueList, and each entry becomes a length. Instances are made only through Create.
 */
using System.Collections.Generic;

/// <summary>
/// Collects the lengths given by a style value.
/// </summary>
internal sealed class SourceItemCollector : StyleValueBase
{
    private bool isSelfOnly;
    private IList<CssLength> items = new List<CssLength>();

    private SourceItemCollector(ValueCodeBase value) : base(value)
    {
        if (!IsNumeric())
        {
            // A reference comparison, so an equal but distinct Self value becomes a length
            // instead.
            if (ReferenceEquals(CssValues.CssValueSet.Self, value))
            {
                isSelfOnly = true;
                return;
            }

            items.Add(CssLength.Create(value));
            return;
        }

        // When IsNumeric is true the value must be a ValueList. Otherwise the as cast yields null
        // and the foreach throws NullReferenceException.
        foreach (ValueCodeBase item in value as ValueList)
        {
            items.Add(CssLength.Create(item));
        }
    }

    internal static SourceItemCollector Create(ValueCodeBase value)
    {
        return new SourceItemCollector(value);
    }

    public bool IsSelfOnly()
    {
        return isSelfOnly;
    }

    public IList<CssLength> GetItems()
    {
        return items;
    }
}
