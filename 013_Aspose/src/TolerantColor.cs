/*
 * Matches colors against a target RGB color with a per-channel tolerance, while returning the
 * pixel's alpha without testing it. The constructor splits the target into channels and works out
 * the clamped bounds once, so TryMatch only compares bytes. Each channel must lie within target
 * plus or minus tolerance.
 */
using System;

internal sealed class TolerantColor : ColorMatcherBase
{
	private readonly byte targetRed;

	private readonly byte minRed;

	private readonly byte maxRed;

	private readonly byte targetGreen;

	private readonly byte minGreen;

	private readonly byte maxGreen;

	private readonly byte targetBlue;

	private readonly byte minBlue;

	private readonly byte maxBlue;

	private readonly byte tolerance;

	internal TolerantColor(int color, byte tolerance, int mode, RasterImageBase image, bool flag) : base(mode, image, flag)
	{
		this.tolerance = tolerance;
		this.targetRed = (byte)(color >> 16);
		this.targetGreen = (byte)(color >> 8);
		this.targetBlue = (byte)color;
		// The bounds are clamped to 0..255 before narrowing to byte. For example, red 250 with
		// tolerance 10 gives a range of 240 to 255, and red 5 gives 0 to 15. With zero tolerance
		// each range collapses to the target value.
		if (tolerance != 0)
		{
			this.minRed = (byte)System.Math.Max(0, this.targetRed - this.tolerance);
			this.maxRed = (byte)System.Math.Min(255, this.targetRed + this.tolerance);
			this.minGreen = (byte)System.Math.Max(0, this.targetGreen - this.tolerance);
			this.maxGreen = (byte)System.Math.Min(255, this.targetGreen + this.tolerance);
			this.minBlue = (byte)System.Math.Max(0, this.targetBlue - this.tolerance);
			this.maxBlue = (byte)System.Math.Min(255, this.targetBlue + this.tolerance);
		}
		else
		{
			this.minRed = this.targetRed;
			this.maxRed = this.targetRed;
			this.minGreen = this.targetGreen;
			this.maxGreen = this.targetGreen;
			this.minBlue = this.targetBlue;
			this.maxBlue = this.targetBlue;
		}
	}

	protected override bool IsStrict
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Each channel that equals its target passes without a range check. With zero tolerance any
	/// difference fails at once, which gives the same result as the collapsed range. Alpha is
	/// always taken from the top byte, even when the match fails.
	/// </summary>
	protected sealed override bool TryMatch(int color, out byte alpha)
	{
		alpha = (byte)(color >> 24);
		byte red = (byte)(color >> 16);
		if (red != this.targetRed)
		{
			if (this.tolerance == 0)
			{
				return false;
			}
			if (red < this.minRed || red > this.maxRed)
			{
				return false;
			}
		}
		byte green = (byte)(color >> 8);
		if (green != this.targetGreen)
		{
			if (this.tolerance == 0)
			{
				return false;
			}
			if (green < this.minGreen || green > this.maxGreen)
			{
				return false;
			}
		}
		byte blue = (byte)color;
		if (blue != this.targetBlue)
		{
			if (this.tolerance == 0)
			{
				return false;
			}
			if (blue < this.minBlue || blue > this.maxBlue)
			{
				return false;
			}
		}
		return true;
	}
}
