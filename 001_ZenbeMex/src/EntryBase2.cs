/*
 * Abstract document node that stores an index, name, timestamp, key and a bookmark owner value,
 * and exposes index and owner through the ISizeInfo and IStyleHolder interfaces. A single int
 * packs a level and a rank, plus a bit that either setter turns on and IsMarked reads.
 */
using System;
using ZenbeMex;

internal abstract class EntryBase2 : Node, ISizeInfo, IStyleHolder
{
	private int index;

	private string name;

	private DateTime timestamp;

	private string key;

	private BookmarkFlags owner;

	private int flags;

	BookmarkFlags IStyleHolder.aedm()
	{
		return GetOwner();
	}

	void IStyleHolder.aedm(BookmarkFlags value)
	{
		SetOwner(value);
	}

	int ISizeInfo.dvxb()
	{
		return GetIndex();
	}

	void ISizeInfo.dvxb(int value)
	{
		SetIndex(value);
	}

	/// <summary>
	/// Always reports -1, and the matching setter discards its value, so nothing is stored for this
	/// interface member.
	/// </summary>
	int ISizeInfo.dvxc()
	{
		return -1;
	}

	void ISizeInfo.dvxc(int value)
	{
	}

	protected EntryBase2(DocumentBase d, int id, string author, string initials, DateTime date, BookmarkFlags ranges)
		: base(d)
	{
		SetIndex(id);
		SetName(author);
		SetKey(initials);
		SetTimestamp(date);
		SetOwner(ranges);
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal DateTime GetTimestamp()
	{
		return timestamp;
	}

	internal void SetTimestamp(DateTime value)
	{
		timestamp = value;
	}

	internal string GetKey()
	{
		return key;
	}

	internal void SetKey(string value)
	{
		key = value;
	}

	internal BookmarkFlags GetOwner()
	{
		return owner;
	}

	internal void SetOwner(BookmarkFlags value)
	{
		owner = value;
	}

	internal int GetFlags()
	{
		return flags;
	}

	private void SetFlags(int v)
	{
		flags = v;
	}

	/// <summary>
	/// Bit 15 (0x8000) is set by SetLevel and SetRank and is never cleared by this class.
	/// </summary>
	internal bool IsMarked()
	{
		return (GetFlags() & 0x8000) == 32768;
	}

	internal int GetLevel()
	{
		return GetFlags() & 0x7F;
	}

	/// <summary>
	/// Keeps the level in bits 0–6 and leaves the other bits alone. For example, flags 0 with
	/// SetLevel(5) gives 0x8005, and values above 127 keep only their low 7 bits.
	/// </summary>
	internal void SetLevel(int v)
	{
		int num = GetFlags();
		num &= -128;
		num |= v & 0x7F;
		num |= 32768;
		SetFlags(num);
	}

	/// <summary>
	/// The rank is stored plus one in bits 8–14, so flags that were never set give -1.
	/// </summary>
	internal int GetRank()
	{
		return ((GetFlags() & 0x7F00) >> 8) - 1;
	}

	internal void SetRank(int v)
	{
		int num = GetFlags();
		// -32513 is ~0x7F00, which clears bits 8–14. For example, SetRank(2) stores 3 << 8, giving
		// 0x8300, and GetRank returns 3 - 1 = 2.
		num &= -32513;
		num |= ((v + 1) & 0x7F) << 8;
		num |= 32768;
		SetFlags(num);
	}
}
