using System;

internal sealed class ScalarClamp : BlockStreamBase2
{
	protected override void Initialize(BitLayout a)
	{
		base.bgge = a.ajgq();
		// The scalar is always 32 bytes.
		base.ByteCount = 32;
	}

	protected override byte[] BuildBytes()
	{
		byte[] array = base.BuildBytes();
		ScalarClamp.ClampScalar(array);
		return array;
	}

	/// <summary>
	/// Clears the top four bits of bytes 3, 7, 11 and 15 and the low two bits of bytes 4, 8 and 12,
	/// in place.
	/// </summary>
	public static void ClampScalar(byte[] A_0)
	{
		if (A_0.Length != 32)
		{
			throw new ArgumentException(StringPool.Lookup(-188395405));
		}
		A_0[3] &= 15;
		A_0[4] &= 252;
		A_0[7] &= 15;
		A_0[8] &= 252;
		A_0[11] &= 15;
		A_0[12] &= 252;
		A_0[15] &= 15;
	}

	/// <summary>
	/// Checks without modifying: throws on any bit that ClampScalar would have cleared, so a
	/// clamped array always passes.
	/// </summary>
	public static void ValidateScalar(byte[] byte_0)
	{
		if (byte_0.Length != 32)
		{
			throw new ArgumentException(StringPool.Lookup(-188395405));
		}
		ScalarClamp.CheckMask(byte_0[3], 15);
		ScalarClamp.CheckMask(byte_0[7], 15);
		ScalarClamp.CheckMask(byte_0[11], 15);
		ScalarClamp.CheckMask(byte_0[15], 15);
		ScalarClamp.CheckMask(byte_0[4], 252);
		ScalarClamp.CheckMask(byte_0[8], 252);
		ScalarClamp.CheckMask(byte_0[12], 252);
	}

	private static void CheckMask(byte byte_0, byte byte_1)
	{
		// Any bit outside the mask fails; 0x1F against 15 throws.
		if ((byte_0 & ~byte_1) != 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188395426));
		}
	}
}
