/*
 * A signature store that keeps no state: GetSignature returns null for any input, and SetSignature
 * and RemoveSignature return without effect.
 */
using GalnoRas.Signature.Domain;

sealed class MetadataSignatureHandler2 : TypeCache<MetadataSignatureHandler2>, IMetadataSignatureStore
{
    // Methods
    public MetadataSignature GetSignature(SignatureOperation signedPage, string signatureId)
    {
        return null;
    }

    public void SetSignature(SignatureOperation signedPage, MetadataSignature metadataSignature)
    {
    }

    public void RemoveSignature(SignatureOperation signedPage)
    {
    }
}
