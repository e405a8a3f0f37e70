/*
 * Walks a PST storage depth-first and yields one ContainerItem per message. A stack of FolderFrame
 * objects holds, for each open folder, enumerators over its messages and its subfolders. MoveNext
 * pushes the root frame on first use, advances the top frame's messages, then descends into its
 * next subfolder, and pops and disposes the frame once both are exhausted. Current builds an item
 * from the top frame's current message, with that folder's path, its MAPI size and a few metadata
 * fields. Reset clears the stack so the walk restarts from the root, and Dispose also drops the
 * storage.
 */
using System;
using System.Collections.Generic;
using Aspose.Email.Storage.Pst;
using GalnoRas.Parser.Data;
using System.Collections;
using System.Globalization;
using Aspose.Email.Mapi;

internal sealed partial class PstMessageEnumerator : IEnumerator<ContainerItem>
{
    private readonly IContainerReader extractor;
    private PersonalStorage storage;
    private Stack<FolderFrame> stack;

    public PstMessageEnumerator(PersonalStorage storage, IContainerReader extractor)
    {
        // Only storage is required; extractor is stored unchecked and may be null.
        if (storage == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844076470));
        }
        this.storage = storage;
        this.extractor = extractor;
        // A null stack means the walk has not started. MoveNext builds the stack on its first
        // call, and Clear sets it back to null.
        this.stack = null;
    }

    public ContainerItem Current
    {
        get
        {
            // Before the first MoveNext, or once the walk is finished, the stack is null or empty
            // and Current returns null instead of throwing.
            if (stack != null && stack.Count > 0)
            {
                var msg = stack.Peek().GetMessageEnumerator().Current;
                if (msg != null)
                {
                    // Each read builds a new ContainerItem, so two reads of Current return
                    // distinct objects with equal values.
                    return new ContainerItem(
                        extractor,
                        msg.EntryIdString,
                        GetPath(),
                        GetLength(msg),
                        ExtractMeta(msg));
                }
            }
            return null;
        }
    }

    object IEnumerator.Current
    {
        get { return Current; }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Example: a root with messages A and B and a subfolder S holding C. Successive calls yield A,
    /// then B, then push S and yield C. The next call pops S, then the root, and returns false.
    /// </summary>
    public bool MoveNext()
    {
        if (stack == null)
        {
            stack = new Stack<FolderFrame>();
            stack.Push(new FolderFrame(storage.RootFolder));
        }
        if (stack.Count == 0)
        {
            // The stack stays empty after the walk, so further calls keep returning false until
            // Reset.
            return false;
        }

        FolderFrame item = stack.Peek();
        if (item.GetMessageEnumerator().MoveNext())
        {
            return true;
        }
        else
        {
            // Subfolders are entered only after all of this folder's messages, so the path in
            // Current is always that of the folder holding the message.
            if (item.GetSubFolderEnumerator().MoveNext())
            {
                var subfolder = item.GetSubFolderEnumerator().Current;
                stack.Push(new FolderFrame(subfolder));
                // Each push or pop recurses once, so a run of folders with no messages deepens the
                // call stack by one frame per step.
                return this.MoveNext();
            }
            else
            {
                // Each frame is disposed as it is popped, before the walk resumes in the parent
                // folder.
                stack.Pop().Dispose();
                return this.MoveNext();
            }
        }
    }
    public void Reset()
    {
        // Storage is kept, so the next MoveNext starts a fresh walk from the root folder.
        Clear();
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            Clear();
            // With storage dropped, the enumerator has no root folder to start a new walk from.
            storage = null;
        }
    }

    private void Clear()
    {
        if (this.stack != null)
        {
            // Pops from the top, so inner folders are disposed before their parents.
            while (this.stack.Count > 0)
            {
                this.stack.Pop().Dispose();
            }
            this.stack = null;
        }
    }

    private IEnumerable<MetadataItem> ExtractMeta(MessageInfo msg)
    {
        DateTime dt;
        var res = new List<MetadataItem>();
        var date = msg.Properties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME];
        // The last-modification time is added only when the property exists. It is converted to
        // UTC and formatted with the current culture, so the text depends on the machine's
        // culture.
        if (date != null)
        {
            res.Add(new MetadataItem(ResourceStrings.GetString(844097817),
                (dt = date.GetDateTime()).ToUniversalTime().ToString(CultureInfo.CurrentCulture)));
        }
        // Sender, recipients and subject are always added, even when their values are null.
        res.Add(new MetadataItem(ResourceStrings.GetString(844076322), msg.SenderRepresentativeName));
        res.Add(new MetadataItem(ResourceStrings.GetString(844076511), msg.DisplayTo));
        res.Add(new MetadataItem(ResourceStrings.GetString(844075550), msg.Subject));
        return res;
    }

    private long GetLength(MessageInfo msg)
    {
        var size = msg.Properties[MapiPropertyTag.PR_MESSAGE_SIZE];
        // A missing size property gives a length of 0 rather than an error.
        if (size == null)
        {
            return 0;
        }
        else
        {
            return size.GetLong();
        }
    }

    private string GetPath()
    {
        // With nothing on the stack, the path is empty.
        if (this.stack == null || this.stack.Count == 0)
        {
            return string.Empty;
        }
        // The top frame is the folder whose message is current.
        return this.stack.Peek().GetFolder().RetrieveFullPath();
    }
    #region FolderFrame

    /// <summary>
    /// This class is used in the "folder-crawling" algorithm.
    /// </summary>
    private sealed partial class FolderFrame : IDisposable
    {
        /// <summary>
        /// Iterates messages.
        /// </summary>
        private IEnumerator<MessageInfo> messageEnumerator;

        /// <summary>
        /// Iterates sub-folder.
        /// </summary>
        private IEnumerator<FolderInfo> subFolderEnumerator;

        /// <summary>
        /// Contains this folder.
        /// </summary>
        private FolderInfo folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderFrame"/> class.
        /// </summary>
        /// <param name="folder">Some folder.</param>
        /// <exception cref="ArgumentNullException">
        /// "folder" is null.
        /// </exception>
        public FolderFrame(FolderInfo folder)
        {
            // Checked before any enumerator is created, so a null folder fails before any
            // enumeration starts.
            if (folder == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(844076429));
            }

            SetFolder(folder);
            // Both enumerators are created up front; MoveNext drains the messages first, then the
            // subfolders.
            this.messageEnumerator = folder.EnumerateMessages().GetEnumerator();
            this.subFolderEnumerator = folder.EnumerateFolders().GetEnumerator();
        }

        public void Dispose()
        {
            // Finalization is suppressed before Dispose(true) runs.
            GC.SuppressFinalize(this);
            Dispose(true);
        }
    }

    #endregion
}
