/*
 * Holds the parts of a pattern whose type is fixed at construction, where IsColorType is true only
 * for type 2. The setters enforce which parts each type may carry: a pattern color only for type
 * 2, and a pix map, color table and pix data only for other types. Any other combination throws
 * ArgumentException. Pattern data has no such rule, the getters return whatever was last set, and
 * patternColor starts as ArgbColor3.Empty.
 */
using System;

internal sealed class QuickDrawPattern
{
	private readonly int patternType;

	private byte[] patternData;

	private LayoutMetrics2 pixMap;

	private ItemTable colorTable;

	private ImageRenderer pixData;

	private ArgbColor3 patternColor = ArgbColor3.Empty;

	internal QuickDrawPattern(int patternType)
	{
		this.patternType = patternType;
	}

	internal bool IsColorType()
	{
		return patternType == 2;
	}

	internal byte[] GetPatternData()
	{
		return patternData;
	}

	internal void SetPatternData(byte[] data)
	{
		patternData = data;
	}

	internal ArgbColor3 GetPatternColor()
	{
		return patternColor;
	}

	internal void SetPatternColor(ArgbColor3 color)
	{
		if (!IsColorType())
		{
			throw new ArgumentException("Non desired pattern cannot have color.");
		}
		patternColor = color;
	}

	internal LayoutMetrics2 GetPixMap()
	{
		return pixMap;
	}

	internal void SetPixMap(LayoutMetrics2 value)
	{
		if (IsColorType())
		{
			throw new ArgumentException("Desired pattern cannot have PixMap.");
		}
		pixMap = value;
	}

	internal ItemTable GetColorTable()
	{
		return colorTable;
	}

	internal void SetColorTable(ItemTable value)
	{
		if (IsColorType())
		{
			throw new ArgumentException("Desired pattern cannot have ColorTable.");
		}
		colorTable = value;
	}

	internal ImageRenderer GetPixData()
	{
		return pixData;
	}

	internal void SetPixData(ImageRenderer value)
	{
		if (IsColorType())
		{
			throw new ArgumentException("Desired pattern cannot have PixData.");
		}
		pixData = value;
	}
}
