/*
 * Reads and writes arrays of points stored as pairs of Int16, 4 bytes per point. Reads are
 * bounds-checked against the remaining bytes when the stream can seek. Writing truncates
 * coordinates to short. Writing from a non-zero start index is not supported.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal static class PointArraySerializer
{
	public static PointF[] ReadPoints(int length, BinaryReader reader)
	{
		CheckPointCount(length, 0L, reader);
		PointF[] Value = new PointF[length];
		for (int Value2 = 0; Value2 < Value.Length; Value2++)
		{
			Value[Value2] = new PointF(reader.ReadInt16(), reader.ReadInt16());
		}
		return Value;
	}

	public static void WritePoints(PointF[] value, BinaryWriter writer)
	{
		for (int Value = 0; Value < value.Length; Value++)
		{
			writer.Write((short)value[Value].X);
			writer.Write((short)value[Value].Y);
		}
	}

	/// <summary>
	/// Skips `start` points and then reads end − start of them. With start 2 and end 5, it seeks 8
	/// bytes, reads 3 points, and needs 20 bytes left. An end below start gives a negative count
	/// and throws.
	/// </summary>
	public static PointF[] ReadPoints(int start, int end, BinaryReader reader)
	{
		// Skipped points are counted at 4 bytes each in the bounds check, matching the seek below.
		CheckPointCount((long)end - start, start > 0 ? (long)start << 2 : 0L, reader);
		PointF[] points = new PointF[end - start];
		if (start > 0)
		{
			reader.BaseStream.Seek((long)start << 2, SeekOrigin.Current);
		}
		for (int index = 0; index < points.Length; index++)
		{
			points[index] = new PointF(reader.ReadInt16(), reader.ReadInt16());
		}
		return points;
	}

	private static void CheckPointCount(long count, long skip, BinaryReader reader)
	{
		// A negative count always throws. The byte check only runs when the stream can seek.
		if (count < 0 || (reader.BaseStream.CanSeek && count * 4L + skip > reader.BaseStream.Length - reader.BaseStream.Position))
		{
			throw new EmfException("Point count is out of range: " + count);
		}
	}

	public static void WritePoints(PointF[] points, int start, BinaryWriter writer)
	{
		if (start > 0)
		{
			throw new NotSupportedException();
		}
		WritePoints(points, writer);
	}
}
