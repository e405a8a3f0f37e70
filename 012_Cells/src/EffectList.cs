/*
 * Stores EffectItem entries in insertion order, each one a kind paired with an int value.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class EffectList : CollectionBase
{
    /// <summary>
    /// Returns the new item's index, which equals the count before the item was added.
    /// </summary>
    internal int AddEntry(ValueKind3 kind, int value)
    {
        EffectItem item = new EffectItem(kind, value);
        InnerList.Add(item);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// The double is converted to an int by UnitConverter3.mtd before it is stored.
    /// </summary>
    public int AddNumericEntry(ValueKind3 kind, double value)
    {
        return AddEntry(kind, UnitConverter3.mtd(value));
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public EffectItem this[int index]
    {
        get { return (EffectItem)InnerList[index]; }
    }
}
