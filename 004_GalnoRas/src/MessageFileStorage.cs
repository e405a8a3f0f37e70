/*
 * Loads an NSF storage from the instance stream through LoaderFactory2 and exposes each message in
 * it as a separate Unicode Outlook MSG stream named after its subject plus ".msg". GetStreams is
 * lazy: each message is saved into its own MemoryStream and rewound to the start only as the
 * caller enumerates.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Email;
using Aspose.Email.Storage.Nsf;

#pragma warning disable CS1591 // Avoid missing XML comment
internal sealed class MessageFileStorage : ArchiveDocumentBase<NotesStorageFacility>, IStreamSet
{
    public override void LoadFromStream()
    {
        this.document = LoaderFactory2.LoadNsfStorage (this.GetStream());
    }
    
    public override int GetPriority () => 1;

    public IEnumerable<INamedStream> GetStreams()
    {
        var messages = this.GetDocument().EnumerateMessages();
        foreach (var element in messages)
        {
            var stream = new MemoryStream();
            element.Save(stream, new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode));
            stream.Seek(0, SeekOrigin.Begin);

            var outputContent = new NamedStreamEntry(element.Subject + ".msg", stream);
            yield return outputContent;
        }
    }
}
#pragma warning restore CS1591 // Avoid missing XML comment
