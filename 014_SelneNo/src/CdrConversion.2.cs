/// <summary>
/// Converts CDR drawing data into rendering objects: coordinates into pixel points, fills into
/// solid, gradient or image brushes, outlines into pens, and stored bitmaps, masks and patterns
/// into BMP-encoded streams. CreateFillBrush picks a brush by fill type and hands gradients to
/// CreateGradientBrush and image-like fills to CreateImageBrush. CreateImageBrush gets its image
/// from CreateBitmapStream, CreatePatternStream or RasterizeAndMeasure, then copies the bytes into
/// a tiled texture brush. ReadBitmapHeader and ReadBitmapData parse bitmap records from a
/// CdrBinaryReader and store the pixels in the bitmap's content buffer behind a generated BMP
/// header. Buffers are sized through the caller's MemoryTracker.
/// </summary>
internal static class CdrConversion
{
	/// <summary>
	/// Returns 64 when the tracker reports no positive limit, and otherwise the limit capped at 64.
	/// A limit of 10 gives 10, while 0, -1 and 200 all give 64. The limit is queried twice, so both
	/// calls must return the same value.
	/// </summary>
	public static int GetClampedCount(MemoryTracker memoryTracker)
	{
		return (memoryTracker.GetMemoryLimit() <= 0) ? 64 : System.Math.Min(memoryTracker.GetMemoryLimit(), 64);
	}

	/// <summary>
	/// Loads the image and rasterizes it into output as a bitmap with relative positioning and
	/// anti-aliasing, then returns the image size. The cast to VectorImage throws
	/// InvalidCastException when the input does not load as a vector image.
	/// </summary>
	public static SelneNo.Size RasterizeAndMeasure(System.IO.Stream input, System.IO.Stream output)
	{
		using (SelneNo.Image image = SelneNo.Image.Load(input))
		{
			SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions = new SelneNo.ImageOptions.CmxRasterizationOptions
			{
				Positioning = SelneNo.ImageOptions.PositioningTypes.Relative,
				SmoothingMode = SelneNo.SmoothingMode.AntiAlias
			};
			VectorRasterizationHelper.SaveAsBitmap((SelneNo.VectorImage)image, vectorRasterizationOptions, output);
			// The size is read inside the using block, before the image is disposed.
			return image.Size;
		}
	}

	/// <summary>
	/// Scales by 96 with no rounding, so 0.5 becomes 48 and 2.25 becomes 216.
	/// </summary>
	internal static float ToPixels(double value)
	{
		return (float)(value * 96.0);
	}

	internal static SelneNo.PointF ToPointF(SelneNo.FileFormats.Cdr.Types.PointD point)
	{
		// Y is negated after scaling, which flips the vertical axis: the point (1, 2) maps to (96,
		// -192).
		return new SelneNo.PointF(ToPixels(point.X), -ToPixels(point.Y));
	}

	internal static SelneNo.PointF[] ToPointFArray(SelneNo.FileFormats.Cdr.Types.PointD[] points)
	{
		// The result keeps the input's length and order; a null array throws when Length is read.
		SelneNo.PointF[] result = new SelneNo.PointF[points.Length];
		int index = 0;
		foreach (SelneNo.FileFormats.Cdr.Types.PointD point in points)
		{
			result[index++] = ToPointF(point);
		}
		return result;
	}

