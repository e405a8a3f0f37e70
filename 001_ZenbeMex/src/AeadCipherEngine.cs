/*
 * Signs a message so that part or all of it can be recovered from the signature, and checks such
 * signatures, using a modulus-based cipher and a digest. Write picks signing or verifying, sets
 * the key and salt source, and sizes the block and the buffer for the recoverable part from the
 * modulus bit length. WriteByte and WriteBytes fill that buffer first and send any further bytes
 * to the digest. ToArray builds a masked block of the form separator, message, salt, hash, trailer
 * and encrypts it. SetKey decrypts a signature early and keeps what it recovered so TryWriteBytes
 * can finish the check. Flush resets all per-message state, and Write calls it.
 */
using System;

internal sealed class AeadCipherEngine : IKeyHolder, IStreamBuffer
{
    /// <summary>
    /// Value of the one-byte trailer. When a block ends in this byte no digest code follows;
    /// otherwise the last two bytes hold the digest's code from CodeTable2.
    /// </summary>
    private const int TrailerImplicit = 188;

    private IByteStream digest;
    private IStreamWriter2 cipher;
    private RandomSource3 random;
    /// <summary>
    /// Fixed salt supplied through a ByteSegmentSource when signing. When it is null, ToArray draws
    /// a fresh salt of saltLength bytes from random.
    /// </summary>
    private byte[] standardSalt;
    private int trailer;
    private int keyBits;
    private byte[] block;
    private byte[] messageBuffer;
    private int messageLength;
    private readonly int saltLength;
    /// <summary>
    /// Set by SetKey when the 0x01 separator was not the first byte of the unmasked block. IsLocked
    /// reports it.
    /// </summary>
    private bool fullMessage;
    private byte[] recoveredMessage;
    /// <summary>
    /// Results of one SetKey call, kept so TryWriteBytes does not decrypt again. While preSignature
    /// is non-null, WriteByte sends every byte to the digest.
    /// </summary>
    private byte[] preSignature;
    private byte[] preBlock;
    private int preMessageStart;
    private int preTrailerLength;

