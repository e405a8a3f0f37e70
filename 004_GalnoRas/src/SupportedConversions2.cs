/*
 * Declares which conversions are supported: CAD source types paired with page-description targets,
 * excluding Svg, Ps, Pcl and the standard excluded targets. Processing runs through a converter
 * adapter followed by a page trimmer, with no targets of its own.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class SupportedConversions2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        (IEnumerable<FileType>)FileType.GetAll<CadFileType>(),
        (IEnumerable<FileType>)FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(
            PageDescriptionLanguageFileType.ExcludedTargetTypes.Concat<FileType>((IEnumerable<FileType>)new FileType[3]
            {
                PageDescriptionLanguageFileType.Svg,
                PageDescriptionLanguageFileType.Ps,
                PageDescriptionLanguageFileType.Pcl
            }).ToArray<FileType>()));

    /// <summary>
    /// No targets are produced here.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets() {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters() {
        // Both processors get the same converter settings, and the adapter is yielded before the
        // trimmer.
        yield return (IConvertProcessor) new ConverterAdapter(this.GetConverterSettings());
        yield return (IConvertProcessor) new DocumentPageTrimmer(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems() => ItemSequence.ProduceItems();
}
