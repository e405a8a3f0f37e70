/// <summary>
/// Pairs a required path with an in-memory stream and a document package created on demand.
/// GetDocument builds the package from this file on first request, but only when the path passes
/// FieldHelper.IsValidPath. With an invalid path it returns whatever SetDocument stored, which may
/// be null. HasDocument also requires the package to report itself loaded.
/// </summary>
internal sealed class DocumentFile {
    private readonly string path;
    private System.IO.MemoryStream stream;
    private DocumentPackage document;

    /// <summary>
    /// Starts with an empty stream, so IsEmpty is true until data is written to it.
    /// </summary>
    internal DocumentFile(string path) : this(path, new System.IO.MemoryStream()) {
    }

    internal DocumentFile(string path, System.IO.MemoryStream stream) {
        ObjectComparer.CheckNotNull(path, StringTable.Get(1247319457));
        this.path = path;
        SetStream(stream);
    }

    internal string GetPath() {
        return path;
    }

    internal string GetFileName() {
        return FieldHelper.GetFileName(GetPath());
    }

    internal System.IO.MemoryStream GetStream() {
        return stream;
    }

    internal void SetStream(System.IO.MemoryStream value) {
        stream = value;
    }

    internal DocumentPackage GetDocument() {
        if (IsValidPath() && document == null) {
            document = new DocumentPackage(this);
        }
        return document;
    }

    internal void SetDocument(DocumentPackage value) {
        document = value;
    }

    internal bool HasDocument() {
        return GetDocument() != null && GetDocument().IsLoaded();
    }

    internal bool IsValidPath() {
        return FieldHelper.IsValidPath(GetPath());
    }

    internal string GetExtension() {
        string extension = System.IO.Path.GetExtension(GetPath());
        // Extensions are compared with ordinal string equality, so case must match exactly. An
        // unmatched or missing extension yields an empty string.
        if (extension == StringTable.Get(1247319434)) {
            return StringTable.Get(1247037282);
        }
        if (extension == StringTable.Get(1247319431)) {
            return StringTable.Get(1247319420);
        }
        if (extension == StringTable.Get(1247143706)) {
            return StringTable.Get(1247037158);
        }
        return string.Empty;
    }

    internal bool IsEmpty() {
        return GetStream().Length == 0L;
    }
}
