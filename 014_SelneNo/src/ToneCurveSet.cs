using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Represents gamma-curve storage for each channel.
/// </summary>
[Tag]
internal sealed class ToneCurveSet : ChannelCodec
{
	/// <summary>
	/// Represents the curve points of each channel.
	/// </summary>
	private List<List<Point>> payLoad;

	/// <summary>
	/// Initializes a new instance of the <see cref="ToneCurveSet"/> class.
	/// </summary>
	/// <param name="channels">The count of channels.</param>
	public ToneCurveSet(int channels) : base(channels)
	{
		payLoad = new List<List<Point>>();
		for (int i = 0; i < channels; i++)
		{
			payLoad.Add(new List<Point>());
		}
	}

	/// <summary>
	/// Gets the size of the data block.
	/// </summary>
	/// <returns></returns>
	internal override int BlockCount()
	{
		int size = 6;
		for (int i = 0; i < payLoad.Count; i++)
		{
			if (IsChannelSet(i))
			{
				size += payLoad[i].Count * 4 + 2;
			}
		}

		return size;
	}

	/// <summary>
	/// Gets the size of the suffix block.
	/// </summary>
	/// <returns></returns>
	internal override int ChannelCount()
	{
		int size = 10 + ActiveChannels * 4;
		for (int i = 0; i < payLoad.Count; i++)
		{
			if (IsChannelSet(i))
			{
				size += payLoad[i].Count * 4;
			}
		}

		return size;
	}

	/// <summary>
	/// Sets for given channel new point by x and y.
	/// </summary>
	/// <param name="channel">The channel</param>
	/// <param name="index">The index.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void SetPoint(int channel, int index, byte x, byte y)
	{
		payLoad[channel][index] = new Point(x, y);
	}

