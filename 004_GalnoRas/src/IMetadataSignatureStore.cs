/*
 * Stores metadata signatures per signature operation. A signature is fetched by operation and
 * name, set for an operation, or removed for an operation.
 */
using GalnoRas.Signature.Domain;

internal interface IMetadataSignatureStore
{
    MetadataSignature GetSignature(SignatureOperation operation, string name);

    void SetSignature(SignatureOperation operation, MetadataSignature signature);

    void RemoveSignature(SignatureOperation operation);
}
