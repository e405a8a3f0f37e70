/*
 * Registers XPS, OXPS, PCL, PostScript and TeX sources against HTM, HTML, MHTML and MHT targets.
 * It supplies the pipeline's step lists, each built from the same converter settings.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

sealed class ConversionRegistry5:ConversionPipeline3
{
public static readonly IEnumerable<ConversionPair> Conversions=ConversionPair.CreatePrimaryPairs(
new FileType[]{PageDescriptionLanguageFileType.Xps,PageDescriptionLanguageFileType.Oxps,PageDescriptionLanguageFileType.Pcl,PageDescriptionLanguageFileType.Ps,PageDescriptionLanguageFileType.Tex},
new FileType[]{WebFileType.Htm,WebFileType.Html,WebFileType.Mhtml,WebFileType.Mht});

protected override IEnumerable<IConvertProcessor> GetTargets()
{
// Yields a single PDF preprocessor instance.
foreach (var v in new[]{new PdfConversionPreprocessor()})yield return v;
}

protected override IEnumerable<IConvertProcessor> GetProcessors()
{
// Yielded lazily in this order, so the trimmer comes before the settings holder; each enumeration
// creates new instances.
yield return new DocumentPageTrimmer (this.GetConverterSettings());
yield return new ConverterSettingsHolder (this.GetConverterSettings());
}

protected override IEnumerable<IConvertProcessor> GetItems()
{
return ConverterSteps.GetConverterSteps (this.GetConverterSettings());
}

}
