/*
 * Unpacks packed int pixels into bytes, taking the bytes at shifts 16, 8 and 0 in that order and
 * dropping the top byte.
 */
using System;
using SelneNo;

[LabelAttribute]
internal class Rgb24Converter : PixelConverter
    {
		public Rgb24Converter()
		{
		}

		internal static int[] ChannelShifts = new int[4] { 16, 8, 0, 24 };

        public byte[] ToRgb24Bytes(int[] decodedInts, int atOffset, int count)
		{
			if (decodedInts == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522715241));
			}
			if (atOffset + count > decodedInts.Length)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522715218));
			}
			// The output holds ChannelsCount bytes per pixel. For example, with three channels,
			// count 2 gives 6 bytes, and pixel 0x11223344 becomes 0x22, 0x33, 0x44.
			byte[] array = new byte[count * PixelDataFormat.Rgb24Bpp.ChannelsCount];
			for (int i = 0; i < count; i++)
			{
				int num = i * PixelDataFormat.Rgb24Bpp.ChannelsCount;
				int num2 = decodedInts[atOffset + i];
				byte b = (byte) (num2 >> 16);
				byte b2 = (byte) (num2 >> 8);
				byte b3 = (byte) num2;
				array[num++] = b;
				array[num++] = b2;
				array[num++] = b3;
			}
			return array;
		}
	}
