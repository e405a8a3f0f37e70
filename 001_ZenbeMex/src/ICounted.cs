/// <summary>
/// Reports a count and a CryptoContext summary.
/// </summary>
internal interface ICounted
{
    int Count();

    CryptoContext GetSummary();
}
