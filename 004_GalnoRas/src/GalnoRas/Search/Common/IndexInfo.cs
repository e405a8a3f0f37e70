using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>Defines index info.</summary>
	[ComVisible(false)]
	public class IndexInfo
	{
		/// <summary>Gets the index identifier.</summary>
		public Guid IndexId { get; private set; }

		/// <summary>Gets the index folder path.</summary>
		public string IndexFolder { get; private set; }

		/// <summary>Gets the index status.</summary>
		public IndexStatus IndexStatus { get; private set; }

		/// <summary>Gets the index creation system version.</summary>
		public string Version { get; private set; }

		/// <summary>Gets the total segments count.</summary>
		public int SegmentCount { get; private set; }

		/// <summary>Gets the total unique terms count in index.</summary>
		public int TermCount { get; private set; }

		/// <summary>
		/// Each value is set once here. Private setters keep the info unchanged afterwards.
		/// </summary>
		internal IndexInfo(Guid indexId, string folder, IndexStatus indexStatus, string version, int segmentCount, int termCount)
		{
			this.IndexId = indexId;
			this.IndexFolder = folder;
			this.IndexStatus = indexStatus;
			this.Version = version;
			this.SegmentCount = segmentCount;
			this.TermCount = termCount;
		}
	}
}
