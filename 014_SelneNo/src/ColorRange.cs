using System;

/// <summary>
/// Represents 8-bit range color object
/// </summary>
internal sealed class ColorRange
{
	private readonly ArgbColor lowColor;
	private readonly ArgbColor highColor;

	/// <summary>
	/// Initializes a new instance of the <see cref="ColorRange"/> class.
	/// </summary>
	/// <param name="color">The container color that range color built from.</param>
	/// <param name="range">The 8-bit color range.</param>
	public ColorRange(ArgbColor color, int range)
	{
		if (color == null || color.IsEmpty())
			throw new ArgumentNullException(StringDecoder.DecodeString(312491414));

		var low = new ArgbColor(Math.Max(color.GetRed() - range, 0), Math.Max(color.GetGreen() - range, 0), Math.Max(color.GetBlue() - range, 0));
		var high = new ArgbColor(Math.Min(color.GetRed() + range, 255), Math.Min(color.GetGreen() + range, 255), Math.Min(color.GetBlue() + range, 255));

		this.lowColor = low;
		this.highColor = high;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ColorRange"/> class.
	/// </summary>
	/// <param name="lowLimit">Low limit of color range.</param>
	/// <param name="highLimit">High limit of color range.</param>
	public ColorRange(ArgbColor lowLimit, ArgbColor highLimit)
	{
		if (lowLimit == null || lowLimit.IsEmpty())
			throw new ArgumentNullException(StringDecoder.DecodeString(312491437));

		if (highLimit == null || highLimit.IsEmpty())
			throw new ArgumentNullException(StringDecoder.DecodeString(312491424));

		this.lowColor = lowLimit;
		this.highColor = highLimit;
	}

	public ArgbColor LowColor => this.lowColor;

	public ArgbColor HighColor => this.highColor;

	/// <summary>
	/// Both limits are inclusive and alpha is ignored.
	/// </summary>
	public bool Contains(ArgbColor color)
	{
		return color.GetRed() >= this.LowColor.GetRed() && color.GetRed() <= this.HighColor.GetRed()
		                                        && color.GetGreen() >= this.LowColor.GetGreen() && color.GetGreen() <= this.HighColor.GetGreen()
		                                        && color.GetBlue() >= this.LowColor.GetBlue() && color.GetBlue() <= this.HighColor.GetBlue();
	}

	/// <summary>
	/// The packed value is split into 8-bit red, green and blue at bits 16, 8 and 0, and the top
	/// byte is ignored. The limits are unpacked the same way from ToArgb.
	/// </summary>
	public bool ContainsArgb(int color)
	{
		var red = (color >> 16) & 0xff;
		var green = (color >> 08) & 0xff;
		var blue = (color >> 00) & 0xff;

		var minSampleColor = this.lowColor.ToArgb();
		var minRed = (minSampleColor >> 16) & 0xff;
		var minGreen = (minSampleColor >> 08) & 0xff;
		var minBlue = (minSampleColor >> 00) & 0xff;

		var maxSampleColor = this.highColor.ToArgb();
		var maxRed = (maxSampleColor >> 16) & 0xff;
		var maxGreen = (maxSampleColor >> 08) & 0xff;
		var maxBlue = (maxSampleColor >> 00) & 0xff;

		return red >= minRed && red <= maxRed
		       && green >= minGreen && green <= maxGreen
		       && blue >= minBlue && blue <= maxBlue;
	}

	public override int GetHashCode()
	{
		// * binds tighter than ^, so only the low hash is scaled; swapping the limits therefore
		// changes the result.
		return this.lowColor.GetHashCode() * 397 ^ this.highColor.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}
}
