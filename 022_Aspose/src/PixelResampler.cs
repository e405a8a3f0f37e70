/*
 * Base for loaders that produce a resized image from a source ARGB loader; it stores source and
 * target sizes with their scale factors, and subclasses implement Process. CreateResampler picks
 * the subclass for a resize type and passes each the same sizes, loader and context.
 * ComputeSourceBounds maps a rectangle in source pixel coordinates to the run of target pixels
 * whose centers, mapped back, fall inside it.
 */
using Aspose.PSD;

internal abstract class PixelResampler : DisposableObject, IPartialArgb32PixelLoader
{
	/// <summary>
	/// Source pixels per target pixel (width / newWidth), used to map a target pixel center back
	/// into source coordinates.
	/// </summary>
	private readonly double inverseScaleX;

	private readonly double inverseScaleY;

	/// <summary>
	/// Target pixels per source pixel (newWidth / width); resizing 100 to 50 gives 0.5.
	/// </summary>
	private readonly double scaleX;

	private readonly double scaleY;

	private readonly int targetWidth;

	private readonly int targetHeight;

	private readonly int sourceWidth;

	private readonly int sourceHeight;

	private readonly IPartialArgb32PixelLoader sourceLoader;

	private readonly BlockKind resizeContext;

	/// <summary>
	/// Subclasses fill values with resized ARGB pixels for the requested area; this base has no
	/// implementation.
	/// </summary>
	public abstract void Process(Aspose.PSD.Rectangle area, int[] values, Aspose.PSD.Point globalLoc, Aspose.PSD.Point areaLoc);

	protected PixelResampler(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader actualLoader, BlockKind newRectangle)
	{
		sourceLoader = actualLoader;
		resizeContext = newRectangle;
		sourceWidth = width;
		sourceHeight = height;
		targetWidth = newWidth;
		targetHeight = newHeight;
		// A zero source width or height yields an infinite scale, or NaN when the target size is
		// also zero, because double division does not throw.
		scaleX = (double)newWidth / (double)width;
		scaleY = (double)newHeight / (double)height;
		inverseScaleX = 1.0 / scaleX;
		inverseScaleY = 1.0 / scaleY;
	}

	public double GetInverseScaleX()
	{
		return inverseScaleX;
	}

	public double GetInverseScaleY()
	{
		return inverseScaleY;
	}

	public IPartialArgb32PixelLoader GetSourceLoader()
	{
		return sourceLoader;
	}

	public double GetScaleX()
	{
		return scaleX;
	}

	public double GetScaleY()
	{
		return scaleY;
	}

	public int GetSourceWidth()
	{
		return sourceWidth;
	}

	public int GetSourceHeight()
	{
		return sourceHeight;
	}

	public int GetTargetWidth()
	{
		return targetWidth;
	}

	public int GetTargetHeight()
	{
		return targetHeight;
	}

	protected BlockKind GetResizeContext()
	{
		return resizeContext;
	}

	/// <summary>
	/// The five corner and center anchor types all go to TiledRegionBuffer and the six kernel types
	/// to CubicResampler, each receiving the resize type to tell them apart; any other value throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static PixelResampler CreateResampler(Aspose.PSD.ResizeType resizeType, int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader originalLoader, BlockKind newRectangle)
	{
		return resizeType switch
		{
			Aspose.PSD.ResizeType.LanczosResample => new GaussianResampler(width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.NearestNeighbourResample => new NearestNeighbourResampler(width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.AdaptiveResample => new AdaptivePixelProcessor(width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.BilinearResample => new BilinearArgbLoader(width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.HighQualityResample => new HighQualityResampler(width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.LeftTopToLeftTop => new TiledRegionBuffer(resizeType, width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.RightTopToRightTop => new TiledRegionBuffer(resizeType, width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.RightBottomToRightBottom => new TiledRegionBuffer(resizeType, width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.LeftBottomToLeftBottom => new TiledRegionBuffer(resizeType, width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.CenterToCenter => new TiledRegionBuffer(resizeType, width, height, newWidth, newHeight, originalLoader, newRectangle), 
			Aspose.PSD.ResizeType.CatmullRom => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			Aspose.PSD.ResizeType.CubicConvolution => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			Aspose.PSD.ResizeType.CubicBSpline => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			Aspose.PSD.ResizeType.Mitchell => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			Aspose.PSD.ResizeType.SinC => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			Aspose.PSD.ResizeType.Bell => new CubicResampler(width, height, newWidth, newHeight, originalLoader, resizeType, newRectangle), 
			_ => throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109729645), StringTable.DecodeString(2109729727)), 
		};
	}

	protected Aspose.PSD.Rectangle ComputeSourceBounds(Aspose.PSD.Rectangle rectangleToRetrieve)
	{
		// Edges are first scaled and rounded half up, then the checks below nudge each by one
		// pixel so that a target pixel is kept when its center, mapped back and truncated, lies in
		// [Left, Right).
		int num = (int)((double)rectangleToRetrieve.Right * scaleX + 0.5);
		int num2 = (int)((double)rectangleToRetrieve.Left * scaleX + 0.5);
		if ((int)(((double)num2 + 0.5) * inverseScaleX) < rectangleToRetrieve.Left)
		{
			num2++;
		}
		// Pulls in the previous target pixel when its center maps exactly onto Left; num2 > 0
		// keeps the start from going negative.
		if (num2 > 0 && (int)(((double)num2 - 0.5) * inverseScaleX) == rectangleToRetrieve.Left)
		{
			num2--;
		}
		if ((int)(((double)num - 0.5) * inverseScaleX) >= rectangleToRetrieve.Right)
		{
			num--;
		}
		// num < targetWidth keeps the end from growing past the last target column.
		if (num < targetWidth && (int)(((double)num + 0.5) * inverseScaleX) < rectangleToRetrieve.Right)
		{
			num++;
		}
		// Rows repeat the same four adjustments using scaleY, inverseScaleY and targetHeight.
		int num3 = (int)((double)rectangleToRetrieve.Bottom * scaleY + 0.5);
		int num4 = (int)((double)rectangleToRetrieve.Top * scaleY + 0.5);
		if ((int)(((double)num4 + 0.5) * inverseScaleY) < rectangleToRetrieve.Top)
		{
			num4++;
		}
		if (num4 > 0 && (int)(((double)num4 - 0.5) * inverseScaleY) == rectangleToRetrieve.Top)
		{
			num4--;
		}
		if ((int)(((double)num3 - 0.5) * inverseScaleY) >= rectangleToRetrieve.Bottom)
		{
			num3--;
		}
		if (num3 < targetHeight && (int)(((double)num3 + 0.5) * inverseScaleY) < rectangleToRetrieve.Bottom)
		{
			num3++;
		}
		// Example: width 100 to 50 (scale 0.5, inverse 2) with Left 10 and Right 30 gives num2 = 5
		// and num = 15; no check fires, since pixel 5 maps to 11 and pixel 15 to 31, so columns 5
		// to 14 result, width 10.
		Aspose.PSD.Rectangle result = new Aspose.PSD.Rectangle(num2, num4, num - num2, num3 - num4);
		return result;
	}
}
