/*
 * Backs a BorderCollection with an owner's border table. Create keys a SortedList by each
 * BorderType, with its int value as the entry. GetValue casts the key back to BorderType, reads
 * that entry of owner.exgw() and passes it through vqk.epmc. SetValue ignores writes.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class BorderCollectionAdapter : eyw
{
    private readonly wyb owner;
    private readonly SortedList<BorderType, int> indexes;

    private BorderCollectionAdapter(wyb owner, SortedList<BorderType, int> indexes)
    {
        this.owner = owner;
        this.indexes = indexes;
    }

    internal static BorderCollection Create(wyb owner, BorderType[] types)
    {
        SortedList<BorderType, int> indexes;
        indexes = new SortedList<BorderType, int>();
        foreach (BorderType type in types)
        {
            // SortedList.Add throws ArgumentException on a repeated type, so the types passed in
            // must be distinct.
            indexes.Add(type, (int)type);
        }
        return new BorderCollection(new BorderCollectionAdapter(owner, indexes));
    }

    public object GetValue(int key)
    {
        return vqk.epmc(owner.exgw()[(BorderType)key]);
    }

    public object GetEmpty(int key)
    {
        return null;
    }

    public void SetValue(int key, object value)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SortedList<BorderType, int> GetIndexes()
    {
        return indexes;
    }
}
