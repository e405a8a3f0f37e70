/// <summary>
/// Shared code-and-label pairs with codes 1000, 1001 and 2, whose labels are read from the string
/// table at type initialization.
/// </summary>
internal sealed class ErrorDefinitions
{
    public ErrorDefinitions()
    {
    }
    public static CodeLabelPair DefaultError = new CodeLabelPair(1000, StringTable.GetString(1523056387));

    public static CodeLabelPair SecondaryError = new CodeLabelPair(1001, StringTable.GetString(1523056549));

    public static CodeLabelPair BaseError = new CodeLabelPair(2, StringTable.GetString(1523056211));
}
