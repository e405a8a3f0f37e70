/// <summary>
/// Collects entries in an ArchiveEngine, which is set up with a compression method and level at
/// construction, and writes the archive to the given stream only when Finish is called.
/// </summary>
internal sealed class ArchiveWriter : System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ArchiveEngine engine;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream output;
    public ArchiveWriter(System.IO.Stream stream) : this(stream, CompressionLevel3.Default, CompressionMethod.Deflate) {
    }
    public ArchiveWriter(System.IO.Stream stream, CompressionLevel3 level, CompressionMethod method) {
        engine = new ArchiveEngine();
        engine.SetCompressionMethod(method);
        // The level is converted between the two enum types by its underlying numeric value, so
        // the two enums' members must line up by number.
        engine.SetCompressionLevel((CompressionLevel2)level);
        output = stream;
    }
    public void Dispose() {
        engine.Dispose();
    }
    public void AddEntry(string name, System.IO.Stream content) {
        // DateTime.MinValue means no timestamp here, so the overload below leaves the entry's time
        // unset.
        AddEntry(name, content, System.DateTime.MinValue);
    }
    internal void AddEntry(string name, System.IO.Stream content, System.DateTime lastModified) {
        ArchiveEntry entry = engine.AddEntry(name, (string)null, content);
        System.DateTime minValue = System.DateTime.MinValue;
        if (!minValue.Equals(lastModified)) {
            // The entry gets the UTC tick count, but the kind is marked Local.
            entry.SetLastModified(new System.DateTime(lastModified.ToUniversalTime().Ticks, System.DateTimeKind.Local));
        }
    }
    public void AddEntry(string name, byte[] content) {
        // Entries added from bytes have their flags set to zero, while entries added from streams
        // keep whatever the engine gives them.
        engine.AddEntry(name, (string)null, content).SetFlags((short)0);
    }
    public void Finish() {
        // Nothing is written to the output stream until this call.
        engine.Save(output);
    }
}
