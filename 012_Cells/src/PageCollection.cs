/*
 * Keeps path segments in an untyped inner list and hands them back cast to IPathSegment through
 * the indexer.
 */
using System.Collections;

internal sealed class PageCollection : CollectionBase
{
	public int Add(IPathSegment segment)
	{
		InnerList.Add(segment);
		// The new segment is last, so the first Add returns 0 and the next returns 1.
		return InnerList.Count - 1;
	}

	public int Insert(int index, IPathSegment segment)
	{
		InnerList.Insert(index, segment);
		// Returns the index at which the segment was inserted.
		return index;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public IPathSegment this[int index] => (IPathSegment)InnerList[index];
}
