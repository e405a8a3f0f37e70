/*
 * Reads, validates, writes and queries a list of ranges plus an upper bound. Each entry is read as
 * a ushort start and a short value, which are later accessed through fbij and fbik. Read validates
 * before returning, so a table from Read has a non-empty, 0-based, strictly increasing start list
 * that ends below the expected bound. Lookup relies on the list being non-empty.
 */
using System;

internal sealed partial class LookupTable : fvs
{
	private LookupTable(LookupTable.LookupEntry[] ranges, ushort upperBound)
	{
		entries = ranges;
		this.upperBound = upperBound;
	}

	/// <summary>
	/// Gets byte size of the structure.
	/// </summary>
	public override int GetLength()
	{
		return 3 + this.entries.Length * 3 + 2;
	}

	public static LookupTable Read(hrq reader, int expectedUpperBound)
	{
		int rangeCount = reader.buml();
		LookupTable.LookupEntry[] ranges = new LookupEntry[rangeCount];
		for (int i = 0; i < rangeCount; i++)
		{
			ushort firstIndex = reader.buml();
			short value = reader.bumk();
			ranges[i] = new LookupTable.LookupEntry(firstIndex, value);
		}
		ushort upperBound = reader.buml();
		LookupTable obj = new LookupTable(ranges, upperBound);
		// Invalid data throws InvalidOperationException rather than returning null.
		if (!obj.IsValid(expectedUpperBound))
			throw new InvalidOperationException(StringTable.cgza(1247148256));
		return obj;
	}

	private bool IsValid(int expectedUpperBound)
	{
		if (entries.Length == 0)
			return false;
		// First range should start from 0.
		if (entries[0].fbij() != 0)
			return false;
		// The stored bound must equal the caller's expected value exactly.
		if (upperBound != expectedUpperBound)
			return false;

		// Its values should be strictly increasing.
		LookupTable.LookupEntry last = entries[0];
		for (int i = 1; i < entries.Length; i++)
		{
			if (last.fbij() >= entries[i].fbij())
				return false;

			last = entries[i];
		}
		// The last start must also fall below the bound; for example, starts 0, 4 and 9 with bound
		// 9 fail.
		if (last.fbij() >= upperBound)
			return false;

		return true;
	}

	/// <summary>
	/// Saves structure to a byte array.
	/// </summary>
	public override void WriteTo(ByteWriter saver)
	{
		// Read starts at the count and does not read this leading value back.
		saver.WriteShort((short)3);
		saver.WriteUShort((ushort)entries.Length);
		foreach (LookupTable.LookupEntry range in entries)
		{
			saver.WriteUShort(range.fbij());
			saver.WriteShort(range.fbik());
		}
		saver.WriteUShort(upperBound);
	}

	/// <summary>
	/// Returns the value of the range that contains the specified index.
	/// </summary>
	public override int Lookup(int pix)
	{
		// Linear scan returning fbik of the last entry whose fbij is not above pix. With fbij
		// values 0 and 10, pix 3 gives the first value, pix 10 or 500 gives the second, and a
		// negative pix gives the first.
		LookupTable.LookupEntry prev = entries[0];

		for (int i = 1; i < entries.Length; i++)
		{
			if (pix < entries[i].fbij())
				return prev.fbik();
			prev = entries[i];
		}
		return prev.fbik();
	}

	private sealed partial class LookupEntry
	{
		private readonly ushort fbih;
		private readonly short fbii;

		public LookupEntry(ushort firstIndex, short value)
		{
			this.fbih = firstIndex;
			this.fbii = value;
		}
	}

	private readonly LookupTable.LookupEntry[] entries;
	private readonly ushort upperBound;
}
