/// <summary>
/// Exposes a certificate entry: GetMap wraps its request certificate in a new CertificateId on each
/// call, and the base entry table is the entry's certificate.
/// </summary>
internal sealed class SecurityInfoWrapper : ExtensionCollectionBase
{
    private CertificateEntry entry;

    public SecurityInfoWrapper(CertificateEntry entry)
    {
        this.entry = entry;
    }

    public CertificateId GetMap()
    {
        return new CertificateId(this.entry.GetRequestCertificate());
    }

    public Asn1Extension GetKeyInfo()
    {
        return this.entry.GetCertificate();
    }

    protected override Asn1Extension GetEntryTable()
    {
        return GetKeyInfo();
    }
}