	internal static BrushBase CreateFillBrush(SelneNo.FileFormats.Cdr.Objects.CdrFill fill, SelneNo.RectangleF bounds, Transform2D transform, MemoryTracker memoryTracker)
	{
		// A null fill, a None fill and a solid fill with no colors all give a null brush, which
		// means nothing is painted.
		if (fill == null)
		{
			return null;
		}
		SelneNo.FileFormats.Cdr.Enum.CdrFillType fillType = fill.FillType;
		switch (fillType)
		{
		// Every fill type not listed below lands here and becomes a solid brush. It uses Color1,
		// or Color2 when Color1 is null, and gives no brush when neither color is set.
		default:
		{
			SelneNo.FileFormats.Cdr.Types.CdrColor cdrColor = fill.Color1 ?? fill.Color2;
			if (cdrColor == null)
			{
				return null;
			}
			return new SolidBrushHolder(ToColor(cdrColor.RgbColorValue));
		}
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.None:
			return null;
		// Gradients depend only on the fill and the bounds; the transform and the tracker are not
		// passed on.
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.Gradient:
			return CreateGradientBrush(fill, bounds);
		// All five image-like types share one path. CreateImageBrush then picks the bitmap,
		// pattern or vector-pattern source from the fill type.
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.Bitmap:
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.Pattern:
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.Pattern1:
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.FullColor:
		case SelneNo.FileFormats.Cdr.Enum.CdrFillType.Texture:
			return CreateImageBrush(fill, bounds, transform, memoryTracker);
		}
	}

	/// <summary>
	/// Builds a solid pen from the outline color. Its width is converted by ToPixels and multiplied
	/// by scale, so a width of 0.01 at scale 2 gives 1.92.
	/// </summary>
	internal static PenStyle2 CreatePen(SelneNo.FileFormats.Cdr.Objects.CdrOutline outline, Transform2D transform, float scale)
	{
		if (outline == null)
		{
			return null;
		}
		// Line type 1 and widths of zero or less give no pen, so callers must treat null as no
		// stroke.
		if (outline.LineType == 1 || outline.LineWidth <= 0.0)
		{
			return null;
		}
		PenStyle2 pen = new PenStyle2(ToColor(outline.Color.RgbColorValue), ToPixels(outline.LineWidth) * scale);
		if (outline.DashArray != null && outline.DashArray.Count > 0)
		{
			// The dash values are copied one by one as they stand, without ToPixels scaling.
			pen.SetDashPattern(new float[outline.DashArray.Count]);
			for (int i = 0; i < outline.DashArray.Count; i++)
			{
				pen.GetDashPattern()[i] = outline.DashArray[i];
			}
		}
		return pen;
	}

	internal static PenStyle2 CreatePen(SelneNo.FileFormats.Cdr.Objects.CdrOutline outline, Transform2D transform)
	{
		return CreatePen(outline, transform, 1f);
	}

	internal static ArgbColor ToColor(int value)
	{
		// Unpacks the int from the top byte down as alpha, red, green and blue, so 0x80FF0000
		// gives A=128, R=255, G=0 and B=0. Masking each shifted value with 0xFF keeps the sign
		// extension of a negative value out of the alpha byte.
		return ArgbColor.FromArgb(value >> 24 & 0xFF, value >> 16 & 0xFF, value >> 8 & 0xFF, value & 0xFF);
	}

	internal static int ParseIntOrDefault(string text, int defaultValue)
	{
		// When parsing fails, TryParse leaves result at 0, so the default replaces it here; null
		// or empty text also takes the default.
		if (!int.TryParse(text, out var result))
		{
			result = defaultValue;
		}
		return result;
	}

