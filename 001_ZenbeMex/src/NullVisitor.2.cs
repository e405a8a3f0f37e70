/// <summary>Acceptor that does nothing when visited.</summary>
internal sealed class NullVisitor : IAcceptor
{
    private NullVisitor() { }

    /// <summary>
    /// The single shared instance; the private constructor means no other instance can be created.
    /// </summary>
    public static readonly NullVisitor Instance = new NullVisitor();

    public void Accept(DocumentVisitor3 d)
    {
    }
}
