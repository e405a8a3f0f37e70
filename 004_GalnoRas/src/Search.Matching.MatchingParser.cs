using System.Collections.Generic;

/// <summary>
/// Marks grid cells: "i" where the first list holds the default value, "d" where only the second
/// does, "e" where both marks meet and differ.
/// </summary>
internal static class MatrixBuilder
{
    /// <summary>
    /// Builds the grid of matching elements
    /// </summary>
    /// <typeparam name="TC">Column type</typeparam>
    /// <typeparam name="TR">Row type</typeparam>
    /// <param name="keyPathColumns">List with columns</param>
    /// <param name="keyPathRows">List with rows</param>
    internal static string[,] BuildStatusGrid<TC, TR>(List<TC>[] keyPathColumns, List<TR>[] keyPathRows)
    {
        // Grid size comes from the first column and row lists; the second lists must be at least
        // as long or indexing fails.
        var result = new string[keyPathColumns[0].Count, keyPathRows[0].Count];

        // Both passes merge the same way (i with i stays i, d with d stays d, any mix becomes e),
        // so their order does not change the result.
        ParsingColumns(keyPathColumns, keyPathRows, ref result);

        ParsingRows(keyPathColumns, keyPathRows, ref result);

        return result;
    }

    /// <summary>
    /// Check and parse columns
    /// </summary>
    /// <typeparam name="TC">Column type</typeparam>
    /// <typeparam name="TR">Row type</typeparam>
    /// <param name="keyPathColumns">List with columns</param>
    /// <param name="keyPathRows">List with rows</param>
    /// <param name="result">Reference result</param>
    private static void ParsingColumns<TC, TR>(IList<List<TC>> keyPathColumns, IList<List<TR>> keyPathRows,
        ref string[,] result)
    {
        // Cells whose column and row both hold non-default values in both lists stay null.
        for (int columnIndex = 0; columnIndex < keyPathColumns[0].Count; columnIndex++)
            if (Equals(keyPathColumns[0][columnIndex], default(TC)))
            {
                for (int rowIndex = 0; rowIndex < keyPathRows[0].Count; rowIndex++)
                    result[columnIndex, rowIndex] = result[columnIndex, rowIndex] == null || result[columnIndex, rowIndex] == "i"
                        ? "i"
                        : "e";
            }
            else if (Equals(keyPathColumns[1][columnIndex], default(TC)))
                for (int rowIndex = 0; rowIndex < keyPathRows[0].Count; rowIndex++)
                    result[columnIndex, rowIndex] = result[columnIndex, rowIndex] == null || result[columnIndex, rowIndex] == "d"
                        ? "d"
                        : "e";
    }

    /// <summary>
    /// Check and parse rows
    /// </summary>
    /// <typeparam name="TC">Column type</typeparam>
    /// <typeparam name="TR">Row type</typeparam>
    /// <param name="keyPathColumns">List with columns</param>
    /// <param name="keyPathRows">List with rows</param>
    /// <param name="result">Reference result</param>
    private static void ParsingRows<TC, TR>(IList<List<TC>> keyPathColumns, IList<List<TR>> keyPathRows,
        ref string[,] result)
    {
        for (int rowIndex = 0; rowIndex < keyPathRows[0].Count; rowIndex++)
            if (Equals(keyPathRows[0][rowIndex], default(TR)))
            {
                for (int columnIndex = 0; columnIndex < keyPathColumns[0].Count; columnIndex++)
                    result[columnIndex, rowIndex] = result[columnIndex, rowIndex] == null || result[columnIndex, rowIndex] == "i"
                        ? "i"
                        : "e";
            }
            else if (Equals(keyPathRows[1][rowIndex], default(TR)))
                for (int columnIndex = 0; columnIndex < keyPathColumns[0].Count; columnIndex++)
                    result[columnIndex, rowIndex] = result[columnIndex, rowIndex] == null || result[columnIndex, rowIndex] == "d"
                        ? "d"
                        : "e";
    }
}
