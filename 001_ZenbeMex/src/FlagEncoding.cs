/*
 * Pairs pass-through readers with markers that set the sign bit of an int. A flagged value is
 * therefore always negative, and flagging it again leaves it unchanged.
 */
using System.Runtime.CompilerServices;

internal static class FlagEncoding
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int ReadPlainInt(int value)
	{
		// Returns the input untouched, so a flagged value comes back still negative, because no
		// reader clears the bit.
		return value;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int ReadPlainIndex(int value)
	{
		return value;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int ReadPlainCount(int value)
	{
		return value;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int MarkAsFlagged(int value)
	{
		// OR with int.MinValue sets only bit 31. For example, 5 becomes -2147483643, and a
		// negative input already has the bit and is returned as is.
		return value | int.MinValue;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int MarkAsFlaggedIndex(int value)
	{
		return value | int.MinValue;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int ReadPlainOffset(int value)
	{
		return value;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int MarkAsFlaggedCount(int value)
	{
		return value | int.MinValue;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int MarkAsFlaggedOffset(int value)
	{
		return value | int.MinValue;
	}
}
