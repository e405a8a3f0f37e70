/// <summary>
/// Grid that fills lists of span positions from a configuration string. The first constructor
/// accepts only mode 1. The second constructor reads a spec made of kind names, each followed by
/// five numbers for width, left, depth, height and right. Tokens starting with 't' select rows, and
/// the entries gathered so far go either to those rows or to the default. If the spec is missing or
/// yields no entries, a single full-extent entry of a fallback kind becomes the default. A later
/// pass checks the grid cells when no default was set.
/// </summary>
internal sealed class SpanTableBuilder : CellGrid2
{
    public SpanTableBuilder(int rowCount, int columnCount, byte mode) : base(rowCount, columnCount, mode)
    {
        // Any other mode throws after the base has already been constructed.
        if (mode != 1)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1247539395));
        }
    }
    public SpanTableBuilder(int rowCount, int columnCount, int depth, ValueGrid grid, byte mode, ConfigSource config) : base(rowCount, columnCount, mode)
    {
        int number, kind;
        ShapePosition[] positions;
        ShapePosition current;
        System.Collections.Generic.List<ShapePosition> items;
        int fieldIndex;
        string spec = config.GetSetting(StringTable.GetString(1247539358));
        kind = -1;
        if (spec == null)
        {
            // The fallback kind is 1 when the second setting is absent and 0 when it is present.
            // ParseSpanKind tests those same table names first.
            if (config.GetSetting(StringTable.GetString(1247539337)) == null)
            {
                kind = ParseSpanKind(StringTable.GetString(1247432534));
            }
            else
            {
                kind = ParseSpanKind(StringTable.GetString(1247750810));
            }
            if (kind == -1)
            {
                throw new System.ArgumentException(StringTable.GetString(1247539334) + spec + StringTable.GetString(1247082951));
            }
            positions = new ShapePosition[1];
            // Uses the same full extents every new entry starts with: zeros, columnCount,
            // grid.Maximum() + 1 and depth.
            positions[0] = new ShapePosition(kind, 0, columnCount, 0, grid.Maximum() + 1, depth);
            SetDefault((object)positions);
            return;
        }
        string token;
        bool expectNumber;
        byte selectionMode;
        bool[] selection;
        int index, finalIndex, columnIndex, rowIndex, cellRow, cellColumn, emptyCount;
        ByteConverter.Tokenizer tokenizer = new ByteConverter.Tokenizer(spec);
        // selectionMode is 0 until the first 't' token and 2 after it. At 0, pending entries
        // become the default.
        selectionMode = 0;
        selection = null;
        token = null;
        // expectNumber and fieldIndex form the parser state. A kind name starts field 0, and after
        // field 4 the parser expects another kind name or a 't' token.
        expectNumber = false;
        fieldIndex = 0;
        items = new System.Collections.Generic.List<ShapePosition>(10);
        number = 0;
        current = null;
        while (tokenizer.HasMoreTokens())
        {
            token = tokenizer.NextToken();
            // A 't' token flushes pending entries under the previous selection and then starts a
            // new selection.
            if (token[0] == 't')
            {
                if (items.Count > 0)
                {
                    // The last pending entry's Right, Depth and Height are overwritten with full
                    // extents, replacing any values parsed for those fields.
                    current.Right = columnCount;
                    current.Depth = depth;
                    current.Height = grid.Maximum() + 1;
                    positions = new ShapePosition[items.Count];
                    items.CopyTo(positions);
                    if (selectionMode == 0)
                    {
                        SetDefault((object)positions);
                    }
                    else if (selectionMode == 2)
                    {
                        // Every selected row receives the same positions array.
                        for (index = selection.Length - 1; index >= 0; index--)
                        {
                            if (selection[index])
                            {
                                SetFormula(index, (object)positions);
                            }
                        }
                    }
                }
                items.Clear();
                // A fieldIndex of -1 with expectNumber false means the next token must be a kind
                // name.
                fieldIndex = -1;
                expectNumber = false;
                // The row selection is parsed against the base's rows.
                selection = CellGrid2.ParseSelection(token, rows);
                selectionMode = 2;
            }
            else if (expectNumber)
            {
                try
                {
                    number = int.Parse(token);
                }
                catch (System.FormatException ex)
                {
                    // A non-numeric token is rethrown as an ArgumentException carrying the whole
                    // spec.
                    throw new System.ArgumentException(StringTable.GetString(1247539291) + spec, (System.Exception)ex);
                }
                switch (fieldIndex)
                {
                    // Width must lie from 0 to grid.Maximum() + 1 inclusive; anything outside
                    // throws.
                    case 0:
                        if (number < 0 || number > grid.Maximum() + 1)
                        {
                            throw new System.ArgumentException(StringTable.GetString(1247539236) + number.ToString());
                        }
                        current.Width = number;
                        break;
                    // Left must lie from 0 to columnCount inclusive; anything outside throws.
                    case 1:
                        if (number < 0 || number > columnCount)
                        {
                            throw new System.ArgumentException(StringTable.GetString(1247541238) + number.ToString());
                        }
                        current.Left = number;
                        break;
                    // Depth rejects negatives but clamps large values. For example, a depth limit
                    // of 5 and a token of 9 store 5.
                    case 2:
                        if (number < 0)
                        {
                            throw new System.ArgumentException(StringTable.GetString(1247541191) + number.ToString());
                        }
                        if (number > depth)
                        {
                            number = depth;
                        }
                        current.Depth = number;
                        break;
                    // Height rejects negatives and clamps to grid.Maximum() + 1.
                    case 3:
                        if (number < 0)
                        {
                            throw new System.ArgumentException(StringTable.GetString(1247541137) + number.ToString());
                        }
                        if (number > grid.Maximum() + 1)
                        {
                            number = grid.Maximum() + 1;
                        }
                        current.Height = number;
                        break;
                    // Right rejects negatives and clamps to columnCount.
                    case 4:
                        if (number < 0)
                        {
                            throw new System.ArgumentException(StringTable.GetString(1247541101) + number.ToString());
                        }
                        if (number > columnCount)
                        {
                            number = columnCount;
                        }
                        current.Right = number;
                        break;
                }
                // For example, a kind name followed by 3 1 2 4 5 sets Width 3, Left 1, Depth 2,
                // Height 4 and Right 5, then waits for a new kind.
                if (fieldIndex < 4)
                {
                    fieldIndex++;
                    expectNumber = true;
                }
                else if (fieldIndex == 4)
                {
                    fieldIndex = 0;
                    expectNumber = false;
                }
                else
                {
                    throw new System.InvalidOperationException(StringTable.GetString(1247541048) + spec);
                }
            }
            else if (!expectNumber)
            {
                // An unrecognised kind name throws with that token in the message.
                kind = ParseSpanKind(token);
                if (kind == -1)
                {
                    throw new System.ArgumentException(StringTable.GetString(1247539334) + token + StringTable.GetString(1247082951));
                }
                expectNumber = true;
                fieldIndex = 0;
                // Every new entry starts at full extents, wherever it falls in the list.
                if (items.Count == 0)
                {
                    current = new ShapePosition(kind, 0, columnCount, 0, grid.Maximum() + 1, depth);
                }
                else
                {
                    current = new ShapePosition(kind, 0, columnCount, 0, grid.Maximum() + 1, depth);
                }
                items.Add(current);
            }
        }
        // A spec that yields no entries, such as one made only of 't' tokens, falls back to the
        // single default entry.
        if (items.Count == 0)
        {
            if (config.GetSetting(StringTable.GetString(1247539337)) == null)
            {
                kind = ParseSpanKind(StringTable.GetString(1247432534));
            }
            else
            {
                kind = ParseSpanKind(StringTable.GetString(1247750810));
            }
            if (kind == -1)
            {
                throw new System.ArgumentException(StringTable.GetString(1247539334) + spec + StringTable.GetString(1247082951));
            }
            positions = new ShapePosition[1];
            positions[0] = new ShapePosition(kind, 0, columnCount, 0, grid.Maximum() + 1, depth);
            SetDefault((object)positions);
            return;
        }
        // The final flush mirrors the 't' flush, including resetting the last entry's Right, Depth
        // and Height.
        current.Right = columnCount;
        current.Depth = depth;
        current.Height = grid.Maximum() + 1;
        positions = new ShapePosition[items.Count];
        items.CopyTo(positions);
        if (selectionMode == 0)
        {
            SetDefault((object)positions);
        }
        else if (selectionMode == 2)
        {
            for (finalIndex = selection.Length - 1; finalIndex >= 0; finalIndex--)
            {
                if (selection[finalIndex])
                {
                    SetFormula(finalIndex, (object)positions);
                }
            }
        }
        // This branch runs only when every entry went to selected rows, so no default has been
        // set.
        if (GetDefault() == null)
        {
            emptyCount = 0;
            // Counts zero cells across the whole grid; the iteration order does not affect the
            // count.
            for (cellRow = rowCount - 1; cellRow >= 0; cellRow--)
            {
                for (cellColumn = columnCount - 1; cellColumn >= 0; cellColumn--)
                {
                    if (cells[cellRow][cellColumn] == 0)
                    {
                        emptyCount++;
                    }
                }
            }
            // Any zero cell leads to a fallback default entry, and the constructor ends.
            if (emptyCount != 0)
            {
                if (config.GetSetting(StringTable.GetString(1247539337)) == null)
                {
                    kind = ParseSpanKind(StringTable.GetString(1247432534));
                }
                else
                {
                    kind = ParseSpanKind(StringTable.GetString(1247750810));
                }
                if (kind == -1)
                {
                    throw new System.ArgumentException(StringTable.GetString(1247539334) + spec + StringTable.GetString(1247082951));
                }
                positions = new ShapePosition[1];
                positions[0] = new ShapePosition(kind, 0, columnCount, 0, grid.Maximum() + 1, depth);
                SetDefault((object)positions);
                return;
            }
            // With no zero cells, the value at (0, 0) becomes the default. That cell's marker then
            // decides what is cleared.
            SetDefault(GetNamedValue(0, 0));
            switch (cells[0][0])
            {
                default:
                    return;
                // Marker 2 clears every 2 in row 0 and drops extras[0].
                case 2:
                    for (columnIndex = columnCount - 1; columnIndex >= 0; columnIndex--)
                    {
                        if (cells[0][columnIndex] == 2)
                        {
                            cells[0][columnIndex] = 0;
                        }
                    }
                    extras[0] = null;
                    return;
                // Marker 1 clears every 1 in column 0 and drops values[0].
                case 1:
                    for (rowIndex = rowCount - 1; rowIndex >= 0; rowIndex--)
                    {
                        if (cells[rowIndex][0] == 1)
                        {
                            cells[rowIndex][0] = 0;
                        }
                    }
                    values[0] = null;
                    return;
                // Marker 3 clears only cell (0, 0) and one named value. Any other marker leaves
                // everything unchanged.
                case 3:
                    break;
            }
            cells[0][0] = 0;
            namedValues[StringTable.GetString(1247421066)] = (object)null;
        }
    }
    /// <summary>
    /// Maps five table names to kinds 1, 0, 3, 4 and 2 using an ordinal, case-sensitive comparison.
    /// Any other name returns -1.
    /// </summary>
    private int ParseSpanKind(string name)
    {
        if (name.Equals(StringTable.GetString(1247432534)))
        {
            return 1;
        }
        if (name.Equals(StringTable.GetString(1247750810)))
        {
            return 0;
        }
        if (name.Equals(StringTable.GetString(1247541014)))
        {
            return 3;
        }
        if (name.Equals(StringTable.GetString(1247540999)))
        {
            return 4;
        }
        if (name.Equals(StringTable.GetString(1247540976)))
        {
            return 2;
        }
        return -1;
    }
}
