/// <summary>
/// Converts between 16-bit values in the base array d and a packed byte form that keeps 14 bits of
/// each value. Every four values fill seven bytes (4 × 14 = 56 bits), and a remaining pair of
/// values fills four more bytes.
/// </summary>
internal sealed class Polynomial14BitPacker : LFF

{
	internal Polynomial14BitPacker(FFF parameters)
		: base(parameters)
	{
	}

	private static readonly int BlockSize = 1376;

	private static readonly int QuarterBlockSize = BlockSize / 4;

	private static readonly int SixteenthBlockSize = BlockSize / 16;

	public override byte[] sFFiFe(int length)
	{
		byte[] array = new byte[length];
		short[] array2 = new short[4];
		int num = 0;
		for (; num < efw.T() / 4; num++)
		{
			for (int i = 0; i < 4; i++)
			{
				// Each value is passed through sFF.B with efw.g() before packing, and only its low
				// 14 bits reach the output.
				array2[i] = (short)sFF.B(base.d[4 * num + i] & 0xFFFFu, (uint)efw.g());
			}
			array[7 * num] = (byte)array2[0];
			// Byte 1 joins bits 8–13 of the first value with bits 0–1 of the second, so 0x3FFF and
			// 1 give 0x3F | 0x40 = 0x7F.
			array[7 * num + 1] = (byte)((array2[0] >> 8) | ((array2[1] & 3) << 6));
			array[7 * num + 2] = (byte)(array2[1] >> 2);
			array[7 * num + 3] = (byte)((array2[1] >> 10) | ((array2[2] & 0xF) << 4));
			array[7 * num + 4] = (byte)(array2[2] >> 4);
			array[7 * num + 5] = (byte)((array2[2] >> 12) | ((array2[3] & 0x3F) << 2));
			array[7 * num + 6] = (byte)(array2[3] >> 6);
		}
		if (efw.T() % 4 == 2)
		{
			array2[0] = (short)sFF.B(base.d[efw.T() - 2] & 0xFFFFu, (uint)efw.g());
			array2[1] = (short)sFF.B(base.d[efw.T() - 1] & 0xFFFFu, (uint)efw.g());
			array[7 * num] = (byte)array2[0];
			array[7 * num + 1] = (byte)((array2[0] >> 8) | ((array2[1] & 3) << 6));
			array[7 * num + 2] = (byte)(array2[1] >> 2);
			// The tail pair needs only four bytes, so the top four bits of the second value end
			// the array.
			array[7 * num + 3] = (byte)(array2[1] >> 10);
		}
		return array;
	}

	public override void sFFiFY(byte[] value)
	{
		int num = 0;
		for (; num < efw.T() / 4; num++)
		{
			base.d[4 * num] = (ushort)((value[7 * num] & 0xFF) | (((uint)(value[7 * num + 1] & 0xFF) & 0x3Fu) << 8));
			base.d[4 * num + 1] = (ushort)((((value[7 * num + 1] & 0xFF) >> 6) | ((value[7 * num + 2] & 0xFF) << 2) | ((value[7 * num + 3] & 0xF) << 10)));
			base.d[4 * num + 2] = (ushort)((((value[7 * num + 3] & 0xFF) >> 4) | (((uint)(value[7 * num + 4] & 0xFF) & 0xFFu) << 4) | ((value[7 * num + 5] & 3) << 12)));
			base.d[4 * num + 3] = (ushort)((((value[7 * num + 5] & 0xFF) >> 2) | ((value[7 * num + 6] & 0xFF) << 6)));
		}
		if (efw.T() % 4 == 2)
		{
			base.d[4 * num] = (ushort)(value[7 * num] | ((value[7 * num + 1] & 0x3F) << 8));
			base.d[4 * num + 1] = (ushort)((value[7 * num + 1] >> 6) | (value[7 * num + 2] << 2) | ((value[7 * num + 3] & 0xF) << 10));
		}
		// After unpacking, the last slot of d is set to zero.
		base.d[efw.B() - 1] = 0;
	}
}
