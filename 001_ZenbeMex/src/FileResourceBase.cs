internal abstract class FileResourceBase : KeyedFloatArrayStore {
    protected FileResourceBase(string name) : base(name) { }

    protected override string NormalizeKey(string key) {
        // The base name and key are joined by a separator string taken from StringTable.
        return GetBaseName() + StringTable.cgza(1247031650) + key;
    }

    protected override void PrepareKey(string path) {
        // Fails before loading when the path does not exist on disk.
        if (!System.IO.File.Exists(path)) {
            throw new System.IO.FileNotFoundException("File not found for loading", path);
        }
    }

    protected override string ResolveKey(string scheme, string key) {
        string version = string.Empty;
        if (!string.IsNullOrEmpty(GetLastKey())) {
            version = ", version=" + GetLastKey();
        }
        return scheme + "://" + key + version;
    }
}
