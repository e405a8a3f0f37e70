/*
 * Keeps a list of BoundedCounter ranges, each with a key (GetSize) and an inclusive span from
 * GetOffset to GetMaxValue. MergeRange keeps the list ordered by key, widens an overlapping range
 * of the same key, and caps the list at 1024 entries. The Append methods add at the end with no
 * ordering or limit check. FindRange and AddRangeFromRef parse a reference into a position and a
 * key. ShiftRanges moves keys when rows or columns are inserted or removed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class CountSource : CollectionBase
{
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public BoundedCounter this[int index] => (BoundedCounter)base.InnerList[index];

	/// <summary>
	/// Linear search for a range whose key matches and whose span contains the parsed position;
	/// returns null if there is none.
	/// </summary>
	public BoundedCounter FindRange(string reference)
	{
		DateConverter3.bbyy(reference, out var position, out var key);
		for (int i = 0; i < base.InnerList.Count; i++)
		{
			BoundedCounter range = this[i];
			if (range.GetSize() == key && range.GetOffset() <= position && range.GetMaxValue() >= position)
			{
				return range;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the range that was widened or added. Example: with key 3 spanning
	/// [10,20], merging [15,30] widens it to [10,30]; merging [0,5] inserts a new range before it
	/// because 5 &lt; 10; merging [21,25] does not overlap and is placed after it. Only the first
	/// overlapping range is widened, and later ranges are not coalesced.
	/// </summary>
	public int MergeRange(int start, int end, int key)
	{
		if (base.InnerList.Count >= 1024)
		{
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-188243032));
		}
		BoundedCounter range = null;
		int insertAt = -1;
		for (int i = 0; i < base.InnerList.Count; i++)
		{
			range = this[i];
			if (range.GetSize() == key)
			{
				if (end >= range.GetOffset())
				{
					if (start <= range.GetMaxValue())
					{
						range.SetOffset(Math.Min(start, range.GetOffset()));
						range.SetMaxValue(Math.Max(end, range.GetMaxValue()));
						return i;
					}
					continue;
				}
				insertAt = i;
				break;
			}
			// The list is ordered by key, so the first larger key marks where a new key belongs.
			if (range.GetSize() > key)
			{
				insertAt = i;
				break;
			}
		}
		BoundedCounter added = new BoundedCounter(key);
		added.SetOffset(start);
		added.SetMaxValue(end);
		if (insertAt != -1)
		{
			base.InnerList.Insert(insertAt, added);
			return insertAt;
		}
		base.InnerList.Add(added);
		return base.InnerList.Count - 1;
	}

	internal void AppendRange(int start, int end, int key)
	{
		BoundedCounter range = new BoundedCounter(key);
		range.SetOffset(start);
		range.SetMaxValue(end);
		base.InnerList.Add(range);
	}

	internal void AppendFullRange(int key)
	{
		this.AppendRange(0, 1048575, key);
	}

	internal void AddFullRangeFor(int unused, int key)
	{
		this.AppendRange(0, 1048575, key);
	}

	public int MergeWholeRange(int key)
	{
		return this.MergeRange(0, 1048575, key);
	}

	public int MergeWholeRangeOf(int unused, int key)
	{
		return this.MergeRange(0, 1048575, key);
	}

	/// <summary>
	/// Only the key from the reference is used; the parsed position is ignored, and the span is
	/// always 0 to 65535.
	/// </summary>
	public int AddRangeFromRef(string reference)
	{
		DateConverter3.bbyy(reference, out var position, out var key);
		return this.MergeRange(0, 65535, key);
	}

	internal void CopyRangesFrom(CountSource source)
	{
		for (int i = 0; i < source.InnerList.Count; i++)
		{
			BoundedCounter range = source[i];
			this.AppendRange(range.GetOffset(), range.GetMaxValue(), range.GetSize());
		}
	}

	public void RemoveRangeAt(int index)
	{
		this.RemoveAt(index);
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not skip an entry. Keys below from stay as they are. With
	/// from 5 and delta -3, keys 5, 6 and 7 are removed because 5+3 exceeds them, and key 8 becomes
	/// 5. A positive delta adds itself to every key at or above from.
	/// </summary>
	internal void ShiftRanges(int from, int delta)
	{
		for (int i = base.InnerList.Count - 1; i >= 0; i--)
		{
			BoundedCounter range = (BoundedCounter)base.InnerList[i];
			if (range.GetSize() < from)
			{
				continue;
			}
			if (delta < 0)
			{
				if (from - delta > range.GetSize())
				{
					base.InnerList.RemoveAt(i);
					continue;
				}
				int shifted = range.GetSize() + delta;
				if (shifted < from)
				{
					shifted = from;
				}
				range.SetSize(shifted);
			}
			else
			{
				range.SetSize(range.GetSize() + delta);
			}
		}
	}
}
