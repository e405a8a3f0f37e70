/*
 * Decides whether a document format may be used for a signature type. The format must be in the
 * list copied from the constructor and absent from that type's list in SignaturesByType. That map
 * starts empty and is filled only through the dictionary its getter returns.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;

internal sealed class SignatureRestrictions
{
    private System.Collections.Generic.List<DocumentFormat2> signatures;
    private Dictionary<SignatureType, List<DocumentFormat2>> signaturesByType;

    public SignatureRestrictions(System.Collections.Generic.IEnumerable<DocumentFormat2> formats)
    {
        SetSignatures(new System.Collections.Generic.List<DocumentFormat2>(formats));

        SetSignaturesByType(new Dictionary<SignatureType, List<DocumentFormat2>>());
    }

    public System.Collections.Generic.List<DocumentFormat2> Signatures()
    {
        System.Collections.Generic.List<DocumentFormat2> vax = this.signatures;
        return vax;
    }

    protected void SetSignatures(System.Collections.Generic.List<DocumentFormat2> value)
    {
        signatures = value;
    }

    public Dictionary<SignatureType, List<DocumentFormat2>> SignaturesByType()
    {
        Dictionary<SignatureType, List<DocumentFormat2>> vax = this.signaturesByType;
        return vax;
    }

    private void SetSignaturesByType(Dictionary<SignatureType, List<DocumentFormat2>> value)
    {
        signaturesByType = value;
    }

    /// <summary>
    /// Example: formats {A, B} with entry X → {B}. Then (X, A) is allowed and (X, B) is not. (Y, B)
    /// is allowed because Y has no entry, and (X, C) is not because C is not in the list.
    /// </summary>
    public bool IsSignatureAllowed(SignatureType type, DocumentFormat2 format)
    {
        var available = Signatures().Contains(format);
        if (available)
        {
            if (SignaturesByType().ContainsKey(type))
            {
                available = !SignaturesByType()[type].Contains(format);
            }
        }

        return available;
    }
}
