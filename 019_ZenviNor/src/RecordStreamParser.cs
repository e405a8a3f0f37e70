/*
 * Parses a stream of sized, typed records from the context's start offset and turns each record
 * into state changes, stored objects or drawing calls on the visitor. Build reads each record's
 * header and checks its size, then DispatchRecord picks a handler that reads its fields through
 * the shared reader. Afterwards Build moves the stream to the record's end, whatever the handler
 * consumed. Created pens, brushes, fonts, palettes and regions are appended with AddCommand.
 * Region records later look these up by their position in GetCommands. Parsing stops at an Eof
 * record, an invalid size or the end of the stream.
 */
using System;
using System.IO;

internal class RecordStreamParser : ShapeRendererBase
{
	/// <summary>
	/// Created in Build and shared by every handler, so handlers must only run during Build.
	/// </summary>
	private ImageDataReader reader;

	protected override void Build()
	{
		RecordType recordType = default(RecordType);
		Stream stream = GetContext().GetStream();
		stream.Position = GetContext().GetStartOffset();
		reader = new ImageDataReader(stream);

		// Each header holds a 32-bit size counted in 16-bit words and a 16-bit type, six bytes in
		// all, which the size includes.
		while (stream.Position < stream.Length)
		{
			int sizeInWords = reader.ReadInt32();
			recordType = (RecordType)reader.ReadUInt16();
			int dataStart = (int)stream.Position;
			// A size under 3 words cannot even cover the header, and one larger than the bytes
			// left plus the header would run past the end; either ends parsing. Example: with 10
			// bytes after the header, at most (10 + 6) / 2 = 8 words is accepted.
			if (sizeInWords < 3 || sizeInWords > (stream.Length - dataStart + 6) / 2)
			{
				break;
			}
			// Example: a size of 7 words gives 7 * 2 - 6 = 8 data bytes.
			int dataLength = sizeInWords * 2 - 6;
			if (!DispatchRecord(recordType, dataLength))
			{
				break;
			}
			// Moving to the computed end realigns the stream when a handler reads fewer bytes than
			// the record holds, or none at all for an unhandled type.
			int nextRecord = dataStart + dataLength;
			if (stream.Position != nextRecord)
			{
				stream.Position = nextRecord;
			}
		}
	}

