/*
 * Decides which file formats may be signed with which signature type, using a list of allowed
 * formats plus a per-type table of excluded formats.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;

internal sealed class SignatureFilter
{
    private List<FileFormat> signatures;
    private Dictionary<SignatureType, List<FileFormat>> signaturesByType;

    /// <summary>Initializes a new instance of the <see cref="SignatureFilter" /> class.</summary>
    /// <param name="formats">User-defined collection of formats</param>
    public SignatureFilter(IEnumerable<FileFormat> formats)
    {
        // The formats are copied into a new list, so later changes to the caller's sequence do not
        // affect the filter; a null sequence throws. The per-type table starts empty and is filled
        // by callers through GetSignaturesByType.
        SetSignatures(new List<FileFormat>(formats));
        SetSignaturesByType(new Dictionary<SignatureType, List<FileFormat>>());
    }

    /// <summary>Gets all formats.</summary>
    /// <returns>Full list of formats</returns>
    public List<FileFormat> GetSignatures()
    {
        return signatures;
    }

    /// <summary>Sets all formats.</summary>
    protected void SetSignatures(List<FileFormat> value)
    {
        signatures = value;
    }

    public Dictionary<SignatureType, List<FileFormat>> GetSignaturesByType()
    {
        return signaturesByType;
    }

    private void SetSignaturesByType(Dictionary<SignatureType, List<FileFormat>> value)
    {
        signaturesByType = value;
    }

    /// <summary>
    /// A format must be in the general list, and if the type has an entry, it must not be in that
    /// entry. With formats [A,B] and type T mapped to [A]: IsAllowed(T,A) is false, IsAllowed(T,B)
    /// is true, and a type with no entry allows both.
    /// </summary>
    public bool IsAllowed(SignatureType  signatureType, FileFormat format)
    {
        var contains = GetSignatures().Contains(format);
        if (contains && GetSignaturesByType().ContainsKey(signatureType))
        {
            contains = !GetSignaturesByType()[signatureType].Contains(format);
        }
        return contains;
    }
}
