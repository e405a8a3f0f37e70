/*
 * Loads a PST archive from the input stream and exposes its contents as named streams.
 * GetResultFiles walks the folder tree depth first from the root folder. For each message, it
 * extracts the item, saves it into a memory stream in a format chosen by the item's kind, and
 * names it from the subject plus an extension derived from the content type. The whole archive
 * reports as a single document.
 */
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// (Internal use only) PST File Handler.
/// </summary>
internal sealed class PersonalStorageDocument : ArchiveDocumentBase<PersonalStorage>, IStreamSet
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    public override void Load()
    {
        internalObject = LoaderFactory2.LoadPersonalStorage(GetInputStream());
    }

    /// <summary>
    /// Gets document info
    /// </summary>
    /// <returns>Document Info</returns>
    public override IDocumentInfo GetDocumentInfo()
    {
        PersonalStorage storage = GetInternalObject();
        FileType fileType = GetFileType();
        return new PersonalStorageDocumentInfo(storage, fileType, GetPassword());
    }

    /// <summary>
    /// Gets number of documents
    /// </summary>
    /// <returns>number of documents</returns>
    public override int GetDocumentCount()
    {
        // The archive counts as one document however many messages it holds.
        return 1;
    }

    public IEnumerable<INamedStream> GetResultFiles()
    {
        // ToList runs the lazy walk now, so every item is extracted and saved before this method
        // returns.
        return GetFiles(GetInternalObject().RootFolder, 0).ToList();
    }

    private IEnumerable<INamedStream> GetFiles(FolderInfo folder, int depth)
    {
        // A folder's own messages are yielded before anything in its subfolders.
        if (folder.ContentCount > 0)
        {
            foreach (MessageInfo item in folder.EnumerateMessages())
            {
                // Each item gets its own stream, which is handed to the entry still open.
                var messageStream = new MemoryStream();
                IMapiMessageItem mapiItem = GetInternalObject().ExtractMessage(item).ToMapiMessageItem();
                // Distribution lists leave this empty, so the extension lookup receives an empty
                // string for them.
                var contentType = string.Empty;
                // Cases are tried in order, and each item is saved by the first type it matches.
                // An item that matches none of them ends the whole walk with an exception.
                switch (mapiItem)
                {
                    case MapiContact contact:
                        contact.Save(messageStream, ContactSaveFormat.VCard);
                        contentType = "text/vcard";
                        break;
                    case MapiNote note:
                        note.Save(messageStream, NoteSaveFormat.Msg);
                        contentType = "text/plain";
                        break;
                    case MapiCalendar calendar:
                        calendar.Save(messageStream, AppointmentSaveFormat.Msg);
                        contentType = "application/vnd.ms-outlook";
                        break;
                    case MapiTask task:
                        task.Save(messageStream, TaskSaveFormat.Msg);
                        contentType = "application/vnd.ms-outlook";
                        break;
                    case MapiMessage message:
                        message.Save(messageStream, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                        contentType = "message/rfc822";
                        break;
                    case MapiDistributionList dl:
                        dl.Save(messageStream);
                        break;
                    default:
                        throw new GalnoRasConversionException($"Unsupported format for item {item.Subject}");
                }
                // The stream is rewound so that readers of the entry start at the first saved
                // byte.
                messageStream.Seek(0, System.IO.SeekOrigin.Begin);
                var fileName = item.Subject;
                var extention = MimeTypeExtensions.GetFileExtension(contentType);
                // If the extension were .msg, a subject "Report.MSG" would stay as it is, while
                // "Report" would become "Report.msg". Two items with the same subject get the same
                // file name.
                if (!fileName.EndsWith(extention, System.StringComparison.OrdinalIgnoreCase))
                {
                    fileName += extention;
                }
                yield return new NamedStreamEntry(fileName, messageStream);
            }
        }

        if (folder.HasSubFolders)
        {
            depth++;
            foreach (FolderInfo item in folder.GetSubFolders())
            {
                // Recursion flattens nested folders into one sequence, yielding each child's
                // entries as they are produced.
                foreach (INamedStream folderItem in GetFiles(item, depth))
                    yield return folderItem;
            }
        }
    }
}
