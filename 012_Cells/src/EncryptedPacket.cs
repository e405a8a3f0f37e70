/*
 * Holds a message-type byte accepted by bwk.admb, a payload under 65536 bytes and a nonce size of
 * at least 16, and moves them to and from a stream. WriteTo writes the type, the payload length,
 * the payload, and then NonceSize bytes filled by the message header's mvn. Read copies the whole
 * rest of the input into a buffer. Everything in the buffer beyond the payload counts toward the
 * nonce size, and the constructor throws if that comes to less than 16.
 */
using System;
using System.IO;

internal sealed partial class EncryptedPacket
{
    protected readonly byte messageType;
    protected readonly byte[] Payload;
    protected readonly int NonceSize;

    public EncryptedPacket(byte messageType, byte[] payload, int nonceSize)
    {
        if (!bwk.admb(messageType))
        {
            throw new ArgumentException(StringPool.Lookup(-188376201), StringPool.Lookup(-188376230));
        }
        if (payload == null || payload.Length >= 65536)
        {
            throw new ArgumentException(StringPool.Lookup(-188376273), StringPool.Lookup(-188376307));
        }
        if (nonceSize < 16)
        {
            throw new ArgumentException(StringPool.Lookup(-188376298), StringPool.Lookup(-188376088));
        }
        this.messageType = messageType;
        Payload = payload;
        NonceSize = nonceSize;
    }

    public void WriteTo(BaseMessage message, Stream output)
    {
        StreamIO.azdz(messageType, output);
        StreamIO.azea(Payload.Length);
        StreamIO.azdz(Payload.Length, output);
        output.Write(Payload, 0, Payload.Length);
        byte[] padding = new byte[NonceSize];
        message.Header().mvn(padding);
        output.Write(padding, 0, padding.Length);
    }

    public static EncryptedPacket Read(Stream input)
    {
        byte type = StreamIO.azdz(input);
        if (!bwk.admb(type))
        {
            // A type byte that bwk.admb rejects raises ProtocolException2 with code 47.
            throw new ProtocolException2((byte)47);
        }
        int payloadLength = StreamIO.azea(input);
        BufferStream buffer = new BufferStream();
        StreamHelpers.CopyStream(input, buffer);
        byte[] payload = buffer.axtj(payloadLength);
        if (payload == null)
        {
            // When axtj returns null, Read returns null rather than throwing.
            return null;
        }
        StreamIO.azea(buffer.Length);
        int paddingLength = (int)buffer.Length - payload.Length;
        return new EncryptedPacket(type, payload, paddingLength);
    }
}
