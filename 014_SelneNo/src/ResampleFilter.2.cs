/*
 * Base for pixel loaders that resize an image. It keeps the source and target sizes, the scale
 * factors between them and an inner loader that supplies the source pixels, and it leaves Process
 * to subclasses. Two CreateFilter overloads pick a concrete subclass from a ResizeType, one for
 * 32-bit ARGB inner loaders and one for 64-bit. AlignRectangle converts a source rectangle into
 * the target rectangle whose pixels it covers, using the stored scales.
 */
using System.Diagnostics;

// ReSharper disable once CheckNamespace
internal abstract class ResampleFilter : SelneNo.DisposableObject, SelneNo.IPartialArgb32PixelLoader
{
	#region Constructors

	/// <summary>
	/// On each axis, scale is target over source and the inverse scale is source over target. For
	/// example, resizing 100 wide to 50 gives scaleX 0.5 and inverseScaleX 2. These values are
	/// computed once and are readonly.
	/// </summary>
	protected ResampleFilter(int sourceWidth, int sourceHeight, int width, int height, SelneNo.IPartialArgb32PixelLoader pixelLoader, MemoryTracker progress)
	{
		this.innerLoader = pixelLoader;
		this.progress = progress;

		this.sourceWidth = sourceWidth;
		this.sourceHeight = sourceHeight;

		this.targetWidth = width;
		this.targetHeight = height;

		this.scaleX = (double)width / sourceWidth;
		this.scaleY = (double)height / sourceHeight;

		this.inverseScaleX = 1 / this.scaleX;
		this.inverseScaleY = 1 / this.scaleY;
	}

	#endregion

	#region Fields

	private readonly double inverseScaleX;

	private readonly double inverseScaleY;

	private readonly double scaleX;

	private readonly double scaleY;

	private readonly int targetWidth;

	private readonly int targetHeight;

	private readonly int sourceHeight;

	private readonly int sourceWidth;

	private readonly SelneNo.IPartialArgb32PixelLoader innerLoader;

	private readonly MemoryTracker progress;

	#endregion

	#region Methods

