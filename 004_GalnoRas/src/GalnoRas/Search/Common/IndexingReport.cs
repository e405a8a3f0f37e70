using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>Defines index status after indexing.</summary>
	[ComVisible(false)]
	public class IndexingReport
	{
		/// <summary>Gets the total number of documents in the index.</summary>
		public int TotalDocumentsInIndex { get; private set; }

		/// <summary>Gets the total number of terms in the index.</summary>
		public int TotalTermCount { get; private set; }

		/// <summary>Gets the size of the added documents in bytes.</summary>
		public double IndexedDocumentsSize { get; private set; }

		/// <summary>Gets the total index segments count.</summary>
		public int SegmentCount { get; private set; }

		/// <summary>Gets the total index size in bytes.</summary>
		public long TotalIndexSize { get; private set; }

		/// <summary>Gets the indexing start time.</summary>
		public DateTime StartTime { get; private set; }

		/// <summary>Gets the indexing end time.</summary>
		public DateTime EndTime { get; private set; }

		/// <summary>Gets the indexing time.</summary>
		public TimeSpan IndexingTime { get { return this.EndTime - this.StartTime; } }

		/// <summary>
		/// Gets the encrypted, protected by digital rights management (DRM) and corrupted documents
		/// and attachments that have not been indexed.
		/// </summary>
		public string[] Errors { get; private set; }

		/// <summary>Gets all indexed document paths.</summary>
		public string[] IndexedDocuments { get; private set; }

		/// <summary>Gets all updated document paths.</summary>
		public string[] UpdatedDocuments { get; private set; }

		/// <summary>Gets all removed document paths.</summary>
		public string[] RemovedDocuments { get; private set; }

		/// <summary>
		/// This is a snapshot of the index after one indexing run. Private setters mean the values
		/// never change after construction.
		/// </summary>
		internal IndexingReport(int totalDocumentsInIndex, int totalTermCount, double indexedDocumentsSize,
			int segmentCount, long totalIndexSize, DateTime startTime, DateTime endTime, string[] errors,
			string[] indexedDocuments, string[] updatedDocuments, string[] removedDocuments)
		{
			this.SetTotalDocumentsInIndex(totalDocumentsInIndex);
			this.SetTotalTermCount(totalTermCount);
			// The document size is in bytes but held as a double.
			this.SetIndexedDocumentsSize(indexedDocumentsSize);
			this.SetSegmentCount(segmentCount);
			this.SetTotalIndexSize(totalIndexSize);
			// IndexingTime is EndTime minus StartTime. A start of 10:00:00 and an end of 10:02:30
			// give 2 minutes 30 seconds. Nothing keeps the end after the start, so the span can be
			// negative.
			this.SetStartTime(startTime);
			this.SetEndTime(endTime);
			// The arrays are stored as given, not copied and not checked for null. Later changes
			// to the caller's arrays show through the report's properties.
			this.SetErrors(errors);
			this.SetIndexedDocuments(indexedDocuments);
			this.SetUpdatedDocuments(updatedDocuments);
			this.SetRemovedDocuments(removedDocuments);
		}

		private void SetTotalDocumentsInIndex(int totalDocumentsInIndex)
		{
			this.TotalDocumentsInIndex = totalDocumentsInIndex;
		}

		private void SetTotalTermCount(int totalTermCount)
		{
			this.TotalTermCount = totalTermCount;
		}

		private void SetIndexedDocumentsSize(double indexedDocumentsSize)
		{
			this.IndexedDocumentsSize = indexedDocumentsSize;
		}

		private void SetSegmentCount(int segmentCount)
		{
			this.SegmentCount = segmentCount;
		}

		private void SetTotalIndexSize(long totalIndexSize)
		{
			this.TotalIndexSize = totalIndexSize;
		}

		private void SetStartTime(DateTime startTime)
		{
			this.StartTime = startTime;
		}

		private void SetEndTime(DateTime endTime)
		{
			this.EndTime = endTime;
		}

		private void SetErrors(string[] errors)
		{
			this.Errors = errors;
		}

		private void SetIndexedDocuments(string[] indexedDocuments)
		{
			this.IndexedDocuments = indexedDocuments;
		}

		private void SetUpdatedDocuments(string[] updatedDocuments)
		{
			this.UpdatedDocuments = updatedDocuments;
		}

		private void SetRemovedDocuments(string[] removedDocuments)
		{
			this.RemovedDocuments = removedDocuments;
		}
	}
}