	/// <summary>
	/// Returns false only for Eof, which makes Build stop; record types without a case are ignored
	/// and still return true.
	/// </summary>
	protected virtual bool DispatchRecord(RecordType recordType, int length)
	{
		FloatRect bounds = default(FloatRect);
		switch (recordType)
		{
		case RecordType.Eof:
			return false;
		case RecordType.SaveDc:
			PushState();
			break;
		case RecordType.RestoreDc:
			PopState();
			break;
		case RecordType.SetMapMode:
			ApplyTextFormat((TextFormatMode)reader.ReadInt16());
			break;
		case RecordType.SetWindowOrg:
			ApplyStyle(reader.ReadPoint16());
			break;
		case RecordType.SetWindowExt:
			ApplyTransform(reader.ReadPointF16());
			break;
		case RecordType.OffsetWindowOrg:
			OffsetWindowOrigin();
			break;
		// Reads the scale factors from the record and applies them to the size of the state's
		// bounds.
		case RecordType.ScaleWindowExt:
		{
			FloatRect stateBounds = GetState().GetBounds();
			FloatPoint replacementSize = ScaleExtent(stateBounds.GetSize());
			ApplyTransform(replacementSize);
			break;
		}
		case RecordType.SetViewportOrg:
			CommitStyle(reader.ReadPoint16());
			break;
		case RecordType.SetViewportExt:
			ApplyTranslation(reader.ReadPointF16());
			break;
		case RecordType.OffsetViewportOrg:
			OffsetViewportOrigin();
			break;
		// Same scaling as the window case, but applied to the parser's own bounds and committed
		// through CommitOffset.
		case RecordType.ScaleViewportExt:
			bounds = GetBounds();
			CommitOffset(ScaleExtent(bounds.GetSize()));
			break;
		case RecordType.CreatePenIndirect:
			CreatePen();
			break;
		case RecordType.CreateBrushIndirect:
			CreateBrush();
			break;
		case RecordType.CreateFontIndirect:
			CreateFont();
			break;
		case RecordType.CreatePatternBrush:
			CreatePatternBrush();
			break;
		case RecordType.DibCreatePatternBrush:
			CreateDibPatternBrush();
			break;
		case RecordType.CreatePalette:
			CreatePalette();
			break;
		case RecordType.SelectObject:
			SetOpacity(reader.ReadUInt16());
			break;
		case RecordType.DeleteObject:
			AddIntCommand(reader.ReadUInt16());
			break;
		case RecordType.SetBkColor:
			SetPenColor(reader.ReadRgbColor());
			break;
		case RecordType.SetBkMode:
			ApplyPath((PathMode)reader.ReadInt16());
			break;
		case RecordType.SetTextColor:
			SetFillColor(reader.ReadRgbColor());
			break;
		case RecordType.SetTextAlign:
			SetImage((ImageMode)reader.ReadUInt16());
			break;
		case RecordType.SetStretchBltMode:
			SetStretchMode();
			break;
		case RecordType.TextOut:
			DrawTextOut();
			break;
		case RecordType.SetPolyFillMode:
			SetPolyFillMode();
			break;
		case RecordType.SetPixel:
			DrawPixel();
			break;
		case RecordType.MoveTo:
			FinishStyle(reader.ReadPoint16());
			break;
		case RecordType.LineTo:
			ApplyFinalStyle(reader.ReadPoint16());
			break;
		case RecordType.Rectangle:
			ApplyBoundsFinal(reader.ReadColorBgra());
			break;
		case RecordType.Polyline:
			DrawPolyline();
			break;
		case RecordType.Polygon:
			DrawPolygon();
			break;
		case RecordType.PolyPolygon:
			DrawPolyPolygon();
			break;
		case RecordType.Ellipse:
			DrawEllipse();
			break;
		case RecordType.RoundRect:
			DrawRoundRect();
			break;
		case RecordType.IntersectClipRect:
			ApplyClip(reader.ReadColorBgra());
			break;
		case RecordType.ExcludeClipRect:
			ApplyRect(reader.ReadColorBgra());
			break;
		case RecordType.OffsetClipRgn:
			ApplyScaledPoint(reader.ReadPointF16());
			break;
		case RecordType.FillRegion:
			FillRegion();
			break;
		case RecordType.FrameRegion:
			FrameRegion();
			break;
		case RecordType.InvertRegion:
			InvertRegion();
			break;
		case RecordType.PaintRegion:
			PaintRegion();
			break;
		case RecordType.SetRop2:
			SetRop2();
			break;
		case RecordType.PatBlt:
			DrawPatternBlock();
			break;
		case RecordType.SelectClipRegion:
			SelectClipRegion();
			break;
		case RecordType.CreateRegion:
			CreateRegion();
			break;
		case RecordType.ExtTextOut:
			DrawExtendedText();
			break;
		case RecordType.Arc:
			DrawArc();
			break;
		case RecordType.Pie:
			DrawPie();
			break;
		case RecordType.Chord:
			DrawChord();
			break;
		case RecordType.StretchDib:
			ReadStretchDib(length);
			break;
		case RecordType.DibStretchBlt:
			ReadDibStretchBlt(length);
			break;
		case RecordType.DibBitBlt:
			ReadDibBitBlt(length);
			break;
		case RecordType.Escape:
			ReadEscape();
			break;
		}
		return true;
	}

	/// <summary>
	/// Two 16-bit indices follow: the stored region to fill and the run layout from the state to
	/// fill it with.
	/// </summary>
	private void FillRegion()
	{
		int index = reader.ReadUInt16();
		int layoutIndex = reader.ReadUInt16();
		ReaderState2 region = GetRegion(index);
		if (region == null)
		{
			return;
		}
		Visitor.VisitFaceSet(region, null, GetState().GetRunLayoutAt(layoutIndex));
	}

	/// <summary>
	/// After the region and layout indices, one 16-bit value is skipped and the next becomes the
	/// width of the frame pen.
	/// </summary>
	private void FrameRegion()
	{
		int index = reader.ReadUInt16();
		int layoutIndex = reader.ReadUInt16();
		reader.ReadInt16();
		int height = reader.ReadInt16();
		ReaderState2 region = GetRegion(index);
		if (region == null)
		{
			return;
		}
		PenSettings replacementBrush = new PenSettings(GetState().GetRunLayoutAt(layoutIndex), (float)height);
		Visitor.VisitFaceSet(region, replacementBrush, null);
	}

