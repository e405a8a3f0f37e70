/*
 * Builds a cell pattern from a text spec read from the argument map. Selector tokens starting with
 * c or t pick columns or rows, and the next value token applies to those columns, those rows or
 * their intersection; with no selection it becomes the default. After parsing, a missing default
 * is filled either from a flag-dependent value or from cell (0,0), whose own rule is then removed.
 * The query methods compare stored or effective cell values against fixed table strings.
 */
using System;

internal sealed class PatternRuleParser : CellPattern
{
    public PatternRuleParser(int rows, int columns, byte style) : base(rows, columns, style)
    {
    }

    public PatternRuleParser(int rows, int columns, byte style, ArgumentMap arguments) : base(rows, columns, style)
    {
        string spec = arguments.GetValue(StringTable.GetString(1247528700));
        // Without a spec the pattern only gets a default, chosen by the boolean argument.
        if (spec == null)
        {
            if (arguments.GetBool(StringTable.GetString(1247424629))) SetDefault(StringTable.GetString(1247414580));
            else SetDefault(StringTable.GetString(1247414549));
            return;
        }
        ByteConversion.CharacterEnumerator tokens = new ByteConversion.CharacterEnumerator(spec);
        byte scope = 0;
        bool[] selectedRows = null;
        bool[] selectedColumns = null;
        while (tokens.HasMoreTokens())
        {
            string token = tokens.NextToken().ToLower();
            char letter = token[0];
            switch (letter)
            {
                case 'c':
                    selectedColumns = CellPattern.ParseSelection(token, base.columnCount);
                    // scope works as a bit set: 1 means columns are chosen, 2 rows, and 3 both, so
                    // c and t may come in either order before a value.
                    if (scope == 2 || scope == 3) scope = 3; else scope = 1;
                    continue;
                case 'd':
                case 'e':
                case 'r':
                    // Only d, e or r can start a value token, which then falls through to the
                    // checks below.
                    break;
                case 't':
                    selectedRows = CellPattern.ParseSelection(token, base.rowCount);
                    if (scope == 1 || scope == 3) scope = 3; else scope = 2;
                    continue;
                default:
                    throw new ArgumentException(StringTable.GetString(1247528680) + token);
            }
            // The value must be one of three table strings; anything else is rejected, with the
            // token in the message.
            if (!token.ToUpper().Equals(StringTable.GetString(1247414580).ToUpper())
                && !token.ToUpper().Equals(StringTable.GetString(1247414555).ToUpper())
                && !token.ToUpper().Equals(StringTable.GetString(1247414549).ToUpper()))
                throw new ArgumentException(StringTable.GetString(1247528680) + token);
            // With the flag set, two of the three values are refused, leaving only the first
            // allowed.
            if (arguments.GetBool(StringTable.GetString(1247424629)))
            {
                if (token.ToUpper().Equals(StringTable.GetString(1247414555).ToUpper())
                    || token.ToUpper().Equals(StringTable.GetString(1247414549).ToUpper()))
                    throw new ArgumentException(StringTable.GetString(1247528634));
            }
            // Example: a t selector for two rows followed by a value sets those two rows; a value
            // with no selector becomes the default.
            if (scope == 0) { SetDefault(token); }
            else if (scope == 2)
            {
                for (int row = selectedRows.Length - 1; row >= 0; row--)
                    if (selectedRows[row]) SetRow(row, token);
            }
            else if (scope == 1)
            {
                for (int column = selectedColumns.Length - 1; column >= 0; column--)
                    if (selectedColumns[column]) SetColumn(column, token);
            }
            else
            {
                for (int row = selectedRows.Length - 1; row >= 0; row--)
                    for (int column = selectedColumns.Length - 1; column >= 0; column--)
                        if (selectedRows[row] && selectedColumns[column]) SetCell(row, column, token);
            }
            // Selections are cleared after each value, so a selector reaches only the next value
            // token.
            scope = 0; selectedRows = null; selectedColumns = null;
        }
        // When no default token was given, a default comes from the flag if any cell has state 0;
        // otherwise it comes from cell (0,0).
        if (base.GetDefault() == null)
        {
            int unsetCount = 0;
            for (int row = rows - 1; row >= 0; row--)
                for (int column = columns - 1; column >= 0; column--)
                    if (base.cellStates[row][column] == 0) unsetCount++;
            if (unsetCount != 0)
            {
                if (arguments.GetBool(StringTable.GetString(1247424629))) SetDefault(StringTable.GetString(1247414580));
                else SetDefault(StringTable.GetString(1247414549));
                return;
            }
            // Every cell is covered here, so the value of cell (0,0) becomes the default, and the
            // rule that produced it is removed from row 0, column 0 or cell (0,0) according to its
            // state.
            SetDefault(GetCell(0, 0));
            // The state codes pair with the stores: 2 with rowValues, 1 with columnValues and 3
            // with cellValues.
            switch (base.cellStates[0][0])
            {
                case 2:
                    for (int column = columns - 1; column >= 0; column--)
                        if (base.cellStates[0][column] == 2) base.cellStates[0][column] = 0;
                    base.rowValues[0] = null;
                    break;
                case 1:
                    for (int row = rows - 1; row >= 0; row--)
                        if (base.cellStates[row][0] == 1) base.cellStates[row][0] = 0;
                    base.columnValues[0] = null;
                    break;
                case 3:
                    base.cellStates[0][0] = 0;
                    base.cellValues[StringTable.GetString(1247421066)] = null;
                    break;
            }
        }
    }

    /// <summary>
    /// True only when the default equals the flag-set default string and every cell state is 0.
    /// </summary>
    public bool IsEmpty()
    {
        if (((string)base.GetDefault()).Equals(StringTable.GetString(1247414580)))
        {
            for (int row = base.rowCount - 1; row >= 0; row--)
                for (int column = base.columnCount - 1; column >= 0; column--)
                    if (base.cellStates[row][column] != 0) return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false as soon as any effective cell value equals that string, and true otherwise.
    /// </summary>
    public bool HasNoCellValues()
    {
        for (int row = base.rowCount - 1; row >= 0; row--)
            for (int column = base.columnCount - 1; column >= 0; column--)
                if (((string)base.GetEffectiveCell(row, column)).Equals(StringTable.GetString(1247414580))) return false;
        return true;
    }

    public bool IsSetAt(int row, int column)
    {
        if (((string)base.GetCell(row, column)).Equals(StringTable.GetString(1247414555))) return true;
        return false;
    }

    public bool IsUnsetAt(int row, int column)
    {
        if (((string)base.GetCell(row, column)).Equals(StringTable.GetString(1247414580))) return true;
        return false;
    }
}
