/*
 * Sets up a conversion pipeline that turns web documents (CHM, HTM, HTML, MHTML, MHT) into image
 * types other than those in ImageFileType.ExcludedTargetTypes. Conversions holds those source
 * types together with the allowed image targets. The three overrides each supply one stage's
 * processors as a lazy iterator. Each enumeration therefore builds new processor objects and calls
 * GetConverterSettings again for each processor that takes settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionFileTypes5 : ConversionPipeline3
{
    /// <summary>
    /// A collection of supported formats specifically for Web Conversions
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] { WebFileType.Chm, WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht }, FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
        yield return new TiffResolutionConverter();
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new WatermarkApplier();
    }

    protected override IEnumerable<IConvertProcessor> GetImageSteps()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield return new InputStep();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new FinalizeStep();
    }
}
