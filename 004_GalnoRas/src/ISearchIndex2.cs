/*
 * Search index that is opened at a path and closed, and reports its fields, count, capacity and
 * open state. It adds documents with fields, text or a flag, plus terms, lists of keys and values,
 * and image frames at an index, and it can be cleared and optimized.
 */
using System.Collections.Generic;
using GalnoRas.Search.Common;

internal interface ISearchIndex2
{
    string[] GetFields();

    bool GetIsOpen();

    int GetCount();

    int GetCapacity();

    void Clear();

    void AddPairs(List<string> keys, List<string> values);

    void AddDocument(Document document, string[] fields, string text);

    void AddDocumentFlag(Document document, bool flag);

    void AddTerm(string term);

    void Optimize();

    void Open(string path);

    void Close();

    void AddFrames(int index, ImageFrame[] frames);
}
