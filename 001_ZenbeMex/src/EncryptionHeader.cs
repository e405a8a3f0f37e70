/*
 * Reads and writes a binary header holding a salt, IV, algorithm id and verifier. The reader
 * constructor consumes these fields in stream order and rejects any size prefix other than 16.
 */
using System;
using System.IO;

internal sealed class EncryptionHeader
{
    internal int headerSize;


    internal byte[] salt;


    internal byte[] iv;


    internal int algorithmId;


    internal byte[] verifier;


    internal EncryptionHeader()
    {
    }

    internal EncryptionHeader(BinaryReader reader, bool improvedVector)
    {
        headerSize = reader.ReadInt32();
        if (headerSize != 16)
            throw new InvalidOperationException(StringTable2.Lookup(-2076592842));

        salt = reader.ReadBytes(headerSize);
        iv = reader.ReadBytes(16);
        algorithmId = reader.ReadInt32();
        // The verifier is 32 bytes long when improvedVector is set, and 20 bytes otherwise.
        verifier = reader.ReadBytes(improvedVector ? 32 : 20);
    }

    internal void Save(BinaryWriter writer)
    {
        writer.Write(16);
        writer.Write(salt);
        writer.Write(iv);

        writer.Write(20);
        writer.Write(verifier);
    }
}
