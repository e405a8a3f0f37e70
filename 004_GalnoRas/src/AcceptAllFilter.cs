/// <summary>
/// Rule checker whose Validate accepts any input, even null or empty arrays.
/// </summary>
internal sealed class AcceptAllFilter : IRuleChecker
{

    public bool Validate(CertificateEntry2[] availableLoadOptions)
    {
        return true;
    }
}
