/*
 * Abstract base for resamplers that map a sourceWidth×sourceHeight image onto a maxX×maxY target,
 * holding the forward and inverse scale factors that subclasses read through the getters. Two
 * Create overloads pick a concrete subclass from the interpolation mode, one for an IIndexWriter
 * sink and one for an IRowWriter sink, with matching mode groupings. ScaleRectangle converts a
 * source region into destination coordinates using those factors. All state is set once in the
 * constructor and never changes afterwards.
 */
using System;

internal abstract class ScaledResampler : DisposableBase, IIndexWriter
{
	private readonly double inverseHorizontalScale;

	private readonly double inverseVerticalScale;

	private readonly double horizontalScale;

	private readonly double verticalScale;

	private readonly int maxX;

	private readonly int maxY;

	private readonly int sourceWidth;

	private readonly int sourceHeight;

	private readonly IIndexWriter innerWriter;

	private readonly CachedObject options;

	public abstract void WriteIndices(BlockRegion region, int[] values, ColorBuffer source, ColorBuffer destination);

	protected ScaledResampler(int sourceWidth, int sourceHeight, int maxX, int maxY, IIndexWriter writer, CachedObject options)
	{
		innerWriter = writer;
		this.options = options;
		this.sourceWidth = sourceWidth;
		this.sourceHeight = sourceHeight;
		this.maxX = maxX;
		this.maxY = maxY;
		// Forward scales are target size over source size: 100 source pixels mapped to 50 gives
		// 0.5, with inverse 2.0. Because this is double division, a zero source size yields
		// infinity or NaN rather than an exception.
		horizontalScale = (double)maxX / (double)sourceWidth;
		verticalScale = (double)maxY / (double)sourceHeight;
		inverseHorizontalScale = 1.0 / horizontalScale;
		inverseVerticalScale = 1.0 / verticalScale;
	}

	public double GetInverseHorizontalScale()
	{
		return inverseHorizontalScale;
	}

	public double GetInverseVerticalScale()
	{
		return inverseVerticalScale;
	}

	public IIndexWriter GetInnerResampler()
	{
		return innerWriter;
	}

	public double GetHorizontalScale()
	{
		return horizontalScale;
	}

	public double GetVerticalScale()
	{
		return verticalScale;
	}

	public int GetSourceWidth()
	{
		return sourceWidth;
	}

	public int GetSourceHeight()
	{
		return sourceHeight;
	}

	public int GetMaxX()
	{
		return maxX;
	}

	public int GetMaxY()
	{
		return maxY;
	}

	protected CachedObject GetOptions()
	{
		return options;
	}

