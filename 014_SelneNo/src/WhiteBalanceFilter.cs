/*
 * Applies automatic white balance to packed ARGB pixels. The red, green and blue bytes are split
 * into arrays, and each channel gets low and high percentiles from HistogramUtil. The gain
 * TargetValue / high percentile, clamped to at least 1, stretches the channel upward around its
 * low percentile. Values below the low percentile plus ProtectedDarkOffset keep their original
 * value, and alpha is copied unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Implements auto white balance filter.
/// </summary>
internal sealed class WhiteBalanceFilter : PixelBufferSource
{
	private readonly int lowPer;
	private readonly int topPer;
	private readonly float scale;
	private readonly int targetValue;
	private readonly int protectedDarkOffset;

	public WhiteBalanceFilter(FilterOptionsBase options)
		: base(options)
	{
		// Options of any other type, or null, raise ArgumentNullException.
		var wbOptions = options as AutoWhiteBalanceFilterOptions ?? throw new ArgumentNullException(nameof(options), StringDecoder.DecodeString(312929746));
		this.lowPer = wbOptions.LowPercentile;
		this.topPer = wbOptions.TargetHighPercentile;
		this.targetValue = wbOptions.TargetValue;
		this.scale = wbOptions.MaxScale;
		this.protectedDarkOffset = wbOptions.ProtectedDarkOffset;
	}

	/// <summary>
	/// Inner filter implementation.
	/// </summary>
	/// <param name="source">
	/// The source.
	/// </param>
	/// <param name="dest">
	/// The destination.
	/// </param>
	/// <exception cref="ArgumentNullException"></exception>
	protected override void MergePixels(IList<int> source, IList<int> dest)
	{
		if (source == null || dest == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312928889));

		// Only the bounds' width and height are used; pixels are read from index 0 of the lists
		// regardless of the rectangle's position.
		ProcessAuto(source, dest,GetBounds());
	}

    private void ProcessAuto(IList<int> source, IList<int> dest, Rectangle rect)
    {
        var width = rect.Width;
        var height = rect.Height;

        var length = width * height;

        if (source.Count < length || dest.Count < length)
        {
            throw new ArgumentException("Source and destination lists are too small.");
        }

        int[] r = new int[length];
        int[] g = new int[length];
        int[] b = new int[length];

        // Each iteration writes only slot i of the three arrays, so no two iterations touch the
        // same element.
        Parallel.For(0, length, i =>
        {
            int pixel = source[i];
            r[i] = (pixel >> 16) & 0xFF;
            g[i] = (pixel >> 8) & 0xFF;
            b[i] = pixel & 0xFF;
        });

        int rHighPercentile = HistogramUtil.FindHistogramPercentile(r, length, this.topPer);
        int gHighPercentile = HistogramUtil.FindHistogramPercentile(g, length, this.topPer);
        int bHighPercentile = HistogramUtil.FindHistogramPercentile(b, length, this.topPer);

        int rLowPercentile = HistogramUtil.FindHistogramPercentile(r, length, this.lowPer);
        int gLowPercentile = HistogramUtil.FindHistogramPercentile(g, length, this.lowPer);
        int bLowPercentile = HistogramUtil.FindHistogramPercentile(b, length, this.lowPer);


        float rRange = rHighPercentile - rLowPercentile;
        float gRange = gHighPercentile - gLowPercentile;
        float bRange = bHighPercentile - bLowPercentile;

        // A channel spread under 50 between its percentiles caps every gain at 1.15 instead of
        // MaxScale. For example, ranges of 40, 120 and 130 give the 1.15 cap for all three
        // channels.
        float maxScale = Math.Min(rRange, Math.Min(gRange, bRange)) < 50 ? 1.15f : this.scale;

        // calculating scales
        var rScale = this.targetValue / (rHighPercentile + 0.000001f);
        // The tiny addend keeps a zero high percentile from dividing by zero. With TargetValue 240
        // and a high percentile of 200 the gain is 1.2, while a high of 250 gives 0.96, which is
        // clamped up to 1, so a channel is never darkened.
        var gScale = this.targetValue / (gHighPercentile + 0.000001f);
        var bScale = this.targetValue / (bHighPercentile + 0.000001f);

        rScale = GeometryHelper3.Clamp(rScale, 1f, maxScale);
        gScale = GeometryHelper3.Clamp(gScale, 1f, maxScale);
        bScale = GeometryHelper3.Clamp(bScale, 1f, maxScale);

        // dark safeguard
        var rLimit = rLowPercentile + this.protectedDarkOffset ;
        var gLimit = gLowPercentile + this.protectedDarkOffset ;
        var bLimit = bLowPercentile + this.protectedDarkOffset ;

        Parallel.For(0, length, i=>
        {
            var a = (source[i] >> 24) & 0xFF;

            int red, green, blue;

            red = r[i];
            green = g[i];
            blue = b[i];

            // The stretch pivots on the low percentile: with low 20 and gain 1.2, a value of 120
            // becomes (120 - 20) * 1.2 + 20 = 140 before it is clamped to 0..255 and truncated.
            int newRed = (int)GeometryHelper3.Clamp((red - rLowPercentile) * rScale + rLowPercentile, 0f, 255f);
            int newGreen = (int)GeometryHelper3.Clamp((green - gLowPercentile) * gScale + gLowPercentile, 0f, 255f);
            int newBlue = (int)GeometryHelper3.Clamp((blue - bLowPercentile) * bScale + bLowPercentile, 0f, 255f);

            // With low 20 and offset 10, any value under 30 is restored to its input.
            if(red < rLimit)
            {
                newRed = red;
            }

            if (green < gLimit) 
            {
                newGreen = green;
            }

            if(blue < bLimit)
            {
                newBlue = blue;
            }
            dest[i] = (a << 24) | (newRed << 16) | (newGreen << 8) | newBlue;
        });
    }
}
