/*
 * Replays EMF records onto a DrawingSurface that the constructor creates. Replay is called with a
 * record type while the reader sits just after that record's type and size, and it reads the
 * record's parameters from the shared BinaryDataReader. Each record either changes state held in
 * the surface's render session (clipping, page and world transforms, colours, the object table,
 * path brackets, saved states) or becomes a drawing call on the target. Bitmap records decode the
 * embedded DIB, and 32-bit per-pixel-alpha AlphaBlend data is un-premultiplied here. After the
 * last record, call Complete and TakeResult before Dispose, because Dispose clears the target that
 * every helper goes through.
 */
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Replays EMF records onto a drawing target.
/// </summary>
internal sealed class RecordReplayer : IDisposable
{
	/// <summary>
	/// Drawing target that receives the replayed records.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IRecordTarget target;

	/// <summary>
	/// EMF record reader.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly BinaryDataReader reader;

	/// <summary>
	/// Indicates whether raster operations are passed on to the target.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool rasterOperationsSupported;

	/// <summary>
	/// Initializes a new instance of the <see cref="RecordReplayer" /> class.
	/// </summary>
	public RecordReplayer(MetafileReader metafileReader, BinaryDataReader reader, bool rasterOperationsSupported, LayoutContext2 context)
	{
		// The reader is shared with the caller; each handler below advances it by exactly the
		// bytes it reads.
		this.reader = reader;
		// The target is always a DrawingSurface, which the casts in TakeResult and Complete rely
		// on.
		target = new DrawingSurface(metafileReader, true, context);
		this.rasterOperationsSupported = rasterOperationsSupported;
	}

	/// <summary>
	/// Dispose all associated resources.
	/// </summary>
	[MarkerAttribute2(true)]
	public void Dispose()
	{
		// Clearing the target after disposal makes a second Dispose call do nothing; any later use
		// of the replayer then fails at the null target.
		if (target != null)
		{
			target.Dispose();
			target = null;
		}
	}

	/// <summary>
	/// Gets the result of the replayed records.
	/// </summary>
	public CloneableNode TakeResult()
	{
		// Returns the surface's current path, so it must be called before Dispose.
		return ((DrawingSurface)target).GetCurrentPath();
	}

	/// <summary>
	/// Flushes the replayed records to the drawing target.
	/// </summary>
	public void Complete()
	{
		((DrawingSurface)target).Flush();
	}

