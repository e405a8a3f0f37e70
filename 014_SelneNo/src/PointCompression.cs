/*
 * Decodes count points from a byte stream, reading X before Y for each point. A coordinate whose
 * first byte has the high bit clear is that byte added to the previous point's coordinate, or the
 * byte itself for the first point. A set high bit starts a two-byte absolute value of 15 bits.
 */
using System.IO;
using SelneNo;

internal static class PointCompression
{
	public static PointF[] ReadPoints(int count, BinaryReader reader)
	{
		PointF[] points = new PointF[count];
		for (int i = 0; i < points.Length; i++)
		{
			byte value = reader.ReadByte();
			float x;
			// For example, byte 5 after a previous x of 100 gives 105. Bytes 129 then 2 give (1 <<
			// 8) | 2 = 258.
			if ((value & 128) == 0)
			{
				if (i > 0)
				{
					x = points[i - 1].X + value;
				}
				else
				{
					x = (float)value;
				}
			}
			else
			{
				byte lowX = reader.ReadByte();
				x = (float)((int)(value & 127) << 8 | (int)lowX);
			}
			value = reader.ReadByte();
			float y;
			if ((value & 128) == 0)
			{
				if (i > 0)
				{
					y = points[i - 1].Y + value;
				}
				else
				{
					y = (float)value;
				}
			}
			else
			{
				byte lowY = reader.ReadByte();
				y = (float)((int)(value & 127) << 8 | (int)lowY);
			}
			points[i] = new PointF(x, y);
		}
		return points;
	}
}
