/*
 * List in which enumeration yields INodeLink items but the indexer and Add use IStreamReader, and
 * GetCount returns a long.
 */
using System.Collections.Generic;

internal interface IItemList2 : IEnumerable<INodeLink>
{
    long GetCount();
    IStreamReader this[int index] { get; set; }
    void Add(IStreamReader item);
}
