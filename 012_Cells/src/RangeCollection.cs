using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a collection of ranges, kept sorted by their key.
/// </summary>
internal sealed class RangeCollection : CollectionBase
{
	/// <summary>
	/// Gets the specified element by index.
	/// </summary>
	[IndexerName("Element"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Entry this[int index] {
		get {
			return (Entry)InnerList[index];
		}
	}

	/// <summary>
	/// Returns the <see cref="Entry"/> that contains the position
	/// parsed from the specified name.
	/// </summary>
	/// <param name="displayname">The name to parse.</param>
	/// <returns>The entry or null if not found.</returns>
	public Entry FindRange(string displayname) {
		int display1, display2;
		DateConverter3.ParseName(displayname, out display1, out display2);

		for (int i = 0; i < InnerList.Count; i++) {
			Entry width = this[i];
			if (width.GetRow() == display1)
				if (width.GetStart() <= display2 && width.GetEnd() >= display2)
					return width;
		}
		return null;
	}

	/// <summary>
	/// Adds a range for the specified key, merging it into an overlapping
	/// range of the same key, and returns the index of the entry.
	/// </summary>
	/// <param name="display">The key of the range.</param>
	/// <param name="display2">Start of the range.</param>
	/// <param name="display3">End of the range.</param>
	public int MergeRange(int display, int display2, int display3) {
		// The collection refuses a new call once it holds 1024 entries, even when the range would
		// merge into an existing entry.
		if (InnerList.Count >= 1024) {
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187856005));
		}
		Entry width = null;
		int insertBefore = -1;

		// Entries are kept ordered by key and, within a key, by start; the scan stops at the first
		// entry past the new range so the insert keeps that order.
		for (int i = 0; i < this.Count; i++) {
			width = this[i];
			if (width.GetRow() == display) {
				// The new range ends before this entry starts, so it belongs in front of it
				// without merging.
				if (display3 < width.GetStart()) {
					insertBefore = i;
					break;
				}
				// Overlap found: the entry grows to cover both spans. For example 5..10 merged
				// with 8..20 becomes 5..20. Only this one entry is widened; a later entry it now
				// overlaps is not joined.
				if (display2 <= width.GetEnd()) {
					width.SetStart(Math.Min(display2, width.GetStart()));
					width.SetEnd(Math.Max(display3, width.GetEnd()));
					return i;
				}
			}
			else if (width.GetRow() > display) {
				insertBefore = i;
				break;
			}

		}

		width = new Entry(display);
		width.SetStart(display2);
		width.SetEnd(display3);
		// When no later entry was found the range goes at the end, which keeps the order because
		// every key scanned was not greater.
		if (insertBefore != -1) {
			InnerList.Insert(insertBefore, width);
			return insertBefore;
		}
		InnerList.Add(width);
		return InnerList.Count - 1;
	}

	/// <summary>
	/// Appends without merging or sorting, so callers must supply entries in order.
	/// </summary>
	internal void AppendRange(int displayname, int displaystart, int displayend) {
		Entry gcw = new Entry(displayname);
		gcw.SetStart(displaystart);
		gcw.SetEnd(displayend);
		InnerList.Add(gcw);
	}

	internal void AppendFullRange(int displayname) {
		// 16383 is the highest position any range here covers, so 0..16383 spans a whole key.
		AppendRange(displayname, 0, 16383);
	}

	internal void AppendFullRange(int displayname, int unused) {
		AppendRange(displayname, 0, 16383);
	}

	/// <summary>
	/// Adds a range covering all positions for the specified key and returns its index.
	/// </summary>
	/// <param name="display">The key of the range.</param>
	public int AddFullRange(int display) {
		return MergeRange(display, 0, 16383);

	}

	public int AddFullRangeAt(int display, int display1) {
		return MergeRange(display, 0, 16383); ;
	}

	/// <summary>
	/// Adds a range from 0 to 255 for the key parsed from the specified name
	/// and returns its index.
	/// </summary>
	/// <param name="display">The name to parse.</param>
	public int AddByteRange(string display) {
		// Only the key from the parsed name is used; the second parsed value is ignored.
		int display1 = 0, display2 = 0;
		DateConverter3.ParseName(display, out display1, out display2);
		return MergeRange(display1, 0, 255);
	}

	internal void CopyFrom(RangeCollection gridColumnStyle) {
		int num = 0;
		// Copies each entry's values into new entries, so later changes to either collection do
		// not affect the other.
		while (num < gridColumnStyle.InnerList.Count) {
			Entry gcw = gridColumnStyle[num];
			AppendRange(gcw.GetRow(), gcw.GetStart(), gcw.GetEnd());
			num++;
		}
	}

	/// <summary>
	/// Removes the entry at a specific index.
	/// </summary>
	public void RemoveEntry(int index) {
		Entry gcw = (Entry)InnerList[index];
		RemoveAt(index);
	}

	/// <summary>
	/// Returns the index of the first entry with the specified key.
	/// </summary>
	internal int IndexOfStart(int display) {
		// Returns -1 when no entry has the key.
		for (int i = 0; i < InnerList.Count; i++) {
			if (((Entry)InnerList[i]).GetRow() == display)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Shifts the keys of all entries at or after 'start' by 'increment'.
	/// If the increment is negative, entries inside the removed span are deleted.
	/// </summary>
	internal void ShiftRanges(int start, int increment) {
		// The index steps back after a removal so the entry that slid into the same slot is not
		// skipped.
		for (int i = 0; i < InnerList.Count; i++) {
			Entry width = (Entry)InnerList[i];
			if (width.GetRow() >= start) {
				if (increment < 0) {
					// With a negative increment the keys start through start - increment - 1 are
					// removed. For example start 4 and increment -2 delete keys 4 and 5, and key 9
					// becomes 7.
					if (start - increment > width.GetRow()) {
						InnerList.RemoveAt(i);
						i--;
						continue;
					}
					int display = width.GetRow() + increment;
					// The clamp keeps a shifted key from falling below start.
					if (display < start) {
						display = start;
					}
					width.SetRow(display);
				}
				else {
					width.SetRow(width.GetRow() + increment);
				}
			}
		}
	}
}
