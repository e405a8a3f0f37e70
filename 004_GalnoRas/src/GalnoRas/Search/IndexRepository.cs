using System.Collections.Generic;
using GalnoRas.Search.Common;
using GalnoRas.Search.Events;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.IO;

namespace GalnoRas.Search
{
	/// <summary>
	/// An abstract class of index repository.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The ownership doesn't requires IDispose.")]
	[ComVisible(false)]
	public class IndexRepository : IDisposable
	{
		#region Fields

		EventHub eventHub;

		List<Index> indexList = new List<Index>();

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexRepository"/> class.
		/// </summary>
		public IndexRepository()
		{
			eventHub = new EventHub(this);
		}

		#endregion

        #region Attributes

		/// <summary>
		/// Gets the event hub.
		/// </summary>
		/// <value>The event hub.</value>
		public EventHub Events
		{
			get { return eventHub; }
		}

	    /// <summary>
	    /// Gets array of indexes in the repository.
	    /// </summary>
	    /// <value>Array of indexes in the repository.</value>
	    public Index[] Indexes
	    {
		    // Each read builds a new array, so changing the returned array never changes the
		    // repository.
		    get { return indexList.ToArray(); }
	    }

	    #endregion

		#region Internal Methods

		internal EventHub GetEventHub()
		{
			return eventHub;
		}

        #endregion

        #region "Methods"

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this <see cref="GalnoRas.Search.IndexRepository"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose2(true);
            GC.SuppressFinalize(this);
        }

	    #endregion

		/// <summary>
		/// Creates new index and adds it to the repository.
		/// </summary>
		/// <returns>Created index.</returns>
		public Index Create()
		{
			var newIndex = new Index();
			AddTo(newIndex);
			return newIndex;
		}

		/// <summary>
		/// Creates new index with settings and adds it to the repository.
		/// </summary>
		/// <param name="settings">Index settings.</param>
		/// <returns>Created index.</returns>
		public Index Create(IndexSettings settings)
		{
			var newIndex = new Index(settings);
			AddTo(newIndex);
			return newIndex;
		}

		/// <summary>
		/// Creates new index in the specified folder and adds it to the repository.
		/// </summary>
		/// <param name="indexFolder">Folder where the index will be created.</param>
		/// <returns>Created index.</returns>
		public Index Create(string indexFolder)
		{
			var newIndex = new Index(indexFolder, true);
			AddTo(newIndex);
			return newIndex;
		}

		/// <summary>
		/// Creates new index with settings in the specified folder and adds it to the repository.
		/// </summary>
		/// <param name="indexFolder">Folder where the index will be created.</param>
		/// <param name="settings">Index settings.</param>
		/// <returns>Created index.</returns>
		public Index Create(string indexFolder, IndexSettings settings)
		{
			var newIndex = new Index(indexFolder, settings, true);
			AddTo(newIndex);
			return newIndex;
		}

		/// <summary>
		/// Adds the specified index to the repository.
		/// </summary>
		/// <param name="index">Index.</param>
		public void AddToRepository(Index index)
		{
			AddTo(index);
		}

		/// <summary>
		/// Adds an index from the specified folder to the repository.
		/// </summary>
		/// <param name="indexFolder">Path to the folder with an index.</param>
		/// <exception cref = "ArgumentException">indexFolder is null or empty.</exception>
		/// <exception cref = "IOException">An error occurred while reading from the index file.</exception>
		/// <exception cref = "InvalidDataException">The index file has an unsupported format.</exception>
		/// <exception cref = "SecurityException">Error accessing folder.</exception>
		/// <exception cref = "SecurityException">Invalid folder path.</exception>
		public void AddToRepository(string indexFolder)
		{
			// A folder without an index raises a Failed indexing event instead of throwing.
			if (FileSizes.IsIndexFolder(indexFolder))
			{
				var index = new Index(indexFolder, false);
				AddTo(index);
			}
			else
			{
				AddFailed(indexFolder);
			}
		}

