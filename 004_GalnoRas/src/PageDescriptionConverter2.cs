/*
 * Defines a conversion pipeline with Xps, Oxps, Pcl, Ps and Tex as source types and Ps and Pcl as
 * target types. GetTargets yields a preprocessor, a page trimmer and an options holder lazily, in
 * that order. Items come from ItemSequence.ProduceItems, and the __ne7d2620a3cade0dce58de518
 * override yields nothing.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class PageDescriptionConverter2 : ConversionPipeline3
{
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
        // GetConverterSettings is called once for each processor that takes settings, so each one
        // gets the result of its own call.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[]{PageDescriptionLanguageFileType.Xps, PageDescriptionLanguageFileType.Oxps, PageDescriptionLanguageFileType.Pcl, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Tex}, new FileType[]{PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl});

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
