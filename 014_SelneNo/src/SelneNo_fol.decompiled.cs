/*
 * Holds several independent internal pieces of an imaging and vector-format library.
 * ColorizeFilter tints ARGB pixels toward a stored color in three steps: a multiply, an optional
 * luminance restore and a density-weighted blend. Its settings live in a ColorAdjustment resource
 * that must be found among its resources. CmxPathBuilder walks CMX path points and splits them
 * into closed and open composite shapes, trimming the first and last segments by optional offsets.
 * RawDataLoaderBase chooses a pixel-row converter and color profiles for raw loading, while the
 * remaining types apply a WMF raster-op record, adapt a coding bias, map names to record factories
 * and paint the current or clipping path.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.Sources;
using PointF = System.Drawing.PointF;

[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorizeFilter : ImageSourceBase
{
	/// <summary>
	/// Per-channel weights used by PreserveLuminance for its weighted sums and overflow math;
	/// indexes 0, 1 and 2 pair with red, green and blue.
	/// </summary>
	private readonly double[] channelWeights;

	[JsonProperty]
	private ColorAdjustment phflResource;

	public Color GetColor2()
	{
		return phflResource.GetColor();
	}

	public void SetColor(Color color)
	{
		phflResource.SetColor(color);
	}

	public int GetDensity()
	{
		return phflResource.Density;
	}

	public void SetDensity(int density)
	{
		// Density is a percentage: 0 and 100 are accepted, and anything outside that range throws
		// before the resource is touched.
		if (density < 0 || density > 100)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312974685));
		}
		phflResource.Density = density;
	}

	public bool GetPreserveLuminosity()
	{
		return phflResource.PreserveLuminosity;
	}

	public void SetPreserveLuminosity(bool preserveLuminosity)
	{
		phflResource.PreserveLuminosity = preserveLuminosity;
	}

	/// <summary>
	/// Works in place on argb32Pixels and returns that same array with the unchanged rectangle.
	/// Each pixel is multiplied by the filter color, optionally pulled back to its source
	/// luminance, then blended with the source by amount.
	/// </summary>
	internal override Pair<int[], Rectangle> ProcessPixels(Rectangle rectangle, int[] argb32Pixels, Point topLeft, Point bottomRight)
	{
		// Stores the area bounds and the source pixels on the base class before anything changes,
		// because the last loop overwrites the pixels.
		SetLeft(topLeft.X);
		SetTop(topLeft.Y);
		SetRight(bottomRight.X);
		SetBottom(bottomRight.Y);
		SaveArgb32Pixels(rectangle, argb32Pixels);
		Color color = GetColor2();
		// Builds an opaque ARGB value: -16777216 is 0xFF000000 as an int, so alpha is 255. For
		// example, color (255,128,0) gives 0xFFFF8000.
		int backgroundColorArgb = -16777216 | (color.R << 16) | (color.G << 8) | color.B;
		int[] colorized = new int[argb32Pixels.Length];
		// With effective opacity in 0..255, amount lies in 0..1. Opacity 255 and density 50 give
		// 1.0 × 0.5 = 0.5, while density 0 gives 0 and leaves the pixels unchanged.
		double amount = ((double)ComputeEffectiveOpacity() / 255.0) * ((double)GetDensity() / 100.0);
		// Every pixel is handled on its own, so the loop direction does not affect the result.
		for (int i = argb32Pixels.Length - 1; i >= 0; i += -1)
		{
			colorized[i] = MultiplyColors(argb32Pixels[i], backgroundColorArgb);
		}
		if (GetPreserveLuminosity())
		{
			for (int i = 0; i < argb32Pixels.Length; i++)
			{
				SplitChannels(argb32Pixels[i], out var red, out var green, out var blue);
				// Luminance comes from the original pixel, not the product, so the tinted pixel
				// takes on the source brightness.
				double luminance = GetLuminance(red, green, blue);
				colorized[i] = PreserveLuminance(luminance, colorized[i]);
			}
		}
		// The blended result is written back into the caller's array.
		for (int i = argb32Pixels.Length - 1; i >= 0; i += -1)
		{
			argb32Pixels[i] = BlendColors(argb32Pixels[i], colorized[i], amount);
		}
		return new Pair<int[], Rectangle>(argb32Pixels, rectangle);
	}

	/// <summary>
	/// Uses the Rec. 601 luma weights, which give a result in 0..255. For example, pure red
	/// (255,0,0) gives 76.245.
	/// </summary>
	private static double GetLuminance(byte red, byte green, byte blue)
	{
		return (0.299 * (double)(int)red + 0.587 * (double)(int)green) + 0.114 * (double)(int)blue;
	}

	private static double GetLuminance(int argb32Color)
	{
		SplitChannels(argb32Color, out var red, out var green, out var blue);
		return GetLuminance(red, green, blue);
	}

	/// <summary>
	/// Interpolates each channel linearly and takes alpha from the original pixel, so the opaque
	/// alpha that PreserveLuminance writes is dropped here. For example, red 200, colorized 100 and
	/// amount 0.5 give 100 + 50 = 150; the byte cast truncates fractions.
	/// </summary>
	private static int BlendColors(int originalArgb32Color, int colorizedArgb32Color, double amount)
	{
		byte alpha = (byte)(originalArgb32Color >> 24);
		byte red = (byte)((originalArgb32Color >> 16) & 0xFF);
		byte green = (byte)((originalArgb32Color >> 8) & 0xFF);
		byte blue = (byte)(originalArgb32Color & 0xFF);
		byte colorizedRed = (byte)((colorizedArgb32Color >> 16) & 0xFF);
		byte colorizedGreen = (byte)((colorizedArgb32Color >> 8) & 0xFF);
		byte colorizedBlue = (byte)(colorizedArgb32Color & 0xFF);
		byte resultRed = (byte)((double)red * (1.0 - amount) + (double)colorizedRed * amount);
		byte resultGreen = (byte)((double)green * (1.0 - amount) + (double)colorizedGreen * amount);
		byte resultBlue = (byte)((double)blue * (1.0 - amount) + (double)colorizedBlue * amount);
		return (alpha << 24) | (resultRed << 16) | (resultGreen << 8) | resultBlue;
	}

	/// <summary>
	/// Performs a multiply blend with truncating integer division: red 200 times background red 128
	/// gives 25600 / 255 = 100. Alpha comes from the source pixel, and the background's alpha is
	/// ignored.
	/// </summary>
	private static int MultiplyColors(int argb32Color, int argb32BkColor)
	{
		byte alpha = (byte)(argb32Color >> 24);
		byte red = (byte)((argb32Color >> 16) & 0xFF);
		byte green = (byte)((argb32Color >> 8) & 0xFF);
		byte blue = (byte)(argb32Color & 0xFF);
		byte backgroundRed = (byte)((argb32BkColor >> 16) & 0xFF);
		byte backgroundGreen = (byte)((argb32BkColor >> 8) & 0xFF);
		byte backgroundBlue = (byte)(argb32BkColor & 0xFF);
		byte resultRed = (byte)(red * backgroundRed / 255);
		byte resultGreen = (byte)(green * backgroundGreen / 255);
		byte resultBlue = (byte)(blue * backgroundBlue / 255);
		return (alpha << 24) | (resultRed << 16) | (resultGreen << 8) | resultBlue;
	}

	/// <summary>
	/// Each byte cast keeps the low 8 bits of the shifted value, so no mask is needed; alpha is not
	/// returned.
	/// </summary>
	private static void SplitChannels(int argb32Color, out byte red, out byte green, out byte blue)
	{
		red = (byte)(argb32Color >> 16);
		green = (byte)(argb32Color >> 8);
		blue = (byte)argb32Color;
	}

	/// <summary>
	/// Shifts all three channels of the colorized pixel by the same amount, so that their weighted
	/// sum matches the target luminance. For example, a target of 100 and a weighted sum of 80 add
	/// 20 to each channel. Any amount pushed above 255 is then spread over the other channels.
	/// </summary>
	private int PreserveLuminance(double avgMonochromeNormalized, int originalArgb32Color)
	{
		SplitChannels(originalArgb32Color, out var red, out var green, out var blue);
		double[] channels = new double[3] { red, green, blue };
		double weighted = (channelWeights[0] * channels[0]) + (channelWeights[1] * channels[1]) + (channelWeights[2] * channels[2]);
		channels[0] += avgMonochromeNormalized - weighted;
		channels[1] += avgMonochromeNormalized - weighted;
		channels[2] += avgMonochromeNormalized - weighted;
		// Sums how far each channel exceeds 255, weighted by channel; channels below 0 are not
		// counted here and are only clamped at the end.
		double overflow = (global::System.Math.Max(0.0, channels[0] - 255.0) * channelWeights[0]) + (global::System.Math.Max(0.0, channels[1] - 255.0) * channelWeights[1]) + (global::System.Math.Max(0.0, channels[2] - 255.0) * channelWeights[2]);
		// Runs at most three redistribution passes and stops once the weighted overflow is 1 or
		// less.
		for (int i = 0; i < 3; i++)
		{
			if (overflow <= 1.0)
			{
				break;
			}
			// Channels at or above 255 cannot take more, so the share is split among the remaining
			// ones.
			double openChannels = 3.0;
			foreach (double channel in channels)
			{
				if (channel >= 255.0)
				{
					openChannels -= 1.0;
				}
			}
			double share = overflow / openChannels;
			for (int j = 0; j < channels.Length; j++)
			{
				if (channels[j] < 255.0)
				{
					// Dividing by the channel weight turns the weighted share into a raw channel
					// increase. Any part that pushes this channel past 255 stays in overflow for
					// the next pass.
					double value = share / channelWeights[j];
					channels[j] += value;
					double excess = global::System.Math.Max(0.0, channels[j] - 255.0);
					overflow -= (value - excess) * channelWeights[j];
				}
			}
		}
		// Clamps each channel to 0..255. Convert.ToByte rounds to the nearest value instead of
		// truncating, and the returned color is always opaque.
		red = global::System.Convert.ToByte(global::System.Math.Min(255.0, global::System.Math.Max(0.0, channels[0])));
		green = global::System.Convert.ToByte(global::System.Math.Min(255.0, global::System.Math.Max(0.0, channels[1])));
		blue = global::System.Convert.ToByte(global::System.Math.Min(255.0, global::System.Math.Max(0.0, channels[2])));
		return (-16777216) | (red << 16) | (green << 8) | blue;
	}

	/// <summary>
	/// Keeps the last ColorAdjustment in the array. If the field is still null afterward, the
	/// filter disposes itself and then throws.
	/// </summary>
	private void InitializeResources(ResourceBase[] resources)
	{
		foreach (ResourceBase resource in resources)
		{
			if (resource is ColorAdjustment)
			{
				phflResource = (ColorAdjustment)resource;
			}
		}
		if (phflResource == null)
		{
			Dispose();
			throw new ResourceException2(StringDecoder.DecodeString(312974606));
		}
	}
}
/// <summary>
/// Turns one CmxPathSpec into shapes. BuildPaths resets both results, and each getter returns null
/// before the build or when no path of that kind was found.
/// </summary>
internal sealed class CmxPathBuilder
{
	private enum PathKind
	{
		None,
		Closed,
		Open
	}

	private readonly CmxPathSpec pathSpec;

	/// <summary>
	/// Distance trimmed from the start of the first line segment and from the end of the last one;
	/// a value of 0 or less turns the trim off.
	/// </summary>
	private readonly float startOffset;

	private readonly float endOffset;

	private CompositeShape closedPaths;

	private CompositeShape openPaths;

	public CmxPathBuilder(CmxPathSpec pathSpec, float startOffset, float endOffset)
	{
		this.pathSpec = pathSpec;
		this.startOffset = startOffset;
		this.endOffset = endOffset;
	}

	public CompositeShape GetClosedPaths()
	{
		return closedPaths;
	}

	public CompositeShape GetOpenPaths()
	{
		return openPaths;
	}

	public void BuildPaths()
	{
		closedPaths = null;
		openPaths = null;
		PathKind pathKind = PathKind.None;
		ClosedShape currentShape = null;
		// Holds the current anchor point plus any Bezier control points collected since that
		// anchor.
		List<CmxPathPointSpec> pendingPoints = new List<CmxPathPointSpec>();
		int pointCount = pathSpec.Points.Length;
		int pointIndex = 0;
		CmxPathPointSpec[] points = pathSpec.Points;
		for (int i = 0; i < points.Length; pointIndex++, i++)
		{
			CmxPathPointSpec point = points[i];
			// The MoveTo's own IsClosedPath flag decides the collection. Both collections hold
			// ClosedShape objects, and only a closing point later marks one as closed.
			if (point.JumpType == PathJumpTypes.MoveTo)
			{
				if (point.IsClosedPath)
				{
					pathKind = PathKind.Closed;
					if (closedPaths == null)
					{
						closedPaths = new CompositeShape();
					}
					currentShape = new ClosedShape();
					closedPaths.AddChild(currentShape);
				}
				else
				{
					pathKind = PathKind.Open;
					if (openPaths == null)
					{
						openPaths = new CompositeShape();
					}
					currentShape = new ClosedShape();
					openPaths.AddChild(currentShape);
				}
			}
			else if (pathKind == PathKind.None)
			{
				break;
			}
			switch (point.JumpType)
			{
			case PathJumpTypes.LineTo:
			{
				CmxPathPointSpec[] collected = pendingPoints.ToArray();
				// A line needs exactly one pending point, the previous anchor; leftover control
				// points, or none at all, cause a throw.
				if (collected.Length != 1)
				{
					throw new global::System.Exception(StringDecoder.DecodeString(312511565));
				}
				PointF startPoint = CmxPathPointConverter.ToSystemPointF(collected[0]);
				PointF endPoint = CmxPathPointConverter.ToSystemPointF(point);
				// Because pointIndex always equals i, the start trim only applies to the segment
				// from point 0 to point 1, and the end trim only to the segment that ends at the
				// last point. With just two points, both trims apply to the same line.
				if (pointIndex == 1 && startOffset > 0f)
				{
					startPoint = MovePointTowards(startPoint, endPoint, startOffset);
				}
				if (pointIndex == pointCount - 1 && endOffset > 0f)
				{
					endPoint = MovePointTowards(endPoint, startPoint, endOffset);
				}
				currentShape.AddPolyline(new PointF[2] { startPoint, endPoint });
				pendingPoints.Clear();
				// A closing point ends the subpath and resets the state, so a MoveTo must come
				// next. Otherwise the end point becomes the anchor of the next segment.
				if (point.IsClosedPath)
				{
					currentShape.SetIsClosed(true);
					currentShape = null;
					pathKind = PathKind.None;
					continue;
				}
				pendingPoints.Add(point);
				continue;
			}
			case PathJumpTypes.BezierTo:
			{
				CmxPathPointSpec[] collected = pendingPoints.ToArray();
				// A cubic curve needs the anchor plus the two BezierSupport points collected
				// earlier, with this point as the end.
				if (collected.Length != 3)
				{
					throw new global::System.Exception(StringDecoder.DecodeString(312511494));
				}
				currentShape.AddBezierSegments(new PointF[4]
				{
					CmxPathPointConverter.ToSystemPointF(collected[0]),
					CmxPathPointConverter.ToSystemPointF(collected[1]),
					CmxPathPointConverter.ToSystemPointF(collected[2]),
					CmxPathPointConverter.ToSystemPointF(point)
				});
				pendingPoints.Clear();
				if (point.IsClosedPath)
				{
					currentShape.SetIsClosed(true);
					currentShape = null;
					pathKind = PathKind.None;
					continue;
				}
				pendingPoints.Add(point);
				continue;
			}
			case PathJumpTypes.MoveTo:
				pendingPoints.Clear();
				pendingPoints.Add(point);
				continue;
			// Control points break out of the switch into the Add below, while any other jump type
			// is skipped.
			case PathJumpTypes.BezierSupport:
				break;
			default:
				continue;
			}
			pendingPoints.Add(point);
		}
	}

	/// <summary>
	/// Moves source by the vector that Vector2D.RotateBy returns for the source-to-target direction
	/// and the given distance.
	/// </summary>
	private static PointF MovePointTowards(PointF source, PointF target, float distance)
	{
		Vector2D direction = new Vector2D(target.X - source.X, target.Y - source.Y);
		direction = direction.RotateBy(0f, distance);
		return new PointF(source.X + direction.X, source.Y + direction.Y);
	}
}
internal abstract class RawDataLoaderBase<TData> : IRegionInvalidator where TData : RasterDataBase
{
	protected readonly TData image;

	protected readonly IPartialRawDataLoader rawDataLoader;

	protected readonly IColorProfileSource profileOptions;

	protected readonly RawDataSettings rawDataSettings;

	protected readonly PooledBuffer<byte> buffers;

	/// <summary>
	/// True only when the requested settings differ from the image's own in pixel format or bits
	/// per pixel; palettes are not compared.
	/// </summary>
	protected bool needsConversion;

	protected object context;

	protected ConversionFlags progressCallback;

	public abstract void InvalidateRegion(Rectangle region);

	/// <summary>
	/// These two flags are passed unchanged to SetColorProfiles and default to true.
	/// </summary>
	protected bool allowProfileConversion = true;

	protected bool allowTargetProfileConversion = true;

	public RawDataLoaderBase(TData image, IPartialRawDataLoader rawDataLoader, RawDataSettings rawDataSettings, IColorProfileSource profileOptions, LoadOptions loadOptions)
	{
		this.image = image;
		this.rawDataLoader = rawDataLoader;
		this.profileOptions = profileOptions;
		// Null settings mean the image's own settings are read back, so no conversion is needed.
		if (rawDataSettings == null)
		{
			this.rawDataSettings = image.GetRawDataSettings();
			needsConversion = false;
		}
		else
		{
			this.rawDataSettings = rawDataSettings;
			PixelDataFormat pixelDataFormat = image.GetRawDataSettings().PixelDataFormat;
			needsConversion = pixelDataFormat.PixelFormat != rawDataSettings.PixelDataFormat.PixelFormat || pixelDataFormat.BitsPerPixel != rawDataSettings.PixelDataFormat.BitsPerPixel;
		}
		if (loadOptions != null)
		{
			ApplyLoadOptions(loadOptions);
		}
		// Load options are applied before the buffer pool is created; PixelRowExtractor later
		// receives this pool.
		buffers = BufferSource<byte>.Create(CoordinateMode.ExactOrGreaterSize);
	}

	protected virtual PixelRowExtractor CreatePixelReader(Rectangle sourceBounds, Rectangle targetBounds, int rowIndex)
	{
		PixelDataFormat sourceFormat = image.GetRawDataSettings().PixelDataFormat;
		PixelDataFormat targetFormat = rawDataSettings.PixelDataFormat;
		return CreatePixelReader(sourceFormat, targetFormat, sourceBounds, targetBounds, rowIndex);
	}

	protected PixelRowExtractor CreatePixelReader(PixelDataFormat sourceFormat, PixelDataFormat targetFormat, Rectangle sourceBounds, Rectangle targetBounds, int rowIndex)
	{
		PixelRowConverter3 converter;
		IColorProfileSource profiles = profileOptions;
		Stream sourceProfile = null;
		Stream targetProfile = null;
		int sourceBytesPerPixel = sourceFormat.GetBytesPerPixel();
		int targetBytesPerPixel = targetFormat.GetBytesPerPixel();
		// Sets the byte length of one converted row at source width: 100 pixels at 4 bytes give
		// 400. Formats under 8 bits per pixel convert the packed bit count to bytes instead.
		int targetStride = sourceBounds.Width * targetBytesPerPixel;
		if (targetFormat.BitsPerPixel < 8)
		{
			targetStride = BitUtils.BitsToBytes(sourceBounds.Width * targetFormat.BitsPerPixel);
		}
		if (needsConversion)
		{
			Stream defaultCmykProfile = EmbeddedResources.CreatePrimaryResourceSource().Stream;
			Stream defaultRgbProfile = EmbeddedResources.CreateSecondaryResourceSource().Stream;
			StreamSource cmykColorProfile = profiles != null ? profiles.CmykColorProfile : null;
			StreamSource rgbColorProfile = profiles != null ? profiles.RgbColorProfile : null;
			bool ignoreEmbedded = profiles != null && profiles.IgnoreEmbeddedColorProfile;
			// For YCCK, a supplied CMYK profile that IccProfile does not report as CMYK is
			// replaced by the built-in one. A pass-through is used when embedded profiles are
			// ignored, or when no CMYK profile source and no RGB stream are supplied.
			if (sourceFormat.PixelFormat == PixelFormat.Ycck)
			{
				Stream cmykStream = cmykColorProfile?.Stream;
				if (cmykStream != null && !new IccProfile(cmykStream).IsCmyk())
				{
					cmykStream = defaultCmykProfile;
				}
				Stream rgbStream = rgbColorProfile?.Stream;
				if (ignoreEmbedded || (cmykColorProfile == null && rgbStream == null))
				{
					converter = new PassThroughConverter();
				}
				else
				{
					sourceProfile = cmykStream ?? defaultCmykProfile;
					targetProfile = rgbStream ?? defaultRgbProfile;
					converter = new YcckConverter2();
				}
			}
			else if (sourceFormat.PixelFormat == PixelFormat.Cmyk)
			{
				// CMYK always gets both profiles: the supplied ones unless
				// IgnoreEmbeddedColorProfile is set, and the built-in ones otherwise.
				sourceProfile = (cmykColorProfile != null && !ignoreEmbedded) ? cmykColorProfile.Stream : defaultCmykProfile;
				targetProfile = (rgbColorProfile != null && !ignoreEmbedded) ? rgbColorProfile.Stream : defaultRgbProfile;
				converter = new CmykConverter();
			}
			else if (sourceFormat == PixelDataFormat.YCbCr && targetFormat.IsIndexed)
			{
				converter = new YCbCrIndexedConverter();
			}
			else
			{
				converter = PixelConverterFactory.Create(targetBounds.Width, targetBounds.Height, targetBounds.Width * sourceBytesPerPixel, (IColorPalette)null, sourceFormat, sourceBounds, rawDataSettings.ColorPalette, targetFormat, targetStride, DitheringMethods.PaletteIgnore, (IIndexedColorConverter)null, (IColorConverter)null, 0, context, progressCallback);
			}
		}
		else
		{
			// Without conversion, rows are copied through a DirectConverter and no profiles are
			// set.
			converter = new DirectConverter();
		}
		// Every converter, including the one from the factory, is configured with the same size,
		// stride, palette and callback arguments.
		converter.Configure(targetBounds.Width, targetBounds.Height, targetBounds.Width * sourceBytesPerPixel, null, sourceFormat, sourceBounds, rawDataSettings.ColorPalette, targetFormat, targetStride, DitheringMethods.PaletteIgnore, null, null, 0, context, progressCallback);
		// Only the YcckConverter2 and CmykConverter paths set both streams, and the profiles are
		// applied only if the converter is also a DecoderState5.
		if (sourceProfile != null && targetProfile != null)
		{
			DecoderState5 profileConverter = converter as DecoderState5;
			if (profileConverter != null)
			{
				profileConverter.SetColorProfiles(sourceProfile, targetProfile, allowProfileConversion, allowTargetProfileConversion);
			}
		}
		return new PixelRowExtractor(converter, targetBytesPerPixel, rowIndex, buffers);
	}

	private void ApplyLoadOptions(LoadOptions loadOptions)
	{
		object[] array = new object[2];
		object[] obj = array;
		obj[0] = this;
		obj[1] = loadOptions;
		Type[] types = new Type[1] { typeof(TData) };
		Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxwg(Resources.OpenResource(), "2`EQN1,CU0", obj, null, types);
	}
}
internal sealed class SetRop2Handler : WmfRecordHandler
{
	/// <summary>
	/// Throws ArgumentException, naming both types, for any record that is not a WmfSetRop2.
	/// Otherwise it stores the record's draw mode as the raster-op mode of the target's current
	/// graphics state.
	/// </summary>
	public override void ApplyRecord(WmfObject record, bool flag, IPositionable target)
	{
		WmfSetRop2 setRop2 = record as WmfSetRop2;
		if (setRop2 == null)
		{
			throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
		}
		target.GetContext().GetGraphicsState().Rop2Mode = setRop2.DrawMode;
	}
}
/// <summary>
/// Tracks running sums over recent samples; count is the number of samples since the last halving.
/// </summary>
internal sealed class AdaptiveRateModel
{
	private int magnitudeSum;

	private int biasSum;

	private int bias;

	private int count;

	public AdaptiveRateModel(int xmax)
	{
		magnitudeSum = xmax;
		biasSum = 0;
		bias = 0;
		count = 1;
	}

	public int GetBias()
	{
		return bias;
	}

	/// <summary>
	/// A nonzero run gives 0. Because Update keeps biasSum in (-count, 0], the argument lies in
	/// -count+1..count-1, and a fresh model passes 0.
	/// </summary>
	public int Predict(int run)
	{
		if (run != 0)
		{
			return 0;
		}
		return BitMath3.Compute(2 * biasSum + count - 1);
	}

	public void Update(int gray, int colors, int blockSize)
	{
		magnitudeSum += global::System.Math.Abs(gray);
		biasSum += gray * (2 * colors + 1);
		// When count reaches blockSize, the sums and the count are halved so older samples weigh
		// less. With blockSize 64, count goes 64, then 32, then 33.
		if (count == blockSize)
		{
			magnitudeSum >>= 1;
			biasSum >>= 1;
			count >>= 1;
		}
		count++;
		// Keeps biasSum within (-count, 0] by moving one count-sized step per update into bias,
		// which stays in -128..127. For example, count 3 and biasSum -5 give biasSum -2 and lower
		// bias by 1; if biasSum is still out of range, it is clamped.
		if (biasSum <= -count)
		{
			biasSum += count;
			if (bias > -128)
			{
				bias--;
			}
			if (biasSum <= -count)
			{
				biasSum = -count + 1;
			}
		}
		else if (biasSum > 0)
		{
			biasSum -= count;
			if (bias < 127)
			{
				bias++;
			}
			if (biasSum > 0)
			{
				biasSum = 0;
			}
		}
	}

	/// <summary>
	/// Finds the smallest shift for which count &lt;&lt; shift reaches magnitudeSum. With count 4
	/// and magnitudeSum 20, the values 4, 8 and 16 fall short and 32 does not, so the result is 3;
	/// it is 0 when count already reaches magnitudeSum.
	/// </summary>
	public int ComputeShift()
	{
		int result;
		for (result = 0; count << result < magnitudeSum; result++)
		{
		}
		return result;
	}
}
/// <summary>
/// Its only member is an override of GetSecondCode that returns a fixed constant.
/// </summary>
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
[Tag]
internal sealed class TypeCodeProvider : ItemCollection3
{
	[SpecialName]
	public override int GetSecondCode()
	{
		return 1819175731;
	}
}
[Tag]
internal sealed class FormatRegistry
{
	private delegate ColorEntry HandlerFactory(ParsedVersion version);

	private static FormatRegistry instance;

	/// <summary>
	/// Factories keyed by an exact first word. Some of them return null, so Create can return null
	/// as well.
	/// </summary>
	private static Dictionary<string, HandlerFactory> handlers;

	private static Dictionary<string, HandlerFactory> patternHandlers;

	static FormatRegistry()
	{
		instance = new FormatRegistry();
		Dictionary<string, HandlerFactory> dictionary = new Dictionary<string, HandlerFactory>();
		dictionary.Add(StringDecoder.DecodeString(312957498), (ParsedVersion version) => new TextLines());
		dictionary.Add(StringDecoder.DecodeString(312958410), (ParsedVersion version) => new NameProvider());
		dictionary.Add(StringDecoder.DecodeString(312958428), (ParsedVersion version) => new TextProvider());
		dictionary.Add(StringDecoder.DecodeString(312958419), (ParsedVersion version) => new DefaultSegment());
		dictionary.Add(StringDecoder.DecodeString(312958436), (ParsedVersion version) => new TintEffect());
		dictionary.Add(StringDecoder.DecodeString(312958451), (ParsedVersion version) => new ComponentHolder3());
		dictionary.Add(StringDecoder.DecodeString(312958342), (ParsedVersion version) => new VectorShape());
		dictionary.Add(StringDecoder.DecodeString(312958354), (ParsedVersion version) => null);
		dictionary.Add(StringDecoder.DecodeString(312958371), (ParsedVersion version) => new AlternateNameProvider());
		dictionary.Add(StringDecoder.DecodeString(312677446), (ParsedVersion version) => new TreeNode());
		dictionary.Add(StringDecoder.DecodeString(312958284), (ParsedVersion version) => new PolygonShape2());
		dictionary.Add(StringDecoder.DecodeString(312958297), (ParsedVersion version) => new ObjectGraph());
		dictionary.Add(StringDecoder.DecodeString(312958316), (ParsedVersion version) => new NameProvider2());
		dictionary.Add(StringDecoder.DecodeString(312958307), (ParsedVersion version) => new ResourceNameSource());
		dictionary.Add(StringDecoder.DecodeString(312958324), (ParsedVersion version) => new ColorMatrixOptions());
		dictionary.Add(StringDecoder.DecodeString(312958208), (ParsedVersion version) => new PositionOffset());
		dictionary.Add(StringDecoder.DecodeString(312958228), (ParsedVersion version) => new ReferenceGroup());
		dictionary.Add(StringDecoder.DecodeString(312958248), (ParsedVersion version) => new JxjCodec());
		dictionary.Add(StringDecoder.DecodeString(312958261), (ParsedVersion version) => new ObjectCollectionRecord(version));
		dictionary.Add(StringDecoder.DecodeString(312958174), (ParsedVersion version) => new SceneSegment());
		dictionary.Add(StringDecoder.DecodeString(312958187), (ParsedVersion version) => null);
		dictionary.Add(StringDecoder.DecodeString(312958205), (ParsedVersion version) => new DisplayNameSource());
		dictionary.Add(StringDecoder.DecodeString(312958086), (ParsedVersion version) => new LabelProvider2());
		dictionary.Add(StringDecoder.DecodeString(312958103), (ParsedVersion version) => new ArcTransform());
		// This entry depends on the version: a null version or a Major below 220 gives ImageStyle,
		// and any other version gives ModernCodec.
		dictionary.Add(StringDecoder.DecodeString(312690907), delegate(ParsedVersion version)
		{
			if (version == null || version.Major < 220)
			{
				return new ImageStyle();
			}
			return new ModernCodec();
		});
		dictionary.Add(StringDecoder.DecodeString(312958115), (ParsedVersion version) => new PaletteNameRecord());
		dictionary.Add(StringDecoder.DecodeString(312958028), (ParsedVersion version) => new FormatNameHandler());
		dictionary.Add(StringDecoder.DecodeString(312958017), (ParsedVersion version) => new PrimaryNameProvider());
		handlers = dictionary;
		Dictionary<string, HandlerFactory> dictionary2 = new Dictionary<string, HandlerFactory>();
		dictionary2.Add(StringDecoder.DecodeString(312958059), (ParsedVersion version) => new PolygonShape2());
		patternHandlers = dictionary2;
	}

	internal static FormatRegistry GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Two substring checks run first, so names containing those keys anywhere still match.
	/// Otherwise the key is the text before the first space ("abc def" gives "abc"), and an unknown
	/// key gives a TableNameRecord. A null name throws NullReferenceException.
	/// </summary>
	public ColorEntry Create(string name, ParsedVersion version)
	{
		if (name.Contains(StringDecoder.DecodeString(312957498)))
		{
			return new TextLines();
		}
		if (name.Contains(StringDecoder.DecodeString(312958410)))
		{
			return new NameProvider();
		}
		string key = name.Split(' ', StringSplitOptions.None)[0];
		if (!handlers.TryGetValue(key, out var value))
		{
			return new TableNameRecord();
		}
		return value(version);
	}

	/// <summary>
	/// Uses the first pattern key found in text and sets match to the text from that key up to the
	/// next terminator string. If the terminator is missing, IndexOf returns -1, the length goes
	/// negative and Substring throws ArgumentOutOfRangeException; when no key matches, match and
	/// the result are both null.
	/// </summary>
	public ColorEntry CreateFromMatch(string text, ParsedVersion version, out string match)
	{
		foreach (KeyValuePair<string, HandlerFactory> item in patternHandlers)
		{
			if (!text.Contains(item.Key))
			{
				continue;
			}
			int startIndex = text.IndexOf(item.Key, StringComparison.InvariantCulture);
			match = text.Substring(startIndex, text.IndexOf(StringDecoder.DecodeString(312678069), startIndex, StringComparison.InvariantCulture) - startIndex);
			return item.Value(version);
		}
		match = null;
		return null;
	}
}
internal abstract class PaintOperationBase : ShapeBase2
{
	/// <summary>
	/// Each array is stored by reference, so later changes the caller makes to it are seen here.
	/// </summary>
	protected readonly float[] primaryValues;

	protected readonly FloatBufferProcessor valueProcessor;

	protected readonly float[] secondaryValues;

	protected readonly bool[] flags;

	internal PaintOperationBase(float[] floatArray, FloatBufferProcessor floatCollection, float[] floatArray2, bool[] boolArray, PropertyDictionary properties)
		: base(properties)
	{
		primaryValues = floatArray;
		valueProcessor = floatCollection;
		secondaryValues = floatArray2;
		flags = boolArray;
	}

	/// <summary>
	/// Paints the current path, or the clipping path when the current one has no children. Both are
	/// cloned, so SetBrush and the subpath closing leave the state's own paths untouched, and a
	/// null brush from CreateSegment means nothing is drawn.
	/// </summary>
	public override void ApplyVisitor(GraphicsState5 state)
	{
		CompositeShape path = ((state.GetCurrentPath().ChildCount() != 0) ? state.GetCurrentPath().Clone() : state.ClippingPath.Clone());
		BrushDescriptor brush = CreateSegment(state, path);
		if (brush != null)
		{
			path.SetBrush(brush);
			PathContainerHelpers.CloseAllSubpaths(path);
			state.RenderPath(path);
		}
	}
}
