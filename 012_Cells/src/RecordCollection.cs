/*
 * Holds FileMetadata2 entries in an untyped list and exposes typed reads by index. The add methods
 * build an entry from width, height and depth and return its position. Missing dimensions default
 * to 0.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class RecordCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FileMetadata2 this[int index]
	{
		get
		{
			FileMetadata2 result = (FileMetadata2)InnerList[index];
			return result;
		}
	}

	public int AddEntry(FileMetadata2 entry)
	{
		int index = InnerList.Add(entry);
		// Count - 1 right after a single Add is the position of the entry just added, the same
		// value that Add returned.
		int result = InnerList.Count - 1;
		return result;
	}

	public int AddValue(int width)
	{
		int result = AddAt(width, 0);
		return result;
	}

	public int AddAt(int width, int height)
	{
		int result = AddAt(width, height, 0);
		return result;
	}

	/// <summary>
	/// Every other add overload ends here, so an entry added through AddValue(5) has width 5,
	/// height 0 and depth 0.
	/// </summary>
	public int AddAt(int width, int height, int depth)
	{
		FileMetadata2 metadata = new FileMetadata2();
		metadata.SetWidth(width);
		metadata.SetHeight(height);
		metadata.SetDepth(depth);
		return AddEntry(metadata);
	}
}
