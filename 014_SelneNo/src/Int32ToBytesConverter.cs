/*
 * Unpacks each int into four bytes in the order bits 16-23, 8-15, 0-7, then 24-31. For example,
 * 0x11223344 becomes 22 33 44 11, and the output is count × 4 bytes long.
 */
using System;
using SelneNo;

[Label]
internal class Int32ToBytesConverter : PixelConverter {
	public Int32ToBytesConverter() {
	}

	internal static int[] ChannelShifts = new int[] { 16, 8, 0, 24 };

	public byte[] ConvertToBytes(int[] values, int offset, int count) {
		if (values == null)
			throw new ArgumentNullException(StringTable.GetString(1522715534));

		if (offset + count > values.Length)
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522715251));

		byte[] target = new byte[count * Int32ToBytesConverter.ChannelShifts.Length];
		for (int i = 0; i < count; i++) {
			// The stride comes from Cmyk.ChannelsCount, while the buffer is sized by
			// ChannelShifts.Length (4). The writes fit only while the two agree.
			int index = i * PixelDataFormat.Cmyk.ChannelsCount;

			var kvalue = values[offset + i];
			byte first = (byte)(kvalue >> 16);
			byte second = (byte)(kvalue >> 8);
			byte third = (byte)kvalue;
			byte fourth = (byte)(kvalue >> 24);

			target[index++] = first;
			target[index++] = second;
			target[index++] = third;
			target[index++] = fourth;
		}

		return target;
	}
}