	/// <summary>
	/// Builds the resampler for an IIndexWriter sink. The five anchor modes share one class, which
	/// is the only one given the background, and any mode outside the listed cases throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static ScaledResampler Create(InterpolationMode2 mode, int sourceWidth, int sourceHeight, int maxX, int maxY, ColorMap2 background, IIndexWriter writer, CachedObject options)
	{
		ScaledResampler result;
		switch (mode)
		{
		case InterpolationMode2.LeftTopToLeftTop:
		case InterpolationMode2.RightTopToRightTop:
		case InterpolationMode2.RightBottomToRightBottom:
		case InterpolationMode2.LeftBottomToLeftBottom:
		case InterpolationMode2.CenterToCenter:
			result = new RI(mode, sourceWidth, sourceHeight, maxX, maxY, background, writer, options);
			break;
		case InterpolationMode2.LanczosResample:
			result = new aI(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.NearestNeighbourResample:
			result = new wI(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.AdaptiveResample:
			result = new AdaptiveFilter(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.BilinearResample:
			result = new ResampleFilter2(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.HighQualityResample:
			result = new fI(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.CatmullRom:
		case InterpolationMode2.CubicConvolution:
		case InterpolationMode2.CubicBSpline:
		case InterpolationMode2.Mitchell:
		case InterpolationMode2.SinC:
		case InterpolationMode2.Bell:
			// The six kernel modes share one class, which also receives the mode.
			result = new KI(sourceWidth, sourceHeight, maxX, maxY, writer, mode, options);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.d(2013398216), StringTable.d(2013398426));
		}
		return result;
	}

	/// <summary>
	/// Uses the same grouping for an IRowWriter sink; here the anchor class gets the background as
	/// cQ.d applied to its ARGB value.
	/// </summary>
	public static ScaledResampler Create(InterpolationMode2 mode, int sourceWidth, int sourceHeight, int maxX, int maxY, ColorMap2 background, IRowWriter writer, CachedObject options)
	{
		ScaledResampler result;
		switch (mode)
		{
		case InterpolationMode2.LeftTopToLeftTop:
		case InterpolationMode2.RightTopToRightTop:
		case InterpolationMode2.RightBottomToRightBottom:
		case InterpolationMode2.LeftBottomToLeftBottom:
		case InterpolationMode2.CenterToCenter:
			result = new PI(mode, sourceWidth, sourceHeight, maxX, maxY, cQ.d(background.ToArgb()), writer, options);
			break;
		case InterpolationMode2.LanczosResample:
			result = new ImageResampler(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.NearestNeighbourResample:
			result = new TileProcessor(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.AdaptiveResample:
			result = new TI(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.BilinearResample:
			result = new BilinearResampler(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.HighQualityResample:
			result = new QI(sourceWidth, sourceHeight, maxX, maxY, writer, options);
			break;
		case InterpolationMode2.CatmullRom:
		case InterpolationMode2.CubicConvolution:
		case InterpolationMode2.CubicBSpline:
		case InterpolationMode2.Mitchell:
		case InterpolationMode2.SinC:
		case InterpolationMode2.Bell:
			result = new II(sourceWidth, sourceHeight, maxX, maxY, writer, mode, options);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.d(2013398207), StringTable.d(2013398426));
		}
		return result;
	}

	/// <summary>
	/// Maps a source region to destination pixels. The scaled n() becomes the result's x and the
	/// scaled b() its end, and m() and B() do the same vertically. Each value is rounded to
	/// nearest, then nudged by one when the back-mapped pixel center, truncated, lands on the wrong
	/// side of the source edge.
	/// </summary>
	protected BlockRegion ScaleRectangle(BlockRegion region)
	{
		int num = (int)((double)region.b() * horizontalScale + 0.5);
		int num2 = (int)((double)region.n() * horizontalScale + 0.5);
		if ((int)(((double)num2 + 0.5) * inverseHorizontalScale) < region.n())
		{
			num2++;
		}
		// Example with scale 0.5, maxX 50, n()=3 and b()=9: rounding gives 2 and 5. Here
		// (2-0.5)*2=3 equals n(), so the start drops to 1. Below, (5-0.5)*2=9 reaches b(), so the
		// end drops to 4, giving x 1 and width 3.
		if (num2 > 0 && (int)(((double)num2 - 0.5) * inverseHorizontalScale) == region.n())
		{
			num2--;
		}
		if ((int)(((double)num - 0.5) * inverseHorizontalScale) >= region.b())
		{
			num--;
		}
		// The num < maxX guard here and the num2 > 0 guard above keep these two nudges from
		// stepping past maxX or below zero.
		if (num < maxX && (int)(((double)num + 0.5) * inverseHorizontalScale) < region.b())
		{
			num++;
		}
		// The vertical pass repeats the same rounding and nudges with the vertical factors,
		// guarded by maxY.
		int num3 = (int)((double)region.m() * verticalScale + 0.5);
		int num4 = (int)((double)region.B() * verticalScale + 0.5);
		if ((int)(((double)num4 + 0.5) * inverseVerticalScale) < region.B())
		{
			num4++;
		}
		if (num4 > 0 && (int)(((double)num4 - 0.5) * inverseVerticalScale) == region.B())
		{
			num4--;
		}
		if ((int)(((double)num3 - 0.5) * inverseVerticalScale) >= region.m())
		{
			num3--;
		}
		if (num3 < maxY && (int)(((double)num3 + 0.5) * inverseVerticalScale) < region.m())
		{
			num3++;
		}
		return new BlockRegion(num2, num4, num - num2, num3 - num4);
	}
}
