/*
 * Stores rectangles as four signed 16-bit values, X, Y, Width and Height, 8 bytes each, converting
 * to and from the float RectangleF.
 */
using System;
using System.IO;

sealed class RectangleIO2
{
	public static ZenviNor.RectangleF ReadRectangle(BinaryReader reader)
	{
		return new ZenviNor.RectangleF(
			(float)reader.ReadInt16(),
			(float)reader.ReadInt16(),
			(float)reader.ReadInt16(),
			(float)reader.ReadInt16()
		);
	}

	public static void WriteRectangle(ZenviNor.RectangleF rectangle, BinaryWriter writer)
	{
		// The casts drop any fraction toward zero, so 3.7 is written as 3 and -3.7 as -3.
		writer.Write((Int16)rectangle.X);
		writer.Write((Int16)rectangle.Y);
		writer.Write((Int16)rectangle.Width);
		writer.Write((Int16)rectangle.Height);
	}

	public static ZenviNor.RectangleF[] ReadRectangles(int count, BinaryReader reader)
	{
		var stream = reader.BaseStream;
		// On a seekable stream a count that cannot fit is rejected before allocating: 100 bytes
		// left allow 12 rectangles, so a count of 13 throws.
		if (count > 0 && stream.CanSeek && count > (stream.Length - stream.Position) / 8)
			throw new EndOfStreamException();
		ZenviNor.RectangleF[] arr = new ZenviNor.RectangleF[count];
		for (var i = 0; i < arr.Length; i++)
		{
			arr[i] = new ZenviNor.RectangleF(
				(float)reader.ReadInt16(),
				(float)reader.ReadInt16(),
				(float)reader.ReadInt16(),
				(float)reader.ReadInt16()
			);
		}
		return arr;
	}

	public static void WriteRectangles(ZenviNor.RectangleF[] rectangles, BinaryWriter writer)
	{
		for (var i = 0; i < rectangles.Length; i++)
		{
			writer.Write((Int16)rectangles[i].X);
			writer.Write((Int16)rectangles[i].Y);
			writer.Write((Int16)rectangles[i].Width);
			writer.Write((Int16)rectangles[i].Height);
		}
	}
}