	/// <summary>
	/// Encodes a CDR bitmap as an in-memory BMP: a BmpCodec header followed by the pixel data, in a
	/// buffer sized through memoryTracker.
	/// </summary>
	internal static System.IO.Stream CreateBitmapStream(SelneNo.FileFormats.Cdr.Objects.CdrBmp bitmap, SelneNo.FileFormats.Cdr.Objects.CdrBmp mask, MemoryTracker memoryTracker, StreamContainerMap containers, float opacity)
	{
		SelneNo.FileFormats.Cdr.Objects.CdrBmp cdrBmp = null;
		byte alpha = byte.MaxValue;
		// A mask with content takes priority, and then opacity is ignored and alpha stays 255.
		// Otherwise an opacity below 1 becomes one alpha value for the whole image: 0.5 gives
		// 127.5, which Math.Round rounds to the even value 128.
		if (mask != null && mask.Content != null)
		{
			cdrBmp = mask;
		}
		else if (opacity < 1f)
		{
			alpha = (byte)System.Math.Round(255f * opacity);
		}
		// The mask is applied only when it is an 8-bit, color model 99 mask. A mask with content
		// in any other format still turns off the 24-bit path below, but it is then ignored and
		// the result is a plain 32-bit image.
		bool hasMask = mask != null && mask.Content != null && mask.ColorModel == 99 && mask.Bpp == 8;
		byte[] header;
		// An opaque, unmasked color model 1 bitmap is copied byte for byte behind a 24-bit header,
		// with no conversion.
		if (bitmap.ColorModel == 1 && cdrBmp == null && alpha == byte.MaxValue)
		{
			header = BmpCodec.CreateInfoHeader(bitmap.Width, bitmap.Height, 24, null, bitmap.Content.Buffer.Count);
			ByteBufferHolder buffer = ByteBufferHolder.Create(memoryTracker, bitmap.Content.Buffer.GetLongLength() + header.Length);
			buffer.Buffer.GetWriteBlock()(0L, header, 0, header.Length);
			buffer.Buffer.CopyFrom(bitmap.Content.Buffer, header.Length, bitmap.Content.Buffer.GetLongLength());
			return GetStream(buffer);
		}
		// Computed in long so that large dimensions cannot overflow int; 100 by 50 gives 20000
		// bytes of 32-bit pixels.
		long pixelDataSize = (long)bitmap.Width * (long)bitmap.Height * 4L;
		// The V4 header is used whenever transparency is involved, through the mask or a constant
		// alpha; otherwise a basic 32-bit info header is enough.
		if (hasMask || alpha != byte.MaxValue)
		{
			header = BmpCodec.CreateV4Header(bitmap.Width, bitmap.Height, pixelDataSize);
		}
		else
		{
			header = BmpCodec.CreateInfoHeader(bitmap.Width, bitmap.Height, 32, null, pixelDataSize);
		}
		ByteBufferHolder holder = ByteBufferHolder.Create(memoryTracker, pixelDataSize + header.Length);
		holder.Buffer.GetWriteBlock()(0L, header, 0, header.Length);
		// Pixels are converted into the buffer just after the header. The mask is applied
		// afterwards, so it acts on the converted pixels.
		ColorConverter4.CopyBitmapPixels(bitmap, holder, alpha, header.Length, containers);
		if (hasMask)
		{
			CdrPathBuilder.ApplyMask(holder, cdrBmp, header.Length);
		}
		return GetStream(holder);
	}

	/// <summary>
	/// Reads the fixed header fields in stream order, skipping gaps of 4, 4 and 32 bytes, and
	/// returns the int read after BytesPerLine. The stream must already be positioned at the
	/// header.
	/// </summary>
	internal static int ReadBitmapHeader(CdrBinaryReader reader, SelneNo.FileFormats.Cdr.Objects.CdrBmp bitmap, bool skipPalette)
	{
		bitmap.ColorModel = reader.ReadInt32();
		reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
		bitmap.Width = reader.ReadInt32();
		bitmap.Height = reader.ReadInt32();
		reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
		bitmap.Bpp = reader.ReadInt32();
		bitmap.BytesPerLine = reader.ReadInt32();
		int result = reader.ReadInt32();
		reader.GetStream().Seek(32L, System.IO.SeekOrigin.Current);
		// A palette follows only for bitmaps below 24 bits per pixel whose color model is neither
		// 5 nor 6, and only when the caller has not asked to skip it.
		if (bitmap.Bpp < 24 && bitmap.ColorModel != 5 && bitmap.ColorModel != 6 && !skipPalette)
		{
			reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
			ushort paletteSize = (ushort)reader.ReadInt16();
			// Each entry takes three bytes, so the declared count is cut to what the remaining
			// data can hold: 256 entries with 30 bytes left becomes 10.
			if ((long)(uint)paletteSize > reader.GetRemainingLength() / 3)
			{
				paletteSize = (ushort)(reader.GetRemainingLength() / 3);
			}
			bitmap.Palette = new int[(int)paletteSize];
			for (int i = 0; i < paletteSize; i++)
			{
				byte red = reader.ReadByteValue();
				byte green = reader.ReadByteValue();
				byte blue = reader.ReadByteValue();
				// Each entry is packed with red in the low byte and blue in bits 16 to 23, with no
				// alpha.
				bitmap.Palette[i] = red | (green << 8) | (blue << 16);
			}
		}
		return result;
	}

