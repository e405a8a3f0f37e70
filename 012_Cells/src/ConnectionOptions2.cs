/// <summary>
/// Holds two DocumentSource targets and several text fields. IsVisible starts true and IsHidden
/// starts false.
/// </summary>
internal sealed class ConnectionOptions2
{
    internal DocumentSource PrimaryTarget;
    internal DocumentSource SecondaryTarget;
    internal string Label;
    internal string Title;
    internal string Keyword;
    internal string Alias;
    internal string Suffix;
    internal bool IsVisible = true;
    internal bool IsHidden;
}
