/// <summary>
/// Helps create properly initialized archive entry instances.
/// </summary>
/// <remarks>
/// For ZIP on Java we use a completely different implementation.
/// </remarks>
[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal sealed partial class ZipArchive : ProgressEventArgs
{
    internal static ZipArchive Create(string filename, CompressionMethod3 method, int count)
    {
        // Only compressed entries get a count and a method. Default and alternate entries keep
        // what the constructor sets.
        var info = new ZipArchive(filename, ArchiveEntryKind.Compressed);
        info.SetCount(count);
        info.SetMethod(method);
        return info;
    }

    internal static ZipArchive CreateDefault(string filename)
    {
        return new ZipArchive(filename, ArchiveEntryKind.Default);
    }

    internal static ZipArchive CreateAlternate(string filename)
    {
        return new ZipArchive(filename, ArchiveEntryKind.Alternate);
    }
}
