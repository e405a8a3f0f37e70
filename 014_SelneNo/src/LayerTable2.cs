/*
 * Extends a named list so that a layer lookup returns a layer even for a new name: a missing name
 * gets a fresh layer with color 7, flags 0 and a decoded line type.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class LayerTable2 : NamedItemList
{
    private LayerEntity CreateLayer(string name)
    {
        LayerEntity layer = new LayerEntity();
        layer.Name = name;
        layer.ColorId = 7;
        layer.Flags = 0;
        layer.LineTypeName = StringDecoder.DecodeString(312959489);
        return layer;
    }

    public override LayerEntity FindByName(string name)
    {
        LayerEntity layer = base.FindByName(name);
        if (layer == null)
        {
            layer = CreateLayer(name);
            // Each layer created here raises MaxTableEntriesCount by one before the layer is
            // stored.
            ShortProperty entriesCount = CadSymbolTableGroupCodes.MaxTableEntriesCount;
            entriesCount.Value = (short)(entriesCount.Value + 1);
            // An existing list for the name is appended to, not replaced.
            if (itemsByName.ContainsKey(name))
            {
                itemsByName[name].Add(layer);
            }
            else
            {
                itemsByName[name] = new List<LayerEntity> { layer };
            }
        }
        return layer;
    }
}
