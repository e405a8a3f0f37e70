/*
 * Immutable RGB triple that checks each component and caches the matching System.Drawing.Color.
 * Equality needs the same runtime type and equal components. The hash mixes the type's hash with
 * the components, so equal colors hash alike.
 */
using System.Drawing;
internal sealed class RgbColor
{
	private readonly int red;

	private readonly int green;

	private readonly int blue;

	private readonly Color color;

	/// <summary>
	/// Each component must lie between 0 and 255. The first one outside that range throws
	/// ArgumentRangeException before any field is set.
	/// </summary>
	internal RgbColor(int red, int green, int blue)
	{
		if (red < 0 || red > 255)
		{
			throw new ArgumentRangeException(StringFormatter.FormatIntSecondary(red));
		}
		if (green < 0 || green > 255)
		{
			throw new ArgumentRangeException(StringFormatter.FormatIntSecondary(green));
		}
		if (blue < 0 || blue > 255)
		{
			throw new ArgumentRangeException(StringFormatter.FormatIntSecondary(blue));
		}
		this.red = red;
		this.green = green;
		this.blue = blue;
		color = Color.FromArgb(red, green, blue);
	}

	internal static readonly RgbColor Black = new RgbColor(0, 0, 0);

	internal static readonly RgbColor None2 = new RgbColor(255, 255, 255);

	internal int GetRed()
	{
		return red;
	}

	internal int GetGreen()
	{
		return green;
	}

	internal int GetBlue()
	{
		return blue;
	}

	internal Color ToColor()
	{
		return color;
	}

	public override bool Equals(object other)
	{
		if (other == this)
		{
			return true;
		}
		if (other == null || GetType() != other.GetType())
		{
			return false;
		}
		return EqualsCore(other);
	}

	public override int GetHashCode()
	{
		return HashCombiner.Combine2(GetType().GetHashCode(), ComputeHash());
	}

	public override string ToString()
	{
		return StringPool.Lookup(-187774647) + red.ToString() + StringPool.Lookup(-187725979) + green.ToString() + StringPool.Lookup(-187725979) + blue.ToString() + StringPool.Lookup(-187720493);
	}

	private bool EqualsCore(object other)
	{
		if (other is RgbColor otherColor && red == otherColor.red && green == otherColor.green)
		{
			return blue == otherColor.blue;
		}
		return false;
	}

	/// <summary>
	/// Combines red with green, then combines that result with blue.
	/// </summary>
	private int ComputeHash()
	{
		return HashCombiner.Combine2(HashCombiner.Combine2(red, green), blue);
	}
}
