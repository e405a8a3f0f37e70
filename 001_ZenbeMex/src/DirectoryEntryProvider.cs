/// <summary>
/// Lists the files of one directory, optionally with its subdirectories, sorts the paths with
/// StringOrderComparer and wraps each in a FileDataSource. The whole list is built before it is
/// returned, so nothing is read lazily.
/// </summary>
internal sealed class DirectoryEntryProvider : DirectoryProviderBase {
    private readonly string path;
    private readonly bool recursive;
    public DirectoryEntryProvider(string d, bool e) {
        path = d;
        recursive = e;
    }
    public DirectoryEntryProvider(string d, bool e, int limit) : base(limit) {
        path = d;
        recursive = e;
    }
    public string GetPath() {
        return path;
    }
    public bool IsRecursive() {
        return recursive;
    }
    public override System.Collections.Generic.IEnumerable<IEmbeddedResource> EnumerateEntries() {
        return EnumerateFiles(path, recursive, this.GetLogSink());
    }
    public static System.Collections.Generic.IEnumerable<IEmbeddedResource> EnumerateFiles(string directory, bool includeSubdirectories, ILogSink logSink) {
        try {
            // A directory that fails StringHelper.IsValid yields an empty list without logging.
            // Only exceptions from listing or wrapping reach the log sink, and they also end in an
            // empty list rather than a throw.
            if (!StringHelper.IsValid(directory)) {
                return new System.Collections.Generic.List<IEmbeddedResource>();
            }
            System.Collections.Generic.List<string> files = FileLister.ListFiles(directory, includeSubdirectories);
            files.Sort(StringOrderComparer.Instance);
            System.Collections.Generic.List<IEmbeddedResource> entries = new System.Collections.Generic.List<IEmbeddedResource>();
            foreach (string file in files) {
                entries.Add(new FileDataSource(file));
            }
            return entries;
        } catch (System.Exception ex) {
            string message = string.Format(StringTable2.Lookup(-2076910229), directory, ex.Message);
            DirectoryProviderBase.LogError(logSink, message);
            return new System.Collections.Generic.List<IEmbeddedResource>();
        }
    }
}
