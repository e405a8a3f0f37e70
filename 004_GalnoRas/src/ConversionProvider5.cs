/*
 * Declares the conversion pairs this pipeline serves and supplies its processors: one
 * options-holding target built from the converter settings, no source processors, and steps
 * enumerated from those same settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionProvider5 : ConversionPipeline3
{
    /// <summary>
    /// Built once when the type initializes, from every email type except Pst, Ost and Olm, and
    /// every e-book type not in ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreatePrimaryPairs(
            FileType.CreateExcludingEnumerable<EmailFileType>(
                new FileType[]
                {
                    EmailFileType.Pst,
                    EmailFileType.Ost,
                    EmailFileType.Olm
                }),
            FileType.CreateExcludingEnumerable<EBookFileType>(
                EBookFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetSources()
    {
        yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor>
        GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
