/*
 * For each key of the catalog's esbg map, passes the esbh set for that key to that entry's bebw.
 */
using System.Collections.Generic;

internal sealed class GroupMerger : IConsumer<ItemCatalog>
{
    public GroupMerger() { }

    public void Consume(ItemCatalog entity)
    {
        foreach(int part in entity.esbg().Keys)
        {
            HashSet<vid> dest = entity.esbh(part);
            entity.esbg()[part].bebw(dest);
        }
    }
}
