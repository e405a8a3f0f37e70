/// <summary>
/// Empty marker class that carries the Label attribute and has no members.
/// </summary>
[Label]
internal sealed class EmptyTag
{
    public EmptyTag()
    {
    }
}