	/// <summary>
	/// Dispatches one record by type. Replay does not seek to the end of the record itself, so the
	/// reader is left wherever the chosen handler stopped reading.
	/// </summary>
	public void Replay(RecordOpCode recordType)
	{
		switch (recordType)
		{
		case RecordOpCode.BitBlt:
			BitBlt();
			break;
		case RecordOpCode.StretchBlt:
			StretchBlt();
			break;
		case RecordOpCode.StretchDIBits:
			StretchDIBits();
			break;
		case RecordOpCode.AlphaBlend:
			AlphaBlend();
			break;
		case RecordOpCode.ExcludeClipRect:
			// The rectangle is read straight from the record and handed to the render context's
			// clip state.
			GetSession().GetRenderContext().ExcludeRectangle(reader.ReadRectangleInt());
			break;
		case RecordOpCode.ExtSelectClipRgn:
			ExtSelectClipRegion();
			break;
		case RecordOpCode.IntersectClipRect:
			GetSession().GetRenderContext().ClipToRectangle(reader.ReadRectangleInt());
			break;
		case RecordOpCode.OffsetClipRgn:
			GetSession().GetRenderContext().SetClipExtent(reader.ReadSizeInt());
			break;
		case RecordOpCode.SelectClipPath:
			SelectClipPath();
			break;
		case RecordOpCode.SetMetaRgn:
			GetSession().GetRenderContext().ResetClip();
			break;
		case RecordOpCode.Arc:
			Arc();
			break;
		case RecordOpCode.ArcTo:
			ArcTo();
			break;
		case RecordOpCode.Chord:
			Chord();
			break;
		case RecordOpCode.Ellipse:
			Ellipse();
			break;
		case RecordOpCode.SmallTextOut:
			SmallTextOut();
			break;
		case RecordOpCode.ExtTextOutA:
			ExtTextOutA();
			break;
		case RecordOpCode.ExtTextOutW:
			ExtTextOutW();
			break;
		case RecordOpCode.FillPath:
			FillPath();
			break;
		case RecordOpCode.FillRgn:
			FillRegion();
			break;
		case RecordOpCode.FrameRgn:
			FrameRegion();
			break;
		case RecordOpCode.LineTo:
			LineTo();
			break;
		case RecordOpCode.PaintRgn:
			PaintRegion();
			break;
		case RecordOpCode.Pie:
			Pie();
			break;
		case RecordOpCode.PolyBezier:
			PolyBezier(PathKind2.Ext32);
			break;
		case RecordOpCode.PolyBezier16:
			PolyBezier(PathKind2.Ext16);
			break;
		case RecordOpCode.PolyBezierTo:
			PolyBezierTo(PathKind2.Ext32);
			break;
		case RecordOpCode.PolyBezierTo16:
			PolyBezierTo(PathKind2.Ext16);
			break;
		case RecordOpCode.PolyDraw:
			PolyDraw(PathKind2.Ext32);
			break;
		case RecordOpCode.PolyDraw16:
			PolyDraw(PathKind2.Ext16);
			break;
		case RecordOpCode.Polygon:
			Polygon(PathKind2.Ext32);
			break;
		case RecordOpCode.Polygon16:
			Polygon(PathKind2.Ext16);
			break;
		case RecordOpCode.Polyline:
			Polyline(PathKind2.Ext32);
			break;
		case RecordOpCode.Polyline16:
			Polyline(PathKind2.Ext16);
			break;
		case RecordOpCode.PolylineTo:
			PolylineTo(PathKind2.Ext32);
			break;
		case RecordOpCode.PolylineTo16:
			PolylineTo(PathKind2.Ext16);
			break;
		case RecordOpCode.PolyPolygon:
			PolyPolygon(PathKind2.Ext32);
			break;
		case RecordOpCode.PolyPolygon16:
			PolyPolygon(PathKind2.Ext16);
			break;
		case RecordOpCode.PolyPolyline:
			PolyPolyline(PathKind2.Ext32);
			break;
		case RecordOpCode.PolyPolyline16:
			PolyPolyline(PathKind2.Ext16);
			break;
		case RecordOpCode.PolyTextOutW:
			PolyTextOutW();
			break;
		case RecordOpCode.PolyTextOutA:
			PolyTextOutA();
			break;
		case RecordOpCode.Rectangle:
			target.DrawRectangle(reader.ReadRectangleInt());
			break;
		case RecordOpCode.RoundRect:
			RoundRect();
			break;
		case RecordOpCode.SetPixelV:
			SetPixel();
			break;
		case RecordOpCode.StrokeAndFillPath:
			StrokeAndFillPath();
			break;
		case RecordOpCode.StrokePath:
			StrokePath();
			break;
		case RecordOpCode.CreateBrushIndirect:
			CreateBrushIndirect();
			break;
		case RecordOpCode.CreateDibPatternBrushPt:
			CreateDibPatternBrush();
			break;
		case RecordOpCode.CreateMonoBrush:
			CreateMonoBrush();
			break;
		case RecordOpCode.CreatePalette:
			CreatePalette();
			break;
		case RecordOpCode.ExtCreatePen:
			ExtCreatePen();
			break;
		case RecordOpCode.ExtCreateFontIndirectW:
			CreateFont();
			break;
		case RecordOpCode.CreatePen:
			CreatePen();
			break;
		case RecordOpCode.DeleteObject:
		{
			int objectIndex = reader.ReadInt32();
			GetObjectTable().DeleteObject(objectIndex);
			break;
		}
		case RecordOpCode.SelectObject:
		{
			int objectIndex = reader.ReadInt32();
			// SelectObject only passes the index to the render context, which resolves it against
			// the objects added by the Create* handlers.
			GetRenderContext().SelectGdiObject(objectIndex);
			break;
		}
		case RecordOpCode.AbortPath:
			GetSession().GetRenderContext().GetViewport().AbortPath();
			break;
		case RecordOpCode.BeginPath:
			GetSession().GetRenderContext().GetViewport().BeginPath();
			break;
		case RecordOpCode.CloseFigure:
			GetSession().GetRenderContext().GetViewport().CloseFigure();
			break;
		case RecordOpCode.EndPath:
			GetSession().GetRenderContext().GetViewport().EndPath();
			break;
		case RecordOpCode.InvertRgn:
			InvertRegion();
			break;
		case RecordOpCode.MoveToEx:
			MoveTo();
			break;
		case RecordOpCode.RestoreDC:
			// RestoreDC and SaveDC map to the session's state stack; every SaveDC push is undone
			// by a RestoreDC pop.
			GetSession().PopState();
			break;
		case RecordOpCode.SaveDC:
			GetSession().PushState();
			break;
		case RecordOpCode.ScaleViewportExtEx:
			GetRenderContext().GetPageTransform().SetViewport(reader.ReadIntRectangle());
			break;
		case RecordOpCode.ScaleWindowExtEx:
			GetRenderContext().GetPageTransform().SetWindow(reader.ReadIntRectangle());
			break;
		case RecordOpCode.SetBkColor:
		{
			// The background colour is stored through SetFillBrush.
			ArgbColor3 color = reader.ReadColorBytes();
			GetRenderContext().SetFillBrush(color);
			break;
		}
		case RecordOpCode.SetBkMode:
		{
			// Any mode other than Opaque is coerced to Transparent before it is stored. For
			// example, a record value of 0 or 7 becomes Transparent.
			SamplingMode bkMode = (SamplingMode)reader.ReadInt32();
			if (bkMode != SamplingMode.Opaque)
			{
				bkMode = SamplingMode.Transparent;
			}
			GetRenderContext().SetScaleMode(bkMode);
			break;
		}
		case RecordOpCode.SetMapMode:
			GetRenderContext().GetPageTransform().SetWindow((ImageFilter)reader.ReadInt32());
			break;
		case RecordOpCode.SetPolyFillMode:
			SetPolyFillMode();
			break;
		case RecordOpCode.SetRop2:
			SetRop2();
			break;
		case RecordOpCode.SetTextAlign:
			GetRenderContext().SetTextAlign((TextAlign2)reader.ReadInt32());
			break;
		case RecordOpCode.SetTextColor:
			GetRenderContext().SetStrokeBrush(reader.ReadColorBytes());
			break;
		case RecordOpCode.SetViewportExtEx:
			GetRenderContext().GetPageTransform().SetViewport(reader.ReadSizeInt());
			break;
		case RecordOpCode.SetViewportOrgEx:
			GetRenderContext().GetPageTransform().SetViewport(reader.ReadPointInt());
			break;
		case RecordOpCode.SetWindowExtEx:
			GetRenderContext().GetPageTransform().SetWindow(reader.ReadSizeInt());
			break;
		case RecordOpCode.SetWindowOrgEx:
			GetRenderContext().GetPageTransform().SetWindow(reader.ReadPointInt());
			break;
		case RecordOpCode.ModifyWorldTransform:
			ModifyWorldTransform();
			break;
		case RecordOpCode.SetWorldTransform:
			SetWorldTransform();
			break;
		case RecordOpCode.SetArcDirection:
			GetRenderContext().SetOrientation((FontStyle3)reader.ReadInt32());
			break;
		case RecordOpCode.GradientFill:
			GradientFill();
			break;
		// These records are logged as unsupported and also call SetEnabled(true) on the layout
		// context, the same call ReportUnsupportedRasterOperation makes.
		case RecordOpCode.AngleArc:
		case RecordOpCode.ExtFloodFill:
		case RecordOpCode.MaskBlt:
		case RecordOpCode.PlgBlt:
		case RecordOpCode.SetDIBitsToDevice:
		case RecordOpCode.TransparentBlt:
			ReportUnsupportedRecord(recordType);
			target.GetLayoutContext().SetEnabled(true);
			break;
		// These records are consumed with no effect on the output and without logging.
		case RecordOpCode.SetBrushOrgEx:
		case RecordOpCode.SetStretchBltMode:
		case RecordOpCode.SelectPalette:
		case RecordOpCode.SetPaletteEntries:
		case RecordOpCode.ResizePalette:
		case RecordOpCode.RealizePalette:
		case RecordOpCode.SetMiterLimit:
		case RecordOpCode.FlattenPath:
		case RecordOpCode.WidenPath:
		case RecordOpCode.GdiComment:
		case RecordOpCode.SetIcmMode:
		case RecordOpCode.CreateColorSpace:
		case RecordOpCode.SetColorSpace:
		case RecordOpCode.PixelFormat:
		case RecordOpCode.ForceUfiMapping:
		case RecordOpCode.SetLayout:
		case RecordOpCode.SetTextJustification:
		case RecordOpCode.ColorMatchToTargetW:
		case RecordOpCode.CreateColorSpaceW:
			break;
		default:
			// Unknown types are logged by their numeric value, because RecordNameFormatter is only
			// used for recognised records.
			ReportUnknownRecord(recordType);
			break;
		}
	}

