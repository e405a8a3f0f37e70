/*
 * Holds the parts of an encrypted payload: a format header, a 32-byte salt, a digest, an optional
 * signature, block sizes, metadata and a revision number. WriteTo writes these in a fixed order,
 * with a single zero short between the block sizes and the metadata. Read parses the same layout
 * from a MemoryStream and turns any IOException into a CodecException2 with code 50. When a second
 * stream is passed, reads go through a TeeStream that also takes it, and a signature is read too.
 * Payloads built by Read carry revision -1, so WriteTo refuses to write them.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EncryptedPayload
{
    private readonly EffectFormat header;
    private readonly byte[] salt;
    private readonly byte[] digest;
    private readonly byte[] signature;
    private readonly int[] blockSizes;
    private readonly IDictionary<int, byte[]> metadata;
    private readonly int revision;

    public EncryptedPayload(EffectFormat header, byte[] salt, byte[] digest, byte[] signature, int[] blockSizes, IDictionary<int, byte[]> metadata, int revision)
    {
        this.header = header;
        this.salt = salt;
        this.digest = digest;
        this.signature = signature;
        this.blockSizes = blockSizes;
        this.metadata = metadata;
        this.revision = revision;
    }

    public int GetRevision()
    {
        return revision;
    }

    public int[] GetBlockSizes()
    {
        return blockSizes;
    }

    public byte[] GetSignature()
    {
        return signature;
    }

    public IDictionary<int, byte[]> GetMetadata()
    {
        return metadata;
    }

    public byte[] GetSalt()
    {
        return salt;
    }

    public byte[] GetDigest()
    {
        return digest;
    }

    public EffectFormat GetHeader()
    {
        return header;
    }

    public void WriteTo(IPacket packet, Stream stm)
    {
        // A negative revision stops writing before any byte is output, and -1 is the value
        // ReadCore assigns.
        if (revision < 0)
            throw new CodecException2((short)80);
        ArrayHelper.Write(header, stm);
        // The salt is written raw through Stream.Write, while the other arrays go through
        // ArrayHelper; ReadCore reads it back as exactly 32 bytes.
        stm.Write(salt, 0, salt.Length);
        ArrayHelper.Write(digest, stm);
        if (signature != null)
            ArrayHelper.Write(signature, stm);
        ArrayHelper.WriteValues(blockSizes, stm);
        // This single zero short is the separator that ReadCore checks for, failing with code 40
        // when it is not all zeros.
        ArrayHelper.WriteValues(new short[1], stm);
        StreamHelper.WriteMetadata(stm, metadata, revision);
    }

    public static EncryptedPayload Read(MemoryStream pkg, Stream txr)
    {
        try
        {
            return ReadCore(pkg, txr);
        }
        catch (CodecException2)
        {
            // Codec errors pass through unchanged, so only IOException gets wrapped with code 50.
            throw;
        }
        catch (IOException ex)
        {
            throw new CodecException2((short)50, ex);
        }
    }

    private static EncryptedPayload ReadCore(MemoryStream pkg, Stream txr)
    {
        Stream stm = pkg;
        if (txr != null)
            stm = new TeeStream(stm, txr);

        EffectFormat version = ArrayHelper.ReadFormat(stm);
        byte[] salt = ArrayHelper.ReadFixed(32, stm);
        byte[] digest = ArrayHelper.ReadBytes(stm, 0, 32);

        byte[] signature = null;
        if (txr != null)
        {
            // The Standard format takes 0xFF signature bytes and any other format takes 0x20. They
            // are read from pkg directly, so they do not go through the tee.
            int signatureLen = EffectFormat.Standard.Matches(version) ? 0xFF : 0x20;
            signature = ArrayHelper.ReadBytes(pkg, 0, signatureLen);
        }
        int length = ArrayHelper.ReadInt32(stm);
        // The length must be even, at least 2 and no larger than the bytes left in pkg. For
        // example, 6 gives three Int32 block sizes, while 5 or 0 fail.
        if (length < 2 || (length & 1) != 0 || Convert.ToInt32(pkg.Length - pkg.Position) < length)
            throw new CodecException2((short)50);
        int[] blockSizes = ArrayHelper.ReadInt32Array(length / 2, stm);
        if (!ByteArrayHelper.ContainsOnly(ArrayHelper.ReadInt16Array(stm, 1), (short)0))
            throw new CodecException2((short)40);

        IDictionary<int, byte[]> metadata = null;
        // Metadata is parsed only when bytes remain; otherwise it stays null.
        if (pkg.Position < pkg.Length)
        {
            byte[] buffer = ArrayHelper.ReadRemaining(stm);
            // Padding is skipped on pkg itself after the remaining bytes have been read through
            // stm.
            StreamHelper.SkipPadding(pkg);
            metadata = StreamHelper.ParseMetadata(buffer);
        }
        return new EncryptedPayload(version, salt, digest, signature, blockSizes, metadata, -1);
    }
}
