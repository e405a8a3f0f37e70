/*
 * Accumulates colour samples as running channel sums with a sample count, and averages them back
 * into an opaque Color. Quantize packs a colour into a bucket key. Equality, hashing and ordering
 * all go only by the sample count.
 */
using System;
using Aspose.PSD;

internal sealed class ColorAccumulator2 : IEquatable<ColorAccumulator2>, IComparable<ColorAccumulator2>
{
	/// <summary>
	/// Never zero after construction, since both constructors add one sample, so the divisions in
	/// ToColor cannot divide by zero.
	/// </summary>
	int count;
	int transparency;
	int redHybridValue;
	int greenHybridValue;
	int blueHybridValue;
	/// <summary>Constructor of new element</summary>
	public ColorAccumulator2(Color color)
	{
		AddColor(color);
	}
	public ColorAccumulator2(int alpha, int red, int green, int blue)
	{
		AddArgb(alpha, red, green, blue);
	}
	public Color ToColor()
	{
		// Averages each channel sum by the count and clamps it to 0..255; alpha is always 255.
		int redComponent = redHybridValue / count;
		int greenComponent = greenHybridValue / count;
		int blueComponent = blueHybridValue / count;
		if (redComponent < 0)
		{
			redComponent = 0;
		}
		if (redComponent > 255)
		{
			redComponent = 0xFF;
		}
		
		if (greenComponent < 0)
		{
			greenComponent = 0;
		}
		if (greenComponent > 0xFF)
		{
			greenComponent = 0xFF;
		}
		
		if (blueComponent < 0)
		{
			blueComponent = 0;
		}
		if (blueComponent > 0xFF)
		{
			blueComponent = 0xFF;
		}
		
		return Color.FromArgb(0xFF, redComponent, greenComponent, blueComponent);
	}


	/// <summary> Method used to share colors into group</summary>
	public static int Quantize(int r, int g, int b)
	{
		// Drops the two low bits per channel and packs 6 bits each: r=255, g=0, b=4 gives
		// (63<<12)+0+1 = 258049.
		int redShift = r >> 2;
		int greenShift = g >> 2;
		int blueShift = b >> 2;
		return (redShift << 12) + (greenShift << 6) + blueShift;
	}
	public void AddColor(Color color)
	{
		redHybridValue += color.R;
		blueHybridValue += color.B;
		greenHybridValue += color.G;
		count++;
	}
	public void AddArgb(int alpha, int red, int green, int blue)
	{
		this.transparency += alpha;
		redHybridValue += red;
		greenHybridValue += green;
		blueHybridValue += blue;
		count++;
	}
	public override Int32 GetHashCode()
	{
		return -count;
	}
	public override bool Equals(object obj)
	{
		return Equals(obj as ColorAccumulator2);
	}
	public bool Equals(ColorAccumulator2 other)
	{
		if (object.ReferenceEquals(other, null))
		{
			return false;
		}

		if (object.ReferenceEquals(this, other))
		{
			return true;
		}

		if (GetType() != other.GetType())
		{
			return false;
		}

		return GetHashCode() == other.GetHashCode();
	}
	public int CompareTo(ColorAccumulator2 other)
	{
		// Subtracts hash codes, which are negated counts, so an accumulator with count 5 against
		// one with 3 gives -2 and sorts first.
		return GetHashCode() - other.GetHashCode();
	}
}
