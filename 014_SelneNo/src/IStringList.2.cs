/*
 * Enumerable list of strings with a long count, an indexer, Add, Remove and a one-string summary.
 */
using System.Collections.Generic;

internal interface IStringList : IEnumerable<string>
{
    string GetSummary();
    long GetCount();
    string this[int index] { get; }
    void Add(string value);
    void Remove(string value);
}
