/*
 * Reports how far index optimization has progressed, measured in segments. The segment counts and
 * the derived percentage are fixed at construction, so each event is a snapshot that subscribers
 * can only read.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	[ComVisible(false)]
	public class OptimizationProgressEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int M_totalSegments;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int P_processedSegments;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double P_progressPercents;

		internal OptimizationProgressEventArgs(Guid guid, string indexingPath, IndexStatus status, int totalSegments, int processedSegments)
			: base(guid, indexingPath, status)
		{
			this.TotalSegments = totalSegments;
			this.ProcessedSegments = processedSegments;
			// The percentage is computed once from the two counts. For example, 3 of 12 segments
			// gives 3 * 100.0 / 12 = 25.0. The 100.0 forces floating-point division, so a
			// TotalSegments of zero gives Infinity, or NaN when ProcessedSegments is also zero,
			// instead of throwing.
			this.ProgressPercentage = this.ProcessedSegments * 100.0 / this.TotalSegments;
		}

		/// <summary>
		/// Gets total segments count for optimizing.
		/// </summary>
		public int TotalSegments
		{
			get { return this.M_totalSegments; }
			private set { this.M_totalSegments = value; }
		}

		/// <summary>
		/// Gets the processed segments count.
		/// </summary>
		public int ProcessedSegments
		{
			get { return this.P_processedSegments; }
			private set { this.P_processedSegments = value; }
		}

		/// <summary>
		/// Gets the optimization progress in percent.
		/// </summary>
		public double ProgressPercentage
		{
			get { return this.P_progressPercents; }
			private set { this.P_progressPercents = value; }
		}
	}
}
