/*
 * Wraps an MboxStorageReader created from the given stream and load options, returns its message
 * enumeration from GetMessages, and disposes that reader in Dispose, so this source owns the
 * reader for its whole lifetime.
 */
using Aspose.Email.Storage.Mbox;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class MailMessageSource : IMailSource, IDisposable
{
	private readonly MboxStorageReader reader;

	public MailMessageSource(Stream stream, MboxLoadOptions options)
	{
		reader = MboxStorageReader.CreateReader(stream, options);
	}

	public IEnumerable<Aspose.Email.MailMessage> GetMessages()
	{
		reader.EnumerateMessages().GetEnumerator().Reset();
		return reader.EnumerateMessages();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected void Dispose(bool disposing)
	{
		if (disposing)
		{
			reader.Dispose();
		}
	}
}
