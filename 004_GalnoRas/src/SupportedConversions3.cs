/*
 * Declares conversions from PST, OST, NSF and OLM sources to every spreadsheet type outside
 * SpreadsheetFileType.ExcludedTargetTypes, built by ConversionPair.CreateSecondaryPairs. The three
 * overridden processor lists yield empty sequences.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class SupportedConversions3 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(new FileType[]
        {
            EmailFileType.Pst,
            EmailFileType.Ost,
            DatabaseFileType.Nsf,
            EmailFileType.Olm
        }, FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
