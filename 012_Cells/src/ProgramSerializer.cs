/*
 * Writes a chart's tables, their subtotal items, per-table formula parts and field definitions to
 * a byte sink as nested records. BuildTableStream drives the main pass: it writes every table,
 * merges subtotal items into one ordered action list after the tables, writes those, then appends
 * formula parts, and finishes with a closing record handed back to the chart. Nested groups are
 * enclosed in matched 4147 and 4148 writes, often split across methods, so WriteTable opens one
 * that WriteMethodDef closes. CollectFixups is a separate pass that writes field definitions for
 * points, tables and subtotal items.
 */
using System;

internal sealed class ProgramSerializer
{
	[Tracked]
	private ByteSink2 sink;

	[Tracked]
	private Workbook3 extents;

	[Tracked]
	private ChartItem chart;

	/// <summary>
	/// Passed through to ScopeEnd calls that need it when scope records are built.
	/// </summary>
	private int version;

	[Tracked]
	private SheetStreamWriter writer;

	/// <summary>
	/// The value passed as versionAfAB reaches ScopeEnd calls, and state becomes the writer whose
	/// pending-block flag WriteMethodDef sets and whose parent WriteFieldDef reads.
	/// </summary>
	internal ProgramSerializer(ByteSink2 sink, Workbook3 extents, int versionAfAB, ChartItem workbook, SheetStreamWriter state)
	{
		this.sink = sink;
		this.extents = extents;
		chart = workbook;
		version = versionAfAB;
		writer = state;
	}

	/// <summary>
	/// Writes nothing for a null format; otherwise writes the encoded style and then any fill block
	/// it needs, with copyData deciding whether raw style data is carried into that block.
	/// </summary>
	private void WriteCellFormat(CellFormat8 format, bool copyData)
	{
		if (format != null)
		{
			CellStyleEncoder encoder = new CellStyleEncoder(extents.bcwf());
			encoder.SetStyle(format);
			encoder.Write(sink);
			WriteFillBlock(encoder, copyData);
		}
	}

	/// <summary>
	/// Returns the block header it wrote, or null when the style is null or is neither a special
	/// type nor transparent; WriteMethodDef checks this result when deciding on a pending block.
	/// </summary>
	private BlockHeader3 WriteFillBlock(CellStyleEncoder style, bool copyData)
	{
		BlockHeader3 header = null;
		if (style == null)
		{
			return null;
		}
		if (style.GetStyle().IsSpecialType())
		{
			FillFormatCore fill = style.GetStyle().GetFormat();
			header = new BlockHeader3();
			header.bbil(fill);
			// Raw style data replaces the header's payload only when copying is requested and the
			// data is longer than the header's own size; e.g. 40 bytes of data against a 24-byte
			// header is copied, 24 bytes is not.
			if (copyData && style.GetStyle().data != null && style.GetStyle().data.Length > header.GetSize())
			{
				// The header is handed its own copy rather than the style's array.
				byte[] array = new byte[style.GetStyle().data.Length];
				Array.Copy(style.GetStyle().data, 0, array, 0, style.GetStyle().data.Length);
				header.SetPayload(array);
			}
			header.Write(sink);
			EmptyPictureData picture = null;
			// Only the fill kind bchy can yield a picture, and its data goes into its own
			// 4147/4148 pair after the header.
			if (fill.GetFillType() == FillKind2.bchy)
			{
				picture = fill.GetPictureFill().bchw();
			}
			if (picture != null)
			{
				sink.bucc(4147);
				new ExceptionClause(picture).Write(sink);
				sink.bucc(4148);
			}
		}
		else if (style.IsTransparent())
		{
			header = new BlockHeader3();
			header.bbil(style.GetStyle());
			header.Write(sink);
		}
		return header;
	}

	/// <summary>
	/// Writes nothing when there is neither a font nor a format index other than -1; a font, when
	/// present, overrides the passed index with its tjo value.
	/// </summary>
	private void WriteFontIndex(FontSpec font, int format, int addressInSBTS, System.Collections.ArrayList fmls)
	{
		if (font == null && format == -1)
		{
			return;
		}
		if (font != null)
		{
			format = font.tjo();
		}
		// With a non-empty segment list the encoder's result decides the output: -1 writes the
		// plain index record followed by the encoder's own output, while any other result is
		// written alone in place of the index.
		if (fmls != null && fmls.Count > 0)
		{
			IntegerRecord record = new IntegerRecord(format);
			SegmentEncoder encoder = new SegmentEncoder();
			int num = encoder.EncodeSegments(addressInSBTS, format, fmls);
			if (num == -1)
			{
				record.Write(sink);
				encoder.Write(sink);
			}
			else
			{
				new IntegerRecord(num).Write(sink);
			}
		}
		else
		{
			new IntegerRecord(format).Write(sink);
		}
	}

