/*
 * Holds a named, numbered list of text spans with a fixed limit and a cursor that callers move
 * with SetCursor.
 */
using System.Collections.Generic;

internal sealed class EntryIndex
{
	private readonly string mName;
	private readonly int mOrdinal;
	/// <summary>
	/// Kept by reference, so changes made through the caller's list show here.
	/// </summary>
	private readonly List<TextSpan> mEntries;
	private int mCursor;
	private readonly int mLimit;
	internal EntryIndex(string name, int ordinal, int limit, List<TextSpan> entries)
	{
		mName = name;
		mOrdinal = ordinal;
		mLimit = limit;
		mEntries = entries;
	}
	internal TextSpan FindEntry(string value)
	{
		// Returns the first span in list order that allows value, or null when none does or the
		// list is empty.
		foreach (TextSpan entry in GetEntries())
		{
			if (entry.HasAllowedValue(value))
			{
				return entry;
			}
		}
		return null;
	}
	internal string GetName()
	{
		return mName;
	}
	internal int GetOrdinal()
	{
		return mOrdinal;
	}
	internal List<TextSpan> GetEntries()
	{
		return mEntries;
	}
	internal int GetCursor()
	{
		return mCursor;
	}
	internal void SetCursor(int cursor)
	{
		mCursor = cursor;
	}
	internal int GetLimit()
	{
		return mLimit;
	}
}
