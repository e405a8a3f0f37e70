/*
 * Holds a byte array and an int as a value with equality. The array is cloned on the way in and on
 * each read, so callers never share the stored copy. Equality compares the rounds and the byte
 * contents through ByteArrayHelper, and the hash xors the two parts. A null array throws.
 */
using System;

internal sealed class KeyEntry
{
	private readonly byte[] keyBytes;

	private readonly int rounds;

	public KeyEntry(byte[] tail, int remaining)
	{
		if (tail == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077761236));
		}
		keyBytes = (byte[])tail.Clone();
		rounds = remaining;
	}

	public byte[] KeyBytes()
	{
		return (byte[])keyBytes.Clone();
	}

	public int Rounds()
	{
		return rounds;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		KeyEntry other = obj as KeyEntry;
		if (other == null)
		{
			return false;
		}
		return MatchesOther(other);
	}

	protected bool MatchesOther(KeyEntry obj)
	{
		return rounds == obj.rounds && ByteArrayHelper.AreEqual(keyBytes, obj.keyBytes);
	}

	public override int GetHashCode()
	{
		return rounds.GetHashCode() ^ ByteArrayHelper.ComputeHash(keyBytes);
	}
}
