using System;
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

/// <summary>
/// Holds signatures grouped by their signature type.
/// </summary>
internal sealed class SignatureCollection
{
    /// <summary>
    /// Set only through the type-list constructor or SetSignatureTypes; otherwise null.
    /// </summary>
    private List<SignatureType> signatureTypes;

    /// <summary>
    /// Set only through the name-list constructor or SetNames; otherwise null.
    /// </summary>
    private List<string> names;

    /// <summary>
    /// The flat list and all per-type lists are filled only by Load; collections built from types
    /// or names keep them empty.
    /// </summary>
    private List<BaseSignature> signatures = new List<BaseSignature>();

    private Dictionary<SignatureType, List<BaseSignature>> signaturesByType = new Dictionary<SignatureType, List<BaseSignature>>();

    private List<TextSignature> textSignatures = new List<TextSignature>();

    private List<ImageSignature> imageSignatures = new List<ImageSignature>();

    private List<DigitalSignature> digitalSignatures = new List<DigitalSignature>();

    private List<BarcodeSignature> barcodeSignatures = new List<BarcodeSignature>();

    private List<QrCodeSignature> qrCodeSignatures = new List<QrCodeSignature>();

    private List<FormFieldSignature> formFieldSignatures = new List<FormFieldSignature>();

    private List<MetadataSignature> metadataSignatures = new List<MetadataSignature>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SignatureCollection"/> class.
    /// </summary>
    /// <param name="baseSignatures">The base signatures.</param>
    internal SignatureCollection(List<BaseSignature> baseSignatures)
    {
        this.Load(baseSignatures);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SignatureCollection"/> class.
    /// </summary>
    /// <param name="signatureTypes">The signature types.</param>
    internal SignatureCollection(List<SignatureType> signatureTypes)
    {
        // Copies the caller's list, so later changes to it are not seen here; a null argument
        // throws from the List constructor.
        this.SetSignatureTypes(new List<SignatureType>(signatureTypes));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SignatureCollection"/> class.
    /// </summary>
    /// <param name="names">The names.</param>
    internal SignatureCollection(List<string> names)
    {
        this.SetNames(new List<string>(names));
    }

    /// <summary>
    /// Gets the signature types.
    /// </summary>
    internal List<SignatureType> GetSignatureTypes()
    {
        return this.signatureTypes;
    }

    /// <summary>
    /// Sets the signature types.
    /// </summary>
    internal void SetSignatureTypes(List<SignatureType> value)
    {
        this.signatureTypes = value;
    }

    /// <summary>
    /// Gets the names.
    /// </summary>
    internal List<string> GetNames()
    {
        return this.names;
    }

    /// <summary>
    /// Sets the names.
    /// </summary>
    internal void SetNames(List<string> value)
    {
        this.names = value;
    }

    /// <summary>
    /// Gets the signatures.
    /// </summary>
    internal List<BaseSignature> GetSignatures()
    {
        return this.signatures;
    }

    /// <summary>
    /// Gets signatures dictionary by signature type.
    /// </summary>
    internal Dictionary<SignatureType, List<BaseSignature>> GetSignaturesByType()
    {
        return this.signaturesByType;
    }

    /// <summary>
    /// Gets text signatures.
    /// </summary>
    internal List<TextSignature> GetTextSignatures()
    {
        return this.textSignatures;
    }

    /// <summary>
    /// Gets image signatures.
    /// </summary>
    internal List<ImageSignature> GetImageSignatures()
    {
        return this.imageSignatures;
    }

    /// <summary>
    /// Gets digital signatures.
    /// </summary>
    internal List<DigitalSignature> GetDigitalSignatures()
    {
        return this.digitalSignatures;
    }

    /// <summary>
    /// Gets barcode signatures.
    /// </summary>
    internal List<BarcodeSignature> GetBarcodeSignatures()
    {
        return this.barcodeSignatures;
    }

    /// <summary>
    /// Gets qr code signatures.
    /// </summary>
    internal List<QrCodeSignature> GetQrCodeSignatures()
    {
        return this.qrCodeSignatures;
    }

    /// <summary>
    /// Gets form field signatures.
    /// </summary>
    internal List<FormFieldSignature> GetFormFieldSignatures()
    {
        return this.formFieldSignatures;
    }

    /// <summary>
    /// Gets metadata signatures.
    /// </summary>
    internal List<MetadataSignature> GetMetadataSignatures()
    {
        return this.metadataSignatures;
    }

    /// <summary>
    /// Sets the signature settings.
    /// </summary>
    internal void ApplySettings(SignatureSettings settings)
    {
        // Acts on the flat list, which holds every loaded signature whatever its type.
        foreach (BaseSignature item in this.GetSignatures()) {
            item.SetSettings(settings);
        }
    }

    /// <summary>
    /// Refreshes the signatures.
    /// </summary>
    internal void Refresh()
    {
        foreach (BaseSignature item in this.GetSignatures()) {
            item.OnInitialized();
        }
    }

    /// <summary>
    /// Adds the signatures.
    /// </summary>
    /// <param name="signatures">The signatures.</param>
    internal void Load(List<BaseSignature> signatures)
    {
        this.GetSignatures().Clear();
        this.GetTextSignatures().Clear();
        this.GetImageSignatures().Clear();
        this.GetDigitalSignatures().Clear();
        this.GetBarcodeSignatures().Clear();
        this.GetQrCodeSignatures().Clear();
        this.GetFormFieldSignatures().Clear();
        this.GetMetadataSignatures().Clear();
        this.GetSignatures().AddRange(signatures);
        // Gives every enum value an empty list first, so the dictionary lookup below finds a key
        // for any defined signature type.
        foreach (SignatureType item in Enum.GetValues(typeof(SignatureType))) {
            this.GetSignaturesByType()[item] = new List<BaseSignature>();
        }

        foreach (BaseSignature signature in signatures) {
            List<BaseSignature> list = this.GetSignaturesByType()[signature.SignatureType];
            if (list != null) {
                list.Add(signature);
            }

            // The "as" casts add null to the typed list when a signature's runtime type does not
            // match its reported SignatureType.
            switch (signature.SignatureType) {
                case SignatureType.Text:
                    this.GetTextSignatures().Add(signature as TextSignature);
                    break;
                case SignatureType.Image:
                    this.GetImageSignatures().Add(signature as ImageSignature);
                    break;
                case SignatureType.Barcode:
                    this.GetBarcodeSignatures().Add(signature as BarcodeSignature);
                    break;
                case SignatureType.QrCode:
                    this.GetQrCodeSignatures().Add(signature as QrCodeSignature);
                    break;
                case SignatureType.FormField:
                    this.GetFormFieldSignatures().Add(signature as FormFieldSignature);
                    break;
                case SignatureType.Digital:
                    this.GetDigitalSignatures().Add(signature as DigitalSignature);
                    break;
                case SignatureType.Metadata:
                    this.GetMetadataSignatures().Add(signature as MetadataSignature);
                    break;
            }
        }
    }

    /// <summary>
    /// Determines whether there are signatures of the specified type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns><c>true</c> if there are signatures of the specified type; otherwise, <c>false</c>.</returns>
    internal bool HasSignatures(SignatureType type)
    {
        // Returns false for collections built from types or names, because their dictionary stays
        // empty unless Load has run.
        if (this.GetSignaturesByType().ContainsKey(type)) {
            return this.GetSignaturesByType()[type].Count > 0;
        }

        return false;
    }
}
