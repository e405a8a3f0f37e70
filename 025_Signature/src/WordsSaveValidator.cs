/*
 * Checks Words save options before signing and calls ShowMessage for the combinations it flags. A
 * static table maps each signature type to the WordsSaveFileFormat values listed for it.
 * Initialize enables the context, then calls ShowMessage when the chosen save format appears in
 * the list for this signature type. It calls ShowMessage again when a format is set and a password
 * resolves from the load or save options. The load options come from the constructor and are read
 * only by that password check.
 */
using System.Collections.Generic;

internal sealed class WordsSaveValidator : SignatureSaveContext
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor; a signature type with no
    /// entry would make the indexer in Initialize throw KeyNotFoundException.
    /// </summary>
    private static System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, System.Collections.Generic.List<GalnoRas.Signature.Domain.WordsSaveFileFormat>> mapping = new Dictionary<GalnoRas.Signature.Domain.SignatureType, System.Collections.Generic.List<GalnoRas.Signature.Domain.WordsSaveFileFormat>>();

    static WordsSaveValidator()
    {
        // Unknown and Text map to empty lists, so for them no save format ever matches.
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Unknown, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>());
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Text, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>());
        // Image, Barcode, QRCode and Stamp share the same four formats: Epub, Mhtml, Ps and Text.
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Image, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>( new GalnoRas.Signature.Domain.WordsSaveFileFormat[] { GalnoRas.Signature.Domain.WordsSaveFileFormat.Epub, GalnoRas.Signature.Domain.WordsSaveFileFormat.Mhtml, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Text }));
        // Digital lists thirteen formats, a superset of the four used by the other signature
        // types.
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Digital, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>( new GalnoRas.Signature.Domain.WordsSaveFileFormat[] { GalnoRas.Signature.Domain.WordsSaveFileFormat.Rtf, GalnoRas.Signature.Domain.WordsSaveFileFormat.WordML, GalnoRas.Signature.Domain.WordsSaveFileFormat.Pdf, GalnoRas.Signature.Domain.WordsSaveFileFormat.Xps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Mhtml, GalnoRas.Signature.Domain.WordsSaveFileFormat.Epub, GalnoRas.Signature.Domain.WordsSaveFileFormat.Odt, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ott, GalnoRas.Signature.Domain.WordsSaveFileFormat.Text, GalnoRas.Signature.Domain.WordsSaveFileFormat.Tiff, GalnoRas.Signature.Domain.WordsSaveFileFormat.Png, GalnoRas.Signature.Domain.WordsSaveFileFormat.Bmp }));
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Barcode, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>( new GalnoRas.Signature.Domain.WordsSaveFileFormat[] { GalnoRas.Signature.Domain.WordsSaveFileFormat.Epub, GalnoRas.Signature.Domain.WordsSaveFileFormat.Mhtml, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Text }));
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.QRCode, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>( new GalnoRas.Signature.Domain.WordsSaveFileFormat[] { GalnoRas.Signature.Domain.WordsSaveFileFormat.Epub, GalnoRas.Signature.Domain.WordsSaveFileFormat.Mhtml, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Text }));
        mapping.Add(GalnoRas.Signature.Domain.SignatureType.Stamp, new List<GalnoRas.Signature.Domain.WordsSaveFileFormat>( new GalnoRas.Signature.Domain.WordsSaveFileFormat[] { GalnoRas.Signature.Domain.WordsSaveFileFormat.Epub, GalnoRas.Signature.Domain.WordsSaveFileFormat.Mhtml, GalnoRas.Signature.Domain.WordsSaveFileFormat.Ps, GalnoRas.Signature.Domain.WordsSaveFileFormat.Text }));
    }

    /// <summary>
    /// The base receives the signature type and save options; loadOptions is kept only for the
    /// password check in Initialize.
    /// </summary>
    public WordsSaveValidator(GalnoRas.Signature.Domain.SignatureType signatureType, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(signatureType, saveOptions)
    {
        SetLoadOptions(loadOptions);
    }

    private GalnoRas.Signature.Options.LoadOptions _loadOptions;

    protected GalnoRas.Signature.Options.LoadOptions GetLoadOptions()
    {
        return this._loadOptions;
    }

    protected void SetLoadOptions(GalnoRas.Signature.Options.LoadOptions value)
    {
        this._loadOptions = value;
    }

    public override void Initialize()
    {
        // Enabling comes first and nothing later in this method disables it again; the checks
        // below only call ShowMessage.
        IsEnabled(true);
        if (this.SaveOptions() is GalnoRas.Signature.Options.WordsSaveOptions)
        {
            GalnoRas.Signature.Options.WordsSaveOptions o = this.SaveOptions() as GalnoRas.Signature.Options.WordsSaveOptions;
            if (o != null)
            {
                // Example: a Barcode signature saved as Epub is in the Barcode list and triggers
                // the message; saved as Pdf it is not, because Pdf appears only in the Digital
                // list.
                if ((mapping[this.SignatureType()]).Contains(o.FileFormat))
                {
                    this.ShowMessage(StringDecryptor.GetString(-2029203735), new string[] { o.FileFormat.ToString() });
                }

                // None is exempt. Any other format with a non-empty resolved password triggers the
                // message, even when the format already matched above, so ShowMessage can run
                // twice with the same arguments.
                if (o.FileFormat != GalnoRas.Signature.Domain.WordsSaveFileFormat.None && !string.IsNullOrEmpty(SignOptionsMapper.ResolvePassword(this.GetLoadOptions(), this.SaveOptions())))
                {
                    this.ShowMessage(StringDecryptor.GetString(-2029203735), new string[] { o.FileFormat.ToString() });
                }

            }

        }

    }
}
