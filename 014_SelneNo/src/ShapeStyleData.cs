/*
 * Holds three collections, an index list, a brush collection and a node list, each reached through
 * a getter and setter pair.
 */
using System.Collections.Generic;

internal sealed class ShapeStyleData : ElementContainer
{
    /// <summary>
    /// Each field is null until it is set. The getters return the stored reference, so callers
    /// share it and can change it.
    /// </summary>
    List<ValueHolder3<int>> indexList;

    public List<ValueHolder3<int>> GetIndexList() { return indexList; }

    public void SetIndexList(List<ValueHolder3<int>> value) { indexList = value; }

    ItemListHolder<IntBackedProperty> brushCollection;

    public ItemListHolder<IntBackedProperty> GetBrushCollection() { return brushCollection; }

    public void SetBrushCollection(ItemListHolder<IntBackedProperty> value) { brushCollection = value; }

    List<ConnectedNode> entryList;

    public List<ConnectedNode> GetEntryList() { return entryList; }

    public void SetEntryList(List<ConnectedNode> value) { entryList = value; }
}
