/*
 * Adapts a ChmReader to DocumentWalker. Names are enumerated from the reader's file name list, and
 * each child is a StreamDocumentReader over the stream the reader opens for that name. The reader
 * must not be null when the collection is built.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentPartCollection : DocumentWalker
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChmReader reader;
    public DocumentPartCollection(ChmReader documentFormat)
    {
        if (documentFormat == null)
        {
            throw new System.ArgumentNullException("documentFormat");
        }
        reader = documentFormat;
    }
    protected override void DisposeCore(bool disposing)
    {
        if (disposing)
        {
            // Only the reference is dropped here; this code does not dispose the reader itself.
            reader = null;
        }
        base.DisposeCore(disposing);
    }
    protected override IEnumerator<string> GetNames()
    {
        return this.reader.GetFileNames().GetEnumerator();
    }
    protected override IChangeSession CreateChild(string name)
    {
        return new StreamDocumentReader(this.reader.OpenFile(name));
    }
}
