/*
 * Grid whose values can be filled from a spec string read from a ConfigStore. A token starting
 * with 't' selects rows, one starting with 'c' selects columns, and any other token must be a
 * positive float. That float is applied to the current selection as the default value, a row
 * value, a column value or a value for each intersecting cell. If no default is set after parsing,
 * one is taken from the parent config when some cell is unset. Otherwise the value of cell (0,0)
 * becomes the default and the override it came from is removed.
 */
using System;

internal sealed class SpecStringParser : GridBase
{
    public SpecStringParser(int rowCount, int columnCount, byte kind)
        : base(rowCount, columnCount, kind)
    {
    }

    public SpecStringParser(int rowCount, int columnCount, byte kind, ConfigStore config)
        : base(rowCount, columnCount, kind)
    {
        string spec = config.GetValue(StringTable2.Lookup(-2076513012));
        // A missing spec is an error for this constructor. The three-argument constructor skips
        // parsing entirely.
        if (spec == null)
            throw new ArgumentException(StringTable2.Lookup(-2076512968));

        // Selection state: 0 means nothing selected, 1 means columns only, 2 means rows only and 3
        // means both. For example, a 'c' token followed by a 't' token moves the state from 1 to
        // 3.
        byte state = 0;
        bool[] rows = null;
        bool[] columns = null;
        ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(spec);
        while (tokenizer.HasMoreTokens())
        {
            string token = tokenizer.NextToken().ToLower();
            char prefix = token[0];
            if (prefix == 't')
            {
                // A second 't' token before a value replaces the earlier row selection instead of
                // merging with it.
                rows = ParseIndexFlags(token, RowLimit);
                state = state == 1 || state == 3 ? (byte)3 : (byte)2;
            }
            else if (prefix == 'c')
            {
                columns = ParseIndexFlags(token, ColumnLimit);
                state = state == 2 || state == 3 ? (byte)3 : (byte)1;
            }
            else
            {
                float value;
                try
                {
                    // float.Parse uses the current culture, and a bad token is rethrown as an
                    // ArgumentException that includes the token.
                    value = float.Parse(token);
                }
                catch (FormatException ex)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2076512929) + token, ex);
                }

                // Zero and negative values are rejected, so every stored value is positive.
                if (value <= 0f)
                    throw new ArgumentException(StringTable2.Lookup(-2076512906) + value.ToString());

                if (state == 0)
                {
                    SetDefaultValue(value);
                }
                else if (state == 2)
                {
                    for (int i = rows.Length - 1; i >= 0; i--)
                    {
                        if (rows[i])
                            SetRowValue(i, value);
                    }
                }
                else if (state == 1)
                {
                    for (int i = columns.Length - 1; i >= 0; i--)
                    {
                        if (columns[i])
                            SetColumnValue(i, value);
                    }
                }
                else
                {
                    // Only cells in both a selected row and a selected column are set.
                    for (int i = rows.Length - 1; i >= 0; i--)
                    {
                        for (int j = columns.Length - 1; j >= 0; j--)
                        {
                            if (rows[i] && columns[j])
                                SetCellValue(i, j, value);
                        }
                    }
                }

                // The selection is cleared after every value, so each value applies only to the
                // tokens just before it. The next bare value with no selection sets the default.
                state = 0;
                rows = null;
                columns = null;
            }
        }

        // Any cell whose state is 0 is counted as covered by no row, column or cell value.
        if (GetDefaultValue() == null)
        {
            int unsetCount = 0;
            for (int row = rowCount - 1; row >= 0; row--)
            {
                for (int column = columnCount - 1; column >= 0; column--)
                {
                    if (CellStates[row][column] == 0)
                        unsetCount++;
                }
            }

            if (unsetCount != 0)
            {
                // The parent's spec is parsed as a single float. This assumes the parent's value
                // is one plain number.
                SetDefaultValue(float.Parse(config.GetParent().GetValue(StringTable2.Lookup(-2076513012))));
                return;
            }

            // Every cell is covered at this point, so the value of (0,0) becomes the default. The
            // switch then drops the source of that value, based on the state of (0,0).
            SetDefaultValue(GetCellValue(0, 0));
            switch (CellStates[0][0])
            {
                case 2:
                    // The row-0 override becomes the default, so cells in row 0 that took their
                    // value from it fall back to state 0.
                    for (int column = columnCount - 1; column >= 0; column--)
                    {
                        if (CellStates[0][column] == 2)
                            CellStates[0][column] = 0;
                    }
                    RowValues[0] = null;
                    break;
                case 1:
                    // Same as the row case, but for the column-0 override.
                    for (int row = rowCount - 1; row >= 0; row--)
                    {
                        if (CellStates[row][0] == 1)
                            CellStates[row][0] = 0;
                    }
                    ColumnValues[0] = null;
                    break;
                case 3:
                    CellStates[0][0] = 0;
                    // The cell entry is keyed by a looked-up string, and clearing it removes the
                    // single-cell override for (0,0).
                    CellValues[StringTable2.Lookup(-2076506083)] = null;
                    break;
            }
        }
    }
}
