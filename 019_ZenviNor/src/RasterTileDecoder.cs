/*
 * Renders a rectangle of a raster image in tiles and converts the pixels to a target colour setup
 * as needed. The constructor fixes the target options and decides once whether the source and
 * target colour models differ. SetBounds asks the encoder for pixel data covering the requested
 * bounds. DecodeTiles then walks the buffer's segments, turns each into a tile in absolute
 * coordinates, and converts its bytes through an extractor from CreateExtractor. Each tile is then
 * passed to the render options. CreateExtractor picks a colour transformer by source model: CMYK
 * and YCCK use colour profiles, other models use a registry converter, and a plain writer copies
 * data when no conversion is needed.
 */
using System;
using ZenviNor;

internal sealed class RasterTileDecoder : IBoundsAware
{
	private readonly RasterEncoder encoder;

	private readonly IRenderOptions2 renderOptions;

	private readonly IImageSourceHolder sourceHolder;

	private readonly RenderOptions6 targetOptions;

	private readonly IArrayProvider<byte> arrayProvider;

	/// <summary>
	/// True only when a target was supplied and its colour model differs from the encoder's own.
	/// </summary>
	private readonly bool needsConversion;

	private object tag;

	public RasterTileDecoder(RasterEncoder rasterEncoder, IRenderOptions2 options, RenderOptions6 target, IImageSourceHolder holder, EntityAppearance appearance)
	{
		encoder = rasterEncoder;
		renderOptions = options;
		sourceHolder = holder;
		// With no target, the encoder's own pen options serve as the target and no conversion
		// happens.
		if (target == null)
		{
			targetOptions = encoder.GetPen();
			needsConversion = false;
		}
		else
		{
			targetOptions = target;
			needsConversion = !(encoder.GetPen().GetExportSettings().GetColorModel() == target.GetExportSettings().GetColorModel());
		}
		if (appearance != null)
		{
			ApplyTag(appearance);
		}
		// One provider serves every extractor this instance creates; it may hand out arrays larger
		// than requested.
		arrayProvider = ArrayFactory3<byte>.Create(ArraySizeMode.ExactOrGreaterSize);
	}

	public void SetBounds(Rectangle bounds)
	{
		// The product is computed as long so large bounds don't overflow int: 50000 × 50000 × 4 is
		// 10,000,000,000. A limit of zero or less skips the check.
		if (MemoryUtility.GetMemoryLimit() > 0 && (long)bounds.Width * bounds.Height * 4L > MemoryUtility.GetMemoryLimit())
		{
			throw new OutOfMemoryException();
		}
		// The pixel source is reset before each encode, so repeated calls don't continue from
		// where the last one stopped.
		encoder.GetPalette().GetPixelSource().Reset();
		try
		{
			encoder.Encode(encoder.GetPalette().GetPixelSource(), bounds);
			// Bounds serve as both area and origin, so the region that CreateExtractor offsets
			// starts at (0, 0).
			DecodeTiles(encoder.PixelData(), encoder.BitDepth(), bounds, bounds);
		}
		finally
		{
			// The encoded pixel data is disposed even when decoding throws; ?. covers the case
			// where none was produced.
			encoder.PixelData()?.Dispose();
		}
	}

	private void DecodeTiles(PixelBuffer8<byte> buffer, int bytesPerPixel, Rectangle area, Rectangle origin)
	{
		PixelExtractor extractor = CreateExtractor(area, origin);
		foreach (BufferSegment3<byte> segment in buffer.GetSegments(true))
		{
			// Segment bounds are relative to the area, so the area's corner is added to place the
			// tile absolutely.
			int left = area.Left + segment.Bounds.Left;
			int top = area.Top + segment.Bounds.Top;
			// Segment width counts bytes, so dividing by bytesPerPixel gives pixels: 300 bytes at
			// 3 gives 100.
			Rectangle tileBounds = new Rectangle(left, top, segment.Bounds.Width / bytesPerPixel, segment.Bounds.Height);
			// Segment data is local to the segment, so extraction uses a rectangle anchored at the
			// origin.
			byte[] data = extractor.ExtractRegion(segment.Data, new Rectangle(Point.Empty, tileBounds.Size));
			// Passes the tile's top-left corner and its exclusive bottom-right corner (Right,
			// Bottom).
			renderOptions.SetBounds(tileBounds, data, tileBounds.Location, new Point(tileBounds.Right, tileBounds.Bottom));
		}
	}

