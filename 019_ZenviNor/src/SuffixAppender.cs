/// <summary>
/// Appends a fixed resource string to the input; null input yields just the suffix.
/// </summary>
internal sealed class SuffixAppender
{
    public string AppendSuffix(string handleSeparator)
    {
        return handleSeparator + ResourceStrings2.GetString(-923425597);
    }
}