		/// <summary>
		/// Updates all indexes in the repository with newly added, modified or deleted files.
		/// </summary>
		public void Update()
		{
			// Indexes are updated one after another in the order they were added; an exception
			// from one stops the rest.
			for (int i = 0; i < indexList.Count; i++)
			{
				Indexes[i].Update();
			}
		}

		/// <summary>
		/// Updates all indexes in the repository with newly added, modified or deleted files.
		/// </summary>
		/// <param name="options">Index update options for all indexes.</param>
		public void Update(UpdateOptions options)
		{
			for (int i = 0; i < indexList.Count; i++)
			{
				Indexes[i].Update(options);
			}
		}

		/// <summary>
		/// Performs search in all indexes.
		/// </summary>
		/// <param name = "query">Search query.</param>
		/// <returns>Search results.</returns>
		/// <exception cref = "ArgumentException">query is null or empty.</exception>
		/// <exception cref = "SecurityException">Error accessing folder.</exception>
		/// <exception cref = "InvalidDataException">The index file has an unsupported format.</exception>
		/// <exception cref = "IOException">Error reading from file.</exception>
		public SearchResult Search(string query)
		{
			return Search(query, SearchDefaults.DefaultSearchOptions);
		}

		/// <summary>
		/// Performs search in all indexes.
		/// </summary>
		/// <param name = "query">Search query.</param>
		/// <param name = "options">Search options.</param>
		/// <returns>Search results.</returns>
		/// <exception cref = "ArgumentException">query is null or empty.</exception>
		/// <exception cref = "SecurityException">Error accessing folder.</exception>
		/// <exception cref = "InvalidDataException">The index file has an unsupported format.</exception>
		/// <exception cref = "IOException">Error reading from file.</exception>
		public SearchResult Search(string query, SearchOptions options)
		{
			// With no indexes, the result is empty, not truncated and carries no warnings; nothing
			// is thrown.
			if (indexList.Count == 0)
				return new SearchResult(new FoundDocument[0], false, null, null, false);
			// A single index's result is passed back as is; only when two or more indexes are
			// searched is the result rebuilt, with the last two arguments set to null and false.
			if (indexList.Count == 1)
				return indexList[0].Search(query, options);
			var results = new List<FoundDocument>();
			var warning = default(string);
			var truncated = false;
			// Indexes returns a fresh array, so the loop walks a snapshot of the list taken before
			// the first search.
			foreach (Index index in Indexes)
			{
				SearchResult result = index.Search(query, options);
				// The merged result counts as truncated if any one index reported truncation.
				truncated |= result.Truncated;
				if (result.Warnings != null)
				{
					// Null warnings are skipped and the others joined by a newline, so "A" then
					// "B" gives "A\nB".
					if (warning == null)
					{
						warning = result.Warnings;
					}
					else
					{
						warning = warning + "\n" + result.Warnings;
					}
				}
				// Documents from later indexes that share a file path with one already collected
				// are folded into it rather than listed twice.
				Merge(results, result);
			}
			return new SearchResult(results.ToArray(), truncated, warning, null, false);
		}

		/// <summary>
		/// Performs search in all indexes.
		/// </summary>
		/// <param name="query">Search query.</param>
		/// <returns>Search results.</returns>
		/// <exception cref="System.ArgumentException">query is null or empty.</exception>
		/// <exception cref="System.Security.SecurityException">Error accessing folder.</exception>
		/// <exception cref="System.IO.InvalidDataException">The index file has an unsupported format.</exception>
		/// <exception cref="System.IO.IOException">Error reading from file.</exception>
		public SearchResult Search(SearchQuery query)
		{
			return Search(query, SearchDefaults.DefaultSearchOptions);
		}