	/// <summary>
	/// Fills bitmap.Content from the stream at its current position, then may apply a mask read
	/// from the absolute position maskOffset. A maskOffset of 0 or less means there is no mask. The
	/// bitmap's header fields must already be read.
	/// </summary>
	internal static void ReadBitmapData(CdrBinaryReader reader, SelneNo.FileFormats.Cdr.Objects.CdrBmp bitmap, CdrReader cdrReader, long maskOffset, long length)
	{
		bool hasMask = maskOffset > 0;
		SelneNo.FileFormats.Cdr.Objects.CdrBmp cdrBmp = (hasMask ? new SelneNo.FileFormats.Cdr.Objects.CdrBmp() : null);
		byte alpha = byte.MaxValue;
		long pixelDataSize = (long)bitmap.Width * (long)bitmap.Height * 4L;
		if (bitmap.GetOpacity() < 1f)
		{
			alpha = (byte)System.Math.Round(255f * bitmap.GetOpacity());
		}
		// Files with a version below 500 keep length raw bytes, with no BMP header and no
		// conversion, mask or opacity handling.
		if (cdrReader.Version < 500)
		{
			bitmap.Content.Buffer.ReadFrom(reader.GetStream(), 0L, length, 16384);
			return;
		}
		// Opaque, unmasked color model 1 data gets a 24-bit header and is then read in unchanged.
		if (bitmap.ColorModel == 1 && !hasMask && alpha == byte.MaxValue)
		{
			byte[] rgbHeader = BmpCodec.CreateInfoHeader(bitmap.Width, bitmap.Height, 24, null, length);
			bitmap.AllocateContent(length + rgbHeader.Length);
			bitmap.Content.Buffer.GetWriteBlock()(0L, rgbHeader, 0, rgbHeader.Length);
			bitmap.Content.Buffer.ReadFrom(reader.GetStream(), rgbHeader.Length, length, 16384);
			return;
		}
		// Negative dimensions are rejected before they can make pixelDataSize negative; the two
		// earlier paths size their buffers from length instead.
		if (bitmap.Width < 0 || bitmap.Height < 0)
		{
			throw new System.IO.InvalidDataException();
		}
		byte[] header = ((!hasMask && alpha == byte.MaxValue) ? BmpCodec.CreateInfoHeader(bitmap.Width, bitmap.Height, 32, null, pixelDataSize) : BmpCodec.CreateV4Header(bitmap.Width, bitmap.Height, pixelDataSize));
		bitmap.AllocateContent(pixelDataSize + (long)header.Length);
		bitmap.Content.Buffer.GetWriteBlock()(0L, header, 0, header.Length);
		ColorConverter4.CopyBitmapPixelsFromStream(reader.GetStream(), bitmap, alpha, header.Length, cdrReader.GetStreamContainers());
		if (hasMask)
		{
			// The mask is read after the pixels because this seek moves the stream away from the
			// pixel data. The 14 bytes skipped come before the mask's header, and the mask's
			// palette is skipped.
			reader.GetStream().Seek(maskOffset, System.IO.SeekOrigin.Begin);
			reader.GetStream().Seek(14L, System.IO.SeekOrigin.Current);
			ReadBitmapHeader(reader, cdrBmp, true);
			// Masks in any other format are read but not applied.
			if (cdrBmp.ColorModel == 99 && cdrBmp.Bpp == 8)
			{
				CdrPathBuilder.ApplyMask(reader.GetStream(), cdrBmp, bitmap, header.Length);
			}
		}
	}