	/// <summary>
	/// The returned list starts with one entry per table at that table's position, so entries from
	/// index Count onward are subtotal items and then formula parts. WriteSubtotals processes every
	/// entry past the tables, so formula-part entries must only be appended after it has run.
	/// </summary>
	internal System.Collections.ArrayList BuildTableStream()
	{
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		for (int i = 0; i < chart.bwqm().Count; i++)
		{
			WriteTable(chart.bwqm()[i], i);
			arrayList.Add(new hpt(chart.bwqm()[i], 0));
		}
		for (int j = 0; j < chart.bwqm().Count; j++)
		{
			ElementSpec table = chart.bwqm()[j];
			if (table.avvq() != null && table.avvq().Count > 0)
			{
				InsertSubtotals(table, j, arrayList, chart.bwqm().Count);
			}
		}
		WriteSubtotals(arrayList, chart.bwqm().Count);
		for (int k = 0; k < chart.bwqm().Count; k++)
		{
			ElementSpec table2 = chart.bwqm()[k];
			WriteSemantics(table2.avwk(), k, arrayList);
			WriteSemantics(table2.avwi(), k, arrayList);
		}
		// The closing record takes the value sink.bucd() returns at this point, is written, and is
		// then passed to the chart through bwou.
		cqr tableRecord = new cqr(chart);
		tableRecord.ahcx = sink.bucd();
		tableRecord.Write(sink);
		chart.bwou(tableRecord);
		return arrayList;
	}

	/// <summary>
	/// Each written part is followed by an AddAction entry, and the list count passed to
	/// WriteEventPart before that entry is added equals the index the entry receives; e.g. with 5
	/// entries already present the part is written with 5 and its entry lands at index 5.
	/// </summary>
	internal void WriteSemantics(FormulaCell formulaCell, int ct, System.Collections.ArrayList actions)
	{
		if (formulaCell == null || formulaCell.Anchor() == ImageKind.bbmc)
		{
			return;
		}
		// With a nonzero placement, anchor bbms expands into two parts, first as bbmh flagged as a
		// format action, then as bbmb, after which bbms is restored; any other anchor gives one
		// part.
		if (formulaCell.Placement() != 0)
		{
			if (formulaCell.Anchor() == ImageKind.bbms)
			{
				formulaCell.Anchor2(ImageKind.bbmh);
				WriteEventPart(formulaCell, extents.bcwf(), ct, null, actions.Count);
				AddAction(formulaCell, 2, true, actions);
				formulaCell.Anchor2(ImageKind.bbmb);
				WriteEventPart(formulaCell, extents.bcwf(), ct, null, actions.Count);
				AddAction(formulaCell, 2, false, actions);
				formulaCell.Anchor2(ImageKind.bbms);
			}
			else
			{
				WriteEventPart(formulaCell, extents.bcwf(), ct, null, actions.Count);
				AddAction(formulaCell, 2, formulaCell.Anchor() == ImageKind.bbmh, actions);
			}
		}
		else
		{
			// With placement 0, the parsed formula and the parsed array formula each get a part
			// when present, tagged bbmh and bbmb; the anchor is switched so WriteEventPart sees
			// the cell that way, then reset, and nothing is written if both are null.
			ImageKind previous = formulaCell.Anchor();
			if (formulaCell.ParsedFormula() != null)
			{
				formulaCell.Anchor2(ImageKind.bbmh);
				WriteEventPart(formulaCell, extents.bcwf(), ct, formulaCell.ParsedFormula(), actions.Count);
				AddAction(formulaCell, 2, true, actions);
			}
			if (formulaCell.ParsedArrayFormula() != null)
			{
				formulaCell.Anchor2(ImageKind.bbmb);
				WriteEventPart(formulaCell, extents.bcwf(), ct, formulaCell.ParsedArrayFormula(), actions.Count);
				AddAction(formulaCell, 2, false, actions);
			}
			formulaCell.Anchor2(previous);
		}
	}

