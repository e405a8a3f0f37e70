/*
 * On save, checks whether the save options are Word processing options whose file format is listed
 * as unsupported for the current signature type. If so, it passes an error key and the format name
 * to ascg. The load options given to the constructor are stored and returned by GetLoadOptions.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class WordSignatureSaveHandler : SignatureProviderBase
{
    private static Dictionary<SignatureType, List<WordProcessingSaveFileFormat>> unsupportedFormats;
    private LoadOptions loadOptions;

    public WordSignatureSaveHandler(SignatureType signatureType, LoadOptions loadOptions, SaveOptions saveOptions) : base(signatureType, saveOptions)
    {
        this.SetLoadOptions(loadOptions);
    }

    protected LoadOptions GetLoadOptions() => this.loadOptions;
    protected void SetLoadOptions(LoadOptions a)
    {
        this.loadOptions = a;
    }

    public override void Save()
    {
        WordProcessingSaveOptions saveOptions =    null ;
        this.ascg(    true );
        if (this.bbvm() is WordProcessingSaveOptions )
        {
            WordProcessingSaveOptions wordSaveOptions = this.bbvm()
                 as WordProcessingSaveOptions;
            saveOptions      = wordSaveOptions;
            // The dictionary is keyed by the value of bbvl. A type without an entry, or a format
            // missing from its list, passes without the error call.
            if (saveOptions !=    null && unsupportedFormats.ContainsKey(this.bbvl()) && unsupportedFormats[this.bbvl()].Contains(saveOptions.FileFormat))
            {
                var wordFileFormat = saveOptions.FileFormat;
                this.ascg(  "GALNORAS.SIGNATURE.PROVIDER.WRONGSAVEFORMATTYPE", new string[] 
                {
                    wordFileFormat.ToString()
                } );
            }
        }
    }
}
