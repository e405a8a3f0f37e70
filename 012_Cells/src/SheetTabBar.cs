/*
 * Draws a strip of sheet tabs under a grid control and handles input on it: four scroll buttons on
 * the left, then one slanted tab for each visible worksheet of the loaded workbook. LoadWorkbook
 * or LoadWorkbookCore wraps an engine workbook in a GridWorkbook and prepares each sheet, and
 * every later tab operation goes through GetWorksheets on that wrapper. OnPaint keeps the paint
 * Graphics in a field and refills tabWidths. HitTestTab and ScrollToTab later read those widths,
 * so their results come from the most recent paint. Mouse handlers track hover over the buttons,
 * tab selection and drag-to-reorder, and open a context menu that copies, inserts, deletes or
 * renames the active sheet, renaming through an inline text box.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SFG = Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class SheetTabBar : Control
{
	#region Internal Fields

	/// <summary>
	/// Used only for the active tab, and only when not null; GetTabFont otherwise falls back to
	/// DefaultFont.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Font SelectedFont;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Font DefaultFont = new Font(StringPool.Lookup(-187787375), 8f);

	#endregion

	#region Private Fields

	/// <summary>
	/// Width of each scroll-button triangle; its height is twice this. SetTabWidth recomputes it
	/// and BuildArrows reads it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int arrowSize = 4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int tabHeight = 14;

	/// <summary>
	/// Tabs are laid out starting at 4 * buttonWidth, just right of the four buttons.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int buttonWidth = 13;

	/// <summary>
	/// Each tab's slanted side reaches this far past its text box on both sides, and the same
	/// amount is added between consecutive tabs.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int tabSlant = 8;

	/// <summary>
	/// Valid only inside OnPaint; the drawing helpers return early while it is null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics graphics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Point[][] arrowPoints = new Point[4][];

	/// <summary>
	/// 0 to 3 for the scroll button under the pointer, otherwise -1; OnMouseMove sets it, and
	/// DrawButton and OnMouseDown read it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int hoveredButton = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridWorkbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int activeIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int firstVisibleIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SFG.GridDesktop desktop;

	/// <summary>
	/// Measured text widths indexed by sheet, rebuilt on each paint; hidden sheets and sheets
	/// before firstVisibleIndex keep 0.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] tabWidths;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextBox renameBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ContextMenuStrip contextMenu = new ContextMenuStrip();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool duplicateNameWarned;

	/// <summary>
	/// The first OnPaint sets this true and LoadWorkbookCore sets it false, so IsLoaded reports
	/// whether the current workbook has been painted.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool loaded;

	/// <summary>
	/// Set by each paint in which the active tab is drawn, and used to place the rename box over
	/// that tab.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Rectangle activeTabBounds = new Rectangle(0, 0, 0, 0);

	/// <summary>
	/// Any mouse move while this is set starts a drag.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mousePressed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool dragging;

	/// <summary>
	/// -1 hides the marker; DrawDragMarker draws it only when both coordinates are positive.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int dragMarkerX = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int dragMarkerY = 2;

	#endregion

	#region Constructors

	/**注解： Event signature handler and event binding */
	public SheetTabBar(SFG.GridDesktop gridDesktop)
	{
		desktop = gridDesktop;
		// User painting with double buffering lets OnPaint draw the whole strip itself without
		// flicker.
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.DoubleBuffer, true);
		BuildArrows();

		ToolStripMenuItem mi1 = new ToolStripMenuItem(desktop.GetLocalizedText(StringPool.Lookup(-187765265)));
		mi1.Click += new EventHandler(OnCopyClick);

		ToolStripMenuItem mi2 = new ToolStripMenuItem(desktop.GetLocalizedText(StringPool.Lookup(-187765288)));
		mi2.Click += new EventHandler(OnInsertClick);

		ToolStripMenuItem mi3 = new ToolStripMenuItem(desktop.GetLocalizedText(StringPool.Lookup(-187765348)));
		mi3.Click += new EventHandler(OnDeleteClick);

		ToolStripMenuItem mi4 = new ToolStripMenuItem(desktop.GetLocalizedText(StringPool.Lookup(-187763138)));
		mi4.Click += new EventHandler(OnRenameClick);

		// The menu shows insert, delete, rename, copy in that order, which differs from the order
		// in which the items were created.
		contextMenu.Items.Add(mi2);
		contextMenu.Items.Add(mi3);
		contextMenu.Items.Add(mi4);
		contextMenu.Items.Add(mi1);

		// The rename box stays hidden as a child control until OnRenameClick shows it; losing
		// focus commits the edit.
		renameBox = new TextBox();
		renameBox.Width = 150;
		renameBox.Height = 30;
		renameBox.BorderStyle = BorderStyle.None;
		renameBox.AutoSize = false;

		renameBox.Hide();
		renameBox.LostFocus += new EventHandler(this.OnRenameBoxLostFocus);
		Controls.Add(renameBox);
	}

	#endregion

	#region Private Methods - RenameLostFocus

	/// <summary>
	/// Commits the rename when the box loses focus. The first duplicate name shows a warning and
	/// takes focus back. A second loss of focus with a duplicate closes the box and keeps the old
	/// name, because duplicateNameWarned is then already set.
	/// </summary>
	private void OnRenameBoxLostFocus(object a, EventArgs b)
	{
		// The sheet's own current name is not counted as a duplicate.
		bool duplicate = !renameBox.Text.Equals(GetSheets()[activeIndex].Name) && this.ContainsSheetName(renameBox.Text);
		// Only the first duplicate in a rename session warns and keeps the box open.
		if (duplicate && !duplicateNameWarned)
		{
			MessageBox.Show(this, desktop.GetLocalizedText(StringPool.Lookup(-187762968)), StringPool.Lookup(-187787120),
			MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			duplicateNameWarned = true;
			// Moving focus back means a later loss of focus runs this handler again.
			renameBox.Focus();
		}
		else
		{
			// A duplicate reaching this branch has already been warned about, so the name is left
			// unchanged.
			if (!duplicate)
			{
				GetSheets()[activeIndex].Name = renameBox.Text;
			}
			renameBox.Hide();
			desktop.SetTabEditing(false);
			Invalidate();
		}
	}

	#endregion

	#region Private Methods - MenuSelect

	private void OnRenameClick(object a, EventArgs b)
	{
		// Clearing the flag gives each rename session its own single warning.
		duplicateNameWarned = false;
		// The box covers the active tab exactly as it was last painted.
		renameBox.Location = activeTabBounds.Location;
		renameBox.Size = activeTabBounds.Size;
		renameBox.Show();
		renameBox.Text = GetSheets()[activeIndex].Name;
		renameBox.SelectAll();
		renameBox.Focus();
		desktop.SetTabEditing(true);
	}

	private void OnCopyClick(object a, EventArgs b)
	{
		// AddCopy returns the copy's index, which becomes the active sheet and is scrolled into
		// view.
		SelectSheet(GetWorksheets().AddCopy(activeIndex));
		this.GetDesktop().UpdateActiveSheet();
		Invalidate();
	}

	private void OnInsertClick(object sender, EventArgs e)
	{
		int num = GetWorksheets().Count;
		// The numeric suffix starts at the current sheet count: with 3 sheets it tries suffix 3,
		// then 4, 5 and so on until no sheet has that name.
		string name = StringPool.Lookup(-187786942) + num.ToString();
		while (this.ContainsSheetName(name))
		{
			string text = StringPool.Lookup(-187786942);
			int num2 = num + 1;
			num = num2;
			int value = num2;
			name = text + value.ToString();
		}
		// The new sheet takes the active position and the old active sheet shifts right, so
		// selecting activeIndex again selects the new sheet.
		GetWorksheets().Insert(activeIndex, name);
		SelectSheet(activeIndex);
		this.GetDesktop().UpdateActiveSheet();
		Invalidate();
	}

	#endregion

	#region Private Methods - ContainsTab

	/// <summary>
	/// Case-sensitive ordinal match against every sheet, hidden ones included.
	/// </summary>
	private bool ContainsSheetName(string a)
	{
		foreach (SFG.Worksheet current in GetWorksheets())
		{
			if (current.Name.Equals(a))
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Private Methods - TabDelete

	private void OnDeleteClick(object a, EventArgs b)
	{
		GetWorksheets().RemoveAt(this.activeIndex);
	}

	#endregion

	#region Internal Methods - ApplyFontSize

	internal void SetTabWidth(int a)
	{
		// All sizes come from one height: a = 20 gives arrowSize 7, tabHeight 18 and buttonWidth
		// 18, so the buttons are square.
		arrowSize = (a - 6) / 2;
		tabHeight = a - 2;
		buttonWidth = tabHeight;
		// The cached triangles depend on these sizes, so they must be rebuilt.
		BuildArrows();
	}

	#endregion

	#region Public Methods - GetMyParent


	public SFG.GridDesktop GetDesktop()
	{
		return desktop;
	}

	#endregion

	#region Internal Methods

	internal void LoadWorkbook(ResourceStringProvider a, IPersistenceOptions b)
	{
		// Builds an empty workbook whose first sheet is visible and uses the grid's default row
		// height and column width, then loads it as editable.
		Workbook x = new Workbook();
		x.GetSettings().SetVisibility(NameVisibility.Visible);
		x.GetWorksheets()[0].GetSheetSettings().SetVisibility(NameVisibility.Visible);
		x.GetWorksheets()[0].GetSheetSettings().SetStandardHeight(GridRow.DEFAULT_HEIGHT);
		x.GetWorksheets()[0].GetSheetSettings().SetStandardWidth(GridColumn.DEFAULT_WIDTH);
		this.LoadWorkbookCore(x, false, a, b);
	}

	internal void Reset()
	{
	}

	internal void LoadWorkbook(Workbook a, ResourceStringProvider b, IPersistenceOptions e)
	{
		this.LoadWorkbookCore(a, false, b, e);
	}

	internal bool IsLoaded()
	{
		return loaded;
	}

	internal void LoadWorkbookCore(Workbook a, bool b, ResourceStringProvider e, IPersistenceOptions g)
	{
		// These casts throw if the provider or options are not the expected types.
		a.GetSettings().GetContext().SetTextResources((TextResources)e);
		a.GetSettings().GetContext().SetDocumentHost((IDocumentHost)g);
		RefreshAllShapes();
		workbook = new GridWorkbook(desktop, a);
		// The flag passed in is the read-only switch applied to every sheet.
		this.PrepareSheets(b);
		loaded = false;
	}

	internal void ApplyFontFromCells()
	{
		// Takes the font of the format returned by GetLastChart and makes it the desktop's default
		// cell font, with black text.
		FontSpec font = workbook.GetWorkbookEngine().GetLastChart().GetFont();
		GetDesktop().DefaultCellFont = new Font(font.GetName(), (float)font.GetSize());
		GetDesktop().DefaultCellFontColor = Color.Black;
	}

	internal void SaveFontToCells()
	{
		CellFormat7 format = workbook.GetWorkbookEngine().GetLastChart();
		format.GetFont().SetName(GetDesktop().DefaultCellFont.Name);
		// The size is truncated to whole points, so 10.5 pt is stored as 10.
		format.GetFont().SetSize((int)GetDesktop().DefaultCellFont.SizeInPoints);
		format.GetFont().SetItalic(GetDesktop().DefaultCellFont.Italic);
		format.GetFont().SetBold(GetDesktop().DefaultCellFont.Bold);
		format.GetFont().SetStrikeout(GetDesktop().DefaultCellFont.Strikeout);
		// Underline is only ever turned on here; a font without underline leaves the format's
		// existing setting as it is.
		if (GetDesktop().DefaultCellFont.Underline)
		{
			format.GetFont().SetUnderline(TextAlignment.Single);
		}
		workbook.GetWorkbookEngine().AddChart(format);
	}

	internal void SaveColorToCells()
	{
		CellFormat7 format = workbook.GetWorkbookEngine().GetLastChart();
		// Copies only the desktop's default font color into the format before passing it back
		// through AddChart.
		format.GetFont().SetColor(GetDesktop().DefaultCellFontColor);
		workbook.GetWorkbookEngine().AddChart(format);
	}

	#endregion

	#region Private Methods - RefreshShapes
	private void RefreshAllShapes()
	{
		// Does nothing when no workbook has been loaded yet.
		if (workbook != null)
		{
			int num = workbook.Worksheets.Count;
			int i;
			for (i = 0; i < num; i++)
			{
				workbook.Worksheets[i].RefreshShapes();
			}
		}
	}

	#endregion

	#region Private Methods - PrepareSheets

	private void PrepareSheets(bool isReadOnly)
	{
		for (int num = 0; num < workbook.GetWorksheets().Count; num++)
		{
			SFG.Worksheet worksheet = GetWorksheets()[num];
			// Outline groups are built before the outline widths are updated. FinishLoad runs
			// after sizing, freeze panes and filters, and the collection-wide UpdateAfterLoad runs
			// only after every sheet is done.
			worksheet.ClearMergeMarks();
			OutlineGrouper.GroupOutlineColumns(worksheet);
			OutlineGrouper.GroupOutlineRows(worksheet);
			worksheet.UpdateRowOutlineWidth();
			worksheet.UpdateColumnOutlineWidth();
			worksheet.ApplyDefaultSize();
			worksheet.SyncFreezePanes();
			worksheet.EnableFilterIfAny();
			worksheet.FinishLoad();
			if (isReadOnly)
			{
				worksheet.SetAllCellsReadonly();
			}
		}
		GetWorksheets().UpdateAfterLoad();
		Reset();
	}

	#endregion

	#region Internal Methods - GetWorkbookData

	internal Workbook GetWorkbookData()
	{
		return workbook.GetWorkbookEngine();
	}

	#endregion

	#region Internal Methods - GetWorkbook

	internal GridWorkbook GetWorkbook()
	{
		return workbook;
	}
	#endregion

	#region Public Methods - GetGridNameCollection

	public GridNameCollection GetNames()
	{
		// Builds a new wrapper over the engine's name entries on every call.
		return new GridNameCollection(GetWorkbookData().GetWorksheets().GetNameEntries(), this);
	}

	#endregion

	#region Private Methods - PrepareArrows

	private void BuildArrows()
	{
		for (int i = 0; i < 4; i++)
		{
			arrowPoints[i] = new Point[3];
		}
		// Buttons 0 and 1 point left and buttons 2 and 3 point right. With arrowSize 4 and
		// buttonWidth 13, button 1 is (19,8), (23,4), (23,12) and button 2 is (36,8), (32,4),
		// (32,12).
		arrowPoints[0][0] = new Point(6, 4 + arrowSize);
		arrowPoints[0][1] = new Point(6 + arrowSize, 4);
		arrowPoints[0][2] = new Point(6 + arrowSize, 4 + arrowSize * 2);
		arrowPoints[1][0] = new Point(buttonWidth + 6, 4 + arrowSize);
		arrowPoints[1][1] = new Point(buttonWidth + 6 + arrowSize, 4);
		arrowPoints[1][2] = new Point(buttonWidth + 6 + arrowSize, 4 + arrowSize * 2);
		arrowPoints[2][0] = new Point(2 * buttonWidth + 6 + arrowSize, 4 + arrowSize);
		arrowPoints[2][1] = new Point(2 * buttonWidth + 6, 4);
		arrowPoints[2][2] = new Point(2 * buttonWidth + 6, 4 + arrowSize * 2);
		arrowPoints[3][0] = new Point(3 * buttonWidth + 6 + arrowSize, 4 + arrowSize);
		arrowPoints[3][1] = new Point(3 * buttonWidth + 6, 4);
		arrowPoints[3][2] = new Point(3 * buttonWidth + 6, 4 + arrowSize * 2);
	}

	#endregion

	#region Public Methods - GetActiveSheet
	public int GetActiveIndex()
	{
		return activeIndex;
	}

	#endregion

	#region Public Methods - SetActiveSheetIndex

	public void SelectSheet(int index)
	{
		// Indexes at or past the count are ignored; a valid index also scrolls the strip so the
		// tab is in view.
		if (index >= workbook.Worksheets.Count)
		{
			return;
		}
		activeIndex = index;
		ScrollToTab(activeIndex);
	}

	#endregion

	#region Internal Methods - SetActiveSheetIndexEx

	internal void SetActiveIndexSilently(int a)
	{
		// Changes the selection without scrolling or repainting.
		if (a >= workbook.Worksheets.Count)
		{
			return;
		}
		activeIndex = a;
	}

	#endregion

	#region Public Methods - GetWorksheets

	public SFG.WorksheetCollection GetWorksheets()
	{
		return workbook.GetWorksheets();
	}

	#endregion

	#region Internal Methods - GetWorksheetCollection

	internal SFG.WorksheetCollection GetSheets()
	{
		return GetWorksheets();
	}

	#endregion

	#region Public Methods - GetWorksheetsCount

	public int GetSheetCount()
	{
		return GetSheets().Count;
	}

	#endregion

	#region Private Methods - DrawHeader
	private void DrawButtons()
	{
		Rectangle rect = new Rectangle(0, 2, buttonWidth, tabHeight);
		int num = 0;
		while (num < 4)
		{
			// Button n occupies x from n * buttonWidth + 1, with y at 2 and height tabHeight.
			rect.X = num * buttonWidth + 1;
			this.DrawButton(rect, num);
			num++;
		}
	}
	#endregion

	#region Private Methods - HeaderDraw

	private void DrawButton(Rectangle bounds, int button)
	{
		if (graphics == null)
		{
			return;
		}
		Graphics g = graphics;
		Point[] array = new Point[3];
		// Buttons 0 and 3 get a second triangle beside the cached one, which makes the first and
		// last buttons double arrows.
		if (button == 0)
		{
			array[0] = new Point(3, 4 + arrowSize);
			array[1] = new Point(3 + arrowSize, 4);
			array[2] = new Point(3 + arrowSize, 4 + arrowSize * 2);
			Brush brush = new SolidBrush(Color.Black);
			g.FillPolygon(brush, array);
			brush.Dispose();
		}
		else
		{
			if (button == 3)
			{
				array[0] = new Point(3 * buttonWidth + 9 + arrowSize, 4 + arrowSize);
				array[1] = new Point(3 * buttonWidth + 9, 4);
				array[2] = new Point(3 * buttonWidth + 9, 4 + arrowSize * 2);
				Brush brush2 = new SolidBrush(Color.Black);
				g.FillPolygon(brush2, array);
				brush2.Dispose();
			}
		}
		SolidBrush brush3 = new SolidBrush(Color.Black);
		g.FillPolygon(brush3, arrowPoints[button]);
		brush3.Dispose();
		// An outline marks only the hovered button.
		if (hoveredButton == button)
		{
			Pen pen = new Pen(Color.Black);
			g.DrawRectangle(pen, bounds);
			pen.Dispose();
		}
	}

	#endregion

	#region Private Methods - OnPaintCore

	private void DrawTabs()
	{
		int num3;
		int num;
		int i;
		int num2;
		// Layout starts at 4 * buttonWidth + slant. Each visible tab then adds its text width plus
		// the slant: with defaults and widths 30 and 40, tabs start at x 60 and 98, and the next
		// would start at 146.
		int num4 = tabSlant;
		num3 = 4 * buttonWidth + num4;
		num = 0;
		string text;
		int[] array;
		Rectangle bounds;
		int num9 = tabHeight;
		bounds = new Rectangle(0, 1, num, num9);
		text = string.Empty;
		i = 0;
		num2 = GetSheets().Count;
		// With no sheets nothing is drawn, and tabWidths keeps the widths from the previous paint.
		if (num2 < 1)
		{
			return;
		}
		array = new int[num2];
		tabWidths = new int[num2];
		for (i = firstVisibleIndex; i < num2; i++)
		{
			if (GetSheets()[i].Visible)
			{
				array[i] = num3;
				text = GetSheets()[i].Name;
				num = this.MeasureTab(text, GetTabFont(i));
				num3 += num + num4;
				tabWidths[i] = num;
			}
		}
		// The first loop leaves i at the sheet count, so this pass draws from the last sheet
		// leftward, and each tab's slant overlaps its right neighbour. Tabs that start past Width
		// are skipped.
		for (i = i - 1; i >= firstVisibleIndex; i--)
		{
			if (GetSheets()[i].Visible)
			{
				text = GetSheets()[i].Name;
				num = tabWidths[i];
				num3 = array[i];
				if (num3 <= Width)
				{
					bounds.X = num3;
					bounds.Width = num;
					if (i != activeIndex)
					{
						this.DrawTab(bounds, i, num4, text, GetTabFont(i), GetSheets()[i].TabColor);
					}
				}
			}
		}
		// The active tab is drawn last, on top of its neighbours, and only if it lies in the
		// visible range.
		if (activeIndex >= firstVisibleIndex && activeIndex < num2 && GetSheets()[activeIndex].Visible)
		{
			bounds.X = array[activeIndex];
			bounds.Width = tabWidths[activeIndex];
			// Moving up one pixel makes the active tab stand out from the row.
			bounds.Y--;
			Color tabColor = GetSheets()[activeIndex].TabColor;
			// Alpha 25 gives a faint tint. The result is never Color.Empty, so DrawActiveTab
			// always takes its tabColor branch, even for an uncolored sheet.
			Color activeColor = Color.FromArgb(25, tabColor.R, tabColor.G, tabColor.B);
			this.DrawActiveTab(bounds, num4, GetSheets()[activeIndex], GetTabFont(activeIndex), activeColor, true);
			activeTabBounds = bounds;
		}
	}

	private void DrawActiveTab(Rectangle bounds, int slant, SFG.Worksheet sheet, Font font, Color tabColor, bool highlight)
	{
		if (graphics == null)
		{
			return;
		}
		if (sheet == null)
		{
			return;
		}
		Graphics g = graphics;
		StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
		stringFormat.Alignment = StringAlignment.Center;
		Point[] points = new Point[4];
		// The trapezoid's top extends slant pixels beyond the text bounds on each side; with
		// bounds x 60..90 and slant 8, the top runs from 52 to 98.
		points[0] = new Point(bounds.Left - slant, bounds.Top);
		points[1] = new Point(bounds.Left, bounds.Bottom);
		points[2] = new Point(bounds.Right, bounds.Bottom);
		points[3] = new Point(bounds.Right + slant, bounds.Top);
		Pen pen = new Pen(Color.Black);
		Color color = tabColor.IsEmpty ? (SystemInformation.HighContrast ? SystemColors.Window : Color.White) : tabColor;
		Color color2 = tabColor.IsEmpty ? (SystemInformation.HighContrast ? GetContrastColor(SystemColors.Window) : Color.Black) : GetContrastColor(color);
		if (highlight)
		{
			// Highlighting overrides the contrast-based text color.
			color2 = Color.DarkGreen;
		}
		Brush brush = new SolidBrush(color);
		Brush brush2 = new SolidBrush(color2);
		g.DrawPolygon(pen, points);
		g.FillPolygon(brush, points);
		g.DrawString(GetSheets()[activeIndex].Name, font, brush2, bounds, stringFormat);
		pen.Dispose();
		brush.Dispose();
		brush2.Dispose();
		stringFormat.Dispose();
	}

	private void DrawTab(Rectangle bounds, int index, int slant, string text, Font font, Color tabColor)
	{
		if (graphics == null)
		{
			return;
		}
		Graphics g = graphics;
		StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
		stringFormat.Alignment = StringAlignment.Center;
		Point[] points = new Point[4];
		points[0] = new Point(bounds.Left - slant, bounds.Top);
		points[1] = new Point(bounds.Left, bounds.Bottom);
		points[2] = new Point(bounds.Right, bounds.Bottom);
		points[3] = new Point(bounds.Right + slant, bounds.Top);
		Pen pen = new Pen(Color.Black);
		// Uncolored inactive tabs use the control face color, or the window color in high contrast
		// mode.
		Color color = tabColor.IsEmpty ? (SystemInformation.HighContrast ? SystemColors.Window : SystemColors.Control) : tabColor;
		Color color2 = tabColor.IsEmpty ? (SystemInformation.HighContrast ? GetContrastColor(SystemColors.Window) : Color.Black) : GetContrastColor(color);
		Brush brush = new SolidBrush(color);
		Brush brush2 = new SolidBrush(color2);
		g.DrawPolygon(pen, points);
		g.FillPolygon(brush, points);
		g.DrawString(text, font, brush2, bounds, stringFormat);
		pen.Dispose();
		brush.Dispose();
		brush2.Dispose();
		stringFormat.Dispose();
	}

	internal static Color GetContrastColor(Color color)
	{
		// Averages the channels: (100,150,120) averages 123 and gets white text, while
		// (200,200,200) gets black.
		if ((color.R + color.B + color.G) / 3 <= 128)
		{
			return Color.White;
		}
		return Color.Black;
	}

	#endregion

	#region Private Methods - GetWorkSheetFont

	private Font GetTabFont(int index)
	{
		if (activeIndex == index && SelectedFont != null)
		{
			return SelectedFont;
		}
		return DefaultFont;
	}

	#endregion

	#region Private Methods - MeasureTab
	private int MeasureTab(string a, Font b)
	{
		// ToSize truncates, so a width of 37.6 becomes 37, and adding 1 gives 38.
		int num = graphics.MeasureString(a, b).ToSize().Width + 1;
		return num;
	}
	#endregion

	#region Internal Methods - FirstTab
	internal void ScrollToStart()
	{
		this.firstVisibleIndex = 0;
		this.Invalidate();
	}
	#endregion

	#region Private Methods - PrevTab

	private void ScrollBack()
	{
		if (firstVisibleIndex > 0)
		{
			firstVisibleIndex--;
			Invalidate();
		}
	}

	#endregion

	#region Private Methods - NextTab

	private void ScrollForward()
	{
		// Stops at the last sheet index, even when that sheet is hidden.
		if (firstVisibleIndex < GetSheets().Count - 1)
		{
			firstVisibleIndex++;
			Invalidate();
		}
	}

	#endregion

	#region Internal Methods - MoveToTab

	internal void ScrollToTab(int index)
	{
		// Walks left from the target and adds each visible tab's width plus slant until the sum
		// passes Width. With Width 200, buttons 52 and slant 8, a target width 40 gives 100, a
		// width of 50 makes 158, and a width of 45 makes 211, so the walk stops and the tab after
		// that one becomes first visible.
		if (tabWidths != null && index < tabWidths.Length && index > 0)
		{
			int num = 4 * buttonWidth + tabWidths[index] + tabSlant;
			int i;
			for (i = index - 1; i >= 0; i--)
			{
				if (GetSheets()[i].Visible)
				{
					num += tabWidths[i] + tabSlant;
					if (num > Width)
					{
						break;
					}
				}
			}
			// If every tab fits, the loop ends at -1 and the strip scrolls to sheet 0.
			firstVisibleIndex = i + 1;
		}
		else
		{
			// Index 0, an index past the measured widths, or no paint yet puts the target first.
			firstVisibleIndex = index;
		}
		Invalidate();
	}

	#endregion

	#region Private Methods - LastTab

	private void ScrollToEnd()
	{
		// Leaves only the last sheet as the first visible tab.
		firstVisibleIndex = GetSheets().Count - 1;
		Invalidate();
	}

	#endregion

	#region Overrides - OnPaint

	protected override void OnPaint(PaintEventArgs e)
	{
		graphics = e.Graphics;
		Pen pen = new Pen(SystemColors.ControlDark, 1f);
		graphics.DrawLine(pen, 0, 0, Width, 0);
		pen.Dispose();
		DrawTabs();
		// The buttons are drawn after the tabs, and the drag marker comes last so it stays on top.
		DrawButtons();
		DrawDragMarker();
		if (!loaded)
		{
			loaded = true;
		}
	}

	private void DrawDragMarker()
	{
		if (dragging && dragMarkerX > 0 && dragMarkerY > 0)
		{
			// A 10-pixel square whose left edge is 5 pixels left of the pointer, so it is centred
			// on the pointer's x.
			graphics.FillRectangle(Brushes.GreenYellow, dragMarkerX, dragMarkerY, 10, 10);
		}
	}

	#endregion

	#region Overrides - OnMouseUp

	protected override void OnMouseUp(MouseEventArgs e)
	{
		mousePressed = false;
		dragMarkerX = -1;
		if (dragging)
		{
			dragging = false;
			// The tab under the release point is the drop target; releasing outside any tab leaves
			// the order unchanged.
			int num = HitTestTab(e.X);
			if (num != -1)
			{
				if (num != activeIndex)
				{
					// The dragged sheet was active, so after the move the selection follows it to
					// its new index.
					GetWorksheets().MoveTo(activeIndex, num);
					activeIndex = num;
					this.GetDesktop().UpdateActiveSheet();
				}
			}
		}
		Invalidate();
	}

	#endregion

	#region Overrides - OnMouseMove

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		int num = e.X;
		int num2;
		// Maps x to the scroll button under the pointer; x past all four buttons gives -1.
		if (num < buttonWidth)
		{
			num2 = 0;
		}
		else
		{
			if (num > buttonWidth && num < 2 * buttonWidth)
			{
				num2 = 1;
			}
			else
			{
				if (num > 2 * buttonWidth && num < 3 * buttonWidth)
				{
					num2 = 2;
				}
				else
				{
					if (num > 3 * buttonWidth && num < 4 * buttonWidth)
					{
						num2 = 3;
					}
					else
					{
						num2 = -1;
					}
				}
			}
		}
		hoveredButton = num2;
		if (mousePressed)
		{
			// Any movement while a button is held counts as a drag.
			dragging = true;
			dragMarkerX = e.X - 5;
		}
		Invalidate();
	}

	private int HitTestTab(int x)
	{
		int result = -1;
		// Hit spans start right at 4 * buttonWidth, not at the slant offset used for drawing. With
		// defaults and widths 30 and 40, the first tab spans x 52 to 90 and the second 90 to 138,
		// both exclusive.
		if (x > 4 * buttonWidth)
		{
			int num = 4 * buttonWidth;
			int num2 = 0;
			for (int i = firstVisibleIndex; i < GetSheets().Count; i++)
			{
				if (GetSheets()[i].Visible)
				{
					num2 = tabWidths[i] + tabSlant;
					if (x > num && x < num + num2)
					{
						result = i;
						break;
					}
					num += num2;
					// Tabs past the control's width cannot be hit.
					if (num > Width)
					{
						break;
					}
				}
			}
		}
		return result;
	}

	#endregion

	#region Overrides - OnMouseDown

	/**注解： Event method to determine tab scrolling */
	protected override void OnMouseDown(MouseEventArgs e)
	{
		// Clicks are ignored entirely while the desktop has sheet tabs disabled.
		if (!this.GetDesktop().IsSheetTabEnabled())
		{
			return;
		}
		if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
		{
			switch (hoveredButton)
			{
				// A click on a scroll button only scrolls; it neither selects a tab nor starts a
				// press.
				case 0:
					ScrollToStart();
					return;
				case 1:
					ScrollBack();
					return;
				case 2:
					ScrollForward();
					return;
				case 3:
					ScrollToEnd();
					return;
			}
			int num = HitTestTab(e.X);
			if (num != -1)
			{
				// Both left and right clicks select the tab under the pointer before anything else
				// happens.
				activeIndex = num;
				this.GetDesktop().UpdateActiveSheet();
			}
			if (!mousePressed)
			{
				mousePressed = true;
			}
			Invalidate();
			if (e.Button == MouseButtons.Right)
			{
				// The desktop's own context menu is cleared before the tab menu opens above-left
				// of the click point.
				desktop.ContextMenuStrip = null;
				contextMenu.Show(this, new Point(e.X, e.Y), ToolStripDropDownDirection.AboveLeft);
			}
		}
	}

	#endregion
}
