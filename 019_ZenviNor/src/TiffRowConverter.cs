/*
 * Turns palette-indexed TIFF rows into pixels. Each pixel is a 16-bit index read in the file's
 * byte order and looked up in colorMap. The first value of that palette row goes to the canvas,
 * either as an int or widened to a 64-bit value with 16 bits per channel.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class TiffRowConverter : RasterBitWriter
{
	private readonly int[][] colorMap;

	private readonly bool isLittleEndian;

	private readonly bool isLong;

	public TiffRowConverter(int tileWidth, int tileHeight, int bytesPerSample, int[][] colorMap, Rectangle imageRectangle, TiffByteOrder byteOrder, bool isLong)
		: base(tileWidth, tileHeight, bytesPerSample, imageRectangle)
	{
		this.colorMap = colorMap;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
		this.isLong = isLong;
	}

	protected override void WritePixels(object canvas, ref int canvasPosition, IList<byte> readBuffer, int position, int posStep, int width)
	{
		int[][] array = colorMap;
		bool littleEndian = isLittleEndian;
		if (isLong)
		{
			long[] array2 = (long[])canvas;
			for (int i = 0; i < width; i++)
			{
				// Two bytes per index: little-endian 0x34,0x12 and big-endian 0x12,0x34 both give
				// 0x1234, which is palette row 4660. An index at or past the palette length throws
				// IndexOutOfRangeException.
				ushort num2 = ((!littleEndian) ? ((ushort)((readBuffer[position] << 8) | readBuffer[position + 1])) : ((ushort)(readBuffer[position] | (readBuffer[position + 1] << 8))));
				int[] array3 = array[num2];
				int num3 = (array3[0] >> 24) & 0xFF;
				int num4 = (array3[0] >> 16) & 0xFF;
				int num5 = (array3[0] >> 8) & 0xFF;
				int num6 = array3[0] & 0xFF;
				// Each 8-bit channel is repeated into 16 bits, so 0xAB becomes 0xABAB. The
				// channels are then packed highest byte first: 0xFF102030 gives
				// 0xFFFF101020203030.
				long num7 = (num3 << 8) | num3;
				long num8 = (num4 << 8) | num4;
				long num9 = (num5 << 8) | num5;
				long num10 = (num6 << 8) | num6;
				array2[canvasPosition++] = (num7 << 48) | (num8 << 32) | (num9 << 16) | num10;
				position += 2;
			}
			return;
		}
		int[] array4 = (int[])canvas;
		for (int j = 0; j < width; j++)
		{
			ushort num11 = ((!littleEndian) ? ((ushort)((readBuffer[position] << 8) | readBuffer[position + 1])) : ((ushort)(readBuffer[position] | (readBuffer[position + 1] << 8))));
			int[] array5 = array[num11];
			array4[canvasPosition++] = array5[0];
			position += 2;
		}
	}
}
