/*
 * Disposable bracket around work on a document. The constructor calls fcsa with the flags, and
 * Dispose or Release later calls fcsb with the same stored flags. A using block therefore pairs
 * the two calls even when the work throws.
 */
using ZenbeMex;
using System;

#pragma warning disable 1591

internal sealed class DocumentScope : IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly DocumentBase document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SaveFlags flags;

    internal DocumentScope(DocumentBase document)
        : this(document, default(SaveFlags)) {
    }

    internal DocumentScope(DocumentBase document, SaveFlags flags) {
        this.document = document;
        document.fcsa(flags);
        this.flags = flags;
    }

    public void Release() {
        this.Dispose();
    }

    public void Dispose() {
        this.document.fcsb(this.flags);
    }
}
