/*
 * Decodes count points, with X before Y. A byte with its high bit clear is added to the previous
 * point's coordinate, or used as the value itself for the first point. A set high bit starts a
 * 15-bit absolute value: 0x81 0x02 gives 258.
 */
using ZenviNor;
using System.IO;

internal static class PointCodec
{
	public static PointF[] ReadPoints(int count, BinaryReader reader)
	{
		PointF[] array = new PointF[count];
		for (int i = 0; i < array.Length; i++)
		{
			byte b = reader.ReadByte();
			float x;
			if ((b & 0x80) == 0)
			{
				x = (i > 0) ? (array[i - 1].X + b) : b;
			}
			else
			{
				byte low = reader.ReadByte();
				x = (b & 0x7F) << 8 | low;
			}
			b = reader.ReadByte();
			float y;
			if ((b & 0x80) == 0)
			{
				y = (i > 0) ? (array[i - 1].Y + b) : b;
			}
			else
			{
				byte low = reader.ReadByte();
				y = (b & 0x7F) << 8 | low;
			}
			array[i] = new PointF(x, y);
		}
		return array;
	}
}
