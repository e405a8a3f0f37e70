/*
 * Serializes a sheet's shapes as drawing records into a ByteSink2. The constructor runs
 * BuildOutput at once, which sizes and fills a separate byte block with a fixed-size entry for
 * each shape of selected kinds, filled from each shape's id counter value. WriteAll then prepares
 * every shape's drawing context and sends each non-reference top-level shape through WriteGroup,
 * WriteNode or WriteLeaf. After that it appends the prebuilt block, split into 8224-byte pieces
 * when it is larger. Only the first written shape receives a container header, and groupStack is
 * shared across nested group and leaf writes.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class MetadataWriter
{
	[Tracked]
	private Workbook3 workbook;

	[Tracked]
	private Worksheet3 worksheet;

	[Tracked]
	private ShapeCollection2 shapes;

	[Tracked]
	private ByteSink2 sink;

	private SheetStreamWriter sheetStreamWriter;

	/// <summary>
	/// WriteGroup removes one entry after a group's children are written, so the list must be
	/// non-empty by then, or RemoveAt throws ArgumentOutOfRangeException.
	/// </summary>
	private ArrayList groupStack;

	/// <summary>
	/// The block built by BuildOutput. It stays null when no shape of a counted kind exists, and
	/// WriteAll then skips it.
	/// </summary>
	internal byte[] Output;

	[Tracked]
	private SaveOptions options;

	[Tracked]
	private Stream stream;

	internal MetadataWriter(Workbook3 workbook, Worksheet3 worksheet, ShapeCollection2 shapes, ByteSink2 sink, SaveOptions options, Stream stream)
	{
		this.workbook = workbook;
		this.worksheet = worksheet;
		this.shapes = shapes;
		this.sink = sink;
		this.stream = stream;
		groupStack = new ArrayList();
		this.options = options;
		BuildOutput();
	}

	private void BuildOutput()
	{
		// First pass: each counted shape adds 16 or 32 bytes and one to the entry count. HLINK
		// counts only when it has a FillFormat, and the second pass must apply the same rule, or
		// offsets would run past the array.
		int size = 0;
		int recordCount = 0;
		foreach (CellData item in shapes)
		{
			switch (item.GetShapeType())
			{
			case ShapeKind2.DBCELL:
				size += 16;
				recordCount++;
				break;
			case ShapeKind2.HLINK:
				if (item.FillFormat != null)
				{
					size += 32;
					recordCount++;
				}
				break;
			case ShapeKind2.BEGINSRCDATA:
			case ShapeKind2.INLINESTRING:
			case ShapeKind2.INLINESTRING2:
			case ShapeKind2.INLINESTRING3:
			case ShapeKind2.INLINESTRING4:
			case ShapeKind2.INLINESTRING5:
			case ShapeKind2.INLINESTRING6:
			case ShapeKind2.INLINESTRING7:
			case ShapeKind2.INLINESTRING8:
				size += 32;
				recordCount++;
				break;
			case ShapeKind2.UNKNOWN41:
			case ShapeKind2.UNKNOWN42:
			case ShapeKind2.UNKNOWN43:
			case ShapeKind2.UNKNOWN44:
			case ShapeKind2.UNKNOWN45:
			case ShapeKind2.UNKNOWN46:
			case ShapeKind2.UNKNOWN47:
			case ShapeKind2.UNKNOWN48:
			case ShapeKind2.UNKNOWN49:
			case ShapeKind2.UNKNOWN50:
			case ShapeKind2.UNKNOWN51:
			case ShapeKind2.UNKNOWN52:
			case ShapeKind2.UNKNOWN61:
			case ShapeKind2.UNKNOWN62:
			case ShapeKind2.UNKNOWN63:
			case ShapeKind2.UNKNOWN77:
			case ShapeKind2.UNKNOWN78:
			case ShapeKind2.UNKNOWN79:
			case ShapeKind2.UNKNOWN80:
			case ShapeKind2.UNKNOWN81:
			case ShapeKind2.COLORPALETTE:
			case ShapeKind2.AUTOFILTERINFO:
			case ShapeKind2.UNKNOWN178:
			case ShapeKind2.UNKNOWN179:
			case ShapeKind2.UNKNOWN180:
			case ShapeKind2.UNKNOWN181:
				size += 16;
				recordCount++;
				break;
			}
		}
		if (size == 0)
		{
			return;
		}
		// The block is an 8-byte header plus the bodies. The entry count is split across two
		// bytes: its low 4 bits go into the high nibble of byte 0, and the rest goes into byte 1.
		// For example, 20 entries give byte 0 = 0x4F and byte 1 = 1. Bytes 4 to 7 hold the body
		// size in platform byte order.
		Output = new byte[size + 8];
		Output[0] = (byte)(0xF | ((recordCount & 0xF) << 4));
		Output[1] = (byte)(recordCount >> 4);
		Output[2] = 5;
		Output[3] = 240;
		System.Array.Copy(System.BitConverter.GetBytes(size), 0, Output, 4, 4);
		int offset = 8;
		// Filler written in place of the column pair when a shape has no usable range.
		byte[] emptyRange = new byte[8] { 255, 255, 255, 255, 255, 255, 255, 255 };
		// Second pass: walks the shapes again in the same order and writes each entry at the
		// running offset.
		for (int i = 0; i < shapes.Count; i++)
		{
			CellData shape = shapes[i];
			ShapeKind2 kind = shape.GetShapeType();
			switch (kind)
			{
			case ShapeKind2.DBCELL:
				Output[offset + 2] = 20;
				Output[offset + 3] = 240;
				Output[offset + 4] = 8;
				// The same id counter value is written at both +8 and +12.
				System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 8, 4);
				System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 12, 4);
				offset += 16;
				continue;
			case ShapeKind2.HLINK:
			case ShapeKind2.INLINESTRING:
			case ShapeKind2.INLINESTRING2:
			case ShapeKind2.INLINESTRING3:
			case ShapeKind2.INLINESTRING4:
			case ShapeKind2.INLINESTRING5:
			case ShapeKind2.INLINESTRING6:
			case ShapeKind2.INLINESTRING7:
			case ShapeKind2.INLINESTRING8:
			case ShapeKind2.BEGINSRCDATA:
				if (shape.GetShapeType() == ShapeKind2.HLINK && shape.FillFormat == null)
				{
					continue;
				}
				// Writes the 8-byte entry header, then moves offset forward so the body fields
				// below are addressed from the start of the body.
				Output[offset] = 1;
				Output[offset + 2] = 18;
				Output[offset + 3] = 240;
				Output[offset + 4] = 24;
				offset += 8;
				CellRange2 range = shape.FillFormat;
				System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset, 4);
				System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 12, 4);
				// With no range, or a row of -1, body bytes 16 to 23 get the 0xFF filler, and
				// bytes 4 to 11 keep their zero value.
				if (range == null || range.Row == -1 || range.EndRow == -1)
				{
					System.Array.Copy(emptyRange, 0, Output, offset + 16, 8);
				}
				else
				{
					// Row and EndRow are used as indexes into shapes, so they must be valid
					// positions there. The ids of those two shapes go at body+4 and body+8, and
					// the two column values go at +16 and +20.
					System.Array.Copy(System.BitConverter.GetBytes(shapes[range.Row].GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 4, 4);
					System.Array.Copy(System.BitConverter.GetBytes(shapes[range.EndRow].GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 8, 4);
					System.Array.Copy(System.BitConverter.GetBytes(range.Column), 0, Output, offset + 16, 4);
					System.Array.Copy(System.BitConverter.GetBytes(range.EndColumn), 0, Output, offset + 20, 4);
				}
				offset += 24;
				continue;
			case ShapeKind2.UNKNOWN41:
			case ShapeKind2.UNKNOWN42:
			case ShapeKind2.UNKNOWN43:
			case ShapeKind2.UNKNOWN44:
			case ShapeKind2.UNKNOWN45:
			case ShapeKind2.UNKNOWN46:
			case ShapeKind2.UNKNOWN47:
			case ShapeKind2.UNKNOWN48:
			case ShapeKind2.UNKNOWN49:
			case ShapeKind2.UNKNOWN50:
			case ShapeKind2.UNKNOWN51:
			case ShapeKind2.UNKNOWN52:
			case ShapeKind2.UNKNOWN61:
			case ShapeKind2.UNKNOWN62:
			case ShapeKind2.UNKNOWN63:
			case ShapeKind2.UNKNOWN77:
			case ShapeKind2.UNKNOWN78:
			case ShapeKind2.UNKNOWN79:
			case ShapeKind2.UNKNOWN80:
			case ShapeKind2.UNKNOWN81:
			case ShapeKind2.COLORPALETTE:
			case ShapeKind2.AUTOFILTERINFO:
			case ShapeKind2.UNKNOWN178:
			case ShapeKind2.UNKNOWN179:
			case ShapeKind2.UNKNOWN180:
			case ShapeKind2.UNKNOWN181:
				// Break leaves the switch and falls through to the shared 16-byte entry below. The
				// default case skips uncounted kinds without moving the offset.
				break;
			default:
				continue;
			}
			Output[offset + 2] = 23;
			Output[offset + 3] = 240;
			Output[offset + 4] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 8, 4);
			System.Array.Copy(System.BitConverter.GetBytes(shape.GetDrawingContext().GetIdCounter().GetValue()), 0, Output, offset + 12, 4);
			offset += 16;
		}
	}

	internal void WriteAll(SaveOptions saveOptions)
	{
		bool first = true;
		foreach (CellData item in shapes)
		{
			// Prepare runs on every shape before any shape is written, including reference shapes
			// that are skipped later.
			item.GetDrawingContext().Prepare(saveOptions);
		}
		foreach (CellData item2 in shapes)
		{
			if (item2.IsReferenceShape())
			{
				continue;
			}
			if (item2.IsGroupContainer())
			{
				WriteGroup((Frame2)item2, first);
			}
			else if (item2.IsSpecialConnector())
			{
				WriteNode(item2, first);
			}
			else
			{
				WriteLeaf(item2, first);
			}
			// Only the first shape actually written gets first = true, so the container header is
			// emitted once.
			first = false;
		}
		if (Output == null)
		{
			return;
		}
		byte[] data = Output;
		// Small blocks go out as a single record with a 16-bit type (60) and a 16-bit length.
		// Larger ones are cut into pieces: for example, 20000 bytes become 8224, 8224 and 3552.
		if (data.Length <= 8224)
		{
			sink.Write((ushort)60);
			sink.Write((ushort)data.Length);
			sink.Write(data);
			return;
		}
		int position = 0;
		int remaining = 0;
		BlockWriter writer = new BlockWriter(this);
		while (true)
		{
			remaining = data.Length - position;
			if (remaining <= 8224)
			{
				writer.Load(data, position, remaining);
				writer.WriteTo(sink);
				break;
			}
			writer.Load(data, position, 8224);
			writer.WriteTo(sink);
			position += 8224;
		}
	}

	/// <summary>
	/// Writes the group itself as a leaf, then its children depth-first in order. The first flag
	/// only ever applies to the group itself.
	/// </summary>
	internal void WriteGroup(Frame2 group, bool first)
	{
		WriteLeaf(group, first);
		first = false;
		foreach (CellData item in group.GetChildren())
		{
			if (item.IsGroupContainer())
			{
				WriteGroup((Frame2)item, first);
			}
			else
			{
				WriteLeaf(item, first);
			}
		}
		groupStack.RemoveAt(groupStack.Count - 1);
	}

	internal void WriteNode(CellData shape, bool first)
	{
		BlockWriter writer = new BlockWriter(this);
		int headerSize = 0;
		if (first)
		{
			// Only the first call computes a header size. Later calls pass 0.
			headerSize = writer.CreateContainerHeader(shapes, shape);
		}
		DocumentNode node = (DocumentNode)shape;
		if (node.GetTag() is AutoFilter)
		{
			AutoFilter filter = (AutoFilter)node.GetTag();
			ushort column = filter.GetColumn();
			// Walks the filter's rows in column order. A row inside a merged range jumps past that
			// range, but never past the filter's end row. For example, with filter rows 2 to 6 and
			// a merge over rows 3 to 4, the pairs written are 2→3, 3→5, 5→6 and 6→7.
			int row = filter.GetRange().StartRow;
			RecordWriter8 recordWriter = new RecordWriter8(stream);
			int order = shape.GetCachedOrder();
			while (row <= filter.GetRange().EndRow)
			{
				int nextRow = row + 1;
				CellRangeCollection mergedRanges = worksheet.GetCells().MergedRanges;
				for (int i = 0; i < mergedRanges.Count; i++)
				{
					CellRange6 range = mergedRanges[i];
					if (column >= range.StartColumn && column <= range.EndColumn && row >= range.StartRow && row <= range.EndRow)
					{
						if (range.EndRow > filter.GetRange().EndRow)
						{
							nextRow = filter.GetRange().EndRow + 1;
							break;
						}
						nextRow = range.EndRow + 1;
						break;
					}
				}
				// The drawing context's id counter is advanced before each Load, so every row pair
				// consumes a new id.
				Counter2 counter = node.GetDrawingContext().GetIdCounter();
				int id = counter.GetValue();
				counter.SetValue(id + 1);
				writer.Load(node, headerSize, column, row, nextRow);
				writer.WriteTo(sink);
				// The record order rises by one for each pair, starting from the shape's cached
				// order.
				recordWriter.Load(shape, order++);
				recordWriter.WriteTo(sink);
				// Only the first pair written carries the container header.
				headerSize = 0;
				// Stops once row 255 has been written.
				if (row == 255)
				{
					return;
				}
				row = nextRow;
			}
			return;
		}
		if (node.GetTag() is ColumnList)
		{
			string cellName = node.GetDocument().GetName();
			int row = 0;
			int column = 0;
			// The cell name yields a row and a column, and the column is truncated to a byte when
			// passed to Load.
			DateConverter3.ParseCellName(cellName, out row, out column);
			writer.Load(node, headerSize, row, (byte)column);
			writer.WriteTo(sink);
			RecordWriter8 recordWriter = new RecordWriter8(stream);
			recordWriter.Load(shape, shape.GetCachedOrder());
			recordWriter.WriteTo(sink);
			return;
		}
		if (node.GetTag() is SheetGraphic)
		{
			SheetGraphic graphic = (SheetGraphic)node.GetTag();
			ushort column = (ushort)graphic.Left;
			// Top + 1 is cast to a byte, so a Top of 255 wraps to 0.
			byte top = (byte)(graphic.Top + 1);
			RecordWriter8 recordWriter = new RecordWriter8(stream);
			int order = shape.GetCachedOrder();
			CacheItemStore fields = graphic.PageFields();
			for (int j = 0; j < fields.GetCount(); j++)
			{
				// Places the page fields in the columns just left of the graphic. For example,
				// with Left 5 and two fields, j = 0 gives column 2 and j = 1 gives column 3.
				column = (ushort)(graphic.Left - 1 - (fields.GetCount() - j));
				Counter2 counter = node.GetDrawingContext().GetIdCounter();
				int id = counter.GetValue();
				counter.SetValue(id + 1);
				writer.Load(node, headerSize, column, top, (byte)(top + 1));
				writer.WriteTo(sink);
				recordWriter.Load(shape, order++);
				recordWriter.WriteTo(sink);
				headerSize = 0;
				// Top does not change inside the loop, so a top of 255 writes only the first
				// field.
				if (top == 255)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Writes the shape's block and record. Shapes that can hold text, and pictures, then get their
	/// extra data from WriteByKind.
	/// </summary>
	internal void WriteLeaf(CellData shape, bool first)
	{
		BlockWriter writer = new BlockWriter(this);
		int headerSize = 0;
		if (first)
		{
			headerSize = writer.CreateContainerHeader(shapes, shape);
		}
		writer.Load(shape, headerSize, groupStack);
		writer.WriteTo(sink);
		RecordWriter8 recordWriter = new RecordWriter8(stream);
		recordWriter.Load(shape);
		recordWriter.WriteTo(sink);
		if (shape.IsTextCapable() || shape.GetKind() == ShapeKind4.PICTURE)
		{
			WriteByKind(shape);
		}
	}

	internal void WriteByKind(CellData shape)
	{
		switch (shape.GetKind())
		{
		case ShapeKind4.PICTURE:
		{
			// Created on the first picture and reused for every later picture of this writer.
			if (sheetStreamWriter == null)
			{
				sheetStreamWriter = new SheetStreamWriter(workbook, worksheet.GetSheetData(), worksheet.GetSheetIndex(), sink, options, stream);
			}
			sheetStreamWriter.BuildHeaderBytes(((ViewBinding)shape).GetTarget());
			break;
		}
		case ShapeKind4.DCHART:
			// The cached text frame is used only when the shape is standalone, the cached frame
			// exists and the route has two segments. Otherwise GetTextFrame supplies the text.
			if (shape.IsStandalone() && shape.CachedTextFrame != null && shape.HasTwoSegmentRoute())
			{
				WriteNamed(shape, shape.CachedTextFrame);
			}
			else
			{
				WriteNamed(shape, shape.GetTextFrame());
			}
			break;
		case ShapeKind4.GROUPBOX:
			WriteNamed(shape, ((CheckBoxControl)shape).GetTextFrame());
			break;
		case ShapeKind4.OBJ_PVCTL:
			WriteNamed(shape, ((LinkedBlob)shape).GetTextFrame());
			break;
		case ShapeKind4.ATTACHEDLABEL:
			WriteNamed(shape, ((FieldNode)shape).GetTextFrame());
			break;
		case ShapeKind4.CHART:
			WriteNamed(shape, ((PropNode)shape).GetTextFrame());
			break;
		case ShapeKind4.OBJECTLINKCHART:
			WriteNamed(shape, ((BlockGroup)shape).GetTextFrame());
			break;
		case ShapeKind4.EDIT:
			// For EDIT, LIST, BUTTON, DIALOG and ACTXCONTROL, nothing is written when the
			// TextFrame field is null.
			if (shape.TextFrame != null)
			{
				WriteNamed(shape, ((DataSetCopier)shape).GetTextFrame());
			}
			break;
		case ShapeKind4.LIST:
			if (shape.TextFrame != null)
			{
				WriteNamed(shape, shape.GetTextFrame());
			}
			break;
		case ShapeKind4.BUTTON:
			if (shape.TextFrame != null)
			{
				WriteNamed(shape, shape.GetTextFrame());
			}
			break;
		case ShapeKind4.DIALOG:
			if (shape.TextFrame != null)
			{
				WriteNamed(shape, shape.GetTextFrame());
			}
			break;
		case ShapeKind4.COMMENT:
			WriteNamed(shape, ((SpreadsheetRange)shape).GetBounds2().GetStyledText());
			break;
		case ShapeKind4.ACTXCONTROL:
			if (shape.TextFrame != null)
			{
				WriteNamed(shape, ((MethodNode)shape).GetTextFrame());
			}
			break;
		}
	}

	/// <summary>
	/// Writes a text header block and a format record. When the text is non-empty, it also writes a
	/// string packet and a packet listing the format segments.
	/// </summary>
	internal void WriteNamed(CellData shape, StyledText text)
	{
		BlockWriter writer = new BlockWriter(this);
		writer.LoadTextHeader();
		writer.WriteTo(sink);
		CellFormatRecord formatRecord = new CellFormatRecord();
		int length = 0;
		if (!string.IsNullOrEmpty(text.GetText()))
		{
			// The length is cast to ushort, so it is taken modulo 65536.
			length = (ushort)text.GetText().Length;
		}
		int styleIndex = text.GetStyleIndex();
		ArrayList segments = formatRecord.BuildFormatSegments(shape, text, styleIndex, (ushort)length);
		formatRecord.Write(sink);
		// Empty or null text stops after the format record, and no string packets are written.
		if (length == 0)
		{
			return;
		}
		PacketWriter2 packetWriter = new PacketWriter2();
		packetWriter.WriteString(text.GetText(), sink);
		packetWriter.Write(sink);
		packetWriter.WriteItemList(segments);
		packetWriter.Write(sink);
	}
}
