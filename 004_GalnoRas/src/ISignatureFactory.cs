/*
 * Creates a SignatureInfo from an operation, settings and a boolean flag.
 */
using GalnoRas.Signature;

internal interface ISignatureFactory
{
    SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool flag);
}
