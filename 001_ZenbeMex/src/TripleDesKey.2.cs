/*
 * Normalizes a 16- or 24-byte triple-DES key into a 24-byte array and rejects it when any 8-byte
 * block is a weak DES key; the static helpers also compare the 8-byte sub-keys with each other.
 */
using System;

internal sealed class TripleDesKey : DesKeyBase
{
	public TripleDesKey(byte[] key)
		: base(NormalizeKey(key, 0, key.Length))
	{
	}

	public TripleDesKey(byte[] key, int offset, int length)
		: base(NormalizeKey(key, offset, length))
	{
	}

	private static byte[] NormalizeKey(byte[] key, int offset, int length)
	{
		byte[] array = new byte[24];
		switch (length)
		{
		case 16:
			Array.Copy(key, offset, array, 0, 16);
			// Example: a 16-byte key K1K2 becomes K1K2K1, with the first 8 bytes repeated as the
			// third sub-key.
			Array.Copy(key, offset, array, 16, 8);
			break;
		case 24:
			Array.Copy(key, offset, array, 0, 24);
			break;
		default:
			throw new ArgumentException(StringTable2.Lookup(-2077761191) + length.ToString(), StringTable2.Lookup(-2077761153));
		}
		if (HasWeakKey(array))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077761164));
		}
		return array;
	}

	public static bool HasWeakKeyRange(byte[] key, int offset, int length)
	{
		// Checks each 8-byte DES block starting at offset and stops at the first weak one.
		for (int i = offset; i < offset + length; i += 8)
		{
			if (DesKeyBase.IsWeakKey(key, i))
			{
				return true;
			}
		}
		return false;
	}

	public static bool HasWeakKeyFrom(byte[] key, int offset)
	{
		return HasWeakKeyRange(key, offset, key.Length - offset);
	}

	public static bool HasWeakKey(byte[] key)
	{
		return HasWeakKeyRange(key, 0, key.Length);
	}

	public static bool IsWeakKeyAt(byte[] key, int offset)
	{
		if (key.Length != 16)
		{
			return IsWeakKey24(key, offset);
		}
		return IsWeakKey16(key, offset);
	}

	public static bool IsWeakKey16(byte[] key, int offset)
	{
		bool flag = false;
		for (int i = offset; i != offset + 8; i++)
		{
			// Becomes true as soon as any byte of the first sub-key differs from the second.
			flag |= key[i] != key[i + 8];
		}
		return flag;
	}

	public static bool IsWeakKey24(byte[] key, int offset)
	{
		bool num = false;
		bool flag = false;
		bool flag2 = false;
		for (int i = offset; i != offset + 8; i++)
		{
			num |= key[i] != key[i + 8];
			flag |= key[i] != key[i + 16];
			flag2 |= key[i + 8] != key[i + 16];
		}
		// True only when all three sub-keys differ from each other pairwise.
		return num & flag & flag2;
	}
}
