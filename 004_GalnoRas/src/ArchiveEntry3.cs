internal sealed partial class ArchiveEntry3 : ConvertingEventArgs
{
    /// <summary>
    /// Only the full constructor sets this; entries made by the Create factories keep 0, which is
    /// what GetPosition returns for them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private
    int position;

    /// <summary>
    /// Every construction path sets this except CreateSizedFile, where it stays null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private
    string label;

    /// <summary>
    /// isFile picks File or Link as the kind passed to the base; a folder entry cannot be made here
    /// and needs CreateFolder.
    /// </summary>
    internal ArchiveEntry3(string name, bool isFile, int pageIndex, int position, ChangeScope scope, string label) : base(name, isFile ? ChangeKind2.File : ChangeKind2.Link)
    {
        SetPageIndex(pageIndex);
        SetFormat(scope);
        this.position = position;
        this.label = label;
    }

    /// <summary>
    /// The file, folder and link factories differ only in the kind given to SetOptions; they use
    /// the parameterless constructor, so page index and position stay unset.
    /// </summary>
    internal static ArchiveEntry3 CreateFile(string name, ChangeScope scope, string label)
    {
        ArchiveEntry3 result = new ArchiveEntry3();

        result.SetSourceName(name);
        result.SetOptions(ChangeKind2.File);
        result.SetFormat(scope);
        result.label = label;

        return result;
    }

    internal static ArchiveEntry3 CreateFolder(string name, ChangeScope scope, string label)
    {
        ArchiveEntry3 result = new ArchiveEntry3();

        result.SetSourceName(name);
        result.SetOptions(ChangeKind2.Folder);
        result.SetFormat(scope);
        result.label = label;

        return result;
    }

    internal static ArchiveEntry3 CreateLink(string name, ChangeScope scope, string label)
    {
        ArchiveEntry3 result = new ArchiveEntry3();

        result.SetSourceName(name);
        result.SetOptions(ChangeKind2.Link);
        result.SetFormat(scope);
        result.label = label;

        return result;
    }

    /// <summary>
    /// The tagged factories set only the name, the kind and the label; no scope is applied.
    /// </summary>
    internal static ArchiveEntry3 CreateTaggedFile(string name, string label)
    {
        var result = new ArchiveEntry3(name, ChangeKind2.TaggedFile);
        result.label = label;
        return result;
    }

    internal static ArchiveEntry3 CreateTaggedFolder(string name, string label)
    {
        var result = new ArchiveEntry3(name, ChangeKind2.TaggedFolder);
        result.label = label;
        return result;
    }

    /// <summary>
    /// Sets the source name as well as the constructor name, and records length and offset; the
    /// label stays null.
    /// </summary>
    internal static ArchiveEntry3 CreateSizedFile(string name, ChangeScope scope, long length, long offset)
    {
        ArchiveEntry3 result = new ArchiveEntry3(name, ChangeKind2.SizedFile);
        result.SetSourceName(name);
        result.SetFormat(scope);

        result.SetLength(length);
        result.SetOffset(offset);

        return result;

    }

    public int GetPosition()
    {
        return position;
    }

    public string GetLabel()
    {
        return label;
    }
}
