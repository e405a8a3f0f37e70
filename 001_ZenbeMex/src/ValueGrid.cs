/// <summary>
/// A grid of integers built from a configuration string in which selector tokens pick rows or
/// columns and a number token assigns a value to the current selection. The constructor fills the
/// base grid's cell markers and value stores through SetDefault, SetFormula, SetValue and
/// SetNamedValue, then ensures that a default exists. The whole-grid, per-row and per-column
/// queries scan ResolveValue over the grid.
/// </summary>
internal sealed class ValueGrid : CellGrid2
{
    public ValueGrid(int rowCount, int columnCount, byte kind) : base(rowCount, columnCount, kind)
    {
    }
    public ValueGrid(int rowCount, int columnCount, byte kind, ConfigSource config, string name) : base(rowCount, columnCount, kind)
    {
        // If the entry is missing, the value from config.bein().bein(name) becomes the default; a
        // non-numeric value becomes an ArgumentException naming the entry and the text.
        string text = config.bein(name);
        if (text == null) {
            text = config.bein().bein(name);
            try {
                SetDefault(int.Parse(text));
            } catch (System.FormatException key) {
                System.ArgumentException value = new System.ArgumentException(StringTable.cgza(1247421106) + name + StringTable.cgza(1247207937) + text, key);
                throw value;
            }
            return;
        }
        ByteConverter.Tokenizer dictRow = new ByteConverter.Tokenizer(text);
        // State 0 means nothing is selected, 1 follows a 'c' token, 2 follows a 't' token, and 3
        // follows 'c' then 't' or 't' then 'c'. A number token applies to the selection, then
        // resets the state and both selections.
        byte state = 0;
        bool[] colsRow = null;
        bool[] rowsRow = null;
        while (dictRow.addl()) {
            string idx = dictRow.addk();
            char charAt = idx[0];
            if (charAt == 't') {
                // The 't' selection is sized by rows and the 'c' selection by columns. For
                // example, the tokens 'c…', 't…' and 7 move the state to 1 and then to 3, so 7
                // goes to every cell selected by both.
                colsRow = CellGrid2.ParseSelection(idx, rows);
                if (state == 1) {
                    state = 3;
                    continue;
                }
                state = 2;
                continue;
            }
            if (charAt == 'c') {
                rowsRow = CellGrid2.ParseSelection(idx, columns);
                if (state == 2 || state == 3) {
                    state = 3;
                    continue;
                }
                state = 1;
                continue;
            }
            int number;
            try {
                number = int.Parse(idx);
            } catch (System.FormatException innerException) {
                System.ArgumentException value = new System.ArgumentException(StringTable.cgza(1247421106) + name + StringTable.cgza(1247207937) + idx, innerException);
                throw value;
            }
            // In state 0 the number becomes the default. In state 2 it goes to each selected index
            // through SetFormula, in state 1 through SetValue, and in state 3 to each selected
            // pair through SetNamedValue, scanning indexes from last to first.
            if (state == 0) {
                SetDefault(number);
            } else if (state == 2) {
                for (int i = colsRow.Length - 1; i >= 0; i--) {
                    if (colsRow[i]) {
                        SetFormula(i, number);
                    }
                }
            } else if (state == 1) {
                for (int i = rowsRow.Length - 1; i >= 0; i--) {
                    if (rowsRow[i]) {
                        SetValue(i, number);
                    }
                }
            } else {
                for (int k = colsRow.Length - 1; k >= 0; k--) {
                    for (int l = rowsRow.Length - 1; l >= 0; l--) {
                        if (colsRow[k] && rowsRow[l]) {
                            SetNamedValue(k, l, number);
                        }
                    }
                }
            }
            state = 0;
            colsRow = null;
            rowsRow = null;
        }
        // If there is no default and any cell is still marked 0, the default is taken from
        // config.bein().bein(name), with the same error handling.
        if (GetDefault() == null) {
            int emptyCount = 0;
            for (int k = rowCount - 1; k >= 0; k--) {
                for (int l = columnCount - 1; l >= 0; l--) {
                    if (cells[k][l] == 0) {
                        emptyCount++;
                    }
                }
            }
            if (emptyCount != 0) {
                text = config.bein().bein(name);
                try {
                    SetDefault(int.Parse(text));
                } catch (System.FormatException innerException2) {
                    System.ArgumentException value = new System.ArgumentException(StringTable.cgza(1247421106) + name + StringTable.cgza(1247207937) + text, innerException2);
                    throw value;
                }
            } else {
                // Every cell is assigned, so the value at 0,0 becomes the default, and the kind
                // stored in cells[0][0] decides what is cleared. Kind 2 clears the row 0 markers
                // and extras[0], kind 1 clears the column 0 markers and values[0], and kind 3
                // clears only cell 0,0 and one namedValues entry.
                SetDefault(GetNamedValue(0, 0));
                switch (cells[0][0])
                {
                    default:
                        return;
                    case 2:
                        for (int i = columnCount - 1; i >= 0; i--) {
                            if (cells[0][i] == 2) {
                                cells[0][i] = 0;
                            }
                        }
                        extras[0] = null;
                        return;
                    case 1:
                        for (int i = rowCount - 1; i >= 0; i--) {
                            if (cells[i][0] == 1) {
                                cells[i][0] = 0;
                            }
                        }
                        values[0] = null;
                        return;
                    case 3:
                        cells[0][0] = 0;
                        namedValues[StringTable.cgza(1247421066)] = null;
                        return;
                }
            }
        }
    }
    /// <summary>
    /// Equals int.MaxValue and serves as the starting value for the per-row and per-column minimum
    /// scans.
    /// </summary>
    protected internal static int UnboundedLimit = 2147483647;
    /// <summary>
    /// Starts from defaultValue, so the result is never below the default, even when every cell
    /// resolves lower.
    /// </summary>
    public int Maximum()
    {
        int result = (int)defaultValue;
        for (int row = 0; row < rows; row++) {
            for (int column = 0; column < columns; column++) {
                int value = (int)ResolveValue(row, column);
                if (result < value) {
                    result = value;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Likewise, the result is never above the default.
    /// </summary>
    public int Minimum()
    {
        int result = (int)defaultValue;
        for (int row = 0; row < rows; row++) {
            for (int column = 0; column < columns; column++) {
                int value = (int)ResolveValue(row, column);
                if (result > value) {
                    result = value;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Starts at 0, so a column whose values are all negative, or a grid with no rows, yields 0.
    /// </summary>
    public int MaxInColumn(int column)
    {
        int result = 0;
        for (int row = 0; row < rows; row++) {
            int value = (int)ResolveValue(row, column);
            if (result < value) {
                result = value;
            }
        }
        return result;
    }
    /// <summary>
    /// Starts at UnboundedLimit, so with no rows it returns 2147483647.
    /// </summary>
    public int MinInColumn(int column)
    {
        int result = UnboundedLimit;
        for (int row = 0; row < rows; row++) {
            int value = (int)ResolveValue(row, column);
            if (result > value) {
                result = value;
            }
        }
        return result;
    }
    /// <summary>
    /// Row counterparts of the column scans, with the same starting values of 0 and UnboundedLimit.
    /// </summary>
    public int MaxInRow(int row)
    {
        int result = 0;
        for (int column = 0; column < columns; column++) {
            int value = (int)ResolveValue(row, column);
            if (result < value) {
                result = value;
            }
        }
        return result;
    }
    public int MinInRow(int row)
    {
        int result = UnboundedLimit;
        for (int column = 0; column < columns; column++) {
            int value = (int)ResolveValue(row, column);
            if (result > value) {
                result = value;
            }
        }
        return result;
    }
}
