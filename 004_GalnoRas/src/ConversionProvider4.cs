/*
 * Declares the conversion pairs that ConversionPair.CreatePrimaryPairs builds from
 * FileType.GetAll<CompressionFileType>() and the WordProcessingFileType set minus its
 * ExcludedTargetTypes, while each of the three pipeline overrides yields an empty sequence.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider4 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<CompressionFileType>(), FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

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
