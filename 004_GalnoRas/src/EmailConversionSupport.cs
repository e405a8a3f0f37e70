/*
 * Registers conversions among the email formats Eml, Emlx and Msg by passing the same list as both
 * sources and targets to CreatePrimaryPairs. The three pipeline overrides yield no processors.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class EmailConversionSupport : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new List<FileType> { EmailFileType.Eml, EmailFileType.Emlx, EmailFileType.Msg },
        new List<FileType> { EmailFileType.Eml, EmailFileType.Emlx, EmailFileType.Msg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConversions()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