	/// <summary>
	/// Writes one formula part: a header from the cell, four scope records and a count value, a
	/// nested group of default style records, then a slot holding the table index plus one and a
	/// trailing header. ct is zero-based, so table 0 is written as slot 1.
	/// </summary>
	internal void WriteEventPart(FormulaCell formulaCell, ColorDefaults builtInOwnerVersion, int ct, CellExpression teltavan, int genericCountValue)
	{
		PacketHeader6 header = new PacketHeader6();
		header.SetHeaderFromItem(formulaCell);
		header.Write(sink);
		sink.bucc(4147);
		for (int i = 0; i < 4; i++)
		{
			ScopeEnd scope = new ScopeEnd();
			if (i == 1)
			{
				// When an expression is supplied, the second scope record is built by an overload
				// that receives the sink itself, and the loop skips the plain Write for it.
				if (teltavan != null)
				{
					scope.bupg(1, teltavan, version, sink, 0);
					continue;
				}
			}
			scope.bupg(i);
			scope.Write(sink);
		}
		ValueRecord value = new ValueRecord();
		value.yrv(genericCountValue);
		value.Write(sink);
		sink.bucc(4147);
		new ElementRecord2().Write(sink);
		ColorEntryEncoder colors = new ColorEntryEncoder(builtInOwnerVersion);
		// Color data is taken from the cell only when avaj is false; otherwise the encoder is
		// written as constructed.
		if (!formulaCell.avaj())
		{
			colors.UpdateFromEntryFlagged(formulaCell, false);
		}
		colors.Write(sink);
		new CellStyleEncoder(builtInOwnerVersion).Write(sink);
		new AttributeListRecord().Write(sink);
		new ConstantsRecord(builtInOwnerVersion).Write(sink);
		sink.bucc(4148);
		ralnono slot = new ralnono();
		slot.rvc((ushort)(ct + 1));
		slot.Write(sink);
		HeaderWriter7 headerWriter = new HeaderWriter7();
		headerWriter.WriteHeader(formulaCell);
		headerWriter.Write(sink);
		sink.bucc(4148);
	}

	/// <summary>
	/// Type 2 is used for formula parts, beside 0 for tables in BuildTableStream and 1 for subtotal
	/// items in InsertSubtotals; the flag is stored in bmtn.
	/// </summary>
	private void AddAction(object action, byte actionType, bool isFormatAction, System.Collections.ArrayList subTotalFormFormats)
	{
		hpt entry = new hpt(action, actionType);
		entry.bmtn = isFormatAction;
		subTotalFormFormats.Add(entry);
	}

	/// <summary>
	/// Opens a 4147 group that only WriteMethodDef closes at its end, so the two must run together.
	/// </summary>
	private void WriteTable(ElementSpec table, int formRecCtr)
	{
		WriteTableHeader(table);
		sink.bucc(4147);
		new ScopeEnd().buph(chart, table, extents, version, sink);
		WriteMethodDef(table, formRecCtr, table.avun(), table.avvy());
	}

	private void WriteTableHeader(ElementSpec table)
	{
		PacketHeader6 header = new PacketHeader6();
		header.SetHeaderFromPair(table, table.avvy());
		header.Write(sink);
	}

	/// <summary>
	/// Writes field definitions for point boxes passing qdo or nth, tagged with the table index and
	/// the point's aool, and for each table's avtt box with column 65535. Subtotal items are
	/// numbered from the table count upward across tables, and the counter advances for every item,
	/// written or not; e.g. with 3 tables where the first has two items, those items get 3 and 4.
	/// </summary>
	internal void CollectFixups(ChartItem workbook)
	{
		for (int i = 0; i < workbook.bwqm().Count; i++)
		{
			ElementSpec table = workbook.bwqm()[i];
			if (table.avur() != null)
			{
				for (int j = 0; j < table.avuq().StoredCount(); j++)
				{
					ArrayFormula point = table.avuq().GetPointAt(j);
					if (point.aops() != null && (point.aops().qdo() || point.aops().nth()))
					{
						WriteFieldDef(point.aops(), i, point.aool);
					}
				}
			}
			if (table.avtt != null && table.avtt.qdo())
			{
				WriteFieldDef(table.avtt, i, 65535);
			}
		}
		int num = workbook.bwqm().Count;
		for (int k = 0; k < workbook.bwqm().Count; k++)
		{
			ElementSpec table2 = workbook.bwqm()[k];
			if (table2.avvq() != null && table2.avvp().Count != 0)
			{
				for (int l = 0; l < table2.avvp().Count; l++)
				{
					ChartObject item = table2.avvp()[l];
					if (item.arty() != null)
					{
						WriteFieldDef(item.artx(), num, 65535);
					}
					num++;
				}
			}
		}
	}

