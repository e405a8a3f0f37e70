/*
 * Lists and opens the messages of an Exchange mailbox over EWS. LoadItems connects with the stored
 * credentials and keeps the client in a field. It then walks every subfolder under the mailbox
 * root and turns each plain message into a ContainerItem with address, subject and date metadata.
 * OpenItem reuses that client and the item's unique URI to fetch a message. For this reason
 * LoadItems has to run before OpenItem, and ReleaseResources disposes the client afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;

using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

internal sealed class ExchangeFolderContainer : EmailConnectionContainer<EmailEwsConnection>
{
    private IEWSClient client;

    public override Stream OpenItem(ContainerItem item)
    {
        // The message is buffered in memory and then rewound, so the caller reads it from the
        // start.
        var stream = new MemoryStream();
        this.client.SaveMessage(item.Name, StreamHelpers.PassThroughStream(stream));
        stream.Position = 0;
        return stream;
    }

    protected override void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (this.client != null)
            {
                this.client.Dispose();
                this.client = null;
            }
        }
    }

    protected override IList<ContainerItem> LoadItems()
    {
        try
        {
            // The client is kept for the later OpenItem calls instead of being disposed here.
            this.client = EWSClient.GetEWSClient(
                this.GetConnection().MailboxUri, this.GetConnection().UserName, this.GetConnection().Password, this.GetConnection().Domain);

            var result = new List<ContainerItem>();
            foreach (var folder in client.ListSubFolders(client.MailboxInfo.RootUri))
            {
                this.AddFolderItems(result, folder);
            }

            return result;
        }
        catch (Aspose.Email.AsposeException)
        {
            // Any Aspose failure while connecting or listing is reported as a single parser
            // exception, and the original exception is not passed on.
            throw new GalnoRasParserException(ResourceStrings.azv(844077892));
        }
    }

    private void AddFolderItems(List<ContainerItem> items, ExchangeFolderInfo folderInfo)
    {
        // A hidden folder is skipped together with its whole subtree, because the recursion below
        // runs only for visible folders.
        if (!folderInfo.Hidden)
        {
            foreach (var folder in this.client.ListSubFolders(folderInfo))
            {
                this.AddFolderItems(items, folder);
            }
            
            foreach (var message in client.ListMessages(folderInfo.Uri))
            {
                // Listings can contain entries that are not plain messages, and those entries get
                // no item.
                if (message.MessageInfoType != MessageInfoType.Message)
                {
                    continue;
                }
                
                var metadata = new List<MetadataItem>();

                metadata.Add(new MetadataItem(ResourceStrings.azv(844076511), MailLoader.JoinAddresses(message.To)));
                metadata.Add(new MetadataItem(ResourceStrings.azv(844076322), MailLoader.NormalizeAddress(message.From)));
                metadata.Add(new MetadataItem(ResourceStrings.azv(844075550), message.Subject));
                metadata.Add(new MetadataItem(ResourceStrings.azv(844097817), message.Date.ToString(CultureInfo.CurrentCulture)));
                
                // The unique URI becomes the item name, which is the value OpenItem passes to
                // SaveMessage.
                var containerItem = new ContainerItem(this, message.UniqueUri, message.Size, metadata);
                items.Add(containerItem);
            }
        }
    }

}
