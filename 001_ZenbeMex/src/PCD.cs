/// <summary>
/// Builds a grid of rowCount by columnCount cells from one named attribute and hands it to the lCD
/// base. The shorter constructor only sets up the base. The longer one reads the attribute from
/// attributes, or from the GCpiFv() fallback when the attribute is absent. It checks each value
/// token case-insensitively against allowedValues and throws ArgumentException on a mismatch.
/// Tokens starting with 'c' or 't' select rows or columns for the next value token, which is then
/// applied to whole rows, whole columns, their intersection, or as the overall value. A final pass
/// settles the overall value when lCDiFg() still returns null.
/// </summary>
internal sealed class PCD : lCD
{
    /// <summary>
    /// Leaves every cell value to the base constructor and to later calls.
    /// </summary>
    public PCD(int rowCount, int columnCount, byte cellKindCount) : base(rowCount, columnCount, cellKindCount) { }

    public PCD(int rowCount, int columnCount, byte cellKindCount, string attributeName, string[] allowedValues, GCp attributes)
        : base(rowCount, columnCount, cellKindCount)
    {
        string value = attributes.GCpiFt(attributeName);
        bool found = false;
        // When the attribute is absent, only the fallback value is checked and applied through
        // lCDiFN, and no per-cell tokens are read.
        if (value == null)
        {
            value = attributes.GCpiFv().GCpiFt(attributeName);
            for (int i = allowedValues.Length - 1; i >= 0; i--)
            {
                // Both sides are upper-cased before comparing, so a value "ab" matches an allowed
                // "AB".
                if (value.ToUpper().Equals(allowedValues[i].ToUpper()))
                {
                    found = true;
                }
            }
            if (!found)
            {
                throw new System.ArgumentException("Bad value for " + attributeName + " attribute: " + value);
            }
            lCDiFN(value);
        }
        else
        {
            // state records which selectors precede the next value token: 0 none, 1 rows only, 2
            // columns only, 3 both. rowFlags and columnFlags hold the selections until that value
            // is applied.
            byte state = 0;
            bool[] columnFlags = null;
            bool[] rowFlags = null;
            var tokenizer = new xFv.ayv(value);
            while (tokenizer.m())
            {
                var token = tokenizer.n();
                switch (token[0])
                {
                    case 'c':
                        rowFlags = lCD.y(token, c);
                        // A 'c' after a 't' (state 2) or in state 3 gives state 3. Otherwise the
                        // state becomes 1, and any earlier row selection is replaced.
                        if (state == 2 || state == 3)
                        {
                            state = 3;
                        }
                        else
                        {
                            state = 1;
                        }
                        break;
                    case 't':
                        columnFlags = lCD.y(token, v);
                        // Mirrors the 'c' case: a 't' after a 'c' (state 1) gives state 3, and
                        // every other state gives 2.
                        if (state == 1)
                        {
                            state = 3;
                        }
                        else
                        {
                            state = 2;
                        }
                        break;
                    default:
                        found = false;
                        for (int i = allowedValues.Length - 1; i >= 0; i--)
                        {
                            if (token.ToUpper().Equals(allowedValues[i].ToUpper()))
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            throw new System.ArgumentException("Bad value for " + attributeName + " attribute: " + token);
                        }
                        // Example: a 't' token followed by a 'c' token moves state from 0 to 2 to
                        // 3, so the next value reaches lCDiFI for each cell flagged in both
                        // arrays. With no selector, the value goes to lCDiFN instead.
                        if (state == 0)
                        {
                            lCDiFN(token);
                        }
                        else if (state == 2)
                        {
                            for (int column = columnFlags.Length - 1; column >= 0; column--)
                            {
                                if (columnFlags[column])
                                {
                                    lCDiFM(column, token);
                                }
                            }
                        }
                        else if (state == 1)
                        {
                            for (int row = rowFlags.Length - 1; row >= 0; row--)
                            {
                                if (rowFlags[row])
                                {
                                    lCDiFY(row, token);
                                }
                            }
                        }
                        else
                        {
                            for (int column = columnFlags.Length - 1; column >= 0; column--)
                            {
                                for (int row = rowFlags.Length - 1; row >= 0; row--)
                                {
                                    if (columnFlags[column] && rowFlags[row])
                                    {
                                        lCDiFI(column, row, token);
                                    }
                                }
                            }
                        }
                        // Resetting here makes a selector apply only to the one value that follows
                        // it.
                        state = 0;
                        columnFlags = null;
                        rowFlags = null;
                        break;
                }
            }
            // If lCDiFg() is still null after parsing, count the cells of t that equal 0. Any such
            // cell means the fallback value is validated and applied, as in the absent-attribute
            // case.
            if (lCDiFg() == null)
            {
                int unsetCount = 0;
                for (int row = rowCount - 1; row >= 0; row--)
                {
                    for (int column = columnCount - 1; column >= 0; column--)
                    {
                        if (this.t[row][column] == 0)
                        {
                            unsetCount++;
                        }
                    }
                }
                if (unsetCount != 0)
                {
                    value = attributes.GCpiFv().GCpiFt(attributeName);
                    found = false;
                    for (int i = allowedValues.Length - 1; i >= 0; i--)
                    {
                        if (value.ToUpper().Equals(allowedValues[i].ToUpper()))
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        throw new System.ArgumentException("Bad value for " + attributeName + " attribute: " + value);
                    }
                    lCDiFN(value);
                }
                else
                {
                    // With no zero cell, the value at (0, 0) becomes the overall value, and what
                    // t[0][0] holds decides the clearing. 1 resets column-0 cells equal to 1 and
                    // nulls B[0]. 2 resets row-0 cells equal to 2 and nulls b[0]. 3 resets only
                    // (0, 0) and nulls one m entry.
                    lCDiFN(lCDiFU(0, 0));
                    switch (this.t[0][0])
                    {
                        case 1:
                            for (int row = rowCount - 1; row >= 0; row--)
                            {
                                if (this.t[row][0] == 1)
                                {
                                    this.t[row][0] = 0;
                                }
                            }
                            B[0] = null;
                            return;
                        case 2:
                            for (int column = columnCount - 1; column >= 0; column--)
                            {
                                if (this.t[0][column] == 2)
                                {
                                    this.t[0][column] = 0;
                                }
                            }
                            b[0] = null;
                            return;
                        case 3:
                            this.t[0][0] = 0;
                            m[YFP.O(-746234045)] = null;
                            return;
                    }
                }
            }
        }
    }
}
