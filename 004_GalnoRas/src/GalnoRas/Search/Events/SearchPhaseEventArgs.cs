/*
 * Describes one phase of a search for subscribers: the SearchPhase value, the query text and the
 * words searched for. These sit alongside the base class's identifier, path and status. All three
 * values are set only in the constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	[ComVisible(false)]
	public class SearchPhaseEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SearchPhase M_searchPhase;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string Q_query;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string[] D_words;

		/// <summary>
		/// Words comes before query in the parameter list. The words array is stored by reference,
		/// so any later change the caller makes to it shows through Words.
		/// </summary>
		internal SearchPhaseEventArgs(Guid guid, string indexingPath, IndexStatus status, SearchPhase searchPhase, string[] words, string query)
			: base(guid, indexingPath, status)
		{
			this.SearchPhase = searchPhase;
			this.Words = words;
			this.Query = query;
		}

		/// <summary>
		/// Gets the search phase.
		/// </summary>
		public SearchPhase SearchPhase
		{
			get { return this.M_searchPhase; }
			private set { this.M_searchPhase = value; }
		}

		/// <summary>
		/// Gets the query.
		/// </summary>
		public string Query
		{
			get { return this.Q_query; }
			private set { this.Q_query = value; }
		}

		/// <summary>
		/// Gets words to search for.
		/// </summary>
		public string[] Words
		{
			get { return this.D_words; }
			private set { this.D_words = value; }
		}
	}
}