	/// <summary>
	/// Returns the buffer's own stream when its storage is a StreamBuffer, otherwise wraps the
	/// buffer's array in a MemoryStream, and otherwise returns null. This method does not set the
	/// stream's position; CreateImageBrush sets Position to 0 before reading.
	/// </summary>
	internal static System.IO.Stream GetStream(ByteBufferHolder holder)
	{
		if (holder.Buffer.GetStorage() is StreamBuffer<byte>)
		{
			return ((StreamBuffer<byte>)holder.Buffer.GetStorage()).GetStream();
		}
		if (holder.Buffer.GetArray() != null)
		{
			return new System.IO.MemoryStream(holder.Buffer.GetArray());
		}
		return null;
	}

	internal static System.IO.Stream CreatePatternStream(SelneNo.FileFormats.Cdr.Objects.CdrPattern pattern, MemoryTracker memoryTracker, int foreColor, int backColor)
	{
		// The foreground and background are both stored in BGRA order.
		byte alpha = (byte)(foreColor >> 24);
		byte red = (byte)(foreColor >> 16);
		byte green = (byte)(foreColor >> 8);
		byte blue = (byte)foreColor;
		// In a 1-bit BMP, pixels with bit value 0 take the first (foreground) entry and pixels
		// with bit value 1 take the second (background) entry.
		byte[] paletteData = new byte[8]
		{
			blue,
			green,
			red,
			alpha,
			(byte)backColor,
			(byte)(backColor >> 8),
			(byte)(backColor >> 16),
			(byte)(backColor >> 24)
		};
		// The pattern's bits are copied unchanged behind an OS/2 header with the two-color
		// palette; width and height are narrowed to short.
		byte[] header = BmpCodec.CreateOs2Header((short)pattern.Width, (short)pattern.Height, 1, paletteData, pattern.Content.Buffer.Count);
		ByteBufferHolder holder = ByteBufferHolder.Create(memoryTracker, pattern.Content.Buffer.GetLongLength() + header.Length);
		holder.Buffer.GetWriteBlock()(0L, header, 0, header.Length);
		holder.Buffer.CopyFrom(pattern.Content.Buffer, header.Length, pattern.Content.Buffer.GetLongLength());
		return GetStream(holder);
	}

	/// <summary>
	/// Builds a path with a single figure whose only geometry is an EllipticalArc built from the
	/// rectangle. The radial gradient cases use this path as the brush boundary.
	/// </summary>
	internal static Aspose.Rendering.GarmenixPath CreateRectanglePath(SelneNo.RectangleF rectangle)
	{
		EllipticalArc pathPoints = new EllipticalArc(GraphicsConversions.ToDrawing(rectangle));
		Aspose.Rendering.GarmenixPathFigure garmenixPathFigure = new Aspose.Rendering.GarmenixPathFigure();
		garmenixPathFigure.AddGeometry(pathPoints);
		Aspose.Rendering.GarmenixPath garmenixPath = new Aspose.Rendering.GarmenixPath(null);
		garmenixPath.AddChild(garmenixPathFigure);
		return garmenixPath;
	}

