using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Result;

/**
 * A column of cells. A column contains a series of cells within.
 */
internal sealed class SpreadsheetColumn : ItemNameBuilder {

	/** Spatial Location Information */
	private Rectangle location = null;

	/** Index of this column */
	private int index = 0;

	/**
	 * The target attribute associated with this column.
	 */
	private IShapeStyle target = null;

	//List of cells contained within the column
	private List<SettingsBase2> m_cells = null;
	
	//The text in this column
	private string m_text = "";

	/// <summary>
	/// Fixed at construction; DefaultSize returns it unchanged for the column's lifetime.
	/// </summary>
	private readonly double m_size;

	/** Constructor
	 * Makes a new column based on the information passed into the method
	 * from the original Document.
	 * @param cells The cells of the sheet that this column is a part of.
	 * @param column The column number, from the Document.
	 * @param columnWidth The width of the column.
	 * @param startRow The first row visible on the sheet.
	 * @param endRow The last row visible on the sheet.
	 * @param cellArray The cached cells to look the column's cells up in.
	 * @param cacheEndRow The last row that is walked through.
	 * @param cacheStartRow The first row that is walked through.
	 */
	internal SpreadsheetColumn(Aspose.Cells.Cells cells, int column, double columnWidth, int startRow, int endRow, NumberStyleBase[] cellArray, int cacheEndRow, int cacheStartRow)
	{
		
		// Every visible row in the cache range gets an entry here, including rows whose cell is
		// empty.
		List<SettingsBase2> storedCells = new List<SettingsBase2>();

		m_size = columnWidth;

		System.Text.StringBuilder columnText = new System.Text.StringBuilder();

		// The capturing group makes Regex.Split keep the non-digit runs, so a cell name such as
		// "B12" splits into "", "B", "12" and index 1 holds the column letters.
		System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("(\\D+)");
		
		//go through each row
		for(int row = cacheStartRow; row <= cacheEndRow; row++)
		{
			
		  // The loop walks the cache range, but only rows also inside startRow..endRow are stored.
		  if(row >= startRow && row <= endRow)
		  {
			//grab the current cell
			NumberStyleBase current = FindCell(cellArray, row, column);
			//add it to the cells list

			storedCells.Add(new CellComparisonItem2(cells[row, column], current));

			// Empty cells are stored but add nothing to the column text.
			if (!(cells[row,column].StringValue.Equals(string.Empty)))
			{
				string[] splitText = rx.Split(cells[row, column].Name);
				//add the name to the column text
				columnText.Append(splitText[1]);
				// Each non-empty cell adds its letters and a space, so two filled cells in column
				// B give "B B ".
				columnText.Append(' ');
			}
		  }
		}

		//set the values

		Entries(storedCells);

		SetItemName(columnText.ToString());

		// A new column always starts with no recorded style changes.
		StyleChanges(new List<StyleChangeInfo>());
	}

    /// <summary>
    /// Builds an empty column with a default width of 8.5, ready for AppendCell.
    /// </summary>
    internal SpreadsheetColumn(double columnWidth = 8.5)
    {
        m_size = columnWidth;

        Entries(new List<SettingsBase2>());

        StyleChanges(new List<StyleChangeInfo>());

        SetItemName("");
    }

	/**
	 * Defines the spatial rectangle that this column is located in.
	 * @return Returns the Location of the column.
	 */
	internal override Rectangle Bounds()
	{
		return location;
	}

	internal override void SetBounds(Rectangle value)
	{
		location = value;
	}

	/**
	 * Defines the index of this column.
	 * @return The index of this column.
	 */
	internal override int Index()
	{
		return index;
	}

	internal override void SetIndex(int value)
	{
		index = value;
	}

	/**
	 * The target attribute for this column.
	 * @return The target for this column.
	 */
	internal sealed override IShapeStyle Target()
	{
		return target;
	}

	internal sealed override void SetTarget(IShapeStyle value)
	{
		target = value;
	}

	/**
	 * Defines the list of cells contained by this Column.
	 * @return Returns a list of Cells contained by this Column.
	 */
	internal sealed override List<SettingsBase2> Entries()
	{
		return m_cells;
	}

	internal sealed override void Entries(List<SettingsBase2> value)
	{
		m_cells = value;
	}

	/**
	 * The text information for these cells.
	 * @return The text in the cells from this column.
	 */
	internal sealed override string ItemName()
	{
		return m_text;
	}

	internal sealed override void SetItemName(string value)
	{
		m_text = value;
	}

	internal override double DefaultSize()
	{
		return m_size;
	}

    /** Label
     * Gets this elements label, which in this case is Column
     */
    internal override string Label()
    {
        return "Column";
    }

	/**
	 * Adds the specified element to the end of the element
	 * @param element The element to append to the element
	 */
	internal void AppendCell(SettingsBase2 element)
	{
		// Entries is non-null after either constructor, so appending is valid on any new column.
		this.Entries().Add(element);

        // The element's name is joined directly, with no separator.
        this.SetItemName(this.ItemName() + element.ItemName());
	}

	/**
	 * Gets a requested cell from it's array
	 * @param columns The cells to find this cell in
	 * @param row The requested cell's row
	 * @param column The requested cell's column
	 * @return The requested cell
	 */
	private static NumberStyleBase FindCell(IEnumerable<NumberStyleBase> columns, int row, int column)
	{
		// Linear scan: the first cell matching both row and column wins; null when none match.
		foreach (NumberStyleBase cell in columns)
		{
			if (cell.Row() != row)
				continue;
			if (cell.Column() == column)
			{
				NumberStyleBase returnCell = cell;
				return returnCell;
			}
		}
		//did not find cell, return empty
		return null;
	}

	internal override Object Value()
	{
		List <Aspose.Cells.Cell > returnList = new List<Aspose.Cells.Cell >();
		foreach (SettingsBase2 cell in Entries())
		{
			// The "as" cast stores null for any entry whose value is not an Aspose cell, so the
			// list length always equals the entry count.
			returnList.Add(cell.Value() as Aspose.Cells.Cell);
		}

		return returnList;
	}

	internal override List<ChangeStateBase> GetChanges()
	{
		List<ChangeStateBase> markedObjects = new List<ChangeStateBase>();

		foreach (SettingsBase2 cell in Entries())
		{
            // The direct cast throws InvalidCastException if an entry is not a ChangeStateBase.
            markedObjects.Add((ChangeStateBase)cell);
		}
		return markedObjects;
	}
}; // End of internal class Column
