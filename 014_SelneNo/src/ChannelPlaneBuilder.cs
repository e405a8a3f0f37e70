/*
 * Splits an array of packed 64-bit pixels into four 16-bit planes indexed [x, y]. The constructor
 * requires the array to be non-empty and a whole number of rows of the given width, and derives
 * the height from that. It then allocates the planes, sets width, height and a channel count of
 * four, and passes the filler's Fill method to NativeMemory.ExecutePinned together with the array.
 * Each plane can afterwards be read or replaced on its own.
 */
using System;

internal sealed class ChannelPlaneBuilder
{
	private int width;

	private int height;

	private int channelCount;

	private readonly ushort[][,] channels = new ushort[4][,];

	public unsafe ChannelPlaneBuilder(long[] array, int i)
	{
		ChannelPlaneBuilder.PlaneFiller filler = new ChannelPlaneBuilder.PlaneFiller();
		filler.width = i;
		if (array == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522771186));
		}
		// Testing width for zero first also keeps the modulo from dividing by zero.
		if (filler.width == 0 || array.Length == 0 || array.Length % filler.width != 0)
		{
			throw new SelneNo.CoreExceptions.ImageException(string.Format(StringTable.GetString(1522770981)));
		}
		// e.g. 12 values with width 4 give height 3.
		filler.height = array.Length / filler.width;
		SetWidth(filler.width);
		SetHeight(filler.height);
		SetChannelCount(4);
		for (int j = 0; j < 4; j++)
		{
			channels[j] = new ushort[filler.width, filler.height];
		}
		filler.index = 0;
		filler.channels = channels;
		NativeMemory.ExecutePinned(array, null, filler.Fill);
	}

	public ushort[,] Channel0()
	{
		return channels[0];
	}

	public void SetChannel0(ushort[,] arcs)
	{
		channels[0] = arcs;
	}

	public ushort[,] Channel1()
	{
		return channels[1];
	}

	public void SetChannel1(ushort[,] argb)
	{
		channels[1] = argb;
	}

	public ushort[,] Channel2()
	{
		return channels[2];
	}

	public void SetChannel2(ushort[,] arcs2)
	{
		channels[2] = arcs2;
	}

	public ushort[,] Channel3()
	{
		return channels[3];
	}

	public void SetChannel3(ushort[,] arcs3)
	{
		channels[3] = arcs3;
	}

	public int Width()
	{
		return width;
	}

	protected void SetWidth(int i)
	{
		width = i;
	}

	public int Height()
	{
		return height;
	}

	protected void SetHeight(int i)
	{
		height = i;
	}

	public int ChannelCount()
	{
		return channelCount;
	}

	protected void SetChannelCount(int i)
	{
		channelCount = i;
	}

	private sealed class PlaneFiller
	{
		public int width;

		public int index;

		public ushort[][,] channels;

		public int height;

		/// <summary>
		/// Reads the values in order, row by row, so element y*width+x lands at [x, y]. The highest
		/// 16 bits go to plane 0 and the lowest to plane 3, e.g. 0x0001000200030004 gives 1, 2, 3,
		/// 4.
		/// </summary>
		internal unsafe void Fill(long* ps, long* secondary)
		{
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					long num2 = ps[index++];
					channels[0][j, i] = (ushort)((ulong)num2 >> 48);
					channels[1][j, i] = (ushort)((ulong)num2 >> 32);
					channels[2][j, i] = (ushort)((ulong)num2 >> 16);
					channels[3][j, i] = (ushort)num2;
				}
			}
		}
	}
}
