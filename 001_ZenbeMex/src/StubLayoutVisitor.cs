/// <summary>
/// Adds no members of its own, so it behaves as FinalStateFieldVisitor with a public parameterless
/// constructor.
/// </summary>
internal sealed class StubLayoutVisitor : FinalStateFieldVisitor
{
    public StubLayoutVisitor()
    {
    }
}
