/*
 * Holds one region and a list of rectangles read from either of two binary layouts, plus a
 * settable level. Both readers overwrite region and clear the list before filling it, so each read
 * replaces the last. GetRegions hands out that same list.
 */
using System.Collections.Generic;

internal sealed class ReaderState2 : IConfigurable
{
	private int level;

	private FloatRect region = FloatRect.Empty;

	private readonly List<FloatRect> regions = new List<FloatRect>();

	internal void ReadCompactRegions(ImageDataReader dataBlock)
	{
		dataBlock.ReadInt16();
		dataBlock.ReadInt16();
		dataBlock.ReadInt32();
		dataBlock.ReadInt16();
		// This count drives the outer loop; the other header values are read only to advance the
		// stream.
		int num = dataBlock.ReadInt16();
		dataBlock.ReadInt16();
		region = dataBlock.ReadColorBgra();
		regions.Clear();
		for (int i = 0; i < num; i++)
		{
			int num2 = dataBlock.ReadUInt16();
			int num3 = dataBlock.ReadUInt16();
			int num4 = dataBlock.ReadUInt16();
			for (int j = 0; j < num2; j++)
			{
				int num5 = dataBlock.ReadUInt16();
				int num6 = dataBlock.ReadUInt16();
				// The span's start and end give x and width, and the group's two bounds give y and
				// height. For example, span 10..30 with bounds 5..8 gives x 10, y 5, width 20,
				// height 3.
				regions.Add(new FloatRect(num5, num3, num6 - num5, num4 - num3));
			}
			dataBlock.ReadUInt16();
		}
	}

	internal void ReadRegions(ExtendedBinaryReader dataBlock)
	{
		dataBlock.ReadInt32();
		dataBlock.ReadInt32();
		int num = dataBlock.ReadInt32();
		dataBlock.ReadInt32();
		region = dataBlock.ReadMatrix4();
		regions.Clear();
		for (int i = 0; i < num; i++)
		{
			regions.Add(dataBlock.ReadMatrix4());
		}
	}

	public FontFamily GetConfig()
	{
		return FontFamily.Region;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	internal FloatRect GetRegion()
	{
		return region;
	}

	internal void SetRegion(FloatRect value)
	{
		region = value;
	}

	internal List<FloatRect> GetRegions()
	{
		return regions;
	}
}
