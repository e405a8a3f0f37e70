/*
 * Holds the saved state of a chunked search (an id, the chunk ids, the search input, options and a
 * token) behind a file header tagged RecordKind2.ChunkSearchState. One constructor builds it from
 * values, and the other reads the fields back from a stream in the same order that Serialize
 * writes them, so the two must change together. The setters are private, so the fields are set
 * only during construction.
 */
using System;
using System.IO;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class ChunkSearchState : ContentSerializer
{
    private Guid m_id;
    private int[] m_chunkIds;
    private SearchInput m_searchIndex;
    private SearchOptions m_options;
    private ChunkSearchToken m_token;

    public ChunkSearchState(int value1, int value2, int value3, int value4, Guid id, int[] chunkIds, SearchInput searchIndex, SearchOptions options, ChunkSearchToken token)
        : base(new FileHeader(value1, value2, value3, value4, RecordKind2.ChunkSearchState))
    {
        SetId(id);
        SetChunkIds(chunkIds);
        SetSearchIndex(searchIndex);
        SetOptions(options);
        SetToken(token);
    }

    /// <summary>
    /// Expects the caller to have already read the header. The body must follow in the order id,
    /// chunk ids, search input, options, token.
    /// </summary>
    public ChunkSearchState(FileHeader header, Stream stream)
        : base(header)
    {
        SetId(BinarySerializer.ReadGuid(stream));
        SetChunkIds(BinarySerializer.ReadInts(stream));
        SetSearchIndex(SearchInput.FromStream(stream));
        SetOptions(new SearchOptions(stream));
        SetToken(ChunkSearchToken.ReadFrom(stream));
    }

    public Guid Id()
    {
        return m_id;
    }

    private void SetId(Guid id)
    {
        m_id = id;
    }

    public int[] ChunkIds()
    {
        return m_chunkIds;
    }

    private void SetChunkIds(int[] chunkIds)
    {
        m_chunkIds = chunkIds;
    }

    public SearchInput SearchIndex()
    {
        return m_searchIndex;
    }

    private void SetSearchIndex(SearchInput searchIndex)
    {
        m_searchIndex = searchIndex;
    }

    public SearchOptions Options()
    {
        return m_options;
    }

    private void SetOptions(SearchOptions options)
    {
        m_options = options;
    }

    public ChunkSearchToken Token()
    {
        return m_token;
    }

    private void SetToken(ChunkSearchToken token)
    {
        m_token = token;
    }

    /// <summary>
    /// Writes the header first, so a reader can read it on its own and then pass it to the stream
    /// constructor.
    /// </summary>
    public override void Serialize(Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(Id(), stream);
        BinarySerializer.Write(ChunkIds(), stream);
        SearchIndex().Write(stream);
        Options().WriteTo(stream);
        ChunkSearchToken.WriteTo(stream, Token());
    }
}
