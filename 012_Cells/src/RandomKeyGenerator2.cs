/*
 * Generates eight-byte keys. Initialize accepts a byte count of 0, 7 or 8 and turns it into 8.
 * BuildBytes fills the key with random bytes, sets odd parity, and starts again while the key is
 * judged weak.
 */
using System;

internal class RandomKeyGenerator2 : BlockStreamBase2
{
	protected override void Initialize(BitLayout layout)
	{
		base.Initialize(layout);

		if (ByteCount == 0 || ByteCount == 7)
		{
			ByteCount = 8;
		}
		else if (this.ByteCount != 8)
		{
			throw new ArgumentException("iterationCount " + 64 + " is not supported");
		}
	}

	protected override byte[] BuildBytes()
	{
		byte[] key = new byte[8];

		do
		{
			RandomSource.NextBytes(key);
			KeyAdjuster.SetOddParity(key);
		} while (KeyAdjuster.IsWeakKey(key, 0));

		return key;
	}
}
