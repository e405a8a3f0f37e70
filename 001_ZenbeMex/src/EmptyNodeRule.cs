/// <summary>
/// Treats a source as empty only when its value is null and it has no children; the display name
/// and the keyword come from the string table.
/// </summary>
internal sealed class EmptyNodeRule : InlineParserBase {
    public EmptyNodeRule() {
    }

    internal override bool IsEmpty(AttributeSource source, LinkContext context) {
        return source.GetValue() == null && source.GetChildren().Length == 0;
    }

    internal override string GetDisplayName() {
        return StringTable.GetString(1247613173);
    }

    protected override string GetKeyword() {
        return StringTable.GetString(1247613152);
    }
}
