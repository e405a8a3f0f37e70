/*
 * Lays out an annotation as rows of a right-aligned label beside left-aligned value text. Each row
 * goes into its own DrawingGroup and is collected as a ReferencedItem with its line count.
 * Initialize derives the label texts, the font and the pixel metrics once. GetItems runs
 * BuildItems on first use, and BuildItems sets the cursor and alignment before each LayoutText
 * call. LayoutText sets the cell size that GetTextBounds then reads to place the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class AnnotationLayout
{
	private string cellLabel;

	private string commentLabel;

	private string noteLabel;

	private string replyLabel;

	private float originX;

	private float originY;

	[Tracked]
	private DiagramShape shape;

	[Tracked]
	private Worksheet3 worksheet;

	/// <summary>
	/// Needs at least two entries: index 0 scales widths and x offsets, index 1 heights and y
	/// offsets.
	/// </summary>
	private double[] scale;

	private float pageWidth;

	private float pageHeight;

	private float cursorX;

	private float cursorY;

	private Alignment8 alignment;

	private float cellWidth;

	private float cellHeight;

	[Tracked]
	private FontSpec font;

	private float dpi;

	private float rowHeightPixels;

	private float columnWidthPixels;

	private float lineHeight;

	private float labelWidth;

	private float pageWidthPixels;

	private float pageHeightPixels;

	[Tracked]
	private ReportVisitor visitor;

	private float zoom;

	private List<ReferencedItem> items;

	private bool built;

	internal AnnotationLayout(DiagramShape shape, Worksheet3 worksheet, double[] scale, float pageWidth, float pageHeight, ReportVisitor visitor, float zoom)
	{
		originX = 0f;
		originY = 0f;
		this.shape = shape;
		this.worksheet = worksheet;
		this.scale = scale;
		this.pageWidth = pageWidth;
		this.pageHeight = pageHeight;
		this.visitor = visitor;
		this.zoom = zoom;
		items = new List<ReferencedItem>();
		built = false;
		Initialize();
	}

	private void Initialize()
	{
		AnnotationSettings settings = worksheet.oph().apni()
			.bsns();
		// Each label is the settings' text for its kind plus the same pooled suffix.
		cellLabel = settings.yon(AnnotationKind.Cell) + StringPool.Lookup(-187745934);
		commentLabel = settings.yon(AnnotationKind.Comment) + StringPool.Lookup(-187745934);
		noteLabel = settings.yon(AnnotationKind.Note) + StringPool.Lookup(-187745934);
		replyLabel = settings.yon(AnnotationKind.Reply) + StringPool.Lookup(-187745934);
		font = worksheet.oph().apnx().bmkp();
		dpi = UnitConverter3.msv();
		// The shift applies after the addition, giving a multiple of 8: with bcvb 8 and bcva 5,
		// (64 + 5) / 8 = 8, plus 1 is 9, and 9 << 3 is 72 pixels.
		int num = (worksheet.workbook.bcvb * 8 + worksheet.workbook.bcva) / 8 + 1 << 3;
		// Divides by 20 to get points, then converts points to pixels by dpi / 72: 300 becomes 15
		// points, which is 20 pixels at 96 dpi.
		rowHeightPixels = (int)worksheet.workbook.bctd / 20f * dpi / 72f;
		columnWidthPixels = num;
		// These convert back to the units of pageWidth with the scale applied, while the pixel
		// fields stay unscaled.
		lineHeight = rowHeightPixels / dpi * 72f * (float)scale[1];
		labelWidth = columnWidthPixels / dpi * 72f * (float)scale[0];
		pageWidthPixels = pageWidth / 72f * dpi;
		pageHeightPixels = pageHeight / 72f * dpi;
	}

	/// <summary>
	/// Appends to items without clearing it. It adds one row for the shape's width and height. It
	/// then adds a single note row with the title when there are no entries, or else three rows per
	/// entry: a label with the selected text, the Note2 text and the timestamp. A row's line count
	/// comes from its value text only.
	/// </summary>
	internal void BuildItems()
	{
		int lineCount;
		cellWidth = 0f;
		cellHeight = 0f;
		DrawingGroup group = new DrawingGroup();
		cursorX = originX;
		cursorY = originY;
		alignment = Alignment8.Right;
		// Labels wrap at the scaled column pixels plus 100.
		DrawingGroup array = LayoutText(cellLabel, labelWidth, columnWidthPixels * (float)scale[0] + 100f, out lineCount);
		group.aroh(array);
		// LayoutText left cellWidth equal to labelWidth, so this moves the cursor to the value
		// column.
		cursorX += cellWidth;
		string cellText = DateConverter3.bbyy(shape.Width(), shape.Height());
		alignment = Alignment8.Left;
		DrawingGroup array2 = LayoutText(cellText, pageWidth - labelWidth, pageWidthPixels - columnWidthPixels * (float)scale[0], out lineCount);
		group.aroh(array2);
		ReferencedItem item = new ReferencedItem(group, lineCount);
		items.Add(item);
		if (!shape.HasEntries())
		{
			DrawingGroup group2 = new DrawingGroup();
			cursorX = originX;
			cursorY = originY;
			alignment = Alignment8.Right;
			DrawingGroup array3 = LayoutText(noteLabel, labelWidth, columnWidthPixels * (float)scale[0] + 100f, out lineCount);
			group2.aroh(array3);
			cursorX += cellWidth;
			alignment = Alignment8.Left;
			DrawingGroup array4 = LayoutText(shape.Title(), pageWidth - labelWidth, pageWidthPixels - columnWidthPixels * (float)scale[0], out lineCount);
			group2.aroh(array4);
			item = new ReferencedItem(group2, lineCount);
			items.Add(item);
			return;
		}
		for (int i = 0; i < shape.GetEntries().Count; i++)
		{
			ResultItem entry = shape.GetEntries()[i];
			DrawingGroup group3 = new DrawingGroup();
			cursorX = originX;
			cursorY = originY;
			alignment = Alignment8.Right;
			DrawingGroup array5 = LayoutText((i == 0) ? commentLabel : replyLabel, labelWidth, columnWidthPixels * (float)scale[0] + 100f, out lineCount);
			group3.aroh(array5);
			cursorX += cellWidth;
			alignment = Alignment8.Left;
			DrawingGroup array6 = LayoutText(entry.FindSelectedItem().bcqo(), pageWidth - labelWidth, pageWidthPixels - columnWidthPixels * (float)scale[0], out lineCount);
			group3.aroh(array6);
			item = new ReferencedItem(group3, lineCount);
			items.Add(item);
			// The cursor is not reset here or for the timestamp, so these rows stay in the value
			// column with no label.
			DrawingGroup group4 = new DrawingGroup();
			alignment = Alignment8.Left;
			DrawingGroup array7 = LayoutText(entry.Note2(), pageWidth - labelWidth, pageWidthPixels - columnWidthPixels * (float)scale[0], out lineCount);
			group4.aroh(array7);
			item = new ReferencedItem(group4, lineCount);
			items.Add(item);
			DrawingGroup group5 = new DrawingGroup();
			alignment = Alignment8.Left;
			// The timestamp is shown in local time as short date, pooled separator and time
			// pattern, in the drawing's culture.
			DateTime timestamp = entry.Timestamp().ToLocalTime();
			DateTimeFormatParser format = shape.Drawing().alab().bcwg()
				.apni()
				.bsnp()
				.brys();
			string str = StringConverter.FormatDateWithPattern(timestamp, format.ShortDatePattern() + StringPool.Lookup(-187746057) + format.TimePattern(), format.GetCulture());
			DrawingGroup array8 = LayoutText(str, pageWidth - labelWidth, pageWidthPixels - columnWidthPixels * (float)scale[0], out lineCount);
			group5.aroh(array8);
			item = new ReferencedItem(group5, lineCount);
			items.Add(item);
		}
	}

	/// <summary>
	/// Lays out one string as a single run in the layout font and returns it translated to the
	/// cell's text origin. It sets cellWidth to width and cellHeight to lineHeight times the line
	/// count; GetTextBounds reads both, so these assignments must come before that call.
	/// </summary>
	private DrawingGroup LayoutText(string text, float width, float maxWidth, out int lineCount)
	{
		TextRun2 item = new TextRun2();
		item.bggv = text;
		item.bggw = font;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(item);
		ResolveFonts(arrayList);
		ChartHost host = new ChartHost(arrayList, maxWidth, rowHeightPixels * (float)scale[1], zoom, scale, alignment, visitor);
		lineCount = host.ItemCount();
		cellWidth = width;
		cellHeight = lineHeight * (float)host.ItemCount();
		DrawingGroup content = new DrawingGroup();
		host.Draw(content);
		RectangleF rect = GetTextBounds(host.GetWidth(), host.GetHeight());
		DrawingGroup result = new DrawingGroup();
		Matrix matrix = new Matrix(1f, 0f, 0f, 1f, rect.Left, rect.Bottom);
		result.put(matrix);
		result.aroh(content);
		return result;
	}

	/// <summary>
	/// The text bottom sits one scale[1] unit above the cell bottom: cursorY 0, cellHeight 24,
	/// height 20 and scale[1] 1 give y 3. Right-aligned text ends one unit short of the cell edge:
	/// cursorX 0, cellWidth 50 and width 30 give x 19. Other alignments indent by scale[0].
	/// </summary>
	private RectangleF GetTextBounds(float width, float height)
	{
		float num = cursorY + cellHeight - height - (float)scale[1];
		float x;
		switch (alignment)
		{
		case Alignment8.Left:
			x = cursorX + (float)scale[0];
			break;
		case Alignment8.Right:
			x = cursorX + (cellWidth - width - 1f);
			break;
		default:
			x = cursorX + (float)scale[0];
			break;
		}
		return new RectangleF(x, num, width, height);
	}

	/// <summary>
	/// The flag stops later calls from appending every row a second time.
	/// </summary>
	internal List<ReferencedItem> GetItems()
	{
		if (!built)
		{
			BuildItems();
			built = true;
		}
		return items;
	}

	/// <summary>
	/// A run keeps its font when the catalog accepts its text. Otherwise a substitute name from the
	/// visitor's source is applied to a new FontSpec seeded from the run's font. The first run with
	/// no substitute ends the loop, and the whole list then goes to
	/// SpreadsheetHelpers.ResolveCellFonts.
	/// </summary>
	private void ResolveFonts(ArrayList runs)
	{
		TextRun2 run = default(TextRun2);
		bool flag = false;
		worksheet.oph().apnx().bmko();
		IEnumerator enumerator = runs.GetEnumerator();
		while (enumerator.MoveNext())
		{
			run = (TextRun2)enumerator.Current;
			if (FontCatalog2.awxp().txc(run.bggw.tjc(), run.bggw.tjs(), run.bggv))
			{
				continue;
			}
			FontSpec fontSpec = new FontSpec(worksheet.oph().apnn(), null, false);
			fontSpec.tij(run.bggw, null);
			string text = visitor.GetSource().aohi(run.bggw.tjc(), run.bggw.tjs(), false, run.bggv);
			if (text != null)
			{
				fontSpec.tij(text, true, default(LinkTarget));
				run.bggw = fontSpec;
				continue;
			}
			flag = true;
			break;
		}
		if (flag)
		{
			SpreadsheetHelpers.ResolveCellFonts(runs, worksheet.oph(), false, visitor.GetSource());
		}
	}
}
