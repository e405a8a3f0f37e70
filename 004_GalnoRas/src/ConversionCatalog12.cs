/*
 * Declares conversion pairs between email types and word-processing types, each built by
 * CreateExcludingEnumerable, the first from Pst, Ost and Olm and the second from
 * ExcludedTargetTypes. Its overrides yield no targets, one ConverterOptionsHolder as converter,
 * and items from ConverterPipeline2, both built from the same converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog12 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<EmailFileType>(new EmailFileType[3]
        {
            EmailFileType.Pst,
            EmailFileType.Ost,
            EmailFileType.Olm
        }),
        FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes)
    );
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline2.CreatePipeline(GetConverterSettings());
    }
}
