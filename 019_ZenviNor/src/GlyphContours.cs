/*
 * Holds one list of byte-coordinate points per channel, kept sorted by X. It writes them out as
 * two big-endian byte layouts, reads the first layout back, and builds a 256-entry lookup table
 * per channel. A channel counts as active exactly when it has points. The length methods, the
 * writers and the base-class mask all use that test, so each length method must match its writer
 * byte for byte. GetTableSet mirrors each curve through (255,255), then fits a straight line for
 * two points or a cubic spline for more.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class GlyphContours : BitFieldCodec
{
	private List<List<Point>> curves;

	public GlyphContours(int channelCount)
		: base(channelCount)
	{
		curves = new List<List<Point>>();
		for (int i = 0; i < channelCount; i++)
		{
			curves.Add(new List<Point>());
		}
	}

	/// <summary>
	/// Six header bytes, plus a 2-byte count and 4 bytes per point for each active channel; one
	/// channel with 3 points gives 6 + 14 = 20.
	/// </summary>
	internal override int GetPrimaryLength()
	{
		int num = 6;
		for (int i = 0; i < curves.Count; i++)
		{
			if (IsBitSet(i))
			{
				num += curves[i].Count * 4 + 2;
			}
		}
		return num;
	}

	internal override int GetSecondaryLength()
	{
		// The fixed 10 is the 6 header bytes GetSecondaryBytes writes after its leading encoded
		// string, plus 4 for that string. Each active channel adds a 2-byte index and a 2-byte
		// count, and each point adds 4 bytes.
		int num = 10 + CountActiveChannels() * 4;
		for (int i = 0; i < curves.Count; i++)
		{
			if (IsBitSet(i))
			{
				num += curves[i].Count * 4;
			}
		}
		return num;
	}

	/// <summary>
	/// Replaces a point in place without the duplicate check or re-sort that AddPoint does; the
	/// index must already exist.
	/// </summary>
	public void SetPoint(int channel, int index, byte x, byte y)
	{
		curves[channel][index] = new Point(x, y);
	}

	/// <summary>
	/// X values must be unique within a channel. An empty channel first gets the (0,0) and
	/// (255,255) endpoints, except one at the new point's X, and points stay sorted by X.
	/// </summary>
	public void AddPoint(int channel, byte x, byte y)
	{
		List<Point> list = curves[channel];
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].X == x)
			{
				throw new FormatException(ResourceStrings2.GetString(-923666704));
			}
		}
		if (list.Count == 0)
		{
			if (x != 0)
			{
				list.Add(new Point(0, 0));
			}
			if (x != 255)
			{
				list.Add(new Point(255, 255));
			}
		}
		// On an empty channel, adding (128,100) gives (0,0), (255,255), (128,100), which the sort
		// turns into (0,0), (128,100), (255,255).
		list.Add(new Point(x, y));
		SortPoints(channel);
	}

	public Point GetPoint(int channel, int index)
	{
		return curves[channel][index];
	}

	public int GetPointCount(int channel)
	{
		return curves[channel].Count;
	}

	public void RemovePoint(int channel, int index)
	{
		List<Point> list = curves[channel];
		list.RemoveAt(index);
		// A single remaining point is dropped too, so a channel is either empty and inactive or
		// holds at least two points.
		if (list.Count < 2)
		{
			list.Clear();
		}
	}

	internal override byte[] GetPrimaryBytes()
	{
		// Writes the Int16 value 1, then the Int32 from BuildMask at offset 2, then each active
		// channel in order from offset 6 as its point count followed by its points.
		int num = 6;
		int num2 = 0;
		byte[] array = new byte[GetPrimaryLength()];
		byte[] array2 = BigEndianConverter.Int16ToBigEndianBytes((short)1);
		Array.Copy(array2, 0, array, 0, array2.Length);
		byte[] array3 = BigEndianConverter.Int32ToBigEndianBytes(BuildMask());
		Array.Copy(array3, 0, array, 2, array3.Length);
		for (int i = 0; i < curves.Count; i++)
		{
			if (IsBitSet(i))
			{
				List<Point> list = curves[i];
				short num3 = (short)list.Count;
				byte[] array4 = BigEndianConverter.Int16ToBigEndianBytes(num3);
				byte[] array5 = new byte[array4.Length + num3 * 4];
				Array.Copy(array4, 0, array5, 0, array4.Length);
				byte[] array6 = PointsToBytes(list);
				Array.Copy(array6, 0, array5, 2, array6.Length);
				Array.Copy(array5, 0, array, num + num2, array5.Length);
				num2 += array5.Length;
			}
		}
		return array;
	}

	internal override byte[] GetSecondaryBytes()
	{
		// Writes the encoded string, the Int16 value 4 and the active-channel count, then the
		// index, point count and points of each active channel.
		byte[] bytes = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetBytes(ResourceStrings2.GetString(-923666769));
		int num = bytes.Length + 2 + 4;
		int num2 = 0;
		byte[] array = new byte[GetSecondaryLength()];
		Array.Copy(bytes, 0, array, 0, bytes.Length);
		byte[] array2 = BigEndianConverter.Int16ToBigEndianBytes(4);
		Array.Copy(array2, 0, array, bytes.Length, array2.Length);
		byte[] array3 = BigEndianConverter.Int32ToBigEndianBytes(CountActiveChannels());
		Array.Copy(array3, 0, array, bytes.Length + array2.Length, array3.Length);
		for (short num3 = 0; num3 < curves.Count; num3++)
		{
			if (IsBitSet(num3))
			{
				List<Point> list = curves[num3];
				short i = (short)list.Count;
				byte[] array4 = new byte[4 + i * 4];
				byte[] array5 = BigEndianConverter.Int16ToBigEndianBytes(num3);
				Array.Copy(array5, 0, array4, 0, array5.Length);
				byte[] array6 = BigEndianConverter.Int16ToBigEndianBytes(i);
				Array.Copy(array6, 0, array4, 2, array6.Length);
				byte[] array7 = PointsToBytes(list);
				Array.Copy(array7, 0, array4, 4, array7.Length);
				Array.Copy(array4, 0, array, num + num2, array4.Length);
				num2 += array4.Length;
			}
		}
		return array;
	}

	internal override byte[][] GetTableSet()
	{
		// Channels with fewer than two points keep the table from CreateIdentityTables.
		byte[][] array = BitFieldCodec.CreateIdentityTables(GetCount());
		CubicSplineInterpolator spline = new CubicSplineInterpolator();
		for (int i = 0; i < GetCount(); i++)
		{
			int count = curves[i].Count;
			Point[] array2 = curves[i].ToArray();
			Point[] array3 = new Point[array2.Length];
			// Mirrors and reverses so X stays ascending: (0,0), (128,100), (255,255) becomes
			// (0,0), (127,155), (255,255).
			for (int num = array2.Length - 1; num >= 0; num--)
			{
				array3[array2.Length - (1 + num)] = new Point(255 - array2[num].X, 255 - array2[num].Y);
			}
			array2 = array3;
			if (count >= 2)
			{
				byte[] array4 = new byte[256];
				if (count == 2)
				{
					for (int j = 0; j < 256; j++)
					{
						array4[j] = InterpolateLinear(array2[0], array2[1], j);
					}
					array[i] = array4;
					continue;
				}
				spline.ComputeSpline(array2);
				for (int k = 0; k < 256; k++)
				{
					double num2 = spline.Interpolate(k);
					// Spline values are clamped to 0..255 before Convert.ToByte rounds them to a
					// byte.
					num2 = Math.Max(0.0, Math.Min(255.0, num2));
					array4[k] = Convert.ToByte(num2);
				}
				array[i] = array4;
			}
		}
		return array;
	}

	private byte InterpolateLinear(Point start, Point end, int x)
	{
		// Integer division truncates: start (0,0), end (255,128) and x = 100 give 128 * 100 / 255
		// = 50.
		int num = 0;
		int y = Math.Max(start.Y, end.Y);
		int num2 = start.Y;
		int num4 = x;
		// The result is clamped to [0, the higher Y]. Two points with the same X divide by zero.
		return (byte)Math.Max(num, Math.Min(y, num2 + (end.Y - start.Y) * (num4 - start.X) / (end.X - start.X)));
	}

	internal override void SetKeyBytes(byte[] data)
	{
		// The mask follows the 2-byte leading value, and channel data starts at offset 6 in
		// channel order, as GetPrimaryBytes writes it. Points are appended to what the channel
		// already holds, without sorting or the duplicate check.
		int num = BigEndianConverter.ReadInt32BigEndian(data, 2);
		int num2 = 6;
		for (int i = 0; i < GetCount(); i++)
		{
			if (!BitFieldCodec.TestBit(num, i))
			{
				continue;
			}
			short num3 = BigEndianConverter.ReadInt16BigEndian(data, num2);
			for (int j = 0; j < num3; j++)
			{
				// Each point is stored Y first, then X, as PointsToBytes writes it.
				short value = BigEndianConverter.ReadInt16BigEndian(data, num2 + 2 + j * 4);
				short value2 = BigEndianConverter.ReadInt16BigEndian(data, num2 + 2 + j * 4 + 2);
				curves[i].Add(new Point(value2, value));
			}
			num2 += 2 + num3 * 4;
		}
	}

	protected override bool IsBitSet(int channel)
	{
		return curves[channel].Count > 0;
	}

	protected override int GetBitCount()
	{
		return curves.Count;
	}

	private byte[] PointsToBytes(List<Point> points)
	{
		byte[] array = new byte[points.Count * 4];
		for (int i = 0; i < points.Count; i++)
		{
			byte[] src = BigEndianConverter.Int16ToBigEndianBytes((short)points[i].X);
			Array.Copy(BigEndianConverter.Int16ToBigEndianBytes((short)points[i].Y), 0, array, i * 4, 2);
			Array.Copy(src, 0, array, i * 4 + 2, 2);
		}
		return array;
	}

	private int CountActiveChannels()
	{
		int num = 0;
		for (int i = 0; i < GetBitCount(); i++)
		{
			if (IsBitSet(i))
			{
				num++;
			}
		}
		return num;
	}

	private void SortPoints(int channel)
	{
		curves[channel].Sort(ComparePoints);
	}

	private int ComparePoints(Point first, Point second)
	{
		return first.X - second.X;
	}
}
