/*
 * Exposes a nullable count and a list of item entries as two named properties. Each property is
 * registered with a getter, a setter, a value type and a name taken from the string table.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ItemCollectionModel : ResourceContainer
{
    private int? count;
    private List<ItemEntry> entries;

    public ItemCollectionModel()
    {
        // The count descriptor is added first and the entries descriptor second.
        this.items.Add(new PropertyDescriptor(
            new PropertyGetter<object>(this.GetCount),
            new Action<object>(this.SetCount),
            typeof(int?),
            new string[] { StringTable.GetString(1625647410) }));
        this.items.Add(new PropertyDescriptor(
            new PropertyGetter<object>(this.GetEntries),
            new Action<object>(this.SetEntries),
            typeof(List<ItemEntry>),
            new string[] { StringTable.GetString(1625626689) }));
    }
}
