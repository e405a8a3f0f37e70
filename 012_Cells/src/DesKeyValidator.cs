/// <summary>
/// Checks key bytes in 8-byte blocks. HasWeakBlock tests each block start from offset while below
/// end with KeyAdjuster.IsWeakKeyAt and stops at the first hit; the other two forms pass key.Length
/// as end. IsWeakBlock compares two blocks for a 16-byte key and three otherwise, returning true
/// only when the compared blocks differ.
/// </summary>
internal sealed class DesKeyValidator : KeyAdjuster
{
	public static bool HasWeakBlock(byte[] key, int offset, int end)
	{
		for (int i = offset; i < end; i += 8)
		{
			if (KeyAdjuster.IsWeakKeyAt(key, i))
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// The end passed is key.Length, so every block from offset to the end of the key is checked.
    /// </summary>
    public static bool HasWeakBlockFrom(byte[] key, int offset)
    {
        return (DesKeyValidator.HasWeakBlock(key, offset, key.Length));
	}

	public static bool IsWeakKey(byte[] key)
	{
		return (DesKeyValidator.HasWeakBlock(key, 0, key.Length));
	}

	public static bool IsWeakBlock(byte[] key, int offset)
	{
		if (key.Length == 16)
		{
			return BlocksDiffer(key, offset);
		}
		return AllPairsDiffer(key, offset);
	}

	public static bool BlocksDiffer(byte[] key, int offset)
	{
		bool flag = false;
		// All eight positions are compared, with no early exit.
		for (int i = offset; i != offset + 8; i++)
		{
			flag |= key[i] != key[i + 8];
		}
		return flag;
	}

	public static bool AllPairsDiffer(byte[] key, int offset)
	{
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		for (int i = offset; i != offset + 8; i++)
		{
			flag |= key[i] != key[i + 8];
			flag2 |= key[i] != key[i + 16];
			flag3 |= key[i + 8] != key[i + 16];
		}
		return flag && flag2 && flag3;
	}
}
