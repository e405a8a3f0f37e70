using System.Collections.Generic;

/// <summary>
/// Cache of the tables built for each quality level.
/// </summary>
internal static class ScaleTableCache
{
    /// <summary>
    /// Store primary tables for quality levels 0..100
    /// </summary>
    public static Dictionary<int, ScaleTable> PrimaryTables ;
    
    /// <summary>
    /// Store secondary tables for quality levels 0..100
    /// </summary>
    public static Dictionary<int, ScaleTable> SecondaryTables;

    /// <summary>
    /// Sum of the primary table entries for each quality
    /// </summary>
    public static Dictionary<int, int> PrimaryTotals;

    /// <summary>
    /// Sum of the secondary table entries for each quality
    /// </summary>
    public static Dictionary<int, int> SecondaryTotals;

    static ScaleTableCache()
    {
        PrimaryTables = new Dictionary<int, ScaleTable>();
        SecondaryTables = new Dictionary<int, ScaleTable>();
        PrimaryTotals = new Dictionary<int, int>();
        SecondaryTotals = new Dictionary<int, int>();
        BuildTables();
    }

    public static Dictionary<int, ScaleTable> GetPrimaryTables()
    {
        return PrimaryTables;
    }

    public static void SetPrimaryTables(Dictionary<int, ScaleTable> tables)
    {
        PrimaryTables = tables;
    }

    public static Dictionary<int, ScaleTable> GetSecondaryTables()
    {
        return SecondaryTables;
    }

    public static void SetSecondaryTables(Dictionary<int, ScaleTable> tables)
    {
        SecondaryTables = tables;
    }

    public static Dictionary<int, int> GetPrimaryTotals()
    {
        return PrimaryTotals;
    }

    /// <summary>
    /// Despite its name, this overload sets PrimaryTotals.
    /// </summary>
    public static void SetPrimaryTables(Dictionary<int, int> totals)
    {
        PrimaryTotals = totals;
    }

    public static Dictionary<int, int> GetSecondaryTotals()
    {
        return SecondaryTotals;
    }

    /// <summary>
    /// Despite its name, this overload sets SecondaryTotals.
    /// </summary>
    public static void SetSecondaryTables(Dictionary<int, int> totals)
    {
        SecondaryTotals = totals;
    }

    /// <summary>
    /// Creates the tables for each quality. 
    /// </summary>
    private static void BuildTables()
    {
        for (int i = 0; i <= 100; i++)
		{
			SecondaryTables[i] = ScaleTable.d(0, CodecTables.u, JpegEncodingOptions.ScaleFromQuality(i), true);
			PrimaryTables[i] = ScaleTable.d(1, CodecTables.n, JpegEncodingOptions.ScaleFromQuality(i), true);
          
			PrimaryTotals[i] = 0;
			SecondaryTotals[i] = 0;
			// Assumes both tables for a quality have the same number of entries.
			for (int j = 0; j < PrimaryTables[i].fci.Length; j++)
			{
				PrimaryTotals[i] += PrimaryTables[i].fci[j];
				SecondaryTotals[i] += SecondaryTables[i].fci[j];
			}
		}
    }
}