	/// <summary>
	/// Builds a linear or path gradient brush from the fill's gradient. Returns null when the fill
	/// has no gradient or its type is not 1 to 4.
	/// </summary>
	private static BrushBase CreateGradientBrush(SelneNo.FileFormats.Cdr.Objects.CdrFill fill, SelneNo.RectangleF bounds)
	{
		SelneNo.FileFormats.Cdr.Types.CdrGradient gradient = fill.Gradient;
		if (gradient == null)
		{
			return null;
		}
		// The stored angle is converted from radians to degrees for RotateAt, so π/2 gives 90.
		double angle = (double)gradient.Angle * 180.0 / System.Math.PI;
		// A negative extent is normalized by moving the origin, so Left 10 with Width -4 becomes
		// Left 6 with Width 4.
		if ((double)bounds.Width < 0.0)
		{
			float width = bounds.Width;
			bounds.Left += width;
			bounds.Width = System.Math.Abs(width);
		}
		if ((double)bounds.Height < 0.0)
		{
			float height = bounds.Height;
			bounds.Top += height;
			bounds.Height = System.Math.Abs(height);
		}
		// MidPoint places the center as a fraction of the width and height, so 0.5 puts it in the
		// middle of the box.
		SelneNo.PointF centerPoint = new SelneNo.PointF((float)((double)bounds.X + (double)bounds.Width * gradient.MidPoint), (float)((double)bounds.Y + (double)bounds.Height * gradient.MidPoint));
		Transform2D transform = new Transform2D();
		GradientBrush2 brush = null;
		switch (gradient.Type)
		{
		case 1:
		{
			// Type 1 rotates a horizontal linear gradient about the center. The brush rectangle is
			// the union of the original bounds and the rotated bounds, so the gradient is defined
			// over the rotated area.
			transform.RotateAt((float)angle, GraphicsConversions.ToDrawing(centerPoint));
			System.Drawing.RectangleF rect = GraphicsConversions.ToDrawing(bounds);
			bounds = SelneNo.RectangleF.Union(GraphicsConversions.ToAspose(transform.TransformRectangle(rect)), bounds);
			brush = new LinearGradientBrush2(GraphicsConversions.ToDrawing(bounds), 0.0, false);
			brush.SetTransform(transform);
			break;
		}
		case 2:
		case 3:
		{
			// Types 2 and 3 widen the box to its diagonal, keep its aspect ratio and center it on
			// the original. For 30 by 40 this gives an aspect of 0.75, a diagonal of 50 and a
			// height of 66.67, shifted 10 left and 13.33 up.
			float aspectRatio = bounds.Width / bounds.Height;
			float diagonal = (float)System.Math.Sqrt((double)(bounds.Width * bounds.Width + bounds.Height * bounds.Height));
			float scaledHeight = diagonal / aspectRatio;
			SelneNo.RectangleF rectangle = new SelneNo.RectangleF(bounds.X - (diagonal - bounds.Width) / 2f, bounds.Y - (scaledHeight - bounds.Height) / 2f, diagonal, scaledHeight);
			// The center is recomputed against the enlarged rectangle, so MidPoint stays relative
			// to the path actually used.
			centerPoint = new SelneNo.PointF((float)((double)rectangle.X + (double)rectangle.Width * gradient.MidPoint), (float)((double)rectangle.Y + (double)rectangle.Height * gradient.MidPoint));
			brush = new PathGradientBrush2(CreateRectanglePath(rectangle), GraphicsConversions.ToDrawing(centerPoint));
			brush.SetWrapMode(GraphicsConversions.ToDrawing(SelneNo.WrapMode.Clamp));
			break;
		}
		case 4:
			// Type 4 uses the bounds rectangle itself as the path, with the center taken from the
			// original bounds.
			brush = new PathGradientBrush2(Aspose.Rendering.GarmenixPath.CreateRectangle(GraphicsConversions.ToDrawing(bounds), null), GraphicsConversions.ToDrawing(centerPoint));
			brush.SetWrapMode(GraphicsConversions.ToDrawing(SelneNo.WrapMode.Clamp));
			break;
		}
		if (brush == null)
		{
			return null;
		}
		ColorStop[] stops = new ColorStop[gradient.Stops.Count];
		for (int i = 0; i < stops.Length; i++)
		{
			stops[i] = new ColorStop(ToColor(gradient.Stops[i].Color.RgbColorValue), (float)gradient.Stops[i].Offset);
		}
		// The last stop is forced to position 1, so the last color ends exactly at position 1.
		if (stops[stops.Length - 1].GetPosition() != 1f)
		{
			stops[stops.Length - 1].SetPosition(1f);
		}
		brush.SetColorStops(stops);
		return brush;
	}

