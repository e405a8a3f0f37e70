/*
 * Holds the values of one indexed document: its number, indexing options, document id, path,
 * extracted data and keywords. Only the constructor assigns them, through private setters, so the
 * class exposes no way to change them afterwards.
 */
using System;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class IndexEntry
{
    private int _number;

    private IndexingOptions _options;

    private Guid _documentId;

    private string _path;

    private ExtractedData _data;

    private string[] _keywords;

    /// <summary>
    /// Arguments are stored exactly as given; nothing is checked for null or range.
    /// </summary>
    public IndexEntry(int number, IndexingOptions options, Guid documentId, string path, ExtractedData data, string[] keywords)
    {
        SetNumber(number);
        SetOptions(options);
        SetDocumentId(documentId);
        SetPath(path);
        SetData(data);
        SetKeywords(keywords);
    }

    public int GetNumber()
    {
        return _number;
    }

    private void SetNumber(int value)
    {
        _number = value;
    }

    public IndexingOptions GetOptions()
    {
        return _options;
    }

    private void SetOptions(IndexingOptions value)
    {
        _options = value;
    }

    public Guid GetDocumentId()
    {
        return _documentId;
    }

    private void SetDocumentId(Guid value)
    {
        _documentId = value;
    }

    public string GetPath()
    {
        return _path;
    }

    private void SetPath(string value)
    {
        _path = value;
    }

    public ExtractedData GetData()
    {
        return _data;
    }

    private void SetData(ExtractedData value)
    {
        _data = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made to its elements show through this entry.
    /// </summary>
    public string[] GetKeywords()
    {
        return _keywords;
    }

    private void SetKeywords(string[] value)
    {
        _keywords = value;
    }
}
