/*
 * Mixes value into a hash: rotate left 5 bits, add the original hash, then XOR value.
 */
using System;

internal static class HashMixer
{
	public static readonly int Seed = Guid.NewGuid().GetHashCode();

	public static int MixHash(int hash, int value)
	{
		uint rotated = (uint)((hash << 5) | (int)((uint)hash >> 27));
		return (int)rotated + hash ^ value;
	}
}
