/*
 * Declares the conversion pairs from compression file types to spreadsheet file types, leaving out
 * SpreadsheetFileType.ExcludedTargetTypes as targets; the three pipeline hooks supply nothing.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FormatCatalog3 : ConversionPipeline3
{
    /// <summary>
    /// Supported conversion pairs.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
            FileType.GetAll<CompressionFileType>(),
            FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    /// <summary>
    /// Each override is an iterator that holds only a yield break, so enumerating targets, output
    /// formats or items gives an empty sequence, not null.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetOutputFormats()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
