/// <summary>
/// Scans a key buffer in 8-byte steps from the given offset and returns true at the first block the
/// inherited weak-key test flags; a zero length yields false.
/// </summary>
internal sealed class DesKeyValidator : DesKeyHelper
{
	public static bool HasWeakKeyBlock(byte[] key, int offset, int length)
	{
		for (int i = offset; i < offset + length; i += 8)
		{
			if (DesKeyHelper.IsWeakKey(key, i))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsWeakKeyAt(byte[] key, int offset)
	{
		return HasWeakKeyBlock(key, offset, key.Length - offset);
	}

	public static bool IsWeakKey(byte[] key)
	{
		return HasWeakKeyBlock(key, 0, key.Length);
	}
}
