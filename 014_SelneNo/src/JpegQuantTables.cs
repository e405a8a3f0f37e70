using System.Collections.Generic;
using SelneNo.ImageOptions;

/// <summary>
/// Class for JPEG quantization tables.
/// </summary>
internal static class JpegQuantTables
{
    /// <summary>
    /// The primary tables
    /// </summary>
    public static Dictionary<int, JpegQuantTable> primaryTables = new Dictionary<int, JpegQuantTable>();

    /// <summary>
    /// The secondary tables
    /// </summary>
    public static Dictionary<int, JpegQuantTable> secondaryTables = new Dictionary<int, JpegQuantTable>();

    /// <summary>
    /// The primary table sums
    /// </summary>
    public static Dictionary<int, int> primarySums = new Dictionary<int, int>();

    /// <summary>
    /// The secondary table sums
    /// </summary>
    public static Dictionary<int, int> secondarySums = new Dictionary<int, int>();

    /// <summary>
    /// Initializes static members of the <see cref="JpegQuantTables"/> class.
    /// </summary>
    static JpegQuantTables()
    {
        // Runs once, before any member is first used, and fills all four dictionaries.
        InitializeTables();
    }

    /// <summary>
    /// Gets the primary tables.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, JpegQuantTable> GetPrimaryTables()
    {
        return primaryTables;
    }

    /// <summary>
    /// Sets the primary tables.
    /// </summary>
    /// <param name="value">The value.</param>
    public static void SetPrimaryTables(Dictionary<int, JpegQuantTable> value)
    {
        // Replacing a table dictionary does not recompute the sums, so callers must keep the
        // tables and sums in step.
        primaryTables = value;
    }

    /// <summary>
    /// Gets the secondary tables.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, JpegQuantTable> GetSecondaryTables()
    {
        return secondaryTables;
    }

    /// <summary>
    /// Sets the secondary tables.
    /// </summary>
    /// <param name="value">The value.</param>
    public static void SetSecondaryTables(Dictionary<int, JpegQuantTable> value)
    {
        secondaryTables = value;
    }

    /// <summary>
    /// Gets the primary table sums.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, int> GetPrimarySums()
    {
        return primarySums;
    }

    /// <summary>
    /// Sets the primary table sums.
    /// </summary>
    /// <param name="value">The value.</param>
    public static void SetPrimarySums(Dictionary<int, int> value)
    {
        primarySums = value;
    }

    /// <summary>
    /// Gets the secondary table sums.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, int> GetSecondarySums()
    {
        return secondarySums;
    }

    /// <summary>
    /// Sets the secondary table sums.
    /// </summary>
    /// <param name="value">The value.</param>
    public static void SetSecondarySums(Dictionary<int, int> value)
    {
        secondarySums = value;
    }

    /// <summary>
    /// Builds one entry for every quality level from 0 to 100 inclusive, which is 101 entries in
    /// each dictionary.
    /// </summary>
    private static void InitializeTables()
    {
        for (int i = 0; i <= 100; i++)
        {
            secondaryTables[i] = JpegQuantTable.CreateWithQuality(0, CodecBuffers.Buffer10, JpegOptions.cwmm(i), true);
            primaryTables[i] = JpegQuantTable.CreateWithQuality(1, CodecBuffers.Buffer5, JpegOptions.cwmm(i), true);

            // Each sum starts at zero and accumulates every coefficient of its table.
            primarySums[i] = 0;
            secondarySums[i] = 0;
            {
                // Both tables are indexed by the primary table's length, so the secondary table
                // must be at least as long.
                for (int j = 0; j < primaryTables[i].Table.Length; j++)
                {
                    primarySums[i] += primaryTables[i].Table[j];
                    secondarySums[i] += secondaryTables[i].Table[j];
                }
            }
        }
    }
}
