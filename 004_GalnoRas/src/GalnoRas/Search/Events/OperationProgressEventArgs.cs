using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	/// <summary>
	/// Progress snapshot. ProgressPercentage is computed once in the constructor, not on each read,
	/// so later counter changes never alter it.
	/// </summary>
	[ComVisible(false)]
	public class OperationProgressEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int C_dotIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int D_xIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int E_deletedIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double E_progressPercents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string G_documentKey;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string L_documentPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocumentStatus L_documentStatus;

		/// <summary>
		/// dotIndex becomes TotalDocuments, xIndex becomes ProcessedDocuments and deletedIndex
		/// becomes SkippedDocuments.
		/// </summary>
		internal OperationProgressEventArgs(Guid guid, string indexingPath, IndexStatus status,
			int dotIndex, int xIndex, int deletedIndex, string documentKey, string documentPath, DocumentStatus documentStatus)
			: base(guid, indexingPath, status)
		{
			this.TotalDocuments = dotIndex;
			this.ProcessedDocuments = xIndex;
			this.SkippedDocuments = deletedIndex;
			this.LastDocumentKey = documentKey;
			this.LastDocumentPath = documentPath;
			this.LastDocumentStatus = documentStatus;
			// Skipped documents count toward progress. Example: total 200, processed 30, skipped
			// 20 gives (30 + 20) * 100.0 / 200 = 25.0. The 100.0 forces floating-point division,
			// so a zero total yields NaN or Infinity instead of throwing.
			this.ProgressPercentage = (this.ProcessedDocuments + this.SkippedDocuments) * 100.0 / this.TotalDocuments;
		}

		/// <summary>
		/// Gets the total documents count for indexing.
		/// </summary>
		public int TotalDocuments
		{
			get { return this.C_dotIndex; }
			private set { this.C_dotIndex = value; }
		}

		/// <summary>
		/// Gets the processed documents count.
		/// </summary>
		public int ProcessedDocuments
		{
			get { return this.D_xIndex; }
			private set { this.D_xIndex = value; }
		}

		/// <summary>
		/// Gets skipped documents count.
		/// </summary>
		public int SkippedDocuments
		{
			get { return this.E_deletedIndex; }
			private set { this.E_deletedIndex = value; }
		}

		/// <summary>
		/// Gets the indexing progress in percent.
		/// </summary>
		public double ProgressPercentage
		{
			get { return this.E_progressPercents; }
			private set { this.E_progressPercents = value; }
		}

		/// <summary>
		/// Gets the lastly processed document key.
		/// </summary>
		public string LastDocumentKey
		{
			get { return this.G_documentKey; }
			private set { this.G_documentKey = value; }
		}

		/// <summary>
		/// Gets the lastly processed document path.
		/// </summary>
		public string LastDocumentPath
		{
			get { return this.L_documentPath; }
			private set { this.L_documentPath = value; }
		}

		/// <summary>
		/// Gets the last document status.
		/// </summary>
		public DocumentStatus LastDocumentStatus
		{
			get { return this.L_documentStatus; }
			private set { this.L_documentStatus = value; }
		}
	}
}