	private PixelExtractor CreateExtractor(Rectangle area, Rectangle origin)
	{
		Rectangle rectangle = area;
		// Makes the area relative to the origin rectangle, the coordinate space the transformers'
		// row strides are based on.
		rectangle.Offset(-origin.X, -origin.Y);
		ColorValue sourceColor = encoder.GetPen().GetExportSettings();
		ColorValue targetColor = targetOptions.GetExportSettings();
		int[] bitsPerComponent = new int[sourceColor.GetComponentCount()];
		for (int index = 0; index < bitsPerComponent.Length; index++)
		{
			bitsPerComponent[index] = 8;
		}
		// Rebuilds the source description with 8 bits for every component and keeps its model and
		// name.
		sourceColor = new ColorValue(bitsPerComponent, sourceColor.GetColorModel(), sourceColor.GetName(), false);
		if (needsConversion)
		{
			if (sourceColor.GetColorModel() == ColorType3.Cmyk)
			{
				// Profiles come from the holder's sources when they are present and the holder
				// isn't disabled; otherwise the embedded defaults are used.
				StreamContainer sourceProfile = new StreamContainer((sourceHolder.GetFallbackSource() != null && !sourceHolder.IsDisabled()) ? sourceHolder.GetFallbackSource().Stream : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
				StreamContainer targetProfile = new StreamContainer((sourceHolder.GetTargetSource() != null && !sourceHolder.IsDisabled()) ? sourceHolder.GetTargetSource().Stream : EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
				try
				{
					InvertedColorTransformer transformer = new InvertedColorTransformer();
					// Source stride is origin width × source components; target stride is region
					// width × target components.
					transformer.Configure(origin.Width, origin.Height, origin.Width * sourceColor.GetComponentCount(), null, sourceColor, rectangle, null, targetColor, rectangle.Width * targetColor.GetComponentCount(), ColorConverter3.DeviceDependentColor, null, null, 0, tag);
					transformer.Initialize(sourceProfile, targetProfile, false, false);
					return new PixelExtractor(transformer, targetColor.GetComponentCount(), origin.Width, arrayProvider);
				}
				finally
				{
					ImageCache cache = ImageCache.GetInstance();
					cache.ReleaseContainer(sourceProfile);
					cache.ReleaseContainer(targetProfile);
				}
			}
			// The YCCK path mirrors the CMYK one, with the same profile choice, strides and
			// release, but a different transformer.
			if (sourceColor.GetColorModel() == ColorType3.Ycck)
			{
				StreamContainer sourceProfile2 = new StreamContainer((sourceHolder.GetFallbackSource() != null && !sourceHolder.IsDisabled()) ? sourceHolder.GetFallbackSource().Stream : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
				StreamContainer targetProfile2 = new StreamContainer((sourceHolder.GetTargetSource() != null && !sourceHolder.IsDisabled()) ? sourceHolder.GetTargetSource().Stream : EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
				try
				{
					RangeUtility transformer2 = new RangeUtility();
					transformer2.Configure(origin.Width, origin.Height, origin.Width * sourceColor.GetComponentCount(), null, sourceColor, rectangle, null, targetColor, rectangle.Width * targetColor.GetComponentCount(), ColorConverter3.DeviceDependentColor, null, null, 0, tag);
					transformer2.Initialize(sourceProfile2, targetProfile2, false, false);
					return new PixelExtractor(transformer2, targetColor.GetComponentCount(), origin.Width, arrayProvider);
				}
				finally
				{
					ImageCache cache2 = ImageCache.GetInstance();
					cache2.ReleaseContainer(sourceProfile2);
					cache2.ReleaseContainer(targetProfile2);
				}
			}
			// Other models that need conversion go through the registry converter, which also gets
			// the target's colour palette.
			return new PixelExtractor(ConverterRegistry.CreateConverter(origin.Width, origin.Height, sourceColor.GetComponentCount() * origin.Width, null, sourceColor, rectangle, targetOptions.GetColorPalette(), targetColor, rectangle.Width * targetColor.GetComponentCount(), ColorConverter3.DeviceDependentColor, null, null, 0, tag), targetColor.GetComponentCount(), origin.Width, arrayProvider);
		}
		// No conversion is needed: the plain writer uses the same strides and region as the
		// converting paths.
		PlainRasterWriter writer = new PlainRasterWriter();
		writer.Configure(origin.Width, origin.Height, origin.Width * sourceColor.GetComponentCount(), null, sourceColor, rectangle, null, targetColor, rectangle.Width * targetColor.GetComponentCount(), ColorConverter3.DeviceDependentColor, null, null, 0, tag);
		return new PixelExtractor(writer, targetColor.GetComponentCount(), origin.Width, arrayProvider);
	}

	private void ApplyTag(EntityAppearance appearance)
	{
		// The stored tag is passed to each transformer's Configure call.
		tag = appearance.GetTag();
	}
}
