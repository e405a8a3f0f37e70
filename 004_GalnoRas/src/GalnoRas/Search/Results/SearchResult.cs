using GalnoRas.Search.Common;
using GalnoRas.Search.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Results
{
	/// <summary>
	/// Represents a result of the search operation. It provides access to the found documents
	/// and to information collected during the search.
	/// </summary>
	[ComVisible(false)]
	public class SearchResult : IEnumerable<FoundDocument>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FoundDocument[] documents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int occurrenceCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool unlimited;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool truncated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string warnings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ChunkSearchToken nextChunkSearchToken;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime startTime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime endTime;

		/// <summary>
		/// The occurrence total is summed once here and cached, so later changes to a document's
		/// count are not reflected. The docs array must not be null.
		/// </summary>
		internal SearchResult(FoundDocument[] docs, bool truncated, string warnings, ChunkSearchToken nextToken, bool unlimited)
		{
			int occ = 0;
			this.documents = docs;
			this.warnings = warnings;
			this.nextChunkSearchToken = nextToken;
			this.truncated = truncated;
			// Three documents with 2, 0 and 5 occurrences give an OccurrenceCount of 7.
			for (int i = 0; i < docs.Length; i++)
				occ += docs[i].OccurrenceCount;
			this.unlimited = unlimited;
			this.occurrenceCount = occ;
		}

		/// <summary>
		/// Gets count of documents found in the search operation. Some documents may contain search terms multiple times. 
		/// The number of occurrences is indicated by the corresponding property of document item of this collection. 
		/// </summary>
		public int DocumentCount
		{
			get { return documents.Length; }
		}

		/// <summary>
		/// Gets total occurrences count in all documents found in the search operation. 
		/// The number of occurrences in each individual document is indicated by the corresponding property of document item of this collection. 
		/// </summary>
		public int OccurrenceCount
		{
			get { return occurrenceCount; }
		}

		/// <summary>
		/// Gets a value indicating whether the search result was truncated. 
		/// </summary> 
		public bool Truncated
		{
			get { return truncated; }
		}

		/// <summary>
		/// Gets warnings produced during the search operation. 
		/// </summary>
		public string Warnings
		{
			get { return warnings; }
		}

		/// <summary>
		/// Gets a search token which can be used to resume search query from the point where the search has been interrupted. 
		/// </summary>
		public ChunkSearchToken NextChunkSearchToken
		{
			get { return nextChunkSearchToken; }
		}

		/// <summary>
		/// Gets a time when the search operation has been started. 
		/// </summary>
		public DateTime StartTime
		{
			get { return startTime; }
		}

		/// <summary>
		/// Gets a time when the search operation has been completed. 
		/// </summary>
		public DateTime EndTime
		{
			get { return endTime; }
		}

		/// <summary>
		/// Gets total time which was spent to the search operation. 
		/// </summary>
		public TimeSpan SearchDuration
		{
			get { return endTime - startTime; }
		}

		/// <summary>
		/// Gets found document by index of the search result set. If index is out of search result bounds then exception is thrown. 
		/// Under a restricted license this method allows to obtain data about only first 10 found documents. 
		/// You can use the <see cref="GetEnumerator()">GetEnumerator</see> method to access all documents in the search result.
		/// </summary>
		/// <param name="index">Index of the document.</param>
		/// <exception cref="LicenseRestrictionException"/>
		public FoundDocument GetFoundDocument(int index)
		{
			// Indexes below 10 are always allowed; evaluation mode or an unlimited result lifts
			// the cap. A negative or too-large index still reaches the array and throws
			// IndexOutOfRangeException.
			if (SearchRuntimeHelper.IsEvaluationMode() || unlimited || index < 10)
				return documents[index];
			throw new LicenseRestrictionException(string.Format(EvaluationMessages3.ResultLimitMessage, 10));
		}

		/// <summary>
		/// Gets the enumerator to iterate all found documents in the search result.
		/// </summary>
		public IEnumerator<FoundDocument> GetEnumerator()
		{
			// The cast is needed because an array's own GetEnumerator is non-generic. Enumeration
			// is not subject to the 10-document cap.
			return ((IEnumerable<FoundDocument>)this.documents).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return documents.GetEnumerator();
		}

		internal void AppendWarning(string text)
		{
			// A null or empty value is replaced rather than appended to, so the text never starts
			// with a blank line.
			if (string.IsNullOrEmpty(warnings))
				warnings = text;
			else
				warnings += System.Environment.NewLine + text;
		}

		/// <summary>
		/// The constructor does not set the times. Until this is called both stay DateTime.MinValue
		/// and SearchDuration is zero.
		/// </summary>
		internal void SetTimes(DateTime start, DateTime end)
		{
			this.startTime = start;
			this.endTime = end;
		}

		internal byte[] ToBytes()
		{
			byte[] result;
			using (MemoryStream stream = new MemoryStream())
			{
				this.WriteTo(stream);
				result = stream.ToArray();
			}
			return result;
		}

		internal static SearchResult FromBytes(byte[] buffer)
		{
			SearchResult result;
			using (MemoryStream stream = new MemoryStream(buffer))
			{
				result = Read(stream);
			}
			return result;
		}

		/// <summary>
		/// The field order here must match Read exactly. The stream writes unlimited before
		/// truncated, which is the reverse of the constructor's parameter order.
		/// </summary>
		internal void WriteTo(Stream stream)
		{
			BinarySerializer.WriteVarInt(this.documents.Length, stream);
			for (int i = 0; i < this.documents.Length; i++)
				this.documents[i].WriteTo(stream);
			BinarySerializer.Write(this.unlimited, stream);
			BinarySerializer.Write(this.truncated, stream);
			BinarySerializer.Write(this.warnings, stream);
			ChunkSearchToken.WriteTo(stream, this.nextChunkSearchToken);
			// ToBinary keeps the DateTimeKind, so FromBinary restores local or UTC times as they
			// were.
			BinarySerializer.Write(this.startTime.ToBinary(), stream);
			BinarySerializer.Write(this.endTime.ToBinary(), stream);
		}

		internal static SearchResult Read(Stream stream)
		{
			FoundDocument[] docs = new FoundDocument[BinarySerializer.ReadVarInt(stream)];
			for (int i = 0; i < docs.Length; i++)
				docs[i] = GalnoRas.Search.Results.FoundDocument.ReadFrom(stream);
			bool unlimited = BinarySerializer.ReadBool(stream);
			bool truncated = BinarySerializer.ReadBool(stream);
			string warnings = BinarySerializer.ReadString(stream);
			ChunkSearchToken nextToken = ChunkSearchToken.ReadFrom(stream);
			DateTime start = DateTime.FromBinary(BinarySerializer.ReadLong(stream));
			DateTime end = DateTime.FromBinary(BinarySerializer.ReadLong(stream));
			// The occurrence count is not in the stream; the constructor recomputes it from the
			// documents.
			SearchResult result = new SearchResult(docs, truncated, warnings, nextToken, unlimited);
			result.SetTimes(start, end);
			return result;
		}
	}
}
