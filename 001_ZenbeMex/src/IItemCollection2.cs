/*
 * Read-only collection of IndexedCounter items that can be enumerated and indexed by integer, with
 * a count; IndexerName sets the compiled name of its indexer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal interface IItemCollection2 : IEnumerable<IndexedCounter>, IEnumerable
{
    [IndexerName("fkfj")]
    IndexedCounter this[int index] { get; }

    int GetCount();
}
