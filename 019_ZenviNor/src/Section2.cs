/*
 * Offers a header map, a footer map and a list of shape-definition slot collections through
 * getters, an indexer and an array copy, and names its type from the resource string table.
 */
using System.Collections.Generic;

internal sealed class Section2 : HandleBase2
{
    private GlyphIndexMap header;

    private IdRangeMap footer;

    private List<EntryCollection5<ShapeDefinition>> slots;

    public GlyphIndexMap GetHeader()
    {
        return header;
    }

    public IdRangeMap GetFooter()
    {
        return footer;
    }

    public int GetSlotCount()
    {
        return slots.Count;
    }

    public EntryCollection5<ShapeDefinition> this[int index]
    {
        get
        {
            return slots[index];
        }
    }

    public EntryCollection5<ShapeDefinition>[] GetSlotArray()
    {
        // ToArray returns a new array, so changing it leaves the slot list untouched.
        return slots.ToArray();
    }

    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923715651);
    }
}
