/*
 * Builds one sheet on a worksheet from a field-tagged byte stream, and also holds a separate
 * transform for 16-byte blocks keyed by a 128-bit key. ItemRenderer.BuildSheet drives the sheet
 * work: it fetches the sheet stream from the session and lets ReadHeader fill the renderer's
 * fields. It then applies the default format, title, header styles and freeze panes, and after
 * that reads extension blocks, row and column dimensions and the record entries, in that order.
 * Helper readers get this instance and share its lookup tables and currentRow, so every field set
 * by ReadHeader must be in place before the later steps run. BlockCipherEngine2 must be
 * initialized with a key before any block is transformed; it runs sixteen mixing rounds over four
 * 32-bit words.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class ItemRenderer
{
	/// <summary>
	/// Session that supplies byte streams and formats, and holds the default-format state that
	/// CreateDefaultFormat shares across sheets.
	/// </summary>
	[Tracked]
	internal Session Model;

	[Tracked]
	internal Worksheet3 Canvas;

	/// <summary>
	/// Set from header field 1 and passed to every blob loader in ReadBlob.
	/// </summary>
	internal string sheetName;

	internal Header2 rowHeaderRef;

	internal Header2 fillRef;

	internal Header2 fillAltRef;

	internal Header2 borderRef;

	internal Header2 borderAltRef;

	internal Header2 fillBaseRef;

	internal Header2 fillAltBaseRef;

	internal Header2 borderBaseRef;

	internal Header2 mergeAltRef;

	internal Header2 titleStyleRef;

	internal Header2 filterRef;

	internal Header2 tailRef;

	internal RecordSet2 propertyTable;

	/// <summary>
	/// maxRows and maxColumns size the ChunkCollection in ApplyHiddenItems, and maxColumns is also
	/// the width given to the title cell.
	/// </summary>
	internal int maxRows;

	internal int maxColumns;

	internal string title;

	/// <summary>
	/// Count of header rows to style. ApplyFreezePanes adds the start row to it in place, so after
	/// BuildSheet it counts from the top of the worksheet.
	/// </summary>
	internal int headerRows;

	internal int headerColumns;

	private bool freezeRows;

	private bool freezeColumns;

	/// <summary>
	/// -1 means not supplied. ApplyTitle applies the default sizes only when they are zero or more,
	/// and ComputeColumnIndex divides by this value.
	/// </summary>
	private double defaultRowHeight;

	private double defaultColumnWidth;

	internal bool showTitle;

	private int option11;

	private int option14;

	private int option15;

	internal Hashtable rowRefs;

	internal Hashtable rowRefMap;

	internal Hashtable styleRefs;

	/// <summary>
	/// Created on the first GetFontCache call and keyed by a header's amug rather than by the
	/// caller's index.
	/// </summary>
	internal Hashtable fontCache;

	/// <summary>
	/// Taken from the Block19 extension during BuildSheet; GetFontCache loads its writers from it.
	/// </summary>
	private CellRef2 fontSourceRef;

	internal Hashtable linkCache;

	internal Hashtable blobs;

	internal Hashtable layers;

	/// <summary>
	/// One parser reused by every ReadBlob call, which overwrites its row and column fields before
	/// each lookup.
	/// </summary>
	internal FormulaParser blobContext;

	internal ScrollHelper scrollHelper;

	internal uint rowSpan;

	internal uint colSpan;

	internal Header2 colWidthRef;

	internal Header2 rowHeightRef;

	internal Header2 printAreaRef;

	internal TableInfoReader tableInfo;

	/// <summary>
	/// Next worksheet row to write. BuildSheet sets it to startRow and ApplyTitle moves it past the
	/// title row, so header rows and row dimensions land below the title.
	/// </summary>
	internal int currentRow;

	private bool applyLayout;

	[Tracked]
	internal CellRef2 lastStyle;

	/// <summary>
	/// The default sizes start at -1 so ApplyTitle can tell that no default row height or column
	/// width came from the stream.
	/// </summary>
	internal ItemRenderer(Session session, Worksheet3 worksheet)
	{
		Model = session;
		Canvas = worksheet;
		blobContext = new FormulaParser(worksheet, ParseMode2.Formula, true);
		defaultRowHeight = -1.0;
		defaultColumnWidth = -1.0;
		rowRefs = new Hashtable();
		rowRefMap = new Hashtable();
		linkCache = new Hashtable();
		blobs = new Hashtable();
		styleRefs = new Hashtable();
		layers = new Hashtable();
		scrollHelper = new ScrollHelper(this);
	}

	/// <summary>
	/// Hashtable returns null for a missing key, so an unknown layer id yields null.
	/// </summary>
	internal LayerInfo FindLayer(int layerId)
	{
		Hashtable hashtable = layers;
		int key = layerId;
		return (LayerInfo)hashtable[key];
	}

	internal CellFormat7 ResolveStyle(int index, CellRef2 cellRef)
	{
		// A missing index gives a null header, which is passed on to agmh unchanged.
		Header2 header = (Header2)rowRefMap[index];
		return Model.agmh(header, cellRef);
	}

	/// <summary>
	/// Returns null when no link is cached. When the cached link has a bogo value, it returns the
	/// first session block whose bogo equals it; otherwise it returns the cached link itself.
	/// </summary>
	internal ContentBlock GetStyleLink(int index)
	{
		ContentBlock result = default(ContentBlock);
		ContentBlock link = (ContentBlock)linkCache[index];
		if (link == null)
		{
			return null;
		}
		if (link.bogo != null)
		{
			foreach (ContentBlock item in Model.aglr)
			{
				result = item;
				if (result.bogo.Equals(link.bogo))
				{
					return result;
				}
			}
		}
		return link;
	}

	internal CellWriter3 GetFontCache(int index)
	{
		Header2 header = (Header2)styleRefs[index];
		if (header == null)
		{
			return null;
		}
		if (fontCache == null)
		{
			fontCache = new Hashtable();
		}
		// Indexes that map to headers with the same amug share one cached writer, loaded from
		// fontSourceRef only once.
		int key = header.amug;
		CellWriter3 writer = (CellWriter3)fontCache[key];
		if (writer == null)
		{
			writer = new CellWriter3(Model, this);
			writer.LoadFrom(fontSourceRef, key);
			fontCache.Add(key, writer);
		}
		return writer;
	}

	/// <summary>
	/// Returns null when no loader is registered for the index; otherwise it looks up bytes at the
	/// given cell within sheetName.
	/// </summary>
	internal byte[] ReadBlob(int index, int row, int column)
	{
		TreeNodeLoader loader = (TreeNodeLoader)blobs[index];
		if (loader == null)
		{
			return null;
		}
		blobContext.bkye = row;
		blobContext.bkyf = (short)column;
		return loader.FindItemBytes(blobContext, sheetName);
	}

	/// <summary>
	/// Does nothing when Canvas.opw() is true or layout is off. The offset is the row where content
	/// starts: with headerRows 2 and a title in row 0 (offset 1), the row split becomes 3.
	/// </summary>
	private void ApplyFreezePanes(int offset)
	{
		if (Canvas.opw() || !applyLayout)
		{
			return;
		}
		if (freezeRows)
		{
			if (freezeColumns)
			{
				if (headerRows + headerColumns != 0)
				{
					headerRows += offset;
					Canvas.opc(headerRows, headerColumns, headerRows, headerColumns);
				}
			}
			else if (headerRows != 0)
			{
				headerRows += offset;
				Canvas.opc(headerRows, 0, headerRows, 16384);
			}
		}
		else if (freezeColumns && headerColumns != 0)
		{
			// The column-only case does not add the offset, because title rows move rows only.
			Canvas.opc(0, headerColumns, 1048576, headerColumns);
		}
	}

	/// <summary>
	/// Divides the item's offset by defaultRowHeight and truncates, e.g. 45 / 15 gives 3.
	/// ApplyTitle calls it only when defaultRowHeight is above zero.
	/// </summary>
	internal int ComputeColumnIndex(PlacedItem item)
	{
		return (int)(item.xce.bcph.atfl.bfpm / defaultRowHeight);
	}

	private void ApplyTitle(PlacedItem item, CellRef2 cellRef, CellFormat7 baseFormat, int pass)
	{
		if (defaultColumnWidth >= 0.0 && applyLayout)
		{
			Canvas.opj().aifk(UnitConverter3.mtg(defaultColumnWidth));
		}
		if (defaultRowHeight >= 0.0 && applyLayout)
		{
			Canvas.opj().aigr(Math.Round(defaultRowHeight, 4));
			Canvas.opj().aigw(true);
		}
		// In Header mode the title goes to opp only when the workbook lookup bcwi does not already
		// find it, and no title row is written.
		if (Model.agme.bzqg == LayoutMode2.Header)
		{
			if (!string.IsNullOrEmpty(title) && Canvas.workbook.bcwi(title) == null)
			{
				Canvas.opp(title);
			}
		}
		else
		{
			// Outside Header mode the title row is written only from pass 1 on, and only when
			// showTitle is set and the title is not empty.
			if (pass < 1 || !showTitle || string.IsNullOrEmpty(title))
			{
				return;
			}
			if (applyLayout)
			{
				Canvas.opx(title);
			}
			// On pass 1 with a known row height, the start row is recomputed from the item's
			// position and replaces startRow.
			if (pass == 1 && defaultRowHeight > 0.0)
			{
				currentRow = ComputeColumnIndex(item);
			}
			Row row = Canvas.opj().aify()[currentRow];
			CellEditor cell = row[0];
			cell.SetText(title);
			// Spans the title from its cell across one row and maxColumns columns.
			Canvas.opj().aigy(cell.GetRow(), cell.GetColumn(), 1, maxColumns);
			if (titleStyleRef != null)
			{
				// The title format has no base format; it gets centre alignment and the tip flag
				// on top of titleStyleRef.
				CellFormat7 format = MergeFormats(cellRef, null, titleStyleRef, null);
				format.bmjm(Alignment8.Center);
				format.bmkp().tip(true);
				cell.ApplyStyle(format);
			}
			row.SetFormula(true);
			// The title takes exactly one row.
			currentRow++;
		}
	}

	/// <summary>
	/// Header rows get the fill-alternate format, offset by currentRow, even when layout is off.
	/// Header columns get the border format only when layout is on.
	/// </summary>
	private void ApplyHeaderStyles(CellRef2 cellRef, CellFormat7 baseFormat)
	{
		if (headerRows > 0)
		{
			CellFormat7 rowFormat = MergeFormats(cellRef, fillAltBaseRef, fillAltRef, baseFormat);
			if (rowFormat != null)
			{
				for (int i = 0; i < headerRows; i++)
				{
					Canvas.opj().aify()[i + currentRow].ApplyStyle(rowFormat);
				}
			}
		}
		if (headerColumns <= 0 || !applyLayout)
		{
			return;
		}
		CellFormat7 columnFormat = MergeFormats(cellRef, borderBaseRef, borderRef, baseFormat);
		if (columnFormat != null)
		{
			for (int j = 0; j < headerColumns; j++)
			{
				Canvas.opj().aihl()[j].aarf(columnFormat);
			}
		}
	}

	/// <summary>
	/// Returns null when neither header resolves to a format. The result is created on first need
	/// as a copy of baseFormat, and then the first and second sources are folded in with modes 0
	/// and 1, in that order.
	/// </summary>
	private CellFormat7 MergeFormats(CellRef2 cellRef, Header2 firstRef, Header2 secondRef, CellFormat7 baseFormat)
	{
		CellFormat7 merged = null;
		CellFormat7 source = Model.agmh(firstRef, cellRef);
		if (source != null)
		{
			if (merged == null)
			{
				merged = new CellFormat7(Model.aglf.apnn());
				if (baseFormat != null)
				{
					merged.bmjm(baseFormat, null);
				}
			}
			OleDateConverter.bvas(source, merged, 0);
		}
		source = Model.agmh(secondRef, cellRef);
		if (source != null)
		{
			if (merged == null)
			{
				merged = new CellFormat7(Model.aglf.apnn());
				if (baseFormat != null)
				{
					merged.bmjm(baseFormat, null);
				}
			}
			OleDateConverter.bvas(source, merged, 1);
		}
		return merged;
	}

	/// <summary>
	/// On the first sheet of a session (aglv still null), this registers the merged fill format as
	/// the session default, records fillRef and fillBaseRef, and returns null. Later sheets get
	/// null when their fillRef amug matches the recorded one, and their own merged format
	/// otherwise.
	/// </summary>
	private CellFormat7 CreateDefaultFormat(CellRef2 cellRef)
	{
		if (Model.aglv == null)
		{
			CellFormat7 result = MergeFormats(cellRef, fillBaseRef, fillRef, null);
			// When the session's awze list contains the pooled string, the default gets black
			// colour, the line style and thin white bottom, left and top borders, even if no fill
			// format resolved.
			if (Model.agln.awze != null && Model.agln.awze.Contains(StringPool.Lookup(-187944820)))
			{
				if (result == null)
				{
					result = new CellFormat7(Model.aglf.apnn());
				}
				result.bmjl(Color.Black);
				result.bmjm(BorderStyle4.lineStyle);
				result.bmjm(BorderSide.BottomBorder | BorderSide.LeftBorder | BorderSide.TopBorder, BorderStyle2.Thin, Color.White);
			}
			Model.aglf.apng(result);
			Model.aglv = fillRef;
			Model.aglw = fillBaseRef;
			return null;
		}
		if (fillRef.amug == Model.aglv.amug)
		{
			return null;
		}
		return MergeFormats(cellRef, fillBaseRef, fillRef, null);
	}

	/// <summary>
	/// Returns the row just after the last entry written, so the caller can place the next item
	/// below it.
	/// </summary>
	internal int BuildSheet(PlacedItem item, CellRef2 cellRef, int startRow, bool withLayout, int pass)
	{
		currentRow = startRow;
		applyLayout = withLayout;
		ByteReader2 reader = Model.agmh(item.xcd.amug, BorderFlags2.SheetData, cellRef, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		// The session reference left by the fetch becomes the context for every later read in this
		// sheet.
		CellRef2 current = Model.agmg;
		// Must come first, because every step below reads fields it sets.
		ReadHeader(reader);
		CellFormat7 format = CreateDefaultFormat(current);
		ApplyTitle(item, current, format, pass);
		ApplyHeaderStyles(current, format);
		ApplyFreezePanes(currentRow);
		ReadExtension(current, propertyTable.Block4, true);
		ReadExtension(current, propertyTable.Block5, true);
		// Captured between the Block5 and Block6 reads, so it holds the session reference as it
		// stood after Block5.
		lastStyle = Model.agmg;
		ReadExtension(current, propertyTable.Block6, true);
		ReadExtension(current, propertyTable.Block12, true);
		ReadExtension(current, propertyTable.Block11, true);
		ReadExtension(current, propertyTable.Block22, true);
		ReadExtension(current, propertyTable.Block20, true);
		ReadExtension(current, propertyTable.Block16, true);
		ReadExtension(current, propertyTable.Block13, true);
		ReadExtension(current, propertyTable.Block15, true);
		scrollHelper.wvh = ReadExtension(current, propertyTable.Block17, true);
		ReadExtension(current, propertyTable.Block18, true);
		fontSourceRef = ReadExtension(current, propertyTable.Block19, true);
		// Block2 gives column sizes, and each child table gives row sizes offset by currentRow.
		ReadDimensions(current, propertyTable.Block2, false, true, format);
		foreach (Header2 child in propertyTable.Children)
		{
			ReadDimensions(current, child, true, true, format);
		}
		// Each entry starts where the previous one ended. It moves by burv + 1 rows when burv is
		// nonzero, else by bury: from row 5, burv 3 gives 9, and burv 0 with bury 2 gives 7.
		int row = currentRow;
		foreach (Header2 entry in propertyTable.Entries.Values)
		{
			RecordReader8 recordReader = new RecordReader8(Canvas, this, row);
			recordReader.ReadFrom(current, entry, true);
			row = ((recordReader.burv != 0) ? (row + (recordReader.burv + 1)) : (row + recordReader.bury));
		}
		if (tailRef != null)
		{
			BorderReader borderReader = new BorderReader(this);
			borderReader.ReadCellBorders(tailRef, current);
		}
		if (printAreaRef != null)
		{
			ApplyHiddenItems(printAreaRef.amug, BorderFlags2.PrintArea, current, true);
		}
		return row;
	}

	/// <summary>
	/// Throws an IO FormulaException when the stream is missing. Row entries from tableInfo are
	/// matched against the chunks' second items and those rows are locked. Only when there are no
	/// row entries are column entries matched against the first items.
	/// </summary>
	private void ApplyHiddenItems(int key, BorderFlags2 kind, CellRef2 cellRef, bool force)
	{
		ByteReader2 reader = Model.agmh(key, kind, cellRef, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		ChunkCollection chunks = new ChunkCollection(maxColumns, maxRows);
		chunks.ReadFrom(reader);
		int rowCount = 0;
		int columnCount = 0;
		// With no tableInfo both counts stay zero and the method returns after reading the chunks.
		if (tableInfo != null)
		{
			rowCount = tableInfo.xzj.asov.ahtk.Count;
			columnCount = tableInfo.xzj.asou.ahtk.Count;
		}
		if (rowCount != 0)
		{
			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < chunks.SecondItems.Count; j++)
				{
					if (!tableInfo.xzj.asov.ahtk[i].sei.Equals(chunks.SecondItems[j]))
					{
						continue;
					}
					// A shown title adds one row above the table, so each matched row index moves
					// down by one.
					if (showTitle)
					{
						Canvas.opj().aify()[(int)chunks.SecondValues[j] + 1].SetLocked(true);
						continue;
					}
					Canvas.opj().aify()[(int)chunks.SecondValues[j]].SetLocked(true);
				}
			}
		}
		else
		{
			if (columnCount == 0)
			{
				return;
			}
			for (int k = 0; k < columnCount; k++)
			{
				ItemEntry entry = tableInfo.xzj.asou.ahtk[k];
				for (int l = 0; l < chunks.FirstItems.Count; l++)
				{
					if (entry.sei.Equals(chunks.FirstItems[l]))
					{
						Canvas.opj().aihl()[(int)chunks.FirstValues[l]].aarh(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Field 0 ends the stream, each field 2 is one dimension entry, and other fields are skipped.
	/// </summary>
	private void ReadDimensions(CellRef2 cellRef, Header2 header, bool forRows, bool force, CellFormat7 format)
	{
		if (header == null)
		{
			return;
		}
		ByteReader2 reader = Model.agmh(header.amug, BorderFlags2.Dimensions, cellRef, true);
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
				reader.SkipField(token.wireType);
				continue;
			case 0:
				return;
			case 2:
				break;
			}
			ReadDimension(reader, forRows, format);
		}
	}

	/// <summary>
	/// Fields are index (1), size (2) and state (3); fields 5 and 6 are read as headers and
	/// dropped. Size stays at -1 unless given, so a positive size is needed to change anything, and
	/// state 1 sets the flag.
	/// </summary>
	private void ReadDimension(ByteReader2 reader, bool forRows, CellFormat7 format)
	{
		int index = 0;
		float size = -1f;
		int state = 0;
		reader.ReadLengthPrefix();
		// The loop ends on field 0, not on the length read above.
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
				reader.SkipField(token.wireType);
				continue;
			case 0:
				break;
			case 1:
				index = reader.ReadVarInt32();
				continue;
			case 2:
				size = reader.ReadFloat();
				continue;
			case 3:
				state = reader.ReadVarInt32();
				continue;
			case 5:
				Header2.Read(reader);
				continue;
			case 6:
				Header2.Read(reader);
				continue;
			}
			if (forRows)
			{
				// Row indexes are offset by currentRow; column indexes are used as they are.
				Row row = Canvas.opj().aify()[index + currentRow];
				if (size > 0f)
				{
					row.SetHeight(size);
				}
				if (state == 1)
				{
					row.SetLocked(true);
				}
			}
			else
			{
				ColumnInfo2 column = Canvas.opj().aihl()[index];
				if (size > 0f)
				{
					// Column sizes go through UnitConverter3.msv before they are applied.
					column.aarh(UnitConverter3.msv(size, DateConverter3.bbyz()));
				}
				if (state == 1)
				{
					column.aarh(true);
				}
			}
			// Leaves the loop, so each call handles exactly one entry.
			break;
		}
	}

	/// <summary>
	/// Returns null when the header is null or neither extension kind gives a stream; otherwise it
	/// returns the session reference taken right after the fetch.
	/// </summary>
	private CellRef2 ReadExtension(CellRef2 cellRef, Header2 header, bool force)
	{
		if (header == null)
		{
			return null;
		}
		ByteReader2 reader = Model.agmh(header.amug, new BorderFlags2[] { BorderFlags2.Extension, BorderFlags2.ExtensionAlt }, cellRef, true);
		if (reader == null)
		{
			return null;
		}
		CellRef2 current = Model.agmg;
		HashWriterBase writer = null;
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
				reader.SkipField(token.wireType);
				continue;
			case 0:
				return current;
			case 1:
				// Field 1 picks the writer from an enum. Any field 3 seen before it is skipped, so
				// the stream must give field 1 first.
				writer = HashWriterBase.bkcd(reader.ReadEnum());
				continue;
			case 2:
				// Field 2 is read only to move past it.
				reader.ReadVarUInt32();
				continue;
			case 3:
				if (writer == null)
				{
					reader.SkipField(token.wireType);
				}
				else
				{
					writer.bkcd(reader, Model, this);
				}
				continue;
			}
		}
	}

	/// <summary>
	/// Fields are assigned as they arrive, so a repeated field overwrites the earlier value, and
	/// unknown fields are skipped. The loop ends on field 0.
	/// </summary>
	private void ReadHeader(ByteReader2 reader)
	{
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
				reader.SkipField(token.wireType);
				break;
			case 0:
				return;
			case 1:
				sheetName = reader.ReadString();
				break;
			case 43:
				// The string is wrapped between two pooled strings before it reaches opc.
				Canvas.opc(StringPool.Lookup(-187699798) + reader.ReadString() + StringPool.Lookup(-187720493));
				break;
			case 3:
				rowHeaderRef = Header2.Read(reader);
				break;
			case 24:
				fillRef = Header2.Read(reader);
				break;
			case 25:
				fillAltRef = Header2.Read(reader);
				break;
			case 26:
				borderRef = Header2.Read(reader);
				break;
			case 27:
				borderAltRef = Header2.Read(reader);
				break;
			case 18:
				fillBaseRef = Header2.Read(reader);
				break;
			case 19:
				fillAltBaseRef = Header2.Read(reader);
				break;
			case 20:
				borderBaseRef = Header2.Read(reader);
				break;
			case 21:
				mergeAltRef = Header2.Read(reader);
				break;
			case 30:
				titleStyleRef = Header2.Read(reader);
				break;
			case 36:
				filterRef = Header2.Read(reader);
				break;
			case 4:
				propertyTable = RecordSet2.Parse(reader);
				break;
			case 6:
				maxRows = reader.ReadVarInt32();
				break;
			case 7:
				maxColumns = reader.ReadVarInt32();
				break;
			case 8:
				title = reader.ReadString();
				break;
			case 22:
				showTitle = reader.ReadBool();
				break;
			case 9:
				headerRows = reader.ReadVarInt32();
				break;
			case 10:
				headerColumns = reader.ReadVarInt32();
				break;
			case 11:
				option11 = reader.ReadVarInt32();
				break;
			case 12:
				freezeRows = reader.ReadBool();
				break;
			case 13:
				freezeColumns = reader.ReadBool();
				break;
			case 14:
				option14 = reader.ReadVarInt32();
				break;
			case 15:
				option15 = reader.ReadVarInt32();
				break;
			case 16:
				defaultRowHeight = reader.ReadDouble();
				break;
			case 17:
				defaultColumnWidth = reader.ReadDouble();
				break;
			case 34:
				colWidthRef = Header2.Read(reader);
				break;
			case 35:
				rowHeightRef = Header2.Read(reader);
				break;
			case 41:
				colSpan = reader.ReadVarUInt32();
				break;
			case 42:
				rowSpan = reader.ReadVarUInt32();
				break;
			case 46:
				printAreaRef = Header2.Read(reader);
				break;
			case 47:
			{
				ShapeReader shapeReader = new ShapeReader(this);
				// The shape reader gets this renderer and reads its part straight from the same
				// stream.
				shapeReader.mrs(reader);
				break;
			}
			case 49:
				tailRef = Header2.Read(reader);
				break;
			case 70:
			{
				TableInfoReader tableInfoReader = new TableInfoReader();
				tableInfo = tableInfoReader.xzk(reader);
				break;
			}
			}
		}
	}
}
/// <summary>
/// Each call overwrites the shared state array, and decryption also rewrites decryptKey, so one
/// instance handles one block at a time.
/// </summary>
internal sealed class BlockCipherEngine2 : IStreamTransform
{
	/// <summary>
	/// Run through Theta on a copy of the working key to get the decryption key.
	/// </summary>
	private static readonly uint[] decryptKeyMask;

	/// <summary>
	/// Indexed 0 through 16: encryption uses them ascending and decryption descending, so at least
	/// 17 entries are needed.
	/// </summary>
	private static readonly uint[] roundConstants;

	private uint[] state = new uint[4];

	private uint[] workingKey = new uint[4];

	private uint[] decryptKey = new uint[4];

	private bool initialised;

	private bool forEncryption;

	public BlockCipherEngine2()
	{
		initialised = false;
	}

	public string GetText()
	{
		return StringPool.Lookup(-188396360);
	}

	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// 16 is the number of bytes that each TransformBlock call reads and writes.
	/// </summary>
	public int GetPosition()
	{
		return 16;
	}

	/// <summary>
	/// Throws ArgumentException unless the parameters are KeyBytes. Calling it again replaces both
	/// the direction and the key.
	/// </summary>
	public void Initialize(bool encrypting, CipherParameters parameters)
	{
		CipherParameters keyParameters = parameters as KeyBytes;
		if (keyParameters == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188396402) + StreamUtil.GetTypeName(parameters), StringPool.Lookup(-188395653));
		}
		forEncryption = encrypting;
		initialised = true;
		KeyBytes key = (KeyBytes)keyParameters;
		SetKey(key.GetKey());
	}

	/// <summary>
	/// Throws before Initialize, checks that 16 bytes exist at both offsets, and returns 16.
	/// </summary>
	public int TransformBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		if (!initialised)
		{
			throw new InvalidOperationException(GetText() + StringPool.Lookup(-188386748));
		}
		ArgumentGuard.CheckInputLength(input, inOff, 16, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outOff, 16, StringPool.Lookup(-188389629));
		if (!forEncryption)
		{
			return DecryptBlock(input, inOff, output, outOff);
		}
		return EncryptBlock(input, inOff, output, outOff);
	}

	/// <summary>
	/// Nothing carries over between blocks, because each block reloads state from its input.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Only the first 16 key bytes are read, as four words.
	/// </summary>
	private void SetKey(byte[] key)
	{
		workingKey[0] = ArrayUtil.bgqz(key, 0);
		workingKey[1] = ArrayUtil.bgqz(key, 4);
		workingKey[2] = ArrayUtil.bgqz(key, 8);
		workingKey[3] = ArrayUtil.bgqz(key, 12);
	}

	/// <summary>
	/// Each of the 16 rounds XORs a round constant into word 0, then applies Theta with the key,
	/// Pi1, Gamma and Pi2. A last constant (index 16) and Theta finish the block.
	/// </summary>
	private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		state[0] = ArrayUtil.bgqz(input, inOff);
		state[1] = ArrayUtil.bgqz(input, inOff + 4);
		state[2] = ArrayUtil.bgqz(input, inOff + 8);
		state[3] = ArrayUtil.bgqz(input, inOff + 12);
		int num = 0;
		while (num < 16)
		{
			state[0] ^= roundConstants[num];
			Theta(state, workingKey);
			Pi1(state);
			Gamma(state);
			Pi2(state);
			num++;
		}
		state[0] ^= roundConstants[num];
		Theta(state, workingKey);
		ArrayUtil.bgqy(state[0], output, outOff);
		ArrayUtil.bgqy(state[1], output, outOff + 4);
		ArrayUtil.bgqy(state[2], output, outOff + 8);
		ArrayUtil.bgqy(state[3], output, outOff + 12);
		return 16;
	}

	/// <summary>
	/// The decryption key is rebuilt from the working key on every call. The rounds then run in
	/// reverse, applying Theta before each constant from 16 down to 1 and ending with constant 0.
	/// </summary>
	private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		state[0] = ArrayUtil.bgqz(input, inOff);
		state[1] = ArrayUtil.bgqz(input, inOff + 4);
		state[2] = ArrayUtil.bgqz(input, inOff + 8);
		state[3] = ArrayUtil.bgqz(input, inOff + 12);
		Array.Copy(workingKey, 0, decryptKey, 0, workingKey.Length);
		Theta(decryptKey, decryptKeyMask);
		// Pi1 and Pi2 undo each other word by word (1+31, 5+27 and 2+30 all make 32), which lets
		// the same round shape run backwards here.
		for (int num = 16; num > 0; num--)
		{
			Theta(state, decryptKey);
			state[0] ^= roundConstants[num];
			Pi1(state);
			Gamma(state);
			Pi2(state);
		}
		Theta(state, decryptKey);
		state[0] ^= roundConstants[0];
		ArrayUtil.bgqy(state[0], output, outOff);
		ArrayUtil.bgqy(state[1], output, outOff + 4);
		ArrayUtil.bgqy(state[2], output, outOff + 8);
		ArrayUtil.bgqy(state[3], output, outOff + 12);
		return 16;
	}

	/// <summary>
	/// Nonlinear step over the four words. Words 0 and 3 are swapped midway, so the later steps act
	/// on the swapped pair.
	/// </summary>
	private void Gamma(uint[] words)
	{
		words[1] ^= ~words[3] & ~words[2];
		words[0] ^= words[2] & words[1];
		uint num = words[3];
		words[3] = words[0];
		words[0] = num;
		words[2] ^= words[0] ^ words[1] ^ words[3];
		words[1] ^= ~words[3] & ~words[2];
		words[0] ^= words[2] & words[1];
	}

	/// <summary>
	/// XORs a rotated mix of words 0 and 2 into words 1 and 3, adds the key, then XORs a mix of
	/// words 1 and 3 into words 0 and 2.
	/// </summary>
	private void Theta(uint[] words, uint[] key)
	{
		uint num = words[0] ^ words[2];
		num ^= RotateLeft(num, 8) ^ RotateLeft(num, 24);
		words[1] ^= num;
		words[3] ^= num;
		for (int i = 0; i < 4; i++)
		{
			words[i] ^= key[i];
		}
		num = words[1] ^ words[3];
		num ^= RotateLeft(num, 8) ^ RotateLeft(num, 24);
		words[0] ^= num;
		words[2] ^= num;
	}

	private void Pi1(uint[] words)
	{
		words[1] = RotateLeft(words[1], 1);
		words[2] = RotateLeft(words[2], 5);
		words[3] = RotateLeft(words[3], 2);
	}

	private void Pi2(uint[] words)
	{
		words[1] = RotateLeft(words[1], 31);
		words[2] = RotateLeft(words[2], 27);
		words[3] = RotateLeft(words[3], 30);
	}

	/// <summary>
	/// Every caller passes 1 to 31; C# masks a shift count to its low five bits.
	/// </summary>
	private uint RotateLeft(uint value, int bits)
	{
		return (value << bits) | (value >> 32 - bits);
	}
}
