/// <summary>
/// Appends a fixed string-table suffix to its argument, and a null argument yields just the suffix.
/// </summary>
[LabelAttribute3("This class not in use. Remove this attribute when this class in use.")]
internal sealed class SuffixAppender
{
    public SuffixAppender()
    {
    }

    public string AppendSuffix(string value)
    {
        return string.Concat(value, StringTable.DecodeString(2109691826));
    }
}
