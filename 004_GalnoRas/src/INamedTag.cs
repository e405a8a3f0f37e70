/// <summary>
/// Get/set pair for a tag name string.
/// </summary>
internal interface INamedTag
{
    string GetTagName();

    void SetTagName(string name);
}
