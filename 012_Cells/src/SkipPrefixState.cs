/// <summary>
/// Parser state that strips the first two characters from the attribute, renders its cached block,
/// then switches that block's mode to wrapMode.
/// </summary>
internal sealed class SkipPrefixState : TagParserBase
{
    public SkipPrefixState(TextBlock tagInfo)
    {
        this.Cache = tagInfo;
    }

    public override ParseResult ConsumePrefix(ref string attr)
    {
        attr = attr.Substring(2);
        Cache.RenderToStream();
        Cache.currentMode = Cache.wrapMode;
        return ParseResult.Handled;
    }
}
