/*
 * Holds a header and an ordered list of entities behind a handle and type code. The entities can
 * be read as a count, by zero-based index, or as an array.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class CadBlockEntityList : HandleBase2
{
    internal CadBlockEntityList(long handle, int type) : base(handle, type)
    {
    }

    public GlyphIndexMap GetHeader()
    {
        return this.header;
    }

    public int GetEntityCount()
    {
        return this.entities.Count;
    }

    [IndexerName("Items")]
    public ItemList8 this[int index]
    {
        get
        {
            // An index outside 0 to count minus one makes the list throw
            // ArgumentOutOfRangeException.
            return this.entities[index];
        }
    }

    public ItemList8[] GetEntities()
    {
        // Returns a new array, so callers that change it do not change the stored list.
        return this.entities.ToArray();
    }

    [SpecialName]
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923715686);
    }

    private GlyphIndexMap header;

    private List<ItemList8> entities = new List<ItemList8>();
}