		/// <summary>
		/// Performs search in all indexes.
		/// </summary>
		/// <param name="query">Search query.</param>
		/// <param name="options">Search options.</param>
		/// <returns>Search results.</returns>
		/// <exception cref="System.ArgumentException">query is null or empty.</exception>
		/// <exception cref="System.Security.SecurityException">Error accessing folder.</exception>
		/// <exception cref="System.IO.InvalidDataException">The index file has an unsupported format.</exception>
		/// <exception cref="System.IO.IOException">Error reading from file.</exception>
		public SearchResult Search(SearchQuery query, SearchOptions options)
		{
			if (indexList.Count == 0)
				return new SearchResult(new FoundDocument[0], false, null, null, false);
			if (indexList.Count == 1)
				return indexList[0].Search(query, options);
			var results = new List<FoundDocument>();
			var warning = default(string);
			var truncated = false;
			foreach (Index index in Indexes)
			{
				SearchResult result = index.Search(query, options);
				truncated |= result.Truncated;
				if (result.Warnings != null)
				{
					if (warning == null)
					{
						warning = result.Warnings;
					}
					else
					{
						warning = warning + "\n" + result.Warnings;
					}
				}
				Merge(results, result);
			}
			return new SearchResult(results.ToArray(), truncated, warning, null, false);
		}

		#endregion

		/// <summary>
		/// Returns true as soon as one index's engine reports busy, and false for an empty
		/// repository.
		/// </summary>
		internal bool AnyIndexChanged()
		{
			bool isAtLeastOneIndexBusy = false;
			foreach (Index index in Indexes)
			{
				if (index.GetEngine().IsBusy())
				{
					isAtLeastOneIndexBusy = true;
					break;
				}
			}
			return isAtLeastOneIndexBusy;
		}

		/// <summary>
		/// The verdict is gathered from every engine before any state is set, so no engine is told
		/// an operation is allowed when a later engine refuses it. With no indexes, nothing
		/// happens.
		/// </summary>
		internal void Register(IndexOperation operation)
		{
			var allAllowed = true;
			for (int i = 0; i < indexList.Count; i++)
			{
				allAllowed &= indexList[i].GetEngine().CanRunOperation(operation);
			}
			for (int i = 0; i < indexList.Count; i++)
			{
				// Each engine gets its own copy of the operation, so engines never share one
				// operation object.
				indexList[i].GetEngine().SetOperationState(operation.Copy(), allAllowed);
			}
		}

		#region Names

		/// <summary>
		/// Called by Dispose with true; this base version does nothing.
		/// </summary>
		internal virtual void Dispose2(bool disposing)
		{

		}

		/// <summary>
		/// Every ID is followed by ", ", including the last, so IDs a and b give "a, b, ". With no
		/// indexes the result is an empty string.
		/// </summary>
		internal string DescribeIndexes()
		{
			var sb = new System.Text.StringBuilder();
			foreach (Index index in Indexes)
			{
				sb.AppendFormat("{0}, ", index.GetEngine().GetIndexId());
			}
			return sb.ToString();
		}

		#endregion

		private void AddTo(Index index)
		{
			// The engine is linked to this repository before the index becomes visible in the
			// list.
			index.GetEngine().SetRepository(this);
			indexList.Add(index);
		}

		/// <summary>
		/// The first document seen for a path is kept and later matches only add their relevance to
		/// it. Paths are compared with ==, which is ordinal and case-sensitive, and each new
		/// document is checked against every collected one.
		/// </summary>
		private void Merge(List<FoundDocument> documents, SearchResult newDocument)
		{
			FoundDocument document;
			bool isExisting;
			foreach (FoundDocument newFoundDocument in newDocument)
			{
				document = newFoundDocument;
				isExisting = false;
				foreach (FoundDocument existingDocument in documents)
				{
					if (existingDocument.DocumentInfo.FilePath == document.DocumentInfo.FilePath)
					{
						isExisting = true;
						existingDocument.MergeRelevance(document.Relevance);
						break;
					}
				}
				if (!isExisting)
				{
					documents.Add(document);
				}
			}
		}

		private void AddFailed(string folder)
		{
			eventHub.Indexing(folder, IndexStatus.Failed, "Folder doesn't contain index", false);
		}
	}
}
