/*
 * Implements a hash-chain one-time signature over a CodecProfile. Each block has a start value
 * that is hashed along a chain of (1 << Stride) - 1 steps, and the public key hashes all chain
 * ends after a prefix of salt and iteration count. DeriveKey runs every chain to its end.
 * BuildPacket stops each chain after as many steps as the matching symbol of the key buffer.
 * ComputePublicKey finishes each chain from that point, and Verify compares the result with the
 * stored key. FieldRecord2 is a separate length-prefixed record holding a flag, a message and a
 * URL.
 */
using System;
using System.IO;

/// <summary>
/// Derives, signs and verifies keys with hash chains.
/// </summary>
internal static class EncryptionEngine
{
    /// <summary>
    /// mBlockSrcConst follows the salt and iteration count at the start of the public-key hash in
    /// both DeriveKey and ComputePublicKey.
    /// </summary>
    static ushort mBlockSrcConst = 32896;
    /// <summary>
    /// Chain buffer layout: block index as big-endian 16 bits at mSaltLength, step number at
    /// mIterIndex, and the chain value from mBlockOffset on.
    /// </summary>
    static int mSaltLength = 20;
    static int mBlockOffset = 23;
    static int mIterIndex = 22;

    internal static int Reserved = -3;
    /// <summary>
    /// CreatePacket allocates this plus two bytes, leaving room for the two checksum bytes after a
    /// digest of up to this length.
    /// </summary>
    internal static int mStreamBufferGateSizeLength = 32;
    internal static ushort mArrayLength = 0x8181;

    /// <summary>
    /// Gets the symbol with the given index from the packed bits.
    /// </summary>
    public static int GetSymbol(byte[] data, int index, int bitsOfSymbol)
    {
        // Symbols are read most significant first within each byte. Example with bitsOfSymbol 4:
        // index 0 gives arrayPos 0 and bitShift 4 * (~0 & 1) = 4, the high nibble; index 1 gives
        // shift 0, the low nibble; index 2 moves to byte 1. The bit arithmetic relies on
        // bitsOfSymbol dividing 8.
        int arrayPos = index * bitsOfSymbol / 8;
        int rightShift = 8 / bitsOfSymbol;
        int bitShift = bitsOfSymbol * (~index & (rightShift - 1));
        int mask = (1 << bitsOfSymbol) - 1;
        return (data[arrayPos] >> bitShift) & mask;
    }

    /// <summary>
    /// Gets the checksum of the symbols held in the first bytes of the buffer.
    /// </summary>
    public static int GetChecksum(byte[] data, int length, CodecProfile profile)
    {
        // Adds, for each symbol in the first length bytes, its distance from the largest symbol
        // value, then shifts left by ShiftAmount. Example with Stride 4 and the single byte 0x3A:
        // symbols 3 and 10 give (15 - 3) + (15 - 10) = 17 before the shift.
        int hexValue = 0;
        int bitsOfSymbol = profile.Stride();
        int mask = (1 << bitsOfSymbol) - 1;
        for (int i = 0; i < length * 8 / profile.Stride(); i++)
            hexValue += mask - GetSymbol(data, i, profile.Stride());

        return hexValue << profile.ShiftAmount();
    }

    public static CipherHeader CreateHeader(EncryptionHeader2 header)
    {
        byte[] publicKey = DeriveKey(header.GetProfile(), header.GetSalt(), header.GetIterations(), header.GetSeed());
        return new CipherHeader(header.GetProfile(), header.GetSalt(), header.GetIterations(), publicKey);
    }

