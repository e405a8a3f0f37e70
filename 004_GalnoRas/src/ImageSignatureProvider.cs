/*
 * Validates the save options of an image signature against the formats that are restricted for its
 * signature type. RestrictedSaveFormats maps each signature type to the image formats it forbids.
 * Validate applies that map only when the save options are ImageSaveOptions. A rejected format is
 * reported through ThrowSignatureException, which receives the format's name. The constructor also
 * stores a document format context that GetContext returns.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Save format check for image signatures.
/// </summary>
internal sealed class ImageSignatureProvider : SignatureProviderBase
{
    internal static readonly Dictionary<SignatureType, List<ImageSaveFileFormat>> RestrictedSaveFormats;

    private DocumentFormat2 _context;

    /// <param name="signatureType">Signature type of the instance.</param>
    /// <param name="saveOptions">SaveOptions</param>
    /// <param name="context">Document format context.</param>
    public ImageSignatureProvider(SignatureType signatureType, SaveOptions saveOptions, DocumentFormat2 context) : base(signatureType, saveOptions)
    {
        this.SetContext(context);
    }

    public DocumentFormat2 GetContext()
    {
        return this._context;
    }

    protected void SetContext(DocumentFormat2 context)
    {
        this._context = context;
    }

    public override void Validate()
    {
        // The flag is set before the check, so it is already true when a restricted format leads
        // to the exception.
        SetValidated(true);
        var imageSaveOption = GetSaveOptions() as ImageSaveOptions;

        if (imageSaveOption != null)
        {
            // The Dictionary indexer throws KeyNotFoundException for a signature type with no
            // entry, so every type that reaches this check needs a list in the map.
            if (RestrictedSaveFormats[GetSignatureType()].Contains(imageSaveOption.FileFormat))
            {
                ThrowSignatureException("GALNORAS.SIGNATURE.PROVIDER.WRONGSAVEFORMATTYPE", new string[] { imageSaveOption.FileFormat.ToString() });
            }
        }
    }
}
