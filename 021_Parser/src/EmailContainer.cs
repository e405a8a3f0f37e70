/*
 * Exposes the messages of a mail connection as container items. The constructor rejects a null
 * connection and builds one item source chosen by the connection's runtime type. Enumeration
 * passes straight through to that source, and disposal releases it before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Email container
/// </summary>
internal sealed class EmailContainer : DocumentBase
{
    private IItemCollection source;

    /// <summary>
    /// The base gets a null first argument and a context holding only config; the connection is
    /// reached afterwards only through the source built from it.
    /// </summary>
    public EmailContainer(EmailConnection connection, ByteCounter config) : base(null, new ConversionContext(null, config, null, null))
    {
        // Validate parameters
        if (connection == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844076337));

        // Init parameters
        this.source = CreateContainerSource(connection);
    }

    /// <summary>
    /// Checks if specified type is supported
    /// </summary>
    /// <param name="mimeType">Type to check</param>
    /// <returns>True if type is supported; otherwise false</returns>
    public override bool IsValid(string mimeType)
    {
        // The comparison is ordinal and case-sensitive, so one exact mime type from the resource
        // table is accepted.
        return mimeType == ResourceStrings.GetString(844098235);
    }

    /// <summary>
    /// Enumerates items
    /// </summary>
    /// <returns>Enumerated items</returns>
    public override IEnumerable<ContainerItem> GetEncoding()
    {
        return this.source.GetItems();
    }

    protected override void ReleaseResources(bool disposing)
    {
        // The null check makes a repeated release skip the source, and when disposing is false the
        // source is left alone.
        if (disposing && this.source != null)
        {
            this.source.Dispose();
            this.source = null;
        }
        base.ReleaseResources(disposing);
    }

    private IItemCollection CreateContainerSource(EmailConnection connection)
    {
        EmailPopConnection popConnection = connection as EmailPopConnection;
        EmailImapConnection imapConnection = connection as EmailImapConnection;
        EmailEwsConnection ewsConnection = connection as EmailEwsConnection;

        // Each source receives the same root from GetRoot; any other connection type falls through
        // to the NotSupportedException.
        if (ewsConnection != null)
            return new ExchangeFolderContainer(ewsConnection, GetRoot());

        if (popConnection != null)
            return new EmailPopContainerReader(popConnection, GetRoot());

        if (imapConnection != null)
            return new ImapContainerProvider(imapConnection, GetRoot());

        throw new NotSupportedException();
    }
}
