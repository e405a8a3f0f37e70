using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
	/// <summary>
	/// Represents a <see cref="ISearchHandler"/> for searching whether a text or the temple is contained in a document. The search processing is stopped when the first match is found.
	/// </summary>
	[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class ContainsSearchHandler : ISearchHandler
	{
		/// <summary>
		/// Once completed is set it is never reset, so an instance serves one search only.
		/// </summary>
		private bool completed;
		private bool found;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainsSearchHandler"/> class.
		/// </summary>
		public ContainsSearchHandler() : base()
		{
			completed = false;
			IsFound = false;
		}

		/// <summary>
		/// Gets value indicating whether the match is found.
		/// </summary>
		public bool IsFound
		{
			get
			{
				return found;
			}
			private set
			{
				found = value;
			}
		}

		/// <summary>
		/// Notifies that search processing is completed.
		/// </summary>
		public void Complete()
		{
			// Complete may be called only once; a second call throws.
			if (completed)
			{
				throw new InvalidOperationException();
			}
			completed = true;
		}

		/// <summary>
		/// Processes a next search result and determines whether the search should be continued.
		/// </summary>
		/// <param name="searchResult">Search result.</param>
		/// <returns>True if the search should be continiued; otherwise, false.</returns>
		public bool ProcessSearchResult(SearchResult searchResult)
		{
			// Results arriving after completion are rejected by throwing.
			if (completed)
			{
				throw new InvalidOperationException();
			}
			// Any result counts as a match, and returning false asks the search to stop at the
			// first one.
			IsFound = true;
			return false;
		}
	}
}
