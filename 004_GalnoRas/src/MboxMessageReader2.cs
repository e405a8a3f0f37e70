/*
 * Reads an mbox archive with Aspose.Email and yields its messages lazily, one by one. Each message
 * is saved to a memory stream in EMLX format and is named by its subject.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;

internal sealed class MboxMessageReader2 : ArchiveDocumentBase<MboxrdStorageReader>, IStreamSet
{
	public override void LoadStorage()
	{
		storage = LoaderFactory2.LoadMboxReader(GetSourceStream(), new MboxLoadOptions());
	}

	public override int GetFormatVersion()
	{
		return 1;
	}

	public IEnumerable<INamedStream> GetEntries()
	{
		MailMessage mailMessage = ((MboxStorageReader)GetStorage()).ReadNextMessage();
		while (mailMessage != null)
		{
			Stream stream = new MemoryStream();
			mailMessage.Save(stream, new EmlSaveOptions(MailMessageSaveType.EmlxFormat));
			// Rewinds the stream so the consumer reads the saved message from its start.
			stream.Seek(0L, SeekOrigin.Begin);
			yield return new NamedStreamEntry(mailMessage.Subject, stream);
			mailMessage = ((MboxStorageReader)GetStorage()).ReadNextMessage();
		}
	}
}
