/*
 * Builds a grid of cell values for a word from the rule text stored under it in a dictionary,
 * falling back to the dictionary's default entry when the word has none. The text is split into
 * tokens: a token starting with 't' or 'c' selects columns or rows, and any other token is a value
 * that must appear in dictWords and is applied to whatever was selected since the previous value.
 * After parsing, a grid with no default value is refilled from the fallback entry if any cell is
 * still 0. Otherwise the grid is filled from cell (0, 0) through SetAll, and that cell's marker is
 * cleared.
 */
using System;

/// <summary>
/// Fills a grid from the rules found in a dictionary for a word.
/// </summary>
internal sealed class CellRangeParser : GridBase
{
    public CellRangeParser(int rowCount, int columnCount, byte style) : base(rowCount, columnCount, style)
    {
    }

    public CellRangeParser(int rowCount, int columnCount, byte style, string word, string[] dictWords, ConfigStore dict)
        : base(rowCount, columnCount, style)
    {
        // A null result means the word has no entry of its own. The default dictionary's entry
        // must then match one of dictWords, ignoring case, or an ArgumentException naming the word
        // and that entry is thrown.
        string searchedWords = dict.Find(word);
        bool found = false;
        if (searchedWords == null)
        {
            searchedWords = dict.GetDefault().Find(word);
            for (int i = dictWords.Length - 1; i >= 0; i--)
            {
                if (searchedWords.ToUpper().Equals(dictWords[i].ToUpper()))
                    found = true;
            }
            if (!found)
                throw new ArgumentException(StringTable2.Lookup(-2076505440) + word + StringTable2.Lookup(-2076505404) + searchedWords);

            SetAll(searchedWords);
            return;
        }

        ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(searchedWords);
        // mode records what the pending selection holds: 0 means nothing, 1 rows only, 2 columns
        // only, and 3 both. Example: tokens 't…', 'c…', value move mode from 0 to 2 to 3, so the
        // value goes to every cell whose column flag and row flag are both set. A value with no
        // selector before it fills the whole grid.
        byte mode = 0;
        bool[] columnFlags = null;
        bool[] rowFlags = null;
        while (tokenizer.HasMoreTokens())
        {
            string token = tokenizer.NextToken();
            switch (token[0])
            {
                case 't':
                    columnFlags = ParseFlags(token, ColumnLimit);
                    if (mode == 1)
                        mode = 3;
                    else
                        mode = 2;
                    break;
                case 'c':
                    rowFlags = ParseFlags(token, RowLimit);
                    if (mode == 2 || mode == 3)
                        mode = 3;
                    else
                        mode = 1;
                    break;
                default:
                    found = false;
                    for (int i = dictWords.Length - 1; i >= 0; i--)
                    {
                        if (token.ToUpper().Equals(dictWords[i].ToUpper()))
                            found = true;
                    }
                    if (!found)
                        throw new ArgumentException(StringTable2.Lookup(-2076505440) + word + StringTable2.Lookup(-2076505404) + token);

                    if (mode == 0)
                    {
                        SetAll(token);
                    }
                    else if (mode == 2)
                    {
                        for (int i = columnFlags.Length - 1; i >= 0; i--)
                        {
                            if (columnFlags[i])
                                SetColumn(i, token);
                        }
                    }
                    else if (mode == 1)
                    {
                        for (int i = rowFlags.Length - 1; i >= 0; i--)
                        {
                            if (rowFlags[i])
                                SetRow(i, token);
                        }
                    }
                    else
                    {
                        for (int i = columnFlags.Length - 1; i >= 0; i--)
                        {
                            for (int j = rowFlags.Length - 1; j >= 0; j--)
                            {
                                if (columnFlags[i] && rowFlags[j])
                                    SetCell(i, j, token);
                            }
                        }
                    }
                    // Resetting after each value ties every selection to one value only. A later
                    // value with no new selector therefore falls back to filling the whole grid.
                    mode = 0;
                    columnFlags = null;
                    rowFlags = null;
                    break;
            }
        }

        // A single cell still holding 0 in Cells is enough to discard everything the tokens set
        // and refill the whole grid from the default entry.
        if (GetDefaultValue() == null)
        {
            int emptyCount = 0;
            for (int i = rowCount - 1; i >= 0; i--)
            {
                for (int j = columnCount - 1; j >= 0; j--)
                {
                    if (Cells[i][j] == 0)
                        emptyCount++;
                }
            }
            if (emptyCount != 0)
            {
                searchedWords = dict.GetDefault().Find(word);
                found = false;
                for (int i = dictWords.Length - 1; i >= 0; i--)
                {
                    if (searchedWords.ToUpper().Equals(dictWords[i].ToUpper()))
                        found = true;
                }
                if (!found)
                    throw new ArgumentException(StringTable2.Lookup(-2076505440) + word + StringTable2.Lookup(-2076505404) + searchedWords);

                SetAll(searchedWords);
                return;
            }

            // With every cell set, the marker code at Cells[0][0] decides what is cleared. Code 2
            // clears the matching codes in row 0 and ColumnValues[0], code 1 clears those in
            // column 0 and RowValues[0], and code 3 clears just that cell and one NamedValues
            // entry.
            SetAll(GetCell(0, 0));
            switch (Cells[0][0])
            {
                case 2:
                    for (int j = columnCount - 1; j >= 0; j--)
                    {
                        if (Cells[0][j] == 2)
                            Cells[0][j] = 0;
                    }
                    ColumnValues[0] = null;
                    break;
                case 1:
                    for (int i = rowCount - 1; i >= 0; i--)
                    {
                        if (Cells[i][0] == 1)
                            Cells[i][0] = 0;
                    }
                    RowValues[0] = null;
                    break;
                case 3:
                    Cells[0][0] = 0;
                    NamedValues[StringTable2.Lookup(-2076506083)] = null;
                    break;
            }
        }
    }
}
