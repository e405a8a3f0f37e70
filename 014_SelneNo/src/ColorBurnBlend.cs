internal sealed class ColorBurnBlend : PixelBlender3
{
	#region Methods

	/// <summary>
	/// Blends the specified alpha.
	/// </summary>
	/// <param name="alpha">The alpha.</param>
	/// <param name="src">The SRC.</param>
	/// <param name="dest">The dest.</param>
	/// <returns>
	/// Blended color
	/// </returns>
	public override byte BlendChannel(byte alpha, byte src, byte dest, byte sourceAlpha, byte destAlpha)
	{
		if (src == 0)
		{
			src = 1;
		}

		src = (byte)(System.Math.Max(1d - ((double)byte.MaxValue - alpha) / src, 0d) * byte.MaxValue);

		return this.MixChannels(alpha, src, sourceAlpha, destAlpha, dest);
	}

	#endregion
}
