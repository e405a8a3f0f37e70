/*
 * Constructor-only setup that gives each scan component a 64-entry table, keyed by its ColorIndex.
 * Each table is copied from the context table whose identifier equals the component's StyleCode. A
 * QuantizationCache is built over the tables only when the load options ask for fine JPEG decoder
 * quality.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

internal sealed class QuantTableBuilder
{
    #region Fields
    private readonly Dictionary<int, int[]> quantizationTables;

    private readonly JpegDecodingContext decodingContext;

    private readonly bool combinedScan;

    private readonly QuantizationCache quantizationCache;

    private readonly bool useFineQuality = true;
    #endregion

    #region Constructors
    public QuantTableBuilder(JpegDecodingContext context)
        : base()
    {
        // Missing load options leave fine quality off, replacing the true initializer.
        useFineQuality = context.GetLoadOptions() != null && context.GetLoadOptions().JpegDecoderQuality == SelneNo.ImageLoadOptions.JpegDecoderQuality.Fine;
        decodingContext = context;
        quantizationTables = new Dictionary<int, int[]>();
        foreach (NibbleRecord component in decodingContext.GetScanHeader().btcp())
        {
            // Allocated before the search, so a component with no matching table keeps 64 zeros; a
            // repeated ColorIndex replaces the earlier array.
            quantizationTables[(int)component.ColorIndex()] = new int[64];
            foreach (QuantizationTable table in decodingContext.GetHuffmanTables().Values)
            {
                if (table.GetIdentifier() == component.StyleCode())
                {
                    System.Array.Copy(table.values, 0, quantizationTables[(int)component.ColorIndex()], 0, 64);
                    break;
                }
            }
        }

        if (useFineQuality)
        {
            quantizationCache = new QuantizationCache(quantizationTables);
        }

        // Set only when btcm is 0xC and there is more than one component.
        combinedScan = context.GetScanHeader().btcm() == 0xC && context.GetScanHeader().btcp().Length > 1;
    }
    #endregion
}
