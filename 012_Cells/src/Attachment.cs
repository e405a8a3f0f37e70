/// <summary>
/// Field-only record deriving from euw, holding a file name, a content type, four boolean flags, a
/// raw byte payload and an hqu value.
/// </summary>
internal sealed class Attachment : euw
{
    internal string FileName;

    internal string ContentType;

    internal bool IsInline;

    internal bool IsHidden;

    internal bool IsLinked;

    internal bool IsEmbedded;

    internal byte[] Payload;

    internal hqu Metadata;
}
