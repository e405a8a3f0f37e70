/*
 * Draws a tree of rendering nodes onto a System.Drawing Graphics by acting as its visitor:
 * RenderNode switches the target to point units at scale 1, then node.Accept calls back the Enter
 * and Leave methods here. Canvas, path and glyph nodes push their transform and clip onto two
 * stacks on entry and pop them on exit, so each subtree draws in its own coordinate space. Path
 * geometry is collected in pathGeometry between EnterPath and LeavePath, then filled and stroked
 * when the path is left. Raster items go through DrawImage, or, for four raster-op modes, are
 * blended byte by byte into OutputBitmap, and RenderNodeToSize and FitNodeScale wrap RenderNode
 * with an offset and scale matrix built from the caller's page units.
 */
using System;

internal partial class GraphicsRenderer : GarmenixRenderVisitor
{
	/// <summary>
	/// Top of a linked stack of stroke and fill settings, with one entry per open path. It is null
	/// when no path is open.
	/// </summary>
	private PathState pathState;

	/// <summary>
	/// Device bitmap that DrawImageBlended writes into directly. When it is null, the four
	/// raster-op blend modes draw nothing.
	/// </summary>
	public System.Drawing.Bitmap OutputBitmap;

	private System.Drawing.Graphics graphics;

	private static readonly System.Drawing.StringFormat stringFormat;

	/// <summary>
	/// Only valid while the using block in RenderNode is open, and EnterGlyphs creates its fonts
	/// through it.
	/// </summary>
	private TempFontLoader fontLoader;

	/// <summary>
	/// Collects figures and segments between EnterPath and LeavePath. Its wuu() result is the path
	/// that gets filled and stroked.
	/// </summary>
	private readonly PathGeometry pathGeometry = new PathGeometry();

	/// <summary>
	/// PushState pushes and PopState pops under the same two checks. The stacks stay balanced only
	/// if those checks give the same answer on entry and on exit.
	/// </summary>
	private readonly System.Collections.Stack transformStack = new System.Collections.Stack();

	private readonly System.Collections.Stack clipStack = new System.Collections.Stack();

	/// <summary>
	/// GenericTypographic would trim trailing spaces, so MeasureTrailingSpaces is added to keep
	/// them counted in text laid out with this format.
	/// </summary>
	static GraphicsRenderer()
	{
		stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
	}

