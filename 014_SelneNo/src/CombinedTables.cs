/*
 * Builds one integer table when the type loads, with the preprocessing table first and the
 * postprocessing table right after it. GetCombinedTable returns that same array on every call, so
 * a change to it is seen by every caller.
 */
using System;

using SelneNo.Shapes;

#nullable enable

internal static class CombinedTables
{
    private static readonly int[] combinedTable;

    
    static CombinedTables()
    {
        // Retrieves the lookup tables for the preprocessing and postprocessing operations
        int[] preProcessingLookupTable = PreprocessingLookup.GetTable();
        int[] postProcessingLookupTable = PostprocessingLookup.GetTable();

        // Combine tables
        var combinedLut = new int[preProcessingLookupTable.Length + postProcessingLookupTable.Length];
        preProcessingLookupTable.CopyTo(combinedLut, 0);
        // With a preprocessing table of n entries, postprocessing entry k lands at index n + k.
        postProcessingLookupTable.CopyTo(combinedLut,
            preProcessingLookupTable.Length);

        combinedTable = combinedLut;
    }

    public static int[] GetCombinedTable()
    {
        return combinedTable;
    }
}
