/*
 * Connects to an Exchange mailbox through Aspose EWS, walks its folder tree to build one
 * ContainerItem per message that is not a contact, and later streams a message back by its unique
 * URI. LoadContainerItems creates the client that both the recursive folder walk and
 * LoadEntryStreamInternal use, so listing must run before any entry stream is loaded.
 * ReleaseResources disposes that client and clears the field.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Lists and loads the messages of an Exchange mailbox.
/// </summary>
internal sealed class ExchangeContainer : ContainerParserBase<GalnoRas.Parser.Options.EmailEwsConnection>
{
    /// <summary>
    /// The client is kept for the container's lifetime because message bodies are fetched one at a
    /// time after the listing.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Email.Clients.Exchange.WebService.IEWSClient client;

    protected override IList<ContainerItem> LoadContainerItems()
    {
        try
        {
            GalnoRas.Parser.Options.EmailEwsConnection emailEwsConnection = GetConnection();

            // Credentials and domain come from GetConnection, and the created client is stored in
            // the field so later stream loads reuse this connection.
            client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(emailEwsConnection.MailboxUri, emailEwsConnection.UserName, emailEwsConnection.Password, emailEwsConnection.Domain);

            var entries = new List<ContainerItem>();
            string rootFolder = client.MailboxInfo.RootUri;
            // Only the subfolders of the root are walked, so messages stored directly in the root
            // folder are not listed.
            foreach (Aspose.Email.Clients.Exchange.ExchangeFolderInfo exchange in client.ListSubFolders(rootFolder))
            {
                addEntries(entries, exchange);
            }

            return entries;
        }
        catch (Aspose.Email.AsposeException)
        {
            // An AsposeException from connecting, from listing subfolders or from listing
            // messages, including those raised deep in the recursion, is reported as this same
            // connection error, and the original exception is not attached.
            throw new GalnoRasParserException("Can't connect to the server");
        }
    }
    /// <summary>
    /// Walks depth-first, adding a folder's subfolders before its own messages, so a child folder's
    /// messages come earlier in the list than the parent's. A hidden folder is skipped together
    /// with its whole subtree, even when its subfolders are not hidden.
    /// </summary>
    private void addEntries(List<ContainerItem> entries, Aspose.Email.Clients.Exchange.ExchangeFolderInfo folder)
    {
        if (!folder.Hidden)
        {
            //process sub-folders
            foreach (Aspose.Email.Clients.Exchange.ExchangeFolderInfo subFolder in client.ListSubFolders(folder))
            {
                addEntries(entries, subFolder);
            }

            //process messages
            foreach (Aspose.Email.Clients.Exchange.ExchangeMessageInfo messageInfo in client.ListMessages(folder.Uri))
            {
                // Contact items are skipped, and every other message info type becomes an entry.
                if (messageInfo.MessageInfoType != Aspose.Email.Clients.Exchange.MessageInfoType.Contact)
                {
                    List<MetadataItem> dependent = new List<MetadataItem>();
                    dependent.Add(new MetadataItem("email-to", MailFileLoader.JoinAddresses(messageInfo.To)));
                    dependent.Add(new MetadataItem("email-sender", MailFileLoader.NormalizeAddress(messageInfo.From)));
                    dependent.Add(new MetadataItem("subject", messageInfo.Subject));
                    // The date is formatted with the current culture, so its text differs between
                    // machines with different regional settings.
                    dependent.Add(new MetadataItem("date", messageInfo.Date.ToString(System.Globalization.CultureInfo.CurrentCulture)));

                    // UniqueUri becomes the entry name that LoadEntryStreamInternal later passes
                    // to SaveMessage.
                    var entry = new ContainerItem(this, messageInfo.UniqueUri, messageInfo.Size, dependent);
                    entries.Add(entry);
                }
            }
        }
    }
    /// <summary>
    /// Loads a message stream by its unique name
    /// </summary>
    public override Stream LoadEntryStreamInternal(ContainerItem entry)
    {
        var mailStream = new MemoryStream();
        // This depends on the client that LoadContainerItems created.
        client.SaveMessage(entry.Name, PassThroughStreams.ReturnStreamCopy(mailStream));

        // Rewinds the stream so the caller reads the saved message from its first byte.
        mailStream.Position = 0;
        return mailStream;
    }

    protected override void ReleaseResources(bool disposing)
    {
        if (disposing && client != null)
        {
            client.Dispose();
            client = null;
        }
    }
}
