/*
 * Extension methods that turn the signature type of sign options or search options into a label
 * through SignatureOptionsMapper; a null options object passes a null type to the mapper instead
 * of being dereferenced.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal static class SignatureOptionExtensions
{
    internal static string SignatureType(this SignOptions signOptions)
    {
        SignatureType? signatureType = null;
        if (signOptions != null)
        {
            signatureType = signOptions.SignatureType;
        }

        return SignatureOptionsMapper.GetSignatureTypeLabel(signatureType);
    }

    internal static string SignatureType(this SearchOptions signOptions)
    {
        SignatureType? signatureType = null;
        if (signOptions != null)
        {
            signatureType = signOptions.GetSearchType();
        }

        return SignatureOptionsMapper.GetSignatureTypeLabel(signatureType);
    }
}
