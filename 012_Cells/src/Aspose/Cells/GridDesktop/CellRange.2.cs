using System;
using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides the rectangular range in a <see cref="Worksheet"/>.
	/// </summary>
	public class CellRange 
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _startRow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _startColumn;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _endRow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _endColumn;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static AreaKind _borderApplyMode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet _worksheet;

		/// <summary>
		/// Creates empty CellRange
		/// </summary>
		public  CellRange()
		{

			_startRow = 0;
			_startColumn = 0;
			_endRow = 0;
			_endColumn = 0;
		}

		internal CellRange(GridDesktop grid, CellRange4 cells)
		{
			// The block reports columns first and rows second, so FirstColumn feeds the start row
			// and Width extends the row span; the end indices are inclusive, so a 3-wide block
			// starting at 5 gives an end row of 7.
			_startRow = cells.FirstColumn();
			_startColumn = cells.FirstRow();
			_endRow = _startRow + cells.Width() - 1;
			_endColumn = _startColumn + cells.Height() - 1;

			// Each range built from a block gets its own Worksheet wrapper around the block's
			// sheet and the grid.
			SetWorksheet(new Worksheet( grid, cells.GetWorksheet()));
		}

		/// <summary>
		/// Creates a new instance of the <see cref="CellRange"/> class with the specified indices of the start row, 
		/// the start column, the end row and the end column.
		/// </summary>
		/// <param name="cStartRow">The index of the start row in this <see cref="CellRange"/>.</param>
		/// <param name="cStartCol">The index of the start column in this <see cref="CellRange"/>.</param>
		/// <param name="cEndRow">The index of the end row in this <see cref="CellRange"/>.</param>
		/// <param name="cEndCol">The index of the end column in this <see cref="CellRange"/>.</param>
		public CellRange(int cStartRow, int cStartCol, int cEndRow, int cEndCol)
		{
			_startRow = cStartRow;
			_startColumn = cStartCol;
			_endRow = cEndRow;
			_endColumn = cEndCol;
		}


        /// <summary>
        /// Creates <see cref="CellRange"/> from two global names, for example, "A1" and "D20".
        /// </summary>
        /// <param name="startCellName">The address of the start cell in this <see cref="CellRange"/>.</param>
        /// <param name="endCellName">The address of the end cell in this <see cref="CellRange"/>.</param>
        public CellRange(string startCellName, string endCellName)
		{
			
			int col;
			GridCells.CellNameToIndex(startCellName, out _startRow, out col);
			_startColumn = col;
			GridCells.CellNameToIndex(endCellName, out _endRow, out col);
			_endColumn = col;
		}


        /// <summary>
        /// Initializes a new instance of the CellRange class with two locations.
        /// </summary>
        /// <param name="startCell">The first CellLocation that defines the CellRange.</param>
        /// <param name="endCell">The second CellLocation that defines the CellRange.</param>
        internal CellRange(CellLocation startCell, CellLocation endCell) 
		{
			this._startRow = startCell.Row;
			this._startColumn = startCell.Column;
			this._endRow = endCell.Row;
			this._endColumn = endCell.Column;
		}

		internal CellRange(CellRange6 r) 
		{
			_startRow = r.StartRow;
			_startColumn = r.StartColumn;
			_endRow = r.EndRow;
			this._endColumn = r.EndColumn;
		}

		/// <summary>
		/// Copy constructor that shares the worksheet reference; a null source leaves all indices
		/// at zero and the worksheet null.
		/// </summary>
		internal CellRange(CellRange grid) 
		{
			if (grid == null)
				return;
			this._startRow = grid._startRow;
			this._startColumn = grid._startColumn;
			this._endRow = grid._endRow;
			this._endColumn = grid._endColumn;
			this._worksheet = grid._worksheet;
		}


		/// <summary>
		/// Gets the worksheet that contains this <see cref="CellRange"/>.
		/// </summary>
		public Worksheet Worksheet 
		{
			get {return _worksheet;}
		}

		internal void SetWorksheet(Worksheet worksheet) 
		{
			this._worksheet = worksheet;
		}

        /// <summary>
        /// Determines whether this CellRange is inside a specified range. 
        /// </summary>
        /// <param name="r">The CellRange in which we check if this CellRange is inside.</param>
        /// <returns>True if this CellRange if inside the specified range; otherwise, false.</returns>
        public bool Inside(CellRange r) 
		{
			if (r._startRow <= this._startRow && r._endRow >= this._endRow 
				&& r._startColumn <= this._startColumn && r._endColumn >= this._endColumn)
				return true;
			return false;
		}



		/// <summary>
		/// Builds "Sheet!" plus column name, a pooled separator and the one-based row, adding
		/// ":end" for multi-cell ranges; returns null when no worksheet is attached.
		/// </summary>
		internal string GetReferenceText( )
		{
			if (_worksheet == null)
				return null;
			string name = null;
			if (IsSingleCell())
			{
				// Rows are stored zero-based, so row index 0 is shown as row 1.
				int r = _startRow + 1;
				name = _worksheet.Name + "!" + GridCells.ColumnIndexToName(_startColumn) + StringPool.Lookup(-187745926) + r.ToString();
				
			}
			else
			{
				int r = _startRow + 1;
				int r2 = _endRow + 1;
				name = _worksheet.Name + "!" + GridCells.ColumnIndexToName(_startColumn) + StringPool.Lookup(-187745926) + r.ToString() + ":"
					+ GridCells.ColumnIndexToName(_endColumn) + StringPool.Lookup(-187745926) + r2.ToString();
			}
			return name;
		}


		/// <summary>
		/// Returns the defined name that refers to this CellRange on its worksheet.
		/// </summary>
		/// <returns>The defined name that refers to this CellRange, or null if there is none.</returns>
		public Aspose.Cells.GridDesktop.Data.GridName getName() 
		{
			// The reference text is prefixed with "=" so that it can be compared against the
			// RefersTo form of defined names.
			string cellName = GetReferenceText( );
			if (cellName != null)
			{
				cellName = "=" + cellName;
				if (_worksheet.GetStyleCache()[cellName] != null)
					return (Aspose.Cells.GridDesktop.Data.GridName)_worksheet.GetStyleCache()[cellName];
				// The lookup is cached on the worksheet under the reference text, and only a found
				// name is stored, so a miss scans the names again next time.
				if (_worksheet.GetStyleCache()[cellName]==null) 
				{
					Aspose.Cells.GridDesktop.Data.GridNameCollection names = _worksheet.Workbook.Worksheets.Names;
					// The first name whose RefersTo matches exactly wins; the comparison is
					// ordinal and case-sensitive.
					for (int i = 0; i < names.Count; i++)
					{
						if (names[i].RefersTo.Equals(cellName))
						{
							_worksheet.GetStyleCache()[cellName]=names[i];
							return names[i];
						}
					}				
				}
			}
			return null;
		}

		internal CellRange6 ToBounds( )
		{
			CellRange6 r;
			r = new CellRange6()
			{
				StartColumn = _startColumn,
				StartRow = _startRow,
				EndRow = _endRow,
				EndColumn = _endColumn
			};
			return r;
		}


		/// <summary>
		/// Copy from another CellRange.
		/// </summary>
		/// <param name="cellRange">The CellRange from which to copy.</param>
		public void Copy(CellRange cellRange)
		{
			if (cellRange == null)
				return;
			_startRow = cellRange._startRow;
			_startColumn = cellRange._startColumn;
			_endRow = cellRange._endRow;
			_endColumn = cellRange._endColumn;
			_worksheet = cellRange._worksheet;
		}

		internal bool IsSameRange(CellRange cellRange) 
		{
			if (cellRange == null)
				return false;
			// Worksheets are compared by reference, so two equal rectangles on different wrapper
			// objects are not the same range.
			if (this._worksheet == cellRange._worksheet)
				if ((this._startRow == cellRange._startRow) && (this._endRow == cellRange._endRow) 
					&& (this._startColumn == cellRange._startColumn) && (this._endColumn == cellRange._endColumn))
					return true;
			return false;
		}

		/// <summary>
		/// Gets or sets the index of the start row. 
		/// </summary>
		/// <value>All integers except the negative numbers.</value>
		public int StartRow
		{
			get {return _startRow;}
			set 
			{
				// The setter only acts on a real change, so assigning the same value raises no
				// event.
				if (_startRow != value)
				{
					_startRow = value;
					if (_worksheet != null)
					{
						// The selection snapshot is a copy, so later edits to this range do not
						// alter it.
						_worksheet.clearedSelection = new CellRange(this);
						// The handler is fetched again for the call; it is invoked synchronously
						// with the grid as sender and this live range as argument.
						if (_worksheet.GridDesktop.GetSelectionChanged() != null)
						{
							CellRangeEventArgs ce = new CellRangeEventArgs(this);
							_worksheet.GridDesktop.GetSelectionChanged().Invoke(_worksheet.GridDesktop, ce);
						}
					}
                }
			}
		}

		/// <summary>
		/// Gets or sets the index of the end row. 
		/// </summary>
		/// <value>All integers except the negative numbers.</value>
		public int EndRow
		{
			get {return _endRow;}
			set 
			{
				if (_endRow != value)
				{
					_endRow = value;
					if (_worksheet != null)
					{
						_worksheet.clearedSelection = new CellRange(this);
						if (_worksheet.GridDesktop.GetSelectionChanged() != null)
						{
							CellRangeEventArgs ce = new CellRangeEventArgs(this);
							_worksheet.GridDesktop.GetSelectionChanged().Invoke(_worksheet.GridDesktop, ce);
						}
					}
                }
			}
		}

		/// <summary>
		/// Gets or sets the index of the start column. 
		/// </summary>
		/// <value>All integers except the negative numbers.</value>
		public int StartColumn
		{
			get {return _startColumn;}
			set
			{
				if (_startColumn != value)
				{
					_startColumn = value;
					if (_worksheet != null)
					{
						_worksheet.clearedSelection = new CellRange(this);
						if (_worksheet.GridDesktop.GetSelectionChanged() != null)
						{
							CellRangeEventArgs ce = new CellRangeEventArgs(this);
							_worksheet.GridDesktop.GetSelectionChanged().Invoke(_worksheet.GridDesktop, ce);
						}
					}
                }
            }
		}

		/// <summary>
		/// Gets or sets the index of the end column. 
		/// </summary>
		/// <value>All integers except the negative numbers.</value>
		public int EndColumn
		{
			get {return _endColumn;}
			set 
			{
				if (_endColumn != value)
				{
					_endColumn = value;
					if (_worksheet != null)
					{
						_worksheet.clearedSelection = new CellRange(this);
						if (_worksheet.GridDesktop.GetSelectionChanged() != null)
						{
							CellRangeEventArgs ce = new CellRangeEventArgs(this);
							_worksheet.GridDesktop.GetSelectionChanged().Invoke(_worksheet.GridDesktop, ce);
						}
					}
                }
			}
		}

		/// <summary>
		/// A range is a single cell when its start and end match in both row and column; this goes
		/// through the public getters.
		/// </summary>
		internal bool IsSingleCell() 
		{
			if (this.StartColumn == this.EndColumn)
			{
				return (this.StartRow == this.EndRow);
			}
			return false;
		}

		private static AreaKind GetBorderApplyMode()
		{
			return _borderApplyMode;
		}

		private static void SetBorderApplyMode(AreaKind value)
		{
			_borderApplyMode = value;
		}


		
		internal bool ContainsRow(int pos) 
		{
			if (pos < this._startRow)
				return false;
			if (pos > this._endRow)
				return false;
			return true;
		}

		internal bool ContainsColumn(int pos) 
		{
			if (pos < this._startColumn)
				return false;
			if (pos > this._endColumn)
				return false;
			return true;
		}

		/// <summary>
		/// Whether a cell falls in this range depends on the shared static border mode, so every
		/// range is checked with the same mode. The Inner modes treat only the first column or row
		/// as bounded on the other axis.
		/// </summary>
		internal bool IsCellInside(CellLocation cell) 
		{
			int row = cell.Row;
			int col = cell.Column;
			switch (_borderApplyMode)
			{
				case AreaKind.AllInRange:
					// A negative column or row appears to stand for a whole row or column header.
					// This passes when the range spans every column, or for a column header when
					// the range spans every row; otherwise the plain rectangle test applies.
					if (col >= 0 || row < this._startRow || row > this._endRow || this._startColumn != 0 || this._endColumn != this.Worksheet.ColumnsCount - 1)
					{
						if (row >= 0 || col < this._startColumn || col > this._endColumn || this._startRow != 0 || this._endRow != this.Worksheet.RowsCount - 1)
						{
							if (row < this._startRow || row > this._endRow)
							{
								return false;
							}
							if (col < this._startColumn || col > this._endColumn)
							{
								return false;
							}
						}
					}
					break;

				case AreaKind.VerticalOnly:
					if (col < this._startColumn || col > this._endColumn)
					{
						return false;
					}
					break;

				case AreaKind.VerticalInner:
					if (col < this._startColumn || col > this._endColumn)
					{
						return false;
					}
					if (col == this._startColumn && row < this._startRow)
					{
						return false;
					}
					if (col == this._startColumn && row > this._endRow)
					{
						return false;
					}
					break;

				case AreaKind.HorizontalOnly:
					if (row < this._startRow || row > this._endRow)
					{
						return false;
					}
					break;

				case AreaKind.HorizontalInner:
					if (row < this._startRow || row > this._endRow)
					{
						return false;
					}
					if (row == this._startRow && col < this._startColumn)
					{
						return false;
					}
					if (row == this._startRow && col > this._endColumn)
					{
						return false;
					}
					break;
			}
			return true;
		}



		/// <summary>
		/// A cell can receive several edges at once, for example a single-cell range gives all
		/// four. A cell outside the range can still get an edge if its row or column lines up with
		/// one.
		/// </summary>
		internal BorderFlags GetBorderFlags(CellLocation cell) 
		{
			BorderFlags border = 0;
			int row = cell.Row;
			int col = cell.Column;
			if (col == this._startColumn)
			{
				border |= BorderFlags.Left;
			}
			if (col == this._endColumn)
			{
				border |= BorderFlags.Right;
			}
			if (row == this._startRow)
			{
				border |= BorderFlags.Up;
			}
			if (row == this._endRow)
			{
				border |= BorderFlags.Down;
			}
			return border;
		}

        /// <summary>
        /// Converts this CellRange into a string. 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
		{
			return "firRow: " + this._startRow.ToString() + "; lastRow: " + this._endRow.ToString() + "; firCol: " + this._startColumn.ToString() + "; lastCol: " + this._endColumn.ToString();
		}

        /// <summary>
        /// Fills data automatically.
        /// </summary>
        /// <param name="target">The target CellRange.</param>
        /// <param name="autoFillType">The type of automatically filling.</param>
        public void AutoFill(CellRange target, GridAutoFillType autoFillType) 
		{
			// The public fill type is cast directly to the internal kind, so both enums must keep
			// matching values.
			this.ToCellBlock().CopyToWithOptions(target.ToCellBlock(), (AutoFillKind)autoFillType); 
		}

		internal CellRange4 ToCellBlock()
		{
			// Converts the inclusive end indices to counts; rows 2 to 4 give a height of 3. A
			// worksheet must be attached.
			return _worksheet.GetSheetModel().GetCells().CreateRange(_startRow, _startColumn, _endRow - _startRow + 1, _endColumn - _startColumn + 1);
		}

        /// <summary>
        /// Gets the address of this CellRange, for example "A1:D20".
        /// </summary>
        public string Address
		{
			get
			{
				// The address format follows the grid's R1C1 setting, and the range must have a
				// worksheet.
				if (this.Worksheet.GridDesktop.R1C1)
				{
					return Worksheet.CellIndexToR1C1(_startRow, _startColumn) + ":" + Worksheet.CellIndexToR1C1(_endRow, _endColumn);
				}
				return GridCells.CellIndexToName(_startRow, _startColumn) + ":" + GridCells.CellIndexToName(_endRow, _endColumn);
			}
		}

		internal CellRange6 GetBounds()
		{
			CellRange6 r;
			r = new CellRange6()
			{
				StartRow = this.StartRow, StartColumn = this.StartColumn, EndRow = this.EndRow, EndColumn = this.EndColumn
			};
			return r;
		}

		internal void PasteRange(Worksheet targetSheet, CellRange copyRange)
		{
			
			// The paste mode is taken from the target sheet's grid, not from the source.
			CopyOptions2 paster= (CopyOptions2)targetSheet.GridDesktop.PasteType;
			_worksheet.Cells.ApplyCopiedFormat(this, targetSheet, copyRange,paster);
		}

		internal void PasteRangeWithType(Worksheet targetSheet, CellRange copyRange, CopyOptions2 paste)
		{
			this._worksheet.Cells.ApplyCopiedFormat(this, targetSheet, copyRange, paste);
		}

        /// <summary>
        /// Gets the total number of the rows in this CellRange.
        /// </summary>
        /// <returns>The total number of the rows in this CellRange. </returns>
        public int Rows
        {
            get
            {
                // Indices are inclusive, so a range with start row equal to end row has one row; a
                // reversed range gives zero or a negative count.
                return EndRow - StartRow + 1;
            }
        }

        /// <summary>
        /// Gets the total number of the columns in this CellRange.
        /// </summary>
        /// <returns>The total number of the columns in this CellRange. </returns>
        public int Columns
        {
            get
            {
                return EndColumn - StartColumn + 1;
            }
        }

        internal CellRange Duplicate()
        {
            return new CellRange(_startRow, _startColumn, _endRow, _endColumn) { _worksheet = this._worksheet };
        }

        internal void ConvertStringCells()
        {
            // The row is fetched with creation flags set, so missing rows are made as each row is
            // visited.
            for (int r = StartRow; r <= EndRow; r++)
            {
                Row rr = _worksheet.GetSheetModel().GetCells().GetRows().GetRow(r, true, true, true);
                for (int i = StartColumn; i <= EndColumn; i++)
                {
                    HandleInfo cell = _worksheet.BuildCellStyle(rr, r, i);
                    // Only cells with number format 49 that hold a string the grid can convert as
                    // text are changed: the format is reset to 0 and the text is put again with
                    // conversion on, so it can become a number or date.
                    if (cell.GetOwner().GetNumber() == 49 && cell.GetPayload() is string && GridDesktop.CanConvertText(cell.GetName()))
                    {
                        CellFormat7 style = cell.GetOwner();
                        style.SetNumber(0);
                        _worksheet.GetSheetModel().GetCells()[r, i].SetStyle(style);
                        _worksheet.GetSheetModel().GetCells()[r, i].PutValue(cell.GetName(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Both lists are read row by row, left to right, so each must hold Rows × Columns entries
        /// in that order; shorter lists throw when an index runs past their end.
        /// </summary>
        internal void ApplyStyles(System.Collections.ArrayList styles, System.Collections.ArrayList oldValues)
        {
            int cell = 0;
            for (int r = StartRow; r <= EndRow; r++)
            {
                for (int i = StartColumn; i <= EndColumn; i++)
                {
                    _worksheet.Cells[r, i].SetStyle((Style)styles[cell]);
                    // The style is set before the value so the restored value is shown with the
                    // restored format.
                    _worksheet.SetCellValue2(r, i, oldValues[cell]);
                    cell++;
                }
            }
        }

    }

	/// <summary>
	/// Provides data for <see cref="GridDesktop.CellRangeSelectionChanged"/> event.
	/// </summary>
    public class CellRangeEventArgs : EventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CellRange m_cell;

		internal CellRangeEventArgs(CellRange cell)
		{
			this.m_cell = cell;
		}

        /// <summary>
        /// Gets the selected range of cells.
        /// </summary>
		public CellRange CellRange
		{
			get {return this.m_cell;}
		}
	}
}
