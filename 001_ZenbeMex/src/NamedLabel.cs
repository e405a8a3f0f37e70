internal sealed class NamedLabel : AlgorithmIdentifier2
{
    /// <summary>
    /// Adds nothing to AlgorithmIdentifier2 and passes the name through.
    /// </summary>
    public NamedLabel(string name)
        : base(name)
    {
    }
}
