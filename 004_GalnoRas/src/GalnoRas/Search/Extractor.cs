using GalnoRas.Search.Common;
using GalnoRas.Search.Events;
using GalnoRas.Search.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search
{
	/// <summary>
	/// Provides access to documents' extracted texts.
	/// Searching index is not used in the process.
	/// </summary>
	[ComVisible(false)]
	public class Extractor : ISearchIndex
	{
		private readonly Common.ExtractorSettings settings = new Common.ExtractorSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Extractor" /> class.
		/// </summary>
		public Extractor()
		{
		}

		/// <summary>
		/// Occurs when an error happens during extraction.
		/// </summary>
		public event EventHandler<IndexErrorEventArgs> ErrorOccurred;

		/// <summary>
		/// Occurs when an image is being prepared.
		/// </summary>
		public event EventHandler<ImagePreparingEventArgs> ImagePreparing;

		/// <summary>
		/// Occurs when a password is required to open a document.
		/// </summary>
		public event EventHandler<PasswordRequiredEventArgs> PasswordRequired;

		/// <summary>
		/// Settings for text extraction.
		/// </summary>
		public Common.ExtractorSettings Settings => settings;

		/// <summary>
		/// Extracts document data.
		/// </summary>
		/// <param name="document">Document</param>
		/// <param name="extractionOptions">Extraction options</param>
		/// <returns>Object that provides access to extracted data.</returns>
		public Common.ExtractedData Extract(Common.Document document, ExtractionOptions extractionOptions)
		{
			// An empty or missing encoding falls back to the library default. Auto-detection below
			// starts from that value.
			string encoding = string.IsNullOrEmpty(extractionOptions.Encoding) ? LibraryInfo.DefaultEncoding : extractionOptions.Encoding;
			string encoding2;
			if (extractionOptions.AutoDetectEncoding)
			{
				// Detection may replace the requested encoding. Without it, the encoding is used
				// exactly as given.
				encoding2 = TextEncodingResolver.ResolveTextEncoding(this, encoding, document);
			}
			else
			{
				encoding2 = encoding;
			}
			DocumentIndexer2 documentIndexer2 = new DocumentIndexer2();
			SearchIndexOptions searchIndexOptions = extractionOptions.ToSettings();
			DocumentIndexer documentIndexer = new DocumentIndexer(this, settings.IndexType, null, documentIndexer2, searchIndexOptions);
			// The loaded copy is what gets extracted. The caller's original document is what the
			// finally block releases, so a lazily opened document is closed even when extraction
			// throws or returns null.
			Common.Document document2 = DocumentHandles.EnsureLoaded(document);
			try
			{
				ValueFlagPair valueFlagPair = documentIndexer.ExtractDocument(document2, (Dictionary<string, IFieldExtractor>)null, extractionOptions.CustomExtractor, encoding2);
				// No current entry means nothing was extracted, so null is returned. The finally
				// block still runs.
				if (documentIndexer2.GetCurrentEntry() == null)
				{
					return null;
				}
				// The extraction result is attached to the entry before the entry is wrapped for
				// the caller.
				documentIndexer2.GetCurrentEntry().wit(valueFlagPair);
			}
			finally
			{
				try
				{
					// A closing failure is reported through ErrorOccurred instead of being thrown,
					// so it cannot replace the result or an earlier exception.
					DocumentHandles.ReleaseIfLazy(document);
				}
				catch (Exception exception)
				{
					((ISearchIndex)this).Index(string.Concat("Lazy document closing error: ", exception.ToString()), false);
				}
			}
			return new Common.ExtractedData(documentIndexer2.GetCurrentEntry());
		}

		/// <summary>
		/// Indexer callbacks are routed to this class's public events. With no subscriber, they do
		/// nothing.
		/// </summary>
		void ISearchIndex.Index(string message, bool flag)
		{
			// The delegate is copied first so an unsubscribe between the check and the call cannot
			// leave it null.
			EventHandler<IndexErrorEventArgs> handler = ErrorOccurred;
			if (handler != null)
			{
				// Guid.Empty and a null second argument are passed because no index is involved.
				IndexErrorEventArgs args = new IndexErrorEventArgs(Guid.Empty, null, IndexStatus.Ready, message, flag);
				handler(this, args);
			}
		}

		void ISearchIndex.IndexImages(string text, string[] values, int count, ImageFrame[] frames, Stream stream)
		{
			EventHandler<ImagePreparingEventArgs> handler = ImagePreparing;
			if (handler != null)
			{
				ImagePreparingEventArgs args = new ImagePreparingEventArgs(Guid.Empty, null, IndexStatus.Ready, text, values, count, frames, stream);
				handler(this, args);
			}
		}

		string ISearchIndex.Search(string key)
		{
			EventHandler<PasswordRequiredEventArgs> handler = PasswordRequired;
			if (handler != null)
			{
				PasswordRequiredEventArgs args = new PasswordRequiredEventArgs(Guid.Empty, null, IndexStatus.Ready, key);
				handler(this, args);
				// The subscriber's password is read back after the call. With no subscriber, the
				// result is null.
				return args.Password;
			}
			return null;
		}
	}
}