	/// <summary>
	/// Writes the record group for one table: header, style records, optional raw data, data points
	/// and legend entries. formatIndex is the table index unless the chart has more than one bwmy
	/// entry, when the table supplies its own.
	/// </summary>
	internal void WriteMethodDef(ElementSpec table, int tableID, int cols, BuildOptions stringFactory)
	{
		int formatIndex = tableID;
		if (chart.bwmy.Count > 1)
		{
			formatIndex = table.avxq();
		}
		WriteHeaderRecord(65535, tableID, cols, table.avux() != null && table.avuw().isMarked);
		sink.bucc(4147);
		ElementRecord2 element = new ElementRecord2();
		if (CheckHelper.tfh(table.avvy()))
		{
			element.bwfn(table.avvu());
		}
		element.Write(sink);
		// useDefaults forces color, style and font records out even when the table has none,
		// taking values from avwa where available; a disabled avux state or an avvw value sets it,
		// and otherwise an avwe font does when avwa's adiv is disabled.
		bool useDefaults = table.avux() != null && !table.avuw().IsEnabled();
		useDefaults |= table.avvw() != null;
		if (table.avwa().adiv() != null && !table.avwa().adiv().IsEnabled() && !useDefaults)
		{
			useDefaults = table.avwe() != null;
		}
		PixelEntry entry = table.avuv();
		if (entry == null && useDefaults)
		{
			entry = table.avwa().adiz();
		}
		ColorEntryEncoder colors = null;
		if (entry != null || useDefaults)
		{
			colors = new ColorEntryEncoder(extents.bcwf());
			if (entry != null)
			{
				colors.UpdateFromEntry(entry, tableID);
			}
			colors.Write(sink);
		}
		CellFormat8 format = table.avut();
		if (format == null && useDefaults)
		{
			format = table.avwa().adja();
		}
		CellStyleEncoder styleEncoder = null;
		if (format != null || useDefaults)
		{
			styleEncoder = new CellStyleEncoder(extents.bcwf());
			if (format != null)
			{
				styleEncoder.SetStyle(format);
			}
			styleEncoder.Write(sink);
		}
		AttributeListRecord attributes = new AttributeListRecord();
		if (table.avwa().adjb() != null)
		{
			attributes.aojm(table.avwa().adjb());
		}
		attributes.Write(sink);
		if (table.avvr() || table.avvt() || table.avvs())
		{
			new VisibilityRecord(table.avvr(), table.avvs(), table.avvt()).Write(sink);
		}
		// flag and flag2 become true together when the table carries raw data; flag2 later decides
		// whether the group started with 12 below gets closed.
		bool flag = false;
		if (table.avux() != null && table.avux().dataBytes != null)
		{
			flag = true;
		}
		BlockHeader3 fillHeader = null;
		if (format != null)
		{
			fillHeader = WriteFillBlock(styleEncoder, flag);
		}
		FontSpec font = table.avwe();
		if (font == null && useDefaults)
		{
			font = table.avwa().adiy();
		}
		if (font != null || useDefaults)
		{
			ConstantsRecord constants = new ConstantsRecord(extents.bcwf());
			if (font != null)
			{
				constants.bwkd(font, formatIndex);
			}
			constants.Write(sink);
		}
		if (table.avvw() != null && table.avvw().qdn())
		{
			bui box = new bui();
			box.acrv(table.avvw());
			box.Write(sink);
		}
		bool flag2 = false;
		if (flag)
		{
			ObjectStateHolder state = table.avux();
			flag2 = true;
			// Only when the chart has no kfm data, a fill block was written and there are several
			// tables does the first table mark the writer as having a pending block and emit an
			// extra 13 record ahead of its data.
			if (chart.bwqt().kfm() == null && fillHeader != null && chart.bwqm().Count > 1 && tableID == 0)
			{
				writer.HasPendingBlock = true;
				FixedRecordWriter pending = new FixedRecordWriter();
				pending.WriteFields(13, 0, tableID, 0);
				pending.Write(sink);
			}
			FixedRecordWriter start = new FixedRecordWriter();
			start.WriteFields(12, 0, tableID, 0);
			start.Write(sink);
			FixedRecordWriter dataStart = new FixedRecordWriter();
			dataStart.WriteFields(14, tableID, 65535, 0);
			dataStart.Write(sink);
			ByteArrayRecord data = new ByteArrayRecord();
			data.bzrt(state.dataBytes);
			data.Write(sink);
			// Each byte array in itemList follows the main data as its own blob record, in list
			// order.
			if (state.itemList != null)
			{
				for (int i = 0; i < state.itemList.Count; i++)
				{
					RawBlob blob = new RawBlob();
					blob.cboz((byte[])state.itemList[i]);
					blob.Write(sink);
				}
			}
			EndRecord dataEnd = new EndRecord();
			dataEnd.aizn(14, 0, 0, 0);
			dataEnd.Write(sink);
		}
		// Closes the group opened after the header record; points and legend entries follow
		// outside it but still inside the group WriteTable opened.
		sink.bucc(4148);
		if (table.avur() != null && table.avur().StoredCount() > 0)
		{
			WritePoints(table, tableID, stringFactory);
		}
		sink.bucd(4165);
		sink.bucd(2);
		sink.bucc((short)table.avvx());
		// For the kinds checked here, or a single table with avwu set, table 0 writes every legend
		// entry with its own series index and other tables write none; otherwise each table writes
		// only its own entry, and only if selected or formatted.
		if (chart.bwrb() != null && chart.bwrb().baau() != null && chart.bwra().baao().Count != 0)
		{
			CellCollection2 entries = chart.bwra().baao();
			if (CheckHelper.tez(table.avvy()) || CheckHelper.tew(table.avvy()) || CheckHelper.tfc(table.avvy()) || (chart.bwqm().Count == 1 && table.avwu()))
			{
				if (tableID == 0)
				{
					foreach (LegendEntryItem item in entries)
					{
						WriteLegendEntry(item, item.GetSeriesIndex());
					}
				}
			}
			else
			{
				LegendEntryItem legendEntry = entries.FindItem(tableID);
				if (legendEntry != null && (legendEntry.Selected() || legendEntry.GetFormat() != null))
				{
					WriteLegendEntry(legendEntry, 65535);
				}
			}
		}
		// Closes the group started with 12 above, after points and legend entries.
		if (flag2)
		{
			EndRecord end = new EndRecord();
			end.aizn(12, 0, 0, 0);
			end.Write(sink);
		}
		// Closes the 4147 group opened in WriteTable.
		sink.bucc(4148);
	}

