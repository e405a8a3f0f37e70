/*
 * Supplies a conversion rule set whose static Conversions table comes from
 * ConversionPair.CreatePrimaryPairs, given four email and database source types and the
 * word-processing types filtered by WordProcessingFileType.ExcludedTargetTypes.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

sealed class EmailConversionRules : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] { EmailFileType.Pst, EmailFileType.Ost, DatabaseFileType.Nsf, EmailFileType.Olm }, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    /// <summary>
    /// Each override here is an iterator holding only yield break, so callers get an empty,
    /// non-null sequence of processors.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
