/*
 * Runs chunk searches, image searches, highlighting, document listing and output across shards,
 * one shard per request. Every request follows the same round trip. It opens a session in the
 * registry for its kind, builds a message addressed from this node to the chosen shard and tagged
 * with the session id, and passes it to bqfh. It then blocks in WaitForResult until the matching
 * Submit* method removes that session by id and hands over the reply, which must come from another
 * thread. Paged search carries a list of already visited shards in its token, so each continuation
 * picks a random shard not yet visited.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling;
using GalnoRas.Search.Scaling.Results;

internal sealed class NetworkSearchService : NodeContext
{
    private readonly Searcher searcher;
    /// <summary>
    /// There is one registry per request kind, so each Submit* method only looks up sessions opened
    /// by the matching request method.
    /// </summary>
    private readonly SessionRegistry chunkSearchSessions;
    private readonly SessionRegistry imageSearchSessions;
    private readonly SessionRegistry highlightSessions;
    private readonly SessionRegistry documentListSessions;
    private readonly SessionRegistry documentInfoSessions;
    private readonly SessionRegistry outputSessions;
    private readonly Random random = new Random();
    /// <summary>
    /// This is the shared visited list for a fresh search. It is never written to, because
    /// combineShardIndex always copies into a new array.
    /// </summary>
    private readonly static int[] empty = new int[0];

    internal NetworkSearchService(int shardCount, string sessionId, SearchNetworkNode rootNode) : base(shardCount, sessionId, rootNode)
    {
        this.searcher = new Searcher(this);
        this.chunkSearchSessions = new SessionRegistry();
        this.imageSearchSessions = new SessionRegistry();
        this.highlightSessions = new SessionRegistry();
        this.documentListSessions = new SessionRegistry();
        this.documentInfoSessions = new SessionRegistry();
        this.outputSessions = new SessionRegistry();
    }

    internal override void Initialize()
    {
    }

    public Searcher GetSearcher()
    {
        return this.searcher;
    }

    internal override void Shutdown()
    {
    }

    /// <summary>
    /// A new text search starts with no visited shards, so any shard in the router may answer the
    /// first page.
    /// </summary>
    public NetworkSearchResult SearchChunksByText(string query, SearchOptions options)
    {
        if (query == null) throw new ArgumentNullException("query");
        if (options == null) throw new ArgumentNullException("options");
        if (!options.IsChunkSearch) throw new ArgumentException("Only chunk search is supported. Please set IsChunkSearch option to true.");

        SearchInput q = new SearchInput(query);
        return this.Search(q, options, empty);
    }

    public NetworkSearchResult SearchChunksByQuery(SearchQuery query, SearchOptions options)
    {
        if (query == null) throw new ArgumentNullException("query");
        if (options == null) throw new ArgumentNullException("options");
        if (!options.IsChunkSearch) throw new ArgumentException("Only chunk search is supported. Please set IsChunkSearch option to true.");

        SearchInput q = new SearchInput(query);
        return this.Search(q, options, empty);
    }

    /// <summary>
    /// An exhausted chunk token means the last shard has no more pages. That shard, which the token
    /// reports through GetTotalHits(), is added to the visited list, and a new random shard is
    /// queried. Otherwise the same shard is asked for its next chunk, and the visited list stays
    /// unchanged.
    /// </summary>
    public NetworkSearchResult ContinueChunkSearch(NetworkSearchToken networkSearchToken)
    {
        if (networkSearchToken == null) throw new ArgumentNullException("networkSearchToken");

        if (networkSearchToken.GetChunkToken() == null)
        {
            // Example: visited [0] and last shard 2 give [0, 2], so with three shards the next
            // pick can only be shard 1.
            int[] shardIndexes = combineShardIndex(networkSearchToken.GetChunkIds(), networkSearchToken.GetTotalHits());
            return this.Search(networkSearchToken.GetIndexData(), networkSearchToken.GetSearchOptions(), shardIndexes);
        }
        else
        {
            return this.Search(networkSearchToken);
        }
    }

    public NetworkImageSearchResult SearchImage(GalnoRas.Search.Common.SearchImage searchImage, ImageSearchOptions options)
    {
        if (searchImage == null) throw new ArgumentNullException("searchImage");
        if (options == null) throw new ArgumentNullException("options");

        // Image search has no chunk paging, so every page moves to a different shard, starting
        // here from none visited.
        int[] shardIndexes = empty;
        int shardIndex = this.nextShardIndex(shardIndexes);

        // The session is opened before the request is sent, so a reply that arrives at once still
        // finds its handle.
        OperationHandle handle = this.imageSearchSessions.CreateSession();
        ImageSearchData request = new ImageSearchData(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), shardIndexes, searchImage, options);
        this.GetDiagnostics().bqfh(request);
        ImageSearchPayload response = (ImageSearchPayload)handle.WaitForResult();

        return this.Search(response.GetSearchResult(), shardIndexes, shardIndex, response.GetQueryImage(), response.GetSearchOptions());
    }

    public NetworkImageSearchResult ContinueImageSearch(NetworkImageSearchToken networkImageSearchToken)
    {
        if (networkImageSearchToken == null) throw new ArgumentNullException("networkImageSearchToken");

        // The shard the previous page came from, reported through GetFormatVersion(), is appended
        // to the visited list so it is not picked again.
        int[] shardIndexes = combineShardIndex(networkImageSearchToken.GetIndexes(), networkImageSearchToken.GetFormatVersion());
        int shardIndex = this.nextShardIndex(shardIndexes);

        OperationHandle handle = this.imageSearchSessions.CreateSession();
        ImageSearchData request = new ImageSearchData(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), shardIndexes, networkImageSearchToken.GetImage(), networkImageSearchToken.GetOptions());
        this.GetDiagnostics().bqfh(request);
        ImageSearchPayload response = (ImageSearchPayload)handle.WaitForResult();

        return this.Search(response.GetSearchResult(), shardIndexes, shardIndex, response.GetQueryImage(), response.GetSearchOptions());
    }

    public void HighlightDocument(NetworkFoundDocument document, Highlighter highlighter, HighlightOptions options)
    {
        if (document == null) throw new ArgumentNullException("document");
        if (highlighter == null) throw new ArgumentNullException("highlighter");
        if (options == null) throw new ArgumentNullException("options");

        // Highlighting has to go back to the shard that found the document, and
        // NetworkFoundDocument records that shard.
        int shardIndex = document.ShardIndex;

        OperationHandle handle = this.highlightSessions.CreateSession();
        // The formatter settings go out with the request. The reply is not returned but handed
        // back to the highlighter to build its result.
        SearchOutputSettings settings = highlighter.CreateFormatter();
        HighlightRequestEvent request = new HighlightRequestEvent(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), document.FoundDocument, settings, options);
        this.GetDiagnostics().bqfh(request);
        DocumentRecord response = (DocumentRecord)handle.WaitForResult();

        highlighter.CreateResultBuilder(response.GetRecordData());
    }

    /// <summary>
    /// The shard index is not checked here. Every returned entry is tagged with it, so later
    /// LoadDocumentInfo or WriteDocumentOutput calls on an entry route to that same shard.
    /// </summary>
    public NetworkDocumentInfo[] LoadDocumentList(int shardIndex)
    {
        OperationHandle handle = this.documentListSessions.CreateSession();
        IdentifiedDocument request = new IdentifiedDocument(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId());
        this.GetDiagnostics().bqfh(request);
        DocumentListMessage response = (DocumentListMessage)handle.WaitForResult();

        var result = new NetworkDocumentInfo[response.adzo().Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new NetworkDocumentInfo(response.adzo()[i], shardIndex);
        }
        return result;
    }

    public NetworkDocumentInfo[] LoadDocumentInfo(NetworkDocumentInfo documentInfo)
    {
        if (documentInfo == null) throw new ArgumentNullException("documentInfo");

        // The reply can hold several entries, and each is tagged with the shard of the document
        // that was asked about.
        OperationHandle handle = this.documentInfoSessions.CreateSession();
        int shardIndex = documentInfo.ShardIndex;

        SearchDocument2 request = new SearchDocument2(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), documentInfo.DocumentInfo);
        this.GetDiagnostics().bqfh(request);
        DocumentInfoMessage response = (DocumentInfoMessage)handle.WaitForResult();

        var result = new NetworkDocumentInfo[response.aofl().Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new NetworkDocumentInfo(response.aofl()[i], shardIndex);
        }
        return result;
    }

    public void WriteDocumentOutput(NetworkDocumentInfo documentInfo, OutputAdapter adapter)
    {
        if (documentInfo == null) throw new ArgumentNullException("documentInfo");
        if (adapter == null) throw new ArgumentNullException("adapter");

        OperationHandle handle = this.outputSessions.CreateSession();
        int shardIndex = documentInfo.ShardIndex;

        IndexedDocument2 request = new IndexedDocument2(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), documentInfo.DocumentInfo, adapter.GetOutputKind(), adapter.OutputFormat);
        this.GetDiagnostics().bqfh(request);
        OutputMessage response = (OutputMessage)handle.WaitForResult();

        // The output is delivered through the adapter, as the highlight result is, not as a return
        // value.
        adapter.CreateResultBuilder(response.cbaf());
    }

    internal void SubmitChunkSearchResult(SearchIndexRecord2 result)
    {
        // Removing the session before setting its result frees the registry slot, and the id
        // cannot complete a second waiting call.
        OperationHandle handle = this.chunkSearchSessions.RemoveSession(result.GetId());
        handle.SetResult(result);
    }

    internal void SubmitImageSearchResult(ImageSearchPayload result)
    {
        OperationHandle handle = this.imageSearchSessions.RemoveSession(result.GetImageId());
        handle.SetResult(result);
    }

    internal void SubmitHighlightResult(DocumentRecord result)
    {
        OperationHandle handle = this.highlightSessions.RemoveSession(result.GetRecordId());
        handle.SetResult(result);
    }

    internal void SubmitDocumentList(DocumentListMessage result)
    {
        OperationHandle handle = this.documentListSessions.RemoveSession(result.adzn());
        handle.SetResult(result);
    }

    internal void SubmitDocumentInfo(DocumentInfoMessage result)
    {
        OperationHandle handle = this.documentInfoSessions.RemoveSession(result.aofk());
        handle.SetResult(result);
    }

    internal void SubmitOutput(OutputMessage result)
    {
        OperationHandle handle = this.outputSessions.RemoveSession(result.cbae());
        handle.SetResult(result);
    }

    private NetworkSearchResult Search(SearchInput query, SearchOptions options, int[] shardIndexes)
    {
        int shardIndex = this.nextShardIndex(shardIndexes);

        OperationHandle handle = this.chunkSearchSessions.CreateSession();
        IndexDescriptor request = new IndexDescriptor(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), shardIndexes, query, options);
        this.GetDiagnostics().bqfh(request);
        SearchIndexRecord2 response = (SearchIndexRecord2)handle.WaitForResult();

        return this.Search(response.GetResult(), shardIndexes, shardIndex, response.GetSource(), response.GetOptions());
    }

    private NetworkSearchResult Search(NetworkSearchToken networkSearchToken)
    {
        // A continuation stays on the shard that served the previous page and passes its chunk
        // token along, so that shard resumes where it stopped.
        int shardIndex = networkSearchToken.GetTotalHits();

        OperationHandle handle = this.chunkSearchSessions.CreateSession();
        ChunkSearchState request = new ChunkSearchState(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[shardIndex], shardIndex, handle.GetId(), networkSearchToken.GetChunkIds(), networkSearchToken.GetIndexData(), networkSearchToken.GetSearchOptions(), networkSearchToken.GetChunkToken());
        this.GetDiagnostics().bqfh(request);
        SearchIndexRecord2 response = (SearchIndexRecord2)handle.WaitForResult();

        return this.Search(response.GetResult(), networkSearchToken.GetChunkIds(), shardIndex, response.GetSource(), response.GetOptions());
    }

    /// <summary>
    /// Picks uniformly at random among router entries whose shard index is not in the visited list.
    /// It draws a position in [0, unvisited count) and returns the entry at that position among the
    /// unvisited ones. Example: four entries with shards 0–3, visited [2], so the count is 3; a
    /// draw of 2 skips 2 and returns 3.
    /// </summary>
    private int nextShardIndex(int[] shardIndexes)
    {
        int nodeCount = this.GetRouter().btxm().avxa() - shardIndexes.Length;
        int nodeId = this.random.Next(0, nodeCount);
        // Duplicate indexes in the visited list make Dictionary.Add throw ArgumentException.
        Dictionary<int, bool> shardIndexesMap = new Dictionary<int, bool>();
        for (int i = 0; i < shardIndexes.Length; i++)
        {
            shardIndexesMap.Add(shardIndexes[i], false);
        }
        int selectedNodeId = 0;
        for (int i = 0; i < this.GetRouter().btxm().avxa(); i++)
        {
            IndexItem node = this.GetRouter().btxm().avxb(i);
            if (!shardIndexesMap.ContainsKey(node.cbqc()))
            {
                if (nodeId == selectedNodeId) return node.cbqc();
                selectedNodeId++;
            }
        }
        // This is reached when every shard has been visited. Random.Next(0, 0) returns 0, but the
        // loop finds no unvisited entry.
        throw new InvalidOperationException("Next shard select error.");
    }

    /// <summary>
    /// Each found document is wrapped with the shard that answered, so later highlight calls reach
    /// the right shard. A continuation token is produced unless this was the last shard and it has
    /// no more chunks.
    /// </summary>
    private NetworkSearchResult Search(GalnoRas.Search.Results.SearchResult result, int[] shardIndexes, int shardIndex, SearchInput query, SearchOptions options)
    {
        // Create foundDocuments from data
        NetworkFoundDocument[] networkFoundDocuments = new NetworkFoundDocument[result.DocumentCount];
        for (int i = 0; i < networkFoundDocuments.Length; i++)
        {
            GalnoRas.Search.Results.FoundDocument foundDocument = result.GetFoundDocument(i);
            networkFoundDocuments[i] = new NetworkFoundDocument(foundDocument, shardIndex);
        }

        // Check next items
        NetworkSearchToken networkSearchToken;
        // The current shard is not yet in the visited list, hence the +1. Example with three
        // shards: visited [0, 2] plus the current shard makes 3 >= 3, and if no chunk token
        // remains the search has ended and no token is returned.
        if (shardIndexes.Length + 1 >= this.GetRouter().btxm().avxa() && result.NextChunkSearchToken == null)
        {
            networkSearchToken = null;
        }
        else
        {
            networkSearchToken = new NetworkSearchToken(shardIndexes, shardIndex, query, options, result.NextChunkSearchToken);
        }

        // Create result
        int netIndex = this.GetIdMap()[shardIndex];
        return new NetworkSearchResult(networkFoundDocuments, result.Truncated, result.Warnings, result.StartTime, result.EndTime, netIndex, networkSearchToken);
    }

    private NetworkImageSearchResult Search(GalnoRas.Search.Results.ImageSearchResult result, int[] shardIndexes, int shardIndex, GalnoRas.Search.Common.SearchImage searchImage, ImageSearchOptions options)
    {
        GalnoRas.Search.Results.FoundImageFrame[] foundImageFrames = new GalnoRas.Search.Results.FoundImageFrame[result.ImageCount];
        for (int i = 0; i < foundImageFrames.Length; i++)
        {
            foundImageFrames[i] = result.GetFoundImage(i);
        }
        NetworkImageSearchToken networkSearchToken;
        // Image results have no chunk token, so the search ends as soon as the current shard is
        // the last one unvisited.
        if (shardIndexes.Length + 1 >= this.GetRouter().btxm().avxa())
        {
            networkSearchToken = null;
        }
        else
        {
            networkSearchToken = new NetworkImageSearchToken(shardIndexes, shardIndex, searchImage, options);
        }
        int netIndex = this.GetIdMap()[shardIndex];
        return new NetworkImageSearchResult(foundImageFrames, netIndex, shardIndex, networkSearchToken);
    }

    /// <summary>
    /// Returns a new array, one longer than the input, with the new index appended. The input,
    /// including the shared empty array, is left unchanged, and an empty input gives a
    /// single-element list.
    /// </summary>
    private static int[] combineShardIndex(int[] shardIndexes, int newShardIndex)
    {
        int[] result = new int[shardIndexes.Length + 1];
        for (int i = 0; i < shardIndexes.Length; i++)
        {
            result[i] = shardIndexes[i];
        }
        result[shardIndexes.Length] = newShardIndex;
        return result;
    }
}
