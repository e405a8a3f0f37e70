using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using GalnoRas.Search.Options;

namespace GalnoRas.Search.Scaling.Configuring
{
	/// <summary>
	/// A helper class to configure indexing behaviour.
	/// </summary>
	[ComVisible(false)]
	public class IndexSettingsConfigurator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Configurator configurator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool completed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool useStopWords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool useCharacterReplacements;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool textStorageUsed;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Compression compression;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndexType indexType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NumberOfThreads searchThreads;

		internal IndexSettingsConfigurator(Configurator configurator)
		{
			this.configurator = configurator;
			// Defaults come from a fresh IndexSettings, so a network starts with the same settings
			// as a standalone index. Compression is the exception and is fixed to Normal.
			IndexSettings indexSettings = new IndexSettings();
			this.useStopWords = indexSettings.UseStopWords;
			this.useCharacterReplacements = indexSettings.UseCharacterReplacements;
			// Text storage counts as used when the default settings carry non-null
			// TextStorageSettings.
			this.textStorageUsed = indexSettings.TextStorageSettings != null;
			this.compression = Compression.Normal;
			this.indexType = indexSettings.IndexType;
			this.searchThreads = indexSettings.SearchThreads;
		}

		/// <summary>
		/// Sets whether character replacements are used.
		/// </summary>
		/// <param name="value">Value indicating whether character replacements are used.</param>
		/// <returns>This configurator.</returns>
		public IndexSettingsConfigurator SetUseCharacterReplacements(bool value)
		{
			this.EnsureNotCompleted();
			this.useCharacterReplacements = value;
			return this;
		}

		/// <summary>
		/// Sets whether stop words are used.
		/// </summary>
		/// <param name="value">Value indicating whether stop words are used.</param>
		/// <returns>This configurator.</returns>
		public IndexSettingsConfigurator SetUseStopWords(bool value)
		{
			this.EnsureNotCompleted();
			this.useStopWords = value;
			return this;
		}

		/// <summary>
		/// Configures storage of text within the index.
		/// </summary>
		/// <param name="isUsed">Value indicating whether the extracted text should be stored in the index.</param>
		/// <param name="compression">Compression intensity of the extracted text stored in the index.</param>
		/// <returns>This configurator.</returns>
		public IndexSettingsConfigurator SetTextStorageSettings(bool isUsed, Compression compression)
		{
			this.EnsureNotCompleted();
			this.textStorageUsed = isUsed;
			this.compression = compression;
			return this;
		}

		/// <summary>
		/// Configures type of index to be used.
		/// </summary>
		/// <param name="indexType">Type of the index.</param>
		/// <returns>This configurator.</returns>
		public IndexSettingsConfigurator SetIndexType(IndexType indexType)
		{
			this.EnsureNotCompleted();
			this.indexType = indexType;
			return this;
		}

		/// <summary>
		/// Number of threads that will be created in the searcher for parallel search operations.
		/// </summary>
		/// <param name="numberOfThreads">The number of search threads.</param>
		/// <returns>This configurator.</returns>
		public IndexSettingsConfigurator SetSearchThreads(NumberOfThreads numberOfThreads)
		{
			this.EnsureNotCompleted();
			this.searchThreads = numberOfThreads;
			return this;
		}

		/// <summary>
		/// Completes index settings configuration and returns the search network configurator.
		/// </summary>
		public Configurator CompleteIndexSettings()
		{
			// No completed check here, so this may be called repeatedly. After the first call
			// every setter throws.
			this.completed = true;
			return this.configurator;
		}

		internal IndexOptions BuildIndexSettings()
		{
			// Takes the values current at build time; nothing is stored between calls.
			return new IndexOptions(this.useStopWords, this.useCharacterReplacements, this.textStorageUsed, this.compression, this.indexType, this.searchThreads);
		}

		private void EnsureNotCompleted()
		{
			if (this.completed)
				throw new InvalidOperationException("The index settings configuration is already complete and cannot be changed.");
		}
	}
}
