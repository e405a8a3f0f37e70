/// <summary>
/// Plain data for one ZIP entry: name, comment, size, and encryption and directory flags.
/// </summary>
internal sealed class ZipEntryInfo
{
    public bool IsEncrypted;
    public string EntryName;
    public string Comment;
    public int Size;
    public bool IsDirectory;
}
