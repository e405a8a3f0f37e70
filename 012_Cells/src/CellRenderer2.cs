/*
 * Turns one spreadsheet cell, or a span of cells, into drawing groups: fills and patterns,
 * borders, diagonals, laid-out text, notes and extra drawers. Each kind of drawing goes to its own
 * DrawingGroup queue, and the queues are later wrapped, with an optional clip and Marker, into
 * OutputQueue. The caller sets the geometry and format fields, resets the queues it will use,
 * calls the Paint methods and ApplyVisibility, then calls the Flush/Add methods that move queue
 * contents into OutputQueue. Borders are not drawn straight away: each side is stored in
 * BorderSpecTable under a BorderKey that two neighboring cells share for a common edge, so
 * RegisterBorder and an optional BorderMerger settle which line survives before FlushCellContent
 * emits it. Text is preprocessed by TextLayoutBase, laid out by SeriesFactory, sized and shrunk,
 * then transformed according to Rotation.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

/// <summary>
///Class to setting the style for drawing objects based on the style of the cell in the spreadsheet.
/// 
/// </summary>
internal sealed class CellRenderer2
{
	/// <summary>
	/// Shared exporter state: its buyl table caches solid brushes by ARGB value, and its
	/// sectionStyles table supplies the ColorProvider stored under Cell.workbook.orp().
	/// </summary>
	[Tracked]
	internal DocumentExporter Resources;
	/// <summary>
	/// Added to the clip rectangle's position when LayoutText attaches a HitArea to a spanned
	/// cell's text, and also passed to that HitArea.
	/// </summary>
	internal PointF TextOffset;
	/// <summary>
	/// When its bndr is set, FlushCellContent, AddCellWithLayers and LayoutText tag their groups
	/// with Marker objects; its bnfs() value feeds run splitting in LayoutText.
	/// </summary>
	[Tracked]
	private RenderOptions5 options;
	/// <summary>
	/// Final destination of this renderer: FlushCellContent, AddCellWithLayers, AddToUnderlay and
	/// AddOverlay each append one group here. It is assigned from outside and never created in this
	/// class.
	/// </summary>
	internal DrawingGroup OutputQueue;
	/// <summary>
	/// Limits of the rendered area: PaintBorders stops its loops at LastRow and LastColumn,
	/// GetEdgeInset insets lines only on these outer rows and columns, and BorderMerger receives
	/// all four.
	/// </summary>
	internal int FirstRow;
	internal int FirstColumn;
	internal int LastRow;
	internal int LastColumn;
	/// <summary>
	/// Cell rectangle in output units, with Left and Top as its top-left corner; for spans it
	/// covers the whole span.
	/// </summary>
	internal float Height;
	internal float Width;
	internal float Left;
	internal float Top;
	/// <summary>
	/// Passed unchanged to SeriesFactory.CreateSeries when text is laid out.
	/// </summary>
	internal float TextMarginX;
	internal float TextMarginY;
	/// <summary>
	/// Solid fill color for PaintFill. An ARGB value of 0 lets PaintFill skip the fill when no
	/// pattern applies; alpha is forced to 255 when the color is drawn.
	/// </summary>
	internal Color BackColor;
	/// <summary>
	/// When true, PaintCell draws no fill, every border pen is black, and LayoutText recolors text
	/// runs black.
	/// </summary>
	internal bool IsPrinting;
	/// <summary>
	/// Six slots indexed by side: 0 left, 1 top, 2 right, 3 bottom, 4 diagonal up, 5 diagonal down.
	/// A filled slot holds a three-item list of width, Color and BorderStyle2; an empty slot stays
	/// null. CollectSideBorders and CollectDiagonalBorders rebuild the list.
	/// </summary>
	internal ArrayList BorderSpecs;
	/// <summary>
	/// ComputeTextBounds rewrites HorizontalAlign when it is General, and the later placement
	/// methods read the rewritten value.
	/// </summary>
	internal Alignment8 VerticalAlign;
	internal Alignment8 HorizontalAlign;
	/// <summary>
	/// Text angle in degrees. At 0, 90 and -90, borders and fills stay axis-aligned and text can be
	/// clipped. 255 is handled apart from the angles, and any other value takes the shear or
	/// slanted-text paths.
	/// </summary>
	internal float Rotation;
	/// <summary>
	/// At flush time this collects RotatedQueue and the drawings chosen from BorderSpecTable.
	/// </summary>
	internal DrawingGroup BodyQueue;
	[Tracked]
	internal ReportVisitor TextStyle;
	/// <summary>
	/// Cleared by ResetTextState after each text pass.
	/// </summary>
	internal string LinkTarget;
	/// <summary>
	/// Set by ComputeTextBounds. Its height is the full text height, while its top is placed from
	/// the height left after trailing lines are trimmed.
	/// </summary>
	internal RectangleF TextBounds;
	internal float ExtraWidth;
	internal float ExtraHeight;
	/// <summary>
	/// Created fresh by every LayoutText call. ComputeTextBounds, ComputeShrinkScale and
	/// PositionSlantedText read its OffsetX/OffsetY totals and its bina line list, so those methods
	/// are valid only after LayoutText has built it.
	/// </summary>
	private TextLayoutBase textLayout;
	[Tracked]
	internal Worksheet2 Cell;
	internal string RawText;
	/// <summary>
	/// One-shot flag: LayoutText attaches a NoteShape built from NoteText and then clears it.
	/// </summary>
	internal bool HasPendingNote;
	internal string NoteText;
	/// <summary>
	/// The layout draws into this group; each LayoutText call rebuilds it.
	/// </summary>
	internal DrawingGroup TextContent;
	/// <summary>
	/// Null until ResetOverlayQueue runs; AddOverlayItem appends to it and AddOverlay wraps it into
	/// OutputQueue.
	/// </summary>
	internal DrawingGroup OverlayQueue;
	[Tracked]
	internal LayoutContext CellFormat;
	/// <summary>
	/// Index 0 scales horizontal distances: column sizes, x offsets and the white edge inset. Index
	/// 1 scales vertical ones: row heights and text insets. Index 1 also scales border line widths.
	/// </summary>
	internal double[] ScaleFactors;
	/// <summary>
	/// Receives the laid-out text group from LayoutText; AddToUnderlay moves it into OutputQueue.
	/// </summary>
	internal DrawingGroup UnderlayQueue;
	/// <summary>
	/// These three queues are recreated by ResetBorderQueues. AddCellWithLayers draws them in this
	/// order: white edge, then fills (BorderQueue), then DiagonalQueue.
	/// </summary>
	internal DrawingGroup WhiteEdgeQueue;
	internal DrawingGroup BorderQueue;
	internal DrawingGroup DiagonalQueue;
	/// <summary>
	/// Holds sheared fills and sheared border groups; FlushCellContent nests it into BodyQueue
	/// before the border drawings taken from the table.
	/// </summary>
	internal DrawingGroup RotatedQueue;
	internal CellFlags2 Flags;
	/// <summary>
	/// The gaps start at -1. GetEdgeInset insets a thin outer border by half its width only when
	/// the matching gap is exactly 0.
	/// </summary>
	internal double StartGap = -1;
	internal double TopGap = -1;
	internal double EndGap = -1;
	internal double BottomGap = -1;
	/// <summary>
	/// Text scale from shrink-to-fit; ResetTextState resets it to 1, and so does
	/// ApplyReverseRotation in the unrotated case.
	/// </summary>
	internal float Scale = 1;
	/// <summary>
	/// Maps a BorderKey to a BorderEntry. A value holding noBorder is a placeholder that claims the
	/// edge without drawing anything. The table is cleared at the end of FlushCellContent.
	/// </summary>
	internal Hashtable BorderSpecTable = new Hashtable();

	/// <summary>
	/// Only Resources and options are set here; geometry, CellFormat, ScaleFactors, Cell and the
	/// queues must be assigned before any painting.
	/// </summary>
	public CellRenderer2(DocumentExporter resources, RenderOptions5 options)
	{
		this.Resources = resources;
		this.options = options;
	}

	/// <summary>
	/// Sentinel compared by reference. Entries holding it mark an edge as deliberately empty:
	/// RegisterBorder never replaces them and FlushCellContent skips them.
	/// </summary>
	private static DrawingGroup noBorder = new DrawingGroup();
	/// <summary>
	/// Keys looked up in CellFormat.vbk by PaintDrawers; their order is the order in which drawers
	/// are added to BorderQueue.
	/// </summary>
	private static string[] drawerKeys = new string[]{StringPool.Lookup(-187699868), StringPool.Lookup(-187700597), StringPool.Lookup(-187700546)};

	/// <summary>
	/// True when any bit of CellFlags2.RowColumnTitle is set in Flags. LayoutText then adds a
	/// HitArea only when all the RowTitle bits are set.
	/// </summary>
	public bool HasRowTitle()
	{
		return (this.Flags & CellFlags2.RowColumnTitle) != 0;
	}

	/// <summary>
	/// Runs after each text pass, so a link target and shrink scale from one cell do not carry into
	/// the next.
	/// </summary>
	private void ResetTextState()
	{
		this.LinkTarget = null;
		this.Scale = 1;
	}

	/// <summary>
	/// Entry point for text: lays the text out, with fitToCell controlling run splitting and
	/// clipping, then resets the per-text state.
	/// </summary>
	public void ApplyVisibility(bool fitToCell)
	{
		this.LayoutText(fitToCell);
		this.ResetTextState();
	}

	/// <summary>
	/// Gradient fill. GradientPainter builds bands from color bmka() to either white (when
	/// bmio.anij() holds) or bmjy(), both at alpha 255, using bmlo() and bmlh().
	/// </summary>
	internal void PaintBackground(RectangleF bounds, ShapeElement4 clip)
	{
		Color endColor;
		Color startColor = Color.FromArgb(255, this.CellFormat.vcp().bmka());
		Color patternColor = Color.FromArgb(255, this.CellFormat.vcp().bmjy());
		if (this.CellFormat.vcp().bmio.anij())
		{
			Color white = Color.White;
			endColor = white;
		}
		else
		{
			endColor = patternColor;
		}
		ArrayList bands = GradientPainter.CreateBandList(startColor, endColor, bounds, this.CellFormat.vcp().bmlo(), this.CellFormat.vcp().bmlh());
		DrawingGroup group = new DrawingGroup();
		// Slanted single-cell text with vcq() and vdj() set shears the fill along with the text;
		// that path adds no clip and goes to RotatedQueue. The other path clips to clip, or to
		// bounds when clip is null, and goes to BorderQueue.
		if (this.Rotation != 0 && (this.CellFormat.vcq() && this.CellFormat.vde() == 1 && this.CellFormat.vda() == 1 && this.CellFormat.vdj()))
		{
			foreach (ShapeElement4 band in bands)
			{
				group.aroh(band);
			}
			// RotateQueue keeps the cell's bottom edge, Top + Height, fixed while shearing the
			// rest.
			this.RotatedQueue.aroh(this.RotateQueue(group, this.Left, this.Top + this.Height));
		}
		else
		{
			group.SetClip(clip == null ? new ShapeElement4(bounds) : clip);
			foreach (ShapeElement4 band in bands)
			{
				group.aroh(band);
			}
			this.BorderQueue.aroh(group);
		}
	}

	/// <summary>
	/// Caches solid brushes by ARGB value in Resources.buyl, shared by every renderer that has the
	/// same Resources. The first lookup runs without the lock. On a miss, the lookup is repeated
	/// inside the lock, so a brush stored by another caller in between is reused rather than
	/// replaced.
	/// </summary>
	private SolidBrush GetBrush(Color color)
	{
		int key = color.ToArgb();
		SolidBrush brush = (SolidBrush) this.Resources.buyl[key];
		if (brush == null)
			lock (this.Resources.buyl)
			{
				brush = (SolidBrush) this.Resources.buyl[key];
				if (brush == null)
				{
					brush = new SolidBrush(color);
					this.Resources.buyl[key] = brush;
				}
			}
		return brush;
	}

	/// <summary>
	/// Shears group horizontally about the line y = bottom. The shear factor is 1/tan(-Rotation in
	/// radians). The inner transform gives x + shear*y and the outer translation is -shear*bottom,
	/// together x + shear*(y - bottom). Example: Rotation 45 gives shear -1, so a point on bottom
	/// keeps its x and a point 10 above it moves 10 to the right. Rotation 0 would divide by tan 0;
	/// callers use this only when Rotation is nonzero.
	/// </summary>
	internal DrawingGroup RotateQueue(DrawingGroup group, float left, float bottom)
	{
		// An existing transform is kept, so Shear combines with it instead of replacing it.
		if (group.GetTransform() == null)
			group.SetTransform(new Matrix());
		float angle = (float) (-this.Rotation * 0.017453292519943295);
		float shear = (float) (1 / System.Math.Tan(angle));
		group.GetTransform().Shear(shear, 0f);
		DrawingGroup result = new DrawingGroup();
		result.SetTransform(new Matrix(1, 0, 0, 1, -shear * bottom, 0));
		result.aroh(group);
		return result;
	}

	/// <summary>
	/// Solid fill of shape with BackColor at full alpha, using a cached brush.
	/// </summary>
	internal void PaintFill(ShapeElement4 shape)
	{
		// Skips only when no pattern applies (bmjs() is None or bmip.anij() holds) and BackColor
		// has ARGB value 0.
		if (this.CellFormat.vcp().bmjs() == BorderStyle4.None || this.CellFormat.vcp().bmip.anij())
			if (this.BackColor.ToArgb() == 0)
				return;
		Color color =
			Color.FromArgb(255
				, this.BackColor)
			;
		shape.SetFill(this.GetBrush(color));
		DrawingGroup group = new DrawingGroup();
		group.aroh(shape);
		// Same routing as PaintBackground: the group is sheared into RotatedQueue only for the
		// vcq(), vde() == 1, vda() == 1, vdj() case; otherwise it goes to BorderQueue.
		if (this.Rotation != 0)
			if (this.CellFormat.vcq() && this.CellFormat.vde() == 1 && this.CellFormat.vda() == 1 && this.CellFormat.vdj())
			{
				this.RotatedQueue.aroh(this.RotateQueue(group, this.Left, this.Top + this.Height));
			}
			else
				this.BorderQueue.aroh(group);
		else
			this.BorderQueue.aroh(group);
	}

	/// <summary>
	/// Pattern fill. The hatch style comes from bmjs(); the foreground is bmka(); the background is
	/// bmjy(), or white when bmio.anij() holds; both are opaque. A null shape falls back to the
	/// bounds rectangle.
	/// </summary>
	internal void PaintHatch(RectangleF bounds, ShapeElement4 shape)
	{
		Color backColor, foreColor;

		if (shape == null)
			shape = ShapeElement4.CreateFromRectangle(bounds);

		HatchStyle hatch = SpreadsheetHelpers.ToHatchStyle(this.CellFormat.vcp().bmjs());
		Color patternColor = Color.FromArgb(255
			, this.CellFormat.vcp().bmka())
			;
		Color fillColor = Color.FromArgb(255
			, this.CellFormat.vcp().bmjy())
			;
		if (this.CellFormat.vcp().bmio.anij())
			fillColor = Color.White;
		foreColor = patternColor;
		backColor = fillColor;

		GradientCapableBrush brush = new GradientCapableBrush(hatch, foreColor, backColor);
		// The brush is given the acex() value of the ColorProvider stored in
		// Resources.sectionStyles under this workbook's orp().
		ColorProvider provider = (ColorProvider) this.Resources.sectionStyles[this.Cell.workbook.orp()];
		brush.bdjp(provider.acex());
		shape.SetFill(brush);
		DrawingGroup group = new DrawingGroup();
		group.aroh(shape);
		if (this.Rotation != 0)
			if (this.CellFormat.vcq() && this.CellFormat.vde() == 1 && this.CellFormat.vda() == 1 && this.CellFormat.vdj())
			{
				this.RotatedQueue.aroh(this.RotateQueue(group, this.Left, this.Top + this.Height));
			}
			else
				this.BorderQueue.aroh(group);
		else
			this.BorderQueue.aroh(group);
	}

	/// <summary>
	/// Appends to DiagonalQueue, so AddCellWithLayers draws the item above the white edge and the
	/// fills.
	/// </summary>
	internal void AddToBorderQueue(IDrawable item)
	{
		this.DiagonalQueue.aroh(item);
	}

	/// <summary>
	/// Fills the cell rectangle without a caller-supplied shape or clip.
	/// </summary>
	internal void PaintCellBounds()
	{
		this.PaintCell(null);
	}

	/// <summary>
	/// Chooses the fill rectangle and the fill kind, then delegates to PaintBackground, PaintHatch
	/// or PaintFill.
	/// </summary>
	internal void PaintCell(ShapeElement4 shape)
	{
		// Printed output gets no background, white edge or pattern.
		if (this.IsPrinting)
			return;
		this.PaintInnerWhiteBorder();
		RectangleF bounds;
		// The full rectangle is used when vdd() is set or the cell spans one row and one column.
		// Otherwise only column vcz()'s scaled size is used, placed after the columns that come
		// before it in the span.
		if (this.CellFormat.vdd() || (this.CellFormat.vda() == 1 && this.CellFormat.vde() == 1))
		{
			bounds = new RectangleF(this.Left, this.Top, this.Width, this.Height);
		}
		else
		{
			float width = (float) (SpreadsheetHelpers.GetRowHeight(this.Cell, this.CellFormat.vcz()) * this.ScaleFactors[0]);
			float left = this.Left;
			// Example: vdf() 2 and vcz() 4 without opy(): left advances by GetRowRangeHeight(Cell,
			// 2, 3) scaled by ScaleFactors[0]. With opy(), the columns after vcz() up to vdg() are
			// summed instead, matching the leftward column order PaintBorders uses in that mode.
			if (this.CellFormat.vde() > 1)
			{
				int firstColumn = this.CellFormat.vdf();
				// A negative vdf() is clamped to 0.
				if (firstColumn < 0)
					firstColumn = 0;
				if (!this.Cell.workbook.opy())
				{
					if (firstColumn < this.CellFormat.vcz())
						left += (float) (SpreadsheetHelpers.GetRowRangeHeight(this.Cell, firstColumn, this.CellFormat.vcz() - 1) * this.ScaleFactors[0]);
				}
				else if (this.CellFormat.vdg() > this.CellFormat.vcz())
					left += (float) (SpreadsheetHelpers.GetRowRangeHeight(this.Cell, this.CellFormat.vcz() + 1, this.CellFormat.vdg()) * this.ScaleFactors[0]);
			}
			bounds = new RectangleF(left, this.Top, width, this.Height);
		}
		// bmln() selects the gradient; a pattern other than None or Solid selects the hatch; every
		// other case is a solid fill.
		if (this.CellFormat.vcp().bmln())
			this.PaintBackground(bounds, shape);
		else if (this.CellFormat.vcp().bmjs() != BorderStyle4.None && this.CellFormat.vcp().bmjs() != BorderStyle4.Solid)
			this.PaintHatch(bounds, shape);
		else
			this.PaintFill(shape == null ? ShapeElement4.CreateFromRectangle(bounds) : shape);
	}

	/// <summary>
	/// Adds an opaque white rectangle to WhiteEdgeQueue, drawn below the fills, inset by half of
	/// ScaleFactors[0] on every side. Example: Left 10, Width 40 and ScaleFactors[0] 2 give x 11
	/// and width 38; the vertical inset uses the same factor.
	/// </summary>
	internal void PaintInnerWhiteBorder()
	{
		// Runs only when the workbook's oqm().bmos() is set, and never for a single cell without
		// vdd().
		if (!this.Cell.workbook.oqm().bmos())
			return;
		if (!this.CellFormat.vdd() && this.CellFormat.vda() == 1 && this.CellFormat.vde() == 1)
			return;
		ShapeElement4 edge = ShapeElement4
			.CreateFromRectangle(new RectangleF(this.Left + 0.5f * (float) this.ScaleFactors[0],
				this.Top + 0.5f * (float) this.ScaleFactors[0], this.Width - (float) this.ScaleFactors[0]
				, this.Height - (float) this.ScaleFactors[0]))
			;

		Color color =
			Color.FromArgb(255
				, Color.White)
			;
		edge.SetFill(this.GetBrush(color));
		DrawingGroup group = new DrawingGroup();
		group.aroh(edge);
		this.WhiteEdgeQueue.aroh(group);
	}

	/// <summary>
	/// Must run before LayoutText, which appends to UnderlayQueue.
	/// </summary>
	internal void ResetUnderlay()
	{
		this.UnderlayQueue = new DrawingGroup();
	}

	/// <summary>
	/// Must run before the Paint methods, because the queues start null and the first append would
	/// fail. BorderQueue is given bkdu(true) when created.
	/// </summary>
	internal void ResetBorderQueues()
	{
		this.WhiteEdgeQueue = new DrawingGroup();
		this.BorderQueue = new DrawingGroup();
		this.BorderQueue.bkdu(true);
		this.DiagonalQueue = new DrawingGroup();
	}

	/// <summary>
	/// Starts a new border pass with a fresh BodyQueue, a fresh RotatedQueue and an empty
	/// BorderSpecTable; it must precede PaintBorders and FlushCellContent.
	/// </summary>
	internal void ResetCellQueues()
	{
		this.BodyQueue = new DrawingGroup();
		this.RotatedQueue = new DrawingGroup();
		this.BorderSpecTable = new Hashtable();
	}

	/// <summary>
	/// FlushCellContent with no clip.
	/// </summary>
	internal void FlushCells(bool merge)
	{
		this.FlushCellContent(merge, null);
	}

	/// <summary>
	/// Emits the borders collected since the last reset as one clipped group in OutputQueue, then
	/// empties BorderSpecTable so each key's winning line is emitted once.
	/// </summary>
	internal void FlushCellContent(bool merge, ShapeElement4 clip)
	{
		BorderEntry entry;
		// RotatedQueue is nested first, so the sheared drawings sit below the axis-aligned border
		// lines added after it.
		this.BodyQueue.aroh(this.RotatedQueue);
		if (merge)
		{
			BorderMerger merger = new BorderMerger(this.BorderSpecTable, this.FirstRow, this.LastRow, this.FirstColumn, this.LastColumn, this.Cell.workbook.opy());
			merger.MergeAll();
		}
		// Hashtable order is not defined, so border lines are not added in row or column order.
		// Entries that are null or hold noBorder add nothing.
		foreach (object key in this.BorderSpecTable.Keys)
		{
			entry = (BorderEntry) this.BorderSpecTable[key];
			if (entry == null)
				continue;
			if (entry.afmr() != null && entry.afmr() != noBorder)
				this.BodyQueue.aroh(entry.afmr());
		}
		DrawingGroup group = new DrawingGroup();
		group.SetClip(clip);
		group.aroh(this.BodyQueue);
		// RotatedQueue has just been added as one child, so Count > 1 means at least one border
		// drawing was added as well. The Marker records the workbook's orp() value.
		if (this.options.bndr)
			if (this.BodyQueue.aroi().Count > 1 || this.RotatedQueue.aroi().Count > 0)
				group.bkdu(new Marker(MarkerKind.Borders, this.Cell.workbook.orp()));
		this.OutputQueue.aroh(group);
		// Clearing here lets the next cell start with no stale edges.
		this.BorderSpecTable.Clear();
	}

	internal void AddCellContent(ShapeElement4 clip)
	{
		this.AddCellWithLayers(clip, false);
	}

	/// <summary>
	/// Wraps the white edge, fill and diagonal queues, in that drawing order, into one clipped
	/// group. skipMarker suppresses the Background marker even when options.bndr is set.
	/// </summary>
	internal void AddCellWithLayers(ShapeElement4 clip, bool skipMarker)
	{
		DrawingGroup group = new DrawingGroup();
		group.SetClip(clip);
		group.aroh(this.WhiteEdgeQueue);
		group.aroh(this.BorderQueue);
		group.aroh(this.DiagonalQueue);
		if (this.options.bndr)
			if (!skipMarker && this.BorderQueue.aroi().Count > 0)
				group.bkdu(new Marker(MarkerKind.Background, this.Cell.workbook.orp()));
		this.OutputQueue.aroh(group);
	}

	internal void AddNullOverlay()
	{
		this.AddToUnderlay(null);
	}

	/// <summary>
	/// Moves the text queue into OutputQueue inside a group clipped to clip.
	/// </summary>
	internal void AddToUnderlay(ShapeElement4 clip)
	{
		DrawingGroup group = new DrawingGroup();
		group.SetClip(clip);
		group.aroh(this.UnderlayQueue);
		this.OutputQueue.aroh(group);
	}

	/// <summary>
	/// Builds the border set of each cell covered by the format's span and registers its lines.
	/// When firstRowHeight is not -1, it replaces the height of the first row, vcy(). Diagonals are
	/// drawn once across the whole rectangle before the per-cell loop.
	/// </summary>
	internal void PaintBorders(float firstRowHeight)
	{
		// Diagonals are drawn only when either vbl or vbm has a nonzero style.
		if (this.CellFormat.vbl != null && this.CellFormat.vbl.uwb() != 0 || this.CellFormat.vbm != null && this.CellFormat.vbm.uwb() != 0)
		{
			this.CollectDiagonalBorders(this.CellFormat.vcp().bmju());
			this.DrawBorders(this.BorderSpecs, this.CellFormat.vcy(), this.CellFormat.vcz(), this.Left, this.Top, this.Width,
				this.Height);
		}
		int firstColumn = this.CellFormat.vdf();
		if (firstColumn < 0)
			firstColumn = 0;
		long key = 0L;
		// outline is set when every bit of ak.aozs is present in vck. It makes the loop clear
		// edges even when the span is one column or one row wide.
		bool outline = (this.CellFormat.vck & ak.aozs) == ak.aozs;
		float x;
		float cellWidth;
		float y = this.Top;
		// Rows run from vcy() for vda() rows, and columns from firstColumn for vde() columns; both
		// are cut at LastRow and LastColumn. Example: vcy() 3, vda() 2 and LastRow 3 visit only
		// row 3.
		for (int row = this.CellFormat.vcy(); row < this.CellFormat.vcy() + this.CellFormat.vda() && row <= this.LastRow; row++)
		{
			float rowHeight;
			// Apart from an overridden first row, row heights come from
			// SpreadsheetHelpers.GetColumnWidthPoints scaled by ScaleFactors[1].
			if (row == this.CellFormat.vcy() && firstRowHeight != -1)
				rowHeight = (float) (firstRowHeight * this.ScaleFactors[1]);
			else
				rowHeight = (float) (SpreadsheetHelpers.GetColumnWidthPoints(this.Cell, row) * this.ScaleFactors[1]);
			x = this.Left;
			for (int column = firstColumn; column < firstColumn + this.CellFormat.vde() && column <= this.LastColumn; column++)
			{
				// A one-column span uses the renderer's Width; wider spans take each column's own
				// scaled size.
				if (this.CellFormat.vde() == 1)
					cellWidth = this.Width;
				else
					cellWidth = (float) (SpreadsheetHelpers.GetRowHeight(this.Cell, column) * this.ScaleFactors[0]);
				// Each cell starts from a fresh BorderSet4 built on Cell.aihd() and then receives
				// only the borders that apply to it.
				BorderSet4 borders = new BorderSet4(new CellFormat7(this.Cell.aihd()));
				if (this.CellFormat.vdd())
				{
					// With vch, each cell uses its own style from aigi(row, column). Without it,
					// vcp() supplies the top where row equals vdh().cbfa and the left where column
					// equals cbfb. vcg supplies the right where column equals cbfd and the bottom
					// where row equals cbfc.
					if (this.CellFormat.vch)
					{
						CellFormat7 cellStyle = this.Cell.aigi(row, column, false);
						if (cellStyle != null && cellStyle.bmjt() != null)
							borders.biim(cellStyle.bmju(), null);
					}
					else
					{
						if (this.CellFormat.vcp() != null && this.CellFormat.vcp().bmjt() != null)
						{
							BorderSet4 startBorders = this.CellFormat.vcp().bmju();
							if (row == this.CellFormat.vdh().cbfa)
							{
								borders[BorderSide.TopBorder].uvw(startBorders[BorderSide.TopBorder].uvx());
								borders[BorderSide.TopBorder].uvw(startBorders[BorderSide.TopBorder].uwb());
							}
							if (column == this.CellFormat.vdh().cbfb)
							{
								borders[BorderSide.LeftBorder].uvw(startBorders[BorderSide.LeftBorder].uvx());
								borders[BorderSide.LeftBorder].uvw(startBorders[BorderSide.LeftBorder].uwb());
							}
						}
						if (this.CellFormat.vcg != null && this.CellFormat.vcg.bmjt() != null)
						{
							BorderSet4 endBorders = this.CellFormat.vcg.bmju();
							if (column == this.CellFormat.vdh().cbfd)
							{
								borders[BorderSide.RightBorder].uvw(endBorders[BorderSide.RightBorder].uvx());
								borders[BorderSide.RightBorder].uvw(endBorders[BorderSide.RightBorder].uwb());
							}
							if (row == this.CellFormat.vdh().cbfc)
							{
								borders[BorderSide.BottomBorder].uvw(endBorders[BorderSide.BottomBorder].uvx());
								borders[BorderSide.BottomBorder].uvw(endBorders[BorderSide.BottomBorder].uwb());
							}
						}
					}
				}
				else if (row == this.CellFormat.vcy() && column == this.CellFormat.vcz() && this.CellFormat.vcp() != null && this.CellFormat.vcp().bmjt() != null)
					borders.biim(this.CellFormat.vcp().bmju(), null);
				// Inside a span, edges between cells are claimed with a noBorder placeholder and
				// set to None, so neighboring cells registering later cannot draw over them. With
				// outline, an edge is also cleared whenever it does not lie on the matching vdh()
				// limit.
				if (this.CellFormat.vde() > 1 | outline)
				{
					if (column != firstColumn || (outline && column != this.CellFormat.vdh().cbfb))
					{
						key = BorderKey(row, column, BorderSide.LeftBorder);
						this.BorderSpecTable[key] = new BorderEntry(noBorder, BorderStyle2.None, Color.Empty);
						borders[BorderSide.LeftBorder].uvw(BorderStyle2.None);
					}
					if (column != firstColumn + this.CellFormat.vde() - 1 || (outline && column != this.CellFormat.vdh().cbfd))
					{
						key = BorderKey(row, column, BorderSide.RightBorder);
						this.BorderSpecTable[key] = new BorderEntry(noBorder, BorderStyle2.None, Color.Empty);
						borders[BorderSide.RightBorder].uvw(BorderStyle2.None);
					}
				}
				if (this.CellFormat.vda() > 1 | outline)
				{
					if (row != this.CellFormat.vcy() || (outline && row != this.CellFormat.vdh().cbfa))
					{
						key = BorderKey(row, column, BorderSide.TopBorder);
						this.BorderSpecTable[key] = new BorderEntry(noBorder, BorderStyle2.None, Color.Empty);
						borders[BorderSide.TopBorder].uvw(BorderStyle2.None);
					}
					if (row != this.CellFormat.vcy() + this.CellFormat.vda() - 1 || (outline && row != this.CellFormat.vdh().cbfc))
					{
						key = BorderKey(row, column, BorderSide.BottomBorder);
						this.BorderSpecTable[key] = new BorderEntry(noBorder, BorderStyle2.None, Color.Empty);
						borders[BorderSide.BottomBorder].uvw(BorderStyle2.None);
					}
				}
				// Only the origin cell draws, unless vdd() makes every cell draw its own borders.
				if ((row == this.CellFormat.vcy() && column == this.CellFormat.vcz()) || this.CellFormat.vdd())
				{
					this.CollectSideBorders(borders);
					// With opy(), columns advance leftward: the cell rectangle is placed at x +
					// Width - cellWidth, and x then decreases by cellWidth.
					if (this.Cell.workbook.opy())
					{
						this.DrawBorders(this.BorderSpecs, row, column, x + this.Width - cellWidth, y, cellWidth, rowHeight);
					}
					else
					{
						this.DrawBorders(this.BorderSpecs, row, column, x, y, cellWidth, rowHeight);
					}
				}
				if (this.Cell.workbook.opy())
					x -= cellWidth;
				else
					x += cellWidth;
			}
			y += rowHeight;
		}
	}

	/// <summary>
	/// Line width before scaling, from a base of 2. Thick gives 3. Medium, the medium dashed kinds
	/// and SlantedDashDot give 2. Thin, Double, the dashed kinds and Dotted give 1. Hair gives 0.5.
	/// Unlisted styles keep 2.
	/// </summary>
	internal static float BorderWidth(BorderStyle2 style)
	{
		float width = 2;
		switch (style)
		{
			case BorderStyle2.Double:
				width *= 0.5f;
				break;
			case BorderStyle2.Thick:
				width *= 1.5f;
				break;
			case BorderStyle2.Thin:
				width *= 0.5f;
				break;
			case BorderStyle2.DashDot:
				width *= 0.5f;
				break;
			case BorderStyle2.DashDotDot:
				width *= 0.5f;
				break;
			case BorderStyle2.Dashed:
				width *= 0.5f;
				break;
			case BorderStyle2.Dotted:
				width *= 0.5f;
				break;
			case BorderStyle2.Hair:
				width *= 0.25f;
				break;
			case BorderStyle2.Medium:
				break;
			case BorderStyle2.MediumDashed:
				break;
			case BorderStyle2.MediumDashDot:
				break;
			case BorderStyle2.MediumDashDotDot:
				break;
			case BorderStyle2.SlantedDashDot:
				break;
		}
		return width;
	}

	/// <summary>
	/// Stores [width * ScaleFactors[1], color, style] in BorderSpecs[side]. DrawBorderLine reads
	/// the list back by these positions, so their order must not change. Example: a Thick line with
	/// ScaleFactors[1] 1.5 stores width 4.5.
	/// </summary>
	private void SetBorderSpec(BorderLine line, int side)
	{
		float width = BorderWidth(line.uwb());
		int index = side;
		ArrayList spec = new ArrayList(3);
		spec.Add((float) (width * this.ScaleFactors[1]));
		Color color = this.GetBorderColor(line);
		spec.Add(color);
		spec.Add(line.uwb());
		this.BorderSpecs[index] = spec;
	}

	/// <summary>
	/// Uses the workbook's ose() color when line.uvt.anij() holds, and the line's own uvx()
	/// otherwise; alpha is forced to 255 in both cases.
	/// </summary>
	private Color GetBorderColor(BorderLine line)
	{
		Color color;
		if (line.uvt.anij())
			color = Color.FromArgb(255, this.Cell.workbook.ose());
		else
			color = Color.FromArgb(255
				, line.uvx())
				;
		return color;
	}

	/// <summary>
	/// Fills slots 0 to 3 from the sides whose style is nonzero, leaves the diagonal slots null,
	/// and replaces any earlier BorderSpecs.
	/// </summary>
	private ArrayList CollectSideBorders(BorderSet4 borders)
	{
		this.BorderSpecs = new ArrayList(6);
		for (int i = 0; i < 6; i++)
			this.BorderSpecs.Add(null);
		if (borders[BorderSide.TopBorder].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.TopBorder], 1);
		if (borders[BorderSide.BottomBorder].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.BottomBorder], 3);
		if (borders[BorderSide.LeftBorder].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.LeftBorder], 0);
		if (borders[BorderSide.RightBorder].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.RightBorder], 2);
		return this.BorderSpecs;
	}

	/// <summary>
	/// Fills slots 4 and 5 and leaves the side slots null, so DrawBorders draws only the diagonals
	/// from this list.
	/// </summary>
	private ArrayList CollectDiagonalBorders(BorderSet4 borders)
	{
		this.BorderSpecs = new ArrayList(6);
		for (int i = 0; i < 6; i++)
			this.BorderSpecs.Add(null);
		if (borders[BorderSide.DiagonalUp].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.DiagonalUp], 4);
		if (borders[BorderSide.DiagonalDown].uwb() != 0)
			this.SetBorderSpec(borders[BorderSide.DiagonalDown], 5);
		return this.BorderSpecs;
	}

	/// <summary>
	/// Turns one spec into a pen and geometry and registers it under its BorderKey. With
	/// addToTarget false, on the axis-aligned path, nothing is added to target; FlushCellContent
	/// later draws the table entry. With addToTarget true, on the sheared path, the drawing goes
	/// straight into target and RegisterBorder stores only a noBorder placeholder for the key.
	/// </summary>
	private void DrawBorderLine(DrawingGroup target, int side, ArrayList spec, int row, int column, float x, float y, float width, float height, bool addToTarget)
	{
		if (spec == null)
			return;
		Color color = (Color) spec[1];
		float lineWidth = (float) spec[0];
		// Printing overrides every border color with black.
		if (this.IsPrinting)
			color = Color.Black;
		BorderPen pen = new BorderPen(color, lineWidth);
		pen.azqr(1);
		// Pattern lengths: dash 2, dot 1 and gap 1.
		float dash = 2;
		float dot = 1;
		float gap = 1;
		switch ((BorderStyle2) spec[2])
		{
			default:
				break;
			case BorderStyle2.Double:
				pen.azqq(DashStyle.Solid);
				pen.azqq(LineCap.Flat, LineCap.Flat, DashCap.Flat);
				break;
			case BorderStyle2.Thin:
			case BorderStyle2.Medium:
			case BorderStyle2.Thick:
				pen.azqq(DashStyle.Solid);
				pen.azqq(LineCap.Flat, LineCap.Flat, DashCap.Flat);
				break;
			case BorderStyle2.DashDot:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap, dot, gap});
				// azqx receives x modulo the pattern length, so the value depends only on x's
				// place within one repeat. DashDot's pattern is 2 + 1 + 1 + 1 = 5, so x = 12
				// passes 2.
				pen.azqx(x % (dash + gap + dot + gap));
				break;
			case BorderStyle2.DashDotDot:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap, dot, gap, dot, gap});
				pen.azqx(x % (dash + gap + dot + gap + dot + gap));
				break;
			case BorderStyle2.Dashed:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap});
				pen.azqx(x % (dash + gap));
				break;
			case BorderStyle2.Dotted:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dot, gap});
				pen.azqx(x % (dot + gap));
				break;
			case BorderStyle2.Hair:
				pen.azqq(DashStyle.Solid);
				pen.azqq(LineCap.Flat, LineCap.Flat, DashCap.Flat);
				break;
			case BorderStyle2.MediumDashDot:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap, dot, gap});
				pen.azqx(x % (dash + gap + dot + gap));
				break;
			case BorderStyle2.MediumDashDotDot:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap, dot, gap, dot, gap});
				pen.azqx(x % (dash + gap + dot + gap + dot + gap));
				break;
			case BorderStyle2.MediumDashed:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap});
				pen.azqx(x % (dash + gap));
				break;
			case BorderStyle2.SlantedDashDot:
				pen.azqq(DashStyle.Custom);
				pen.azqr(new float[] {dash, gap, dot, gap});
				pen.azqx(x % (dash + gap + dot + gap));
				break;
		}
		long key = 0L;
		// A double line is built from parallel strokes: two colored ones offset by lineWidth on
		// either side of the edge, and a white one of the same width on the edge itself, added
		// after them. Example: lineWidth 1 at x = 10 puts colored lines at 9 and 11 and white at
		// 10.
		if ((BorderStyle2) spec[2] == BorderStyle2.Double)
		{
			float offset = lineWidth;
			ShapeElement4 firstLine = null;
			ShapeElement4 secondLine = null;
			ShapeElement4 centerLine = null;
			ShapeElement4 crossLine = null;
			DrawingGroup lines = new DrawingGroup();
			float innerStart, innerEnd, outerStart, outerEnd, centerStart, centerEnd;
			int lastColumn, lastRow;
			switch (side)
			{
				default:
					break;
				case 0:
					key = BorderKey(row, column, BorderSide.LeftBorder);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					// Each stroke's ends are trimmed by amounts BorderMetrics.aqgq and aqgr
					// compute from this cell and its neighbor across the edge. Vertical edges are
					// scaled by ScaleFactors[1] and horizontal ones by ScaleFactors[0].
					innerStart = BorderMetrics.aqgq(this.Cell, row, column, row, column - 1, BorderSide.TopBorder) * (float) this.ScaleFactors[1];
					innerEnd = BorderMetrics.aqgq(this.Cell, row, column, row, column - 1, BorderSide.BottomBorder) * (float) this.ScaleFactors[1];
					outerStart = BorderMetrics.aqgr(this.Cell, row, column, row, column - 1, BorderSide.TopBorder) * (float) this.ScaleFactors[1];
					outerEnd = BorderMetrics.aqgr(this.Cell, row, column, row, column - 1, BorderSide.BottomBorder) * (float) this.ScaleFactors[1];
					centerStart = BorderMetrics.aqgq(this.Cell, row, column, row, column - 1, BorderSide.TopBorder, row - 1, column, BorderSide.LeftBorder) * (float) this.ScaleFactors[1];
					centerEnd =
						BorderMetrics.aqgq(this.Cell, row, column, row, column - 1, BorderSide.BottomBorder, row + this.CellFormat.vda(), column, BorderSide.LeftBorder) * (float) this.ScaleFactors[1];
					firstLine = ShapeElement4.CreateLine(new PointF(x - offset, y + outerStart), new PointF(x - offset, y + height - outerEnd));
					secondLine = ShapeElement4.CreateLine(new PointF(x + offset, y + innerStart), new PointF(x + offset, y + height - innerEnd));
					centerLine = ShapeElement4.CreateLine(new PointF(x, y + centerStart), new PointF(x, y + height - centerEnd));
					break;
				case 1:
					key = BorderKey(row, column, BorderSide.TopBorder);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					innerStart = BorderMetrics.aqgq(this.Cell, row, column, row - 1, column, BorderSide.LeftBorder) * (float) this.ScaleFactors[0];
					innerEnd = BorderMetrics.aqgq(this.Cell, row, column, row - 1, column, BorderSide.RightBorder) * (float) this.ScaleFactors[0];
					outerStart = BorderMetrics.aqgr(this.Cell, row, column, row - 1, column, BorderSide.LeftBorder) * (float) this.ScaleFactors[0];
					outerEnd = BorderMetrics.aqgr(this.Cell, row, column, row - 1, column, BorderSide.RightBorder) * (float) this.ScaleFactors[0];
					centerStart = BorderMetrics.aqgq(this.Cell, row, column, row - 1, column, BorderSide.LeftBorder, row, column - 1, BorderSide.TopBorder) * (float) this.ScaleFactors[0];
					centerEnd = BorderMetrics.aqgq(this.Cell, row, column, row - 1, column, BorderSide.RightBorder, row, column + this.CellFormat.vde(), BorderSide.TopBorder) * (float) this.ScaleFactors[0];
					firstLine = ShapeElement4.CreateLine(new PointF(x + innerStart, y + offset), new PointF(x + width - innerEnd, y + offset));
					secondLine = ShapeElement4.CreateLine(new PointF(x + outerStart, y - offset), new PointF(x + width - outerEnd, y - offset));
					centerLine = ShapeElement4.CreateLine(new PointF(x + centerStart, y), new PointF(x + width - centerEnd, y));
					break;
				case 2:
					key = BorderKey(row, column, BorderSide.RightBorder);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					// Right and bottom edges are measured from the span's last row and column, row
					// + vda() - 1 and column + vde() - 1.
					lastColumn = column + this.CellFormat.vde() - 1;
					lastRow = row + this.CellFormat.vda() - 1;
					innerStart = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.TopBorder) *
						   (float) this.ScaleFactors[1];
					innerEnd = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.BottomBorder) *
						   (float) this.ScaleFactors[1];
					outerStart = BorderMetrics.aqgr(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.TopBorder) *
						  (float) this.ScaleFactors[1];
					outerEnd = BorderMetrics.aqgr(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.BottomBorder) *
						   (float) this.ScaleFactors[1];
					centerStart = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.TopBorder, lastRow - 1, lastColumn,
							   BorderSide.RightBorder) * (float) this.ScaleFactors[1];
					centerEnd = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow, lastColumn + 1, BorderSide.BottomBorder, lastRow + 1, lastColumn,
							  BorderSide.RightBorder) * (float) this.ScaleFactors[1];
					firstLine = ShapeElement4.CreateLine(new PointF(x - offset + width, y + innerStart),
							new PointF(x - offset + width, y + height - innerEnd));
					secondLine = ShapeElement4.CreateLine(new PointF(x + offset + width, y + outerStart), new PointF(x + offset + width, y + height - outerEnd));
					centerLine = ShapeElement4.CreateLine(new PointF(x + width, y + centerStart), new PointF(x + width, y + height - centerEnd));
					break;
				case 3:
					key = BorderKey(row, column, BorderSide.BottomBorder);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					lastColumn = column + this.CellFormat.vde() - 1;
					lastRow = row + this.CellFormat.vda() - 1;
					innerStart = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.LeftBorder) *
						   (float) this.ScaleFactors[0];
					innerEnd = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.RightBorder) *
						   (float) this.ScaleFactors[0];
					outerStart = BorderMetrics.aqgr(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.LeftBorder) *
						  (float) this.ScaleFactors[0];
					outerEnd = BorderMetrics.aqgr(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.RightBorder) *
						   (float) this.ScaleFactors[0];
					centerStart = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.LeftBorder, lastRow, lastColumn - 1,
							  BorderSide.BottomBorder) * (float) this.ScaleFactors[0];
					centerEnd = BorderMetrics.aqgq(this.Cell, lastRow, lastColumn, lastRow + 1, lastColumn, BorderSide.RightBorder, lastRow, lastColumn + 1,
							   BorderSide.BottomBorder) * (float) this.ScaleFactors[0];
					firstLine = ShapeElement4.CreateLine(new PointF(x + innerStart, y + height - offset),
							new PointF(x + width - innerEnd, y + height - offset));
					secondLine = ShapeElement4.CreateLine(new PointF(x + outerStart, y + height + offset), new PointF(x + width - outerEnd, y + height + offset));
					centerLine = ShapeElement4.CreateLine(new PointF(x + centerStart, y + height), new PointF(x + width - centerEnd, y + height));
					break;
				case 4:
					key = BorderKey(row, column, BorderSide.DiagonalUp);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					// A double diagonal is one colored line whose pen gets azqq with three times
					// pen.azqr(), plus the white centerLine along the same path. When the other
					// diagonal is also Double, a white crossLine along that diagonal is added.
					firstLine = ShapeElement4.CreateLine(new PointF(x, y + height), new PointF(x + width, y));
					centerLine = ShapeElement4.CreateLine(new PointF(x, y + height), new PointF(x + width, y));
					pen.azqq(3 * pen.azqr());
					if (this.CellFormat.vbm != null && this.CellFormat.vbm.uwb() == BorderStyle2.Double)
						crossLine = ShapeElement4.CreateLine(new PointF(x, y), new PointF(x + width, y + height));
					break;
				case 5:
					key = BorderKey(row, column, BorderSide.DiagonalDown);
					this.RegisterBorder(side, addToTarget, key, lines, (BorderStyle2) spec[2], color);
					firstLine = ShapeElement4.CreateLine(new PointF(x, y), new PointF(x + width, y + height));
					centerLine = ShapeElement4.CreateLine(new PointF(x, y), new PointF(x + width, y + height));
					pen.azqq(3 * pen.azqr());
					if (this.CellFormat.vbl != null && this.CellFormat.vbl.uwb() == BorderStyle2.Double)
						crossLine = ShapeElement4.CreateLine(new PointF(x, y + height), new PointF(x + width, y));
					break;
			}
			firstLine.SetStyle(pen);
			if (secondLine != null)
				secondLine.SetStyle(pen);
			BorderPen gapPen = new BorderPen(Color.White, lineWidth);
			gapPen.azqq(LineCap.Flat, LineCap.Flat, DashCap.Flat);
			centerLine.SetStyle(gapPen);
			if (crossLine != null)
				crossLine.SetStyle(gapPen);
			lines.aroh(firstLine);
			if (secondLine != null)
				lines.aroh(secondLine);
			lines.aroh(centerLine);
			if (crossLine != null)
				lines.aroh(crossLine);
			if (addToTarget)
			{
				target.aroh(lines);
				return;
			}
		}
		else
		{
			// A single line is one PointPair segment whose edge coordinate is rounded to three
			// decimals.
			PointPair segment = null;
			// The inset moves thin lines on the outer edge of the rendered area inward by half
			// their width; see GetEdgeInset.
			float inset = this.GetEdgeInset(row, column, side, lineWidth);
			switch (side)
			{
				case 0:
					key = BorderKey(row, column, BorderSide.LeftBorder);
					// With opy(), the left side is drawn at the cell's right x and the right side
					// at its left x.
					if (this.Cell.workbook.opy())
						segment =
							new PointPair(new PointF((float) System.Math.Round(x + width - inset, 3), y), new PointF((float) System.Math.Round(x + width - inset, 3), y + height));
					else
						segment = new PointPair(new PointF((float) System.Math.Round(x + inset, 3), y), new PointF((float) System.Math.Round(x + inset, 3), y + height));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					break;
				case 1:
					key = BorderKey(row, column, BorderSide.TopBorder);
					segment = new PointPair(new PointF(x, (float) System.Math.Round(y + inset, 3)), new PointF(x + width, (float) System.Math.Round(y + inset, 3)));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					// In the sheared path with positive Rotation, if the previous column's top
					// entry is a real PointPair rather than noBorder, its end is pushed right by
					// Height / tan(Rotation). Example: Height 20 at 45 degrees adds 20 to its end
					// X.
					if (addToTarget && this.Rotation > 0 && column - 1 >= 0)
					{
						long previousKey = BorderKey(row, column - 1, BorderSide.TopBorder);
						BorderEntry previous = (BorderEntry) this.BorderSpecTable[previousKey];
						if (previous != null && previous.afmr() != null && previous.afmr() != noBorder && previous.afmr() is PointPair)
						{
							PointPair previousSegment = (PointPair) previous.afmr();
							PointF end = previousSegment.GetEnd();
							previousSegment.SetEnd(new PointF(
								(end.X + this.Height / (float) System.Math.Tan(this.Rotation / 180 * System.Math.PI))
								, end.Y));
						}
					}
					break;
				case 2:
					key = BorderKey(row, column, BorderSide.RightBorder);
					if (this.Cell.workbook.opy())
						segment = new PointPair(new PointF((float) System.Math.Round(x + inset, 3), y), new PointF((float) System.Math.Round(x + inset, 3), y + height));
					else
						segment =
							new PointPair(new PointF((float) System.Math.Round(x + width - inset, 3), y), new PointF((float) System.Math.Round(x + width - inset, 3), y + height));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					break;
				case 3:
					key = BorderKey(row, column, BorderSide.BottomBorder);
					segment = new PointPair(new PointF(x, (float) System.Math.Round(y + height - inset, 3)), new PointF(x + width, (float) System.Math.Round(y + height - inset, 3)));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					break;
				case 4:
					key = BorderKey(row, column, BorderSide.DiagonalUp);
					segment = new PointPair(new PointF(x, y + height), new PointF(x + width, y));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					break;
				case 5:
					key = BorderKey(row, column, BorderSide.DiagonalDown);
					segment = new PointPair(new PointF(x, y), new PointF(x + width, y + height));
					this.RegisterBorder(side, addToTarget, key, segment, (BorderStyle2) spec[2], color);
					break;
			}
			// A side outside 0 to 5 leaves segment null, so nothing is styled or added.
			if (segment != null)
			{
				segment.SetStyle(pen);
				if (addToTarget)
				{
					target.aroh(segment);
				}
			}
		}
	}

	/// <summary>
	/// Returns half the line width only for a line no wider than ScaleFactors[1] (plus 0.0001) on
	/// an outer side of the rendered area whose gap field is exactly 0; otherwise it returns 0.
	/// Example: with ScaleFactors[1] 1 and TopGap 0, a Thin line of width 1 on FirstRow moves down
	/// by 0.5, while a Medium line of width 2 does not move.
	/// </summary>
	private float GetEdgeInset(int row, int column, int side, float lineWidth)
	{
		if (lineWidth > this.ScaleFactors[1] + 9.999999747378752E-05)
			return 0;
		// rightToLeft swaps which of StartGap and EndGap governs the left and right sides.
		bool rightToLeft = this.Cell.workbook.opy();
		float inset = 0;
		switch (side)
		{
			default:
				break;
			case 0:
				if ((rightToLeft ? this.EndGap : this.StartGap) == 0 && column == this.FirstColumn)
					inset = lineWidth / 2;
				break;
			case 1:
				if (this.TopGap == 0 && row == this.FirstRow)
					inset = lineWidth / 2;
				break;
			case 2:
				if ((rightToLeft ? this.StartGap : this.EndGap) == 0 && column == this.LastColumn)
					inset = lineWidth / 2;
				break;
			case 3:
				if (this.BottomGap == 0 && row == this.LastRow)
					inset = lineWidth / 2;
				break;
		}
		return inset;
	}

	/// <summary>
	/// Walks the six spec slots in index order, so each slot's index is its side number.
	/// Axis-aligned text, no text runs (vdk() null or empty) or vdd() draw straight in cell
	/// coordinates. In every other case the lines are drawn from the origin inside a sheared group,
	/// which is then moved into place.
	/// </summary>
	private void DrawBorders(ArrayList specs, int row, int column, float x, float y, float width, float height)
	{
		int side = -1;
		if (specs != null)
		{
			if (this.Rotation == 0 || this.Rotation == 90 || this.Rotation == -90 || this.CellFormat.vdk() == null || this.CellFormat.vdk().Count == 0 || this.CellFormat.vdd())
			{
				foreach (ArrayList spec in specs)
				{
					side++;
					this.DrawBorderLine(this.BodyQueue, side, spec, row, column, x, y, width, height, false);
				}
			}
			else
			{
				// The group is sheared by 1/tan(-Rotation) and shifted by x + height /
				// tan(Rotation). This keeps the bottom edge at x and moves the top edge right.
				// Example: at Rotation 45 with height 20, the top-left corner lands at x + 20 and
				// the bottom-left stays at x.
				DrawingGroup sheared = new DrawingGroup();
				float angle = (float) (-this.Rotation * 0.017453292519943295);
				float shear = (float) (1 / System.Math.Tan(angle));
				sheared.SetTransform(new Matrix());
				sheared.GetTransform().Shear(shear, 0);
				foreach (ArrayList spec in specs)
				{
					side++;
					this.DrawBorderLine(sheared, side, spec, row, column, 0, 0, width, height, true);
				}
				DrawingGroup placed = new DrawingGroup();
				placed.aroh(sheared);
				placed.SetTransform(new Matrix(1, 0, 0, 1, x + height / (float) System.Math.Tan(this.Rotation / 180 * System.Math.PI), y));
				this.RotatedQueue.aroh(placed);
			}
		}
	}

	/// <summary>
	/// Works out the text scale and the text rectangle inside the cell from the layout's totals; it
	/// needs textLayout from LayoutText.
	/// </summary>
	private void ComputeTextBounds()
	{
		float textHeight = 0f;
		float textWidth = 0f;
		float top;
		float left = 0f;
		top = 0f;
		this.Scale = 1f;
		textHeight = this.textLayout.OffsetY;
		textWidth = this.textLayout.OffsetX;
		// Shrink-to-fit (vcp().bmle()) scales both text dimensions by the same factor.
		if (this.CellFormat.vcp().bmle())
		{
			this.Scale = this.ComputeShrinkScale(this.Width, this.Height, textWidth, textHeight);
			textWidth *= this.Scale;
			textHeight *= this.Scale;
		}
		float boundsHeight = textHeight;
		// When vdm() is not set and the text is taller than the cell, lines are taken off the
		// placement height from the last one. This continues while removing the next line would
		// still leave more than Height - ScaleFactors[1]. Example: Height 20, ScaleFactors[1] 1
		// and three lines of spacing 10 go from 30 to 20, then stop because 10 would fit;
		// TextBounds still gets the full 30.
		if (!this.CellFormat.vdm() && textHeight > this.Height && (this.textLayout.bina != null && this.textLayout.bina.Count > 1))
		{
			for (int i = this.textLayout.bina.Count - 1; i >= 0; i--)
			{
				FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
				if (textHeight - line.Spacing * this.Scale <= this.Height - (float) this.ScaleFactors[1])
					break;
				textHeight -= line.Spacing * this.Scale;
			}
		}
		Alignment8 align = this.VerticalAlign;
		// Top, Distributed and Justify sit one ScaleFactors[1] below the top unless that margin
		// does not fit. Center and Bottom keep one ScaleFactors[1] margin. An unlisted alignment
		// centers without a margin.
		switch (align)
		{
			case Alignment8.Center:
				top = this.Top + (this.Height - textHeight) * 0.5f - (float) this.ScaleFactors[1];
				break;
			case Alignment8.Top:
			case Alignment8.Distributed:
			case Alignment8.Justify:
				if (this.Height - textHeight < this.ScaleFactors[1])
					top = this.Top;
				else
					top = this.Top + (float) this.ScaleFactors[1];
				break;
			case Alignment8.Bottom:
				top = this.Top + this.Height - textHeight - (float) this.ScaleFactors[1];
				// A double bottom border raises bottom-aligned text by a further ScaleFactors[1].
				if (this.CellFormat.vcp() != null && this.CellFormat.vcp().bmjt() != null && this.CellFormat.vcp().bmju()[BorderSide.BottomBorder].uwb() == BorderStyle2.Double)
					top -= (float) this.ScaleFactors[1];
				break;
			default:
				top = this.Top + (this.Height - textHeight) * 0.5f;
				break;
		}
		// General resolves to vct(), and the field keeps the resolved value for the placement
		// methods that run later.
		if (this.HorizontalAlign == Alignment8.General)
			this.HorizontalAlign = this.CellFormat.vct();
		bool alignDone = false;
		// Rotated, centered text wider than the cell starts one unit right of Left instead of
		// being centered.
		if (this.Width < textWidth)
			if (this.HorizontalAlign == Alignment8.Center || this.HorizontalAlign == Alignment8.CenterAcross)
				if (this.Rotation != 0)
				{
					left = this.Left + 1f;
					alignDone = true;
				}
		if (!alignDone)
		{
			align = this.HorizontalAlign;
			switch (align)
			{
				case Alignment8.CenterAcross:
				case Alignment8.Center:
					float spanLeft;
					float spanWidth;
					spanLeft = this.Left;
					spanWidth = this.Width;
					// For a span without vdd() that has more columns than vbx, centering uses only
					// the vbx columns from vcz(), offset the same way as PaintCell's fill
					// rectangle.
					if (!this.CellFormat.vdd())
						if (this.CellFormat.vda() != 1 || this.CellFormat.vde() != 1)
							if (this.CellFormat.vde() > this.CellFormat.vbx)
							{
								spanWidth = (float) (SpreadsheetHelpers.GetRowRangeHeight(this.Cell, this.CellFormat.vcz(), this.CellFormat.vcz() + this.CellFormat.vbx - 1) * this.ScaleFactors[0]);
								int firstColumn = this.CellFormat.vdf();
								if (firstColumn < 0)
									firstColumn = 0;
								if (!this.Cell.workbook.opy())
								{
									if (firstColumn < this.CellFormat.vcz())
										spanLeft += (float) (SpreadsheetHelpers.GetRowRangeHeight(this.Cell, firstColumn, this.CellFormat.vcz() - 1) * this.ScaleFactors[0]);
								}
								else if (this.CellFormat.vdg() > this.CellFormat.vcz() + this.CellFormat.vbx - 1)
									spanLeft += (float) (SpreadsheetHelpers.GetRowRangeHeight(this.Cell, this.CellFormat.vcz() + this.CellFormat.vbx, this.CellFormat.vdg()) * this.ScaleFactors[0]);
							}
					// Example: spanLeft 10, spanWidth 100 and textWidth 60 give left 30.
					left = spanLeft + (spanWidth - textWidth) * 0.5f;
					break;
				case Alignment8.Left:
				case Alignment8.Distributed:
				case Alignment8.Justify:
					// Left, Distributed and Justify indent by ScaleFactors[0] unless the free
					// width is smaller. Right leaves 1 unit at the right edge, so Left 10, Width
					// 100 and textWidth 60 give 49.
					if (this.Width - textWidth < this.ScaleFactors[0])
						left = this.Left;
					else
						left = this.Left + (float) this.ScaleFactors[0];
					break;
				case Alignment8.Right:
					left = this.Left + (this.Width - textWidth - 1f);
					break;
			}
		}
		this.TextBounds = new RectangleF(left, top, textWidth, boundsHeight);
	}

	private float ComputeShrinkScale(float width, float height, float textWidth, float textHeight)
	{
		if (this.textLayout.binh && textWidth - 0.01f < width)
			return 1;
		float lead = 0;
		if (this.textLayout.bina.Count > 0)
			lead = textHeight / this.textLayout.bina.Count * 0.25f;
		// The angle from bmkq() picks the limiting dimension: 0 uses the width; ±90 measures text
		// width against height; 255 measures text height against height; any other angle takes the
		// smaller of the width and height ratios. A zero text size divides to infinity, and the
		// final Min then returns 1.
		int angle = this.CellFormat.vcp().bmkq();
		float scale;
		if (angle == 0)
			scale = System.Math.Max(width - 2f * (float) this.ScaleFactors[0] - lead, 1f) / textWidth;
		else if (angle == 90 || angle == -90)
			scale = System.Math.Max(height - 2f, 1f) / textWidth;
		else if (angle == 255)
			scale = System.Math.Max(height - 2f, 1f) / textHeight;
		else
			scale = System.Math.Min(System.Math.Max(width - 2f * (float) this.ScaleFactors[0] - lead, 1f) / textWidth, height / textHeight);
		return System.Math.Min(scale, 1f);
	}

	private float ComputeCenterOffset(float ratio, float length)
	{
		float size = length;
		float offset = (1 - ratio) * size * 0.5f;
		return offset;
	}

	private void PositionSlantedText(DrawingGroup group)
	{
		if (this.textLayout.bina.Count == 0)
			return;
		// Returns for Rotation 0 or 255. The angle used below comes from vcp().bmkq(), not from
		// Rotation.
		if (this.Rotation <= 0 && this.Rotation >= 0 || this.Rotation == 255)
			return;
		float offsetY = 0f;
		float offsetX = 0f;
		int angle = this.CellFormat.vcp().bmkq();
		double radians = angle / 180f * System.Math.PI;

		float maxWidth = 0;
		float maxSpacing = 0;
		int maxIndex = 0;
		// Finds the widest line by MaxWidth; on a tie the earlier line is kept, because only a
		// strictly larger width replaces it.
		for (int i = 0; i < this.textLayout.bina.Count; i++)
		{
			FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
			if (line.MaxWidth <= maxWidth)
				continue;
			maxWidth = line.MaxWidth;
			maxSpacing = line.Spacing;
			maxIndex = i;
		}
		FontMetricsBase first = (FontMetricsBase) this.textLayout.bina[0];
		if (angle > 0)
		{
			float sin = (float) System.Math.Sin(radians);
			float cos = (float) System.Math.Cos(radians);
			float tan = (float) System.Math.Tan(radians);
			float extent = maxWidth * sin + maxSpacing * cos;
			// Without vcq(), or with vdd(), vertical alignment moves the block only vertically. In
			// the other branch the same shift also moves x.
			if (!this.CellFormat.vcq() || this.CellFormat.vdd())
			{
				switch (this.HorizontalAlign)
				{
					case Alignment8.Left:
						offsetX = this.Left + first.Spacing * sin;
						offsetY = this.Top + this.Height;
						break;
					case Alignment8.Right:
						offsetX = this.Left + this.Width;
						// Right alignment steps back from the right edge by each line's spacing:
						// spacing * sin for the last line and spacing / sin for the others.
						for (int i = 0; i < this.textLayout.bina.Count; i++)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							if (i == this.textLayout.bina.Count - 1)
								offsetX -= line.Spacing * sin;
							else
								offsetX -= line.Spacing / sin;
						}
						offsetX -= first.MaxWidth * cos;
						offsetX += first.Spacing * sin;
						offsetY = this.Top + this.Height;
						offsetY -= extent;
						offsetY += first.MaxWidth * sin;
						offsetY += first.Spacing * cos;
						break;
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						offsetX = this.Left + first.Spacing * sin;
						float before = maxSpacing * sin;
						float after = maxWidth * cos;
						float advance = maxSpacing / sin;
						// Centering measures how far the lines before and after the widest one
						// reach to each side of it. Each such line can push before or after
						// outward, and before + after is then centered within Width.
						for (int i = maxIndex - 1; i >= 0; i--)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							float lineExtent = line.MaxWidth * sin + line.Spacing * cos;
							before = System.Math.Max(before, advance + line.Spacing * sin - 0.5f * (extent - lineExtent) / tan);
							advance += line.Spacing / sin;
						}
						float trailing = 0f;
						for (int i = maxIndex + 1; i < this.textLayout.bina.Count; i++)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							float lineExtent = line.MaxWidth * sin + line.Spacing * cos;
							after = System.Math.Max(after, trailing + line.Spacing / sin + line.MaxWidth * cos + 0.5f * (extent - lineExtent) / tan);
							trailing += line.Spacing / sin;
						}
						offsetX += (this.Width - (before + after)) / 2f;
						offsetY = this.Top + this.Height;
						offsetY -= (extent - (first.MaxWidth * sin + first.Spacing * cos)) / 2f;
						break;
					default:
						offsetX = this.Left + first.Spacing * sin;
						offsetY = this.Top + this.Height;
						break;
				}
				// Bottom needs no change. Top lifts the block by the free height Height - extent,
				// and Center by half of it. Example: Height 50 and extent 28.66 lift Top-aligned
				// text by 21.34.
				switch (this.VerticalAlign)
				{
					case Alignment8.Bottom:
						break;
					case Alignment8.Top:
						offsetY -= this.Height - extent;
						break;
					case Alignment8.Center:
						offsetY -= 0.5f * (this.Height - extent);
						break;
				}
			}
			else
			{
				switch (this.HorizontalAlign)
				{
					case Alignment8.Left:
					case Alignment8.Justify:
						offsetX = this.Left + first.Spacing / sin;
						offsetY = this.Top + this.Height;
						break;
					case Alignment8.Right:
						offsetX = this.Left + this.Width + extent / tan;
						for (int i = 0; i < this.textLayout.bina.Count; i++)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							offsetX -= line.Spacing / sin;
						}
						offsetX -= first.MaxWidth * cos;
						offsetX += first.Spacing * sin;
						offsetY = this.Top + this.Height;
						offsetY -= extent;
						offsetY += first.MaxWidth * sin;
						offsetY += first.Spacing * cos;
						break;
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						float half = (extent - (first.MaxWidth * sin + first.Spacing * cos)) / 2f;
						offsetY = this.Top + this.Height;
						offsetY -= half;
						offsetX = this.Left + (this.Width - this.textLayout.OffsetY / sin) / 2f;
						offsetX += half / tan;
						offsetX += first.Spacing / sin;
						break;
					default:
						offsetX = this.Left + first.Spacing / sin;
						offsetY = this.Top + this.Height;
						break;
				}
				// shift is the free height (Top) or half of it (Center). Moving the block up by
				// shift and right by shift / tan keeps it on the same slant.
				float shift = 0f;
				switch (this.VerticalAlign)
				{
					case Alignment8.Top:
						shift = this.Height - extent;
						break;
					case Alignment8.Center:
						shift = 0.5f * (this.Height - extent);
						break;
				}
				offsetY -= shift;
				offsetX += shift / tan;
			}
		}
		else if (angle < 0)
		{
			// Negative angles mirror the positive cases, using sin, cos and tan of the absolute
			// angle and anchoring from the right edge by default.
			float sin = (float) System.Math.Sin(-radians);
			float cos = (float) System.Math.Cos(-radians);
			float tan = (float) System.Math.Tan(-radians);
			float extent = maxWidth * sin + maxSpacing * cos;
			if (!this.CellFormat.vcq() || this.CellFormat.vdd())
			{
				switch (this.HorizontalAlign)
				{
					case Alignment8.Left:
					case Alignment8.Justify:
						offsetX = this.Left;
						for (int i = this.textLayout.bina.Count - 1; i >= 0; i--)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							if (i == this.textLayout.bina.Count - 1)
								offsetX += line.Spacing * sin;
							else
								offsetX += line.Spacing / sin;
						}
						offsetX -= first.Spacing * sin;
						offsetY = this.Top + this.Height - extent;
						offsetY += first.Spacing * cos;
						break;
					case Alignment8.Right:
						offsetX = this.Left + this.Width;
						offsetX -= first.Spacing * sin + first.MaxWidth * cos;
						offsetY = this.Top + this.Height;
						offsetY -= first.MaxWidth * sin;
						break;
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						float before = maxWidth * cos;
						float after = maxSpacing * sin;
						float advance = 0f;
						for (int i = maxIndex - 1; i >= 0; i--)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							float lineExtent = line.MaxWidth * sin + line.Spacing * cos;
							before = System.Math.Max(before, advance + line.Spacing / sin + line.MaxWidth * cos + 0.5f * (extent - lineExtent) / tan);
							advance += line.Spacing / sin;
						}
						float trailing = maxSpacing / sin;
						for (int i = maxIndex + 1; i < this.textLayout.bina.Count; i++)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							float lineExtent = line.MaxWidth * sin + line.Spacing * cos;
							after = System.Math.Max(after, trailing + line.Spacing * sin - 0.5f * (extent - lineExtent) / tan);
							trailing += line.Spacing / sin;
						}
						offsetX = this.Left + this.Width;
						offsetX -= (this.Width - (before + after)) / 2f;
						offsetX -= first.MaxWidth * cos + first.Spacing * sin;
						offsetY = this.Top + this.Height;
						offsetY -= extent;
						offsetY += (extent - (first.MaxWidth * sin + first.Spacing * cos)) / 2f;
						offsetY += first.Spacing * cos;
						break;
					default:
						offsetX = this.Left + this.Width;
						offsetX -= first.Spacing * sin + first.MaxWidth * cos;
						offsetY = this.Top + this.Height;
						offsetY -= first.MaxWidth * sin;
						break;
				}
				switch (this.VerticalAlign)
				{
					case Alignment8.Bottom:
						break;
					case Alignment8.Top:
						offsetY -= this.Height - extent;
						break;
					case Alignment8.Center:
						offsetY -= 0.5f * (this.Height - extent);
						break;
					// Here an unlisted vertical alignment behaves like Top.
					default:
						offsetY -= this.Height - extent;
						break;
				}
			}
			else
			{
				switch (this.HorizontalAlign)
				{
					case Alignment8.Left:
					case Alignment8.Justify:
						offsetX = this.Left - extent / tan;
						for (int i = 0; i < this.textLayout.bina.Count; i++)
						{
							FontMetricsBase line = (FontMetricsBase) this.textLayout.bina[i];
							offsetX += line.Spacing / sin;
						}
						offsetX -= first.Spacing * sin;
						offsetY = this.Top + this.Height;
						offsetY -= extent;
						offsetY += first.Spacing * cos;
						break;
					case Alignment8.Right:
						offsetX = this.Left + this.Width;
						offsetX -= first.Spacing / sin + first.MaxWidth * cos;
						offsetY = this.Top + this.Height;
						offsetY -= first.MaxWidth * sin;
						break;
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						float half = (extent - (first.MaxWidth * sin + first.Spacing * cos)) / 2f;
						offsetY = this.Top + this.Height;
						offsetY -= extent;
						offsetY += half;
						offsetY += first.Spacing * cos;
						offsetX = this.Left + this.Width;
						offsetX -= (this.Width - this.textLayout.OffsetY / sin) / 2f;
						offsetX -= (half + first.Spacing * cos) / tan;
						offsetX -= first.MaxWidth * cos + first.Spacing * sin;
						break;
					default:
						offsetX = this.Left + this.Width;
						offsetX -= first.Spacing / sin + first.MaxWidth * cos;
						offsetY = this.Top + this.Height;
						offsetY -= first.MaxWidth * sin;
						break;
				}
				// Same shift as the positive branch, but x moves left by shift / tan because the
				// slant runs the other way; an unlisted vertical alignment is treated like Top.
				float shift = 0f;
				switch (this.VerticalAlign)
				{
					case Alignment8.Top:
						shift = this.Height - extent;
						break;
					case Alignment8.Bottom:
						break;
					default:
						if (this.VerticalAlign == Alignment8.Center)
						{
							shift = 0.5f * (this.Height - extent);
						}
						else
						{
							shift = this.Height - extent;
						}
						break;
				}
				offsetY -= shift;
				offsetX -= shift / tan;
			}
		}
		// Scale is applied first and the translation appended, so the offsets are in cell
		// coordinates and are not scaled.
		group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
		group.GetTransform().Translate(offsetX, offsetY, MatrixOrder.Append);
	}

	/// <summary>
	/// Positions text rotated by ±90 degrees, the only rotations LayoutText calls it for, as a
	/// Scale matrix followed by a translation. The transform is cleared first, so a Rotation within
	/// float.Epsilon of 0 leaves none. Example: Rotation 90, no vcq(), Left and Bottom alignment
	/// give x = Left + TextBounds.Height and y = Top + Height.
	/// </summary>
	public void ApplyRotationTransform(DrawingGroup group)
	{
		float x = 0f;
		float y = 0f;
		double radians = this.Rotation / 180f * System.Math.PI;
		group.SetTransform((Matrix) null);
		Alignment8 align;
		// The vcq()-without-vdd() branch computes y first and then derives x from it, adding
		// (Height - (y - Top)) / tan so x follows the slant at that height.
		if (!this.CellFormat.vcq() || this.CellFormat.vdd())
		{
			if (this.Rotation < -float.Epsilon)
			{
				align = this.HorizontalAlign;
				switch (align)
				{
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						// Example for -90: sin is 1 and cos about 0, so centered text starts at
						// Left + (Width - TextBounds.Height) / 2.
						x = this.Left + (this.Width - this.TextBounds.Height * (float) System.Math.Sin(-radians) - this.TextBounds.Width * (float) System.Math.Cos(radians)) / 2;
						break;
					case Alignment8.Left:
					case Alignment8.Justify:
						x = this.Left;
						break;
					case Alignment8.Right:
						x =
							this.Left + this.Width - this.TextBounds.Height * (float) System.Math.Sin(-radians) - this.TextBounds.Width * (float) System.Math.Cos(radians);
						break;
				}
				align = this.VerticalAlign;
				switch (align)
				{
					case Alignment8.Top:
						y = this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians);
						break;
					case Alignment8.Bottom:
						y = this.Top + this.Height - this.TextBounds.Width * (float) System.Math.Sin(-radians);
						break;
					case Alignment8.Center:
						y =
							this.Top + (this.Height - this.TextBounds.Width * (float) System.Math.Sin(-radians) + this.TextBounds.Height * (float) System.Math.Cos(radians)) / 2;
						break;
					default:
						y = this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians);
						break;
				}
				group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
				group.GetTransform().Translate(x, y, MatrixOrder.Append);
				return;
			}
			if (this.Rotation > float.Epsilon)
			{
				align = this.HorizontalAlign;
				switch (align)
				{
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						x = this.Left + (this.Width - this.TextBounds.Width * (float) System.Math.Cos(radians) + this.TextBounds.Height * (float) System.Math.Sin(radians)) / 2;
						break;
					case Alignment8.Left:
					case Alignment8.Justify:
						x = this.Left + this.TextBounds.Height * (float) System.Math.Sin(radians);
						break;
					case Alignment8.Right:
						x = this.Left + this.Width - this.TextBounds.Width * (float) System.Math.Cos(radians);
						break;
				}
				align = this.VerticalAlign;
				switch (align)
				{
					case Alignment8.Top:
						y =
							this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians) + this.TextBounds.Width * (float) System.Math.Sin(radians);
						break;
					case Alignment8.Bottom:
						y = this.Top + this.Height;
						break;
					default:
						if (align == Alignment8.Center)
							y = this.Top + (this.Height + this.TextBounds.Height * (float) System.Math.Cos(radians) + this.TextBounds.Width * (float) System.Math.Sin(radians)) / 2;

						else
							y = this.Top + this.Height - (this.TextBounds.Height * (float) System.Math.Cos(radians) - this.TextBounds.Width * (float) System.Math.Sin(radians)) / 2;

						break;
				}
				group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
				group.GetTransform().Translate(x, y, MatrixOrder.Append);
				return;
			}
		}
		else
		{
			if (this.Rotation < -float.Epsilon)
			{
				align = this.VerticalAlign;
				switch (align)
				{
					case Alignment8.Top:
						y = this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians);
						break;
					case Alignment8.Bottom:
						y = this.Top + this.Height - this.TextBounds.Width * (float) System.Math.Sin(-radians);
						break;
					default:
						if (align == Alignment8.Center)
							y = this.Top + (this.Height - this.TextBounds.Width * (float) System.Math.Sin(-radians) + this.TextBounds.Height * (float) System.Math.Cos(radians)) / 2;
						else
							y = this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians);

						break;
				}
				align = this.HorizontalAlign;
				switch (align)
				{
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						x =
							this.Left - (this.Height - (y - this.Top)) / (float) System.Math.Tan(-radians) + (this.Width - this.TextBounds.Height / (float) System.Math.Sin(-radians)) / 2;
						break;
					case Alignment8.Left:
					case Alignment8.Justify:
						x = this.Left - (this.Height - (y - this.Top)) / (float) System.Math.Tan(-radians);
						break;
					case Alignment8.Right:
						x =
							this.Left - (this.Height - (y - this.Top)) / (float) System.Math.Tan(-radians) + (this.Width - this.TextBounds.Height / (float) System.Math.Sin(-radians));
						break;
				}
				group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
				group.GetTransform().Translate(x, y, MatrixOrder.Append);
				return;
			}
			if (this.Rotation > float.Epsilon)
			{
				align = this.VerticalAlign;
				switch (align)
				{
					case Alignment8.Top:
						y =
							this.Top + this.TextBounds.Height * (float) System.Math.Cos(radians) + this.TextBounds.Width * (float) System.Math.Sin(radians);
						break;
					case Alignment8.Bottom:
						y = this.Top + this.Height;
						break;
					default:
						if (align == Alignment8.Center)
							y = this.Top + (this.Height + this.TextBounds.Height * (float) System.Math.Cos(radians) + this.TextBounds.Width * (float) System.Math.Sin(radians)) / 2;
						else
							y =
								this.Top + this.Height - (this.TextBounds.Height * (float) System.Math.Cos(radians) - this.TextBounds.Width * (float) System.Math.Sin(radians)) / 2;

						break;
				}
				align = this.HorizontalAlign;
				switch (align)
				{
					case Alignment8.CenterAcross:
					case Alignment8.Center:
						x =
							this.Left + (this.Width + this.TextBounds.Height / (float) System.Math.Sin(radians)) / 2 + (this.Height - (y - this.Top)) / (float) System.Math.Tan(radians);
						break;
					case Alignment8.Left:
					case Alignment8.Justify:
						x =
							this.Left + this.TextBounds.Height / (float) System.Math.Sin(radians) + (this.Height - (y - this.Top)) / (float) System.Math.Tan(radians);
						break;
					case Alignment8.Right:
						x = this.Left + this.Width + (this.Height - (y - this.Top)) / (float) System.Math.Tan(radians);
						break;
				}
				group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
				group.GetTransform().Translate(x, y, MatrixOrder.Append);
			}
		}
	}

	/// <summary>
	/// Sets the text group's own matrix. A nonzero Rotation gives Scale followed by a rotation of
	/// -Rotation about the origin, and placement is left to the outer group. No rotation gives
	/// Scale plus a translation to the left and bottom of TextBounds.
	/// </summary>
	public void ApplyReverseRotation(DrawingGroup group)
	{
		if (this.Rotation < -float.Epsilon || this.Rotation > float.Epsilon)
		{
			float angle = -this.Rotation;
			group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
			group.GetTransform().RotateAt(angle, new PointF(0, 0));
		}
		else
		{
			group.SetTransform(new Matrix(this.Scale, 0, 0, this.Scale, 0, 0));
			group.GetTransform().Translate(this.TextBounds.Left, this.TextBounds.Bottom, MatrixOrder.Append);
			// Scale is folded into this matrix and then set to 1, so any later read of Scale in
			// this pass sees 1.
			this.Scale = 1;
		}
	}

	/// <summary>
	/// Text pipeline: prepares the runs, builds the layout, sizes it, transforms it and appends one
	/// group to UnderlayQueue. The steps depend on their order: ComputeTextBounds needs textLayout,
	/// ApplyReverseRotation needs TextBounds, and the placement helpers need both.
	/// </summary>
	private void LayoutText(bool fitToCell)
	{
		bool wrap = this.CellFormat.vdl();
		// ExpandSymbols runs for vdm(), or for unwrapped right-aligned DateTime or Numeric cells
		// that RequiresJustification accepts. Otherwise runs are split by pattern when not fitting
		// to the cell, when justification is required, or for Distributed and Justify alignment.
		// Any remaining case leaves the runs as they are.
		if (this.CellFormat.vdm() || (!wrap && this.CellFormat.vct() == Alignment8.Right && (this.CellFormat.vcx() == CellKind3.DateTime
			|| this.CellFormat.vcx() == CellKind3.Numeric) && TextLayoutBase.RequiresJustification(this.CellFormat.vcp())))
			TextLayoutBase.ExpandSymbols(this.CellFormat.vdk());
		else if (!fitToCell || TextLayoutBase.RequiresJustification(this.CellFormat.vcp()) || this.CellFormat.vct() == Alignment8.Distributed || this.CellFormat.vct() == Alignment8.Justify)
			TextLayoutBase.SplitByPattern(this.CellFormat.vdk(), this.options.bnfs(), wrap, this.CellFormat.vcf);
		// Printing recolors every run that has a bggw to black before layout.
		if (this.IsPrinting)
		{
			foreach (TextRun2 run in this.CellFormat.vdk())
			{
				if (run.bggw == null)
					continue;
				run.bggw.tig(Color.Black);
			}
		}
		float scaleValue = ((ColorProvider) this.Resources.sectionStyles[this.Cell.workbook.orp()])
			.acex();
		// A new layout replaces textLayout on every call, and TextContent is rebuilt before
		// ApplyFormat draws into it.
		this.textLayout = SeriesFactory.CreateSeries(this.CellFormat, this.TextMarginX, this.TextMarginY, scaleValue, this.ScaleFactors, this.TextStyle, this.CellFormat.vdm(), this.options);
		this.TextContent = new DrawingGroup();
		this.textLayout.ApplyFormat(this.TextContent);
		this.ComputeTextBounds();
		DrawingGroup placed = new DrawingGroup();
		this.ApplyReverseRotation(this.TextContent);
		// Non-axis angles other than 255 use PositionSlantedText and ±90 use
		// ApplyRotationTransform; 0 and 255 leave the outer group untransformed.
		if (this.Rotation != 0)
			if (this.Rotation != 255)
				if (this.Rotation == 90 || this.Rotation == -90)
					this.ApplyRotationTransform(placed);
				else
					this.PositionSlantedText(placed);
		placed.aroh(this.TextContent);
		float padding = 0;
		// The clip rectangle is the cell shrunk by 0.25 on each side. Example: Left 10, Top 20,
		// Width 50 and Height 15 give (10.25, 20.25, 49.5, 14.5).
		RectangleF bounds = new RectangleF(this.Left - padding + 0.25f, this.Top + 0.25f, this.Width + padding + 0 - 0.5f, this.Height - 0.5f);
		DrawingGroup group = new DrawingGroup();
		// With options.bndr, the group is tagged with a Text Marker carrying the workbook's orp()
		// and the span's starting row vcy().
		if (this.options.bndr)
			group.bkdu(new Marker(MarkerKind.Text, this.Cell.workbook.orp(), this.CellFormat.vcy()));

		group.aroh(placed);
		// Spanned cells with axis-aligned text get a HitArea over the clip rectangle shifted by
		// TextOffset; row-title cells get one only when all the RowTitle bits are set.
		if (this.CellFormat.vda() > 1 || this.CellFormat.vde() > 1)
		{
			if (this.HasRowTitle())
			{
				if ((this.Flags & CellFlags2.RowTitle) == CellFlags2.RowTitle && (this.Rotation == 0 || this.Rotation == 90 || this.Rotation == -90))
				{
					group.bkdu(new HitArea(new RectangleF(bounds.X + this.TextOffset.X, bounds.Y + this.TextOffset.Y, bounds.Width, bounds.Height), this.Cell.workbook.opy(), CellFlags2.RowTitle, this.TextOffset));
					group.bkdv().apet(MarkerKind.Text);
				}
			}
			else if (this.Rotation == 0 || this.Rotation == 90 || this.Rotation == -90)
			{
				group.bkdu(new HitArea(new RectangleF(bounds.X + this.TextOffset.X, bounds.Y + this.TextOffset.Y, bounds.Width, bounds.Height), this.Cell.workbook.opy(), this.TextOffset));
				group.bkdv().apet(MarkerKind.Text);
			}
		}
		if (this.HasPendingNote)
		{
			// Backslashes in the note text become forward slashes, and the flag is cleared so the
			// note is attached only once.
			NoteShape note = new NoteShape(this.TextBounds, this.NoteText.Replace('\\', '/'));
			group.bkdu(note);
			this.HasPendingNote = false;
		}
		if (this.Rotation == 0 || this.Rotation == 90 || this.Rotation == -90)
		{
			// Axis-aligned text is clipped unless fitToCell is set and the layout's OffsetX and
			// OffsetY both fit the clip rectangle; slanted text is never clipped.
			if (!fitToCell || this.textLayout.OffsetX > bounds.Width || this.textLayout.OffsetY > bounds.Height)
			{
				group.SetClip(new ShapeElement4(bounds));
			}
			this.UnderlayQueue.aroh(group);
		}
		else
			this.UnderlayQueue.aroh(group);
	}

	/// <summary>
	/// Must run before AddOverlayItem or AddOverlay.
	/// </summary>
	internal void ResetOverlayQueue()
	{
		this.OverlayQueue = new DrawingGroup();
	}

	public void AddOverlayItem(IDrawable item)
	{
		this.OverlayQueue.aroh(item);
	}

	public void AddEmptyOverlay()
	{
		this.AddOverlay(null);
	}

	/// <summary>
	/// Wraps OverlayQueue in a group with the given clip and appends it to OutputQueue.
	/// </summary>
	public void AddOverlay(ShapeElement4 clip)
	{
		DrawingGroup group = new DrawingGroup();
		group.SetClip(clip);
		group.aroh(this.OverlayQueue);
		this.OutputQueue.aroh(group);
	}

	/// <summary>
	/// For each key in drawerKeys that vbk holds, asks the ChartElement for a drawing in the cell
	/// rectangle and adds the drawing to BorderQueue. A drawer whose akrb() is false also clears
	/// the text runs in vdk(), so a later LayoutText has no runs to draw.
	/// </summary>
	internal void PaintDrawers()
	{
		if (this.CellFormat.vbk != null && this.CellFormat.vbk.Count > 0)
		{
			RectangleF bounds = new RectangleF(this.Left, this.Top, this.Width, this.Height);
			foreach (string key in drawerKeys)
			{
				ChartElement drawer = (ChartElement) this.CellFormat.vbk[key];
				if (drawer != null)
				{
					DrawingGroup drawing = drawer.akra(bounds, this.ScaleFactors, this.HorizontalAlign, this.VerticalAlign);
					if (drawing != null)
					{
						this.BorderQueue.aroh(drawing);
						if (!drawer.akrb() && this.CellFormat.vdk() != null)
							this.CellFormat.vdk().Clear();
					}
				}
			}
		}
	}

	/// <summary>
	/// Decides which drawing keeps a BorderKey slot. suppress stores a placeholder outright.
	/// Otherwise a new entry always takes an empty key, but takes an occupied key only when
	/// ShouldReplaceBorder agrees. This lets two neighbors that share an edge key resolve to a
	/// single line.
	/// </summary>
	private void RegisterBorder(int side, bool suppress, long key, IDrawable drawing, BorderStyle2 style, Color color)
	{
		if (suppress)
		{
			this.BorderSpecTable[key] = new BorderEntry(noBorder, BorderStyle2.None, Color.Empty);
			return;
		}
		// The hidden flag comes from vci's hide flags for this side and travels with the entry.
		bool hidden = this.IsBorderSuppressed(side, this.CellFormat.vci);
		BorderEntry entry = new BorderEntry(drawing, style, color, hidden);
		if (this.BorderSpecTable.ContainsKey(key))
		{
			BorderEntry existing = (BorderEntry) this.BorderSpecTable[key];
			if (this.ShouldReplaceBorder(existing, entry))
			{
				this.BorderSpecTable[key] = entry;
				return;
			}
		}
		else
		{
			this.BorderSpecTable[key] = entry;
		}
	}

	/// <summary>
	/// A placeholder, whose aztr() is 0 and which holds noBorder, is never replaced; otherwise
	/// candidate.afmr(existing) decides.
	/// </summary>
	private bool ShouldReplaceBorder(BorderEntry existing, BorderEntry candidate)
	{
		if (existing.aztr() == 0 && existing.afmr() == noBorder)
			return false;
		return candidate.afmr(existing);
	}

	/// <summary>
	/// Applies only when vch is set and a format is given; diagonals, sides 4 and 5, are never
	/// suppressed.
	/// </summary>
	private bool IsBorderSuppressed(int side, CellFormat7 format)
	{
		if (!this.CellFormat.vch || format == null)
			return false;
		switch (side)
		{
			default:
				break;
			case 0:
				return format.bmjm(BorderFlags3.HideLeft);
			case 1:
				return format.bmjm(BorderFlags3.HideTop);
			case 2:
				return format.bmjm(BorderFlags3.HideRight);
			case 3:
				return format.bmjm(BorderFlags3.HideBottom);
		}
		return false;
	}

	/// <summary>
	///Builds the key under which a border of a cell is stored.
	/// 
	/// </summary>
	/// <param name="row">
	///Row of cell.
	/// 
	/// </param>
	/// <param name="column">
	///Column of cell.
	/// 
	/// </param>
	/// <param name="side">
	///Border type.
	/// 
	/// </param>
	internal static long BorderKey(long row, long column, BorderSide side)
	{
		// Packs the row into bits 21 and up and the column into bits 1 to 20, with bit 0 telling
		// vertical edges (1) from horizontal ones (0). A right edge uses column + 1 and a bottom
		// edge row + 1, so neighbors share keys: the left of (3, 5) and the right of (3, 4) are
		// both 6291467, and the top of (3, 5) and the bottom of (2, 5) are both 6291466. Columns
		// must stay below 2^20, or keys collide.
		long key;
		switch (side)
		{
			default:
				// Any other side value throws a FormulaException with ErrorKind.InvalidData.
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188083775) + side.ToString());
			case BorderSide.LeftBorder:
				key = (row << 21) + (column << 1) + 1L;
				break;
			case BorderSide.TopBorder:
				key = (row << 21) + (column << 1);
				break;
			case BorderSide.RightBorder:
				key = (row << 21) + (column + 1L << 1) + 1L;
				break;
			case BorderSide.BottomBorder:
				key = (row + 1L << 21) + (column << 1);
				break;
			// Diagonal keys are negated, so for nonnegative rows and columns they never meet edge
			// keys; (3, 5) gives -8388618 for DiagonalUp and -8388619 for DiagonalDown.
			case BorderSide.DiagonalUp:
				key = unchecked(-((row + 1L << 21) + (column << 1)));
				break;
			case BorderSide.DiagonalDown:
				key = unchecked(-((row + 1L << 21) + (column << 1) + 1L));
				break;
		}
		return key;
	}
}