	/// <summary>
	/// The region is visited with a black pen and no fill.
	/// </summary>
	private void InvertRegion()
	{
		int index = reader.ReadUInt16();
		ReaderState2 region = GetRegion(index);
		if (region == null)
		{
			return;
		}
		Visitor.VisitFaceSet(region, new PenSettings(ArgbColor3.Black), null);
	}

	private void PaintRegion()
	{
		int index = reader.ReadUInt16();
		ReaderState2 region = GetRegion(index);
		if (region == null)
		{
			return;
		}
		Visitor.VisitFaceSet(region, null, GetState().GetRunLayout());
	}

	/// <summary>
	/// Returns null when the index is outside the stored commands, but only if they form an
	/// ICollection, and also when the stored object is not a region.
	/// </summary>
	private ReaderState2 GetRegion(int index)
	{
		var commands = GetCommands();
		if (commands is System.Collections.ICollection collection && (index < 0 || index >= collection.Count))
		{
			return null;
		}
		return commands[index] as ReaderState2;
	}

	/// <summary>
	/// Adds the record's offset to the state bounds' location. Example: location (10, 20) with
	/// offset (5, -3) becomes the anchor (15, 17) before the content transform is rebuilt.
	/// </summary>
	private void OffsetWindowOrigin()
	{
		FloatRect stateBounds = GetState().GetBounds();
		Offset2D location = stateBounds.GetLocation();
		Offset2D offset = reader.ReadPoint16();
		GetState().SetAnchor(new Offset2D(location.GetX() + offset.GetX(), location.GetY() + offset.GetY()));
		GetState().RebuildContentTransform();
	}

	/// <summary>
	/// Like OffsetWindowOrigin, but starts from the parser's own bounds and sets the result through
	/// SetStyle.
	/// </summary>
	private void OffsetViewportOrigin()
	{
		FloatRect currentBounds = GetBounds();
		Offset2D location = currentBounds.GetLocation();
		Offset2D offset = reader.ReadPoint16();
		SetStyle(new Offset2D(location.GetX() + offset.GetX(), location.GetY() + offset.GetY()));
		GetState().RebuildContentTransform();
	}