	/// <summary>
	/// Builds a tiled texture brush from the document resource that the fill's Id names. Bitmap and
	/// Texture fills use bitmaps, Pattern and Pattern1 fills use patterns, and FullColor fills use
	/// vector patterns. Returns null when there is no image fill or the Id is missing from the
	/// matching dictionary.
	/// </summary>
	private static ImageTextureBrush CreateImageBrush(SelneNo.FileFormats.Cdr.Objects.CdrFill fill, SelneNo.RectangleF bounds, Transform2D transform, MemoryTracker memoryTracker)
	{
		SelneNo.FileFormats.Cdr.Types.CdrImageFill imageFill = fill.ImageFill;
		if (imageFill == null)
		{
			return null;
		}
		int id = imageFill.Id;
		ArgbColor[] colors = null;
		Transform2D imageTransform = new Transform2D();
		System.IO.Stream imageStream;
		if ((fill.FillType == SelneNo.FileFormats.Cdr.Enum.CdrFillType.Bitmap || fill.FillType == SelneNo.FileFormats.Cdr.Enum.CdrFillType.Texture) && fill.Document.Bmps.ContainsKey(id))
		{
			imageStream = CreateBitmapStream(fill.Document.Bmps[id], fill.Document.BmpMasks.ContainsKey(id) ? fill.Document.BmpMasks[id] : null, memoryTracker, fill.Document.GetStreamContainers(), 1f);
			// The image is translated in Y by the bounds height minus the bitmap height, so bounds
			// 200 high and a bitmap 50 high give an offset of 150.
			imageTransform.Translate(0f, bounds.Height - fill.Document.Bmps[id].Height, System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		else if ((fill.FillType == SelneNo.FileFormats.Cdr.Enum.CdrFillType.Pattern || fill.FillType == SelneNo.FileFormats.Cdr.Enum.CdrFillType.Pattern1) && fill.Document.Patterns.ContainsKey(id))
		{
			// Pattern fills need both Color1 and Color2. Their values feed the palette and also
			// the color list passed to SetColors, in the order black, Color1, white, Color2.
			imageStream = CreatePatternStream(fill.Document.Patterns[id], memoryTracker, fill.Color1.RgbColorValue, fill.Color2.RgbColorValue);
			colors = new ArgbColor[4]
			{
				ArgbColor.ColorFF000000,
				ToColor(fill.Color1.RgbColorValue),
				ArgbColor.ColorFFFFFFFF,
				ToColor(fill.Color2.RgbColorValue)
			};
		}
		else
		{
			if (fill.FillType != SelneNo.FileFormats.Cdr.Enum.CdrFillType.FullColor || !fill.Document.VectorPatterns.ContainsKey(id))
			{
				return null;
			}
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(fill.Document.VectorPatterns[id].Data))
			{
				System.IO.MemoryStream rasterStream = new System.IO.MemoryStream();
				SelneNo.Size size = RasterizeAndMeasure(stream, rasterStream);
				// Vector patterns start from a transform built from the six components of the
				// caller's transform. They then get the same height offset, computed from the
				// rasterized size.
				imageTransform = new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, transform.OffsetX, transform.OffsetY);
				imageTransform.Translate(0f, bounds.Height - (float)size.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
				imageStream = rasterStream;
			}
		}
		// The stream is disposed once its bytes are copied. It is rewound first because
		// RasterizeAndMeasure leaves the raster stream at its end.
		using (System.IO.Stream ownedStream = imageStream)
		{
			ownedStream.Position = 0L;
			byte[] imageData = ImageFormatDetector.ToByteArray(ownedStream);
			ImageTextureBrush brush = new ImageTextureBrush(imageData, GraphicsConversions.ToDrawing(SelneNo.WrapMode.Tile));
			brush.SetTransform(imageTransform);
			brush.SetColors(colors);
			return brush;
		}
	}
}
