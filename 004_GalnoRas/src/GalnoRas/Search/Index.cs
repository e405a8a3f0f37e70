using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Events;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search
{
    /// <summary>
    /// Represents the index with associated documents. 
    /// </summary>
    [ComVisible(false)]
    public class Index : IDisposable
    {
        /// <summary>
        /// Hidden from debugger variable windows. The same data is still reachable through the
        /// public properties, and each of them calls into the handle when the debugger evaluates
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IndexHandle handle;

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        public Index()
        {
            // The handle is given this instance while the handle field is still unassigned. Any
            // call back into an Index member during the IndexHandle constructor would find handle
            // null and throw a NullReferenceException.
            handle = new IndexHandle(this);
        }

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        /// <param name="settings">
        /// The index settings.
        /// </param>
        public Index(IndexSettings settings)
        {
            handle = new IndexHandle(this, settings);
        }

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder in file system for saving index data.
        /// If previously saved index is at specified path then it will be opened and will be ready for use.
        /// </param>
        public Index(string indexFolder)
        {
            handle = new IndexHandle(this, indexFolder);
        }

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder in file system for saving index data.
        /// If previously saved index is at specified path then it will be opened and will be ready for use.
        /// </param>
        /// <param name="settings">
        /// The index settings.
        /// </param>
        public Index(string indexFolder, IndexSettings settings)
        {
            handle = new IndexHandle(this, indexFolder, settings);
        }

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder in file system for saving index data.
        /// If index exists at specified folder and <paramref name="overwriteIfExists"/> is true then index will be deleted and new index will be created.
        /// If index exists at specified folder and <paramref name="overwriteIfExists"/> is false then index will be opened and will be ready for use.
        /// </param>
        /// <param name="overwriteIfExists">
        /// Specifies whether to delete and re-create existing index or open it.
        /// </param>
        public Index(string indexFolder, bool overwriteIfExists)
        {
            handle = new IndexHandle(this, indexFolder, overwriteIfExists);
        }

        /// <summary>
        /// Initializes new instance of <see cref="Index"/> class.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder in file system for saving index data.
        /// If index exists at specified folder and <paramref name="overwriteIfExists"/> is true then index will be deleted and new index will be created.
        /// If index exists at specified folder and <paramref name="overwriteIfExists"/> is false then index will be opened and will be ready for use.
        /// </param>
        /// <param name="settings">
        /// The index settings.
        /// </param>
        /// <param name="overwriteIfExists">
        /// Specifies whether to delete and re-create existing index or open it.
        /// </param>
        public Index(string indexFolder, IndexSettings settings, bool overwriteIfExists)
        {
            handle = new IndexHandle(this, indexFolder, settings, overwriteIfExists);
        }

        private Index(bool loadCompletely, string indexFolder, IndexSettings settings)
        {
            // Only LoadIntoMemoryCompletely reaches this constructor. Unlike the public
            // constructors, it obtains the handle from IndexHandle.Open rather than constructing
            // one, and settings may arrive here as null.
            handle = IndexHandle.Open(this, indexFolder, settings);
        }

        /// <summary>
        /// Taken from System.IO: '\\' on Windows and '/' on Unix-like systems.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static char DirectorySeparator = Path.DirectorySeparatorChar;

        /// <summary>
        /// Static field initializers run in textual order, so DirectorySeparator is already set
        /// when this runs. Placed above it, this line would read default(char) and produce the
        /// one-character string "\0". Later assignments to DirectorySeparator are not reflected
        /// here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string DirectorySeparatorText = DirectorySeparator.ToString();

        /// <summary>
        /// Gets instance of <see cref="GalnoRas.Search.Events.EventHub"/> class.
        /// </summary>
        public EventHub Events
        {
            get
            {
                // This and the following properties ask the handle on every read. Nothing is
                // cached in this class, so each result reflects the handle's state at the time of
                // the call.
                return handle.GetEvents();
            }
        }

        /// <summary>
        /// Gets index information record that holds basic properties about the index.
        /// </summary>
        public IndexInfo IndexInfo
        {
            get
            {
                return handle.GetIndexInfo();
            }
        }

        /// <summary>
        /// Gets instance of <see cref="IndexRepository"/> class for management of repository.
        /// </summary>
        public IndexRepository Repository
        {
            get
            {
                return handle.GetIndexRepository();
            }
        }

        /// <summary>
        /// Gets index settings.
        /// </summary>
        public IndexSettings IndexSettings
        {
            get
            {
                return handle.GetSettings();
            }
        }

        /// <summary>
        /// Gets the instance of <see cref="DictionaryRepository"/> class.
        /// </summary>
        public DictionaryRepository Dictionaries
        {
            get
            {
                return handle.GetDictionaries();
            }
        }

        #region Internal methods

        /// <summary>
        /// Gives internal code the same handle that every public member forwards to and that
        /// Dispose releases. It therefore shares this Index's lifetime.
        /// </summary>
        internal IndexHandle GetEngine()
        {
            return handle;
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Releases the resources held by the index.
        /// </summary>
        public void Dispose()
        {
            // Releasing resources is left entirely to the handle, since this class holds nothing
            // else that needs disposing.
            DisposeHandle();
            // Index is not sealed, so this call stops a finalizer declared in a derived type from
            // running after Dispose has already released the handle.
            GC.SuppressFinalize(this);
        }

        private void DisposeHandle()
        {
            handle?.Dispose();
        }
        #endregion

        #region Add

        /// <summary>
        /// Adds document to the index.
        /// </summary>
        /// <param name="path">
        /// The path to document in file system.
        /// </param>
        public void Add(string path)
        {
            // No public member of this class checks its arguments. Null, empty or duplicate input
            // is passed to the handle as is, and the handle decides how to treat it.
            handle.IndexFolder(path);
        }

        /// <summary>
        /// Adds document to the index.
        /// </summary>
        /// <param name="path">
        /// The path to document in file system.
        /// </param>
        /// <param name="options">
        /// Indexing options.
        /// </param>
        public void Add(string path, IndexingOptions options)
        {
            handle.IndexFolderWithOptions(path, options);
        }

        /// <summary>
        /// Adds multiple documents to the index.
        /// </summary>
        /// <param name="paths">
        /// The paths to documents in file system.
        /// </param>
        public void Add(string[] paths)
        {
            handle.IndexPaths(paths);
        }

        /// <summary>
        /// Adds multiple documents to the index.
        /// </summary>
        /// <param name="paths">
        /// The paths to documents in file system.
        /// </param>
        /// <param name="options">
        /// Indexing options.
        /// </param>
        public void Add(string[] paths, IndexingOptions options)
        {
            handle.IndexPathsWithOptions(paths, options);
        }

        /// <summary>
        /// Adds multiple documents to the index.
        /// </summary>
        /// <param name="documents">
        /// The documents to be indexed.
        /// </param>
        /// <param name="options">
        /// Indexing options.
        /// </param>
        public void Add(Document[] documents, IndexingOptions options)
        {
            handle.IndexDocuments(documents, options);
        }

        /// <summary>
        /// Adds extracted data to the index.
        /// </summary>
        /// <param name="data">
        /// The extracted data to be indexed.
        /// </param>
        /// <param name="options">
        /// Indexing options.
        /// </param>
        public void Add(ExtractedData[] data, IndexingOptions options)
        {
            handle.IndexExtractedData(data, options);
        }
        #endregion

        #region Update

        /// <summary>
        /// Updates the index.
        /// </summary>
        public void Update()
        {
            handle.UpdateIndex();
        }

        /// <summary>
        /// Updates the index.
        /// </summary>
        /// <param name="options">
        /// Update options.
        /// </param>
        public void Update(UpdateOptions options)
        {
            handle.UpdateWithOptions(options);
        }

        /// <summary>
        /// Gets the reports about the indexing of documents.
        /// </summary>
        /// <returns>
        /// Returns an array of <see cref="IndexingReport"/> items. Each array item contains information about the indexing operation.
        /// </returns>
        public IndexingReport[] GetIndexingReports()
        {
            return handle.GetIndexingReports();
        }

        /// <summary>
        /// Gets the reports about the search operations performed with the index.
        /// </summary>
        /// <returns>
        /// Returns an array of <see cref="SearchReport"/> items. Each array item contains information about the search operation.
        /// </returns>
        public SearchReport[] GetSearchReports()
        {
            return handle.GetSearchReports();
        }
        #endregion

        #region Search

        /// <summary>
        /// Search documents by query.
        /// </summary>
        /// <param name="query">
        /// The full-text search query.
        /// </param>
        /// <returns>
        /// Returns search results of <see cref="SearchResult"/> class.
        /// </returns>
        public SearchResult Search(string query)
        {
            return handle.Search(query);
        }

        /// <summary>
        /// Search documents by query.
        /// </summary>
        /// <param name="query">
        /// The full-text search query.
        /// </param>
        /// <param name="options">
        /// The options <see cref="SearchOptions"/> for searching.
        /// </param>
        /// <returns>
        /// Returns search results of <see cref="SearchResult"/> class.
        /// </returns>
        public SearchResult Search(string query, SearchOptions options)
        {
            return handle.SearchText(query, options);
        }

        /// <summary>
        /// Search documents by query.
        /// </summary>
        /// <param name="query">
        /// The search query object.
        /// </param>
        /// <returns>
        /// Returns search results of <see cref="SearchResult"/> class.
        /// </returns>
        public SearchResult Search(SearchQuery query)
        {
            return handle.SearchByQuery(query);
        }

        /// <summary>
        /// Search documents by query.
        /// </summary>
        /// <param name="query">
        /// The search query object.
        /// </param>
        /// <param name="options">
        /// The options <see cref="SearchOptions"/> for searching.
        /// </param>
        /// <returns>
        /// Returns search results of <see cref="SearchResult"/> class.
        /// </returns>
        public SearchResult Search(SearchQuery query, SearchOptions options)
        {
            return handle.SearchByQueryWithOptions(query, options);
        }

        /// <summary>
        /// Searches images by image query.
        /// </summary>
        /// <param name="image">
        /// Image query for searching.
        /// </param>
        /// <param name="options">
        /// Options for image search.
        /// </param>
        /// <returns>
        /// Returns results of image search.
        /// </returns>
        public ImageSearchResult Search(SearchImage image, ImageSearchOptions options)
        {
            return handle.SearchImage(image, options);
        }

        /// <summary>
        /// Searches the next portion of the results.
        /// </summary>
        /// <param name="chunkSearchToken">
        /// The token from previous search.
        /// </param>
        /// <returns>
        /// Returns results of search.
        /// </returns>
        public SearchResult SearchNext(ChunkSearchToken chunkSearchToken)
        {
            return handle.SearchChunk(chunkSearchToken);
        }

        /// <summary>
        /// Searches the next portion of the results.
        /// </summary>
        /// <param name="chunkSearchToken">
        /// The token from previous search.
        /// </param>
        /// <param name="cancellation">
        /// The cancelation token. Use this token to cancel operation previously executed in another thread.
        /// </param>
        /// <returns>
        /// Returns results of search.
        /// </returns>
        public SearchResult SearchNext(ChunkSearchToken chunkSearchToken, Cancellation cancellation)
        {
            return handle.SearchChunkCancellable(chunkSearchToken, cancellation);
        }
        #endregion

        #region Maintenance

        /// <summary>
        /// Optimizes index to improve searching performance.
        /// </summary>
        public void Optimize()
        {
            handle.OptimizeIndex();
        }

        /// <summary>
        /// Optimizes index to improve searching performance.
        /// </summary>
        public void Optimize(MergeOptions options)
        {
            handle.OptimizeWithOptions(options);
        }

        /// <summary>
        /// Merges index with another index with specified options.
        /// </summary>
        /// <param name="index">
        /// Another index (destination).
        /// </param>
        /// <param name="options">
        /// Merge options.
        /// </param>
        public void Merge(Index index, MergeOptions options)
        {
            handle.MergeIndex(index, options);
        }

        /// <summary>
        /// Merges index with another index with specified options.
        /// </summary>
        /// <param name="repository">
        /// Another index (destination).
        /// </param>
        /// <param name="options">
        /// Merge options.
        /// </param>
        public void Merge(IndexRepository repository, MergeOptions options)
        {
            handle.MergeRepository(repository, options);
        }
        #endregion

        #region Document info

        /// <summary>
        /// Extracts indexed document text and changes formatting (highlights text) with specified highlighter.
        /// </summary>
        /// <param name="document">
        /// Document information that contains search occurrences.
        /// </param>
        /// <param name="highlighter">
        /// Highlighter.
        /// </param>
        public void Highlight(FoundDocument document, Highlighter highlighter)
        {
            handle.HighlightDocument(document, highlighter);
        }

        /// <summary>
        /// Extracts indexed document text and changes formatting (highlights text) with specified highlighter.
        /// </summary>
        /// <param name="document">
        /// Document information that contains search occurrences.
        /// </param>
        /// <param name="highlighter">
        /// Highlighter.
        /// </param>
        /// <param name="options">
        /// Options of highlighting.
        /// </param>
        public void Highlight(FoundDocument document, Highlighter highlighter, HighlightOptions options)
        {
            handle.HighlightDocumentWithOptions(document, highlighter, options);
        }

        /// <summary>
        /// Gets the list of the indexed documents.
        /// </summary>
        /// <returns>
        /// Returns the array with indexed documents each having detailed document information with <see cref="DocumentInfo"/> type.
        /// </returns>
        public DocumentInfo[] GetIndexedDocuments()
        {
            return handle.GetDocumentInfos();
        }

        /// <summary>
        /// Gets list of document items from indexed document. Document items are pages for paginated documents and slides for presentations.
        /// </summary>
        /// <param name="documentInfo">
        /// Indexed document for which document items are obtained.
        /// </param>
        /// <returns>
        /// Returns an array of document items.
        /// </returns>
        public DocumentInfo[] GetIndexedDocumentItems(DocumentInfo documentInfo)
        {
            return handle.GetDocumentInfosFor(documentInfo);
        }

        /// <summary>
        /// Gets information about indexed document by its key (ID).
        /// </summary>
        /// <param name="documentKey">
        /// The document ID. Must not be null or empty string.
        /// </param>
        /// <returns>
        /// Returns information about indexed document. If document is not found then null is returned.
        /// </returns>
        public DocumentInfo GetIndexedDocument(string documentKey)
        {
            return handle.GetDocumentInfo(documentKey);
        }

        /// <summary>
        /// Gets document text from index storage.
        /// </summary>
        /// <param name="documentInfo">
        /// Document to get text from.
        /// </param>
        /// <param name="adapter">
        /// Output adapter for text.
        /// </param>
        public void GetDocumentText(DocumentInfo documentInfo, OutputAdapter adapter)
        {
            handle.ExportDocumentInfo(documentInfo, adapter);
        }

        /// <summary>
        /// Gets document text from index storage.
        /// </summary>
        /// <param name="documentInfo">
        /// Document to get text from.
        /// </param>
        /// <param name="adapter">
        /// Output adapter for text.
        /// </param>
        /// <param name="options">
        /// Document text options.
        /// </param>
        public void GetDocumentText(DocumentInfo documentInfo, OutputAdapter adapter, TextOptions options)
        {
            handle.ExportDocumentInfoWithOptions(documentInfo, adapter, options);
        }

        /// <summary>
        /// Gets the paths of the indexed documents and folders.
        /// </summary>
        /// <returns>
        /// Returns an array of indexed paths.
        /// </returns>
        public string[] GetIndexedPaths()
        {
            return handle.GetIndexedPaths();
        }
        #endregion

        #region Deletion

        /// <summary>
        /// Deletes documents from index based on their paths in file system.
        /// </summary>
        /// <param name="paths">
        /// The document paths that point to the documents to be removed from the index.
        /// </param>
        /// <param name="options">
        /// Update options to use.
        /// </param>
        /// <returns>
        /// Returns deletion result.
        /// </returns>
        public DeleteResult Delete(string[] paths, UpdateOptions options)
        {
            // Both Delete overloads take a string[] and UpdateOptions, and only the parameter
            // order tells them apart. Putting the array first selects this path-based overload;
            // putting the options first selects the key-based one below.
            return handle.DeleteDocuments(paths, options);
        }

        /// <summary>
        /// Deletes documents from index based on their identifiers/keys.
        /// </summary>
        /// <param name="options">
        /// Update options to use after deletion.
        /// </param>
        /// <param name="documentKeys">
        /// Document identifiers used to identify documents in the index to delete.
        /// </param>
        /// <returns>
        /// Returns deletion result.
        /// </returns>
        public DeleteResult Delete(UpdateOptions options, string[] documentKeys)
        {
            // The options come first in this overload, so an array passed in this position is
            // treated as document keys, not file system paths.
            return handle.DeletePaths(documentKeys, options);
        }
        #endregion

        #region Notification

        /// <summary>
        /// Notifies the index about document change.
        /// </summary>
        /// <param name="notification">
        /// The notification instance.
        /// </param>
        /// <returns>
        /// Returns true when index was modified as the result of applying notification; otherwise returns false.
        /// </returns>
        public bool Notify(Notification notification)
        {
            return handle.HandleNotification(notification);
        }

        /// <summary>
        /// Changes document attributes in the index.
        /// </summary>
        /// <param name="batch">
        /// The batch with records. Each record has its own path in file system and attributes to set.
        /// </param>
        public void ChangeAttributes(AttributeChangeBatch batch)
        {
            handle.ApplyAttributeChanges(batch);
        }

        /// <summary>
        /// Gets document attributes stored in the index.
        /// </summary>
        /// <param name="path">
        /// The document path in file system.
        /// </param>
        /// <returns>
        /// Returns document attributes.
        /// </returns>
        public string[] GetAttributes(string path)
        {
            return handle.FindPaths(path);
        }
        #endregion

        #region Operations with complete index files set

        /// <summary>
        /// Loads complete index into memory from files.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder with index files.
        /// </param>
        /// <returns>
        /// Returns index with completely loaded data.
        /// </returns>
        public static Index LoadIntoMemoryCompletely(string indexFolder)
        {
            // Passing null settings leaves the choice of settings to IndexHandle.Open.
            return new Index(true, indexFolder, null);
        }

        /// <summary>
        /// Loads complete index into memory from files with specified settings.
        /// </summary>
        /// <param name="indexFolder">
        /// The folder with index files.
        /// </param>
        /// <param name="settings">
        /// The index settings.
        /// </param>
        /// <returns>
        /// Returns index with completely loaded data.
        /// </returns>
        public static Index LoadIntoMemoryCompletely(string indexFolder, IndexSettings settings)
        {
            return new Index(true, indexFolder, settings);
        }

        /// <summary>
        /// Saves the index into the new folder.
        /// </summary>
        /// <param name="indexFolder">
        /// The new folder where index will be saved.
        /// </param>
        public void SaveTo(string indexFolder)
        {
            handle.SaveTo(indexFolder);
        }

        /// <summary>
        /// Checks consistency of index segments.
        /// </summary>
        /// <param name="fixIndexFunctionality">
        /// Provides ability to fix index functionality to make index working properly.
        /// </param>
        public void CheckSegments(bool fixIndexFunctionality)
        {
            handle.OptimizeStorage(fixIndexFunctionality);
        }
        #endregion

        #region Internal methods

        internal Guid GetId()
        {
            return handle.GetIndexId();
        }

        /// <summary>
        /// Internal callers receive the index folder path from the handle under this name.
        /// </summary>
        internal string GetName()
        {
            return handle.GetIndexFolder();
        }

        /// <summary>
        /// Returns the documents folder reported by the handle, which is not the index folder
        /// returned by GetName.
        /// </summary>
        internal string GetLocation()
        {
            return handle.GetDocumentsFolder();
        }

        internal IndexStatus GetStatus()
        {
            return handle.GetStatus();
        }
        #endregion
    }
}
