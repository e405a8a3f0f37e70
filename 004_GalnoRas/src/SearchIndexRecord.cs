/*
 * Holds one search index record: an index id, extracted data, keywords and indexing options,
 * behind a FileHeader of kind RecordKind2.DocumentHash. One constructor builds the record from
 * values, and the other reads the fields from a stream after the header has been read separately.
 * Save writes the header and then the fields in the same order the stream constructor reads them:
 * id, extracted data, keywords, options. Changing either order breaks reading saved records.
 */
using System;
using System.IO;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

#region Search index record

sealed class SearchIndexRecord : ContentSerializer
{
    private Guid _indexId;
    private ExtractedData _extractedData;
    private string[] _keywords;
    private IndexingOptions _indexingOptions;

    public SearchIndexRecord(int docNum, int itemNum, int itemSize, int arrayCount, Guid indexId, ExtractedData extractedData, string[] keywords, IndexingOptions indexingOptions) : base(new FileHeader(docNum, itemNum, itemSize, arrayCount, RecordKind2.DocumentHash))
    {
        SetIndexId(indexId);
        SetExtractedData(extractedData);
        SetKeywords(keywords);
        SetIndexingOptions(indexingOptions);
    }
    /// <summary>
    /// The stream must be positioned just past the header, because this constructor reads no header
    /// bytes itself.
    /// </summary>
    public SearchIndexRecord(FileHeader header, Stream stream) : base(header)
    {
        SetIndexId(BinarySerializer.ReadGuid(stream));
        SetExtractedData(ExtractedData.ReadFrom(stream));
        SetKeywords(BinarySerializer.ReadStrings(stream));
        SetIndexingOptions(new IndexingOptions(stream));
    }

    public Guid GetIndexId() => _indexId;
    /// <summary>
    /// The setters are private, so the fields are fixed after construction.
    /// </summary>
    private void SetIndexId(Guid indexId) => _indexId = indexId;

    public ExtractedData GetExtractedData() => _extractedData;
    private void SetExtractedData(ExtractedData extractedData) => _extractedData = extractedData;

    public string[] GetKeywords() => _keywords;
    private void SetKeywords(string[] keywords) => _keywords = keywords;

    public IndexingOptions GetIndexingOptions() => _indexingOptions;
    private void SetIndexingOptions(IndexingOptions indexingOptions) => _indexingOptions = indexingOptions;

    public override void Save(Stream stream)
    {
        // The header is written first, so a reader must consume it before calling the stream
        // constructor.
        GetHeader().Save(stream);
        BinarySerializer.Write(GetIndexId(), stream);
        GetExtractedData().WriteTo(stream);
        BinarySerializer.Write(GetKeywords(), stream);
        GetIndexingOptions().Serialize(stream);
    }
}

#endregion
