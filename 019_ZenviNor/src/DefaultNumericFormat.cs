/// <summary>
/// Numeric format that reports index 0 for any input and forwards Accept to a call on the state's
/// body; its name and text come from resource strings.
/// </summary>
internal sealed class DefaultNumericFormat : NumericFormatBase
{
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800819);
    }
    public override int IndexOf(string value)
    {
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        state.GetBody().__n042ce59af6e0f2176bd71136();
    }
    public override string ToString()
    {
        return ResourceStrings2.GetString(-922800812);
    }
}
