/// <summary>
/// Provides the details of a signing certificate as metadata signatures.
/// </summary>
internal sealed class CertificateMetadataProvider : global::TypeCache<global::CertificateMetadataProvider>, global::ISignatureFactory
{
    /// <summary>
    /// Casts the container to ICertificateHolder and wraps the metadata of its signing certificate
    /// in a new SignatureInfo. The settings and onlyOneDocumentSignature arguments are not read. If
    /// the container does not implement ICertificateHolder, the `as` cast yields null and the call
    /// throws.
    /// </summary>
    public global::SignatureInfo CreateSignature(global::SignatureOperation container, global::GalnoRas.Signature.SignatureSettings settings, bool onlyOneDocumentSignature)
    {
        global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature> metadataSignatures = GetCertificateMetadata((container as global::ICertificateHolder).SigningCertificate());
        global::SignatureInfo info = new global::SignatureInfo();
        info.SetSignatures(metadataSignatures);
        return info;
    }

    /// <summary>
    /// Builds entries in a fixed order: four always-present fields, then up to two optional ones,
    /// then five more. A certificate therefore yields 9 to 11 entries.
    /// </summary>
    private static global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature> GetCertificateMetadata(global::System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
    {
        global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature> list = new global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature>
        {
            CreateMetadata("Version", certificate.Version),
            CreateMetadata("SerialNumber", certificate.SerialNumber),
            CreateMetadata("HashString", certificate.GetCertHashString()),
            CreateMetadata("Issuer", certificate.Issuer)
        };
        // Each optional property is read in its own try block. An exception while reading one
        // drops only that entry and leaves the others in place.
        try
        {
            list.Add(CreateMetadata("IssuerName", certificate.IssuerName.Name));
        }
        catch
        {
        }
        try
        {
            list.Add(CreateMetadata("SignatureAlgorithm", certificate.SignatureAlgorithm.FriendlyName));
        }
        catch
        {
        }
        // This group is appended only after the optional entries, so its position in the list
        // depends on how many of them succeeded.
        global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature> collection = new global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.MetadataSignature>
        {
            CreateMetadata("Expiration", certificate.GetExpirationDateString()),
            CreateMetadata("Archived", certificate.Archived),
            CreateMetadata("Subject", certificate.Subject),
            CreateMetadata("Thumbprint", certificate.Thumbprint),
            CreateMetadata("FriendlyName", certificate.FriendlyName)
        };
        list.AddRange(collection);
        return list;
    }

    /// <summary>
    /// Values arrive as object, so Version (int) and Archived (bool) are boxed before being
    /// wrapped.
    /// </summary>
    private static global::GalnoRas.Signature.Domain.CertificateMetadataSignature CreateMetadata(string name, object value)
    {
        return new global::GalnoRas.Signature.Domain.CertificateMetadataSignature(name, value);
    }
}
