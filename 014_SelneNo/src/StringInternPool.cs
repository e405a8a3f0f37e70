/*
 * Interns strings in a chained hash table so equal text maps to one string instance. Decode only
 * looks up a character range and returns null when the text is absent. Intern looks up a string
 * and adds it when it is missing. Both use the same hash, seeded at type load from
 * Environment.TickCount, so bucket placement can differ between runs. The table starts with 32
 * buckets and doubles when the entry count reaches the bucket count.
 */
using System;

[ByteValue(1)]
[DataTag(0)]
internal sealed class StringInternPool : CharDecoder
{
	[DataTag(0)]
	private sealed class Entry
	{
		internal readonly string value;

		/// <summary>
		/// The full hash is stored so a lookup can skip string comparison on a mismatch, and Rehash
		/// can re-bucket without recomputing.
		/// </summary>
		internal readonly int hash;

		internal Entry next;

		internal Entry(string value, int hash, Entry next)
		{
			this.value = value;
			this.hash = hash;
			this.next = next;
		}
	}

	private static readonly int seed;

	private int count;

	private Entry[] buckets;

	/// <summary>
	/// Bucket count is always mask + 1, a power of two, so `hash &amp; mask` picks a bucket even
	/// when the hash is negative.
	/// </summary>
	private int mask = 31;

	static StringInternPool()
	{
		seed = Environment.TickCount;
	}

	public StringInternPool()
	{
		buckets = new Entry[mask + 1];
	}

	[return: DataTag(2)]
	public override string Decode(char[] chars, int start, int length)
	{
		if (length == 0)
		{
			return string.Empty;
		}
		// Arithmetic wraps silently under C#'s default unchecked context. The first character is
		// mixed before the loop, which then continues from start + 1, giving the same hash Intern
		// computes over the whole string.
		int Value = length + seed;
		Value += (Value << 7) ^ chars[start];
		for (int Info = start + length, index = start + 1; index < Info; index++)
		{
			Value += (Value << 7) ^ chars[index];
		}
		Value -= Value >> 17;
		Value -= Value >> 11;
		Value -= Value >> 5;
		int num = Value & mask;
		Entry Info2;
		for (Info2 = buckets[num]; Info2 != null; Info2 = Info2.next)
		{
			if (Info2.hash == Value && TextEquals(Info2.value, chars, start, length))
			{
				return Info2.value;
			}
		}
		return null;
	}

	public string Intern(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523562725));
		}
		int num = text.Length;
		if (num == 0)
		{
			return string.Empty;
		}
		int num2 = num + seed;
		for (int i = 0; i < text.Length; i++)
		{
			num2 += (num2 << 7) ^ text[i];
		}
		num2 -= num2 >> 17;
		num2 -= num2 >> 11;
		num2 -= num2 >> 5;
		for (Entry entry = buckets[num2 & mask]; entry != null; entry = entry.next)
		{
			if (entry.hash == num2 && entry.value.Equals(text, StringComparison.Ordinal))
			{
				return entry.value;
			}
		}
		return Add(text, num2);
	}

	private string Add(string text, int hashCode)
	{
		int num = hashCode & mask;
		Entry entry = new Entry(text, hashCode, buckets[num]);
		buckets[num] = entry;
		// Growth happens on the add that brings the count up to the bucket count: the 32nd entry
		// triggers 64 buckets, and the 64th triggers 128.
		if (count++ == mask)
		{
			Rehash();
		}
		return entry.value;
	}

	/// <summary>
	/// Moves the existing Entry nodes into the larger array by relinking them, without allocating
	/// new ones. Order within a chain is not preserved.
	/// </summary>
	private void Rehash()
	{
		int num = mask * 2 + 1;
		Entry[] array = new Entry[num + 1];
		for (int i = 0; i < buckets.Length; i++)
		{
			Entry following;
			for (Entry entry = buckets[i]; entry != null; entry = following)
			{
				int num2 = entry.hash & num;
				following = entry.next;
				entry.next = array[num2];
				array[num2] = entry;
			}
		}
		buckets = array;
		mask = num;
	}

	private static bool TextEquals(string text, char[] chars, int start, int length)
	{
		if (text.Length != length)
		{
			return false;
		}
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != chars[start + i])
			{
				return false;
			}
		}
		return true;
	}
}
