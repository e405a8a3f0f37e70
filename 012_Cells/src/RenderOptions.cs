/*
 * Holds display settings for rendering a DataTable as getter and setter method pairs over private
 * fields. There is no validation, and the only logic linking fields covers the two selection
 * flags. Grid lines, borders and Normal mode are on by default, other flags start false and
 * references start null.
 */
using System.Data;

internal sealed class RenderOptions
{
	private DataTable table;

	private bool allowSorting;

	private bool allowFiltering;

	private bool allowSelection;

	private bool selectionActive;

	private bool showHeaders;

	private bool showTotals;

	private bool readOnly;

	private DisplayMode mode = DisplayMode.Normal;

	private bool showGridLines = true;

	private bool showBorders = true;

	/// <summary>
	/// The array is stored and returned as given, so changes through either reference are shared.
	/// </summary>
	private int[] columnWidths;

	private Format2 renderer;

	public RenderOptions()
	{
	}

	public DataTable Table()
	{
		return table;
	}

	public void Table(DataTable value)
	{
		table = value;
	}

	public bool AllowSorting()
	{
		return allowSorting;
	}

	public void AllowSorting(bool value)
	{
		allowSorting = value;
	}

	public bool AllowFiltering()
	{
		return allowFiltering;
	}

	public void AllowFiltering(bool value)
	{
		allowFiltering = value;
	}

	/// <summary>
	/// Visible only when selection is both allowed and active; the separate setters let the two
	/// flags differ, while SetSelectionState sets both.
	/// </summary>
	public bool IsSelectionVisible()
	{
		if (!allowSelection)
		{
			return false;
		}
		return selectionActive;
	}

	public void SetSelectionState(bool value)
	{
		allowSelection = value;
		selectionActive = value;
	}

	public bool AllowSelection()
	{
		return allowSelection;
	}

	public void AllowSelection(bool value)
	{
		allowSelection = value;
	}

	public bool SelectionActive()
	{
		return selectionActive;
	}

	public void SelectionActive(bool value)
	{
		selectionActive = value;
	}

	public bool ShowHeaders()
	{
		return showHeaders;
	}

	public void ShowHeaders(bool value)
	{
		showHeaders = value;
	}

	public bool ShowTotals()
	{
		return showTotals;
	}

	public void ShowTotals(bool value)
	{
		showTotals = value;
	}

	public DisplayMode Mode()
	{
		return mode;
	}

	public void Mode(DisplayMode value)
	{
		mode = value;
	}

	public bool ReadOnly()
	{
		return readOnly;
	}

	public void ReadOnly(bool value)
	{
		readOnly = value;
	}

	public bool ShowGridLines()
	{
		return showGridLines;
	}

	public void ShowGridLines(bool value)
	{
		showGridLines = value;
	}

	public bool ShowBorders()
	{
		return showBorders;
	}

	public void ShowBorders(bool value)
	{
		showBorders = value;
	}

	public int[] ColumnWidths()
	{
		return columnWidths;
	}

	public void ColumnWidths(int[] value)
	{
		columnWidths = value;
	}

	public Format2 Renderer()
	{
		return renderer;
	}

	public void Renderer(Format2 value)
	{
		renderer = value;
	}

	/// <summary>
	/// Reports every cell as not editable, whatever the arguments or the readOnly flag.
	/// </summary>
	public bool CanEdit(int row, int column, ConversionState state)
	{
		return false;
	}
}
