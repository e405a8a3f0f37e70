/*
 * Exposes the messages of a NotesStorageFacility as an IMailSource and owns that storage:
 * disposing this source disposes it, and GetMessages returns its EnumerateMessages result.
 */
using System;
using System.Collections.Generic;
using Aspose.Email.Storage.Nsf;

internal sealed class NotesMessageSource : IMailSource, IDisposable
{
    private readonly NotesStorageFacility storage;

    public NotesMessageSource(NotesStorageFacility storage)
    {
        this.storage = storage;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            storage.Dispose();
        }
    }

    public IEnumerable<global::Aspose.Email.MailMessage> GetMessages()
    {
        return storage.EnumerateMessages();
    }
}
