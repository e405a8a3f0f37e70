/*
 * Holds a record made of a version byte, a key algorithm byte, an EmbeddedObjectHeader and an
 * optional trailing payload, and converts it to and from bytes. The stream constructor reads the
 * fields in the same order that WriteContent writes them, so the two must change together.
 */
using System;

internal sealed class EncryptionInfo4 : BinarySerializable
{
    /// <summary>
    /// A custom record constructor made for reading from a stream.
    /// </summary>
    public EncryptionInfo4(PeekableStream reader)
    {
        // Reads in a fixed order: version, algorithm, header, then everything left in the stream
        // as the payload, so the payload must come last.
        version = reader.ReadSingleByte();
        algorithm = (KeyAlgorithm)reader.ReadSingleByte();
        parameters = new EmbeddedObjectHeader((System.IO.Stream)reader);

        payload = reader.ReadRemainingBytes();
    }

    /// <summary>
    /// An internal constructor used to create the record.
    /// </summary>
    public EncryptionInfo4(KeyAlgorithm algorithm, EmbeddedObjectHeader name, byte[] extended)
    {
        // Records built through this constructor always carry version 4.
        version = 0x4;
        this.algorithm = algorithm;
        parameters = name;
        payload = extended;
    }

    public KeyAlgorithm GetAlgorithm()
    {
        return algorithm;
    }

    public EmbeddedObjectHeader GetParameters()
    {
        return parameters;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public int GetVersion()
    {
        return version;
    }

    public override void WriteContent(BinaryObjectWriter writer)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        BinaryObjectWriter ms_writer = new BinaryObjectWriter((System.IO.Stream)ms);
        try
        {
            // Serialize the required part.
            ms_writer.cohe(new byte[] { (byte)version, (byte)algorithm });
            ms_writer.czdi(parameters);
            // Serialize the optional part of the record.
            if ((payload != null) && (payload.Length != 0))
                ms_writer.cohe(payload);
        }
        finally
        {
            ((IDisposable)ms_writer).Dispose();
        }

        // The buffer is read after the writer is disposed, and MemoryStream.ToArray still returns
        // the contents of a closed stream. The whole record then goes to writer.czdd in one call.
        writer.czdd(ByteClass.bbas, ms.ToArray());
    }

    private int version;
    private KeyAlgorithm algorithm;
    private EmbeddedObjectHeader parameters;
    private readonly byte[] payload;
}
