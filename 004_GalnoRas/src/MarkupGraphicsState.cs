/*
 * Declares e-book to spreadsheet conversions, with EPUB, MOBI and AZW3 sources and spreadsheet
 * targets minus the excluded list. For these it yields no target processors, converters from
 * ConverterPipelines, and then three post-processors in the listed order. PathResolver gives a
 * template whose ResolveIfValid returns null unless CanProcess accepts the path.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRuleProvider2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(new FileType[] { EBookFileType.Epub, EBookFileType.Mobi, EBookFileType.Azw3 },
            FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        // Each post-processor gets the same converter settings.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new StyleRule(GetConverterSettings());
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}

internal abstract class PathResolver
{
    protected abstract bool CanProcess(string path);
    protected abstract string Process(string path);

    public string ResolveIfValid(string path)
    {
        return !CanProcess(path) ? null : Process(path);
    }
}