	/// <summary>
	/// Handles unsupported EMF record.
	/// </summary>
	private void ReportUnsupportedRecord(RecordOpCode record)
	{
		string text = RecordNameFormatter.GetName(record);
		target.GetLayoutContext().GetFormatter().Log(LogLevel3.Record, LogCategory.Information, "'{0}' record is not supported.", text);
	}

	/// <summary>
	/// Handles unknown record.
	/// </summary>
	private void ReportUnknownRecord(RecordOpCode record)
	{
		// The record is cast to int so that the log shows the raw type number.
		target.GetLayoutContext().GetFormatter().Log(LogLevel3.Record, LogCategory.Information, "Record with '{0}' type is not supported.", (int)record);
	}

	private void MoveTo()
	{
		// Only moves the current position; nothing is drawn.
		GetRenderContext().SetOrigin(reader.ReadPointInt());
	}

	private void LineTo()
	{
		System.Drawing.PointF pointF = reader.ReadPointInt();
		// The line is drawn from the current position, and then the position moves to the end
		// point so that the next LineTo continues from it.
		target.DrawLineTo(pointF);
		GetRenderContext().SetOrigin(pointF);
	}

	private void AlphaBlend()
	{
		// The leading bounds rectangle is read and discarded; only the destination, source and
		// bitmap fields are used.
		reader.ReadRectangleInt();
		int destX = reader.ReadInt32();
		int destY = reader.ReadInt32();
		int destWidth = reader.ReadInt32();
		int destHeight = reader.ReadInt32();
		// The two bytes before the constant alpha are skipped.
		reader.ReadByte();
		reader.ReadByte();
		byte constantAlpha = reader.ReadByte();
		ImageFormat2 alphaFormat = (ImageFormat2)reader.ReadByte();
		int sourceX = reader.ReadInt32();
		int sourceY = reader.ReadInt32();
		// Unlike StretchDIBits, the blt records carry their own transform, which is passed to the
		// target.
		TransformMatrix transform = reader.ReadMatrix();
		reader.ReadColorBytes();
		reader.ReadInt32();
		reader.ReadInt32();
		// The header size and bits size locate the DIB that follows. The unnamed reads around them
		// are skipped fields.
		int headerSize = reader.ReadInt32();
		reader.ReadInt32();
		int bitsSize = reader.ReadInt32();
		int width = reader.ReadInt32();
		int height = reader.ReadInt32();
		System.Drawing.RectangleF source = new System.Drawing.RectangleF(sourceX, sourceY, width, height);
		System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(destX, destY, destWidth, destHeight);
		using (BitmapCanvas canvas = ReadBitmap(reader, headerSize, bitsSize, alphaFormat))
		{
			// A null canvas means the per-pixel-alpha bitmap failed IsSupportedHeader, and the
			// record draws nothing.
			if (canvas == null)
			{
				return;
			}
			// A constant alpha of 255 leaves the pixels unchanged, so the filter pass is skipped.
			if (constantAlpha != byte.MaxValue)
			{
				ApplyConstantAlpha(canvas, constantAlpha);
			}
			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
			{
				// The canvas is re-encoded into a byte array because that is the form DrawImage
				// takes here.
				canvas.Save(memoryStream);
				target.DrawImage(source, bounds, transform, memoryStream.ToArray());
			}
		}
	}

	private static BitmapCanvas ReadBitmap(System.IO.BinaryReader br, int headerSize, int bitsSize, ImageFormat2 alphaFormat)
	{
		// Only AChannel data goes through the manual un-premultiply path. Every other alpha format
		// goes through ImageDecoder.
		if (alphaFormat != ImageFormat2.AChannel)
		{
			return DecodeBitmap(br, headerSize, bitsSize);
		}
		return ReadPremultipliedBitmap(br, headerSize, bitsSize);
	}

