/*
 * Exposes the messages of an opened Notes storage as a mail source. This object owns the storage
 * and disposes it when it is disposed.
 */
using Aspose.Email;
using Aspose.Email.Storage.Nsf;
using System;
using System.Collections.Generic;

internal sealed class NotesMessageEnumerator : IMailSource, IDisposable
{
	private readonly NotesStorageFacility storage;

	public NotesMessageEnumerator(NotesStorageFacility notesStorage)
		: base()
	{
		storage = notesStorage;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize((object)this);
	}

	protected void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Only the disposing path releases the storage.
			storage.Dispose();
		}
	}

	public IEnumerable<MailMessage> GetMessages()
	{
		return storage.EnumerateMessages();
	}
}
