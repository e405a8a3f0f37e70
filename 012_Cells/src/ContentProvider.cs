/// <summary>
/// Abstract base whose single member, GetContent, subclasses implement to return an hcw.
/// </summary>
internal abstract class ContentProvider
{
    internal abstract hcw GetContent();
}
