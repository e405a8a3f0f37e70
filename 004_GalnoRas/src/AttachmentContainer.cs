using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Aspose.Email.Mapi;
using GalnoRas.Parser.Data;

/// <summary>
/// Container of the attachments of a mail message.
/// </summary>
sealed class AttachmentContainer : IDisposable, IContainerStream
{
    /// <summary>
    /// Owned until disposal; CreateChildren enumerates its attachments once, at construction.
    /// </summary>
    MapiMessage message;
    IList<ContainerItem> containerItems;
    Dictionary<int, MapiAttachment> attachmentDict;

    /// <summary>
    /// Constructor.
    /// </summary>
    public AttachmentContainer(MapiMessage message, ContainerContext context)
    {
        this.message = message;
        this.SourceStream = context;
        CreateChildren();
    }

    /// <summary>Returns collection of archived items.</summary>
    /// <returns>Collection of items.</returns>
    public IEnumerable<ContainerItem> GetItems()
    {
        return containerItems;
    }    
          
    /// <summary>
    /// Called when the object is disposed.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        this.Dispose(true);
    }

    public ContainerContext SourceStream { get; private set; }

    /// <summary>Returns input stream for specified item.</summary>
    /// <param name="containerItem">Container's item.</param>
    /// <returns>Input stream object or <see langword="null"/> if the item does not belong to this container.</returns>
    public Stream GetStream(ContainerItem containerItem)
    {
        // Items from another container give -1 here, so the caller gets null rather than an
        // exception.
        int index = containerItems.IndexOf(containerItem);
        if (index == -1)
            return null;

        // Each call gives a new stream that the caller owns and must dispose.
        Stream result = new MemoryStream();
        attachmentDict[index].Save(PassThroughStreams.ReturnStreamCopy(result));
        // Rewound after saving so the reader starts at the first byte written.
        result.Position = 0;
        return result;
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            message = null;
        }
    }

    private void CreateChildren()
    {
        attachmentDict = new Dictionary<int, MapiAttachment>();
        List<ContainerItem> items = new List<ContainerItem>();
        foreach (MapiAttachment attachment in message.Attachments)
        {
            List<MetadataItem> meta = new List<MetadataItem>();
            if (!string.IsNullOrEmpty(attachment.MimeTag))
                meta.Add(new MetadataItem("content-type", attachment.MimeTag));
            meta.Add(new MetadataItem("disposition", attachment.IsInline ? "inline" : "attachment"));

            string name = attachment.LongFileName;
            // A missing long file name gets a random name, so the same unnamed attachment gets a
            // different name in each new container.
            if (string.IsNullOrEmpty(name))
                name = Guid.NewGuid().ToString();

            ContainerItem child = new ContainerItem(this, name, 0, meta);
            items.Add(child);

            // The key is the item's position in containerItems, which is what IndexOf returns in
            // GetStream; this line must stay paired with items.Add.
            attachmentDict[items.Count - 1] = attachment;
        }
        containerItems = new ReadOnlyCollection<ContainerItem>(items);
    }
}
