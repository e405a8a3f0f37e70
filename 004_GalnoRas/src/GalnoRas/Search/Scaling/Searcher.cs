using GalnoRas.Search.Common;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Results;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling
{
    /// <summary>Represents the searcher providing searching method for all shards of the balancer.</summary>
    [ComVisible(false)]
    public sealed class Searcher
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NetworkSearchService owner;

        /// <summary>
        /// Only the owning service creates a Searcher, and every method here forwards to that
        /// owner.
        /// </summary>
        internal Searcher(NetworkSearchService owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Searches for ANY of the specified words or phrases in all shards.
        /// Finds documents containing ANY (not all) of the specified words or phrases.
        /// Example: "word1 word2 phrase three" – finds documents containing "word1" OR "word2" OR "phrase three".
        /// </summary>
        /// <param name="query">One or more words or phrases for searching separated by spaces</param>
        /// <param name="options">Search options</param>
        /// <returns>Network search result</returns>
        public GalnoRas.Search.Scaling.Results.NetworkSearchResult SearchFirst(string query, GalnoRas.Search.Options.SearchOptions options)
        {
            // Searches and paging check the configuration on every call. Highlighting, document
            // listing and text extraction below call the owner without this check.
            SearchRuntimeHelper.EnsureConfigurationAllowed(owner.GetConfiguration());
            // The query text is passed on unparsed. Per the summary, separate words or phrases are
            // combined with OR, not AND.
            return owner.SearchChunksByText(query, options);
        }

        /// <summary>
        /// Searches according combination of query terms in all shards.
        /// </summary>
        /// <param name="query">Search query – combination of query terms</param>
        /// <param name="options">Search options</param>
        /// <returns>Network search result</returns>
        public NetworkSearchResult SearchFirst(GalnoRas.Search.SearchQuery query, GalnoRas.Search.Options.SearchOptions options)
        {
            SearchRuntimeHelper.EnsureConfigurationAllowed(owner.GetConfiguration());
            return owner.SearchChunksByQuery(query, options);
        }

        /// <summary>Searches for the similar images in all shards.</summary>
        /// <param name="image">Image for searching for the similar images</param>
        /// <param name="options">Options for searching for the similar image</param>
        /// <returns>Network search result</returns>
        public NetworkImageSearchResult SearchFirst(SearchImage image, ImageSearchOptions options)
        {
            SearchRuntimeHelper.EnsureConfigurationAllowed(owner.GetConfiguration());
            return owner.SearchImage(image, options);
        }

        /// <summary>Returns next page of search results in all shards.</summary>
        /// <param name="networkSearchToken">Network search token</param>
        /// <returns>Next page of the network search result</returns>
        public NetworkSearchResult SearchNext(NetworkSearchToken networkSearchToken)
        {
            // The check runs again for each page, not only for the first search.
            SearchRuntimeHelper.EnsureConfigurationAllowed(owner.GetConfiguration());
            return owner.ContinueChunkSearch(networkSearchToken);
        }

        /// <summary>Returns next page of search results in all shards.</summary>
        /// <param name="networkImageSearchToken">Network search token</param>
        /// <returns>Next page of the network search result</returns>
        public NetworkImageSearchResult SearchNext(NetworkImageSearchToken networkImageSearchToken)
        {
            SearchRuntimeHelper.EnsureConfigurationAllowed(owner.GetConfiguration());
            return owner.ContinueImageSearch(networkImageSearchToken);
        }

        /// <summary>
        /// Highlights the text in the found document in all shards using a custom highlighter.
        /// Use this method together with the custom OutputAdapter to post-process document text.
        /// </summary>
        /// <param name="document">Found document</param>
        /// <param name="highlighter">A custom <see cref="T:GalnoRas.Search.Highlighters.Highlighter" /> to highlight search terms</param>
        /// <param name="options">Extra options</param>
        public void Highlight(NetworkFoundDocument document, Highlighter highlighter, HighlightOptions options)
        {
            // No configuration check runs before highlighting; the owner is called directly.
            owner.HighlightDocument(document, highlighter, options);
        }

        /// <summary>
        /// Returns information about an indexed documents.
        /// </summary>
        /// <returns>Information about all indexed documents</returns>
        public NetworkDocumentInfo[] GetIndexedDocuments(int shardIndex)
        {
            // shardIndex is passed on as given; this method does not check its range.
            return owner.LoadDocumentList(shardIndex);
        }

        /// <summary>
        /// Returns information about an indexed items of the specified item.
        /// </summary>
        /// <returns>Information about all indexed items of the specified item</returns>
        public NetworkDocumentInfo[] GetIndexedDocumentItems(NetworkDocumentInfo documentInfo)
        {
            return owner.LoadDocumentInfo(documentInfo);
        }

        /// <summary>Extracts text of the specified document and passes it in to the OutputAdapter.</summary>
        /// <param name="documentInfo">The specified document information</param>
        /// <param name="adapter">Object to receive document text</param>
        public void GetDocumentText(NetworkDocumentInfo documentInfo, OutputAdapter adapter)
        {
            // The extracted text is written to the adapter supplied by the caller, not returned.
            owner.WriteDocumentOutput(documentInfo, adapter);
        }
    }
}
