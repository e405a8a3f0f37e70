using System;
using System.Runtime.InteropServices;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

namespace GalnoRas.Search.Common
{
	/// <summary>
	/// Contains the  search report. 
	/// 
	/// </summary>
	[ComVisible(false)]
	public class SearchReport
	{
		/// <summary>
		/// Options and the object query are kept only as serialized bytes. Every read of
		/// SearchOptions or ObjectQuery deserializes them again instead of returning a stored
		/// object.
		/// </summary>
		private byte[] searchOptionsData;
		private byte[] objectQueryData;
		private DateTime startTime;
		private DateTime endTime;
		private int documentCount;
		private int occurrenceCount;
		private string textQuery;

		/// <summary>
		/// Gets the search start time. 
		/// 
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return this.startTime;
			}
		}

		/// <summary>
		/// Gets the search end time. 
		/// 
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return this.endTime;
			}
		}

		/// <summary>
		/// Gets the search duration. 
		/// 
		/// </summary>
		public TimeSpan SearchDuration
		{
			get
			{
				// Derived from the two stored times: a start of 10:00:00 and an end of 10:00:02.5
				// give 2.5 seconds. Nothing keeps the end after the start, so the value can be
				// negative.
				return this.EndTime - this.StartTime;
			}
		}

		/// <summary>
		/// Gets the document count in the search result. 
		/// 
		/// </summary>
		public int DocumentCount
		{
			get
			{
				return this.documentCount;
			}
		}

		/// <summary>
		/// Gets the occurrence count in the search result. 
		/// 
		/// </summary>
		public int OccurrenceCount
		{
			get
			{
				return this.occurrenceCount;
			}
		}

		/// <summary>
		/// Gets the text query to search. 
		/// 
		/// </summary>
		public string TextQuery
		{
			get
			{
				return this.textQuery;
			}
		}

		/// <summary>
		/// Gets the object query to search. 
		/// 
		/// </summary>
		public SearchQuery ObjectQuery
		{
			get
			{
				// Null for reports built from a text query, because only the object-query
				// constructor sets these bytes.
				return this.objectQueryData == null ? null : SearchQuery.Deserialize(this.objectQueryData);
			}
		}

		/// <summary>
		/// Gets the search options.
		/// 
		/// </summary>
		public SearchOptions SearchOptions
		{
			get
			{
				return SearchOptions.FromBytes(this.searchOptionsData);
			}
		}

		/// <summary>
		/// For a text-query report, objectQueryData stays null. ObjectQuery and ToString use that
		/// null to tell the two kinds of report apart.
		/// </summary>
		internal SearchReport(DateTime startTime, DateTime endTime, string textQuery, SearchOptions searchOptions, SearchResult searchResult)
		{
			this.Initialize(startTime, endTime, searchOptions, searchResult);
			this.SetTextQuery(textQuery);
		}

		internal SearchReport(DateTime startTime, DateTime endTime, SearchQuery objectQuery, SearchOptions searchOptions, SearchResult searchResult)
		{
			this.Initialize(startTime, endTime, searchOptions, searchResult);
			// objectQuery must not be null. textQuery stays null for this kind of report.
			this.objectQueryData = objectQuery.Serialize();
		}

		private void SetStartTime(DateTime value)
		{
			this.startTime = value;
		}

		private void SetEndTime(DateTime value)
		{
			this.endTime = value;
		}

		private void SetDocumentCount(int value)
		{
			this.documentCount = value;
		}

		private void SetOccurrenceCount(int value)
		{
			this.occurrenceCount = value;
		}

		private void SetTextQuery(string value)
		{
			this.textQuery = value;
		}

		/// <summary>
		/// Return a string represents the current search report object. 
		/// 
		/// </summary>
		public override string ToString()
		{
			if (this.objectQueryData == null)
			{
				return this.TextQuery;
			}
			return SearchQuery.Deserialize(this.objectQueryData).ToString();
		}

		/// <summary>
		/// options and result must not be null. The counts are copied from the result once, so
		/// later changes to the result do not reach the report.
		/// </summary>
		private void Initialize(DateTime start, DateTime end, SearchOptions options, SearchResult result)
		{
			this.SetStartTime(start);
			this.SetEndTime(end);
			this.searchOptionsData = options.ToBytes();
			this.SetDocumentCount(result.DocumentCount);
			this.SetOccurrenceCount(result.OccurrenceCount);
		}
	}
}