	private static BitmapCanvas ReadPremultipliedBitmap(System.IO.BinaryReader br, int headerSize, int bitsSize)
	{
		// The start position is remembered so that the pixels can be found at start plus
		// headerSize, whatever length DibHeader.Read consumed.
		long position = br.BaseStream.Position;
		BlockHeader header = DibHeader.Read(br);
		if (!IsSupportedHeader(header, bitsSize))
		{
			return null;
		}
		br.BaseStream.Position = position + headerSize;
		// A positive height means rows are stored bottom-up. A negative height means top-down, and
		// its absolute value is the row count.
		bool bottomUp = header.GetHeight() > 0;
		int height = System.Math.Abs(header.GetHeight());
		BitmapCanvas canvas = new BitmapCanvas(header.GetWidth(), height);
		BitmapPixelBuffer pixels = canvas.GetPixels();
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < header.GetWidth(); j++)
			{
				byte blue = br.ReadByte();
				byte green = br.ReadByte();
				byte red = br.ReadByte();
				byte alpha = br.ReadByte();
				// Pixels with zero alpha keep their colour bytes as read; skipping them avoids
				// dividing by zero in Unpremultiply.
				if (alpha > 0)
				{
					float factor = (float)alpha / 255f;
					blue = Unpremultiply(blue, factor);
					green = Unpremultiply(green, factor);
					red = Unpremultiply(red, factor);
				}
				// For bottom-up data the first row read goes to the last canvas row. For example,
				// with a height of 4 and a width of 10, i = 0 and j = 2 give (4 - 0 - 1) * 10 + 2
				// = 32.
				int index = ((!bottomUp) ? i : (height - i - 1)) * header.GetWidth() + j;
				pixels.SetPixel(index, alpha, red, green, blue);
			}
		}
		// The pixel writes are committed once, after the whole image has been filled in.
		pixels.CommitPixels();
		return canvas;
	}

	private static byte Unpremultiply(byte c, float v)
	{
		// Divides the premultiplied channel by alpha / 255 and clamps the result to 255 before
		// truncating it to a byte. For example, c = 64 with alpha 128 gives 64 / 0.502 ≈ 127.5,
		// stored as 127; c = 200 with alpha 100 gives about 510, clamped to 255.
		return (byte)System.Math.Min((float)(int)c / v, 255f);
	}

	private static bool IsSupportedHeader(BlockHeader infoHeader, int bitsSize)
	{
		// Only 32-bit pixels are accepted, because ReadPremultipliedBitmap reads exactly four
		// bytes per pixel.
		if (infoHeader.GetBitCount() != 32)
		{
			return false;
		}
		ImageCompression compression = infoHeader.GetCompression();
		if (compression != ImageCompression.BitFields && compression != ImageCompression.Rgb)
		{
			return false;
		}
		// The declared bits size must equal width × |height| × 4. For example, a 10 × −4 header
		// needs a bits size of exactly 160, otherwise the bitmap is rejected.
		if (bitsSize != infoHeader.GetWidth() * System.Math.Abs(infoHeader.GetHeight()) * 4)
		{
			return false;
		}
		return true;
	}

	private static BitmapCanvas DecodeBitmap(System.IO.BinaryReader br, int headerSize, int bitsSize)
	{
		return new BitmapCanvas(ImageDecoder.ReadImage(br, headerSize, bitsSize));
	}

	private static void ApplyConstantAlpha(BitmapCanvas b, byte alpha)
	{
		ColorMatrix2 matrix = new ColorMatrix2();
		// Entry [3,3] is set to alpha / 255. For example, a constant alpha of 128 gives about
		// 0.502.
		matrix[3, 3] = (float)alpha / 255f;
		ColorFilter filter = new ColorFilter();
		filter.SetMatrix(matrix);
		b.ApplyFilter(filter);
	}

	private void StretchDIBits()
	{
		reader.ReadRectangleInt();
		// num and num2 are the destination origin, and num3 to num6 are the source rectangle. The
		// destination size comes from the last two values read.
		int num = reader.ReadInt32();
		int num2 = reader.ReadInt32();
		int num3 = reader.ReadInt32();
		int num4 = reader.ReadInt32();
		int num5 = reader.ReadInt32();
		int num6 = reader.ReadInt32();
		reader.ReadInt32();
		int headerSize = reader.ReadInt32();
		reader.ReadInt32();
		int bitmapBufferSize = reader.ReadInt32();
		reader.ReadInt32();
		BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
		int width = reader.ReadInt32();
		int height = reader.ReadInt32();
		System.Drawing.RectangleF source = new System.Drawing.RectangleF(num3, num4, num5, num6);
		System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(num, num2, width, height);
		// StretchDIBits carries no transform of its own, so a newly constructed TransformMatrix is
		// passed.
		DrawBitmap(source, bounds, rasterOperation, new TransformMatrix(), headerSize, bitmapBufferSize);
	}

	private void BitBlt()
	{
		// BitBlt and StretchBlt share one layout. They differ only in the two trailing source-size
		// fields.
		ReadBlt(isStretch: false);
	}

	private void StretchBlt()
	{
		ReadBlt(isStretch: true);
	}

	private void ReadBlt(bool isStretch)
	{
		reader.ReadRectangleInt();
		int destX = reader.ReadInt32();
		int destY = reader.ReadInt32();
		int destWidth = reader.ReadInt32();
		int destHeight = reader.ReadInt32();
		BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
		int sourceX = reader.ReadInt32();
		int sourceY = reader.ReadInt32();
		TransformMatrix transform = reader.ReadMatrix();
		reader.ReadColorBytes();
		reader.ReadInt32();
		reader.ReadInt32();
		int headerSize = reader.ReadInt32();
		reader.ReadInt32();
		int bitmapBufferSize = reader.ReadInt32();
		// Without stretching, the source is taken to be the same size as the destination. For
		// example, a 40 × 30 BitBlt reads a 40 × 30 source area.
		int sourceWidth = destWidth;
		int sourceHeight = destHeight;
		if (isStretch)
		{
			sourceWidth = reader.ReadInt32();
			sourceHeight = reader.ReadInt32();
		}
		System.Drawing.RectangleF source = new System.Drawing.RectangleF(sourceX, sourceY, sourceWidth, sourceHeight);
		System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(destX, destY, destWidth, destHeight);
		DrawBitmap(source, bounds, rasterOperation, transform, headerSize, bitmapBufferSize);
	}

	private void DrawBitmap(System.Drawing.RectangleF source, System.Drawing.RectangleF bounds, BlendMode2 rasterOperation, TransformMatrix transform, int headerSize, int bitmapBufferSize)
	{
		// A zero or negative bitmap size means the record has no bitmap, so the source-based
		// operations draw nothing.
		bool hasBitmap = bitmapBufferSize > 0;
		switch (rasterOperation)
		{
		case BlendMode2.SourceCopy:
			if (hasBitmap)
			{
				target.DrawImage(source, bounds, transform, ImageDecoder.ReadImage(reader, headerSize, bitmapBufferSize));
			}
			break;
		case BlendMode2.PatternCopy:
			// The pattern operations need no bitmap; they fill the destination with the current
			// brush.
			target.FillRectangle(bounds);
			break;
		case BlendMode2.NoOperation:
			break;
		case BlendMode2.PatternInvert:
		// These operations are drawn as a plain fill and then reported as not supported.
		case BlendMode2.PatternAnd:
			target.FillRectangle(bounds);
			ReportUnsupportedRasterOperation(rasterOperation);
			break;
		case BlendMode2.SourceErase:
		case BlendMode2.SourceInvert:
		case BlendMode2.SourceAnd:
		case BlendMode2.SourcePaint:
			if (!hasBitmap)
			{
				break;
			}
			// The source operations are passed through only if the constructor flag allows it.
			// Otherwise the bitmap is drawn as a plain copy and the operation is logged.
			if (rasterOperationsSupported)
			{
				target.DrawImageWithRasterOperation(source, bounds, ImageDecoder.ReadImage(reader, headerSize, bitmapBufferSize), rasterOperation);
			}
			else
			{
				target.DrawImage(source, bounds, transform, ImageDecoder.ReadImage(reader, headerSize, bitmapBufferSize));
				ReportUnsupportedRasterOperation(rasterOperation);
			}
			break;
		default:
			// Any other raster operation draws nothing and leaves any bitmap bytes in the record
			// unread.
			ReportUnsupportedRasterOperation(rasterOperation);
			break;
		}
	}

	private void ReportUnsupportedRasterOperation(BlendMode2 roc)
	{
		target.GetLayoutContext().GetFormatter().Log(LogLevel3.Record, LogCategory.Information, "{0} raster operation is not supported.", RecordNameFormatter.GetName(roc));
		// Besides logging, this sets the layout context's enabled flag, just as unsupported
		// records do in Replay.
		target.GetLayoutContext().SetEnabled(true);
	}

	private void ModifyWorldTransform()
	{
		TransformMatrix transform = reader.ReadMatrix();
		// The combine mode read from the record chooses how the matrix is merged with the current
		// world transform.
		BlendValue mode = (BlendValue)reader.ReadInt32();
		GetRenderContext().GetPageTransform().ModifyTransform(transform, mode);
	}

	private void SetWorldTransform()
	{
		TransformMatrix transform = reader.ReadMatrix();
		// SetWorldTransform is handled as ModifyTransform with BlendValue.Set rather than through
		// a separate call.
		GetRenderContext().GetPageTransform().ModifyTransform(transform, BlendValue.Set);
	}

	private void FillPath()
	{
		target.StrokeCurrentPath();
	}

	private void StrokePath()
	{
		target.FillCurrentPath();
	}

	private void StrokeAndFillPath()
	{
		target.StrokeAndFillCurrentPath();
	}

	private void FillRegion()
	{
		reader.ReadRectangleInt();
		reader.ReadInt32();
		// After the skipped bounds and one skipped field, this value is an object index, which the
		// render context resolves to the brush used for filling.
		int num = reader.ReadInt32();
		RegionRecord meta = ReadRegion();
		target.DrawRegion(meta, null, GetRenderContext().GetRenderOutput(num));
	}

	private void FrameRegion()
	{
		reader.ReadRectangleInt();
		reader.ReadInt32();
		int index = reader.ReadInt32();
		// The frame pen uses the brush at the given index and the width read here. The field read
		// after it is skipped.
		int width = reader.ReadInt32();
		reader.ReadInt32();
		Pen2 pen = new Pen2(GetRenderContext().GetRenderOutput(index), width);
		RegionRecord meta = ReadRegion();
		target.DrawRegion(meta, pen, null);
	}

	private void InvertRegion()
	{
		reader.ReadRectangleInt();
		reader.ReadInt32();
		RegionRecord meta = ReadRegion();
		// InvertRgn is drawn as an outline with a black pen.
		target.DrawRegion(meta, new Pen2(ArgbColor3.Black), null);
	}

	private void PaintRegion()
	{
		reader.ReadRectangleInt();
		reader.ReadInt32();
		RegionRecord meta = ReadRegion();
		// PaintRgn fills with the currently selected drawing tool rather than with an indexed
		// object.
		target.DrawRegion(meta, null, GetRenderContext().GetDrawingToolOutput());
	}

	private RegionRecord ReadRegion()
	{
		RegionRecord region = new RegionRecord();
		// The region reads its own header and rectangles, so the reader ends after the region
		// data.
		region.ReadFromStream(reader);
		return region;
	}

	private void ExtSelectClipRegion()
	{
		int regionSize = reader.ReadInt32();
		ClipOperation mode = (ClipOperation)reader.ReadInt32();
		// Empty region data with Copy mode clears the clip. Empty data with any other mode leaves
		// the clip unchanged.
		if (regionSize == 0)
		{
			if (mode == ClipOperation.Copy)
			{
				GetSession().GetRenderContext().ClearClip();
			}
			return;
		}
		uint headerSize = reader.ReadUInt32();
		uint regionType = reader.ReadUInt32();
		// Only a header size of 32 with a type of 1 is read further; any other header leaves the
		// clip unchanged and the rest of the region unread.
		if (headerSize != 32 || regionType != 1)
		{
			return;
		}
		uint count = reader.ReadUInt32();
		reader.ReadUInt32();
		// The bounds rectangle is skipped; the clip is built only from the listed rectangles.
		reader.ReadRectangleInt();
		Region2 region = Region2.CreateEmpty();
		// Rectangles are unioned in turn into an initially empty region. For example, a count of 2
		// yields the union of two rectangles, and a count of 0 yields an empty region.
		for (int i = 0; i < count; i++)
		{
			region = region.Union(reader.ReadRectangleInt());
		}
		// The mode chooses how the new region is combined with the existing clip.
		GetSession().GetRenderContext().ClipToShape(region, mode);
	}

	private void SelectClipPath()
	{
		ClipOperation mode = (ClipOperation)reader.ReadInt32();
		target.ApplyState(mode);
	}

	private void SetPolyFillMode()
	{
		GetRenderContext().SetFillMode((PathFillMode)reader.ReadInt32());
	}

	private void SetRop2()
	{
		GetRenderContext().SetRotation((BlendMode)reader.ReadUInt32());
	}

	private void SmallTextOut()
	{
		System.Drawing.PointF location = reader.ReadPointInt();
		int num = reader.ReadInt32();
		// A zero character count returns before the options are read, so the remaining fields of
		// the record are left unread.
		if (num == 0)
		{
			return;
		}
		DrawFlags options = (DrawFlags)reader.ReadInt32();
		bool noRectangle = (options & DrawFlags.NoRect) != 0;
		bool isGraphicsCharacter = (options & DrawFlags.GlyphIndex) != 0;
		bool isSmallChars = (options & DrawFlags.SmallChars) != 0;
		bool hasOrientations = (options & DrawFlags.RtlReading) != 0;
		TextEncoding2 layoutMode = (TextEncoding2)reader.ReadInt32();
		float num2 = reader.ReadSingle();
		float num3 = reader.ReadSingle();
		System.Drawing.RectangleF empty = System.Drawing.RectangleF.Empty;
		// The clip or opaque rectangle is present only when NoRect is clear. Otherwise an empty
		// rectangle is passed to ApplyTextRectangle.
		if (!noRectangle)
		{
			empty = reader.ReadRectangleInt();
		}
		PathBuilder str = ApplyTextRectangle(options, empty);
		if (isGraphicsCharacter)
		{
			// With GlyphIndex set, the values are 16-bit glyph indices rather than characters, and
			// no advance list is given.
			ShapedText hString = ShapedText.Build(reader.ReadInt16Array(num), null, GetSession());
			target.DrawText(location, hString, layoutMode, num2, num3, str);
			return;
		}
		// SmallChars selects a one-byte ASCII read; otherwise the text is read as Unicode.
		string text = (isSmallChars ? reader.ReadAsciiString(num) : reader.ReadUnicodeString(num));
		ShapedText hString2 = ShapedText.CreateFromText(text, hasOrientations, null, GetSession());
		target.DrawText(location, hString2, layoutMode, num2, num3, str);
	}

	private void ExtTextOutA()
	{
		ExtTextOutW();
	}

	private void ReadTextOut(long epRecordStart, TextEncoding2 layoutMode, float horzScale, float vertScale)
	{
		DrawFlags options;
		int count;
		PointFList dxs;
		System.Drawing.PointF location = reader.ReadPointInt();
		count = reader.ReadInt32();
		// num is the offset of the string, measured from the record start. It is used after the
		// advances have been read.
		int num = reader.ReadInt32();
		options = (DrawFlags)reader.ReadInt32();
		bool isGraphicsCharacter = (options & DrawFlags.GlyphIndex) != 0;
		bool isSmallChars = (options & DrawFlags.SmallChars) != 0;
		bool hasOrientations = (options & DrawFlags.RtlReading) != 0;
		System.Drawing.RectangleF rect = reader.ReadRectangleInt();
		PathBuilder str = ApplyTextRectangle(options, rect);
		// num2 is the offset of the advance array, also measured from epRecordStart. The reader
		// seeks there and then back to the string.
		int num2 = reader.ReadInt32();
		// Seeking by offset lets the advances and string be found wherever they lie in the record,
		// independent of how many bytes the fixed fields took.
		reader.BaseStream.Position = epRecordStart + num2;
		dxs = ReadAdvances(count, options);
		reader.BaseStream.Position = epRecordStart + num;
		if (isGraphicsCharacter)
		{
			ShapedText hString = ShapedText.Build(reader.ReadInt16Array(count), dxs, GetSession());
			target.DrawText(location, hString, layoutMode, horzScale, vertScale, str);
		}
		else
		{
			string text = (isSmallChars ? reader.ReadAsciiString(count) : reader.ReadUnicodeString(count));
			// Advances are read one per 16-bit unit and must be merged to one per code point
			// before the text is shaped.
			MergeSupplementaryAdvances(text, dxs);
			ShapedText hString2 = ShapedText.CreateFromText(text, hasOrientations, dxs, GetSession());
			target.DrawText(location, hString2, layoutMode, horzScale, vertScale, str);
		}
	}

	private static void MergeSupplementaryAdvances(string str, PointFList dxs)
	{
		int num = 0;
		// Whenever a code point is supplementary, the advance at its index and the following one
		// are added together and the second is removed. For example, "a😀b" starts with 4 advances
		// and ends with 3, with entries 1 and 2 summed.
		foreach (int codePoint in new CodePointEnumerator(str))
		{
			if (CodePoints.IsSupplementary(codePoint))
			{
				System.Drawing.PointF pointF = dxs[num];
				System.Drawing.PointF pointF2 = dxs[num + 1];
				dxs[num] = new System.Drawing.PointF(pointF.X + pointF2.X, pointF.Y + pointF2.Y);
				dxs.RemoveAt(num + 1);
			}
			num++;
		}
	}

	private PointFList ReadAdvances(int characterCount, DrawFlags options)
	{
		PointFList advances = new PointFList();
		for (int i = 0; i < characterCount; i++)
		{
			advances.Add(ReadAdvance(options));
		}
		return advances;
	}

	private System.Drawing.PointF ReadAdvance(DrawFlags options)
	{
		int x = reader.ReadInt32();
		// With Pdy set, each advance is an x/y pair and y is negated. Otherwise only x is read and
		// y is 0.
		int y = (options & DrawFlags.Pdy) != 0 ? -reader.ReadInt32() : 0;
		return new System.Drawing.PointF(x, y);
	}

	private PathBuilder ApplyTextRectangle(DrawFlags options, System.Drawing.RectangleF bounds)
	{
		// With Opaque set, the text rectangle is filled before the text is drawn.
		if ((options & DrawFlags.Opaque) != 0)
		{
			target.DrawFilledRectangle(bounds);
		}
		PathBuilder result = null;
		if ((options & DrawFlags.Clipped) != 0)
		{
			// With Clipped set, a rectangle path is returned for clipping the text. Otherwise the
			// result is null and the text is not clipped.
			result = PathBuilder.FromRectangle(bounds);
		}
		return result;
	}

	private void ExtTextOutW()
	{
		// The record start is taken as 8 bytes before the current position; ReadTextOut resolves
		// its string and advance offsets from it.
		long epRecordStart = reader.BaseStream.Position - 8;
		reader.ReadRectangleInt();
		TextEncoding2 layoutMode = (TextEncoding2)reader.ReadInt32();
		float horzScale = reader.ReadSingle();
		float vertScale = reader.ReadSingle();
		// The bounds rectangle is discarded. The graphics mode and scales read here are applied to
		// the single text entry.
		ReadTextOut(epRecordStart, layoutMode, horzScale, vertScale);
	}

	private void PolyTextOutW()
	{
		PolyTextOutA();
	}

	private void PolyTextOutA()
	{
		// As in ExtTextOutW, the record start is 8 bytes back, and every entry uses that same
		// start for its offsets.
		long epRecordStart = reader.BaseStream.Position - 8;
		reader.ReadRectangleInt();
		TextEncoding2 layoutMode = (TextEncoding2)reader.ReadInt32();
		float horzScale = reader.ReadSingle();
		float vertScale = reader.ReadSingle();
		// num is the number of text entries. All of them share the layout mode and scales read
		// above.
		int num = reader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			ReadTextOut(epRecordStart, layoutMode, horzScale, vertScale);
		}
	}

	private void RoundRect()
	{
		System.Drawing.RectangleF boundingRect = reader.ReadRectangleInt();
		System.Drawing.SizeF sizeExt = reader.ReadSizeInt();
		// The corner size is read as an integer size and passed unchanged to the target.
		target.DrawRoundRectangle(boundingRect, sizeExt);
	}

	private void SetPixel()
	{
		System.Drawing.PointF location = reader.ReadPointInt();
		ArgbColor3 color = reader.ReadColorBytes();
		// A single pixel is drawn as a point marker in the colour read from the record.
		target.DrawPointMarker(location, color);
	}

	private void Polyline(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		// Ext16 records store points as 16-bit coordinates and the others as 32-bit coordinates;
		// both are read into PointF arrays.
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray() : reader.ReadPointIntArray());
		if (array.Length < 1)
		{
			return;
		}
		target.DrawPolyline(array);
	}

	private void PolylineTo(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray() : reader.ReadPointIntArray());
		if (array.Length == 0)
		{
			return;
		}
		target.DrawPolylineTo(array);
		// Like LineTo, the To-variants move the current position to their last point. This is why
		// they return early when there are no points.
		GetSession().GetRenderContext().SetOrigin(array[array.Length - 1]);
	}

	private void PolyBezier(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray() : reader.ReadPointIntArray());
		if (array.Length == 0)
		{
			return;
		}
		target.DrawBezier(array);
	}

	private void PolyBezierTo(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray() : reader.ReadPointIntArray());
		if (array.Length == 0)
		{
			return;
		}
		target.DrawBezierTo(array);
		// The current position moves to the last point read, which ends the final curve segment.
		GetSession().GetRenderContext().SetOrigin(array[array.Length - 1]);
	}

	private void PolyPolyline(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		// Each inner array is one separate polyline.
		System.Drawing.PointF[][] groups = (IsShort(ext) ? reader.ReadPathGroupsShort() : reader.ReadPathGroupsInt());
		target.DrawPolyPolyline(groups);
	}

	private void Polygon(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray() : reader.ReadPointIntArray());
		target.DrawPolygon(array);
	}

	private void PolyPolygon(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		// Each inner array is one polygon, and all of them are passed to the target in a single
		// call.
		target.DrawPolyPolygon(IsShort(ext) ? reader.ReadPathGroupsShort() : reader.ReadPathGroupsInt());
	}

	private void PolyDraw(PathKind2 ext)
	{
		reader.ReadRectangleInt();
		int num = reader.ReadInt32();
		// The point count is read once, and then that many points and that many command bytes are
		// read.
		System.Drawing.PointF[] array = (IsShort(ext) ? reader.ReadPointShortArray(num) : reader.ReadPointIntArray(num));
		PointFlags[] array2 = reader.ReadPathCommands(num);
		int num2 = 0;
		do
		{
			if ((array2[num2] & PointFlags.MoveTo) == PointFlags.MoveTo)
			{
				// A MoveTo point only moves the current position and draws nothing.
				GetSession().GetRenderContext().SetOrigin(array[num2]);
			}
			else if ((array2[num2] & PointFlags.LineTo) == PointFlags.LineTo)
			{
				target.DrawLineTo(array[num2]);
				GetSession().GetRenderContext().SetOrigin(array[num2]);
				if ((array2[num2] & PointFlags.CloseFigure) == PointFlags.CloseFigure)
				{
					GetSession().GetRenderContext().GetViewport().CloseFigure();
				}
			}
			else if ((array2[num2] & PointFlags.BezierTo) == PointFlags.BezierTo)
			{
				// A BezierTo consumes three consecutive points starting at the current index, and
				// the index then moves past all three. For example, at index 3 the curve uses
				// points 3, 4 and 5, and the loop continues at 6.
				num2++;
				System.Drawing.PointF[] points = new System.Drawing.PointF[3]
				{
					array[num2 - 1],
					array[num2],
					array[++num2]
				};
				target.DrawBezierTo(points);
				GetSession().GetRenderContext().SetOrigin(array[num2]);
				// The close flag is taken from the third point of the curve.
				if ((array2[num2] & PointFlags.CloseFigure) == PointFlags.CloseFigure)
				{
					GetSession().GetRenderContext().GetViewport().CloseFigure();
				}
			}
			num2++;
		}
		while (num2 < num);
	}

	private void Arc()
	{
		System.Drawing.RectangleF boundingRect = reader.ReadRectangleInt();
		System.Drawing.PointF start = reader.ReadPointInt();
		System.Drawing.PointF end = reader.ReadPointInt();
		target.DrawArc(boundingRect, start, end);
	}

	private void ArcTo()
	{
		System.Drawing.RectangleF boundingRect = reader.ReadRectangleInt();
		System.Drawing.PointF start = reader.ReadPointInt();
		System.Drawing.PointF end = reader.ReadPointInt();
		target.DrawArcTo(boundingRect, start, end);
		// The arc is computed again with the current arc direction so that the current position
		// can be set from it after ArcTo.
		EllipseArcBuilder arc = ArcCalculator.CalculateArcWithMode(boundingRect, start, end, GetSession().GetRenderContext().GetPageDirection());
		GetSession().GetRenderContext().SetOrigin(arc.ComputeEndAngle());
	}

	private void Ellipse()
	{
		System.Drawing.RectangleF rectangleF = reader.ReadRectangleInt();
		// A new rectangle is built from the same four values before drawing.
		rectangleF = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		target.DrawEllipse(rectangleF);
	}

	private void Chord()
	{
		System.Drawing.RectangleF boundingRect = reader.ReadRectangleInt();
		System.Drawing.PointF start = reader.ReadPointInt();
		System.Drawing.PointF end = reader.ReadPointInt();
		target.DrawChord(boundingRect, start, end);
	}

	private void Pie()
	{
		System.Drawing.RectangleF boundingRect = reader.ReadRectangleInt();
		System.Drawing.PointF start = reader.ReadPointInt();
		System.Drawing.PointF end = reader.ReadPointInt();
		target.DrawPie(boundingRect, start, end);
	}

	private void CreateBrushIndirect()
	{
		// Each Create* handler reads its object and adds it to the shared object table, where
		// SelectObject and DeleteObject later find it by index.
		PriorityItemBase item = RecordReader.ReadRecord(reader);
		GetObjectTable().AddObject(item);
	}

	private void CreateDibPatternBrush()
	{
		PriorityItemBase item = RecordReader.ReadPayload(reader);
		GetObjectTable().AddObject(item);
	}

	private void CreateMonoBrush()
	{
		PriorityItemBase item = RecordReader.ReadIndexedRecord(reader);
		GetObjectTable().AddObject(item);
	}

	private void CreateFont()
	{
		FontRecord font = new FontRecord(true);
		font.ReadFromRecord(reader);
		GetObjectTable().AddObject(font);
	}

	private void CreatePen()
	{
		RenderOptions5 pen = new RenderOptions5();
		pen.ReadPen(reader);
		GetObjectTable().AddObject(pen);
	}

	private void ExtCreatePen()
	{
		RenderOptions5 pen = new RenderOptions5();
		pen.ReadExtendedPen(reader);
		GetObjectTable().AddObject(pen);
	}

	private void CreatePalette()
	{
		ItemTable2 palette = new ItemTable2();
		palette.Read(reader);
		GetObjectTable().AddObject(palette);
	}

	private static bool IsShort(PathKind2 ext)
	{
		// Only Ext16 selects 16-bit coordinates.
		return ext == PathKind2.Ext16;
	}

	private void GradientFill()
	{
		reader.ReadRectangleInt();
		int num = reader.ReadInt32();
		int meshCount = reader.ReadInt32();
		MeshMode mode = (MeshMode)reader.ReadInt32();
		// Counts below zero, or counts whose 16 bytes per vertex exceed the bytes left in the
		// stream, are rejected before the arrays are allocated.
		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		if (num < 0 || (long)num * 16 > remaining)
		{
			return;
		}
		System.Drawing.PointF[] array = new System.Drawing.PointF[num];
		ArgbColor3[] array2 = new ArgbColor3[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = reader.ReadPointInt();
			// The colour channels are 16-bit and are reduced to 8-bit by dividing by 256. For
			// example, 65280 becomes 255, 32768 becomes 128, and 255 becomes 0. The fourth value
			// is skipped.
			int red = reader.ReadUInt16();
			int green = reader.ReadUInt16();
			int blue = reader.ReadUInt16();
			reader.ReadUInt16();
			array2[i] = new ArgbColor3(red / 256, green / 256, blue / 256);
		}
		GradientFillFactory fill = GradientFillFactory.Create(mode);
		// The fill object created for the mode is handed the reader together with the mesh count,
		// and the result of Fill with the vertices and colours is added as a shape.
		fill.Draw(reader, meshCount);
		target.AddShape(fill.Fill(array, array2));
	}

	private RenderSession GetSession()
	{
		// All session, context and object-table access goes through the target, so these helpers
		// cannot be used after Dispose.
		return target.GetRenderSession();
	}

	private DrawingContext2 GetRenderContext()
	{
		return target.GetRenderSession().GetRenderContext();
	}

	private WmfObjectTable GetObjectTable()
	{
		return target.GetRenderSession().GetDrawingSurface();
	}
}
