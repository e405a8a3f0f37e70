/// <summary>
/// Exposes six fixed AlgorithmIdentifier2 values through static read-only fields, each an alias for
/// one CertificateAlgorithmIds entry. The class is abstract with a protected constructor, so it
/// cannot be instantiated directly.
/// </summary>
internal abstract class DefaultPresets
{
    protected DefaultPresets()
    {
    }

    public static readonly AlgorithmIdentifier2 Preset1 = CertificateAlgorithmIds.ccas;
    public static readonly AlgorithmIdentifier2 Preset2 = CertificateAlgorithmIds.ccat;
    public static readonly AlgorithmIdentifier2 Preset3 = CertificateAlgorithmIds.ccau;
    public static readonly AlgorithmIdentifier2 Preset4 = CertificateAlgorithmIds.ccav;
    public static readonly AlgorithmIdentifier2 Preset5 = CertificateAlgorithmIds.ccaw;
    public static readonly AlgorithmIdentifier2 Preset6 = CertificateAlgorithmIds.ccax;
}