	public abstract void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end);

	public double GetInverseScaleX()
	{
		return inverseScaleX;
	}

	public double GetInverseScaleY()
	{
		return inverseScaleY;
	}

	public SelneNo.IPartialArgb32PixelLoader GetInnerLoader()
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
		return this.sourceWidth;
	}

	public int GetSourceHeight()
	{
		return this.sourceHeight;
	}

	public int GetTargetWidth()
	{
		return targetWidth;
	}

	public int GetTargetHeight()
	{
		return targetHeight;
	}

	protected MemoryTracker GetContext()
	{
		return this.progress;
	}

	/// <summary>
	/// The five anchored ResizeTypes (corners and centre) get a BufferedRegionWriter, the only
	/// class here that receives backgroundColor. The six kernel types share PartialArgbResampler,
	/// which receives the type itself. Any other value throws ArgumentOutOfRangeException.
	/// </summary>
	public static ResampleFilter CreateFilter(SelneNo.ResizeType type, int width, int height, int innerWidth, int innerHeight, SelneNo.Color backgroundColor, SelneNo.IPartialArgb32PixelLoader pixelLoader, MemoryTracker progress)
	{
		switch (type)
		{
			case SelneNo.ResizeType.LeftTopToLeftTop:
			case SelneNo.ResizeType.RightTopToRightTop:
			case SelneNo.ResizeType.RightBottomToRightBottom:
			case SelneNo.ResizeType.LeftBottomToLeftBottom:
			case SelneNo.ResizeType.CenterToCenter:
				{

					return new BufferedRegionWriter(type, width, height, innerWidth, innerHeight, backgroundColor, pixelLoader, progress);
				}

			case SelneNo.ResizeType.LanczosResample:
				{

					return new SincResamplingLoader(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.NearestNeighbourResample:
				{

					return new ScaledPixelSource(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}
			case SelneNo.ResizeType.AdaptiveResample:
				{
					return new AdaptivePaletteProcessor(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.BilinearResample:
				{
					return new PixelResampler(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}
			case SelneNo.ResizeType.HighQualityResample:
				{
					return new ScanlineDecoder(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.CatmullRom:
			case SelneNo.ResizeType.CubicConvolution:
			case SelneNo.ResizeType.CubicBSpline:
			case SelneNo.ResizeType.Mitchell:
			case SelneNo.ResizeType.SinC:
			case SelneNo.ResizeType.Bell:
				{
					return new PartialArgbResampler(width, height, innerWidth, innerHeight, pixelLoader, type, progress);
				}

			default:
				{
					throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522538479), StringTable.GetString(1522537661));
				}
		}
	}

	/// <summary>
	/// Uses the same mapping for a 64-bit inner loader, with a different class for each case.
	/// backgroundColor is converted with ColorUtils.ArgbToWide before it reaches ezb, the class for
	/// the anchored cases.
	/// </summary>
	public static ResampleFilter CreateFilter(SelneNo.ResizeType type, int width, int height, int innerWidth, int innerHeight, SelneNo.Color backgroundColor, SelneNo.IPartialArgb64PixelLoader pixelLoader, MemoryTracker progress)
	{
		switch (type)
		{
			case SelneNo.ResizeType.LeftTopToLeftTop:
			case SelneNo.ResizeType.RightTopToRightTop:
			case SelneNo.ResizeType.RightBottomToRightBottom:
			case SelneNo.ResizeType.LeftBottomToLeftBottom:
			case SelneNo.ResizeType.CenterToCenter:
				{
					return new ezb(type, width, height, innerWidth, innerHeight, ColorUtils.ArgbToWide(backgroundColor.ToArgb()), pixelLoader, progress);
				}

			case SelneNo.ResizeType.LanczosResample:
				{
					return new ResamplingLoader(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.NearestNeighbourResample:
				{
					return new PartialArgbRowLoader(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.AdaptiveResample:
				{
					return new PartialArgbPixelLoader(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.BilinearResample:
				{
					return new jfe(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.HighQualityResample:
				{
					return new mzy(width, height, innerWidth, innerHeight, pixelLoader, progress);
				}

			case SelneNo.ResizeType.CatmullRom:
			case SelneNo.ResizeType.CubicConvolution:
			case SelneNo.ResizeType.CubicBSpline:
			case SelneNo.ResizeType.Mitchell:
			case SelneNo.ResizeType.SinC:
			case SelneNo.ResizeType.Bell:
				{
					return new PartialResizer(width, height, innerWidth, innerHeight, pixelLoader, type, progress);
				}

			default:
				{
					throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522538448), StringTable.GetString(1522537661));
				}
		}
	}

	/// <summary>
	/// Scales each edge and rounds it, then moves it by at most one step per check so that the
	/// result covers the target pixels whose centres, mapped back and truncated, fall in [src.Left,
	/// src.Right). Right and bottom grow only while below the target size, and left and top move
	/// back only while above 0.
	/// </summary>
	protected SelneNo.Rectangle AlignRectangle(SelneNo.Rectangle src)
	{
		int right = (int)(src.Right * this.scaleX + 0.5);
		int left = (int)(src.Left * this.scaleX + 0.5);
		if ((int)((left + 0.5) * this.inverseScaleX) < src.Left)
		{
			left++;
		}

		// Example at scaleX 0.5: src Left 3 gives left (int)2.0 = 2. Centre 1.5 maps back to 3,
		// which equals src.Left, so left becomes 1.
		if (left > 0 && (int)((left - 0.5) * this.inverseScaleX) == src.Left)
		{
			left--;
		}

		// Example at scaleX 0.5 with src Right 7: right starts at (int)4.0 = 4. Centre 3.5 maps to
		// 7, which is not below Right, so right drops to 3, leaving target pixels 1 and 2.
		if ((int)((right - 0.5) * this.inverseScaleX) >= src.Right)
		{
			right--;
		}

		if (right < this.targetWidth && (int)((right + 0.5) * this.inverseScaleX) < src.Right)
		{
			right++;
		}

		// The vertical edges follow the same four checks, using scaleY, inverseScaleY and
		// targetHeight.
		int bottom = (int)(src.Bottom * this.scaleY + 0.5);
		int top = (int)(src.Top * this.scaleY + 0.5);
		if ((int)((top + 0.5) * this.inverseScaleY) < src.Top)
		{
			top++;
		}

		if (top > 0 && (int)((top - 0.5) * this.inverseScaleY) == src.Top)
		{
			top--;
		}

		if ((int)((bottom - 0.5) * this.inverseScaleY) >= src.Bottom)
		{
			bottom--;
		}

		if (bottom < this.targetHeight && (int)((bottom + 0.5) * this.inverseScaleY) < src.Bottom)
		{
			bottom++;
		}

		return new SelneNo.Rectangle(left, top, right - left, bottom - top);
	}
	#endregion
}