    internal static byte[] DeriveKey(CodecProfile profile, byte[] salt, int iterations, byte[] seed)
    {
        // keyHasher accumulates the public key: the salt, iteration count and constant prefix,
        // then the end value of every chain in block order.
        IByteStream keyHasher = ScopeFactory.CreateOutput(profile);

        byte[] hashIn0 = BinaryBuilder.Create().Write(salt).WriteInt(iterations).WriteShort(mBlockSrcConst).PadTo(0, 22).ToArray();
        keyHasher.WriteChunk(hashIn0, 0, hashIn0.Length);

        IByteStream hasher = ScopeFactory.CreateOutput(profile);
        // hashIn is the per-block chain buffer; the writer built from salt and seed is given it
        // together with mBlockOffset for each block.
        byte[] hashIn = BinaryBuilder.Create().Write(salt).WriteInt(iterations).PadTo(0, 23 + hasher.GetPosition()).ToArray();

        ChunkWriter3 writer = new ChunkWriter3(salt, seed, ScopeFactory.CreateOutput(profile));
        writer.SetCount(iterations);
        writer.Step(0);

        int blockCount = profile.Limit();
        int blockLength = profile.BitWidth();
        // Full chain length. For Stride 4 it is 15, so the step bytes run from 0 to 14.
        int chainLength = (1 << profile.Stride()) - 1;

        for (ushort block = 0; block < blockCount; block++)
        {
            // The boolean is false only for the last block.
            writer.Step(block < blockCount - 1, hashIn, mBlockOffset);
            EndianBitConverter.WriteUInt16BigEndianAt(block, hashIn, mSaltLength);

            for (int step = 0; step < chainLength; step++)
            {
                // Each step hashes the whole buffer, including block index and step number, and
                // writes the digest back over the chain value, so each link depends on its
                // position as well as on the previous value.
                hashIn[mIterIndex] = (byte)step;
                hasher.WriteChunk(hashIn, 0, hashIn.Length);
                hasher.ReadInto(hashIn, mBlockOffset);
            }

            // Only blockLength bytes of each chain end go into the public-key hash.
            keyHasher.WriteChunk(hashIn, mBlockOffset, blockLength);
        }

        byte[] buffKeyValue = new byte[keyHasher.GetPosition()];
        keyHasher.ReadInto(buffKeyValue, 0);

        return buffKeyValue;
    }

    public static Packet CreatePacket(FormatKind kind, EncryptionHeader2 header, byte[][] streamVector, byte[] keyData, bool keyByPw)
    {
        // This allocation is used only when keyByPw is true; the other branch replaces it with the
        // key block's own buffer.
        byte[] hashFinal = new byte[mStreamBufferGateSizeLength + 2];
        KeyBlock2 keyStream;
        byte[] payload;
        // When keyByPw is false, keyData is written into a key block built from the header, which
        // supplies the payload and the buffer to sign. Otherwise the first BitWidth bytes of
        // keyData are signed directly, and the payload is that many zero bytes.
        if (!keyByPw)
        {
            keyStream = header.CreateKeyBlock(kind, streamVector);
            ScopeFactory.WriteByteRange(keyData, 0, keyData.Length, (IByteStream)keyStream);
            payload = keyStream.GetPayload();
            hashFinal = keyStream.GetKeyBuffer();
        }
        else
        {
            int hashSize = header.GetProfile().BitWidth();
            payload = new byte[hashSize];
            Array.Copy(keyData, 0, hashFinal, 0, hashSize);
        }
        return BuildPacket(header, hashFinal, payload);
    }

