/// <summary>
/// Builds a CellPattern from a named argument whose value is a run of tokens. A token starting with
/// 't' selects rows and one starting with 'c' selects columns, each parsed into flags by
/// CellPattern.ParseFlags. Any other token is a value that must match an allowed value ignoring
/// case; it is applied to the default, the selected rows, the selected columns or their shared
/// cells, and then the selection is cleared. When the argument is absent, or no default is given
/// and a cell is left unset, the parent arguments' value is validated and becomes the default.
/// </summary>
internal sealed class MaskParser : CellPattern
{
    public MaskParser(int rows, int columns, byte kind) : base(rows, columns, kind)
    {
    }

    public MaskParser(int rows, int columns, byte kind, string name, string[] allowedValues, ArgumentMap arguments) : base(rows, columns, kind)
    {
        string value = arguments.GetValue(name);
        byte mode;
        string token;
        bool found = false;
        bool[] rowFlags, columnFlags;
        int rowIndex, columnIndex, row, column, columnPos, rowPos, valueIndex;
        // Without a local value, the parent's value serves the whole pattern. found is set when
        // any allowed value matches, and a mismatch throws ArgumentException naming the argument
        // and the value.
        if (value == null)
        {
            value = arguments.GetParent().GetValue(name);
            for (valueIndex = allowedValues.Length - 1; valueIndex >= 0; valueIndex--)
            {
                if (value.ToUpper().Equals(allowedValues[valueIndex].ToUpper()))
                {
                    found = true;
                }
            }
            if (!found)
            {
                throw new System.ArgumentException(StringTable.GetString(1247422429) + name + StringTable.GetString(1247422385) + value);
            }
            SetDefault(value);
            return;
        }
        int tokenIndex, cellRow, cellColumn, defaultIndex, unsetCount;
        ByteConversion.CharacterEnumerator tokens = new ByteConversion.CharacterEnumerator(value);
        // mode holds the pending selection: 0 none, 2 rows only, 1 columns only, 3 both. A 'c'
        // after a 't' gives 3, as does a 't' after a 'c', but a 't' after both drops back to 2.
        mode = 0;
        rowFlags = null;
        columnFlags = null;
        while (tokens.MoveNext())
        {
            token = tokens.GetCurrent();
            char first = token[0];
            if (first == 't')
            {
                rowFlags = CellPattern.ParseFlags(token, rowCount);
                if (mode == 1)
                {
                    mode = 3;
                    continue;
                }
                mode = 2;
                continue;
            }
            if (first == 'c')
            {
                columnFlags = CellPattern.ParseFlags(token, columnCount);
                if (mode == 2 || mode == 3)
                {
                    mode = 3;
                    continue;
                }
                mode = 1;
                continue;
            }
            found = false;
            for (tokenIndex = allowedValues.Length - 1; tokenIndex >= 0; tokenIndex--)
            {
                if (token.ToUpper().Equals(allowedValues[tokenIndex].ToUpper()))
                {
                    found = true;
                }
            }
            if (!found)
            {
                throw new System.ArgumentException(StringTable.GetString(1247422429) + name + StringTable.GetString(1247422385) + token);
            }
            // For example, a 't' token, a 'c' token, then a value move mode from 0 to 2 to 3, so
            // the value goes to every cell whose row and column flags are both set.
            if (mode == 0)
            {
                SetDefault(token);
            }
            else if (mode == 2)
            {
                for (rowIndex = rowFlags.Length - 1; rowIndex >= 0; rowIndex--)
                {
                    if (rowFlags[rowIndex])
                    {
                        SetRow(rowIndex, token);
                    }
                }
            }
            else if (mode == 1)
            {
                for (columnIndex = columnFlags.Length - 1; columnIndex >= 0; columnIndex--)
                {
                    if (columnFlags[columnIndex])
                    {
                        SetColumn(columnIndex, token);
                    }
                }
            }
            else
            {
                for (row = rowFlags.Length - 1; row >= 0; row--)
                {
                    for (column = columnFlags.Length - 1; column >= 0; column--)
                    {
                        if (rowFlags[row] && columnFlags[column])
                        {
                            SetCell(row, column, token);
                        }
                    }
                }
            }
            // Clearing makes each value consume only the selection before it; a value with no
            // selection becomes the default, replacing any earlier default.
            mode = 0;
            rowFlags = null;
            columnFlags = null;
        }
        // With no default, a cell kind still 0 pulls in the parent's value; otherwise cell (0,0)'s
        // value becomes the default and its setting is removed.
        if (GetDefault() == null)
        {
            unsetCount = 0;
            for (cellRow = rows - 1; cellRow >= 0; cellRow--)
            {
                for (cellColumn = columns - 1; cellColumn >= 0; cellColumn--)
                {
                    if (cellKinds[cellRow][cellColumn] == 0)
                    {
                        unsetCount++;
                    }
                }
            }
            if (unsetCount != 0)
            {
                value = arguments.GetParent().GetValue(name);
                found = false;
                for (defaultIndex = allowedValues.Length - 1; defaultIndex >= 0; defaultIndex--)
                {
                    if (value.ToUpper().Equals(allowedValues[defaultIndex].ToUpper()))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    throw new System.ArgumentException(StringTable.GetString(1247422429) + name + StringTable.GetString(1247422385) + value);
                }
                SetDefault(value);
                return;
            }
            SetDefault(GetCell(0, 0));
            // Kind 2 clears row 0's kind-2 markers and rowValues[0]; kind 1 clears column 0's
            // kind-1 markers and columnValues[0]; kind 3 clears the cell and its cellValues entry;
            // other kinds keep their markers.
            switch (cellKinds[0][0])
            {
                default:
                    return;
                case 2:
                    for (columnPos = columns - 1; columnPos >= 0; columnPos--)
                    {
                        if (cellKinds[0][columnPos] == 2)
                        {
                            cellKinds[0][columnPos] = 0;
                        }
                    }
                    rowValues[0] = null;
                    return;
                case 1:
                    for (rowPos = rows - 1; rowPos >= 0; rowPos--)
                    {
                        if (cellKinds[rowPos][0] == 1)
                        {
                            cellKinds[rowPos][0] = 0;
                        }
                    }
                    columnValues[0] = null;
                    return;
                case 3:
                    break;
            }
            cellKinds[0][0] = 0;
            cellValues[StringTable.GetString(1247421066)] = null;
        }
    }
}
