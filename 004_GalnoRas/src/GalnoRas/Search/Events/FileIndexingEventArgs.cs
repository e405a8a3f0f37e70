using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	/// <summary>
	/// Handlers can set SkipIndexing, Encoding and CustomExtractor here. AdditionalFields and
	/// Attributes read and write the wrapped Document directly, so changes land on the Document
	/// itself.
	/// </summary>
	[ComVisible(false)]
	public class FileIndexingEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Document M_doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool M_skipIndexing;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string E_encoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IFieldExtractor M_customExtractor;

		/// <summary>
		/// The document must not be null. DocumentFullPath, DocumentKey, AdditionalFields and
		/// Attributes all dereference it without a check.
		/// </summary>
		internal FileIndexingEventArgs(Guid guid, string indexingPath, IndexStatus status, Document document)
			: base(guid, indexingPath, status)
		{
			this.Document = document;
		}

		/// <summary>
		/// Gets document.
		/// </summary>
		public Document Document
		{
			get { return this.M_doc; }
			private set { this.M_doc = value; }
		}

		/// <summary>
		/// Gets the full path of processed document if the <see cref="Index" /> was created for local file system directory.
		/// It is set to <c>null</c> in other cases.
		/// </summary>
		public string DocumentFullPath
		{
			get
			{
				// Only directory-sourced documents expose their key as a file path. Every other
				// source kind gives null.
				if (this.Document.DocumentSourceKind == DocumentSourceKind.Directory)
					return this.Document.DocumentKey;
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the key of currently processed document in the index.
		/// </summary>
		public string DocumentKey
		{
			get { return this.Document.DocumentKey; }
		}

		/// <summary>
		/// Gets or sets whether indexing of the document should be skipped.
		/// </summary>
		public bool SkipIndexing
		{
			get { return this.M_skipIndexing; }
			set { this.M_skipIndexing = value; }
		}

		/// <summary>
		/// Gets or sets encoding name.
		/// </summary>
		public string Encoding
		{
			get { return this.E_encoding; }
			set { this.E_encoding = value; }
		}

		/// <summary>
		/// Gets or sets custom document fields extractor.
		/// </summary>
		public IFieldExtractor CustomExtractor
		{
			get { return this.M_customExtractor; }
			set { this.M_customExtractor = value; }
		}

		/// <summary>
		/// Gets or sets additional fields of the document.
		/// </summary>
		public DocumentField[] AdditionalFields
		{
			get { return this.Document.AdditionalFields; }
			// This assigns into the shared Document instance, so anything else holding that
			// Document sees the new fields.
			set { this.Document.AdditionalFields = value; }
		}

		#region — Attributes —

		/// <summary>
		/// Gets or sets document attributes.
		/// </summary>
		public string[] Attributes
		{
			get { return this.Document.Attributes; }
			set { this.Document.Attributes = value; }
		}

		#endregion
	}
}
