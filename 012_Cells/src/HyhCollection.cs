/*
 * Typed list of RgbColor values kept in the inherited InnerList.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class HyhCollection : ItemCollectionBase, IEnumerable
{
	/// <summary>
	/// Uses as, so an entry that is not an RgbColor reads as null and does not throw.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("Item")]
	internal RgbColor this[int index] => base.InnerList[index] as RgbColor;

	internal void CopyTo(RgbColor[] array, int index)
	{
		base.InnerList.CopyTo(array, index);
	}

	internal void Append(RgbColor item)
	{
		// Nulls are refused, so every item added through Append is a non-null RgbColor.
		if (item == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187774628));
		}
		base.InnerList.Add(item);
	}

	internal void RemoveAll()
	{
		base.InnerList.Clear();
	}
}
