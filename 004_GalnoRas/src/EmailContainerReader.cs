/*
 * Gives an email connection the container-reading interface of the parser base. It picks a reader
 * implementation from the connection's runtime type, hands out that reader's item enumeration, and
 * disposes the reader with the parser. The options go into a new ParserContext passed to the base.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class EmailContainerReader : DocumentParserBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IContainerReader reader;

    public EmailContainerReader(EmailConnection connection, ContainerContext options) : base(null, new ParserContext(null, options, null, null))
    {
        if (connection == null)
        {
            throw new System.ArgumentNullException(nameof(connection));
        }
        reader = CreateReader(connection);
    }

    /// <summary>
    /// Exact, case-sensitive comparison: only "Container" is reported as supported.
    /// </summary>
    public override bool SupportsFeature(string typeName)
    {
        return typeName == "Container";
    }

    public override System.Collections.Generic.IEnumerable<ContainerItem> GetContainers()
    {
        return this.reader.EnumerateItems();
    }

    protected override void DisposeResources(bool disposing)
    {
        // Clearing the field stops a second dispose from disposing the reader again.
        if (disposing && reader != null)
        {
            reader.Dispose();
            reader = null;
        }
        base.DisposeResources(disposing);
    }

    private IContainerReader CreateReader(EmailConnection connection)
    {
        EmailPopConnection emailPopConnection = connection as EmailPopConnection;
        EmailImapConnection emailImapConnection = connection as EmailImapConnection;
        EmailEwsConnection emailEwsConnection = connection as EmailEwsConnection;
        // EWS is tested first, then POP, then IMAP. Any other connection type ends in
        // NotSupportedException.
        if (emailEwsConnection != null)
        {
            return new ExchangeContainer(emailEwsConnection, base.providersProvider());
        }
        if (emailPopConnection != null)
        {
            return new PopMailbox(emailPopConnection, base.providersProvider());
        }
        if (emailImapConnection != null)
        {
            return new ImapConnectionHandler(emailImapConnection, base.providersProvider());
        }
        throw new System.NotSupportedException();
    }
}
