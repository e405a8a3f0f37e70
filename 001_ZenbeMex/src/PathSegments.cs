using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Provides iteration over the path segments between two layout entities.
/// </summary>
internal sealed partial class PathSegments : IEnumerable<PathSegment>
{
	/// <summary>
	/// The path segment enumerator.
	/// </summary>
	private sealed partial class PathSegmentEnumerator : IEnumerator<PathSegment>, IDisposable, IEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly LayoutEntity first;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly LayoutEntity last;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool option;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LayoutEntity current;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LayoutEntity pending;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int currentIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int pendingIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool finished;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LayoutEntity node;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LayoutEntity previous;

		/// <summary>
		/// Initializes a new enumerator.
		/// </summary>
		public PathSegmentEnumerator(LayoutEntity first, LayoutEntity last, bool option)
		{
			this.option = option;
			this.first = first;
			this.last = last;
		}

		/// <summary>
		/// Implements the IEnumerator interface.
		/// </summary>
		public bool MoveNext()
		{
			// A range that did not resolve yields no segments at all.
			if (first == null || last == null)
				return false;

			// A pending segment is emitted before moving on to the next node.
			if (pending != null)
			{
				AdvancePending();
				return true;
			}

			if (finished)
				return false;

			// The walk goes backwards: it starts at first and steps through GetPrev until it
			// reaches last.
			node = ((node == null) ? first : node.GetPrev());
			current = null;
			currentIndex = 0;
			try
			{
				if (node == last)
				{
					finished = true;
					return ProcessLastNode();
				}
				return ProcessNextNode();
			}
			catch
			{
				// Any failure while processing a node ends the enumeration instead of throwing to
				// the caller.
				return false;
			}
		}

		/// <summary>
		/// Implements the IEnumerator interface.
		/// </summary>
		public void Reset()
		{
			// All walk state is cleared, so a new pass starts again from first.
			finished = false;
			currentIndex = 0;
			current = null;
			pending = null;
			node = null;
			previous = null;
		}

		/// <summary>
		/// Implements the IEnumerator interface.
		/// </summary>
		public PathSegment Current
		{
			get
			{
				return new PathSegment(current, currentIndex);
			}
		}

		/// <summary>
		/// Implements the IEnumerator interface.
		/// </summary>
		public void Dispose()
		{
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int segmentCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly LayoutEntity start;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly LayoutEntity end;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool option;

	/// <summary>
	/// Initializes a new instance of the path segment enumeration class.
	/// </summary>
	public PathSegments(LayoutEntity first, LayoutEntity last, bool primaryOption, bool secondaryOption)
	{
		option = primaryOption;
		// The segment count and the resolved bounds come from a single ResolveRange call; note the
		// two flags are passed in swapped order.
		segmentCount = LayoutFinalizer.ResolveRange(first, last, secondaryOption, primaryOption, out start, out end);
	}

	/// <summary>
	/// Initializes a new instance of the path segment enumeration class.
	/// </summary>
	public PathSegments(LayoutNode2 layoutNode, bool primaryOption, bool secondaryOption) : this(layoutNode.GetFirst(), layoutNode.GetLast(), primaryOption, secondaryOption)
	{
	}

	/// <summary>
	/// Generates an IEnumerator object.
	/// </summary>
	public IEnumerator<PathSegment> GetEnumerator()
	{
		// Each call creates a fresh enumerator, so several enumerations can run independently.
		return new PathSegmentEnumerator(start, end, option);
	}

	/// <summary>
	/// Generates an IEnumerator object.
	/// </summary>
	System.Collections.IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	internal int GetSegmentCount()
	{
		return segmentCount;
	}
}
