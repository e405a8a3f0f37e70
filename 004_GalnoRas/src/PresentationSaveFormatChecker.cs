/// <summary>
/// After a support check that may throw, rejects a presentation save whose file format is listed as
/// unsupported for the type returned by bbvl.
/// </summary>
internal sealed class PresentationSaveFormatChecker : SignatureProviderBase
{
    private static System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, System.Collections.Generic.List<GalnoRas.Signature.Domain.PresentationSaveFileFormat>> unsupportedSaveFormats;

    public override void ValidateAndSave()
    {
        this.ascg(throwIfNotSupported: true);
        // Save options of any other type skip the list check; the dictionary indexer throws when
        // bbvl returns a type with no entry.
        if (this.bbvm() is GalnoRas.Signature.Options.PresentationSaveOptions presentationSaveOptions && PresentationSaveFormatChecker.unsupportedSaveFormats[this.bbvl()].Contains(presentationSaveOptions.FileFormat))
        {
            this.ascg("GALNORAS.SIGNATURE.PROVIDER.WRONGSAVEFORMATTYPE", new string[1] { presentationSaveOptions.FileFormat.ToString() });
        }
    }
}
