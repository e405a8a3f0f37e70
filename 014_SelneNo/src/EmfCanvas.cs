/*
 * Turns EMF playback calls for bitmaps, text, paths, region fills, clipping and save/restore into
 * nodes added under a tree of GarmenixCanvas containers. The current EmfRenderState, held in the
 * base class's graphicsState, supplies transform, alignment flags, colors and raster operation.
 * EmfObjectTable supplies the selected pen, brush and font. SaveState pushes the state, the object
 * table and the current canvas together, and RestoreState pops them together, so those three
 * stacks must stay the same depth. Text goes from DrawText through alignment and sizing helpers
 * into GlyphRunLayout. Bitmaps are converted to streams, flipped or cropped, then wrapped in a
 * transformed child canvas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using SelneNo;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.Brushes;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Extensions;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using CombineMode = System.Drawing.Drawing2D.CombineMode;
using MatrixOrder = System.Drawing.Drawing2D.MatrixOrder;

/// <summary>
/// GetState casts graphicsState to EmfRenderState, so any value assigned to graphicsState in this
/// class must be of that type.
/// </summary>
internal sealed class EmfCanvas : VectorCanvasBase
{
	/// <summary>
	/// The header object handed to the render state; a null argument is replaced by an empty
	/// EmfHeaderObject.
	/// </summary>
	internal readonly MetaObject MetaObject;
	private readonly EmfObjectTable objectTable;
	/// <summary>
	/// Extra advance added per character or segment in the text width sums; any nonzero value
	/// switches DrawText to segment-by-segment layout.
	/// </summary>
	private int charSpacing;
	/// <summary>
	/// Pushed by SaveState and popped by RestoreState in step with canvasStack and the object
	/// table's own save stack.
	/// </summary>
	private readonly Stack<EmfRenderState> stateStack = new Stack<EmfRenderState>();
	private readonly Stack<GarmenixCanvas> canvasStack = new Stack<GarmenixCanvas>();

	public EmfCanvas(MetaObject metaObject, VectorRasterizationOptions vectorRasterizationOptions) : base(new PassThroughHelper(), vectorRasterizationOptions)
	{
		// Falls back to an empty header so the render state is never built without one.
		if (metaObject == null)
		{
			metaObject = new EmfHeaderObject();
		}

		this.MetaObject = metaObject;
		this.objectTable = new EmfObjectTable();

		// The state gets EndCurrentFigure as its change callback and starts with the rasterization
		// options' background color in ARGB form.
		this.graphicsState = new EmfRenderState(metaObject, new ShapeBase.ChangedHandler(this.EndCurrentFigure), vectorRasterizationOptions.BackgroundColor.ToArgb());
	}

	public EmfObjectTable GetObjectTable()
	{
		return this.objectTable;
	}

	public EmfRenderState GetState()
	{
		return (EmfRenderState)this.graphicsState;
	}

	/// <summary>
	/// Resizes the source DIB into the destination, creates an empty raster the size of rectSrc,
	/// and blends pixels between them with CopyPixels; both images are disposed in the finally
	/// block even if a step throws.
	/// </summary>
	public void AlphaBlendBitmap(
		WmfDeviceIndependentBitmap wmfDib,
		Rectangle rectSrc,
		Rectangle rectDst,
		Matrix rectangleTransform,
		EmfBlendFunction blendFunction,
		int colorUsage)
	{
		RasterImage acquiredUsedBitmap = null;
		RasterImage imageForSave = null;
		try
		{
			// ResizeBitmap can rewrite rectDst through the ref parameter, and a null result skips
			// the copy.
			acquiredUsedBitmap = BitmapResizer.ResizeBitmap(wmfDib, rectSrc, ref rectDst, rectangleTransform, colorUsage, this.GetState().GetStretchMode());
			imageForSave = CreateEmptyRaster(rectSrc);

			if (acquiredUsedBitmap != null && imageForSave != null)
			{
				this.CopyPixels(acquiredUsedBitmap, rectDst, imageForSave, rectSrc, blendFunction);
			}
		}
		finally
		{
			if (acquiredUsedBitmap != null)
			{
				acquiredUsedBitmap.Dispose();
			}

			if (imageForSave != null)
			{
				imageForSave.Dispose();
			}
		}
	}

	/// <summary>
	/// Draws a DIB according to the ternary raster operation; operations not listed in the switch
	/// draw nothing, and the resized image is always disposed.
	/// </summary>
	public void BitBlt(
		WmfDeviceIndependentBitmap deviceIndependentBitmap,
		int xDest,
		int yDest,
		int width,
		int height,
		WmfTernaryRasterOperation rasterOperation,
		int xSrc,
		int ySrc,
		Matrix rectangleTransform,
		int colorUsage,
		EmfDibColors dibColors)
	{
		// The rectangle named rectSrc holds the destination position and size and is the area
		// drawn into below, while rectDst holds the source offsets and may be adjusted by
		// ResizeBitmap.
		var rectSrc = new Rectangle(xDest, yDest, width, height);
		var rectDst = new Rectangle(xSrc, ySrc, width, height);

		RasterImage image = BitmapResizer.ResizeBitmap(deviceIndependentBitmap, rectSrc, ref rectDst, rectangleTransform, colorUsage, this.GetState().GetStretchMode());

		try
		{
			switch (rasterOperation)
			{
				// PATINVERT ignores the bitmap and XORs an image of the current brush into the
				// area; a brush that yields no image draws nothing.
				case WmfTernaryRasterOperation.PATINVERT:
					{
						var temp = this.CreateBrushImage(rectSrc, ref rectDst, rectangleTransform, colorUsage);
						if (temp != null)
						{
							this.DrawImage((RectangleF)rectSrc, temp, RasterOperation.SrcInvert);
							temp.Dispose();
						}

						break;
					}

				// DPA combines the brush image into the area with AND, with the same null handling
				// as PATINVERT.
				case WmfTernaryRasterOperation.DPA:
					{
						var temp = this.CreateBrushImage(rectSrc, ref rectDst, rectangleTransform, colorUsage);
						if (temp != null)
						{
							this.DrawImage((RectangleF)rectSrc, temp, RasterOperation.SrcAnd);
							temp.Dispose();
						}

						break;
					}

				// These three values are cast straight to RasterOperation, so the cast relies on
				// both enums sharing the numeric codes for these operations.
				case WmfTernaryRasterOperation.SRCINVERT:
				case WmfTernaryRasterOperation.SRCAND:
				case WmfTernaryRasterOperation.SRCPAINT:
					this.DrawImage((RectangleF)rectSrc, image, (RasterOperation)rasterOperation);

					break;

				case WmfTernaryRasterOperation.SRCCOPY:
					// When ResizeBitmap gave no image, SRCCOPY falls back to filling the area with
					// the current brush.
					if (image == null)
					{
						this.FillRectangle((RectangleF)rectSrc);
					}
					else
					{
						this.DrawImage((RectangleF)rectSrc, image, RasterOperation.SrcCopy);
					}

					break;

				case WmfTernaryRasterOperation.PATCOPY:
					this.FillRectangle((RectangleF)rectSrc);
					break;
			}
		}
		finally
		{
			if (image != null)
			{
				((IDisposable)image).Dispose();
			}
		}
	}

	/// <summary>
	/// Stamps the state's current binary raster operation onto the open path before the base class
	/// commits it.
	/// </summary>
	public override void CommitPath()
	{
		if (this.currentPath != null)
		{
			this.currentPath.SetRasterOperation((int)this.GetState().GetRasterOperation());
		}

		base.CommitPath();
	}

	/// <summary>
	/// Converts the DIB to an image stream, flips it when a header is present and the size is
	/// negative, tags it with the raster operation, and adds it through DrawLogicalRectangle.
	/// </summary>
	public void DrawBitmap(WmfDeviceIndependentBitmap deviceIndependentBitmap, System.Drawing.PointF destPoint, System.Drawing.SizeF destSize, WmfTernaryRasterOperation ternaryRasterOperation)
	{
		Stream dibFileStream = WmfBitmapConverter.GetImageStream(deviceIndependentBitmap, true);
		if (deviceIndependentBitmap.Header != null)
		{
			dibFileStream = ChageSignAndLocation(dibFileStream, ref destSize, ref destPoint);
		}

		var imageNode = new RasterImageNode(destPoint, destSize, dibFileStream);
		imageNode.SetFlags((RasterOperation)ternaryRasterOperation);

		this.DrawLogicalRectangle(imageNode);
	}

	/// <summary>
	/// Like DrawBitmap, but flips only when the transformed destination differs from
	/// imageTransformMap, and crops to that map on non-POSIX platforms.
	/// </summary>
	public void StretchBitmap(
		WmfDeviceIndependentBitmap deviceIndependentBitmap,
		System.Drawing.Rectangle imageTransformMap,
		System.Drawing.PointF destPoint,
		System.Drawing.SizeF destSize,
		WmfTernaryRasterOperation rasterOperation)
	{
		Stream dibFileStream = WmfBitmapConverter.GetImageStream(deviceIndependentBitmap, true);

		dibFileStream.Position = 0;

		// If the combined transform maps the destination rectangle exactly onto imageTransformMap,
		// the stream is kept as is; otherwise negative sizes are flipped away.
		dibFileStream = this.GetState().GetCombinedTransform().TransformRectangle(new System.Drawing.RectangleF(destPoint, destSize)) == (System.Drawing.RectangleF)imageTransformMap ? dibFileStream : ChageSignAndLocation(dibFileStream, ref destSize, ref destPoint);

		// Needed because the unflipped branch above can leave negative width or height in
		// destSize.
		destSize.Width = (float)Math.Abs(destSize.Width);
		destSize.Height = (float)Math.Abs(destSize.Height);

		var imageNode = new RasterImageNode(destPoint, destSize, dibFileStream);
		imageNode.SetFlags((RasterOperation)rasterOperation);

		if (!PlatformFlags2.IsPosixPlatform())
		{
			ReplaceDeviceIndependentBitmap(deviceIndependentBitmap, imageTransformMap, imageNode);
		}

		this.DrawLogicalRectangle(imageNode);
	}

	/// <summary>
	/// Wraps each image node in its own child canvas that carries the current combined transform,
	/// so the node keeps logical coordinates.
	/// </summary>
	private void DrawLogicalRectangle(RasterImageNode imageNode)
	{
		GarmenixCanvas canvas = new GarmenixCanvas();
		canvas.AddChild(imageNode);
		canvas.SetTransform(this.GetState().GetCombinedTransform());
		this.currentCanvas.AddChild(canvas);
	}

	/// <summary>
	/// Crops the node's image to imageTransformMap unless the map covers the whole bitmap from the
	/// origin; bitmaps without a header are left unchanged.
	/// </summary>
	private static void ReplaceDeviceIndependentBitmap(WmfDeviceIndependentBitmap deviceIndependentBitmap, System.Drawing.Rectangle imageTransformMap, RasterImageNode imageNode)
	{
		if (deviceIndependentBitmap.Header == null)
		{
			return;
		}

		if (deviceIndependentBitmap.Header is WmfBitmapInfoHeader)
		{
			var dibHeader = (WmfBitmapInfoHeader)deviceIndependentBitmap.Header;

			// A map of (0,0,Width,Height) matching the DIB header means no crop is needed.
			if (imageTransformMap.X == 0 && imageTransformMap.Y == 0
				&& imageTransformMap.Width == dibHeader.Width && imageTransformMap.Height == dibHeader.Height)
			{
				// source rectangle should be the same as destination rectangle
				return;
			}
		}
		else if (deviceIndependentBitmap.Header is WmfBitmapCoreHeader)
		{
			var dibHeader = (WmfBitmapCoreHeader)deviceIndependentBitmap.Header;

			if (imageTransformMap.X == 0 && imageTransformMap.Y == 0
				&& imageTransformMap.Width == dibHeader.Width && imageTransformMap.Height == dibHeader.Height)
			{
				// source rectangle should be the same as destination rectangle
				return;
			}
		}

		var stream = imageNode.GetSource();
		stream.Position = 0;
		System.Drawing.Bitmap asImage = null;
		try
		{
			// A decode failure is swallowed here and the library loader below is tried instead.
			asImage = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
		}
		catch
		{
		}

		if (asImage != null)
		{
			var size = asImage.Size;
			// Crops only for an offset or a smaller map; for a 100x100 bitmap, a map of
			// (10,0,50,50) crops, while (0,0,120,120) does not.
			if (imageTransformMap.X != 0 || imageTransformMap.Y != 0 || imageTransformMap.Width < size.Width || imageTransformMap.Height < size.Height)
			{
				var newBitmap = ImageExtensions.Clip(asImage, imageTransformMap);
				try
				{
					// The cropped result is re-encoded as BMP, replaces the node source, and is
					// rewound so the next reader starts at the first byte.
					var bitmapStream = new MemoryStream();
					newBitmap.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Bmp);
					imageNode.SetSource(bitmapStream);
					imageNode.GetSource().Position = 0;
				}
				finally
				{
					newBitmap?.Dispose();
				}
			}

			asImage.Dispose();
		}
		else
		{
			RasterImage image;
			try
			{
				// A stream neither decoder accepts leaves the node source unchanged.
				image = (RasterImage)Image.Load(stream);
			}
			catch
			{
				// unsupported format
				return;
			}

			try
			{
				// Here any difference from the image size, larger or smaller, exports the mapped
				// region.
				if (imageTransformMap.X != 0 || imageTransformMap.Y != 0 || imageTransformMap.Width != image.Width || imageTransformMap.Height != image.Height)
				{
					var bitmapStream = ImageExport.ToMemoryStream(image, RectangleHelper.Convert(imageTransformMap), null);
					bitmapStream.Position = 0;
					imageNode.SetSource(bitmapStream);
				}
			}
			finally
			{
				image.Dispose();
			}
		}
	}

	/// <summary>
	/// Turns a negative width or height into a flip of the image and moves the location to the new
	/// top-left; for size (-40,30) at (100,50) the result is size (40,30) at (60,50) with a
	/// horizontal flip. Non-negative sizes return the stream untouched.
	/// </summary>
	private static Stream ChageSignAndLocation(Stream stream, ref System.Drawing.SizeF size, ref System.Drawing.PointF location)
	{
		float width = size.Width;
		float height = size.Height;
		if (width >= 0 && height >= 0)
		{
			return stream;
		}

		System.Drawing.RotateFlipType rotateFlipType;
		if (width < 0 && height < 0)
		{
			rotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipXY;
			size.Width = Math.Abs(width);
			size.Height = Math.Abs(height);
			location.Y += height;
			location.X += width;
		}
		else if (height < 0)
		{
			// Rotate180FlipX is the same transform as a vertical flip, matching the negative
			// height.
			rotateFlipType = System.Drawing.RotateFlipType.Rotate180FlipX;
			location.Y += height;
			size.Height = Math.Abs(height);
		}
		else
		{
			rotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipX;
			location.X += width;
			size.Width = Math.Abs(width);
		}

		// If decoding or saving fails, a warning is logged and the original stream is returned
		// rewound, while size and location keep their adjusted values.
		try
		{
			var outputStream = new MemoryStream();
			using (var img = System.Drawing.Image.FromStream(stream))
			{
				img.RotateFlip(rotateFlipType);
				img.Save(outputStream, System.Drawing.Imaging.ImageFormat.Bmp);
			}

			return outputStream;
		}
		catch (Exception ex)
		{
			Log2.Write(StringTable.GetString(1522681628) + ex.Message, LogLevel.Warning);
		}

		stream.Position = 0;
		return stream;
	}

	/// <summary>
	/// Draws an EMF text record and, when getBounds is true, only measures it, returning one
	/// rectangle per segment or a single rectangle. Alignment bits come from GetExtraSpaceX and
	/// follow GDI text-align flags: 1 update current position, 2 and 6 right and center, 8 bottom,
	/// 24 baseline, 256 right-to-left reading.
	/// </summary>
	public Rectangle[] DrawText(EmfText emfText, EmfGraphicsMode graphicsMode, float xScale, float yScale, bool getBounds)
	{
		EmfLogFont logFont;
		Transform2D matrix;
		TextFont font;
		int sign = 1;
		EmfRenderState graphics = this.GetState();
		int textAlign = graphics.GetExtraSpaceX();
		// With bit 0 set, text starts at the state origin, and the origin is moved to the pen
		// position after drawing.
		bool isSetToExactly = (textAlign & 1) == 1;
		PointF location;

		if (isSetToExactly)
		{
			// current position only
			location = graphics.GetOrigin();
		}
		else
		{
			location = (PointF)emfText.Reference;
			if (graphicsMode == EmfGraphicsMode.GM_COMPATIBLE)
			{
				// In compatible mode the sign of yScale, with zero treated as 1, later decides the
				// direction of the escapement rotation.
				sign = Math.Sign(yScale);
				sign = sign == 0 ? 1 : sign;
			}
		}

		var isOpaque = graphics.GetBackgroundMode() == EmfBackgroundMode.OPAQUE || (emfText.Options & EmfExtTextOutOptions.ETO_OPAQUE) == EmfExtTextOutOptions.ETO_OPAQUE;

		// Records carrying glyph indices take the separate glyph path, which draws one block and
		// returns one rectangle.
		if ((emfText.Options & EmfExtTextOutOptions.ETO_GLYPH_INDEX) == EmfExtTextOutOptions.ETO_GLYPH_INDEX && emfText.GlyphIndexBuffer != null)
		{
			return this.DrawGlyphText(emfText, location, sign, isSetToExactly, isOpaque);
		}

		// The combined transform is cloned so the corrections below never change the state's own
		// matrix.
		matrix = graphics.GetCombinedTransform().Clone();
		if (graphicsMode == EmfGraphicsMode.GM_COMPATIBLE)
		{
			// additional help to make negative scaling working
			bool isCorrectedScale = false;
			// For a negative scale the point's coordinate on that axis is negated and the matrix
			// is scaled by -1 there; ScaleX -2 with location.X 30 gives X -30 and an x scale of
			// -1.
			float xSign = GetCorrectingSign(matrix.ScaleX);
			float ySign = GetCorrectingSign(matrix.ScaleY);
			if (xSign < 0)
			{
				// correct coordinates due to change of ScaleX sign
				location.X *= xSign;
				xSign = -1;
				isCorrectedScale = true;
			}
			if (ySign < 0)
			{
				// correct coordinates due to change of ScaleY sign
				location.Y *= ySign;
				ySign = -1;
				isCorrectedScale = true;
			}

			if (isCorrectedScale)
			{
				matrix.Scale(xSign, ySign);
			}
		}

		logFont = this.objectTable.GetCurrentFont();
		int underline = 0;
		if (logFont != null)
		{
			// Only the low byte of Underline counts; a nonzero value gives the pen the text fill
			// color.
			underline = logFont.Underline & 0xff;
		}

		font = this.GetFont();
		PointF currentLocation = location;

		var isRightToLeft = (textAlign & 256) != 0 || (emfText.Options & EmfExtTextOutOptions.ETO_RTLREADING) == EmfExtTextOutOptions.ETO_RTLREADING;

		int[] dxBuffer = emfText.DxBuffer;
		// Explicit per-character advances or nonzero char spacing force per-segment layout below.
		var isSetSizes = dxBuffer.Length != 0 || this.charSpacing != 0;

		string text = this.ApplyTextReplacements(emfText.StringBuffer);
		int partsCount = TextSegmenter.CountSegments(text);
		Rectangle textRectangle = emfText.Rectangle;

		// style offset
		if ((textAlign & 24) == 24)
		{
			CorrectTextMatrix(logFont, font, ref currentLocation);
		}

		bool isPdy = (emfText.Options & EmfExtTextOutOptions.ETO_PDY) == EmfExtTextOutOptions.ETO_PDY;
		System.Drawing.SizeF resultSize = this.DetectSizeForOpaqueShading(text, font, isSetSizes, isPdy, dxBuffer);
		// A positive logical font width becomes a horizontal stretch factor: width 20 with a scale
		// factor of 10 gives 2, so glyphs are drawn twice as wide; otherwise 1 means no stretch.
		float spaceWidth = logFont.Width > 0 && text.Length > 0 ? logFont.Width / GlyphPathRenderer.GetScaleFactor(font) : 1f;

		// With no explicit sizes the whole string is one run, so a single rectangle is enough.
		Rectangle[] result = getBounds ? new Rectangle[isSetSizes ? partsCount : 1] : null;

		PointF baseLocation = this.CalculateBidiLocation(currentLocation, font, resultSize, isRightToLeft);

		// Escapement is in tenths of a degree, and 0 or 3600 means upright; 900 rotates by -90
		// degrees times the sign of location.Y*sign, about the reference point.
		if (logFont.Escapement != 0 && logFont.Escapement != 3600)
		{
			matrix.RotateAt(-logFont.Escapement * Math.Sign(location.Y * sign) / 10f, new System.Drawing.PointF(location.X, location.Y), MatrixOrder.Prepend);
		}

		GarmenixPath shading;
		if (isOpaque)
		{
			// Without a usable record rectangle the background box spans the measured text from
			// the ascent line, padded one unit on each side horizontally and one line high.
			if (textRectangle.IsEmpty || textRectangle.Width < 0 || textRectangle.Height < 0)
			{
				shading = GarmenixPath.FromRectangle(new System.Drawing.RectangleF(baseLocation.X - 1, baseLocation.Y - font.GetAscent(), resultSize.Width + 2, font.GetLineHeight()));
			}
			else
			{
				shading = GarmenixPath.FromRectangle(new System.Drawing.RectangleF(textRectangle.X, textRectangle.Y,
					textRectangle.Width, textRectangle.Height));
			}

			shading.SetFill(new SolidBrushHolder(new ArgbColor(graphics.GetBackgroundColor())));
			shading.SetTransform(matrix);
			this.currentCanvas.AddChild(shading);
		}

		// place text element or its subset
		currentLocation = baseLocation;
		BrushBase textFill = this.GetTextFill();
		// GetTextFill in this class always returns a SolidBrushHolder, so this cast holds here.
		ArgbColor penColor = underline > 0 ? ((SolidBrushHolder)textFill).GetBrush() : ArgbColor.Color00000000;
		var glyphRun = new GlyphRunLayout(
			font,
			textFill,
			new PenStyle2(penColor),
			GraphicsConversions.ToDrawing(currentLocation),
			isRightToLeft,
			matrix,
			this.currentCanvas,
			getBounds);
		// Sizing the whole string at once avoids per-segment measuring when no advances are given.
		if (!isSetSizes)
		{
			// Set size for all text string at once. It looks simpler and faster than set size for each char individually
			var bounds = glyphRun.DrawGlyphRun(text, resultSize, 0, spaceWidth);
			if (getBounds)
			{
				result[0] = bounds;
			}
		}
		else
		{
			int dxIndex = 0;
			System.Drawing.SizeF partSize = default(System.Drawing.SizeF);
			int index = 0;
			// Each segment consumes its share of the dx buffer through dxIndex, and each
			// DrawGlyphRun moves glyphRun.Position on for the next segment.
			foreach (string word in TextSegmenter.GetSegments(text))
			{
				var extraSpace = glyphRun.LayoutSpacing(word, this.charSpacing, dxBuffer, isPdy, ref dxIndex, ref partSize);
				var bounds = glyphRun.DrawGlyphRun(word, partSize, extraSpace, spaceWidth);
				if (getBounds)
				{
					result[index++] = bounds;
				}
			}
		}

		if (isSetToExactly)
		{
			graphics.SetOrigin(GraphicsConversions.ToAspose(glyphRun.Position));
		}

		return result;
	}

	/// <summary>
	/// Returns a correct sign for the given value. Because it is not expected that value can be zero.
	/// </summary>
	/// <param name="correctingValue"></param>
	/// <returns></returns>
	private static float GetCorrectingSign(float correctingValue)
	{
		// Maps -3.5 to -1, 2 to 1, and 0 to 1, so zero never cancels a coordinate.
		correctingValue = Math.Sign(correctingValue);
		return correctingValue != 0 ? correctingValue : 1;
	}

	/// <summary>
	/// Applies the horizontal shift from the alignment flags, subtracted for left-to-right and
	/// added for right-to-left, plus the vertical shift; center alignment of a 100-wide run moves
	/// an LTR start 50 left.
	/// </summary>
	private PointF CalculateBidiLocation(PointF location, TextFont font, System.Drawing.SizeF resultSize, bool isRightToLeft)
	{
		float leftShift = this.GetLeftShift(resultSize) * (isRightToLeft ? 1 : -1);
		float bottomShift = this.GetBottomShift(font);
		return new PointF(location.X + leftShift, location.Y + bottomShift);
	}

	/// <summary>
	/// Works out the text extent, mainly for the opaque background box; without explicit sizes this
	/// is the font's plain measurement.
	/// </summary>
	private System.Drawing.SizeF DetectSizeForOpaqueShading(string text, TextFont font, bool isSetSizes, bool isPdy, int[] dxBuffer)
	{
		int i;
		int stringLength;
		int biggestHeight;

		System.Drawing.SizeF resultSize = font.MeasureString(text);
		if (!isSetSizes)
		{
			return resultSize;
		}

		biggestHeight = 0;
		stringLength = text.Length;
		// The dx buffer is used only if it has at least one entry per character; otherwise
		// segments are measured and char spacing is added to each.
		if (stringLength <= dxBuffer.Length)
		{
			int summ = 0;
			// Sums advances plus char spacing, so "ab" with dx {10,12} and spacing 1 gives 24;
			// with PDY the entries alternate x,y, each y is skipped by i++, and the largest y
			// becomes the height.
			for (i = 0; i < stringLength && i < dxBuffer.Length; i++)
			{
				summ += dxBuffer[i] + this.charSpacing;
				if (isPdy)
				{
					if (i + 1 < dxBuffer.Length)
					{
						biggestHeight = Math.Max(biggestHeight, dxBuffer[i + 1]);
					}

					i++;
				}
			}

			resultSize.Width = summ;
		}
		else
		{
			float genSumm = 0.0f;
			foreach (string item in TextSegmenter.GetSegments(text))
			{
				float extent = font.MeasureWidth(item);
				genSumm += extent + this.charSpacing;
			}

			resultSize.Width = genSumm;
		}

		if (isPdy && biggestHeight > 0)
		{
			resultSize.Height = biggestHeight;
		}

		return resultSize;
	}

	/// <summary>
	/// Renders glyph indices into one canvas at the location, measures it, and appends the glyph
	/// matrix to its transform; the opaque box uses a copy of that transform, and the untransformed
	/// bounds are returned rounded.
	/// </summary>
	private Rectangle[] DrawGlyphText(EmfText emfText, PointF location, int sign, bool isSetToExactly, bool isOpaque)
	{
		GarmenixCanvas canvas;
		TextFont font;
		GarmenixPath shading;
		var logFont = this.objectTable.GetCurrentFont();
		int underline = 0;
		if (logFont != null)
		{
			underline = logFont.Underline & 0xff;
		}

		font = this.GetFont();
		BrushBase textFill = this.GetTextFill();
		ArgbColor penColor = underline > 0 ? ((SolidBrushHolder)textFill).GetBrush() : ArgbColor.Color00000000;
		EmfRenderState graphics = this.GetState();
		canvas = GlyphPathRenderer.RenderGlyphs(emfText.GlyphIndexBuffer, font, font.GetEmSize(), new PenStyle2(penColor), textFill, GraphicsConversions.ToDrawing(location));

		var boundsCalculator = new BoundsCalculator();
		System.Drawing.RectangleF bounds = boundsCalculator.GetBounds(canvas);
		Transform2D matrix = this.CreateGlyphMatrix(new PointF[] { location }, bounds.Size, font, sign);
		canvas.GetTransform().Multiply(matrix, MatrixOrder.Append);

		if (isOpaque)
		{
			shading = GarmenixPath.FromRectangle(bounds);
			shading.SetFill(new SolidBrushHolder(new ArgbColor(graphics.GetBackgroundColor())));
			shading.SetTransform(canvas.GetTransform().Clone());
			this.currentCanvas.AddChild(shading);
		}

		this.currentCanvas.AddChild(canvas);

		if (isSetToExactly)
		{
			// The current position moves to the last point the bounds calculator saw, not to the
			// end of the measured box.
			graphics.SetOrigin(GraphicsConversions.ToAspose(boundsCalculator.GetLastPoint()));
		}

		return new Rectangle[] { Rectangle.Round(GraphicsConversions.ToAspose(bounds)) };
	}

	/// <summary>
	/// Only escapements beyond plus or minus 90 degrees move the start up by line height minus em
	/// size, clamped at 0; with line height 14, em size 12 and escapement 1800, Y drops by 2, while
	/// exactly 900 changes nothing.
	/// </summary>
	private static void CorrectTextMatrix(EmfLogFont logFont, TextFont font, ref PointF location)
	{
		if (logFont == null)
		{
			return;
		}

		var escapement = logFont.Escapement;
		var scaleOfEscapement = Math.Abs(escapement);
		var baseline = Math.Max(0f, font.GetLineHeight() - font.GetEmSize());
		if (scaleOfEscapement == 0 || scaleOfEscapement == 3600)
		{
			// Do not change whole position
			return;
		}

		if (escapement > 900 || escapement < -900)
		{
			location.Y -= baseline;
		}
	}

	public void DrawText(EmfText emfText, EmfGraphicsMode graphicsMode, float xScale, float yScale)
	{
		this.DrawText(emfText, graphicsMode, xScale, yScale, false);
	}

	/// <summary>
	/// Builds the glyph transform: it prepends the alignment translation, then removes negative
	/// scale signs from the matrix and mirrors the point to match. For elements (-2,0,0,3,-50,10)
	/// and point (30,y), the matrix becomes (2,0,0,3,50,10) and the point (-30,y). Last, it rotates
	/// by the font escapement about the unshifted point.
	/// </summary>
	protected Transform2D CreateGlyphMatrix(PointF[] points, System.Drawing.SizeF size, TextFont font, int sign)
	{
		Transform2D matrix = this.GetState().GetCombinedTransform().Clone();
		matrix.Translate(-this.GetLeftShift(size), Math.Sign(matrix.ScaleY) * this.GetBottomShift(font), MatrixOrder.Prepend);
		float[] elements = matrix.ToArray();
		float[] signs = new float[] { Math.Sign(elements[0]), Math.Sign(elements[3]), Math.Sign(elements[4]), Math.Sign(elements[5]) };
		// A translation element takes its own sign only when the scale on that axis was negative,
		// which makes it absolute; otherwise it is left as is.
		signs[2] = signs[0] < 0f ? signs[2] : 1f;
		signs[3] = signs[1] < 0f ? signs[3] : 1f;
		points[0] = new PointF(signs[0] * points[0].X, signs[1] * points[0].Y);
		matrix = new Transform2D(signs[0] * elements[0], elements[1], elements[2], signs[1] * elements[3], signs[2] * elements[4], signs[3] * elements[5]);
		matrix.RotateAt(
			-this.objectTable.GetCurrentFont().Escapement * Math.Sign(points[0].Y * sign) / 10f,
			new System.Drawing.PointF(points[0].X + this.GetLeftShift(size), points[0].Y - this.GetBottomShift(font)),
			MatrixOrder.Prepend);
		return matrix;
	}

	/// <summary>
	/// Masks bits 2 and 4: 2 (right) shifts by the full width, 6 (center) by half, and 0 or 4 alone
	/// by nothing.
	/// </summary>
	private float GetLeftShift(System.Drawing.SizeF size)
	{
		switch (6 & this.GetState().GetExtraSpaceX())
		{
			case 2:
				return size.Width;
			case 6:
				return size.Width / 2f;
			default:
				return 0f;
		}
	}

	public void SetCharSpacing(int spacing)
	{
		this.charSpacing = spacing;
	}

	/// <summary>
	/// Masks bits 8 and 16: 0 (top) moves down by the ascent, 8 (bottom) moves up by the descent,
	/// and 16 or 24 (baseline) keeps the point.
	/// </summary>
	private float GetBottomShift(TextFont font)
	{
		switch (24 & this.GetState().GetExtraSpaceX())
		{
			case 0:
				return font.GetAscent();
			case 8:
				return -font.GetDescent();
			default:
				return 0f;
		}
	}

	/// <summary>
	/// Builds lines and Beziers from typed points, starting at the state origin. While a path is
	/// recorded they go into the open figure; otherwise a standalone figure is added with
	/// AddFigure. The last point becomes the new origin.
	/// </summary>
	public void PolyDraw(PointF[] points, EmfPointEnum[] types, bool compound)
	{
		int i;
		GarmenixPathFigure pathFragment;
		PointF start;
		EmfPointEnum type;
		GarmenixPath path;
		if (this.isRecordingPath)
		{
			this.EnsureFigure();

			// section is open
			pathFragment = this.currentFigure;
			path = this.currentPath;
		}
		else
		{
			pathFragment = new GarmenixPathFigure();
			path = new GarmenixPath();
		}

		start = this.GetState().GetOrigin();
		for (i = 0; i < types.Length; i++)
		{
			type = types[i];
			if ((type & EmfPointEnum.PT_MOVETO) == EmfPointEnum.PT_MOVETO)
			{
				// A move only changes the start point; it does not begin a new figure.
				start = points[i];
			}
			else if ((type & EmfPointEnum.PT_LINETO) == EmfPointEnum.PT_LINETO)
			{
				pathFragment.AddLine(GraphicsConversions.ToDrawing(start), GraphicsConversions.ToDrawing(points[i]));
				start = points[i];
				// A close flag closes the figure and starts a fresh one only when more points
				// follow, and a recorded path gets that fresh figure as currentFigure.
				if ((type & EmfPointEnum.PT_CLOSEFIGURE) == EmfPointEnum.PT_CLOSEFIGURE &&
					i + 1 < types.Length)
				{
					pathFragment.SetClosed(true);
					path.AddChild(pathFragment);
					pathFragment = new GarmenixPathFigure();
					if (this.isRecordingPath)
					{
						this.currentFigure = pathFragment;
					}
				}
			}
			else if ((type & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO)
			{
				// A Bezier needs three BEZIERTO points in a row: two control points and an end
				// point, with start as its first point; i skips past the pair it used.
				if (i + 2 < types.Length &&
					(types[i + 1] & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO &&
					(types[i + 2] & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO)
				{
					pathFragment.AddBeziers(GraphicsConversions.ToDrawing(new[] { start, points[i], points[i + 1], points[i + 2] }));
					start = points[i + 2];

					EmfPointEnum typeLastPoint = types[i + 2];
					i += 2;
					if ((typeLastPoint & EmfPointEnum.PT_CLOSEFIGURE) == EmfPointEnum.PT_CLOSEFIGURE &&
						i + 1 < types.Length)
					{
						pathFragment.SetClosed(true);
						path.AddChild(pathFragment);
						pathFragment = new GarmenixPathFigure();
						if (this.isRecordingPath)
						{
							this.currentFigure = pathFragment;
						}
					}
				}
				else
				{
					// A short Bezier run throws when compound is set; otherwise the point is
					// skipped and the loop goes on with the next one.
					if (compound)
					{
						// Incorrect number of points
						throw new EmfException(StringTable.GetString(1522681847));
					}
				}
			}
		}

		// modify current point relatively to last operation
		this.GetState().SetOrigin(start);
		if (!this.isRecordingPath)
		{
			this.AddFigure(pathFragment);
		}
	}

	/// <summary>
	/// Converts region data with the combined transform already applied and fills it with the brush
	/// at brushIndex, without a stroke; a null conversion draws nothing.
	/// </summary>
	public void PaintRegion(EmfRegionData regionData, int brushIndex)
	{
		System.Drawing.Region region = EmfRegionConverter.ConvertRegion(regionData, this.GetState().GetCombinedTransform());
		if (region == null)
		{
			return;
		}

		GarmenixPath path = RegionSerializer.ConvertRegionToPath(region);
		BrushBase fill = this.GetFillStyle(brushIndex);
		path.SetFill(fill);
		this.currentCanvas.AddChild(path);
	}

	/// <summary>
	/// Each region rectangle adds one 8-point polyline: its four inner corners, then four outer
	/// corners pushed out by the extents. Rect (10,10)-(20,20) with extents 2 and 1 gives an outer
	/// ring (8,9)-(22,21), and the figure is filled with the indexed brush.
	/// </summary>
	public void PaintFrame(int horzRectExtention, int vertRectExtention, EmfRegionData emfRegionData, int brushIndex)
	{
		PointF[] corners;
		BrushBase fill = this.GetFillStyle(brushIndex);
		var combinedPath = new GarmenixPath();
		combinedPath.SetFill(fill);

		var figure = new GarmenixPathFigure();
		foreach (Rectangle rect in emfRegionData.Data)
		{
			corners = new PointF[8];
			corners[0].X = rect.Left;
			corners[0].Y = rect.Top;
			corners[1].X = rect.Right;
			corners[1].Y = rect.Top;
			corners[2].X = rect.Right;
			corners[2].Y = rect.Bottom;
			corners[3].X = rect.Left;
			corners[3].Y = rect.Bottom;
			corners[4].X = rect.Left - horzRectExtention;
			corners[4].Y = rect.Top - vertRectExtention;
			corners[5].X = rect.Right + horzRectExtention;
			corners[5].Y = rect.Top - vertRectExtention;
			corners[6].X = rect.Right + horzRectExtention;
			corners[6].Y = rect.Bottom + vertRectExtention;
			corners[7].X = rect.Left - horzRectExtention;
			corners[7].Y = rect.Bottom + vertRectExtention;

			figure.AddPolyLine(GraphicsConversions.ToDrawing(corners));
		}

		combinedPath.AddChild(figure);
		this.RenderPath(combinedPath);
	}

	/// <summary>
	/// Canvas reset is done before every clip change; the rectangle is taken to device space with
	/// the combined transform before it is excluded.
	/// </summary>
	public void ExcludeClipRect(Rectangle rect)
	{
		this.ResetCanvas();

		RegionCombiner.CombineRectangle(this.GetState(), CombineMode.Exclude, GraphicsConversions.TransformRectangle(GraphicsConversions.ToDrawing(rect), this.GetState().GetCombinedTransform()));
	}

	/// <summary>
	/// Exceptions from combining are logged as warnings instead of being thrown.
	/// </summary>
	public void IntersectClipRect(Rectangle rect)
	{
		this.ResetCanvas();

		try
		{
			RegionCombiner.CombineRectangle(this.GetState(), CombineMode.Intersect, GraphicsConversions.TransformRectangle(GraphicsConversions.ToDrawing(rect), this.GetState().GetCombinedTransform()));
		}
		catch (Exception ex)
		{
			Log2.Write(ex.Message, LogLevel.Warning);
		}
	}

	/// <summary>
	/// Unlike PaintRegion, region data is converted with no transform here; only on POSIX are
	/// failures caught and logged.
	/// </summary>
	public void CombineClipRegion(EmfRegionMode regionMode, EmfRegionData regionData)
	{
		this.ResetCanvas();

		if (PlatformFlags2.IsPosixPlatform())
		{
			try
			{
				RegionCombiner.CombineRegion(this.GetState(), EmfModeMapper.MapCombineMode(regionMode), EmfRegionConverter.ConvertRegion(regionData, null));
			}
			catch (Exception ex)
			{
				Log2.Write(ex.Message, LogLevel.Warning);
			}
		}
		else
		{
			RegionCombiner.CombineRegion(this.GetState(), EmfModeMapper.MapCombineMode(regionMode), EmfRegionConverter.ConvertRegion(regionData, null));
		}
	}

	/// <summary>
	/// Needs a recorded path; the path is closed and detached from currentPath so it turns into
	/// clip geometry rather than a drawn shape.
	/// </summary>
	public void SelectClipPath(EmfRegionMode code)
	{
		if (this.currentPath == null)
		{
			return;
		}

		this.CloseCurrentFigure(true);
		var thisPath = this.currentPath;
		this.currentPath = null;
		this.ResetCanvas();
		if (PlatformFlags2.IsPosixPlatform())
		{
			try
			{
				RegionCombiner.CombinePath(this.graphicsState, EmfModeMapper.MapCombineMode(code), thisPath);
			}
			catch (Exception ex)
			{
				Log2.Write(ex.Message, LogLevel.Warning);
			}
		}
		else
		{
			RegionCombiner.CombinePath(this.graphicsState, EmfModeMapper.MapCombineMode(code), thisPath);
		}
	}

	public void ResetClip()
	{
		this.GetState().SetClipRegion(null);
	}

	/// <summary>
	/// Moves the clip by the offsets scaled with the transform's scale factors only, so tX 10 with
	/// ScaleX 0.5 moves 5; without a clip nothing happens.
	/// </summary>
	public void OffsetClip(int tX, int tY)
	{
		System.Drawing.Region region = this.graphicsState.GetClipRegion();
		if (region != null)
		{
			this.ResetCanvas();
			var matrix = this.graphicsState.GetCombinedTransform();
			var pageMoveX = tX * matrix.ScaleX;
			var pageMoveY = tY * matrix.ScaleY;

			region.Translate(pageMoveX, pageMoveY);
			this.graphicsState.SetClipRegion(region);
		}
	}

	/// <summary>
	/// Fills every region rectangle with the current brush through RenderPath; nothing here sets
	/// the clip region.
	/// </summary>
	public void SetClipRegionData(EmfRegionData rgn)
	{
		var path = new GarmenixPath();
		GarmenixPathFigure figure;
		var fillPaint = this.GetFillStyle();
		path.SetFill(fillPaint);
		figure = new GarmenixPathFigure();
		foreach (Rectangle region in rgn.Data)
		{
			figure.AddRectangle((System.Drawing.RectangleF)GraphicsConversions.ToDrawing(region));
		}

		path.AddChild(figure);
		this.RenderPath(path);
	}

	/// <summary>
	/// Hands this canvas, both images, both rectangles and the blend function to the shared script
	/// engine's entry, in exactly this argument order.
	/// </summary>
	private void CopyPixels(RasterImage src, Rectangle srcRect, RasterImage dst, Rectangle dstRect,
		EmfBlendFunction blendFunction)
	{
		object[] args = new object[] { this, src, srcRect, dst, dstRect, blendFunction };
		ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "S%unY`5Ta;", args);
	}

	/// <summary>
	/// Saves a copy of the state in use, continues on a clone so later changes leave the saved one
	/// alone, and nests a new child canvas so drawing after the save can be unwound to the parent.
	/// </summary>
	public void SaveState()
	{
		this.stateStack.Push(this.GetState());
		this.graphicsState = this.GetState().Clone();
		this.objectTable.SaveState();
		this.canvasStack.Push(this.currentCanvas);
		var canvas = new GarmenixCanvas();
		this.currentCanvas.AddChild(canvas);
		this.currentCanvas = canvas;
	}

	/// <summary>
	/// Zero throws. A negative value is relative, so -1 pops one level. A positive value is
	/// absolute: at depth 5, an index of 2 discards three levels and restores the next, leaving
	/// depth 1. Going past the stack depth makes Stack.Pop throw InvalidOperationException.
	/// </summary>
	public void RestoreState(int savedIndex)
	{
		if (savedIndex == 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522681807), StringTable.GetString(1522681776));
		}

		this.PrepareCanvas();
		if (savedIndex < 0)
		{
			do
			{
				this.currentCanvas = this.canvasStack.Pop();
				this.objectTable.RestoreState();
				this.graphicsState = this.stateStack.Pop();
				savedIndex++;
			}
			while (savedIndex < 0);

			return;
		}

		// With nothing saved, a positive index leaves everything as it is.
		if (this.canvasStack.Count == 0)
		{
			return;
		}

		while (this.canvasStack.Count > savedIndex)
		{
			this.canvasStack.Pop();
			this.objectTable.RestoreState();
			this.stateStack.Pop();
		}

		this.currentCanvas = this.canvasStack.Pop();
		this.objectTable.RestoreState();
		this.graphicsState = this.stateStack.Pop();
	}

	/// <summary>
	/// Only the rectangle's size is used; its position is ignored.
	/// </summary>
	public static RasterImage CreateEmptyRaster(Rectangle rect)
	{
		return new CachedRasterImage(null, rect.Width, rect.Height);
	}

	/// <summary>
	/// The Nop raster operation gives a transparent pen of width -1 so strokes draw nothing
	/// visible; otherwise the selected pen is converted using the background color.
	/// </summary>
	public override PenStyle2 GetStrokeStyle()
	{
		if (this.GetState().GetRasterOperation() == WmfBinaryRasterOperation.Nop)
		{
			return new PenStyle2(ArgbColor.Color00FFFFFF, -1f);
		}

		return EmfPenConverter.ConvertPen(this.objectTable.GetCurrentPen(), this.GetState().GetBackgroundColor());
	}

	public override PenStyle2 GetBorderStyle()
	{
		return this.GetStrokeStyle();
	}

	/// <summary>
	/// Log brushes are converted with the background color and the same state value GetTextFill
	/// uses as its color, while DIB brushes get a scale matrix from the combined transform; no
	/// brush or any other object gives null.
	/// </summary>
	public override BrushBase GetFillStyle()
	{
		object brush = this.objectTable.GetCurrentBrush();
		if (brush == null)
		{
			return null;
		}

		var logBrush = brush as EmfLogBrushEx;
		if (logBrush != null)
		{
			return BrushConverter4.CreateBrush(logBrush, this.GetState().GetBackgroundColor(), this.GetState().GetExtraSpaceY());
		}

		var bitmapRecord = brush as DeviceIndependentBitmapRecord;
		if (bitmapRecord != null)
		{
			return BrushConverter4.CreateBrush(bitmapRecord, ScaleMatrixFactory.CreateScaleMatrix(this.GetState().GetCombinedTransform()));
		}

		return null;
	}

	/// <summary>
	/// Looks the brush up by object index; an object that is neither a DIB record nor an
	/// EmfLogBrushEx makes the cast throw InvalidCastException.
	/// </summary>
	protected BrushBase GetFillStyle(int brushIndex)
	{
		object brush = this.objectTable.GetObject(brushIndex);
		var bitmapRecord = brush as DeviceIndependentBitmapRecord;
		if (bitmapRecord != null)
		{
			return BrushConverter4.CreateBrush(bitmapRecord, ScaleMatrixFactory.CreateScaleMatrix(this.GetState().GetCombinedTransform()));
		}

		return BrushConverter4.CreateBrush((EmfLogBrushEx)brush, this.GetState().GetBackgroundColor(), this.GetState().GetExtraSpaceY());
	}

	public override TextFont GetFont()
	{
		return EmfFontConverter.CreateFont(this.objectTable.GetCurrentFont());
	}

	/// <summary>
	/// The text color is the ARGB value the state returns from GetExtraSpaceY.
	/// </summary>
	public override BrushBase GetTextFill()
	{
		return new SolidBrushHolder(new ArgbColor(this.GetState().GetExtraSpaceY()));
	}

	/// <summary>
	/// Gives the plain string unless the record carries glyph indices, in which case each index is
	/// mapped back to a character through the font's character map.
	/// </summary>
	private static string GetDisplayText(EmfText emfText, TextFont font)
	{
		if ((emfText.Options & EmfExtTextOutOptions.ETO_GLYPH_INDEX) != EmfExtTextOutOptions.ETO_GLYPH_INDEX || emfText.GlyphIndexBuffer == null)
		{
			return emfText.StringBuffer;
		}

		return GlyphsStringBufferToCharacters(emfText, font);
	}

	private static string GlyphsStringBufferToCharacters(EmfText emfText, TextFont font)
	{
		CharacterMap2 characterMap = font.GetFontData().GetCharacterMap();

		StringBuilder glyphsString = new StringBuilder();
		foreach (int glyphIndex in emfText.GlyphIndexBuffer)
		{
			CharacterRangeInfo glyph = characterMap.FindByCode(glyphIndex);
			glyphsString.Append(glyph.GetSymbol());
		}

		return glyphsString.ToString();
	}

	/// <summary>
	/// Creates an image of the given rectangle filled with the current brush.
	/// </summary>
	private RasterImage CreateBrushImage(Rectangle rect, ref Rectangle destRect, Matrix rectangleTransform, int colorUsage)
	{
		// A solid brush becomes a 1x1 DIB holding its color bytes in blue, green, red order,
		// stretched to the rectangle by ResizeBitmap; a texture brush is painted into a new BMP of
		// the rectangle's size; any other brush yields null.
		WmfBitmapInfoHeader header;
		BrushBase brush = this.GetFillStyle();
		if (brush is SolidBrushHolder)
		{
			var bitmap = new WmfDeviceIndependentBitmap();
			header = new WmfBitmapInfoHeader();
			header.BitCount = DibBitCount.Bitcount5;
			header.ColorUsed = 0;
			header.Height = 1;
			header.Width = 1;
			header.Planes = 1;
			header.HeaderSize = 40;
			bitmap.Header = header;
			ArgbColor color = ((SolidBrushHolder)brush).GetBrush();
			bitmap.AData = new byte[] { (byte)color.GetBlue(), (byte)color.GetGreen(), (byte)color.GetRed() };
			return BitmapResizer.ResizeBitmap(bitmap, rect, ref destRect, rectangleTransform, colorUsage, this.GetState().GetStretchMode());
		}

		var textureBrush = brush as ImageTextureBrush;
		if (textureBrush != null && textureBrush.GetImageData() != null)
		{
			using (var stream = new MemoryStream(textureBrush.GetImageData()))
			using (Image image = Image.Load(stream))
			{
				var bmpImage = new BmpImage(rect.Width, rect.Height);
				var texture = new TextureBrush(image, image.Bounds);
				var graph = new Graphics(bmpImage);
				graph.FillRectangle(texture, rect);
				return bmpImage;
			}
		}

		return null;
	}

	/// <summary>
	/// Holds the shared parameters for one DrawText call and a running pen Position that each
	/// DrawGlyphRun moves on by the run's width.
	/// </summary>
	private sealed class GlyphRunLayout
	{
		private readonly TextFont font;
		private readonly BrushBase fill;
		private readonly PenStyle2 pen;
		internal System.Drawing.PointF Position;
		private readonly bool isRightToLeft;
		private readonly Transform2D transform;
		private readonly GarmenixCanvas canvas;
		/// <summary>
		/// When true, runs are only measured for bounds and never added to the canvas.
		/// </summary>
		private readonly bool measureOnly;

		public GlyphRunLayout(TextFont font, BrushBase fill, PenStyle2 pen, System.Drawing.PointF position, bool isRightToLeft, Transform2D transform, GarmenixCanvas canvas, bool measureOnly)
		{
			this.font = font;
			this.fill = fill;
			this.pen = pen;
			this.Position = position;
			this.isRightToLeft = isRightToLeft;
			this.transform = transform;
			this.canvas = canvas;
			this.measureOnly = measureOnly;
		}

		/// <summary>
		/// Sizes one segment: it is measured, and if dx entries remain from dxIndex their advances
		/// replace the measured width. With "ab" measured 20 wide, spacing 0 and dx {11,12}, the
		/// width is 23, extraSpace 3, and dxIndex moves to 2.
		/// </summary>
		internal int LayoutSpacing(string text, int charSpacing, int[] dxBuffer, bool isPdy, ref int dxIndex, ref System.Drawing.SizeF size)
		{
			size = this.font.MeasureString(text);
			size.Width = size.Width + charSpacing;
			int extraSpace = charSpacing;
			int index = dxIndex;
			// With no dx entries left, the measured width plus char spacing is used and extraSpace
			// is just the spacing.
			if (dxBuffer.Length > index)
			{
				int width = 0;
				int step = isPdy ? 2 : 1;
				int length = text.Length;
				for (int i = 0; i < length && index + i < dxBuffer.Length; i += step)
				{
					width += dxBuffer[index + i] + charSpacing;
				}

				extraSpace = (int)Math.Round(width - size.Width);
				size.Width = width;
				// With PDY the entries alternate x,y; heights sum the odd-offset values with
				// negatives clamped to 0, and dxIndex moves on by twice the text length.
				if (isPdy)
				{
					int height = 0;
					int heightIndex = index + 1;
					for (int i = 0; i < length && heightIndex + i < dxBuffer.Length; i += 2)
					{
						height += Math.Max(0, dxBuffer[heightIndex + i]);
					}

					size.Height = height;
					index += length;
				}

				index += length;
			}

			dxIndex = index;
			return extraSpace;
		}

		/// <summary>
		/// Builds one glyph node at the running position; it is either added to the canvas or
		/// turned into integer bounds, and the position moves on either way.
		/// </summary>
		internal Rectangle DrawGlyphRun(string text, System.Drawing.SizeF size, int extraSpace, float spaceWidth)
		{
			Rectangle bounds = Rectangle.Empty;
			var glyphs = new GarmenixGlyphs(this.font, this.fill, this.pen, this.Position, text, size, extraSpace);
			glyphs.SetRightToLeft(this.isRightToLeft);
			glyphs.SetGlyphTransform(this.transform.Clone());
			if (!this.measureOnly)
			{
				// A stretch factor other than 1 is prepended as a horizontal scale, and the
				// origin's X is divided by it so the scaled position lands in place; with factor
				// 2, X 100 becomes 50.
				if (spaceWidth != 1f)
				{
					if (glyphs.GetTransform() == null)
					{
						glyphs.SetGlyphTransform(new Transform2D());
					}

					glyphs.GetTransform().Scale(spaceWidth, 1f, MatrixOrder.Prepend);
					glyphs.SetOrigin(new System.Drawing.PointF(glyphs.GetOrigin().X / spaceWidth, glyphs.GetOrigin().Y));
				}

				this.canvas.AddChild(glyphs);
			}
			else
			{
				System.Drawing.RectangleF rect = glyphs.GetBounds();
				// A non-identity transform can flip the box, so the transformed rectangle is
				// normalized before rounding.
				if (glyphs.GetTransform() != null && !glyphs.GetTransform().IsIdentity())
				{
					rect = glyphs.GetTransform().TransformRectangle(rect);
					rect = NormalizeRectangle(rect);
				}

				bounds = new Rectangle((int)Math.Round(rect.X), (int)Math.Round(rect.Y), (int)Math.Round(rect.Width), (int)Math.Round(rect.Height));
			}

			// Right-to-left runs move the pen left by the run width, all others move it right.
			this.Position.X += (this.isRightToLeft ? -1 : 1) * size.Width;
			return bounds;
		}

		/// <summary>
		/// Rebuilds the rectangle from its minimum and maximum corners so width and height are
		/// non-negative; X 10 with width -4 becomes X 6 with width 4.
		/// </summary>
		private static System.Drawing.RectangleF NormalizeRectangle(System.Drawing.RectangleF rect)
		{
			System.Drawing.PointF topLeft = rect.Location;
			System.Drawing.PointF bottomRight = new System.Drawing.PointF(rect.Right, rect.Bottom);
			return System.Drawing.RectangleF.FromLTRB(
				Math.Min(topLeft.X, bottomRight.X),
				Math.Min(topLeft.Y, bottomRight.Y),
				Math.Max(topLeft.X, bottomRight.X),
				Math.Max(topLeft.Y, bottomRight.Y));
		}
	}
}
