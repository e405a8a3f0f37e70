/*
 * Read-only indexed list of IResourceLookup values that can also be enumerated, with an int count.
 */
using System.Collections.Generic;

internal interface IIndexedList : IEnumerable<IResourceLookup>
{
    IResourceLookup this[int index] { get; }
    int GetCount();
}
