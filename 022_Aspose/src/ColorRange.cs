/*
 * Holds an inclusive per-channel range between two colors, built either from a centre color plus a
 * tolerance or from explicit bounds, and tests colors against it.
 */
using System;

internal sealed class ColorRange
{
	private readonly RgbColor lower;

	private readonly RgbColor upper;

	public ColorRange(RgbColor color, int tolerance)
	{
		// Null, or a color whose aufh() reports true, is rejected.
		if (color == null || color.aufh())
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109573207));
		}
		// Each of the three channels is clamped to 0..255; e.g. (250, 10, 100) with tolerance 20
		// gives lower (230, 0, 80) and upper (255, 30, 120).
		lower = new RgbColor(Math.Max(color.ahfw() - tolerance, 0), Math.Max(color.ahfx() - tolerance, 0), Math.Max(color.ahfy() - tolerance, 0));
		upper = new RgbColor(Math.Min(color.ahfw() + tolerance, 255), Math.Min(color.ahfx() + tolerance, 255), Math.Min(color.ahfy() + tolerance, 255));
	}

	public ColorRange(RgbColor lower, RgbColor upper)
	{
		if (lower == null || lower.aufh())
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109573186));
		}
		if (upper == null || upper.aufh())
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109573193));
		}
		this.lower = lower;
		this.upper = upper;
	}

	public RgbColor GetLower()
	{
		return lower;
	}

	public RgbColor GetUpper()
	{
		return upper;
	}

	/// <summary>
	/// Both bounds are inclusive on every channel; a null color throws NullReferenceException.
	/// </summary>
	public bool Contains(RgbColor color)
	{
		return color.ahfw() >= GetLower().ahfw() && color.ahfw() <= GetUpper().ahfw()
			&& color.ahfx() >= GetLower().ahfx() && color.ahfx() <= GetUpper().ahfx()
			&& color.ahfy() >= GetLower().ahfy() && color.ahfy() <= GetUpper().ahfy();
	}

	public override int GetHashCode()
	{
		return lower.GetHashCode() * 397 ^ upper.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}
}