	/// <summary>
	/// Rendering happens in points at page scale 1. The caller's unit and scale are restored in
	/// finally even if a visitor throws, and the font loader lives only for the duration of this
	/// call.
	/// </summary>
	public void RenderNode(Aspose.Rendering.GarmenixNode node, System.Drawing.Graphics target)
	{
		if (node == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724823));
		}
		if (target == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724802));
		}
		System.Drawing.GraphicsUnit pageUnit = target.PageUnit;
		target.PageUnit = System.Drawing.GraphicsUnit.Point;
		float pageScale = target.PageScale;
		target.PageScale = 1f;
		graphics = target;
		try
		{
			using (TempFontLoader loader = new TempFontLoader())
			{
				fontLoader = loader;
				node.Accept(this);
			}
		}
		finally
		{
			target.PageScale = pageScale;
			target.PageUnit = pageUnit;
		}
	}

	/// <summary>
	/// Renders with a transform that applies scale first, then the offset (x, y) given in the
	/// target's page units, then the target's existing transform. It returns size, taken as points,
	/// converted back to page units and multiplied by scale.
	/// </summary>
	public System.Drawing.SizeF RenderNodeToSize(Aspose.Rendering.GarmenixNode node, System.Drawing.SizeF size, System.Drawing.Graphics target, float x, float y, float scale)
	{
		if (node == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724809));
		}
		if (target == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724852));
		}
		if (scale <= 0f)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109724835));
		}
		// The offset matrix is built before RenderNode switches the page unit, so x, y and the
		// existing offset are read in the caller's units.
		System.Drawing.Drawing2D.Matrix matrix = CreateOffsetMatrix(target, x, y);
		matrix.Scale(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		System.Drawing.Drawing2D.Matrix transform = target.Transform;
		target.Transform = matrix;
		try
		{
			RenderNode(node, target);
		}
		finally
		{
			target.Transform = transform;
		}
		// This runs after the transform is restored, and RenderNode has already restored the unit
		// and scale, so the conversion uses the caller's settings.
		System.Drawing.PointF pointF = ConvertFromPoints(size.ToPointF(), target);
		return new System.Drawing.SizeF(pointF.X * scale, pointF.Y * scale);
	}

	/// <summary>
	/// Picks the largest uniform scale that fits size into width by height (in page units), renders
	/// with it and returns it. For example, in points at page scale 1, size 400x100 into 200x100
	/// gives scaleX 0.5 and scaleY 1, so the result is 0.5.
	/// </summary>
	public float FitNodeScale(Aspose.Rendering.GarmenixNode node, System.Drawing.SizeF size, System.Drawing.Graphics target, float x, float y, float width, float height)
	{
		if (node == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724846));
		}
		if (target == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109724885));
		}
		if (width <= 0f)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109724864));
		}
		if (height <= 0f)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109724879));
		}
		float result;
		System.Drawing.Drawing2D.Matrix matrix = CreateOffsetMatrix(target, x, y);
		float scaleX;
		float scaleY;
		System.Drawing.Drawing2D.Matrix transform;
		System.Drawing.PointF pointF = ConvertToPoints(new System.Drawing.PointF(width, height), target);
		scaleX = pointF.X / size.Width;
		scaleY = pointF.Y / size.Height;
		result = System.Math.Min(scaleX, scaleY);
		// Prepending makes the scale act before the offset translation, so x and y themselves are
		// not scaled.
		matrix.Scale(result, result, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		transform = target.Transform;
		target.Transform = matrix;
		RenderNode(node, target);
		target.Transform = transform;
		return result;
	}

	/// <summary>
	/// Copies the linear part of the target transform, converts its offset with ConvertToPoints,
	/// and prepends a translation by (x, y) converted the same way. This expresses the whole matrix
	/// for drawing at PageUnit Point and PageScale 1.
	/// </summary>
	private static System.Drawing.Drawing2D.Matrix CreateOffsetMatrix(System.Drawing.Graphics target, float x, float y)
	{
		System.Drawing.Drawing2D.Matrix transform = target.Transform;
		System.Drawing.PointF pointF = ConvertToPoints(new System.Drawing.PointF(transform.OffsetX, transform.OffsetY), target);
		float[] elements;
		System.Drawing.Drawing2D.Matrix result = new System.Drawing.Drawing2D.Matrix((elements = transform.Elements)[0], elements[1], elements[2], elements[3], pointF.X, pointF.Y);
		System.Drawing.PointF pointF2 = ConvertToPoints(new System.Drawing.PointF(x, y), target);
		result.Translate(pointF2.X, pointF2.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		return result;
	}

	/// <summary>
	/// Converts a value from the target's page unit into the unit RenderNode draws in. Inch and
	/// Millimeter go through their UnitConverter2 helpers, Pixel uses the device DPI, and Display
	/// uses 100 DPI when both axes are at least 300 DPI and the device DPI otherwise. Document uses
	/// 300, World and Point pass through unchanged, and the result is then multiplied by PageScale;
	/// any other unit throws InvalidOperationException.
	/// </summary>
	private static System.Drawing.PointF ConvertToPoints(System.Drawing.PointF point, System.Drawing.Graphics target)
	{
		switch (target.PageUnit)
		{
		case System.Drawing.GraphicsUnit.Inch:
			point.X = (float)UnitConverter2.aexf(point.X);
			point.Y = (float)UnitConverter2.aexf(point.Y);
			break;
		case System.Drawing.GraphicsUnit.Millimeter:
			point.X = (float)UnitConverter2.aexh(point.X);
			point.Y = (float)UnitConverter2.aexh(point.Y);
			break;
		case System.Drawing.GraphicsUnit.Pixel:
			point.X = (float)UnitConverter2.atss(point.X, target.DpiX);
			point.Y = (float)UnitConverter2.atss(point.Y, target.DpiY);
			break;
		case System.Drawing.GraphicsUnit.Display:
			if (target.DpiX >= 300f && target.DpiY >= 300f)
			{
				point.X = (float)UnitConverter2.atss(point.X, 100.0);
				point.Y = (float)UnitConverter2.atss(point.Y, 100.0);
			}
			else
			{
				point.X = (float)UnitConverter2.atss(point.X, target.DpiX);
				point.Y = (float)UnitConverter2.atss(point.Y, target.DpiY);
			}
			break;
		case System.Drawing.GraphicsUnit.Document:
			point.X = (float)UnitConverter2.atss(point.X, 300.0);
			point.Y = (float)UnitConverter2.atss(point.Y, 300.0);
			break;
		case System.Drawing.GraphicsUnit.World:
		case System.Drawing.GraphicsUnit.Point:
			break;
		default:
			throw new System.InvalidOperationException(StringTable.DecodeString(2109496095));
		}
		return new System.Drawing.PointF(point.X * target.PageScale, point.Y * target.PageScale);
	}

	/// <summary>
	/// Inverts ConvertToPoints per axis by dividing by the converted (1, 1). With PageUnit Point
	/// and PageScale 2, (1, 1) becomes (2, 2), so 100 comes back as 50.
	/// </summary>
	private static System.Drawing.PointF ConvertFromPoints(System.Drawing.PointF point, System.Drawing.Graphics target)
	{
		System.Drawing.PointF pointF = ConvertToPoints(new System.Drawing.PointF(1f, 1f), target);
		return new System.Drawing.PointF(point.X / pointF.X, point.Y / pointF.Y);
	}

	public override void EnterGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
	{
		// Glyph runs whose em size, the value later passed to AddString, is below 0.1 are skipped
		// entirely, with no state pushed.
		if (glyphs.avpg().avcm() < 0.1f)
		{
			return;
		}
		PushState(glyphs);
		System.Drawing.PointF origin = new System.Drawing.PointF(glyphs.aoql(), glyphs.aoqj());
		System.Drawing.Drawing2D.GraphicsPath graphicsPath = null;
		try
		{
			// A fill counts only if its brush type is not 0, or if it is a solid brush whose color
			// differs from RgbColor.ahft. The stroke's brush gets the same test.
			bool hasFill = glyphs.avpi() != null && (glyphs.avpi().GetBrushType() != 0 || ((SolidFillBrush)glyphs.avpi()).GetBrush() != RgbColor.ahft);
			bool hasStroke = glyphs.avpj() != null && glyphs.avpj().Brush() != null && (glyphs.avpj().Brush().GetBrushType() != 0 || ((SolidFillBrush)glyphs.avpj().Brush()).GetBrush() != RgbColor.ahft);
			// The outline path is built only when something will be drawn, at the glyph origin in
			// the space set up by PushState.
			if (hasFill || hasStroke)
			{
				graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				using (System.Drawing.Font font = FontResolver2.CreateFont(glyphs.avpg(), fontLoader))
				{
					graphicsPath.AddString(glyphs.aoqi(), font.FontFamily, (int)font.Style, glyphs.avpg().avcm(), origin, stringFormat);
				}
			}
			// Fill is painted before stroke so the outline lies on top of it.
			if (hasFill)
			{
				using (System.Drawing.Brush brush = BrushConverter.CreateBrush(glyphs.avpi()))
				{
					graphics.FillPath(brush, graphicsPath);
				}
			}
			if (hasStroke)
			{
				using (System.Drawing.Pen pen = PenFactory.wvp(glyphs.avpj(), graphics.Transform))
				{
					graphics.DrawPath(pen, graphicsPath);
				}
			}
		}
		finally
		{
			// PushState ran before the try, so this finally always balances it and frees the path.
			graphicsPath?.Dispose();
			PopState(glyphs);
		}
	}

	public override void EnterCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
		PushState(canvas);
	}

	public override void LeaveCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
		PopState(canvas);
	}

	public override void EnterPath(Aspose.Rendering.GarmenixPath path)
	{
		pathGeometry.EnterPath(path);
		PushState(path);
		// For a nested path, stroke and fill come from path.abra() when it is non-null and are
		// otherwise inherited from the enclosing state. The new state links back to the enclosing
		// one so LeavePath can return to it.
		if (pathState != null)
		{
			PathState state = new PathState();
			state.afbz((path.abra() != null) ? path.abra() : pathState.afbz());
			state.afbz((path.abra() != null) ? path.abra() : pathState.atur());
			state.afbz(pathState);
			pathState = state;
			return;
		}
		// For the outermost path there is no previous state, and both settings are taken from
		// path.abra(), which may be null.
		pathState = new PathState();
		pathState.afbz((PathState)null);
		pathState.afbz(path.abra());
		pathState.afbz(path.abra());
	}

	public override void LeavePath(Aspose.Rendering.GarmenixPath path)
	{
		pathGeometry.LeavePath(path);
		// Drawing happens before PopState, so the path's own transform and clip still apply.
		StrokeStyle stroke = pathState.afbz();
		BrushBase fill = pathState.atur();
		if (fill != null)
		{
			using (System.Drawing.Brush brush = BrushConverter.CreateBrush(fill))
			{
				graphics.FillPath(brush, pathGeometry.wuu());
			}
		}
		if (stroke != null)
		{
			using (System.Drawing.Pen pen = PenFactory.wvp(stroke, graphics.Transform))
			{
				// An OutOfMemoryException from DrawPath is swallowed, so the state is still popped
				// and only that stroke is missing.
				try
				{
					graphics.DrawPath(pen, pathGeometry.wuu());
				}
				catch (System.OutOfMemoryException)
				{
				}
			}
		}
		PopState(path);
		// Returns to the enclosing path's stroke and fill, or to null at the outermost level.
		pathState = pathState.atus();
	}

	public override void EnterPathFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
		pathGeometry.EnterPathFigure(figure);
	}

	public override void LeavePathFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
		pathGeometry.LeavePathFigure(figure);
	}

	public override void EnterPolyLineSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
	{
		pathGeometry.EnterPolyLineSegment(segment);
	}

	public override void EnterBlock(BezierSegment2 segment)
	{
		pathGeometry.EnterBlock(segment);
	}

	public override void EnterItem(RasterNode raster)
	{
		// If drawing throws anything, one retry is made with the node returned by RasterNode.tgc,
		// and a failure there propagates.
		try
		{
			DrawRaster(raster);
		}
		catch
		{
			DrawRaster(RasterNode.tgc(raster));
		}
	}

	private void DrawRaster(RasterNode raster)
	{
		using System.Drawing.Image image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(raster.ImageData()));
		// A colorProfile that is neither null nor zero narrows the source rectangle, which
		// otherwise covers the whole image in pixels.
		RelativeBounds colorProfile = raster.ColorProfile();
		System.Drawing.GraphicsUnit pixelUnit = System.Drawing.GraphicsUnit.Pixel;
		System.Drawing.RectangleF bounds = image.GetBounds(ref pixelUnit);
		System.Drawing.RectangleF rectangleF = raster.Bounds();
		// Four raster-op tags are blended pixel by pixel into OutputBitmap, and every other tag is
		// drawn through DrawImage.
		if (raster.Tag() != BlendMode2.SourcePaint && raster.Tag() != BlendMode2.SourceAnd && raster.Tag() != BlendMode2.SourceInvert && raster.Tag() != BlendMode2.TransparentWhite)
		{
			using System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
			if (raster.Effects() != null)
			{
				// A non-null effect sets a color-key range, and pixels whose colors fall within it
				// are drawn transparent.
				imageAttributes.SetColorKey(raster.Effects().ofp().ahfv(), raster.Effects().ofq().ahfv());
			}
			// The three-point DrawImage overload takes the upper-left, upper-right and lower-left
			// corners of the destination.
			System.Drawing.PointF[] destPoints = new System.Drawing.PointF[3]
			{
				rectangleF.Location,
				new System.Drawing.PointF(rectangleF.X + rectangleF.Width, rectangleF.Y),
				new System.Drawing.PointF(rectangleF.X, rectangleF.Y + rectangleF.Height)
			};
			if (!RelativeBounds.IsNullOrZero(colorProfile))
			{
				bounds = colorProfile.ApplyToRectangleF(bounds);
			}
			// Off Mono, the three-point overload is used. On Mono, the rectangle is passed through
			// aexc, rounded to integers and drawn with clamp wrapping.
			if (EnvironmentUtil.GetPlatformKind() != PlatformKind2.Mono)
			{
				graphics.DrawImage(image, destPoints, bounds, pixelUnit, imageAttributes);
				return;
			}
			imageAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Clamp);
			rectangleF.Width = (float)UnitConverter2.aexc(rectangleF.Width);
			rectangleF.Height = (float)UnitConverter2.aexc(rectangleF.Height);
			rectangleF.X = (float)UnitConverter2.aexc(rectangleF.Left);
			rectangleF.Y = (float)UnitConverter2.aexc(rectangleF.Top);
			graphics.DrawImage(image, System.Drawing.Rectangle.Round(rectangleF), bounds.Left, bounds.Top, bounds.Width, bounds.Height, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
		}
		else
		{
			// Blending works in device pixels, so the rectangle is mapped through the current
			// transform first. A mirroring transform can yield a negative width or height, which
			// DrawImageBlended normalizes.
			System.Drawing.RectangleF deviceRectangle = ToDeviceRectangle(rectangleF);
			DrawImageBlended(image, deviceRectangle, raster.Tag());
		}
	}

	/// <summary>
	/// Writes image directly into OutputBitmap's pixels with a raster operation, limited to the
	/// bitmap's area. Nothing happens when OutputBitmap is null or the destination lies fully
	/// outside it.
	/// </summary>
	public unsafe void DrawImageBlended(System.Drawing.Image image, System.Drawing.RectangleF destination, BlendMode2 mode)
	{
		if (OutputBitmap == null)
		{
			return;
		}
		// Negative sizes are flipped in place, so X 50 with Width -20 becomes X 30 with Width 20.
		if (destination.Width < 0f)
		{
			destination.X += destination.Width;
			destination.Width = 0f - destination.Width;
		}
		if (destination.Height < 0f)
		{
			destination.Y += destination.Height;
			destination.Height = 0f - destination.Height;
		}
		if (destination.X > (float)OutputBitmap.Width || destination.Y > (float)OutputBitmap.Height)
		{
			return;
		}
		if (destination.Right < 0f || destination.Bottom < 0f)
		{
			return;
		}
		System.Drawing.Bitmap resized = null;
		// The source must be a Bitmap of exactly the truncated destination size, so each source
		// pixel maps one to one onto a target pixel. Otherwise a resized copy is made and disposed
		// at the end.
		if (image.Width != (int)destination.Width || image.Height != (int)destination.Height || !(image is System.Drawing.Bitmap))
		{
			image = resized = ResizeImage(image, (int)destination.Width, (int)destination.Height);
		}
		System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)image;
		// Both buffers are locked as 32-bit ARGB, which stores each pixel as blue, green, red and
		// alpha bytes.
		System.Drawing.Imaging.BitmapData sourceData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		System.Drawing.Imaging.BitmapData targetData = OutputBitmap.LockBits(new System.Drawing.Rectangle(0, 0, OutputBitmap.Width, OutputBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		byte* sourceBase = (byte*)(void*)sourceData.Scan0;
		byte* targetBase = (byte*)(void*)targetData.Scan0;
		int sourceStride = sourceData.Stride;
		int targetStride = targetData.Stride;
		// A destination starting left of or above the bitmap writes from 0 and skips the hidden
		// part of the source. For example, X -10 skips 10 source pixels, or 40 bytes, in each row.
		int targetOffsetX = (int)((destination.X >= 0f) ? destination.X : 0f) * 4;
		int targetOffsetY = (int)((destination.Y >= 0f) ? destination.Y : 0f) * targetData.Stride;
		int sourceOffsetX = (int)((destination.X > 0f) ? 0f : System.Math.Abs(destination.X)) * 4;
		int sourceOffsetY = (int)((destination.Y > 0f) ? 0f : System.Math.Abs(destination.Y)) * sourceData.Stride;
		System.Drawing.GraphicsUnit pixelUnit = System.Drawing.GraphicsUnit.Pixel;
		// Only the part overlapping the bitmap is visited, and its size is truncated to whole
		// pixels.
		System.Drawing.RectangleF visible = System.Drawing.RectangleF.Intersect(OutputBitmap.GetBounds(ref pixelUnit), destination);
		int rows = (int)visible.Height;
		int columns = (int)visible.Width;
		try
		{
			for (int i = 0; i < rows; i++)
			{
				byte* source = sourceBase + sourceOffsetY + sourceOffsetX;
				byte* target = targetBase + targetOffsetY + targetOffsetX;
				for (int j = 0; j < columns; j++)
				{
					byte* sourceBlue = source++;
					byte* sourceGreen = source++;
					byte* sourceRed = source++;
					source++;
					byte* targetBlue = target++;
					byte* targetGreen = target++;
					byte* targetRed = target++;
					byte* targetAlpha = target++;
					// An empty target pixel (alpha 0) receives the source color made opaque,
					// whatever the mode. Source alpha is never read.
					if (*targetAlpha == 0)
					{
						*targetAlpha = byte.MaxValue;
						*targetBlue = *sourceBlue;
						*targetGreen = *sourceGreen;
						*targetRed = *sourceRed;
						continue;
					}
					// Any other pixel is combined channel by channel (OR, AND, XOR, conditional
					// copy or plain copy), and its alpha stays as it was.
					switch (mode)
					{
					case BlendMode2.SourcePaint:
						*targetBlue |= *sourceBlue;
						*targetGreen |= *sourceGreen;
						*targetRed |= *sourceRed;
						break;
					case BlendMode2.SourceAnd:
						*targetBlue &= *sourceBlue;
						*targetGreen &= *sourceGreen;
						*targetRed &= *sourceRed;
						break;
					case BlendMode2.SourceInvert:
						*targetBlue ^= *sourceBlue;
						*targetGreen ^= *sourceGreen;
						*targetRed ^= *sourceRed;
						break;
					case BlendMode2.TransparentWhite:
						// Pure white source pixels (255, 255, 255) leave the target unchanged, and
						// all other colors overwrite it.
						if (*sourceBlue != byte.MaxValue || *sourceGreen != byte.MaxValue || *sourceRed != byte.MaxValue)
						{
							*targetBlue = *sourceBlue;
							*targetGreen = *sourceGreen;
							*targetRed = *sourceRed;
						}
						break;
					default:
						*targetBlue = *sourceBlue;
						*targetGreen = *sourceGreen;
						*targetRed = *sourceRed;
						break;
					}
				}
				// Rows advance by each buffer's own stride, because the stride can include padding
				// beyond width times 4.
				targetBase += targetStride;
				sourceBase += sourceStride;
			}
		}
		finally
		{
			// Unlocking and disposal happen even if the loop throws.
			bitmap.UnlockBits(sourceData);
			OutputBitmap.UnlockBits(targetData);
			resized?.Dispose();
		}
	}

	/// <summary>
	/// Returns a new bitmap of the given size holding image scaled with high-quality bicubic
	/// filtering, at the source's resolution.
	/// </summary>
	private static System.Drawing.Bitmap ResizeImage(System.Drawing.Image image, int width, int height)
	{
		System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, width, height);
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
		bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		using (System.Drawing.Graphics imageGraphics = System.Drawing.Graphics.FromImage(bitmap))
		{
			// SourceCopy writes pixels, alpha included, instead of blending them over the blank
			// bitmap.
			imageGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
			imageGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			imageGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			imageGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			imageGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
			System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
			try
			{
				// Mirrored tiling gives the bicubic filter real pixels to sample beyond the edges,
				// which avoids faded borders.
				imageAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
				imageGraphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
			}
			finally
			{
				((System.IDisposable)imageAttributes).Dispose();
			}
		}
		return bitmap;
	}

	/// <summary>
	/// Maps the top-left and bottom-right corners through the current transform and passes each
	/// coordinate through aexc. Width and height are the differences, which may be negative.
	/// </summary>
	private System.Drawing.RectangleF ToDeviceRectangle(System.Drawing.RectangleF rectangle)
	{
		System.Drawing.PointF[] array = new System.Drawing.PointF[2]
		{
			rectangle.Location,
			new System.Drawing.PointF(rectangle.Right, rectangle.Bottom)
		};
		graphics.Transform.TransformPoints(array);
		float left = (float)UnitConverter2.aexc(array[0].X);
		float top = (float)UnitConverter2.aexc(array[0].Y);
		float right = (float)UnitConverter2.aexc(array[1].X);
		float bottom = (float)UnitConverter2.aexc(array[1].Y);
		return new System.Drawing.RectangleF(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Transforms the location, then treats the width and height as a point and transforms it the
	/// same way. Only that second pair goes through aexc.
	/// </summary>
	private System.Drawing.RectangleF ToDeviceLocationAndSize(System.Drawing.RectangleF rectangle)
	{
		System.Drawing.PointF[] array = new System.Drawing.PointF[2]
		{
			rectangle.Location,
			new System.Drawing.PointF(rectangle.Width, rectangle.Height)
		};
		graphics.Transform.TransformPoints(array);
		float x = array[0].X;
		float y = array[0].Y;
		float width = (float)UnitConverter2.aexc(array[1].X);
		float height = (float)UnitConverter2.aexc(array[1].Y);
		return new System.Drawing.RectangleF(x, y, width, height);
	}

	/// <summary>
	/// Sets up a node's transform and clip for its subtree. When HasVisibleNode holds, it saves a
	/// copy of the transform and prepends the matrix from source.nuh(). When HasCompositeChildren
	/// holds, it saves the clip and intersects it with a region built from source.nuh().
	/// </summary>
	private void PushState(ClipSource source)
	{
		if (ContentChecks.HasVisibleNode(source))
		{
			transformStack.Push(graphics.Transform.Clone());
			using System.Drawing.Drawing2D.Matrix matrix = TransformSerializer.ToGdiMatrix(source.nuh());
			graphics.MultiplyTransform(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}
		if (!ContentChecks.HasCompositeChildren(source))
		{
			return;
		}
		clipStack.Push(graphics.Clip.Clone());
		System.Drawing.Drawing2D.CombineMode combineMode = System.Drawing.Drawing2D.CombineMode.Intersect;
		ClipPathBuilder builder = new ClipPathBuilder();
		// When aoqx() is false and the composite has more than one child, each child is wrapped in
		// its own path and their regions are intersected, so the clip is the area common to all of
		// them. Otherwise the node is visited as a whole.
		if (source.nuh().aoqx())
		{
			combineMode = System.Drawing.Drawing2D.CombineMode.Intersect;
			source.nuh().Accept(builder);
		}
		else if (((Aspose.Rendering.GarmenixCompositeNode)source.nuh()).jpy() > 1)
		{
			Aspose.Rendering.GarmenixPath garmenixPath = new Aspose.Rendering.GarmenixPath();
			((Aspose.Rendering.GarmenixCompositeNode)garmenixPath).jpy(source.nuh()[0]);
			garmenixPath.Accept(builder);
			for (int i = 1; i < ((Aspose.Rendering.GarmenixCompositeNode)source.nuh()).jpy(); i++)
			{
				Aspose.Rendering.GarmenixPath garmenixPath2 = new Aspose.Rendering.GarmenixPath();
				((Aspose.Rendering.GarmenixCompositeNode)garmenixPath2).jpy(source.nuh()[i]);
				ClipPathBuilder builder2 = new ClipPathBuilder();
				garmenixPath2.Accept(builder2);
				builder.GetClipRegion().Intersect(builder2.GetClipRegion());
			}
		}
		else
		{
			source.nuh().Accept(builder);
		}
		// On Mono, only the region's bounding rectangle is used, with its width and height divided
		// by the transform's scale elements (0 is treated as 1). An exception there is swallowed,
		// while the saved clip copy stays on the stack for PopState.
		if (EnvironmentUtil.GetPlatformKind() == PlatformKind2.Mono)
		{
			float scaleX = 1f;
			float scaleY = 1f;
			if (graphics.Transform != null)
			{
				scaleX = ((graphics.Transform.Elements[0] != 0f) ? graphics.Transform.Elements[0] : 1f);
				scaleY = ((graphics.Transform.Elements[3] != 0f) ? graphics.Transform.Elements[3] : 1f);
			}
			try
			{
				System.Drawing.RectangleF bounds = builder.GetClipRegion().GetBounds(graphics);
				bounds.Width /= scaleX;
				bounds.Height /= scaleY;
				graphics.SetClip(bounds, combineMode);
			}
			catch (System.Exception)
			{
			}
		}
		else
		{
			graphics.SetClip(builder.GetClipRegion(), combineMode);
		}
	}

	/// <summary>
	/// Two paths are equal when they have the same point count and every point and point type
	/// matches in order.
	/// </summary>
	private bool PathsEqual(System.Drawing.Drawing2D.GraphicsPath first, System.Drawing.Drawing2D.GraphicsPath second)
	{
		if (first.PointCount != second.PointCount)
		{
			return false;
		}
		System.Drawing.PointF[] pathPoints = first.PathPoints;
		System.Drawing.PointF[] pathPoints2 = second.PathPoints;
		byte[] pathTypes = first.PathTypes;
		byte[] pathTypes2 = second.PathTypes;
		for (int i = 0; i < pathPoints.Length; i++)
		{
			if (pathPoints[i] != pathPoints2[i] || pathTypes[i] != pathTypes2[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Pops in the reverse order of PushState, clip before transform, using the same two checks so
	/// each pop meets its push.
	/// </summary>
	private void PopState(ClipSource source)
	{
		if (ContentChecks.HasCompositeChildren(source))
		{
			graphics.Clip = (System.Drawing.Region)clipStack.Pop();
		}
		if (ContentChecks.HasVisibleNode(source))
		{
			graphics.Transform = (System.Drawing.Drawing2D.Matrix)transformStack.Pop();
		}
	}

	private sealed partial class PathState
	{
		private StrokeStyle stroke;

		private BrushBase fill;

		/// <summary>
		/// State of the enclosing path, which LeavePath returns to.
		/// </summary>
		private PathState previous;
	}
}
