/// <summary>
/// Adds nothing to DefaultItem besides a public parameterless constructor.
/// </summary>
internal sealed class EmptyVisitor : DefaultItem
{
    public EmptyVisitor()
    {
    }
}
