/*
 * Registers conversion pairs that ConversionPair.CreatePrimaryPairs builds from every
 * CompressionFileType and from the EBookFileType values left after removing
 * EBookFileType.ExcludedTargetTypes. All three processor overrides yield an empty sequence.
 */
using System.Collections.Generic;

internal sealed class FileTypeRegistry2 : ConversionPipeline3 {
    /// <summary>
    /// Static readonly, so the pairs are computed once when the type is initialised.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.CompressionFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EBookFileType>(GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));
    protected override IEnumerable<IConvertProcessor> GetTargets() {
        yield break;
    }
    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518() {
        yield break;
    }
    protected override IEnumerable<IConvertProcessor> GetItems() {
        yield break;
    }
}
