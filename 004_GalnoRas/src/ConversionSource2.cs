/*
 * Supplies a conversion pipeline with its target, format and item steps, and with the pairs of
 * formats it converts. Every step is built from the settings returned by GetConverterSettings. The
 * target and format steps use yield return, so each enumeration creates new step objects.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionSource2 : ConversionPipeline3
{
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new QuavaLioptionsResolver(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetFormatSteps()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }

    /// <summary>
    /// Pairs the XML and JSON web types with the PdfFileType set left after removing
    /// ExcludedTargetTypes. Being static readonly, it is built once for the type.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new FileType[] { WebFileType.Xml, WebFileType.Json },
        FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));
}
