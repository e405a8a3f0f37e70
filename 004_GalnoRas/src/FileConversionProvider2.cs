/*
 * Declares conversion pairs built by ConversionPair.CreatePrimaryPairs, with Pst, Ost, Nsf and Olm
 * as sources and every ImageFileType not in ImageFileType.ExcludedTargetTypes as targets.
 */
using System.Collections.Generic;

internal sealed class FileConversionProvider2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
    new GalnoRas.Conversion.FileTypes.FileType[]
    {
            GalnoRas.Conversion.FileTypes.EmailFileType.Pst,
            GalnoRas.Conversion.FileTypes.EmailFileType.Ost,
            GalnoRas.Conversion.FileTypes.DatabaseFileType.Nsf,
            GalnoRas.Conversion.FileTypes.EmailFileType.Olm,
    },
    GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedTargetTypes));

    /// <summary>
    /// All three pipeline hooks yield empty sequences, so the class contributes only its static
    /// Conversions list.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets() { yield break; }

    protected override IEnumerable<IConvertProcessor> GetProcessors() { yield break; }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
