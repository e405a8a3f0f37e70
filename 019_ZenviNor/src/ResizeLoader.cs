/*
 * Base for resizers that pull ARGB32 pixels from a wrapped partial loader; each subclass supplies
 * Process. The constructor fixes per-axis ratios of destination over source and their inverses,
 * which subclasses read through the getters. Create picks the concrete subclass from a ResizeType.
 * MapToSourceRectangle scales a rectangle by the forward ratios and then applies half-pixel
 * corrections checked through the inverse ratios.
 */
using System;

internal abstract class ResizeLoader : ZenviNor.DisposableObject, ZenviNor.IPartialArgb32PixelLoader
{
	private readonly double inverseScaleX;

	private readonly double inverseScaleY;

	private readonly double scaleX;

	private readonly double scaleY;

	private readonly int targetWidth;

	private readonly int targetHeight;

	private readonly int sourceWidth;

	private readonly int sourceHeight;

	private readonly ZenviNor.IPartialArgb32PixelLoader innerLoader;

	public abstract void Process(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end);

	protected ResizeLoader(int sourceWidth, int sourceHeight, int destWidth, int destHeight, ZenviNor.IPartialArgb32PixelLoader loader)
	{
		innerLoader = loader;
		this.sourceWidth = sourceWidth;
		this.sourceHeight = sourceHeight;
		targetWidth = destWidth;
		targetHeight = destHeight;
		// Ratios are computed in double with no guard: source 200x100 to 50x100 gives scaleX 0.25,
		// inverseScaleX 4 and scaleY 1, while a zero source size with a nonzero destination yields
		// an infinite ratio.
		scaleX = (double)destWidth / (double)sourceWidth;
		scaleY = (double)destHeight / (double)sourceHeight;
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

	public ZenviNor.IPartialArgb32PixelLoader GetInnerLoader()
	{
		return innerLoader;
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

	public static ResizeLoader Create(ZenviNor.ResizeType resizeType, int sourceWidth, int sourceHeight, int destWidth, int destHeight, ZenviNor.IPartialArgb32PixelLoader loader)
	{
		// The four corner modes and CenterToCenter share ResizeProcessor, the only subclass that
		// also receives resizeType; any other value throws ArgumentOutOfRangeException.
		return resizeType switch
		{
			ZenviNor.ResizeType.LanczosResample => new Lanczos3Resampler(sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.NearestNeighbourResample => new NearestNeighborResampler(sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.AdaptiveResample => new RasterImageProcessor(sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.LeftTopToLeftTop => new ResizeProcessor(resizeType, sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.RightTopToRightTop => new ResizeProcessor(resizeType, sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.RightBottomToRightBottom => new ResizeProcessor(resizeType, sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.LeftBottomToLeftBottom => new ResizeProcessor(resizeType, sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.CenterToCenter => new ResizeProcessor(resizeType, sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			ZenviNor.ResizeType.BilinearResample => new BilinearResampler(sourceWidth, sourceHeight, destWidth, destHeight, loader), 
			_ => throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923411059), ResourceStrings2.GetString(-923411391)), 
		};
	}

	public ZenviNor.Rectangle MapToSourceRectangle(ZenviNor.Rectangle rectangle)
	{
		// Edges scale by scaleX and round half up through +0.5 and truncation: with scaleX 0.25,
		// Left 10 gives 3 and Right 30 gives 8.
		int right = (int)((double)rectangle.Right * scaleX + 0.5);
		int left = (int)((double)rectangle.Left * scaleX + 0.5);
		if ((int)(((double)left + 0.5) * inverseScaleX) < rectangle.Left)
		{
			left++;
		}
		// Each edge is then tested by mapping a half-pixel offset back through inverseScaleX: left
		// 3 has (3-0.5)*4 = 10, equal to Left 10, so it drops to 2.
		if (left > 0 && (int)(((double)left - 0.5) * inverseScaleX) == rectangle.Left)
		{
			left--;
		}
		// Right 8 has (8-0.5)*4 = 30, not below Right 30, so it drops to 7, and the next test
		// leaves it there, giving x 2 and width 5.
		if ((int)(((double)right - 0.5) * inverseScaleX) >= rectangle.Right)
		{
			right--;
		}
		// Right only grows while it is below targetWidth, just as left only shrinks while it is
		// above 0.
		if (right < targetWidth && (int)(((double)right + 0.5) * inverseScaleX) < rectangle.Right)
		{
			right++;
		}
		// The vertical edges repeat the same rounding and corrections with scaleY, inverseScaleY
		// and targetHeight.
		int bottom = (int)((double)rectangle.Bottom * scaleY + 0.5);
		int top = (int)((double)rectangle.Top * scaleY + 0.5);
		if ((int)(((double)top + 0.5) * inverseScaleY) < rectangle.Top)
		{
			top++;
		}
		if (top > 0 && (int)(((double)top - 0.5) * inverseScaleY) == rectangle.Top)
		{
			top--;
		}
		if ((int)(((double)bottom - 0.5) * inverseScaleY) >= rectangle.Bottom)
		{
			bottom--;
		}
		if (bottom < targetHeight && (int)(((double)bottom + 0.5) * inverseScaleY) < rectangle.Bottom)
		{
			bottom++;
		}
		// Width and height are the differences of the corrected edges, with no further clamping.
		return new ZenviNor.Rectangle(left, top, right - left, bottom - top);
	}
}
