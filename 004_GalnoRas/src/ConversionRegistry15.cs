/*
 * Declares conversions from diagram file types, less the excluded sources, to page description
 * language types, less the excluded targets and SVG, PS and PCL, which are served only through
 * fallback converters.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry15 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(System.Linq.Enumerable.Concat<FileType>(PageDescriptionLanguageFileType.ExcludedTargetTypes, new FileType[] { PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl }).ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // There are no direct targets, so requests go to the fallback converters.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetFallbackConverters()
    {
        // Yielded before the PDL step, so it comes first in the fallback sequence.
        yield return new DocumentPageTrimmer(GetConverterSettings());

        yield return new PdlConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
