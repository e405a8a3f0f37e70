[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal sealed partial class ArchiveEntryOptions : ProgressEventArgs
{
    /// <summary>
    /// Builds a Deflated-kind entry, then sets its name, method, size and offset; the kind stays
    /// Deflated whatever method is passed.
    /// </summary>
    internal static ArchiveEntryOptions CreateDated(string name, CompressionMethod3 method, long size, long offset)
    {
        ArchiveEntryOptions result = new ArchiveEntryOptions(name, ArchiveEntryKind.Deflated);
        result.SetName(name);
        result.SetMethod(method);
        result.SetSize(size);
        result.SetOffset(offset);

        return result;
    }
    
    /// <summary>
    /// Stored kind, set from the name alone; nothing else is set.
    /// </summary>
    internal static ArchiveEntryOptions CreateFromName(string name)
    {
        return new ArchiveEntryOptions(name, ArchiveEntryKind.Stored);
    }

    /// <summary>
    /// Lzma kind, set from the name alone.
    /// </summary>
    internal static ArchiveEntryOptions CreateSpecial(string name)
    {
        return new ArchiveEntryOptions(name, ArchiveEntryKind.Lzma);
    }

    /// <summary>
    /// An ignoreCase of true selects StoredIndexed and false selects DeflatedIndexed; index goes to
    /// SetCount, and realIndex is kept apart for GetOptionFlags.
    /// </summary>
    internal ArchiveEntryOptions(string name, bool ignoreCase, int index, int realIndex, CompressionMethod3 method)
        : base(name, (ignoreCase ? ArchiveEntryKind.StoredIndexed : ArchiveEntryKind.DeflatedIndexed))
    {
        SetCount(index);
        SetMethod(method);

        this.realIndex = realIndex;
    }

    private readonly int realIndex;
    /// <summary>
    /// Returns the realIndex stored by the indexed constructor.
    /// </summary>
    public int GetOptionFlags()
    {
        return this.realIndex;
    }
}
