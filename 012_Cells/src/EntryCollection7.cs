/*
 * Wraps an array of encoded entries and answers lookups by kind. FindFirst scans in order and
 * returns the first entry whose GetKind matches. Each typed getter casts that entry to the codec
 * class for its kind and decodes one value, returning 0, false or null when no entry of that kind
 * exists. FindAll and GetKeysWithFlag make two passes, counting first so the result array has the
 * exact size. The constructor keeps the array reference it is given, and GetEntries returns that
 * same array.
 */
using System;

internal sealed class EntryCollection7
{
	private readonly ByteEncodingBase[] entries;

	internal EntryCollection7(ByteEncodingBase[] entries)
	{
		this.entries = entries;
	}

	/// <summary>
	/// A linear scan from index 0. When several entries share a kind, only the one with the lowest
	/// index is returned, and null means no match.
	/// </summary>
	public ByteEncodingBase FindFirst(EntryKind3 kind)
	{
		for (int i = 0; i != entries.Length; i++)
		{
			if (entries[i].GetKind() == kind)
			{
				return entries[i];
			}
		}
		return null;
	}

	public bool Contains(EntryKind3 kind)
	{
		return FindFirst(kind) != null;
	}

	/// <summary>
	/// Returns an empty array, never null, when nothing matches, and keeps the original order. For
	/// example, kinds [A, B, A] queried with A give a two-element array.
	/// </summary>
	public ByteEncodingBase[] FindAll(EntryKind3 kind)
	{
		int count = 0;
		for (int i = 0; i < entries.Length; i++)
		{
			if (entries[i].GetKind() == kind)
			{
				count++;
			}
		}
		ByteEncodingBase[] result = new ByteEncodingBase[count];
		int index = 0;
		for (int i = 0; i < entries.Length; i++)
		{
			if (entries[i].GetKind() == kind)
			{
				result[index++] = entries[i];
			}
		}
		return result;
	}

	public PackedRecord[] GetTypedItems()
	{
		ByteEncodingBase[] found = FindAll(EntryKind3.ARG_CONCAT);
		PackedRecord[] result = new PackedRecord[found.Length];
		for (int i = 0; i < found.Length; i++)
		{
			// Every ARG_CONCAT entry must be a PackedRecord, or this cast throws
			// InvalidCastException.
			result[i] = (PackedRecord)found[i];
		}
		return result;
	}

	public PackedRecord[] GetItems()
	{
		return GetTypedItems();
	}

	public long GetLength()
	{
		// A missing ZOOM entry reads as 0, so callers cannot tell it apart from a stored 0.
		ByteEncodingBase entry = FindFirst(EntryKind3.ZOOM);
		if (entry != null)
		{
			return ((LongCodec)entry).DecodeLong();
		}
		return 0L;
	}

	public bool HasSecondEntry()
	{
		return FindFirst(EntryKind3.GRIDSET) != null;
	}

	public DateTime GetTimestamp()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.GRIDSET);
		// Unlike the other getters, this one throws when no GRIDSET entry exists, so callers can
		// check HasSecondEntry first.
		if (entry == null)
		{
			throw new WrapperException(StringPool.Lookup(-188292439));
		}
		return ((DatedEntry2)entry).GetDate();
	}

	public long GetOffset()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.BOF);
		if (entry != null)
		{
			return ((CountedEntry)entry).GetValue();
		}
		return 0L;
	}

	public long GetDuration()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.CODEPAGE);
		if (entry != null)
		{
			return ((BigEndianCodec)entry).ReadBigEndianInt32();
		}
		return 0L;
	}

	public int[] GetKeysA()
	{
		// GetKeysA, GetKeysB and GetKeysC return null, not an empty array, when their entry is
		// missing.
		ByteEncodingBase entry = FindFirst(EntryKind3.COLINFO);
		if (entry != null)
		{
			return ((ByteArrayConverter)entry).ToIntArray();
		}
		return null;
	}

	public int[] GetKeysB()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.COLWIDTH);
		if (entry != null)
		{
			return ((ByteArrayConverter)entry).ToIntArray();
		}
		return null;
	}

	public int[] GetKeysC()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.COLORTB);
		if (entry != null)
		{
			return ((ByteArrayConverter)entry).ToIntArray();
		}
		return null;
	}

	public int GetFlags()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.PALETTE);
		if (entry != null)
		{
			return ((IntegerBytes)entry).FromBytes();
		}
		return 0;
	}

	public string GetName()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.EXTSST);
		if (entry != null)
		{
			return ((ByteStringEncoding)entry).ToLatin1String();
		}
		return null;
	}

	public bool IsEnabled()
	{
		// Casting a null reference succeeds in C#, so a missing USESELFS entry gives false rather
		// than an exception.
		ToggleEntry toggle = (ToggleEntry)FindFirst(EntryKind3.USESELFS);
		if (toggle != null)
		{
			return toggle.IsOn();
		}
		return false;
	}

	/// <summary>
	/// Collects the kinds, not the entries, of flagged entries in array order. A kind carried by
	/// two flagged entries appears twice.
	/// </summary>
	public EntryKind3[] GetKeysWithFlag()
	{
		int count = 0;
		for (int i = 0; i != entries.Length; i++)
		{
			if (entries[i].HasFlag())
			{
				count++;
			}
		}
		EntryKind3[] result = new EntryKind3[count];
		count = 0;
		for (int j = 0; j != entries.Length; j++)
		{
			if (entries[j].HasFlag())
			{
				result[count++] = entries[j].GetKind();
			}
		}
		return result;
	}

	public ByteSet GetRange()
	{
		ByteEncodingBase entry = FindFirst(EntryKind3.HEADER_FOOTER);
		if (entry == null)
		{
			return null;
		}
		// Copies the flag, start and end of the first HEADER_FOOTER entry into a new ByteSet.
		return new ByteSet(entry.HasFlag(), entry.GetStart(), entry.GetEnd());
	}

	public int GetEntryCount()
	{
		return entries.Length;
	}

	public int GetSlotCount()
	{
		return entries.Length;
	}

	internal ByteEncodingBase[] GetEntries()
	{
		return entries;
	}
}
