/*
 * Holds an X509 certificate next to a search-result walker built from a TypeCache event reporter,
 * a metadata provider and caller-given settings. A TypeCache certificate loader is installed as
 * the content handler at construction and again on every OnPrepare call.
 */
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature;

internal sealed class CertificateSignature : SearchResultWalker, ICertificateHolder
{
    private X509Certificate2 certificate;

    internal CertificateSignature(SignatureSettings settings)
        : base(TypeCache<EventReporter>.GetOrCreate(), TypeCache<CertificateMetadataProvider>.GetOrCreate(), settings)
    {
        SetContentHandler(TypeCache<CertificateLoader>.GetOrCreate());
    }

    public X509Certificate2 SigningCertificate()
    {
        return certificate;
    }

    public void Certificate(X509Certificate2 value)
    {
        certificate = value;
    }

    internal override void OnPrepare()
    {
        SetContentHandler(TypeCache<CertificateLoader>.GetOrCreate());
    }
}
