/*
 * Turns a workbook into a package of markup parts in which every worksheet page becomes one
 * numbered slide part, either a rendered picture filled into a text template or a table built from
 * cell layout. RegisterDescriptors opens an embedded template package as Sink, keeps one of its
 * entries as the picture-slide template and copies other entries into Writer. InitializeHeader
 * then renders all sheets through WriteSheets, writes the queued table slides, and finally writes
 * the main part listing one entry per slide. slideIndex, relationIndex and imageIndex are counters
 * shared by both slide kinds, so part names and relation ids follow one sequence per writer. Table
 * slides pass through WriteSlide, WriteSlidePart, WriteTable, WriteRows, WriteCell and
 * WriteCellPart, and pendingCells carries row-spanning cells from one row to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

/// <summary>
/// Writer, Sink, Elements, Descriptors, Pages, MaxWidth and MaxHeight are not declared here, so
/// they are inherited from PageImageWriter; the overrides below all read or add to that shared
/// state.
/// </summary>
internal sealed class SpreadsheetWriter2 : PageImageWriter
{
	/// <summary>
	/// Counter for saved image file names, starting at 1 and advanced once per SaveImage call
	/// across all trackers, so file names keep counting up even though image relation ids restart
	/// on each slide.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int imageIndex;
	/// <summary>
	/// Next slide number, starting at 1. WriteSlide and WritePageImage both take and advance it, so
	/// the first slide written gets 1, the next 2, and so on, whichever kind it is.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int slideIndex;
	/// <summary>
	/// Next relation number, starting at 7. Each written slide takes one and adds an Elements entry
	/// with the prefixed id, and InitializeHeader later lists 7 through relationIndex - 1; after
	/// three slides it is 10, giving ids built from 7, 8 and 9.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int relationIndex;
	/// <summary>
	/// Text of the picture-slide template, read from Sink in RegisterDescriptors; WritePageImage
	/// fills a copy of it, so it has to be loaded before any picture page is written.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string slideTemplate;
	/// <summary>
	/// One NoteTracker per table-rendered page, in render order, added by WriteSheets and walked by
	/// InitializeHeader; it stays empty when document is null or Flagged.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList trackers;
	/// <summary>
	/// Save options cast in the constructor. A null options argument leaves it null, which selects
	/// PNG picture rendering; a non-null argument of another type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ToggleOptions document;
	/// <summary>
	/// Cells begun in an earlier row whose row span (MarginTop) has not ended yet. WriteRows keeps
	/// them in the order it meets them and removes each once its last row is written.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<TextLayout5> pendingCells;

	public SpreadsheetWriter2(Workbook workbook, SaveOptions options) : base(workbook)
	{
		imageIndex = 1;
		slideIndex = 1;
		// Seven is the first relation number handed to slides, and the loop in InitializeHeader
		// starts from the same value, so the two must change together.
		relationIndex = 7;
		trackers = new ArrayList();
		document = (ToggleOptions)options;
		pendingCells = new List<TextLayout5>();
	}

	internal override void WriteHeader()
	{
		// The last argument is the same pooled string InitializeHeader uses as the name of the
		// part it writes at the end, so this entry and that part share one name.
		AddLinkedElement(StringPool.Lookup(-187699074), StringPool.Lookup(-187908106), StringPool.Lookup(-187924400), StringPool.Lookup(-188040154));
	}

	internal override void WriteCatalog()
	{
		// Hands over the shared Elements list, to which RegisterDescriptors, WriteSlide and
		// WritePageImage add FileEntry items.
		AddElements(StringPool.Lookup(-188040133), Elements);
	}

	/// <summary>
	/// renders every page of every worksheet, either as a picture or as a table layout
	/// </summary>
	internal void WriteSheets()
	{
		// Each worksheet gets its own options and decoder. MaxWidth and MaxHeight are only ever
		// raised, so after the loop they hold the largest first-page width and height seen.
		foreach (Worksheet3 sheet in Pages.GetWorksheets())
		{
			RenderOptions5 options;
			// With no save options every page is rendered as PNG, and document == null also sends
			// every page down the picture path below.
			if (document == null)
			{
				options = new RenderOptions5();
				options.SetImageFormat(ImageFormatCode.Png);
			}
			else
			{
				options = document.ImageOptions;
			}
			ImageDecoder decoder = new ImageDecoder(sheet, options);
			int pageCount = decoder.GetPageCount();
			// size is filled only on page 0 and reused for the remaining pages of the same sheet,
			// so later pages are written with the first page's width and height.
			float[] size = new float[2];
			for (int page = 0; page < pageCount; page++)
			{
				if (page == 0)
				{
					float[] measured = ComputeSize(decoder, options, page);
					size[0] = measured[0];
					size[1] = measured[1];
					if (size[0] > MaxWidth)
					{
						MaxWidth = size[0];
					}
					if (size[1] > MaxHeight)
					{
						MaxHeight = size[1];
					}
				}
				// Picture path: the page is rendered into memory and passed to WritePageImage,
				// with sizes truncated to int, so 612.7 becomes 612.
				if (document == null || document.Flagged)
				{
					using (MemoryStream stream = new MemoryStream())
					{
						decoder.RenderPage(page, stream);
						WritePageImage(stream, (int)size[0], (int)size[1]);
					}
					continue;
				}
				// Table path: the tracker collects layout while the page renders and is queued;
				// InitializeHeader writes its slide only after every sheet has been rendered.
				using (MemoryStream stream = new MemoryStream())
				{
					NoteTracker tracker = new NoteTracker(sheet, this);
					decoder.RenderPage(page, stream, tracker);
					// In Default mode the tracker's scales are forced to 1 and 1 after rendering
					// and before Prepare, replacing whatever rendering left there.
					if (document.Mode == LayoutMode.Default)
					{
						tracker.Scales = new double[] { 1d, 1d };
					}
					trackers.Add(tracker);
					tracker.Prepare();
					// Image numbering restarts at 2 for each tracker. SaveImage turns the number
					// into the image's relation id, so ids are unique within one slide's
					// relations, while the file name comes from the global imageIndex.
					int index = 2;
					foreach (LayoutCalculator image in tracker.Images)
					{
						SaveImage(image, index);
						index++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Encodes one tracked image as PNG, stores it as a package entry, and records two labels on
	/// the image: topLabel, the relation id (prefix plus index, so index 2 gives prefix + "2"),
	/// read by WriteSlide and WritePicture; and leftLabel, the file name used as the relation
	/// target. WriteSheets calls this for every image before the tracker reaches WriteSlide.
	/// </summary>
	private void SaveImage(LayoutCalculator image, int index)
	{
		MemoryStream stream = new MemoryStream();
		image.source.GetImage().Save(stream, ImageFormat.Png);
		stream.Seek(0L, SeekOrigin.Begin);
		string relationId = StringPool.Lookup(-187698922) + index.ToString();
		image.topLabel = relationId;
		string fileName = StringPool.Lookup(-187710988) + imageIndex.ToString() + StringPool.Lookup(-187705033);
		image.leftLabel = fileName;
		imageIndex++;
		// GetBuffer can be longer than the data written, so only stream.Length bytes are passed.
		BinaryPartWriter.WriteEntry(Writer, StringPool.Lookup(-188039967) + fileName, stream.GetBuffer(), 0, (int)stream.Length);
		stream.Dispose();
	}

	/// <summary>
	/// Renders all sheets, writes the queued table slides, then writes the main part. That part
	/// comes last because its slide list runs up to relationIndex, which reaches its final value
	/// only once every slide has been written.
	/// </summary>
	internal override void InitializeHeader()
	{
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-188039952), StringPool.Lookup(-187823343), null);
		Descriptors.Add(label);
		WriteSheets();
		// Same condition under which WriteSheets fills trackers. pendingCells is cleared per
		// tracker so row spans from one table cannot carry into the next.
		if (document != null && !document.Flagged)
		{
			foreach (NoteTracker tracker in trackers)
			{
				pendingCells.Clear();
				WriteSlide(tracker);
			}
		}
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188040154), Writer, true);
		writer.WriteStartDocument();
		writer.WriteStartElement(StringPool.Lookup(-188039980));
		writer.WriteAttribute(StringPool.Lookup(-187906083), StringPool.Lookup(-187906141));
		writer.WriteAttribute(StringPool.Lookup(-187922764), Defaults2.DocumentNamespace);
		writer.WriteAttribute(StringPool.Lookup(-188040029), StringPool.Lookup(-188040015));
		writer.WriteAttribute(StringPool.Lookup(-188039312), StringPool.Lookup(-187720485));
		writer.WriteStartElement(StringPool.Lookup(-188039346));
		writer.WriteStartElement(StringPool.Lookup(-188039385));
		writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-188039373));
		writer.WriteAttribute(StringPool.Lookup(-187922930), StringPool.Lookup(-187908106));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188039422));
		// One entry per slide written, for relation numbers 7 to relationIndex - 1. Each gets an
		// id attribute of 249 + number (7 gives 256) and a relation id matching the Elements entry
		// that WriteSlide or WritePageImage added.
		for (int index = 7; index < relationIndex; index++)
		{
			writer.WriteStartElement(StringPool.Lookup(-188039395));
			writer.WriteAttribute(StringPool.Lookup(-187707662), (249 + index).ToString());
			writer.WriteAttribute(StringPool.Lookup(-187922930), StringPool.Lookup(-187698922) + index.ToString());
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188039197));
		// When MaxWidth or MaxHeight is still zero, 720 and 1280 are used instead.
		writer.WriteAttribute(StringPool.Lookup(-188021666), ColorCodec.Format(UnitConverter3.Round(MaxWidth == 0d ? 720d : MaxWidth)));
		writer.WriteAttribute(StringPool.Lookup(-188021727), ColorCodec.Format(UnitConverter3.Round(MaxHeight == 0d ? 1280d : MaxHeight)));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188039183));
		writer.WriteAttribute(StringPool.Lookup(-188021666), StringPool.Lookup(-188039231));
		writer.WriteAttribute(StringPool.Lookup(-188021727), StringPool.Lookup(-188039209));
		writer.WriteEndElement();
		// Reads an entry from Sink, the template package RegisterDescriptors opens, and inserts
		// its text as raw markup, unescaped, just before the root element closes.
		byte[] data = Compressor.ReadEntry(Sink, StringPool.Lookup(-188039952), false);
		writer.WriteRaw(Encoding.UTF8.GetString(data));
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Close();
	}

	internal override void RegisterDescriptors()
	{
		// Base registration runs first. The embedded template resource is then opened as Sink, the
		// picture-slide template text is kept, and a fixed set of entries is copied into Writer
		// while matching descriptors and FileEntry items are recorded. Sink stays open because
		// InitializeHeader reads another entry from it later.
		base.RegisterDescriptors();
		Stream template = ResourceLoader.GetStream(StringPool.Lookup(-188039259));
		Sink = Package.Open(template);
		byte[] data = Compressor.ReadEntry(Sink, StringPool.Lookup(-188039245), false);
		slideTemplate = Encoding.UTF8.GetString(data);
		LabelInfo label = new LabelInfo(true, null, StringPool.Lookup(-187814377), StringPool.Lookup(-187849597));
		Descriptors.Add(label);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188039274), StringPool.Lookup(-188039274), true);
		// Eleven numbered entries, i from 1 to 11, each get a descriptor named prefix + i + suffix
		// and a linked element whose name ends in the same suffix used for slide relations parts.
		for (int i = 1; i <= 11; i++)
		{
			label = new LabelInfo(false, StringPool.Lookup(-188039565) + i.ToString() + StringPool.Lookup(-187721571), StringPool.Lookup(-188039585), null);
			Descriptors.Add(label);
			AddLinkedElement(StringPool.Lookup(-188039448) + i.ToString() + StringPool.Lookup(-187916327), StringPool.Lookup(-187908106), StringPool.Lookup(-188039469), StringPool.Lookup(-188042903));
		}
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188042922), StringPool.Lookup(-188042922), true);
		label = new LabelInfo(false, StringPool.Lookup(-188042961), StringPool.Lookup(-188042986), null);
		Descriptors.Add(label);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188042845), StringPool.Lookup(-188042845), false);
		FileEntry entry = new FileEntry(StringPool.Lookup(-187908106), StringPool.Lookup(-188039469), StringPool.Lookup(-188042849), null);
		Elements.Add(entry);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188043141), StringPool.Lookup(-188043141), false);
		label = new LabelInfo(false, StringPool.Lookup(-188043172), StringPool.Lookup(-187899820), null);
		Descriptors.Add(label);
		entry = new FileEntry(StringPool.Lookup(-188043216), StringPool.Lookup(-187921240), StringPool.Lookup(-188043259), null);
		Elements.Add(entry);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188043246), StringPool.Lookup(-188043246), false);
		label = new LabelInfo(false, StringPool.Lookup(-188043030), StringPool.Lookup(-188043059), null);
		Descriptors.Add(label);
		entry = new FileEntry(StringPool.Lookup(-188043108), StringPool.Lookup(-188042399), StringPool.Lookup(-188042435), null);
		Elements.Add(entry);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188042487), StringPool.Lookup(-188042487), false);
		label = new LabelInfo(false, StringPool.Lookup(-188042271), StringPool.Lookup(-188042248), null);
		Descriptors.Add(label);
		entry = new FileEntry(StringPool.Lookup(-188042357), StringPool.Lookup(-188042340), StringPool.Lookup(-188042712), null);
		Elements.Add(entry);
		StreamWriterBase.TryWriteMatching(Sink, Writer, StringPool.Lookup(-188042748), StringPool.Lookup(-188042748), false);
		label = new LabelInfo(false, StringPool.Lookup(-188042722), StringPool.Lookup(-188042509), null);
		Descriptors.Add(label);
		entry = new FileEntry(StringPool.Lookup(-188042612), StringPool.Lookup(-188042607), StringPool.Lookup(-188041937), null);
		Elements.Add(entry);
	}

	/// <summary>
	/// writes one slide holding the table layout of a page, with its relations
	/// </summary>
	private void WriteSlide(NoteTracker tracker)
	{
		// Takes the next number from the counter shared with WritePageImage. The formatted number
		// names the slide part and its relations part, and WriteFrameProperties uses it to name
		// the frame.
		int number = slideIndex;
		slideIndex = number + 1;
		string id = ColorCodec.Format(number);
		string partName = StringPool.Lookup(-188041979) + id + StringPool.Lookup(-187721571);
		// The slide body is written before its relations, and both are named from the same id so
		// they pair up.
		WriteSlidePart(tracker, partName, id);
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-187744852) + partName, StringPool.Lookup(-188041966), null);
		Descriptors.Add(label);
		ArrayList relations = new ArrayList();
		FileEntry entry = new FileEntry(StringPool.Lookup(-187908106), StringPool.Lookup(-188041823), StringPool.Lookup(-188042113), null);
		relations.Add(entry);
		// One relation per image, using the topLabel id and leftLabel file name that SaveImage
		// stored. WritePicture writes the same topLabel into the picture, and that is how a
		// picture finds its file.
		foreach (LayoutCalculator image in tracker.Images)
		{
			entry = new FileEntry(image.topLabel, StringPool.Lookup(-187706089), StringPool.Lookup(-187706269) + image.leftLabel, null);
			relations.Add(entry);
		}
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188042204) + id + StringPool.Lookup(-187916327), Writer, true);
		ElementHelper.WriteRelationships(writer, relations);
		writer.Close();
		string prefix = StringPool.Lookup(-187698922);
		// The slide's own relation number comes from relationIndex, so this Elements entry matches
		// one of the entries InitializeHeader lists from 7 upward.
		number = relationIndex;
		relationIndex = number + 1;
		entry = new FileEntry(prefix + number.ToString(), StringPool.Lookup(-188042181), StringPool.Lookup(-188042037) + id + StringPool.Lookup(-187721571), null);
		Elements.Add(entry);
	}

	/// <summary>
	/// puts a heading row on top of the table when the workbook has a heading text
	/// </summary>
	private void AddTitleRow(NoteTracker tracker)
	{
		// Property 8192 is read as the title text. When it is null or empty, the table keeps its
		// rows unchanged.
		string title = Pages.Properties.GetText(8192);
		if (string.IsNullOrEmpty(title))
		{
			return;
		}
		PageCacheStore row = new PageCacheStore(0, 12.75f);
		TextLayout5 cell = new TextLayout5();
		row.entries.Add(cell);
		CellFormat7 format = new CellFormat7(Pages.GetWorksheets());
		format.GetFont().SetName(StringPool.Lookup(-187699756));
		format.GetFont().SetSize(10);
		format.GetFont().SetColor(Color.Red);
		format.GetFont().SetBold(true);
		format.GetFont().SetItalic(true);
		cell.Text = title;
		// WriteCell and WriteSpanAttributes treat MarginLeft as the column span, so the title
		// covers every column of the range: FirstColumn 2 and LastColumn 5 give 4. MarginTop 1
		// keeps it to one row, so it never enters pendingCells.
		cell.MarginLeft = tracker.CellRange.LastColumn - tracker.CellRange.FirstColumn + 1;
		cell.MarginTop = 1;
		cell.Typeface = format;
		if (tracker.Worksheet.GetPageSetup().IsPrintGridlines())
		{
			// The border is added only when the sheet prints gridlines; WriteTable adds its raw
			// table fragment only in the opposite case.
			format.SetBorder(BorderSide.BottomBorder | BorderSide.LeftBorder | BorderSide.RightBorder | BorderSide.TopBorder, BorderStyle2.Thin, Color.Black);
		}
		// Color.Empty has ToArgb 0, so WriteFill writes no fill for the title cell.
		cell.Color = Color.Empty;
		// Inserting at index 0 puts the title above all other rows; in WriteRows it gets row
		// extension id 10000, and every other row's id moves up by one.
		tracker.Rows.Insert(0, row);
	}

	/// <summary>
	/// Each WriteStartElement is closed by a matching WriteEndElement in this order. The frame
	/// (properties, transform, table) closes before the pictures, which follow it inside the same
	/// group element. The empty section follows that group one level up, and the colour mapping
	/// sits directly under the root.
	/// </summary>
	private void WriteSlidePart(NoteTracker tracker, string partName, string id)
	{
		MarkupWriter writer = StreamFactory.CreatePartWriter(partName, Writer, true);
		writer.WriteStartDocument(true);
		writer.WriteStartElement(StringPool.Lookup(-188042076));
		writer.WriteAttribute(StringPool.Lookup(-187906083), StringPool.Lookup(-187906141));
		writer.WriteAttribute(StringPool.Lookup(-187922764), StringPool.Lookup(-187899976));
		writer.WriteAttribute(StringPool.Lookup(-188040029), StringPool.Lookup(-188040015));
		writer.WriteStartElement(StringPool.Lookup(-188042072));
		writer.WriteStartElement(StringPool.Lookup(-188042049));
		WriteNonVisualGroupProperties(writer);
		WriteGroupShapeProperties(writer);
		writer.WriteStartElement(StringPool.Lookup(-188042100));
		WriteFrameProperties(writer, id);
		WriteGroupTransform(writer, tracker);
		WriteTableFrame(writer, tracker);
		writer.WriteEndElement();
		WritePictures(writer, tracker);
		writer.WriteEndElement();
		WriteEmptySection(writer);
		writer.WriteEndElement();
		WriteColorMapping(writer);
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Close();
	}

	private void WritePictures(MarkupWriter writer, NoteTracker tracker)
	{
		// Picture ids start at 1001 and restart on each slide, so three images get 1001, 1002 and
		// 1003.
		int id = 1001;
		foreach (LayoutCalculator image in tracker.Images)
		{
			WritePicture(writer, image, id, tracker);
			id++;
		}
	}

	/// <summary>
	/// Writes one picture element with its id and the image's own name, and a reference to topLabel
	/// that resolves through the slide's relations. MeasureWidth/MeasureHeight fill the same
	/// attributes WriteGroupTransform uses for the frame's offset, and ScaleX/ScaleY fill the
	/// attributes it uses for the extent, each computed against the tracker.
	/// </summary>
	private void WritePicture(MarkupWriter writer, LayoutCalculator image, int id, NoteTracker tracker)
	{
		writer.WriteStartElement(StringPool.Lookup(-188042085));
		writer.WriteStartElement(StringPool.Lookup(-188041361));
		writer.WriteStartElement(StringPool.Lookup(-188041345));
		writer.WriteAttribute(StringPool.Lookup(-187707662), ColorCodec.Format(id));
		writer.WriteAttribute(StringPool.Lookup(-187747854), image.source.GetImage().GetName());
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041395));
		writer.WriteStartElement(StringPool.Lookup(-187997852));
		writer.WriteAttribute(StringPool.Lookup(-187997804), StringPool.Lookup(-187720485));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041380));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041437));
		writer.WriteStartElement(StringPool.Lookup(-187996696));
		writer.WriteAttribute(StringPool.Lookup(-187996673), image.topLabel);
		writer.WriteStartElement(StringPool.Lookup(-187997961));
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-187903982), StringPool.Lookup(-187997077));
		writer.WriteStartElement(StringPool.Lookup(-187997090));
		writer.WriteAttribute(StringPool.Lookup(-187996007), StringPool.Lookup(-187922828));
		writer.WriteAttribute(StringPool.Lookup(-187710620), StringPool.Lookup(-187721598));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-187997049));
		writer.WriteStartElement(StringPool.Lookup(-187997033));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041422));
		writer.WriteStartElement(StringPool.Lookup(-187996294));
		writer.WriteStartElement(StringPool.Lookup(-188021686));
		writer.WriteAttribute(StringPool.Lookup(-187886137), ColorCodec.Format(image.MeasureWidth(tracker)));
		writer.WriteAttribute(StringPool.Lookup(-187830158), ColorCodec.Format(image.MeasureHeight(tracker)));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-188021666), ColorCodec.Format(image.ScaleX(tracker)));
		writer.WriteAttribute(StringPool.Lookup(-188021727), ColorCodec.Format(image.ScaleY(tracker)));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188011095));
		writer.WriteAttribute(StringPool.Lookup(-188011080), StringPool.Lookup(-187826442));
		writer.WriteStartElement(StringPool.Lookup(-188011123));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	private void WriteTableFrame(MarkupWriter writer, NoteTracker tracker)
	{
		// Wraps the table in two elements, the inner one tagged with a fixed attribute, inside the
		// frame that WriteSlidePart opened.
		writer.WriteStartElement(StringPool.Lookup(-187995340));
		writer.WriteStartElement(StringPool.Lookup(-187995388));
		writer.WriteAttribute(StringPool.Lookup(-187903982), StringPool.Lookup(-188041471));
		WriteTable(writer, tracker);
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	private void WriteTable(MarkupWriter writer, NoteTracker tracker)
	{
		// The title row has to be added before WriteRows reads tracker.Rows. WriteGrid is
		// unaffected because it reads only tracker.Columns.
		AddTitleRow(tracker);
		writer.WriteStartElement(StringPool.Lookup(-188041276));
		writer.WriteStartElement(StringPool.Lookup(-188041272));
		// With gridlines off, a fixed raw fragment goes into the table's first child element; with
		// gridlines on, that element stays empty. WriteRaw skips escaping, so the pooled text is
		// written exactly as it is.
		if (!tracker.Worksheet.GetPageSetup().IsPrintGridlines())
		{
			writer.WriteRaw(StringPool.Lookup(-188041250));
		}
		writer.WriteEndElement();
		WriteGrid(writer, tracker);
		WriteRows(writer, tracker);
		writer.WriteEndElement();
	}

	private void WriteGrid(MarkupWriter writer, NoteTracker tracker)
	{
		writer.WriteStartElement(StringPool.Lookup(-188041620));
		ArrayList columns = tracker.Columns;
		// One column element per tracker column, with its Length as the width and an extension id
		// of 2000 + position, so the third column gets 2002.
		for (int count = columns.Count, i = 0; i < count; i++)
		{
			ReadCursor column = (ReadCursor)columns[i];
			writer.WriteStartElement(StringPool.Lookup(-188041604));
			writer.WriteAttribute(StringPool.Lookup(-187711466), ColorCodec.Format(column.Length));
			WriteRensaViotension(writer, 2000 + i);
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// writes the rows; cells spanning several rows are kept pending until their last row
	/// </summary>
	private void WriteRows(MarkupWriter writer, NoteTracker tracker)
	{
		List<PageCacheStore> rows = tracker.Rows;
		int rowCount = rows.Count;
		for (int r = 0; r < rowCount; r++)
		{
			// pending is the current index into pendingCells and restarts at 0 for each row,
			// because pendingCells keeps the order in which cells were met and each row is walked
			// in cell order.
			int pending = 0;
			writer.WriteStartElement(StringPool.Lookup(-188041652));
			PageCacheStore row = rows[r];
			// Layout runs on the row before its scale is read for the height attribute, which is
			// converted with PointsToEmu.
			row.Layout(tracker, this);
			writer.WriteAttribute(StringPool.Lookup(-187711458), ColorCodec.Format(UnitConverter3.PointsToEmu(row.scale)));
			List<TextLayout5> cells = row.entries;
			int cellCount = cells.Count;
			for (int t = 0; t < cellCount; t++)
			{
				TextLayout5 cell = cells[t];
				// Before a cell is written, every pending cell with a smaller OffsetY gets its
				// continuation written in this row, which keeps spanned cells in order. When
				// WriteCell reports a span finished, the entry is removed and pending steps back,
				// so the next increment lands on the element that moved into that slot.
				if (pendingCells.Count > 0 && pending < pendingCells.Count)
				{
					TextLayout5 spanned = pendingCells[pending];
					while (spanned.OffsetY < cell.OffsetY)
					{
						if (WriteCell(writer, row, spanned))
						{
							pendingCells.RemoveAt(pending);
							pending--;
						}
						pending++;
						if (pending >= pendingCells.Count)
						{
							break;
						}
						spanned = pendingCells[pending];
					}
				}
				WriteCell(writer, row, cell);
				// A cell spanning more than one row is inserted at the current position, keeping
				// pendingCells in encounter order, and pending moves past it so it is not written
				// a second time in this row.
				if (cell.MarginTop > 1)
				{
					pendingCells.Insert(pending, cell);
					pending++;
				}
			}
			// Pending cells that come after the row's last cell are written here; a row with no
			// cells at all writes every pending continuation.
			if (pendingCells.Count > 0 && pending < pendingCells.Count)
			{
				for (; pending < pendingCells.Count; pending++)
				{
					TextLayout5 cell = pendingCells[pending];
					if (WriteCell(writer, row, cell))
					{
						pendingCells.RemoveAt(pending);
						pending--;
					}
				}
			}
			// Row extension ids are 10000 + row index, so the first row, which is the title row
			// when there is one, gets 10000.
			WriteRowExtension(writer, 10000 + r);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes one part per spanned column (MarginLeft parts when above 1, otherwise one) and
	/// returns whether this row is the cell's last: OffsetX + MarginTop - 1 &lt;= row.capacity. A
	/// cell with OffsetX 3 and MarginTop 2 is unfinished in row 3 (4 &gt; 3) and finished in row 4
	/// (4 &lt;= 4); a single-row cell finishes in its own row. WriteRows ignores the result on a
	/// cell's first appearance.
	/// </summary>
	private bool WriteCell(MarkupWriter writer, PageCacheStore row, TextLayout5 cell)
	{
		if (cell.MarginLeft > 1)
		{
			for (int i = 0; i < cell.MarginLeft; i++)
			{
				WriteCellPart(writer, row, cell, i);
			}
		}
		else
		{
			WriteCellPart(writer, row, cell, 0);
		}
		return cell.OffsetX + cell.MarginTop - 1 <= row.capacity;
	}

	/// <summary>
	/// Returns true only for part 0 in the cell's first row (row.capacity equal to OffsetX), the
	/// one part that gets content. That part carries the row span and column span when they are
	/// above 1. Other columns in the first row get a column-continuation flag and, for multi-row
	/// cells, the row span. Parts in later rows get a row-continuation flag, plus the column span
	/// on part 0 or the column flag on later parts.
	/// </summary>
	private bool WriteSpanAttributes(MarkupWriter writer, PageCacheStore row, TextLayout5 cell, int index)
	{
		if (row.capacity == cell.OffsetX)
		{
			if (index == 0)
			{
				if (cell.MarginTop > 1)
				{
					writer.WriteAttribute(StringPool.Lookup(-188041647), ColorCodec.Format(cell.MarginTop));
					if (cell.MarginLeft > 1)
					{
						writer.WriteAttribute(StringPool.Lookup(-188041689), ColorCodec.Format(cell.MarginLeft));
					}
				}
				else if (cell.MarginLeft > 1)
				{
					writer.WriteAttribute(StringPool.Lookup(-188041689), ColorCodec.Format(cell.MarginLeft));
				}
				return true;
			}
			if (cell.MarginTop > 1)
			{
				writer.WriteAttribute(StringPool.Lookup(-188041647), ColorCodec.Format(cell.MarginTop));
			}
			writer.WriteAttribute(StringPool.Lookup(-188041676), StringPool.Lookup(-187720485));
			return false;
		}
		if (index == 0)
		{
			if (cell.MarginLeft > 1)
			{
				writer.WriteAttribute(StringPool.Lookup(-188041689), ColorCodec.Format(cell.MarginLeft));
			}
			writer.WriteAttribute(StringPool.Lookup(-188041669), StringPool.Lookup(-187720485));
		}
		else
		{
			if (cell.MarginLeft > 1)
			{
				writer.WriteAttribute(StringPool.Lookup(-188041676), StringPool.Lookup(-187720485));
			}
			writer.WriteAttribute(StringPool.Lookup(-188041669), StringPool.Lookup(-187720485));
		}
		return false;
	}

	private void WriteCellPart(MarkupWriter writer, PageCacheStore row, TextLayout5 cell, int index)
	{
		// A cell without a Typeface gets only its span attributes and no body, whatever its
		// position.
		if (cell.Typeface == null)
		{
			writer.WriteStartElement(StringPool.Lookup(-188041714));
			WriteSpanAttributes(writer, row, cell, index);
			writer.WriteEndElement();
			return;
		}
		writer.WriteStartElement(StringPool.Lookup(-188041714));
		// Covered parts, for which WriteSpanAttributes returned false, are closed empty; only the
		// anchor part gets text, alignment, font, borders and fill.
		if (!WriteSpanAttributes(writer, row, cell, index))
		{
			writer.WriteEndElement();
			return;
		}
		writer.WriteStartElement(StringPool.Lookup(-188041709));
		writer.WriteStartElement(StringPool.Lookup(-188013752));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188014317));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188014035));
		writer.WriteStartElement(StringPool.Lookup(-188013968));
		string alignment = StyleNameMapper.HorizontalAlignmentText(cell.Typeface.GetHorizontalAlignment());
		if (cell.Font != null)
		{
			// When the cell's Font reports a number and its alignment is General, a fixed
			// alignment value replaces the mapped General text.
			if (cell.Font.IsNumber() && cell.Typeface.GetHorizontalAlignment() == Alignment8.General)
			{
				alignment = StringPool.Lookup(-187705481);
			}
		}
		writer.WriteAttribute(StringPool.Lookup(-188014012), alignment);
		writer.WriteEndElement();
		// The paragraph sits between the paragraph properties and the end-of-paragraph run
		// properties, and those end properties repeat the Typeface font.
		WriteParagraph(writer, cell);
		writer.WriteStartElement(StringPool.Lookup(-188014025));
		writer.WriteAttribute(StringPool.Lookup(-187903712), StringPool.Lookup(-187721809));
		writer.WriteAttribute(StringPool.Lookup(-187998404), StringPool.Lookup(-187721598));
		WriteFontAttributes(writer, cell.Typeface.GetFont());
		WriteFontColor(writer, cell.Typeface.GetFont());
		WriteFontFaces(writer, cell.Typeface.GetFont());
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041504));
		writer.WriteAttribute(StringPool.Lookup(-187998809), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-187998808), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-188041481), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-188041480), StringPool.Lookup(-187721598));
		// The vertical anchor is written only when the mapper returns text and the cell is neither
		// IsStruck nor IsUnderlined.
		string anchor = StyleNameMapper.VerticalAlignmentText(cell.Typeface.GetVerticalAlignment());
		if (!string.IsNullOrEmpty(anchor))
		{
			if (!cell.IsStruck && !cell.IsUnderlined)
			{
				writer.WriteAttribute(StringPool.Lookup(-188013601), anchor);
			}
		}
		// Borders are written before fill inside the cell properties.
		WriteBorders(writer, cell);
		WriteFill(writer, cell);
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	private void WriteParagraph(MarkupWriter writer, TextLayout5 cell)
	{
		// Rich runs are used only when cell.Font exists and HasRuns; otherwise a single run
		// carries cell.Text in the Typeface font.
		if (cell.Font != null && cell.Font.HasRuns())
		{
			WriteRichRuns(writer, cell);
			return;
		}
		WriteSimpleRun(writer, cell);
	}

	private void WriteSimpleRun(MarkupWriter writer, TextLayout5 cell)
	{
		writer.WriteStartElement(StringPool.Lookup(-187997314));
		writer.WriteStartElement(StringPool.Lookup(-188013264));
		writer.WriteAttribute(StringPool.Lookup(-187903712), StringPool.Lookup(-187721809));
		writer.WriteAttribute(StringPool.Lookup(-187998404), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-187959771), StringPool.Lookup(-187721598));
		WriteFontAttributes(writer, cell.Typeface.GetFont());
		WriteFontColor(writer, cell.Typeface.GetFont());
		WriteFontFaces(writer, cell.Typeface.GetFont());
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-187997240));
		writer.WriteText(cell.Text);
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Each run becomes its own run element with that run's font and text, in list order. Runs is
	/// an ArrayList, so every item is cast to TextRun2, and an item of any other type throws.
	/// </summary>
	private void WriteRichRuns(MarkupWriter writer, TextLayout5 cell)
	{
		int count = cell.Runs.Count;
		int i = 0;
		while (i < count)
		{
			TextRun2 run = (TextRun2)cell.Runs[i];
			writer.WriteStartElement(StringPool.Lookup(-187997314));
			writer.WriteStartElement(StringPool.Lookup(-188013264));
			writer.WriteAttribute(StringPool.Lookup(-187903712), StringPool.Lookup(-187721809));
			writer.WriteAttribute(StringPool.Lookup(-187998404), StringPool.Lookup(-187721598));
			writer.WriteAttribute(StringPool.Lookup(-187959771), StringPool.Lookup(-187721598));
			WriteFontAttributes(writer, run.Font);
			WriteFontColor(writer, run.Font);
			WriteFontFaces(writer, run.Font);
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187997240));
			writer.WriteText(run.Text);
			writer.WriteEndElement();
			writer.WriteEndElement();
			i++;
		}
	}

	/// <summary>
	/// Size is written as the point size times 100, so the title row's 10 becomes 1000. Bold and
	/// italic are written only when set, and underline and strikeout only when not None, so an
	/// unset style adds no attribute.
	/// </summary>
	private void WriteFontAttributes(MarkupWriter writer, FontSpec font)
	{
		string size = ColorCodec.Format(font.GetSize() * 100);
		writer.WriteAttribute(StringPool.Lookup(-188013308), size);
		if (font.IsBold())
		{
			writer.WriteAttribute(StringPool.Lookup(-187720321), StringPool.Lookup(-187720485));
		}
		if (font.IsItalic())
		{
			writer.WriteAttribute(StringPool.Lookup(-187799910), StringPool.Lookup(-187720485));
		}
		if (font.GetUnderline() != FontUnderline.None)
		{
			writer.WriteAttribute(StringPool.Lookup(-187773525), StyleNameMapper.FillPatternText(font.GetUnderline()));
		}
		if (font.GetStrikeout() != BrushStyle.None)
		{
			writer.WriteAttribute(StringPool.Lookup(-187774219), StyleNameMapper.ToggleStateText(font.GetStrikeout()));
		}
	}

	private void WriteFontColor(MarkupWriter writer, FontSpec font)
	{
		// The colour is skipped when ToArgb is 0, which holds for Color.Empty and for fully
		// transparent black. Any other colour is written, including Color.Transparent, whose ARGB
		// value is not 0.
		if (font.GetColor().ToArgb() != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188012416));
			writer.WriteStartElement(StringPool.Lookup(-187997421));
			writer.WriteAttribute(StringPool.Lookup(-187710620), ColorCodec.Format(font.GetColor()));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	private void WriteFontFaces(MarkupWriter writer, FontSpec font)
	{
		writer.WriteStartElement(StringPool.Lookup(-187997199));
		// The same font name goes into both elements.
		writer.WriteAttribute(StringPool.Lookup(-188013142), font.GetName());
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-187998454));
		writer.WriteAttribute(StringPool.Lookup(-188013142), font.GetName());
		writer.WriteEndElement();
	}

	private void WriteFill(MarkupWriter writer, TextLayout5 cell)
	{
		// Uses the same zero-ARGB test as WriteFontColor, here for the cell background.
		if (cell.Color.ToArgb() != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188012416));
			writer.WriteStartElement(StringPool.Lookup(-187997421));
			writer.WriteAttribute(StringPool.Lookup(-187710620), ColorCodec.Format(cell.Color));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	private void WriteBorders(MarkupWriter writer, TextLayout5 cell)
	{
		// Both branches attempt six sides in the same order: left, right, top, bottom, diagonal
		// down, diagonal up. Without borders, every side gets the empty form.
		if (!cell.Typeface.HasBorders())
		{
			WriteEmptyBorder(writer, BorderSide.LeftBorder);
			WriteEmptyBorder(writer, BorderSide.RightBorder);
			WriteEmptyBorder(writer, BorderSide.TopBorder);
			WriteEmptyBorder(writer, BorderSide.BottomBorder);
			WriteEmptyBorder(writer, BorderSide.DiagonalDown);
			WriteEmptyBorder(writer, BorderSide.DiagonalUp);
			return;
		}
		WriteBorder(writer, cell, BorderSide.LeftBorder);
		WriteBorder(writer, cell, BorderSide.RightBorder);
		WriteBorder(writer, cell, BorderSide.TopBorder);
		WriteBorder(writer, cell, BorderSide.BottomBorder);
		WriteBorder(writer, cell, BorderSide.DiagonalDown);
		WriteBorder(writer, cell, BorderSide.DiagonalUp);
	}

	private static void WriteBorder(MarkupWriter writer, TextLayout5 cell, BorderSide side)
	{
		BorderLine line = cell.Typeface.GetBorders()[side];
		// A side whose line style has no dash text is written like an absent border. A side whose
		// edge name comes back empty writes nothing at all.
		if (string.IsNullOrEmpty(StyleNameMapper.BorderDashText(line.GetLineStyle())))
		{
			WriteEmptyBorder(writer, side);
			return;
		}
		string name = StyleNameMapper.BorderEdgeText(side);
		if (!string.IsNullOrEmpty(name))
		{
			writer.WriteStartElement(name);
			writer.WriteAttribute(StringPool.Lookup(-187711466), StyleNameMapper.BorderStyleText(line.GetLineStyle()));
			writer.WriteAttribute(StringPool.Lookup(-187943682), StringPool.Lookup(-187932591));
			writer.WriteAttribute(StringPool.Lookup(-188016360), StringPool.Lookup(-187972710));
			writer.WriteAttribute(StringPool.Lookup(-188014012), StringPool.Lookup(-187705499));
			writer.WriteStartElement(StringPool.Lookup(-188012416));
			string color = ColorCodec.Format(line.GetColor());
			// When the formatted colour equals one particular pooled value, a different colour
			// element and a fixed replacement value are written instead of the plain colour
			// element.
			if (color == StringPool.Lookup(-187800825))
			{
				writer.WriteStartElement(StringPool.Lookup(-188041523));
				color = StringPool.Lookup(-187972328);
			}
			else
			{
				writer.WriteStartElement(StringPool.Lookup(-187997421));
			}
			writer.WriteAttribute(StringPool.Lookup(-187710620), color);
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187999377));
			writer.WriteAttribute(StringPool.Lookup(-187710620), StyleNameMapper.BorderDashText(line.GetLineStyle()));
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-188016228));
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187999362));
			writer.WriteAttribute(StringPool.Lookup(-187747941), StringPool.Lookup(-187703450));
			writer.WriteAttribute(StringPool.Lookup(-187711466), StringPool.Lookup(-187972337));
			writer.WriteAttribute(StringPool.Lookup(-188016167), StringPool.Lookup(-187972337));
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187999410));
			writer.WriteAttribute(StringPool.Lookup(-187747941), StringPool.Lookup(-187703450));
			writer.WriteAttribute(StringPool.Lookup(-187711466), StringPool.Lookup(-187972337));
			writer.WriteAttribute(StringPool.Lookup(-188016167), StringPool.Lookup(-187972337));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	private static void WriteEmptyBorder(MarkupWriter writer, BorderSide side)
	{
		// Writes the fixed absent-border form for one side, or nothing when BorderEdgeText returns
		// no name for that side.
		string name = StyleNameMapper.BorderEdgeText(side);
		if (!string.IsNullOrEmpty(name))
		{
			writer.WriteStartElement(name);
			writer.WriteAttribute(StringPool.Lookup(-187711466), StringPool.Lookup(-187966451));
			writer.WriteAttribute(StringPool.Lookup(-188016360), StringPool.Lookup(-187972710));
			writer.WriteStartElement(StringPool.Lookup(-188013099));
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187999377));
			writer.WriteAttribute(StringPool.Lookup(-187710620), StringPool.Lookup(-187748145));
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Has the same element layout as WriteRensaViotension and differs only in the pooled names, so
	/// row ids (10000 + index) and column ids (2000 + index) end up in different elements.
	/// </summary>
	private static void WriteRowExtension(MarkupWriter writer, int id)
	{
		writer.WriteStartElement(StringPool.Lookup(-187997961));
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-187903982), StringPool.Lookup(-188041505));
		writer.WriteStartElement(StringPool.Lookup(-188041598));
		writer.WriteAttribute(StringPool.Lookup(-187991627), StringPool.Lookup(-187991675));
		writer.WriteAttribute(StringPool.Lookup(-187710620), ColorCodec.Format(id));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Column counterpart of WriteRowExtension, called from WriteGrid with 2000 + column index.
	/// </summary>
	private static void WriteRensaViotension(MarkupWriter writer, int id)
	{
		writer.WriteStartElement(StringPool.Lookup(-187997961));
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-187903982), StringPool.Lookup(-188041582));
		writer.WriteStartElement(StringPool.Lookup(-188053183));
		writer.WriteAttribute(StringPool.Lookup(-187991627), StringPool.Lookup(-187991675));
		writer.WriteAttribute(StringPool.Lookup(-187710620), ColorCodec.Format(id));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// The offset is tracker.Left and tracker.Top converted with PointsToEmu. The extent uses
	/// MaxWidth and MaxHeight directly and falls back to 12192000 and 6858000 when either is zero.
	/// </summary>
	private void WriteGroupTransform(MarkupWriter writer, NoteTracker tracker)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053167));
		writer.WriteStartElement(StringPool.Lookup(-188021686));
		writer.WriteAttribute(StringPool.Lookup(-187886137), ColorCodec.Format(UnitConverter3.PointsToEmu(tracker.Left)));
		writer.WriteAttribute(StringPool.Lookup(-187830158), ColorCodec.Format(UnitConverter3.PointsToEmu(tracker.Top)));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-188021666), ColorCodec.Format(UnitConverter3.Round(MaxWidth == 0d ? 12192000d : MaxWidth)));
		writer.WriteAttribute(StringPool.Lookup(-188021727), ColorCodec.Format(UnitConverter3.Round(MaxHeight == 0d ? 6858000d : MaxHeight)));
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Names the table frame after the slide: the id attribute is the slide id, and the name is a
	/// pooled prefix followed by that same id, so each slide's frame name is distinct.
	/// </summary>
	private void WriteFrameProperties(MarkupWriter writer, string id)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053212));
		writer.WriteStartElement(StringPool.Lookup(-188041345));
		string name = StringPool.Lookup(-188053185) + id;
		writer.WriteAttribute(StringPool.Lookup(-187707662), id);
		writer.WriteAttribute(StringPool.Lookup(-187747854), name);
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188053246));
		writer.WriteStartElement(StringPool.Lookup(-187996457));
		writer.WriteAttribute(StringPool.Lookup(-187998124), StringPool.Lookup(-187720485));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041380));
		writer.WriteStartElement(StringPool.Lookup(-188053020));
		writer.WriteStartElement(StringPool.Lookup(-188053003));
		writer.WriteAttribute(StringPool.Lookup(-187903982), StringPool.Lookup(-188052999));
		writer.WriteStartElement(StringPool.Lookup(-188053076));
		writer.WriteAttribute(StringPool.Lookup(-188053060), StringPool.Lookup(-188053108));
		writer.WriteAttribute(StringPool.Lookup(-187710620), StringPool.Lookup(-188053427));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes a fixed element with one empty child; it takes no data.
	/// </summary>
	private static void WriteColorMapping(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053412));
		writer.WriteStartElement(StringPool.Lookup(-188053458));
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes one empty element under the same name as the first child that WriteFrameProperties
	/// writes in its last section.
	/// </summary>
	private static void WriteEmptySection(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053020));
		writer.WriteEndElement();
	}

	/// <summary>
	/// All four position and size pairs get the same fixed pooled value; the tracker-based offset
	/// and extent are written separately by WriteGroupTransform inside the frame.
	/// </summary>
	private static void WriteGroupShapeProperties(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053503));
		writer.WriteStartElement(StringPool.Lookup(-187996294));
		writer.WriteStartElement(StringPool.Lookup(-188021686));
		writer.WriteAttribute(StringPool.Lookup(-187886137), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-187830158), StringPool.Lookup(-187721598));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188022253));
		writer.WriteAttribute(StringPool.Lookup(-188021666), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-188021727), StringPool.Lookup(-187721598));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-187996383));
		writer.WriteAttribute(StringPool.Lookup(-187886137), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-187830158), StringPool.Lookup(-187721598));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-187996361));
		writer.WriteAttribute(StringPool.Lookup(-188021666), StringPool.Lookup(-187721598));
		writer.WriteAttribute(StringPool.Lookup(-188021727), StringPool.Lookup(-187721598));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the group's identity with a fixed pooled id and an empty name, followed by two empty
	/// elements.
	/// </summary>
	private static void WriteNonVisualGroupProperties(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188053487));
		writer.WriteStartElement(StringPool.Lookup(-188041345));
		writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187720485));
		writer.WriteAttribute(StringPool.Lookup(-187747854), string.Empty);
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188053277));
		writer.WriteEndElement();
		writer.WriteStartElement(StringPool.Lookup(-188041380));
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// writes a page rendered as a picture onto its own slide
	/// </summary>
	internal override void WritePageImage(MemoryStream stream, int width, int height)
	{
		// Fills a copy of the template loaded in RegisterDescriptors. string.Replace returns new
		// strings, so slideTemplate itself stays unchanged and is reused for every picture page.
		string content = slideTemplate;
		// Takes the next number from the counter shared with WriteSlide.
		int number = slideIndex;
		slideIndex = number + 1;
		string id = ColorCodec.Format(number);
		content = content.Replace(StringPool.Lookup(-188053252), id);
		content = content.Replace(StringPool.Lookup(-188053303), StringPool.Lookup(-188053286) + id);
		// Width and height arrive as the first-page size already truncated to int in WriteSheets;
		// they are rounded and formatted before replacing their placeholders.
		content = content.Replace(StringPool.Lookup(-188053336), ColorCodec.Format(UnitConverter3.Round(width)));
		content = content.Replace(StringPool.Lookup(-188053371), ColorCodec.Format(UnitConverter3.Round(height)));
		string partName = StringPool.Lookup(-188041979) + id + StringPool.Lookup(-187721571);
		LabelInfo label = new LabelInfo(false, StringPool.Lookup(-187744852) + partName, StringPool.Lookup(-188041966), null);
		Descriptors.Add(label);
		byte[] data = Encoding.UTF8.GetBytes(content);
		BinaryPartWriter.WriteEntry(Writer, partName, data, 0, data.Length);
		// The image file name is built from the slide id, so each picture slide's image gets its
		// own entry; only stream.Length bytes of the buffer are written.
		string imageName = StringPool.Lookup(-187815425) + id + StringPool.Lookup(-187704994);
		BinaryPartWriter.WriteEntry(Writer, StringPool.Lookup(-188039967) + imageName, stream.GetBuffer(), 0, (int)stream.Length);
		ArrayList relations = new ArrayList();
		FileEntry entry = new FileEntry(StringPool.Lookup(-187908106), StringPool.Lookup(-188041823), StringPool.Lookup(-188042113), null);
		relations.Add(entry);
		// Each picture slide has exactly one image relation, so its id is a fixed pooled value
		// rather than a counter.
		entry = new FileEntry(StringPool.Lookup(-188053354), StringPool.Lookup(-187706089), StringPool.Lookup(-187706269) + imageName, null);
		relations.Add(entry);
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188042204) + id + StringPool.Lookup(-187916327), Writer, true);
		ElementHelper.WriteRelationships(writer, relations);
		writer.Close();
		string prefix = StringPool.Lookup(-187698922);
		// As in WriteSlide, the slide's relation number comes from relationIndex, and
		// InitializeHeader lists its Elements entry.
		number = relationIndex;
		relationIndex = number + 1;
		entry = new FileEntry(prefix + number.ToString(), StringPool.Lookup(-188042181), StringPool.Lookup(-188042037) + id + StringPool.Lookup(-187721571), null);
		Elements.Add(entry);
	}
}
