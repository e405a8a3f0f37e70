/*
 * Holds a SignatureInfo and a list of MetadataSignature entries behind get and set methods. The
 * list starts empty, while info stays null until SetInfo.
 */
using GalnoRas.Signature.Domain;
using System.Collections.Generic;

internal sealed class SignatureContext
{
    private SignatureInfo info;
    private List<MetadataSignature> metadata;

    internal SignatureContext()
    {
        SetMetadata(new List<MetadataSignature>());
    }

    internal SignatureInfo GetInfo()
    {
        return info;
    }

    internal void SetInfo(SignatureInfo value)
    {
        info = value;
    }

    internal List<MetadataSignature> GetMetadata()
    {
        return metadata;
    }

    internal void SetMetadata(List<MetadataSignature> value)
    {
        metadata = value;
    }
}
