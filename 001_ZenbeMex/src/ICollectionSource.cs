/*
 * Named-item source that merges another source of the same item type, finds items by name and
 * lists names.
 */
using System.Collections.Generic;

internal interface ICollectionSource<T> where T : CollectionItem
{
    void Merge(ICollectionSource<T> other);

    T Find(string name);

    IEnumerable<string> ListNames();
}
