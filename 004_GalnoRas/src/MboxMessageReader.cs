/*
 * Exposes the messages of an mbox stream as a mail source by wrapping a storage reader created
 * once from the stream and load options. Disposing this object disposes that reader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;

internal sealed class MboxMessageReader : IMailSource, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MboxStorageReader reader;

    public MboxMessageReader(Stream stream, MboxLoadOptions options)
    {
        reader = MboxStorageReader.CreateReader(stream, options);
    }

    public IEnumerable<MailMessage> __n37ade48eeafa9fe2d4fd7b23() {
        this.reader.EnumerateMessages().GetEnumerator().Reset();
        return reader.EnumerateMessages();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        // The reader is released only on the explicit Dispose path.
        if (disposing) reader.Dispose();
    }
}
