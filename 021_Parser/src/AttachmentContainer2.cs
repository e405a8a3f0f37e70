/*
 * Exposes the attachments of a MAPI message as container items that can be listed and then opened
 * as streams. The constructor stores the message and root, then LoadItems builds one item per
 * attachment, with MIME tag and inline metadata, and files each attachment under that item's list
 * position. OpenItem maps an item back to its position and saves the matching attachment into a
 * new memory stream. Dispose only drops the message reference.
 */
using Aspose.Email.Mapi;
using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class AttachmentContainer2 : IDisposable, IContainerReader
{
    private MapiMessage message;
    private IList<ContainerItem> items;
    private Dictionary<int, MapiAttachment> attachments;
    private ByteCounter root;

    public AttachmentContainer2(MapiMessage message, ByteCounter root)
    {
        this.message = message;
        SetRoot(root);
        LoadItems();
    }

    public IEnumerable<ContainerItem> Items()
    {
        return items;
    }

    public ByteCounter GetRoot()
    {
        return root;
    }

    private void SetRoot(ByteCounter value)
    {
        root = value;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ReleaseResources(true);
    }

    public Stream OpenItem(ContainerItem item)
    {
        // The item's position in the read-only list is the dictionary key LoadItems used, so an
        // item not found here gives -1 and a null result.
        int index = items.IndexOf(item);
        if (index == -1)
        {
            return null;
        }
        Stream stream = new MemoryStream();
        attachments[index].Save(StreamHelpers.PassThroughStream(stream));
        // Rewinds after saving so the caller reads the attachment from its first byte.
        stream.Position = 0L;
        return stream;
    }

    private void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            message = null;
        }
    }

    private void LoadItems()
    {
        attachments = new Dictionary<int, MapiAttachment>();
        var list = new List<ContainerItem>();
        foreach (MapiAttachment attachment in message.Attachments)
        {
            var metadata = new List<MetadataItem>();
            if (!string.IsNullOrEmpty(attachment.MimeTag))
            {
                metadata.Add(new MetadataItem(ResourceStrings.Get(844075482), attachment.MimeTag));
            }
            metadata.Add(new MetadataItem(ResourceStrings.Get(844076541), attachment.IsInline ? ResourceStrings.Get(844076446) : ResourceStrings.Get(844076527)));
            string name = attachment.LongFileName;
            if (string.IsNullOrEmpty(name))
            {
                // An attachment without a long file name gets a random GUID name, so such names
                // change on every load.
                name = Guid.NewGuid().ToString();
            }
            var item = new ContainerItem(this, name, 0L, metadata);
            list.Add(item);
            // The key is the index the item just took in the list, which keeps items and
            // attachments aligned for OpenItem.
            attachments[list.Count - 1] = attachment;
        }
        items = new System.Collections.ObjectModel.ReadOnlyCollection<ContainerItem>(list);
    }
}
