/// <summary>
/// Declares adding an IPairProvider and getting a CipherSuiteResult for a KeyBlob.
/// </summary>
internal interface IRegionProvider
{
    void AddRegion(IPairProvider marker);
    CipherSuiteResult GetRegion(KeyBlob node);
}
