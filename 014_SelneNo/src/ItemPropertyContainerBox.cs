/*
 * Reads an ipco box by parsing child boxes until the reader passes the box's end, numbering them
 * from 1 in read order. Each child is stored by that number and by its type, and a later child of
 * the same type replaces an earlier one in the type map. After parsing, the ordered list is built
 * from the values of the number map.
 */
using System.Collections.Generic;

internal sealed class ItemPropertyContainerBox : Box2
{
    private readonly System.Collections.Generic.Dictionary<int, Box2> propertiesByIndex;

    private readonly System.Collections.Generic.Dictionary<int, Box2> propertiesByKey;

    private System.Collections.Generic.List<Box2> orderedProperties;

    public ItemPropertyContainerBox(BitReader4 reader, ulong start) : 
		base (reader, BlockKind.ipco)
    {
        this.propertiesByIndex = new System.Collections.Generic.Dictionary<int, Box2>();
        this.propertiesByKey = new System.Collections.Generic.Dictionary<int, Box2>();

        int index = 1;
        // start is a bit position and size is in bytes, so size is multiplied by 8 to find the
        // end.
        while (reader.GetBitPosition() < start + (size * (ulong)8))
        {
            this.GetPropertiesByIndex().Add(index, Box2.Read(reader));
            // Keyed by the child's type, so only the last child of each type remains reachable
            // here.
            this.GetPropertiesByKey()[(int)this.GetPropertiesByIndex()[index].type] = this.GetPropertiesByIndex()[index];
            index++;
        }

        this.SetOrderedProperties(new System.Collections.Generic.List<Box2>(this.GetPropertiesByIndex().Values));
    }

    public System.Collections.Generic.Dictionary<int, Box2> GetPropertiesByIndex()
    {
        return this.propertiesByIndex;
    }

    public System.Collections.Generic.Dictionary<int, Box2> GetPropertiesByKey()
    {
        return this.propertiesByKey;
    }

    public string Describe6()
    {
        return System.String.Format("Box: {0} (ipco)", this.type);
    }

    public List<Box2> GetOrderedProperties()
    {
        return this.orderedProperties;
    }


    public void SetOrderedProperties(List<Box2> properties)
    {
        this.orderedProperties = properties;
    }

    /// <summary>
    /// Numbers start at 1; an index with no entry throws KeyNotFoundException.
    /// </summary>
    public Box2 GetProperty(int index)
    {
        return this.GetPropertiesByIndex()[index];
    }
}
