/*
 * Declares conversions from PST, OST, NSF and OLM sources to SVG through CreatePrimaryPairs. All
 * three processor enumerations yield nothing, so this class supplies conversion pairs but no
 * processors.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class EmailFormatProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[4] { EmailFileType.Pst, EmailFileType.Ost, DatabaseFileType.Nsf, EmailFileType.Olm }, new FileType[1] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