	/// <summary>
	/// Four signed 16-bit values are read in the order y denominator, y numerator, x denominator, x
	/// numerator. A zero denominator throws instead of dividing. Example: width 100 with x
	/// numerator 3 and x denominator 2 gives 150.
	/// </summary>
	private FloatPoint ScaleExtent(FloatPoint extent)
	{
		int yDenominator = reader.ReadInt16();
		int yNumerator = reader.ReadInt16();
		int xDenominator = reader.ReadInt16();
		int xNumerator = reader.ReadInt16();
		if (yDenominator == 0 || xDenominator == 0)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-922785338));
		}
		var replacementWidth = extent.GetX() * xNumerator / xDenominator;
		var replacementHeight = extent.GetY() * yNumerator / yDenominator;
		return new FloatPoint(replacementWidth, replacementHeight);
	}

	/// <summary>
	/// A palette is stored as an empty PenDescriptor without reading record data, so later records
	/// still find objects at the expected command positions.
	/// </summary>
	private void CreatePalette()
	{
		PenDescriptor palette = new PenDescriptor();
		AddCommand(palette);
	}

	private void CreateRegion()
	{
		ReaderState2 region = new ReaderState2();
		region.ReadCompactRegions(reader);
		AddCommand(region);
	}

	private void CreatePen()
	{
		PenDescriptor pen = new PenDescriptor();
		pen.ReadLegacy(reader);
		AddCommand(pen);
	}

	private void CreateBrush()
	{
		TileRecord brush = new TileRecord();
		brush.ReadHeader(reader);
		AddCommand(brush);
	}

	private void CreateFont()
	{
		TextStyle2 font = new TextStyle2();
		font.ReadLegacyFormat(reader);
		AddCommand(font);
	}

	private void CreatePatternBrush()
	{
		TileRecord brush = new TileRecord();
		brush.ReadTileBytes(reader);
		AddCommand(brush);
	}

	/// <summary>
	/// A 32-bit value is skipped before the brush data.
	/// </summary>
	private void CreateDibPatternBrush()
	{
		reader.ReadInt32();
		TileRecord brush = new TileRecord();
		brush.ReadTileRemainder(reader);
		AddCommand(brush);
	}

	private void SetPolyFillMode()
	{
		GetState().SetAlignment((AlignmentMode)reader.ReadUInt16());
	}

	private void SetRop2()
	{
		GetState().SetEditMode((EditMode)reader.ReadUInt16());
	}

	/// <summary>
	/// The signed 16-bit mode is stored on the state through SetOffsetX.
	/// </summary>
	private void SetStretchMode()
	{
		int mode = reader.ReadInt16();
		GetState().SetOffsetX(mode);
	}

	/// <summary>
	/// The text bytes come first; if their count leaves the stream at an odd position, one padding
	/// byte is skipped before the 16-bit position is read.
	/// </summary>
	private void DrawTextOut()
	{
		int length = reader.ReadUInt16();
		string text = ReadString(length);
		if (BinaryUtil.IsOdd(reader.BaseStream.Position))
		{
			reader.BaseStream.Position++;
		}
		Offset2D position = reader.ReadPoint16();
		Visitor.VisitNote(position, text);
	}

	/// <summary>
	/// A clip rectangle is present only when the options are non-zero. Text is drawn when the
	/// length is non-zero; otherwise the clip rectangle is visited as a group only if options bit
	/// 0x2 is set.
	/// </summary>
	private void DrawExtendedText()
	{
		Offset2D position = reader.ReadPoint16();
		int length = reader.ReadUInt16();
		int options = reader.ReadInt16();
		FloatRect clipRect = FloatRect.Empty;
		if (options != 0)
		{
			clipRect = reader.ReadColorArgb();
		}
		if (length != 0)
		{
			string text = ReadString(length);
			Visitor.VisitNote(position, text);
		}
		else if ((0x2 & options) != 0)
		{
			Visitor.VisitGroup(clipRect);
		}
	}

	/// <summary>
	/// Uses the current tool settings: charset 2 or a typeface with the special marker shifts each
	/// byte into the private-use range one char per byte; any other combination decodes with the
	/// settings' encoding.
	/// </summary>
	private string ReadString(int length)
	{
		byte[] array = reader.ReadBytes(length);
		if (GetState().GetToolSettings().GetCharset() == 2 || PrivateUseCharCodec.HasSpecialMarker(GetState().GetToolSettings().GetTypeface()))
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			byte[] array2 = array;
			foreach (byte ch in array2)
			{
				stringBuilder.Append(PrivateUseCharCodec.AddPrivateUseOffset((char)ch));
			}
			return stringBuilder.ToString();
		}
		return GetState().GetToolSettings().GetEncoding().GetString(array);
	}

	private void DrawPixel()
	{
		ArgbColor3 clr = reader.ReadRgbColor();
		Offset2D point = reader.ReadPoint16();
		Visitor.VisitPointAnnotation(point, clr);
	}

	private void DrawPolyline()
	{
		Visitor.VisitPolygon(reader.ReadPointArray());
	}

	private void DrawPolygon()
	{
		Visitor.VisitPolyline(reader.ReadPointArray());
	}

	private void DrawPolyPolygon()
	{
		Visitor.VisitPolygonSet(reader.ReadPointArrays());
	}

	private void DrawArc()
	{
		Offset2D start = reader.ReadPoint16();
		Offset2D end = reader.ReadPoint16();
		FloatRect rect = reader.ReadColorBgra();
		Visitor.VisitLineSegment(rect, start, end);
	}

	private void DrawEllipse()
	{
		Visitor.VisitElement(reader.ReadColorBgra());
	}

	private void DrawPie()
	{
		Offset2D topLeft = reader.ReadPoint16();
		Offset2D bottomRight = reader.ReadPoint16();
		FloatRect rect = reader.ReadColorBgra();
		Visitor.VisitDimension(rect, bottomRight, topLeft);
	}

	private void DrawChord()
	{
		Offset2D topLeft = reader.ReadPoint16();
		Offset2D bottomRight = reader.ReadPoint16();
		FloatRect rect = reader.ReadColorBgra();
		Visitor.VisitCurve(rect, bottomRight, topLeft);
	}

	private void DrawRoundRect()
	{
		FloatPoint corner = reader.ReadPointF16();
		FloatRect rect = reader.ReadColorBgra();
		Visitor.VisitStyledElement(rect, corner);
	}

	/// <summary>
	/// Three 16-bit words are skipped, and the record length minus 22 is passed on as the bitmap's
	/// byte count.
	/// </summary>
	private void ReadStretchDib(int length)
	{
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadUInt16();
		ReadBitmapBounds(length - 22);
	}

	/// <summary>
	/// Two 16-bit words are skipped, and the record length minus 20 is passed on as the bitmap's
	/// byte count.
	/// </summary>
	private void ReadDibStretchBlt(int length)
	{
		reader.ReadUInt16();
		reader.ReadUInt16();
		ReadBitmapBounds(length - 20);
	}

	private void ReadBitmapBounds(int length)
	{
		FloatRect source = reader.ReadColorFloatArgb();
		FloatRect destination = reader.ReadColorFloatArgb();
		DrawBitmap(length, source, destination);
	}

	/// <summary>
	/// A byte count of zero or less draws nothing and reads no bitmap bytes.
	/// </summary>
	private void DrawBitmap(int length, FloatRect source, FloatRect destination)
	{
		if (length > 0)
		{
			byte[] data = ImageFormatDetector.ReadBitmapBytes(reader, length);
			Visitor.VisitBinaryLink(source, destination, data);
		}
	}

	/// <summary>
	/// HasBitmap decides between the two layouts from the record length. With a bitmap, a 32-bit
	/// value is skipped and two 16-bit words become the source origin, height first. The source
	/// takes its size from the destination, and length minus 16 remains for the bitmap.
	/// </summary>
	private void ReadDibBitBlt(int length)
	{
		if (HasBitmap(length, RecordType.DibBitBlt))
		{
			reader.ReadInt32();
			float replacementHeight = reader.ReadUInt16();
			float replacementWidth = reader.ReadUInt16();
			FloatRect destination = reader.ReadColorFloatArgb();
			FloatRect source = new FloatRect(replacementWidth, replacementHeight, destination.GetWidth(), destination.GetHeight());
			DrawBitmap(length - 16, source, destination);
		}
		else
		{
			// Without a bitmap, the 32-bit operation is read and three 16-bit words skipped; only
			// the PatternCopy operation visits the destination rectangle.
			ImageFormat2 operation = (ImageFormat2)reader.ReadInt32();
			reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			FloatRect destination = reader.ReadColorFloatArgb();
			if (operation != ImageFormat2.DestinationCopy && operation == ImageFormat2.PatternCopy)
			{
				Visitor.VisitBody(destination);
			}
		}
	}

	/// <summary>
	/// Reads two 16-bit fields and ignores them; Build skips the rest of the record.
	/// </summary>
	private void ReadEscape()
	{
		reader.ReadInt16();
		reader.ReadUInt16();
	}

	/// <summary>
	/// A 32-bit value is skipped before the rectangle is read.
	/// </summary>
	private void DrawPatternBlock()
	{
		reader.ReadInt32();
		FloatRect rect = reader.ReadColorFloatArgb();
		Visitor.VisitBody(rect);
	}

	/// <summary>
	/// When the index names a stored region, its first rectangle becomes the clip and every later
	/// rectangle is removed from it; an empty list leaves the clip unchanged. For any other index
	/// the clip is reset to the parser's bounds.
	/// </summary>
	private void SelectClipRegion()
	{
		int index = reader.ReadUInt16();
		if (GetRegion(index) is ReaderState2 { } region)
		{
			System.Collections.Generic.List<FloatRect> list = region.GetRegions();
			if (list.Count > 0)
			{
				GetState().SetClipGeometry(new StoreHandle(list[0]));
				for (int i = 1; i < list.Count; i++)
				{
					GetState().GetClipGeometry().Remove(list[i]);
				}
			}
		}
		else
		{
			GetState().SetClipGeometry(new StoreHandle(GetBounds()));
		}
	}

	/// <summary>
	/// Exposes the shared reader to subclasses that override DispatchRecord; it is null before
	/// Build runs.
	/// </summary>
	protected ImageDataReader GetReader()
	{
		return reader;
	}

	/// <summary>
	/// Turns the data length back into a word count and compares it with the record type's high
	/// byte plus 3. Example: for a type whose high byte is 4, a length of 8 gives 7 words, equal to
	/// 4 + 3, so no bitmap; any other size means one is present.
	/// </summary>
	private static bool HasBitmap(int length, RecordType recordType)
	{
		int sizeInWords = (length + 6) / 2;
		return sizeInWords != ((int)recordType >> 8) + 3;
	}
}
