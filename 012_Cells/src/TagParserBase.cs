/// <summary>
/// Abstract parser whose ConsumePrefix can rewrite the caller's text through its ref parameter.
/// </summary>
internal abstract class TagParserBase
{
    protected TagParserBase() { }

    [Tracked]
    internal TextBlock Cache;

    [Toggle(true)]
    public abstract ParseResult ConsumePrefix(ref string text);
}
