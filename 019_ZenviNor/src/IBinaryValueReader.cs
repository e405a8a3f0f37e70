/// <summary>
/// Character-level reader that yields chars, counts, lengths, positions and indexes. It resolves
/// against a TextRunBuffer or a Hashtable, with TryResolve variants of both, and exposes its offset
/// and tables.
/// </summary>
internal interface IBinaryValueReader
{
    int ReadCount();
    char ReadChar();
    char NextChar();
    char PeekChar();
    int Resolve(TextRunBuffer p0);
    int Resolve(System.Collections.Hashtable p0);
    int ReadLength();
    int TryResolve(TextRunBuffer p0);
    int TryResolve(System.Collections.Hashtable p0);
    char ReadSymbolAlt();
    char ReadSymbol();
    int ReadPosition();
    int ReadIndex();
    void SetName(string p0);
    System.Collections.Hashtable GetTable();
    System.Collections.IDictionary GetDictionary();
    char CharAt(int i);
    int GetOffset();
}
