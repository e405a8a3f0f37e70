/*
 * Lists every message in every folder of an IMAP server as a container item and fetches single
 * messages on demand. LoadItems connects with the connection's host, user, password and port,
 * walks the folders, and records for each message its unique id, folder, size and address, subject
 * and date metadata. OpenItem then reselects the item's folder and fetches by that id, so it
 * relies on the client LoadItems created. Disposing closes and drops that client.
 */
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Imap;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal sealed class ImapContainerProvider : EmailConnectionContainer<EmailImapConnection>
{
    private ImapClient client;

    public override Stream OpenItem(ContainerItem item)
    {
        var stream = new MemoryStream();
        // The item's name holds the message's unique id, which is fetched from the folder selected
        // here.
        client.SelectFolder(item.Directory);
        var message = client.FetchMessage(item.Name);
        if (message == null)
        {
            // No message back gives a null result.
            return null;
        }
        message.Save(StreamHelpers.PassThroughStream(stream));
        stream.Position = 0L;
        return stream;
    }

    protected override void ReleaseResources(bool disposing)
    {
        if (disposing && client != null)
        {
            client.Dispose();
            client = null;
        }
    }

    protected override IList<ContainerItem> LoadItems()
    {
        try
        {
            client = new ImapClient();
            client.Host = GetConnection().Host;
            client.Username = GetConnection().UserName;
            client.Password = GetConnection().Password;
            client.Port = GetConnection().Port;
            client.SecurityOptions = SecurityOptions.Auto;
            var items = new List<ContainerItem>();
            foreach (ImapFolderInfo folder in client.ListFolders())
            {
                AddFolderItems(items, folder);
            }
            return items;
        }
        catch (AsposeException)
        {
            // Email library failures leave as the parser's own exception with a fixed message.
            throw new GalnoRasParserException(ResourceStrings.Get(844077892));
        }
    }

    private void AddFolderItems(List<ContainerItem> items, ImapFolderInfo folder)
    {
        // ListMessages works on the selected folder, so each folder is selected before its
        // messages are listed.
        client.SelectFolder(folder.Name);
        foreach (ImapMessageInfo message in client.ListMessages(true))
        {
            var metadata = new List<MetadataItem>();
            metadata.Add(new MetadataItem(ResourceStrings.Get(844076511), MailLoader.JoinAddresses(message.To)));
            metadata.Add(new MetadataItem(ResourceStrings.Get(844076322), MailLoader.NormalizeAddress(message.From)));
            metadata.Add(new MetadataItem(ResourceStrings.Get(844075550), message.Subject));
            // The date is formatted with the current culture, so this text differs between machine
            // locales.
            metadata.Add(new MetadataItem(ResourceStrings.Get(844097817), message.Date.ToString(CultureInfo.CurrentCulture)));
            var item = new ContainerItem(this, message.UniqueId, folder.Name, message.Size, metadata);
            items.Add(item);
        }
    }
}