	/// <summary>
	/// Adds the point on X axis.
	/// </summary>
	/// <param name="channel">The channel.</param>
	/// <param name="value">X axis point.</param>
	/// <param name="point">Point to be assigned.</param>
	public void AddPoint(int channel, byte value, byte point)
	{
		List<Point> list = payLoad[channel];
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].X == value)
			{
				throw new ResourceException2(StringDecoder.DecodeString(312979251));
			}
		}

		// Supports default values
		if (list.Count == 0)
		{
			if (value != 0)
			{
				list.Add(new Point(0, 0));
			}

			if (value != 255)
			{
				list.Add(new Point(255, 255));
			}
		}

		list.Add(new Point(value, point));
		SortChannel(channel);
	}

	/// <summary>
	/// Obtains a point by given index of channel and the given point of i within the channel.
	/// </summary>
	/// <param name="channel">The channel.</param>
	/// <param name="i">Point index.</param>
	/// <returns></returns>
	public Point GetPoint(int channel, int i)
	{
		return payLoad[channel][i];
	}

	/// <summary>
	/// Gets the amount of points by given channel index.
	/// </summary>
	/// <param name="channel">Index of channel.</param>
	/// <returns></returns>
	public int GetPointCount(int channel)
	{
		return payLoad[channel].Count;
	}

	/// <summary>
	/// Remove the specified point from given channel.
	/// </summary>
	/// <param name="channel">Index of channel.</param>
	/// <param name="point">Index of contour point.</param>
	public void RemovePoint(int channel, int point)
	{
		List<Point> points = payLoad[channel];
		points.RemoveAt(point);

		// Fewer than two points leave the channel empty
		if (points.Count < 2)
		{
			points.Clear();
		}
	}

	/// <summary>
	/// Builds the data block of the active channels.
	/// </summary>
	/// <returns>The data block</returns>
	internal override byte[] DataBytes()
	{
		int offset = 6;
		byte[] result = new byte[BlockCount()];
		byte[] version = ByteOrderConverter.Int16ToBigEndianBytes(1);
		Array.Copy(version, 0, result, 0, version.Length);
		byte[] mask = ByteOrderConverter.Int32ToBigEndianBytes(BuildMask());
		Array.Copy(mask, 0, result, 2, mask.Length);
		int written = 0;
		for (int channel = 0; channel < payLoad.Count; channel++)
		{
			if (IsChannelSet(channel))
			{
				List<Point> points = payLoad[channel];
				short count = (short)points.Count;
				byte[] countBytes = ByteOrderConverter.Int16ToBigEndianBytes(count);
				byte[] block = new byte[countBytes.Length + count * 4];
				Array.Copy(countBytes, 0, block, 0, countBytes.Length);
				byte[] pointBytes = GetPayloadFlow(points);
				Array.Copy(pointBytes, 0, block, 2, pointBytes.Length);
				Array.Copy(block, 0, result, offset + written, block.Length);
				written += block.Length;
			}
		}

		return result;
	}

	/// <summary>
	/// Builds the suffix block with indexed channels.
	/// </summary>
	/// <returns>The suffix block</returns>
	internal override byte[] SuffixBytes()
	{
		byte[] signature = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetBytes(StringDecoder.DecodeString(312979168));
		int offset = signature.Length + 2 + 4;
		byte[] result = new byte[ChannelCount()];
		Array.Copy(signature, 0, result, 0, signature.Length);
		byte[] version = ByteOrderConverter.Int16ToBigEndianBytes(4);
		Array.Copy(version, 0, result, signature.Length, version.Length);
		byte[] active = ByteOrderConverter.Int32ToBigEndianBytes(ActiveChannels);
		Array.Copy(active, 0, result, signature.Length + version.Length, active.Length);
		int written = 0;
		for (short channel = 0; channel < payLoad.Count; channel++)
		{
			if (IsChannelSet(channel))
			{
				List<Point> points = payLoad[channel];
				short count = (short)points.Count;
				byte[] block = new byte[4 + count * 4];
				byte[] indexBytes = ByteOrderConverter.Int16ToBigEndianBytes(channel);
				Array.Copy(indexBytes, 0, block, 0, indexBytes.Length);
				byte[] countBytes = ByteOrderConverter.Int16ToBigEndianBytes(count);
				Array.Copy(countBytes, 0, block, 2, countBytes.Length);
				byte[] pointBytes = GetPayloadFlow(points);
				Array.Copy(pointBytes, 0, block, 4, pointBytes.Length);
				Array.Copy(block, 0, result, offset + written, block.Length);
				written += block.Length;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the lookup tables of the channels.
	/// </summary>
	/// <returns>The lookup tables; channels with fewer than two points keep the identity table</returns>
	internal override byte[][] ChannelTables()
	{
		byte[][] res = ChannelCodec.CreateIdentityTables(MaxChannelCount);
		CubicSplineInterpolator beziers = new CubicSplineInterpolator();
		for (int channel = 0; channel < MaxChannelCount; channel++)
		{
			int len = payLoad[channel].Count;
			Point[] points = payLoad[channel].ToArray();
			// Invert vertically and horizontally contour channels during transformation
			Point[] pointsInv = new Point[points.Length];
			for (int m = points.Length - 1; m >= 0; m--)
			{
				pointsInv[points.Length - (1 + m)] = new Point(255 - points[m].X, 255 - points[m].Y);
			}

			points = pointsInv;
			if (len >= 2)
			{
				res[channel] = new byte[256];
				if (len == 2)
				{
					for (int i = 0; i < 256; i++)
					{
						res[channel][i] = CalcCurve(points[0], points[1], i);
					}
				}
				else
				{
					beziers.ComputeSpline(points);
					for (int i = 0; i < 256; i++)
					{
						double f = beziers.Interpolate(i);
						res[channel][i] = System.Convert.ToByte(Math.Max(0d, Math.Min(255d, f)));
					}
				}
			}
		}

		return res;
	}

	/// <summary>
	/// Calculates byte contour value on a straight line between two points.
	/// </summary>
	/// <param name="a">The left point of contour.</param>
	/// <param name="b">The right point of contour.</param>
	/// <param name="i">The point [0..255].</param>
	/// <returns></returns>
	private byte CalcCurve(Point a, Point b, int i)
	{
		const int min = 0x00;
		int ypos = Math.Max(a.Y, b.Y);
		int yneg = a.Y;
		double m = (double)(b.Y - a.Y) / (b.X - a.X);
		return (byte)Math.Max(min, Math.Min(ypos, yneg + m * (i - a.X)));
	}

	/// <summary>
	/// Reads gamma-curve data flow.
	/// </summary>
	/// <param name="data">The data.</param>
	internal override void SetChannelData(byte[] data)
	{
		// Defines which channels are active
		int channelbits = ByteOrderConverter.ReadInt32BigEndian(data, 2);

		// For each channel
		int offset = 6;
		for (int channel = 0; channel < MaxChannelCount; channel++)
		{
			// Checks - is it a "active" channel.
			if (ChannelCodec.TestBit(channelbits, channel))
			{
				short countPoints = ByteOrderConverter.ReadInt16BigEndian(data, offset);
				for (int c = 0; c < countPoints; c++)
				{
					short x = ByteOrderConverter.ReadInt16BigEndian(data, offset + 2 + c * 4);
					short y = ByteOrderConverter.ReadInt16BigEndian(data, offset + 2 + c * 4 + 2);
					payLoad[channel].Add(new Point(y, x));
				}

				offset += 2 + countPoints * 4;
			}
		}
	}

	/// <summary>
	/// Returns whether channel has entries.
	/// </summary>
	/// <param name="channel">The channel.</param>
	/// <returns></returns>
	protected override bool IsChannelSet(int channel)
	{
		return payLoad[channel].Count > 0;
	}

	/// <summary>
	/// Gets the count of channels.
	/// </summary>
	/// <returns></returns>
	protected override int GetChannelLimit()
	{
		return payLoad.Count;
	}
	
	/// <summary>
	/// Obtains byte form of current LIST payload.
	/// </summary>
	/// <param name="points">The points.</param>
	/// <returns></returns>
	private byte[] GetPayloadFlow(List<Point> points)
	{
		byte[] data = new byte[points.Count * 4];
		for (int index = 0; index < points.Count; index++)
		{
			byte[] x = ByteOrderConverter.Int16ToBigEndianBytes((short)points[index].X);
			Buffer.BlockCopy(ByteOrderConverter.Int16ToBigEndianBytes((short)points[index].Y), 0, data, index * 4, 2);
			Buffer.BlockCopy(x, 0, data, index * 4 + 2, 2);
		}

		return data;
	}

	/// <summary>
	/// Gets the count of active channels.
	/// </summary>
	/// <returns></returns>
	private int ActiveChannels
	{
		get
		{
		    int activecount = 0;
		    for (int i = 0; i < GetChannelLimit(); i++)
		    {
		        if (IsChannelSet(i))
		        {
		            activecount++;
		        }
		    }
		
		    return activecount;
		}
	}

	/// <summary>
	/// Sorts the specified channel.
	/// </summary>
	/// <param name="channel">The channel.</param>
	private void SortChannel(int channel)
	{
		payLoad[channel].Sort(CompareDistance);
	}

	/// <summary>
	/// Compares two given points by their X coordinate.
	/// </summary>
	/// <param name="a">Stared point.</param>
	/// <param name="b">Finished point.</param>
	/// <returns></returns>
	private int CompareDistance(Point a, Point b)
	{
		return a.X - b.X;
	}
}