    public static Packet BuildPacket(EncryptionHeader2 header, byte[] keyBuffer, byte[] payload)
    {
        CodecProfile profile = header.GetProfile();
        int blockLength = profile.BitWidth();
        int blockCount = profile.Limit();
        int bitsOfSymbol = profile.Stride();

        byte[] blockData = new byte[blockCount * blockLength];
        IByteStream hasher = ScopeFactory.CreateOutput(profile);
        ChunkWriter3 writer = header.GetChunkWriter();

        // The checksum is written big-endian into the two bytes after the digest, which changes
        // the caller's keyBuffer. Blocks whose symbol index reaches past the digest read their
        // symbols from these two bytes.
        int checksum = GetChecksum(keyBuffer, blockLength, profile);
        keyBuffer[blockLength] = (byte)(checksum >> 8);
        keyBuffer[blockLength + 1] = (byte)checksum;

        byte[] blockKey = BinaryBuilder.Create().Write(header.GetSalt()).WriteInt(header.GetIterations()).PadTo(0, mBlockOffset + blockLength).ToArray();
        writer.Step(0);

        for (ushort block = 0; block < blockCount; block++)
        {
            EndianBitConverter.WriteUInt16BigEndianAt(block, blockKey, mSaltLength);
            writer.Step(block < blockCount - 1, blockKey, mBlockOffset);

            // Each chain stops after as many steps as the block's symbol, anywhere from zero to
            // the full length, and that partial value becomes the signature block. Example with
            // Stride 4 and symbol 6: step bytes 0 to 5 are hashed.
            int chainLength = GetSymbol(keyBuffer, block, bitsOfSymbol);
            for (int step = 0; step < chainLength; step++)
            {
                blockKey[mIterIndex] = (byte)step;
                hasher.WriteChunk(blockKey, 0, mBlockOffset + blockLength);
                hasher.ReadInto(blockKey, mBlockOffset);
            }

            // Block i is placed at offset i * blockLength.
            Array.Copy(blockKey, mBlockOffset, blockData, blockLength * block, blockLength);
        }

        return new Packet(profile, payload, blockData);
    }

    public static bool Verify(CipherHeader header, Packet packet, byte[] data, bool unused)
    {
        // A packet made with a different profile raises an exception instead of returning false.
        if (!packet.GetHeader().Equals(header.GetAlgorithm()))
            throw new FieldException(StringTable2.Lookup(-2077811859));

        return ByteArrayHelper.AreEqual(ComputePublicKey(header, packet, data), header.Nonce());
    }

    public static byte[] ComputePublicKey(CipherHeader header, Packet packet, byte[] data)
    {
        KeyBlock2 keyBlock = header.OpenKeyBlock(packet);
        ScopeFactory.WriteBytes(data, (IByteStream)keyBlock);
        return ComputePublicKey(keyBlock);
    }

    public static byte[] ComputePublicKey(KeyBlock2 keyBlock)
    {
        CipherHeader header = keyBlock.GetHeader();
        CodecProfile profile = header.GetAlgorithm();

        // The packet comes either from an EncryptedKeyInfo's PublicKeyInfo or from the state
        // itself; any other state type makes the cast throw.
        object state = keyBlock.GetState();
        EncryptedKeyInfo keyInfo = state as EncryptedKeyInfo;
        Packet packet;
        if (keyInfo != null)
            packet = keyInfo.PublicKeyInfo();
        else
            packet = (Packet)state;

        int blockLength = profile.BitWidth();
        int bitsOfSymbol = profile.Stride();
        int blockCount = profile.Limit();

        byte[] keyBuffer = keyBlock.GetKeyBuffer();
        // Recomputes the checksum exactly as BuildPacket did, so the same symbols select where
        // each chain resumes.
        int checksum = GetChecksum(keyBuffer, blockLength, profile);
        keyBuffer[blockLength] = (byte)(checksum >> 8);
        keyBuffer[blockLength + 1] = (byte)checksum;

        byte[] salt = header.Salt();
        int iterations = header.GetIterations();

        IByteStream keyHasher = ScopeFactory.CreateOutput(profile);
        // Same prefix as DeriveKey's keyHasher input, so matching chain ends produce the same
        // hash.
        ScopeFactory.WriteBytes(salt, keyHasher);
        ScopeFactory.WriteInt32(iterations, keyHasher);
        ScopeFactory.WriteInt16((short)mBlockSrcConst, keyHasher);

        byte[] dictionaryBlock = BinaryBuilder.Create().Write(salt).WriteInt(iterations).PadTo(0, mBlockOffset + blockLength).ToArray();

        int chainEnd = (1 << bitsOfSymbol) - 1;
        byte[] footer = packet.RawFooter();
        IByteStream hasher = ScopeFactory.CreateOutput(profile);

        for (ushort block = 0; block < blockCount; block++)
        {
            EndianBitConverter.WriteUInt16BigEndianAt(block, dictionaryBlock, mSaltLength);
            Array.Copy(footer, block * blockLength, dictionaryBlock, mBlockOffset, blockLength);

            // Continues the chain from where the signer stopped to its end. Example with Stride 4,
            // chainEnd 15 and symbol 6: the signer used step bytes 0 to 5 and this loop uses 6 to
            // 14, which together make the 15 steps DeriveKey performs.
            for (int step = GetSymbol(keyBuffer, block, bitsOfSymbol); step < chainEnd; step++)
            {
                dictionaryBlock[mIterIndex] = (byte)step;
                hasher.WriteChunk(dictionaryBlock, 0, mBlockOffset + blockLength);
                hasher.ReadInto(dictionaryBlock, mBlockOffset);
            }

            keyHasher.WriteChunk(dictionaryBlock, mBlockOffset, blockLength);
        }

        // The result is the first blockLength bytes of the keyHasher output, which Verify compares
        // with the stored key.
        byte[] publicKey = new byte[blockLength];
        keyHasher.ReadInto(publicKey, 0);

        return publicKey;
    }
}