	/// <summary>
	/// Selected entries are written as a single record; others also get a two-level nested group
	/// with color, background mode, position, font index and a scope record.
	/// </summary>
	private void WriteLegendEntry(LegendEntryItem prev, int dataFieldLink)
	{
		new juq(prev.Selected(), dataFieldLink).Write(sink);
		if (!prev.Selected())
		{
			sink.bucc(4147);
			XfRecord record = new XfRecord();
			record.CopyColor(prev.GetOrCreateFormat());
			record.SetFileFormatFlags(prev.GetBackgroundMode());
			record.Write(sink);
			sink.bucc(4147);
			new PositionPacket(false).Write(sink);
			WriteFontIndex(prev.GetFormat(), prev.GetStyleIndex(), 0, null);
			ScopeEnd scope = new ScopeEnd();
			scope.buph();
			scope.Write(sink);
			sink.bucc(4148);
			sink.bucc(4148);
		}
	}

	/// <summary>
	/// Writes one record group per stored point, skipping points where aopj is true; the header
	/// carries the point's aool and the table index twice. Raw point data is tagged with the
	/// position i counted over all stored points, skipped ones included.
	/// </summary>
	private void WritePoints(ElementSpec table, int tableID, BuildOptions stringFactory)
	{
		PointCollection points = table.avur();
		for (int i = 0; i < table.avur().StoredCount(); i++)
		{
			ArrayFormula point = points.GetPointAt(i);
			if (point.aopj())
			{
				continue;
			}
			WriteHeaderRecord(point.aool, tableID, tableID, point.aope().isMarked);
			sink.bucc(4147);
			ElementRecord2 element = new ElementRecord2();
			element.bwfn(table.avvz());
			element.Write(sink);
			ColorEntryEncoder colors = new ColorEntryEncoder(extents.bcwf());
			colors.UpdateFromEntryFlagged(point.aopk(), false);
			colors.Write(sink);
			bool flag = false;
			if (point.aopf() != null && point.aopf().dataBytes != null)
			{
				flag = true;
			}
			WriteCellFormat(point.aopm(), flag);
			AttributeListRecord attributes = new AttributeListRecord();
			if (point.aopq() != null)
			{
				attributes.aojm(point.aopq());
			}
			attributes.Write(sink);
			ConstantsRecord constants = new ConstantsRecord(extents.bcwf());
			constants.bwkd(point.aopo(), tableID);
			constants.Write(sink);
			if (flag)
			{
				FixedRecordWriter dataStart = new FixedRecordWriter();
				dataStart.WriteFields(14, 0, i, 0);
				dataStart.Write(sink);
				ByteArrayRecord data = new ByteArrayRecord();
				data.bzrt(point.aopf().dataBytes);
				data.Write(sink);
				EndRecord dataEnd = new EndRecord();
				dataEnd.aizn(14, 0, 0, 0);
				dataEnd.Write(sink);
			}
			if (point.aops() != null && point.aops().qdn())
			{
				bui box = new bui();
				box.acrv(point.aops());
				box.Write(sink);
			}
			sink.bucc(4148);
		}
	}

