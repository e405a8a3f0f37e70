/*
 * Defines a conversion pipeline from EPUB, MOBI and AZW3 e-books to SVG that consists only of
 * converter steps. Targets and items yield nothing, while GetConverters yields a page trimmer
 * built from the converter settings, followed by two dispatchers, in that order.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FontSimplificationDataHandler : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[] { EBookFileType.Epub, EBookFileType.Mobi, EBookFileType.Azw3 }, new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());

        yield return new ConverterDispatcher2();

        yield return new ConverterDispatcher();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
