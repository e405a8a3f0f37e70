/*
 * Counted DocumentHost list; IndexerName makes the indexer compile as HostAt for other languages.
 */
using System.Runtime.CompilerServices;

internal interface IHostCollection
{
    int Count { get; }

    [IndexerName("HostAt")]
    DocumentHost this[int index] { get; }

    void AddEntry(DocumentHost host);
}