	/// <summary>
	/// Inserts each of the table's subtotal items past startingSubtotalCount, keeping entries
	/// ordered by arua; the scan stops at the first larger key, so equal keys stay in insertion
	/// order. E.g. with keys 2 and 5 present, a new 3 goes before 5 and a new 5 after the existing
	/// 5.
	/// </summary>
	private void InsertSubtotals(ElementSpec table, int tableID, System.Collections.ArrayList subTotalFormFormats, int startingSubtotalCount)
	{
		azx subtotals = table.avvq();
		for (int num = 0; num < subtotals.Count; num++)
		{
			ChartObject item = subtotals[num];
			hpt action = new hpt(item, 1);
			action.bmtp = tableID;
			action.bmtq = num;
			int num2 = 0;
			for (num2 = startingSubtotalCount; num2 < subTotalFormFormats.Count; num2++)
			{
				ChartObject other = (ChartObject)((hpt)subTotalFormFormats[num2]).bmtl;
				if (item.arua() < other.arua())
				{
					break;
				}
			}
			if (num2 < subTotalFormFormats.Count)
			{
				subTotalFormFormats.Insert(num2, action);
			}
			else
			{
				subTotalFormFormats.Add(action);
			}
		}
	}

	/// <summary>
	/// Writes every entry from firstIndex on as a subtotal group; the value record uses the entry's
	/// list position and its position within its table, and the slot holds the owning table index
	/// plus one.
	/// </summary>
	private void WriteSubtotals(System.Collections.ArrayList subTotalFormFormats, int firstIndex)
	{
		for (int i = firstIndex; i < subTotalFormFormats.Count; i++)
		{
			hpt action = (hpt)subTotalFormFormats[i];
			ChartObject item = (ChartObject)action.bmtl;
			ElementSpec table = item.artm();
			table.avvy();
			PacketHeader6 header = new PacketHeader6();
			header.SetHeaderFromRecord(item);
			header.Write(sink);
			sink.bucc(4147);
			for (int num = 0; num < 4; num++)
			{
				ScopeEnd scope = new ScopeEnd();
				scope.bupg(num);
				scope.Write(sink);
				// The item's artp string follows only the first scope record, and only when artn
				// is false.
				if (num == 0 && !item.artn())
				{
					new StringRecord(item.artp()).Write(sink);
				}
			}
			ValueRecord value = new ValueRecord();
			value.yrv(i, action.bmtq);
			value.Write(sink);
			sink.bucc(4147);
			new ElementRecord2().Write(sink);
			ColorEntryEncoder colors = new ColorEntryEncoder(extents.bcwf());
			if (!item.avaj())
			{
				colors.UpdateFromEntryFlagged(item, false);
			}
			colors.Write(sink);
			new CellStyleEncoder(extents.bcwf()).Write(sink);
			new AttributeListRecord().Write(sink);
			new ConstantsRecord(extents.bcwf()).Write(sink);
			bool flag = false;
			// Raw item data opens a group started with 12 that stays open through the legend entry
			// and is closed at the end only when flag is set.
			if (item.arue() != null && item.arue().dataBytes != null)
			{
				FixedRecordWriter start = new FixedRecordWriter();
				start.WriteFields(12, 0, 1, 0);
				start.Write(sink);
				FixedRecordWriter dataStart = new FixedRecordWriter();
				dataStart.WriteFields(14, 1, 65535, 0);
				dataStart.Write(sink);
				ByteArrayRecord data = new ByteArrayRecord();
				data.bzrt(item.arue().dataBytes);
				data.Write(sink);
				EndRecord dataEnd = new EndRecord();
				dataEnd.aizn(14, 0, 0, 0);
				dataEnd.Write(sink);
				flag = true;
			}
			sink.bucc(4148);
			ralnono slot = new ralnono();
			slot.rvc((ushort)(action.bmtp + 1));
			slot.Write(sink);
			HeaderEncoder2 encoder = new HeaderEncoder2();
			encoder.EncodeSlot(item);
			encoder.Write(sink);
			if (chart.bwrb() != null && chart.bwrb().baau() != null && chart.bwra().baao().Count != 0)
			{
				CellCollection2 entries = chart.bwra().baao();
				if (!CheckHelper.tez(table.avvy()) && !CheckHelper.tew(table.avvy()) && !CheckHelper.tfc(table.avvy()) && (chart.bwqm().Count != 1 || !table.avwu()))
				{
					// Subtotal legend entries are looked up by arua offset by firstIndex, the
					// table count in BuildTableStream.
					LegendEntryItem legendEntry = entries.FindItem(item.arua() + firstIndex);
					if (legendEntry != null && (legendEntry.Selected() || legendEntry.GetFormat() != null))
					{
						WriteLegendEntry(legendEntry, 65535);
					}
				}
			}
			if (flag)
			{
				EndRecord end = new EndRecord();
				end.aizn(12, 0, 0, 0);
				end.Write(sink);
			}
			sink.bucc(4148);
		}
	}

