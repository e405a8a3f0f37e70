/// <summary>
/// Returns the given name with one fixed resource string appended.
/// </summary>
[StringValue("This class not in use. Remove this attribute when this class in use.")]
internal sealed class SuffixAppender2
{
    public string AppendSuffix(string name)
    {
        return name + ResourceStrings2.GetString(-923425597);
    }
}
