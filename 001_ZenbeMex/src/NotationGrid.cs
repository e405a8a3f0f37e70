/*
 * Builds a grid of per-cell string values from a token spec read from configuration. Tokens
 * starting with 't' select rows and tokens starting with 'c' select columns. A value token assigns
 * its value to the selected rows, the selected columns, their intersection, or the grid default
 * when nothing is selected. The query methods then compare default, cell or resolved values
 * against fixed looked-up values.
 */
using System;

internal sealed class NotationGrid : GridBase {
	public NotationGrid(int rows, int columns, byte mark) : base(rows, columns, mark) {
	}
	/// <summary>
	/// The mode variable tracks the current selection: 0 for none, 1 for columns, 2 for rows, 3 for
	/// both. For example, a row token, then a column token, then a value token moves the mode from
	/// 2 to 3 and sets only the cells where the two masks meet. Each value token resets the mode
	/// and both masks.
	/// </summary>
	public NotationGrid(int rows, int columns, byte mark, ConfigStore config) : base(rows, columns, mark) {
		byte mode = 0;
		bool[] rowMask = null;
		bool[] columnMask = null;
		var spec = config.GetString(StringTable2.Lookup(-2076512889));
		// With no spec, the default is chosen by a boolean config flag and the constructor returns
		// at once, leaving every cell unset.
		if (spec == null) {
			if (config.GetBool(StringTable2.Lookup(-2076501448))) {
				SetDefaultValue(StringTable2.Lookup(-2076494977));
			} else {
				SetDefaultValue(StringTable2.Lookup(-2076494952));
			}
			return;
		}
		ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(spec);
		while (tokenizer.HasMoreTokens()) {
			string token = tokenizer.NextToken().ToLower();
			switch (token[0]) {
			case 'c':
				columnMask = ParseIndexList(token, columnCount);
				if (mode == 2 || mode == 3) {
					mode = 3;
				} else {
					mode = 1;
				}
				break;
			case 'd':
			case 'e':
			case 'r':
				// A value must match one of three allowed values, ignoring case. When the boolean
				// flag is set, only the first of them is accepted.
				if (!token.ToUpper().Equals(StringTable2.Lookup(-2076494977).ToUpper()) && !token.ToUpper().Equals(StringTable2.Lookup(-2076494994).ToUpper()) && !token.ToUpper().Equals(StringTable2.Lookup(-2076494952).ToUpper())) {
					throw new ArgumentException(StringTable2.Lookup(-2076512845) + token);
				}
				if (config.GetBool(StringTable2.Lookup(-2076501448))) {
					if (token.ToUpper().Equals(StringTable2.Lookup(-2076494994).ToUpper()) || token.ToUpper().Equals(StringTable2.Lookup(-2076494952).ToUpper())) {
						throw new ArgumentException(StringTable2.Lookup(-2076512819));
					}
				}
				if (mode == 0) {
					SetDefaultValue(token);
				} else if (mode == 2) {
					for (int row = rowMask.Length - 1; row >= 0; row--) {
						if (rowMask[row]) {
							SetRowValue(row, token);
						}
					}
				} else if (mode == 1) {
					for (int column = columnMask.Length - 1; column >= 0; column--) {
						if (columnMask[column]) {
							SetColumnValue(column, token);
						}
					}
				} else {
					for (int row = rowMask.Length - 1; row >= 0; row--) {
						for (int column = columnMask.Length - 1; column >= 0; column--) {
							if (rowMask[row] && columnMask[column]) {
								SetCellValue(row, column, token);
							}
						}
					}
				}
				mode = 0;
				rowMask = null;
				columnMask = null;
				break;
			case 't':
				rowMask = ParseIndexList(token, rowCount);
				if (mode == 1) {
					mode = 3;
				} else {
					mode = 2;
				}
				break;
			default:
				throw new ArgumentException(StringTable2.Lookup(-2076512845) + token);
			}
		}
		// This runs when the spec never assigned a default. If any cell still has marker 0
		// (unset), the default falls back to the value chosen by the flag. Otherwise cell (0,0)
		// supplies the default, and the entry it came from is cleared: row-0 entries with marker 2
		// together with rowValues[0], column-0 entries with marker 1 together with
		// columnValues[0], or the single cell entry for marker 3.
		if (GetDefaultValue() == null) {
			int unsetCount = 0;
			for (int row = rows - 1; row >= 0; row--) {
				for (int column = columns - 1; column >= 0; column--) {
					if (cells[row][column] == 0) {
						unsetCount++;
					}
				}
			}
			if (unsetCount != 0) {
				if (config.GetBool(StringTable2.Lookup(-2076501448))) {
					SetDefaultValue(StringTable2.Lookup(-2076494977));
				} else {
					SetDefaultValue(StringTable2.Lookup(-2076494952));
				}
				return;
			}
			SetDefaultValue(GetCellValue(0, 0));
			switch (cells[0][0]) {
			case 2:
				for (int column = columns - 1; column >= 0; column--) {
					if (cells[0][column] == 2) {
						cells[0][column] = (byte)0;
					}
				}
				rowValues[0] = null;
				break;
			case 1:
				for (int row = rows - 1; row >= 0; row--) {
					if (cells[row][0] == 1) {
						cells[row][0] = (byte)0;
					}
				}
				columnValues[0] = null;
				break;
			case 3:
				cells[0][0] = (byte)0;
				cellValues[StringTable2.Lookup(-2076506083)] = null;
				break;
			}
		}
	}
	/// <summary>
	/// True only when the default equals the first allowed value and no cell carries its own
	/// marker.
	/// </summary>
	public bool IsBlank() {
		if (((string)GetDefaultValue()).Equals(StringTable2.Lookup(-2076494977))) {
			for (int row = rowCount - 1; row >= 0; row--) {
				for (int column = columnCount - 1; column >= 0; column--) {
					if (cells[row][column] != 0) {
						return false;
					}
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// False as soon as any resolved cell value equals the first allowed value; otherwise true.
	/// </summary>
	public bool IsFree() {
		for (int row = rowCount - 1; row >= 0; row--) {
			for (int column = columnCount - 1; column >= 0; column--) {
				if (((string)GetResolvedValue(row, column)).Equals(StringTable2.Lookup(-2076494977))) {
					return false;
				}
			}
		}
		return true;
	}
	public bool IsBlankAt(int row, int column) {
		if (((string)GetCellValue(row, column)).Equals(StringTable2.Lookup(-2076494994))) {
			return true;
		}
		return false;
	}
	public bool IsFreeAt(int row, int column) {
		if (((string)GetCellValue(row, column)).Equals(StringTable2.Lookup(-2076494977))) {
			return true;
		}
		return false;
	}
}