	/// <summary>
	/// Writes 4102 and 8, then three values cast to 16 bits and a final 1 or 0 for the marked
	/// state; callers pass 65535 first for a table and a point's aool for a point.
	/// </summary>
	private void WriteHeaderRecord(int gridActFlags, int worksheetViewIndex, int ctbAction_dataFieldID, bool hasErrorStringRecord)
	{
		sink.bucd(4102);
		sink.bucd(8);
		sink.bucc((ushort)gridActFlags);
		sink.bucc((ushort)worksheetViewIndex);
		sink.bucc((ushort)ctbAction_dataFieldID);
		if (hasErrorStringRecord)
		{
			sink.bucd(1);
		}
		else
		{
			sink.bucd(0);
		}
	}

	/// <summary>
	/// Writes a box's definition: an XF record whose layout array is reused for the font block, a
	/// nested group with position, font index, scope and optional text, an optional call-site
	/// group, and a frame tagged with row and col holding any raw byte blocks.
	/// </summary>
	internal void WriteFieldDef(BoxEntity cell, int row, int col)
	{
		XfRecord record = new XfRecord();
		int[] array = record.GetLayoutInfo(cell);
		record.Write(sink);
		sink.bucc(4147);
		PositionPacket position = new PositionPacket(false);
		position.WriteBoxState(cell, writer.GetParent().basg());
		position.Write(sink);
		// Segment-aware font encoding is used only when the box has segments, non-empty text and
		// ntg is false, with the text length passed as the address.
		if (cell.nto() != null && cell.nto().Count > 0 && cell.ntt() != null && cell.ntt().Length > 0 && !cell.ntg())
		{
			WriteFontIndex(cell.kge(), cell.kgj(), cell.ntt().Length, cell.nto());
		}
		else
		{
			WriteFontIndex(cell.kge(), cell.kgj(), 0, null);
		}
		ScopeEnd scope = new ScopeEnd();
		scope.bupg(cell, extents, (cell.nsw != null) ? cell.nsw.formulaBytes : null);
		scope.Write(sink);
		if (!cell.qdj() && !string.IsNullOrEmpty(cell.ntt()))
		{
			new StringRecord(cell.ntt()).Write(sink);
		}
		// When WriteCallSite writes data it leaves its 2 group open and returns true, so this
		// method skips its own 2 start record and the end record below closes that group instead.
		bool flag = false;
		if ((!cell.khg() && (cell.kfh || cell.qcj())) || cell.kfm() != null)
		{
			flag = WriteCallSite(cell);
		}
		bool flag2 = cell.qdm();
		bool flag3 = cell.kec != null;
		bool flag4 = cell.kfn() != null;
		bool hasFrame = flag2 || flag3 || flag4 || flag || cell.kee != null;
		FrameHeader frame = new FrameHeader();
		frame.SetFields(4, row, col);
		frame.Write(sink);
		if (hasFrame && !flag)
		{
			FixedRecordWriter start = new FixedRecordWriter();
			start.WriteFields(2, 5, col, row);
			start.Write(sink);
		}
		if (flag3)
		{
			int num = 0;
			// kec must be at least 16 bytes; bytes 12 to 15 of the box's own array are overwritten
			// with 0 when kgo is true, else with khr XOR kht XOR 1, so khr 1 and kht 1 give 1.
			num = ((!cell.kgo()) ? (cell.khr() ^ cell.kht() ^ 1) : 0);
			Array.Copy(BitConverter.GetBytes(num), 0, cell.kec, 12, 4);
			int num2 = cell.kec.Length;
			// Raw blocks get a 4-byte prefix: two fixed bytes, then the first two bytes
			// BitConverter gives for the length, then the payload; a 20-byte block becomes 24
			// bytes, and lengths above 65535 keep only their low 16 bits on a little-endian
			// machine.
			byte[] array2 = new byte[num2 + 4];
			array2[0] = 157;
			array2[1] = 8;
			Array.Copy(BitConverter.GetBytes(num2), 0, array2, 2, 2);
			Array.Copy(cell.kec, 0, array2, 4, num2);
			sink.bucc(array2);
		}
		FontSpec font = cell.kgg();
		if (cell.kfn() != null && font != null)
		{
			AttributeRecord2 attribute = new AttributeRecord2();
			attribute.cban(SheetStreamWriter.BuildFontBlock(font, array[0], array[1], array[2], array[3], array[4]));
			int num3 = cell.kfn().Length;
			byte[] array3 = new byte[num3 + 4];
			// Same prefix shape for the kfn bytes, written only when a kgg font also exists.
			array3[0] = 165;
			array3[1] = 8;
			Array.Copy(BitConverter.GetBytes(num3), 0, array3, 2, 2);
			Array.Copy(cell.kfn(), 0, array3, 4, num3);
			sink.bucc(array3);
		}
		if (flag2)
		{
			DelimiterRecordWriter delimiter = new DelimiterRecordWriter();
			delimiter.WriteRecord(cell);
			delimiter.Write(sink);
		}
		if (cell.kee != null)
		{
			int num4 = cell.kee.Length;
			byte[] array4 = new byte[num4 + 4];
			array4[0] = 158;
			array4[1] = 8;
			Array.Copy(BitConverter.GetBytes(num4), 0, array4, 2, 2);
			Array.Copy(cell.kee, 0, array4, 4, num4);
			sink.bucc(array4);
		}
		// Closes the 2 group, whether opened above or left open by WriteCallSite.
		if (hasFrame)
		{
			EndRecord end = new EndRecord();
			end.aizn(2, 0, 0, 0);
			end.Write(sink);
		}
		sink.bucc(4148);
	}

