/// <summary>
/// Implements Visit as an empty method, so visiting a PostScript context changes nothing.
/// </summary>
internal sealed class NoOpOperation : BoundedText
{
    public override void Visit(PostScriptContext context)
    {
    }
}
