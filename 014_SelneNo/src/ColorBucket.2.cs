/*
 * Accumulates colour samples as running channel sums and a count, and ToArgb returns their average
 * as an opaque ARGB value. ComputeBucketIndex maps a colour to an 18-bit index built from the top
 * six bits of each channel. Equality, hashing and ordering all depend on the sample count alone.
 */
using System;

internal sealed class ColorBucket : IEquatable<ColorBucket>, IComparable<ColorBucket>
{
	private int count;

	private int alphaSum;

	private int redSum;

	private int greenSum;

	private int blueSum;

	public ColorBucket(SelneNo.Color c)
	{
		Add(c);
	}

	public ColorBucket(int alpha, int red, int green, int blue)
	{
		Add(alpha, red, green, blue);
	}

	public int ToArgb()
	{
		// Both constructors add one sample, so the count starts at 1.
		int total = count;
		int red = redSum / total;
		int green = greenSum / total;
		int blue = blueSum / total;
		if (red < 0)
		{
			red = 0;
		}
		else if (red > 255)
		{
			red = 255;
		}
		if (green < 0)
		{
			green = 0;
		}
		else if (green > 255)
		{
			green = 255;
		}
		if (blue < 0)
		{
			blue = 0;
		}
		else if (blue > 255)
		{
			blue = 255;
		}
		// Alpha in the result is always 255, whatever samples were added.
		return -16777216 | (red << 16) | (green << 8) | blue;
	}

	public static int ComputeBucketIndex(int red, int green, int blue)
	{
		// Drops the low 2 bits of each 8-bit channel, e.g. (255, 255, 255) gives 63*4096 + 63*64 +
		// 63 = 262143.
		int num4 = red >> 2;
		int num5 = green >> 2;
		int num6 = blue >> 2;
		return (num4 << 12) + (num5 << 6) + num6;
	}

	public void Add(SelneNo.Color c)
	{
		redSum += c.R;
		blueSum += c.B;
		greenSum += c.G;
		count++;
	}

	public void Add(int alpha, int red, int green, int blue)
	{
		alphaSum += alpha;
		redSum += red;
		greenSum += green;
		blueSum += blue;
		count++;
	}

	public override int GetHashCode()
	{
		return -count;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as ColorBucket);
	}

	public bool Equals(ColorBucket other)
	{
		if (other != null)
		{
			if (this != other)
			{
				return GetHashCode() == other.GetHashCode();
			}
			return true;
		}
		return false;
	}

	public int CompareTo(ColorBucket other)
	{
		// The hash is the negated count, so buckets with more samples sort first.
		return GetHashCode() - other.GetHashCode();
	}
}