    public AeadCipherEngine(IStreamWriter2 cipher, IByteStream digest, int saltLength, bool implicitTrailer)
    {
        this.cipher = cipher;
        this.digest = digest;
        this.saltLength = saltLength;
        // The implicit trailer carries no digest code, so any digest is accepted without a lookup.
        if (implicitTrailer)
        {
            trailer = TrailerImplicit;
            return;
        }
        // An explicit trailer must encode the digest's code, so a digest that CodeTable2 does not
        // know is rejected here.
        if (CodeTable2.IsUnknownKey(digest))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077785865), StringTable2.Lookup(-2077785320));
        }
        trailer = CodeTable2.GetCode(digest);
    }

    public AeadCipherEngine(IStreamWriter2 cipher, IByteStream digest, int saltLength)
        : this(cipher, digest, saltLength, false)
    {
    }

    public byte[] GetKey()
    {
        return recoveredMessage;
    }

    public string ReadString()
    {
        return digest.GetText() + StringTable2.Lookup(-2077785323);
    }

    public void Write(bool forSigning, ICipherParameters parameters)
    {
        // Three parameter shapes are accepted: key with its own random source, key with a fixed
        // salt (signing only), or a bare key, which gets a new random source.
        CipherParameters2 withRandom = parameters as CipherParameters2;
        KeyParameters2 keyParameters;
        ByteSegmentSource withSalt;
        if (withRandom != null)
        {
            keyParameters = (KeyParameters2)withRandom.GetParameters();
            random = forSigning ? withRandom.GetRandom() : null;
        }
        else
        {
            withSalt = parameters as ByteSegmentSource;
            if (withSalt != null)
            {
                if (!forSigning)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077785281), StringTable2.Lookup(-2077785265));
                }
                keyParameters = (KeyParameters2)withSalt.GetInner();
                standardSalt = withSalt.GetData();
                if (standardSalt.Length != saltLength)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077785276));
                }
            }
            else
            {
                keyParameters = (KeyParameters2)parameters;
                random = forSigning ? KeyFactory.CreateRandom() : null;
            }
        }
        cipher.Initialize(forSigning, keyParameters);
        keyBits = keyParameters.GetModulus().GetBitLength();
        // Block length is the modulus length rounded up to whole bytes: 2048 bits gives 256 bytes,
        // and 2047 bits also gives 256.
        block = new byte[(keyBits + 7) / 8];
        int trailerLength = trailer == TrailerImplicit ? 1 : 2;
        // Room for the recoverable message is whatever the hash, the salt, the 0x01 separator and
        // the trailer leave. For example, 256 - 32 (hash) - 20 (salt) - 1 - 1 (implicit trailer) =
        // 202 bytes.
        messageBuffer = new byte[block.Length - digest.GetPosition() - saltLength - 1 - trailerLength];
        Flush();
    }

    private bool IsSameAs(byte[] first, byte[] second)
    {
        // Compares only the first messageLength bytes, and second must be exactly that long.
        return messageLength == second.Length && ByteArrayHelper.AreRangesEqual(messageLength, first, 0, second, 0);
    }

    private void ClearBlock(byte[] data)
    {
        Array.Clear(data, 0, data.Length);
    }

    public void SetKey(byte[] signature)
    {
        byte[] decrypted = cipher.Process(signature, 0, signature.Length);
        int delta;
        byte[] padded;
        // The cipher output can be shorter than the block when it has leading zeros, so it is
        // right-aligned into a zeroed array of full length.
        if (decrypted.Length < (keyBits + 7) / 8)
        {
            padded = new byte[(keyBits + 7) / 8];
            Array.Copy(decrypted, 0, padded, padded.Length - decrypted.Length, decrypted.Length);
            ClearBlock(decrypted);
            decrypted = padded;
        }
        int trailerLength, maskLength, hashLength;
        byte[] mask;
        if (decrypted[decrypted.Length - 1] == TrailerImplicit)
        {
            trailerLength = 1;
        }
        else
        {
            // The two-byte trailer is read big-endian and must equal this digest's code; any other
            // value throws.
            int signatureTrailer = EndianBitConverter.ReadUInt16BigEndianAt(decrypted, decrypted.Length - 2);
            if (CodeTable2.IsUnknownKey(digest))
            {
                throw new ArgumentException(StringTable2.Lookup(-2077785192));
            }
            if (signatureTrailer != CodeTable2.GetCode(digest))
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077785165) + signatureTrailer.ToString());
            }
            trailerLength = 2;
        }
        hashLength = digest.GetPosition();
        // Everything before the stored hash and the trailer is masked. The mask is generated from
        // the stored hash bytes, which start at offset maskLength.
        maskLength = decrypted.Length - hashLength - trailerLength;
        mask = GenerateMask(decrypted, maskLength, hashLength, maskLength);
        BlockCopier.XorInto(maskLength, mask, decrypted);
        // Clears the top bit, the same way ToArray clears it before encrypting.
        decrypted[0] &= 127;
        // Scans for the first byte equal to 1. delta ends one past it, which is where the message
        // starts.
        delta = 0;
        while (delta < decrypted.Length)
        {
            if (decrypted[delta++] == 1)
            {
                break;
            }
        }
        if (delta >= decrypted.Length)
        {
            ClearBlock(decrypted);
        }
        fullMessage = delta > 1;
        // The message runs from delta up to the salt, and the salt ends where the mask ends. For
        // example, maskLength 223, delta 5 and salt 20 give 198 bytes.
        recoveredMessage = new byte[mask.Length - delta - saltLength];
        Array.Copy(decrypted, delta, recoveredMessage, 0, recoveredMessage.Length);
        recoveredMessage.CopyTo(messageBuffer, 0);
        preSignature = signature;
        preBlock = decrypted;
        preMessageStart = delta;
        preTrailerLength = trailerLength;
    }

    public void WriteByte(byte input)
    {
        // Until a signature has been pre-decrypted, bytes first fill the recoverable buffer. Once
        // it is full, they go to the digest.
        if (preSignature == null && messageLength < messageBuffer.Length)
        {
            messageBuffer[messageLength++] = input;
            return;
        }
        digest.WriteByte(input);
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        if (preSignature == null)
        {
            // Fills the remaining buffer room one byte at a time, then hands what is left to the
            // digest in a single chunk.
            for (; length > 0 && messageLength < messageBuffer.Length; length--)
            {
                WriteByte(input[offset]);
                offset++;
            }
        }
        if (length > 0)
        {
            digest.WriteChunk(input, offset, length);
        }
    }

    public int GetLength()
    {
        return cipher.GetOutputSize();
    }

    public byte[] ToArray()
    {
        byte[] hash;
        byte[] salt = standardSalt ?? RandomSource3.GenerateBytes(random, saltLength);
        int hashLength = digest.GetPosition();
        hash = new byte[hashLength];
        // The hash of the bytes that did not fit in the buffer is taken first; the digest is then
        // reused for the block hash.
        digest.ReadInto(hash, 0);
        int trailerLength;
        byte[] lengthBytes = new byte[8];
        // The recoverable length is hashed as a 64-bit big-endian bit count: 202 bytes become
        // 1616.
        EndianBitConverter.WriteUInt64BigEndian((ulong)(messageLength * 8), lengthBytes);
        digest.WriteChunk(lengthBytes, 0, lengthBytes.Length);
        if (messageLength > 0)
        {
            digest.WriteChunk(messageBuffer, 0, messageLength);
        }
        digest.WriteChunk(hash, 0, hash.Length);
        digest.WriteChunk(salt, 0, salt.Length);
        // The final hash overwrites the first one in the same array.
        digest.ReadInto(hash, 0);
        trailerLength = 2;
        if (trailer == TrailerImplicit)
        {
            trailerLength = 1;
        }
        // Position of the 0x01 separator. Bytes before it stay zero. For example, 256 - 10
        // (message) - 20 (salt) - 32 (hash) - 1 (trailer) - 1 = 192.
        int offset = block.Length - messageLength - salt.Length - hashLength - trailerLength - 1;
        block[offset] = 1;
        Array.Copy(messageBuffer, 0, block, offset + 1, messageLength);
        Array.Copy(salt, 0, block, offset + 1 + messageLength, salt.Length);
        int maskLength = block.Length - hashLength - trailerLength;
        // The mask comes from the final hash and covers everything before the hash; the hash
        // itself is copied in unmasked.
        byte[] mask = GenerateMask(hash, 0, hash.Length, maskLength);
        BlockCopier.XorInto(maskLength, mask, block);
        Array.Copy(hash, 0, block, block.Length - hashLength - trailerLength, hashLength);
        if (trailer == TrailerImplicit)
        {
            block[block.Length - 1] = TrailerImplicit;
        }
        else
        {
            EndianBitConverter.WriteUInt16BigEndianAt((ushort)trailer, block, block.Length - 2);
        }
        block[0] &= 127;
        byte[] signature = cipher.Process(block, 0, block.Length);
        // Buffers are cleared and the length reset so the engine can sign the next message without
        // calling Write again.
        ClearBlock(messageBuffer);
        ClearBlock(block);
        messageLength = 0;
        return signature;
    }

    public bool TryWriteBytes(byte[] signature)
    {
        byte[] hash, savedBlock;
        int hashLength = digest.GetPosition();
        hash = new byte[hashLength];
        // The hash of the streamed bytes must be read before SetKey, because its GenerateMask
        // flushes the digest.
        digest.ReadInto(hash, 0);
        byte[] lengthBytes;
        if (preSignature == null)
        {
            // A decryption or trailer failure makes this return false instead of throwing.
            try
            {
                SetKey(signature);
            }
            catch (Exception)
            {
                return false;
            }
        }
        else if (!ByteArrayHelper.AreEqual(preSignature, signature))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077785093));
        }
        savedBlock = preBlock;
        int messageStart = preMessageStart;
        int trailerLength = preTrailerLength;
        // Clearing preSignature sends later writes back into the recoverable buffer.
        preSignature = null;
        preBlock = null;
        lengthBytes = new byte[8];
        EndianBitConverter.WriteUInt64BigEndian((ulong)(recoveredMessage.Length * 8), lengthBytes);
        digest.WriteChunk(lengthBytes, 0, lengthBytes.Length);
        if (recoveredMessage.Length != 0)
        {
            digest.WriteChunk(recoveredMessage, 0, recoveredMessage.Length);
        }
        digest.WriteChunk(hash, 0, hash.Length);
        if (standardSalt != null)
        {
            digest.WriteChunk(standardSalt, 0, standardSalt.Length);
        }
        else
        {
            // Without a fixed salt, the salt is read from the recovered block, right after the
            // message.
            digest.WriteChunk(savedBlock, messageStart + recoveredMessage.Length, saltLength);
        }
        digest.ReadInto(hash, 0);
        // Compares the recomputed hash with the hash stored just before the trailer.
        bool valid = ByteArrayHelper.AreRangesEqual(hashLength, hash, 0, savedBlock, savedBlock.Length - trailerLength - hashLength);
        ClearBlock(savedBlock);
        ClearBlock(hash);
        if (!valid)
        {
            fullMessage = false;
            messageLength = 0;
            ClearBlock(recoveredMessage);
            return false;
        }
        // If the caller wrote recoverable bytes, they must equal the recovered message; if none
        // were written, only the hash decides.
        bool result = messageLength == 0 || IsSameAs(messageBuffer, recoveredMessage);
        messageLength = 0;
        ClearBlock(messageBuffer);
        return result;
    }

    public void Flush()
    {
        // Discards pending digest input along with the buffered message and any pre-decrypted
        // signature.
        digest.Flush();
        messageLength = 0;
        if (messageBuffer != null)
        {
            ClearBlock(messageBuffer);
        }
        if (recoveredMessage != null)
        {
            ClearBlock(recoveredMessage);
            recoveredMessage = null;
        }
        fullMessage = false;
        if (preSignature != null)
        {
            preSignature = null;
            ClearBlock(preBlock);
            preBlock = null;
        }
    }

    public bool IsLocked()
    {
        return fullMessage;
    }

    /// <summary>
    /// Builds a mask of maskLength bytes by hashing the seed followed by a 4-byte big-endian
    /// counter, repeated until enough bytes exist. For example, with maskLength 223 and a 32-byte
    /// hash, counters 0 to 5 fill 192 bytes and counter 6 supplies the last 31.
    /// </summary>
    private byte[] GenerateMask(byte[] seed, int offset, int length, int maskLength)
    {
        int position;
        byte[] buffer;
        int hashLength = digest.GetPosition();
        byte[] mask = new byte[maskLength];
        // Needs at least 4 bytes for the counter and at least hashLength bytes to take the last,
        // partial digest output.
        buffer = new byte[Math.Max(4, hashLength)];
        uint counter = 0u;
        // Flushing drops any earlier digest input, so callers read their own hashes before calling
        // this.
        digest.Flush();
        position = 0;
        int limit = maskLength - hashLength;
        while (position <= limit)
        {
            EndianBitConverter.WriteUInt32BigEndian(counter++, buffer);
            digest.WriteChunk(seed, offset, length);
            digest.WriteChunk(buffer, 0, 4);
            digest.ReadInto(mask, position);
            position += hashLength;
        }
        if (position < maskLength)
        {
            EndianBitConverter.WriteUInt32BigEndian(counter, buffer);
            digest.WriteChunk(seed, offset, length);
            digest.WriteChunk(buffer, 0, 4);
            digest.ReadInto(buffer, 0);
            Array.Copy(buffer, 0, mask, position, maskLength - position);
        }
        return mask;
    }
}