	/// <summary>
	/// Writes a shape record of type 3 when kgs is true, else 2, then a nested group with colors
	/// and cell format; returns true only when kfm data was written, and then leaves its 2 group
	/// open for the caller to close.
	/// </summary>
	internal bool WriteCallSite(CellStyle2 sheet)
	{
		bool result = false;
		ShapeRecord2 shape;
		if (sheet.kgs())
		{
			shape = new ShapeRecord2(3);
		}
		else
		{
			shape = new ShapeRecord2(2);
		}
		shape.bvfg(sheet);
		shape.Write(sink);
		sink.bucc(4147);
		ColorEntryEncoder colors = new ColorEntryEncoder(extents.bcwf());
		colors.UpdateFromEntryFlagged(sheet.kfw(), false);
		colors.Write(sink);
		bool flag = sheet.kfm() != null;
		WriteCellFormat(sheet.kfy(), flag);
		if (flag)
		{
			FixedRecordWriter start = new FixedRecordWriter();
			start.WriteFields(2, 5, 65535, 0);
			start.Write(sink);
			FixedRecordWriter dataStart = new FixedRecordWriter();
			dataStart.WriteFields(7, 0, 0, 0);
			dataStart.Write(sink);
			ByteArrayRecord data = new ByteArrayRecord();
			data.bzrt(sheet.kfm());
			data.Write(sink);
			EndRecord dataEnd = new EndRecord();
			dataEnd.aizn(7, 0, 0, 0);
			dataEnd.Write(sink);
			result = true;
		}
		sink.bucc(4148);
		return result;
	}
}
