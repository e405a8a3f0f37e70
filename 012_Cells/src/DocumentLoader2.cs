/*
 * Loads a workbook from a package in a fixed order. It reads the Template stream, then the
 * GraphRoot stream and its GraphNode streams, then the SeriesData stream, whose record drives the
 * rest of the load: an optional marker pipeline, an extension, sheet parsing, and item and shape
 * placement. One Session carries state between the steps, including the series record (agln), the
 * graph (agmd), the entry-to-sheet map (agls) and the current reference (agmg). Every required
 * stream that cannot be read raises a FormulaException of kind IO.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentLoader2
{
	internal DocumentLoader2(Workbook workbook, Package package, ControlProperties properties)
	{
		this.workbook = workbook;
		this.session = new Session(workbook, package, properties);
	}

	/// <summary>
	/// The order matters. LoadSeries sets session.agln, which the marker, extension and sheet steps
	/// read. TouchSheetEntries walks the parsers list that LoadSheets fills.
	/// </summary>
	internal void RunPipeline()
	{
		try
		{
			this.LoadTemplate();
			this.LoadGraph();
			CellRef2 cellRef = this.LoadSeries();
			if (this.session.agln.Marker != null)
			{
				StagePipeline pipeline = new StagePipeline(this.session);
				pipeline.alqz(cellRef, this.session.agln.Marker);
			}
			this.WriteExtension(cellRef);
			this.LoadSheets(cellRef);
			this.TouchSheetEntries(cellRef);
		}
		finally
		{
			// The session is disposed even when a step throws, so a failed load still releases
			// what it opened.
			this.session.Dispose();
		}
	}

	private void WriteExtension(CellRef2 cellRef)
	{
		if (this.session.agln.Extension == null)
		{
			return;
		}
		LabelWriter writer = new LabelWriter(this.session);
		writer.abfb(this.session.agln.Extension, cellRef);
	}

	private void LoadTemplate()
	{
		ByteReader2 reader = this.session.agmh(BorderFlags2.Template, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		TemplateApplier.autz(reader, this.session);
	}

	private void LoadGraph()
	{
		CellRef2 cellRef = this.session.agmh(StringPool.Lookup(-187944520));
		if (cellRef == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		this.session.agmh(cellRef);
		ByteReader2 reader = this.session.agmh(cellRef.pxe, BorderFlags2.GraphRoot, cellRef, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		GroupGraph graph = new GroupGraph(this.session);
		graph.bqjz(reader);
		this.session.agmd = graph;
		foreach (Header2 header in graph.bqjx.bmgh)
		{
			reader = this.session.agmh(header.amug, BorderFlags2.GraphNode, cellRef, true);
			if (reader == null)
			{
				throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
			}
			GroupNode node = GroupNode.aakk(this.session, reader);
			// Nodes whose aajz is null or has an empty uwc are read but not added to the graph.
			if (node.aajz != null && node.aajz.uwc.Count != 0)
			{
				graph.bqjy.Add(node);
			}
		}
	}

	private CellRef2 LoadSeries()
	{
		CellRef2 cellRef = this.session.agmh(StringPool.Lookup(-187822690));
		if (cellRef == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		this.session.agmh(cellRef);
		ByteReader2 reader = this.session.agmh(cellRef.pxe, BorderFlags2.SeriesData, cellRef, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		this.session.agln = SeriesRecord.Read(reader);
		return cellRef;
	}

	private void LoadSheets(CellRef2 cellRef)
	{
		// There are two passes. Parsing every sheet first fills session.agls for all entries
		// before any ApplyHeaders or PlaceItems call runs in the second loop.
		this.parsers = new List<ContentParser>();
		foreach (Header2 header in this.session.agln.Entries)
		{
			ByteReader2 reader = this.session.agmh(header.amug, BorderFlags2.SheetData, cellRef, true);
			if (reader == null)
			{
				throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
			}
			CellRef2 current = this.session.agmg;
			int num = this.workbook.GetWorksheets().bcws();
			ContentParser parser = new ContentParser(this.workbook.GetWorksheets()[num], current);
			parser.ReadRecord(reader);
			this.parsers.Add(parser);
			int num2 = this.workbook.GetWorksheets().bcwl().bzou((ushort)this.workbook.GetWorksheets().bcwr(), (ushort)num, (ushort)num);
			foreach (Header2 entry in parser.Entries)
			{
				this.session.agls.Add(entry.amug, num2);
			}
		}
		foreach (ContentParser parser2 in this.parsers)
		{
			this.ApplyHeaders(parser2, parser2.Target, parser2.Options);
			this.PlaceItems(parser2, parser2.Options);
		}
	}

	private void TouchSheetEntries(CellRef2 cellRef)
	{
		foreach (ContentParser parser in this.parsers)
		{
			foreach (Header2 header in parser.Entries)
			{
				// The final argument is false here, unlike the other reads, and the result is
				// discarded.
				this.session.agmh(header.amug, BorderFlags2.SheetEntry, cellRef, false);
			}
		}
	}

	/// <summary>
	/// Entries without a PlacedItem stream are skipped and do not advance index. In SeparateSheets
	/// mode each found item after the first gets its own sheet at sheetStart + index, and its agls
	/// entry is remapped. For example, with sheetStart 2 the third found item (index 2) goes to
	/// position 4.
	/// </summary>
	private void PlaceItems(ContentParser parser, CellRef2 options)
	{
		ByteReader2 reader = null;
		int row = 0;
		bool isFirst = true;
		List<PlacedItem> list = new List<PlacedItem>();
		int sheetStart = parser.Target.orp();
		int index = -1;
		foreach (Header2 header in parser.Entries)
		{
			reader = this.session.agmh(header.amug, BorderFlags2.PlacedItem, options, true);
			if (reader != null)
			{
				index++;
				CellRef2 current = this.session.agmg;
				PlacedItem item = PlacedItem.xcg(reader);
				item.xcc = current;
				list.Add(item);
				if (index != 0 && this.session.agme.bzqg == LayoutMode2.SeparateSheets)
				{
					int value = sheetStart + index;
					Worksheet3 sheet = this.workbook.GetWorksheets().bcvn(value, SheetState.Visible);
					item.xcf = sheet;
					int value2 = this.workbook.GetWorksheets().bcwl().bzou((ushort)this.workbook.GetWorksheets().bcwr(), (ushort)value, (ushort)value);
					this.session.agls[header.amug] = value2;
				}
			}
		}
		// Only Flow mode pushes overlapping items apart, and only Flow carries each render's
		// returned row into the next item.
		if (this.session.agme.bzqg == LayoutMode2.Flow)
		{
			this.ResolveOverlaps(list);
		}
		// Items are rendered in ascending bfpm order whatever order the entries were in.
		this.SortByPosition(list);
		foreach (PlacedItem placed in list)
		{
			Worksheet3 target = (placed.xcf != null) ? placed.xcf : parser.Target;
			ItemRenderer renderer = new ItemRenderer(this.session, target);
			if (this.session.agme.bzqg == LayoutMode2.Positioned)
			{
				// In Positioned mode the row is recomputed for each item from its own bfpm, so
				// items do not chain rows as in Flow.
				row = LayoutMath.abpg(target, 0, 0, UnitConverter3.msv(placed.xce.bcpu().bfpm, (double)UnitConverter3.msv()), false)[0];
			}
			int next = renderer.bkjq(placed, placed.xcc, row, isFirst, list.Count);
			if (this.session.agme.bzqg == LayoutMode2.Flow)
			{
				row = next;
			}
			isFirst = false;
		}
		// For each entry a Shape stream takes precedence, and a TextBox stream is read only when
		// no Shape stream exists.
		foreach (Header2 header2 in parser.Entries)
		{
			ByteReader2 shapeReader = this.session.agmh(header2.amug, BorderFlags2.Shape, options, true);
			if (shapeReader != null)
			{
				new ShapeDrawer2(this.session, parser.Target).yrc(shapeReader);
			}
			else
			{
				shapeReader = this.session.agmh(header2.amug, BorderFlags2.TextBox, options, true);
				if (shapeReader != null)
				{
					new TextDrawer(this.session, parser.Target).adow(shapeReader);
				}
			}
		}
		if (parser.Enabled && parser.Target.opj()[0, 0].trt())
		{
			LayoutOptions layoutOptions = new LayoutOptions();
			layoutOptions.azke(ElementKind6.SingleColumn);
			parser.Target.opp(0, 0, layoutOptions);
		}
	}

	/// <summary>
	/// For each item in list order, any later item whose start lies in [start, end] is moved to
	/// end, where end is start plus awdk (0 when bcpv is null). For example, A at 10 with awdk 5
	/// gives end 15, so B at 12 moves to 15 and B at 16 stays put. Starts are re-read each pass, so
	/// a moved item can then push items after it.
	/// </summary>
	private void ResolveOverlaps(List<PlacedItem> items)
	{
		int i = 0;
		while (i < items.Count)
		{
			PlacedItem item = items[i];
			double start = item.xce.bcpu().bfpm;
			double end = item.xce.bcpu().bfpm + ((item.xce.bcpv() != null) ? item.xce.bcpv().awdk : 0.0);
			int j = i + 1;
			while (j < items.Count)
			{
				PlacedItem other = items[j];
				double otherStart = other.xce.bcpu().bfpm;
				if (otherStart >= start && otherStart <= end)
				{
					other.xce.bcpu().bfpm = end;
				}
				j++;
			}
			i++;
		}
	}

	/// <summary>
	/// An in-place bubble sort ascending by bfpm. It swaps only on strictly greater, so items with
	/// equal positions keep their relative order.
	/// </summary>
	private void SortByPosition(List<PlacedItem> items)
	{
		if (items.Count <= 1)
		{
			return;
		}
		int i = 0;
		while (i < items.Count - 1)
		{
			int j = 1;
			while (j < items.Count - i)
			{
				PlacedItem previous = items[j - 1];
				PlacedItem current = items[j];
				if (previous.xce.bcpu().bfpm > current.xce.bcpu().bfpm)
				{
					items[j - 1] = current;
					items[j] = previous;
				}
				j++;
			}
			i++;
		}
	}

	/// <summary>
	/// Reads the six text entries numbered just after parser.Current.amug. Slots 0–2 go to bmnq at
	/// index i and slots 3–5 go to bmnr at i % 3, so i = 4 fills index 1. Null or empty texts are
	/// skipped, and nothing happens when Current is null.
	/// </summary>
	private void ApplyHeaders(ContentParser parser, Worksheet3 sheet, CellRef2 options)
	{
		if (parser.Current != null)
		{
			int first = parser.Current.amug + 1;
			for (int i = 0; i < 6; i++)
			{
				TextEntry entry = this.session.agmj(first + i, BorderFlags2.HeaderText, options, true);
				if (entry != null)
				{
					string text = entry.aubn;
					if (!string.IsNullOrEmpty(text))
					{
						if (i < 3)
						{
							sheet.oqm().bmnq(i, text);
						}
						else
						{
							sheet.oqm().bmnr(i % 3, text);
						}
					}
				}
			}
		}
	}

	private Workbook workbook;

	private Session session;

	private List<ContentParser> parsers;
}
