/// <summary>
/// Appends a fixed resource string to the value; null yields just that string.
/// </summary>
[MarkerAttribute("This class not in use. Remove this attribute when this class in use.")]
internal sealed class SuffixAppender
{
    public string AppendSuffix(string value)
    {
        return value + ResourceStrings.GetString(-1405861205);
    }
}
