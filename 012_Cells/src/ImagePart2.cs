/// <summary>
/// Existing shape carrying a name, a source, embedded bytes, and link, icon, auto-load and embedded
/// flags.
/// </summary>
internal sealed class ImagePart2 : ExistingShape
{
    internal ImagePart2()
    {
    }

    internal string Name;
    internal string Source;
    internal bool IsLinked;
    internal bool IsIcon;
    internal bool IsAutoLoad;
    internal bool IsEmbedded;
    internal byte[] Data;
    internal EmbeddedOleObject Color;
}
