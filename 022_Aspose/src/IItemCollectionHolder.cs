/*
 * Stores keyed items, lists them, adds more, and looks up graphics settings by name.
 */
using System;

internal interface IItemCollectionHolder {
    IKeyedItem[] GetItems();
    IGraphicsSettings GetItemByName(String name);
    void AddItem(IKeyedItem item);
}
