/// <summary>
/// Binary content exchanged over a protocol transport.
/// </summary>
internal sealed class HandshakeChannel : IBinaryContent
{
    /// <summary>
    /// Underlying transport.
    /// </summary>
    protected readonly ProtocolTransport transport;

    /// <summary>
    /// Client key kept between writing and reading.
    /// </summary>
    protected ClientKey clientKey;

    /// <summary>
    /// Pending cipher kept between reading and writing.
    /// </summary>
    protected PendingCipher pendingCipher;

    /// <summary>
    /// Resulting writer.
    /// </summary>
    protected IBinaryWriter writer;

    /// <summary>
    /// Creates a channel over the given transport.
    /// </summary>
    /// <param name="controller">Protocol transport.</param>
    public HandshakeChannel(ProtocolTransport controller)
    {
        transport = controller;
    }

    /// <summary>
    /// Produces the bytes to send.
    /// </summary>
    public byte[] GetBytes()
    {
        // Call order depends on dvqz(). When it is true, SetBytes must come before GetBytes, which
        // consumes the pending cipher. Otherwise GetBytes comes first and keeps the client key for
        // SetBytes.
        if (transport.dvqz())
        {
            byte[] bin = transport.dvqy(pendingCipher, out writer);
            // Cleared so that a cipher is used for only one reply.
            pendingCipher = null;
            return bin;
        }
        else
        {
            KeyPair pair = transport.dvqy();
            clientKey = (ClientKey)pair.bzzg();
            return transport.dvqy((PendingCipher)pair.bzzf());
        }
    }

    /// <summary>
    /// Accepts the received bytes.
    /// </summary>
    /// <param name="binary">Received bytes.</param>
    public void SetBytes(byte[] binary)
    {
        if (transport.dvqz())
        {
            pendingCipher = transport.dvqy(binary);
        }
        else
        {
            writer = transport.dvqy(clientKey, binary);
            // The client key is dropped once the writer has been produced from it.
            clientKey = null;
        }
    }

    /// <summary>
    /// Gets the resulting writer and releases the reference.
    /// </summary>
    public IBinaryWriter GetPayload()
    {
        // Returns null before the exchange completes and on any second call.
        IBinaryWriter tmp = writer;
        writer = null;
        return tmp;
    }
}
