using System;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

namespace GalnoRas.Search
{
	/// <summary>
	/// Index settings.
	/// </summary>
	[ComVisible(false)]
	[Serializable]
	public class IndexSettings
	{
		#region Fields

		/// <summary>
		/// Volatile so that MakeReadOnly on one thread is seen by setters on others. Only
		/// MakeReadOnly writes it, and only to true, so the settings never become writable again.
		/// </summary>
		volatile bool isReadOnly;
		readonly CustomExtractorCollection customExtractors = new CustomExtractorCollection();
		bool inMemoryIndex;
		bool useStopWords = true;
		bool useCharacterReplacements;
		DocumentFilter documentFilter;
		int maxIndexingReportCount = 5;
		int maxSearchReportCount = 10;
		GalnoRas.Search.Options.TextStorageSettings textStorageSettings;
		IndexType indexType;
		GalnoRas.Search.Options.NumberOfThreads searchThreads = null;
		/// <summary>
		/// Volatile because the logger may be swapped while other threads read it.
		/// </summary>
		volatile ILogger logger = null;

        #endregion

        #region Constructor

        public IndexSettings() { }

        #endregion

        #region Attributes

		/// <summary>
		/// Gets a value indicating whether index is in-memory index.
		/// </summary>
		/// <value><b>True</b> if index is in-memory index.</value>
		/// <remarks><b>False</b> by default.</remarks>
		public bool InMemoryIndex
		{
			get { return inMemoryIndex; }
		}

		internal void SetInMemoryIndex(bool value)
		{
			inMemoryIndex = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use stop words.
		/// </summary>
		/// <value><b>True</b> if stop words will be used when indexing.</value>
		/// <remarks><b>True</b> by default.</remarks>
		public bool UseStopWords
		{
			get { return useStopWords; }
			set { useStopWords = value; }
		}

		/// <summary>
		/// Gets or sets max number of reports generated per indexing of one document.
		/// </summary>
		/// <value>Positive number.</value>
		/// <remarks>5 by default.</remarks>
		public int MaxIndexingReportCount
		{
			get { return maxIndexingReportCount; }
			// Negative values are clamped rather than rejected, so -3 is stored as 0; zero itself
			// is accepted.
			set { maxIndexingReportCount = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// Gets or sets max number of reports generated per one search match in one document.
		/// </summary>
		/// <value>Positive number.</value>
		/// <remarks>10 by default.</remarks>
		public int MaxSearchReportCount
		{
			get { return maxSearchReportCount; }
			// Same clamping as MaxIndexingReportCount: -1 becomes 0.
			set { maxSearchReportCount = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether character replacements will be used during indexing and search.
		/// </summary>
		/// <value><b>True</b> if character replacements will be used during indexing and search.</value>
		/// <remarks><b>False</b> by default.</remarks>
		public bool UseCharacterReplacements
		{
			get { return useCharacterReplacements; }
			set { useCharacterReplacements = value; }
		}

		/// <summary>
		/// Gets or sets the document filter.
		/// </summary>
		/// <value>The document filter.</value>
		public DocumentFilter DocumentFilter
		{
			get { return documentFilter; }
			set { documentFilter = value; }
		}

		/// <summary>
		/// Gets or sets the settings of text storage in index.
		/// </summary>
		/// <value>The text storage settings.</value>
		/// <remarks>Null by default.</remarks>
		public TextStorageSettings TextStorageSettings
		{
			get { return textStorageSettings; }
			set
			{
				// Once read-only, assignments are silently ignored with no exception. Only this
				// property, IndexType and SearchThreads are guarded this way.
				if (!isReadOnly)
				{
					// The old storage settings are detached before the new ones are attached, so
					// only the current object points back to these settings. Assigning the same
					// instance again leaves it attached.
					if (textStorageSettings != null)
						textStorageSettings.SetIndexSettings(null);
					textStorageSettings = value;
					if (textStorageSettings != null)
						textStorageSettings.SetIndexSettings(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index type.
		/// </summary>
		/// <value>The index type.</value>
		/// <remarks>You can also use <see cref="GalnoRas.Search.Options.IndexType.CompactIndex"/>.</remarks>
		public IndexType IndexType
		{
			get { return indexType; }
			set
			{
				if (!isReadOnly)
				{
					indexType = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets number of threads used for search.
		/// </summary>
		/// <value>Number of threads.</value>
		/// <remarks>Null by default.</remarks>
		public NumberOfThreads SearchThreads
		{
			get { return searchThreads; }
			set
			{
				if (!isReadOnly)
				{
					searchThreads = value;
				}
			}
		}

		/// <summary>
		/// Gets collection of custom extractors.
		/// </summary>
		public CustomExtractorCollection CustomExtractors
		{
			get { return customExtractors; }
		}

		/// <summary>
		/// Logger for GalnoRas.Search library diagnostic.
		/// </summary>
		public ILogger Logger
		{
			get { return logger; }
			set { logger = value; }
		}

		#endregion

		#region Internal Methods

		internal bool IsNotCompactIndex()
		{
			return indexType != IndexType.CompactIndex;
		}
		
		internal bool IsReadOnly()
		{
			return isReadOnly;
		}

		internal bool HasDocumentFilter()
		{
			return DocumentFilter != null;
		}

		internal void MakeReadOnly()
		{
			isReadOnly = true;
		}

		internal ILogger GetLoggerOrDefault()
		{
			// The field is read once into a local, so a concurrent set to null between the check
			// and the return cannot produce null.
			ILogger _logger = logger;
			if (_logger == null)
				return BaseLogger.Instance;
			return _logger;
		}
		
		#endregion
	}
}
