/*
 * Reads a binary record made of a 4-byte salt length, the salt, a 16-byte seed, a 4-byte counter
 * and a digest. The reading constructor rejects any salt length other than 16, and reads a 32-byte
 * digest when longDigest is set or a 20-byte one otherwise.
 */
using System;
using System.IO;

internal sealed class DataBlock
{
    internal int saltLength;
    internal byte[] salt;
    internal byte[] seed;
    internal int counter;
    internal byte[] digest;

    internal DataBlock()
    {
    }

    internal DataBlock(BinaryReader reader, bool longDigest)
    {
        saltLength = reader.ReadInt32();
        if (saltLength != 16)
        {
            throw new InvalidOperationException(StringTable.cgza(1247316174));
        }

        salt = reader.ReadBytes(saltLength);
        seed = reader.ReadBytes(16);
        counter = reader.ReadInt32();
        digest = reader.ReadBytes(longDigest ? 32 : 20);
    }

    internal void Write(BinaryWriter writer)
    {
        writer.Write(16);
        writer.Write(salt);
        writer.Write(seed);
        writer.Write(20);
        writer.Write(digest);
    }
}
