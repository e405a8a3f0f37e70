/*
 * Exposes one folder of an OLM mail archive as a list of named .msg streams. LoadStorage opens the
 * archive from the source stream. GetStreams takes the folder path from the load options, or, when
 * none is set, the folder with the most messages. It then walks the folder tree from the first
 * path segment, one segment per level. Each matching message is saved as Unicode MSG into its own
 * memory stream. The result is built with ToList, so every message is saved before the caller gets
 * the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Olm;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;

sealed class OlmDocumentLoader : ArchiveDocumentBase<OlmStorage>, IStreamSet
{
    #region Public methods

    public override void LoadStorage()
    {
        this.storage = LoaderFactory2.LoadOlmStorage(this.GetSourceStream());
    }

    public override IDocumentInfo CreateDocumentInfo()
    {
        return new OlmDocumentInfo(this.GetStorage(), this.GetFileType());
    }

    /// <summary>
    /// The archive counts as one item, however many messages or folders it holds.
    /// </summary>
    public override int ItemCount()
    {
        return 1;
    }

    #endregion

    #region Private methods

    public IEnumerable<INamedStream> GetStreams()
    {
        string folder = ((OlmLoadOptions)this.GetLoadOptions()).Folder;
        // With no folder option, a fresh document info is built and the folder with the largest
        // MessageCount is taken; if there are no folders, FirstOrDefault gives null and the empty
        // result below is returned.
        if (folder == null)
            folder = ((OlmDocumentInfo)this.CreateDocumentInfo()).Folders.OrderByDescending(f => f.MessageCount).Select(f => f.Name).FirstOrDefault();
        String folderPath = folder;
        if (String.IsNullOrEmpty(folderPath))
            return this.NoStreams();
        // Both slash kinds separate segments and empty segments are dropped, so "Inbox//Sub/"
        // becomes ["Inbox", "Sub"].
        var folders = folderPath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
        var root = this.GetStorage().GetFolder(folders[0], true);
        if (root == null)
            return this.NoStreams();
        return this.EnumerateMessages(root, folders, 0).ToList();
    }

    IEnumerable<INamedStream> EnumerateMessages(OlmFolder folder, String[] folderPath, Int32 level)
    {
        // Only the last path segment is compared by name, and only at the last level. For ["A",
        // "B", "C"], any folder named C at depth 2 under A yields its messages, whatever the name
        // of the folder between them.
        if (folder.MessageCount > 0 && level == folderPath.Length - 1 && folder.Name == folderPath[level])
        {
            using (var enumerator = folder.EnumerateMapiMessages().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Each message gets its own stream, rewound to 0 so the reader starts at the
                    // beginning. The stream is not disposed here; it goes out with the entry.
                    var memory = new MemoryStream();
                    MapiMessage message = enumerator.Current;
                    message.Save(memory, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                    memory.Seek(0, SeekOrigin.Begin);

                    // The entry name is the subject plus ".msg", so two messages with the same
                    // subject produce the same name.
                    yield return new NamedStreamEntry(message.Subject + ".msg", memory);
                }
            }
        }

        if (CollectionHelpers.HasItems(folder.SubFolders))
        {
            // The walk goes into every subfolder, one level deeper each time, even past the last
            // path level.
            var folderNextLevel = ++level;
            foreach (var subFolder in folder.SubFolders)
            {
                using (var enumerator = this.EnumerateMessages(subFolder, folderPath, folderNextLevel).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        INamedStream item = enumerator.Current;
                        yield return item;
                    }
                }
            }
        }
    }

    IEnumerable<INamedStream> NoStreams()
    {
        return new INamedStream[0];
    }

    #endregion
}