/// <summary>
/// Record data layout: byte 0 is 0x80 or 0x00, then three zero bytes, then the message and URL byte
/// lengths as big-endian 16-bit values, then the UTF-8 message followed by the URL.
/// </summary>
internal sealed class FieldRecord2 : BinaryRecord5
{
    public FieldRecord2(bool useNonUnicode, bool useStopList, byte[] data) : base(RecordKind2.FpsStrings, useNonUnicode, useStopList, data)
    {
    }

    /// <summary>
    /// useStopList is encoded in the first data byte, while the base constructor receives false.
    /// </summary>
    public FieldRecord2(bool useNonUnicode, bool useStopList, string message, string url) : base(RecordKind2.FpsStrings, useNonUnicode, false, BuildData(useStopList, message, url))
    {
    }

    private static byte[] BuildData(bool enabled, string message, string url)
    {
        int a, b;
        var mem = new MemoryStream();
        mem.WriteByte((byte)(enabled ? 0x80 : 0x00));
        mem.WriteByte(0x00);
        mem.WriteByte(0x00);
        mem.WriteByte(0x00);

        var messageBytes = System.Text.Encoding.UTF8.GetBytes(message);
        // Each string is cut to at most 255 bytes, so the high length bytes written below are
        // always zero. Example: message "Hi" and URL "xyz" give 80 00 00 00 00 02 00 03 followed
        // by the five text bytes.
        a = Math.Min(messageBytes.Length, 255);
        var urlBytes = System.Text.Encoding.UTF8.GetBytes(url);
        b = Math.Min(urlBytes.Length, 255);

        mem.WriteByte((byte)(a >> 8));
        mem.WriteByte((byte)a);
        mem.WriteByte((byte)(b >> 8));
        mem.WriteByte((byte)b);
        mem.Write(messageBytes, 0, a);
        mem.Write(urlBytes, 0, b);

        return mem.ToArray();
    }

    public bool IsEnabled()
    {
        // Only the exact byte 0x80 counts as enabled.
        return (mData[0] == 0x80);
    }

    public string GetMessage()
    {
        int len = ((int)(mData[4]) << 8) + (mData[5]);
        return System.Text.Encoding.UTF8.GetString(mData, 8, len);
    }

    public string GetUrl()
    {
        int len1 = ((int)(mData[4]) << 8) + (mData[5]);
        int len2 = ((int)(mData[6]) << 8) + (mData[7]);

        // The URL starts directly after the message bytes.
        int offset = 8 + len1;
        return System.Text.Encoding.UTF8.GetString(mData, offset, len2);
    }

    public byte[] GetUrlBytes()
    {
        int len1 = ((int)(mData[4]) << 8) + (mData[5]);
        int len2 = ((int)(mData[6]) << 8) + (mData[7]);

        int offset = 8 + len1;

        byte[] retVal = new byte[len2];

        Array.Copy(mData, offset, retVal, 0, len2);

        return retVal;
    }
}
