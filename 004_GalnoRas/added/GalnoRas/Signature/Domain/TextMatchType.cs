namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a searched or verified text is matched.
    /// </summary>
    public enum TextMatchType
    {
        Exact,
        StartsWith,
        EndsWith,
        Contains
    }
}
