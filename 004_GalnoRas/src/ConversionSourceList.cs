/*
 * Declares the web source formats CHM, HTM, HTML, MHTML and MHT and pairs them with PDF target
 * types for conversion. It supplies the pipeline with one HTML post-processor as its target, and
 * with a converter adapter and pipeline steps that are each built from the converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionSourceList : ConversionPipeline3
{
    /// <summary>
    /// The targets are the PDF types returned by FileType.CreateExcludingEnumerable when given
    /// PdfFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreatePrimaryPairs(new FileType[]
            {
                WebFileType.Chm,
                WebFileType.Htm,
                WebFileType.Html,
                WebFileType.Mhtml,
                WebFileType.Mht
            },
            FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new ConverterAdapter(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(this.GetConverterSettings());
    }
}
