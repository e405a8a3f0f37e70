/*
 * Signs and verifies with message recovery in the ISO/IEC 9796-2 block layout. A key-sized block
 * holds header bits, padding, as much of the message as fits, the message digest and a trailer,
 * and the whole block passes through the cipher. Configure keys the cipher and sizes the buffers.
 * AppendByte and AppendBytes feed every byte to the digest and keep the first bytes that fit in
 * messageBuffer, and Sign or Verify then uses that state and clears it. For verification,
 * ParseBlock can run first to decrypt the signature and prefill the digest with the recovered
 * part; the caller then appends the rest and calls Verify with the same signature.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class MessageRecoverySigner : EngineBase, ByteSink
{
    private BlockCipher digest;
    private ICipherTransform cipher;
    /// <summary>
    /// Either 188 (0xBC), the one-byte implicit trailer, or a two-byte value from DigestHelper.kdq.
    /// </summary>
    private int trailer;
    private int keyBits;
    /// <summary>
    /// Working block, one byte per 8 key bits, rounded up.
    /// </summary>
    private byte[] block;
    /// <summary>
    /// Holds the first message bytes, as many as fit in the block beside the digest, the header
    /// byte and the trailer.
    /// </summary>
    private byte[] messageBuffer;
    /// <summary>
    /// Counts every appended byte, including those beyond messageBuffer's capacity.
    /// </summary>
    private int messageLength;
    /// <summary>
    /// True when the whole message was embedded in the signature.
    /// </summary>
    private bool fullMessage;
    private byte[] recoveredMessage;
    /// <summary>
    /// Set by ParseBlock together with preBlock and used up by Verify.
    /// </summary>
    private byte[] preSignature;
    private byte[] preBlock;

    public MessageRecoverySigner(ICipherTransform cipher, BlockCipher digest, bool implicitTrailer)
    {
        this.cipher = cipher;
        this.digest = digest;
        // With an explicit trailer, a digest for which kdr is true is refused; otherwise kdq gives
        // the two-byte trailer value.
        if (implicitTrailer)
        {
            this.trailer = 188;
        }
        else
        {
            if (DigestHelper.kdr(digest))
                throw new ArgumentException(StringPool.Lookup(-188379801), StringPool.Lookup(-188380080));
            this.trailer = DigestHelper.kdq(digest);
        }
    }

    public byte[] GetRecoveredMessage()
    {
        return this.recoveredMessage;
    }

    public string Description()
    {
        return this.digest.Description() + StringPool.Lookup(-188380123);
    }

    public void Configure(bool forSigning, CipherParameters parameters)
    {
        KeyHolder key = (KeyHolder) (object) parameters;
        this.cipher.Apply(forSigning, (CipherParameters) key);
        this.keyBits = key.abmy().anwa();
        // A 1024-bit key gives a 128-byte block. With a 20-byte digest the buffer then holds 128 -
        // 20 - 2 = 106 bytes, or 105 with the two-byte trailer.
        this.block = new byte[(this.keyBits + 7) / 8];
        if (this.trailer == 188)
            this.messageBuffer = new byte[this.block.Length - this.digest.Length() - 2];
        else
            this.messageBuffer = new byte[this.block.Length - this.digest.Length() - 3];
        // Finish resets the digest and clears any earlier message state, so a reconfigured signer
        // starts empty.
        this.Finish();
    }

    /// <summary>
    /// When more bytes were appended than the buffer holds, only the buffered prefix is compared,
    /// and b must be at least that long. Otherwise the lengths must match exactly. The loop visits
    /// every byte instead of stopping at the first difference.
    /// </summary>
    private bool IsSameAs(byte[] a, byte[] b)
    {
        int length;
        if (this.messageLength > this.messageBuffer.Length)
        {
            if (this.messageBuffer.Length > b.Length)
                return false;
            length = this.messageBuffer.Length;
        }
        else
        {
            if (this.messageLength != b.Length)
                return false;
            length = b.Length;
        }
        bool flag = true;
        for (int index = 0; index != length; ++index)
        {
            if ((int) a[index] != (int) b[index])
                flag = false;
        }
        return flag;
    }

    private void ClearBlock(byte[] data)
    {
        Array.Clear((Array) data, 0, data.Length);
    }

    public void ParseBlock(byte[] signature)
    {
        // The top two header bits must be 01 and the low nibble of the last byte must be 0xC. Here
        // these failures throw CryptoException2 instead of returning false.
        byte[] decrypted = this.cipher.Transform(signature, 0, signature.Length);
        if (((int) decrypted[0] & 192) != 64)
            throw new CryptoException2(StringPool.Lookup(-188380109));
        if (((int) decrypted[decrypted.Length - 1] & 15) != 12)
            throw new CryptoException2(StringPool.Lookup(-188380109));
        int trailerLength = 0;
        // A last byte of 188 is the one-byte trailer. Anything else is read as a two-byte trailer,
        // high byte first, which must equal kdq for this digest.
        if (((int) decrypted[decrypted.Length - 1] & (int) byte.MaxValue) == 188)
        {
            trailerLength = 1;
        }
        else
        {
            int signatureTrailer = ((int) decrypted[decrypted.Length - 2] & (int) byte.MaxValue) << 8 | (int) decrypted[decrypted.Length - 1] & (int) byte.MaxValue;
            if (DigestHelper.kdr(this.digest))
                throw new ArgumentException(StringPool.Lookup(-188379652));
            if (signatureTrailer != DigestHelper.kdq(this.digest))
                throw new InvalidOperationException(StringPool.Lookup(-188379685) + signatureTrailer.ToString());
            trailerLength = 2;
        }
        int start;
        // The message starts after the first byte whose low nibble is 0xA, the marker Sign writes.
        // If no such byte exists, start runs past the end and the length check below throws.
        for (start = 0; start != decrypted.Length; ++start)
        {
            if (((int) decrypted[start] & 15) == 10)
                break;
        }
        ++start;
        // The message ends where the digest begins, just before the trailer.
        int end = decrypted.Length - trailerLength - this.digest.Length();
        if (end - start <= 0)
            throw new CryptoException2(StringPool.Lookup(-188380139));
        // Header bit 0x20 clear means the whole message was embedded. Both branches copy the same
        // bytes and differ only in fullMessage.
        if (((int) decrypted[0] & 32) == 0)
        {
            this.fullMessage = true;
            this.recoveredMessage = new byte[end - start];
            Array.Copy((Array) decrypted, start, (Array) this.recoveredMessage, 0, this.recoveredMessage.Length);
        }
        else
        {
            this.fullMessage = false;
            this.recoveredMessage = new byte[end - start];
            Array.Copy((Array) decrypted, start, (Array) this.recoveredMessage, 0, this.recoveredMessage.Length);
        }
        // The signature and the decrypted block are kept so that Verify skips a second decryption.
        // The recovered bytes are fed to the digest and the buffer as if appended, so the caller
        // appends only the rest of the message.
        this.preSignature = signature;
        this.preBlock = decrypted;
        this.digest.WriteBytes(this.recoveredMessage, 0, this.recoveredMessage.Length);
        this.messageLength = this.recoveredMessage.Length;
        this.recoveredMessage.CopyTo((Array) this.messageBuffer, 0);
    }

    /// <summary>
    /// Every byte goes to the digest, but only bytes that still fit are stored in messageBuffer.
    /// messageLength counts all of them.
    /// </summary>
    public void AppendByte(byte value)
    {
        this.digest.WriteByte(value);
        if (this.messageLength < this.messageBuffer.Length)
            this.messageBuffer[this.messageLength] = value;
        ++this.messageLength;
    }

    public void AppendBytes(byte[] data, int offset, int length)
    {
        // Bytes are stored one at a time until the buffer is full, and the rest go straight to the
        // digest with only the count raised. For example, with 106 buffer bytes, 100 used and 20
        // appended, 6 are stored, 14 are hashed directly and messageLength becomes 120.
        while (length > 0 && this.messageLength < this.messageBuffer.Length)
        {
            this.AppendByte(data[offset]);
            ++offset;
            --length;
        }
        this.digest.WriteBytes(data, offset, length);
        this.messageLength += length;
    }

    /// <summary>
    /// The block kept by ParseBlock is wiped only when a signature from it is still pending.
    /// </summary>
    public void Finish()
    {
        this.digest.Flush();
        this.messageLength = 0;
        this.ClearBlock(this.messageBuffer);
        if (this.recoveredMessage != null)
            this.ClearBlock(this.recoveredMessage);
        this.recoveredMessage = (byte[]) null;
        this.fullMessage = false;
        if (this.preSignature == null)
            return;
        this.preSignature = (byte[]) null;
        this.ClearBlock(this.preBlock);
        this.preBlock = (byte[]) null;
    }

    public byte[] Sign()
    {
        int digestSize = this.digest.Length();
        int trailerBits = 0;
        int delta = 0;
        // The digest is written just before the trailer: a single 0xBC byte, or the two trailer
        // bytes with the high byte first.
        if (this.trailer == 188)
        {
            trailerBits = 8;
            delta = this.block.Length - digestSize - 1;
            this.digest.CopyTo(this.block, delta);
            this.block[this.block.Length - 1] = (byte) 188;
        }
        else
        {
            trailerBits = 16;
            delta = this.block.Length - digestSize - 2;
            this.digest.CopyTo(this.block, delta);
            this.block[this.block.Length - 2] = (byte) (this.trailer >> 8);
            this.block[this.block.Length - 1] = (byte) this.trailer;
        }
        byte header = 0;
        // excess is the number of bits by which the digest, message, trailer and 4 header bits
        // exceed the key size. For a 1024-bit key, a 20-byte digest, a 110-byte message and the
        // implicit trailer: 130*8 + 8 + 4 - 1024 = 28, so (28 + 7) / 8 = 4 bytes are dropped and
        // 106 are embedded under header 0x60, marking a partial message. Without excess, the whole
        // message goes in under 0x40.
        int excess = (digestSize + this.messageLength) * 8 + trailerBits + 4 - this.keyBits;
        if (excess > 0)
        {
            int length = this.messageLength - (excess + 7) / 8;
            header = (byte) 96;
            delta -= length;
            Array.Copy((Array) this.messageBuffer, 0, (Array) this.block, delta, length);
            this.recoveredMessage = new byte[length];
        }
        else
        {
            header = (byte) 64;
            delta -= this.messageLength;
            Array.Copy((Array) this.messageBuffer, 0, (Array) this.block, delta, this.messageLength);
            this.recoveredMessage = new byte[this.messageLength];
        }
        // Bytes between the first byte and the message become 0xBB, and the last of them is
        // flipped to 0xBA so its low nibble marks the message start. The first byte becomes 0x0B
        // with the header bits. When there is no room for padding, the first byte is 0x0A plus the
        // header and serves as the marker itself.
        if (delta - 1 > 0)
        {
            for (int index = delta - 1; index != 0; --index)
                this.block[index] = (byte) 187;
            this.block[delta - 1] = (byte) ((int) this.block[delta - 1] ^ 1);
            this.block[0] = (byte) 11;
            this.block[0] |= header;
        }
        else
        {
            this.block[0] = (byte) 10;
            this.block[0] |= header;
        }
        // After the transform, the embedded part is kept as the recovered message, and the buffer,
        // count and block are cleared for the next message.
        byte[] result = this.cipher.Transform(this.block, 0, this.block.Length);
        this.fullMessage = ((int) header & 32) == 0;
        Array.Copy((Array) this.messageBuffer, 0, (Array) this.recoveredMessage, 0, this.recoveredMessage.Length);
        this.messageLength = 0;
        this.ClearBlock(this.messageBuffer);
        this.ClearBlock(this.block);
        return result;
    }

    /// <summary>
    /// If ParseBlock ran, the same signature must be passed again, or InvalidOperationException is
    /// thrown, and the saved block is used once and released. Otherwise the signature is decrypted
    /// here, and any exception from the cipher yields false.
    /// </summary>
    public bool Verify(byte[] signature)
    {
        byte[] decrypted;
        if (this.preSignature == null)
        {
            try
            {
                decrypted = this.cipher.Transform(signature, 0, signature.Length);
            }
            catch (Exception)
            {
                return false;
            }
        }
        else
        {
            if (!ByteUtil.mha(this.preSignature, signature))
                throw new InvalidOperationException(StringPool.Lookup(-188379933));
            decrypted = this.preBlock;
            this.preSignature = (byte[]) null;
            this.preBlock = (byte[]) null;
        }
        // Header and trailer-nibble failures reject, but a mismatched two-byte trailer throws, as
        // in ParseBlock.
        if (((int) decrypted[0] & 192) != 64)
            return this.Reject(decrypted);
        if (((int) decrypted[decrypted.Length - 1] & 15) != 12)
            return this.Reject(decrypted);
        int trailerLength = 0;
        if (((int) decrypted[decrypted.Length - 1] & (int) byte.MaxValue) == 188)
        {
            trailerLength = 1;
        }
        else
        {
            int signatureTrailer = ((int) decrypted[decrypted.Length - 2] & (int) byte.MaxValue) << 8 | (int) decrypted[decrypted.Length - 1] & (int) byte.MaxValue;
            if (DigestHelper.kdr(this.digest))
                throw new ArgumentException(StringPool.Lookup(-188379652));
            int expectedTrailer = DigestHelper.kdq(this.digest);
            if (signatureTrailer != expectedTrailer)
                throw new InvalidOperationException(StringPool.Lookup(-188379685) + signatureTrailer.ToString());
            trailerLength = 2;
        }
        int start;
        for (start = 0; start != decrypted.Length; ++start)
        {
            if (((int) decrypted[start] & 15) == 10)
                break;
        }
        ++start;
        byte[] hash = new byte[this.digest.Length()];
        int end = decrypted.Length - trailerLength - hash.Length;
        if (end - start <= 0)
            return this.Reject(decrypted);
        // In the full-message case, the appended bytes may not outnumber the embedded ones. The
        // digest is restarted and fed only the embedded message, so the appended bytes are checked
        // by the comparison further down rather than by the hash.
        if (((int) decrypted[0] & 32) == 0)
        {
            this.fullMessage = true;
            if (this.messageLength > end - start)
                return this.Reject(decrypted);
            this.digest.Flush();
            this.digest.WriteBytes(decrypted, start, end - start);
            this.digest.CopyTo(hash, 0);
            bool flag = true;
            for (int index = 0; index != hash.Length; ++index)
            {
                // XOR with the computed hash leaves all zeros exactly when the stored digest
                // matches. Every byte is processed before the result is decided.
                decrypted[end + index] ^= hash[index];
                if ((int) decrypted[end + index] != 0)
                    flag = false;
            }
            if (!flag)
                return this.Reject(decrypted);
            this.recoveredMessage = new byte[end - start];
            Array.Copy((Array) decrypted, start, (Array) this.recoveredMessage, 0, this.recoveredMessage.Length);
        }
        else
        {
            // In the partial case, the digest already covers everything appended, including any
            // prefix fed by ParseBlock, so its value is taken as it is.
            this.fullMessage = false;
            this.digest.CopyTo(hash, 0);
            bool flag = true;
            for (int index = 0; index != hash.Length; ++index)
            {
                decrypted[end + index] ^= hash[index];
                if ((int) decrypted[end + index] != 0)
                    flag = false;
            }
            if (!flag)
                return this.Reject(decrypted);
            this.recoveredMessage = new byte[end - start];
            Array.Copy((Array) decrypted, start, (Array) this.recoveredMessage, 0, this.recoveredMessage.Length);
        }
        // If any message bytes were appended, they must match the recovered bytes under IsSameAs.
        // With nothing appended, only the hash is checked.
        if (this.messageLength != 0 && !this.IsSameAs(this.messageBuffer, this.recoveredMessage))
            return this.Reject(decrypted);
        this.ClearBlock(this.messageBuffer);
        this.ClearBlock(decrypted);
        this.messageLength = 0;
        return true;
    }

    /// <summary>
    /// Clears the count, the buffer and the given block, then reports failure.
    /// </summary>
    private bool Reject(byte[] data)
    {
        this.messageLength = 0;
        this.ClearBlock(this.messageBuffer);
        this.ClearBlock(data);
        return false;
    }

    /// <summary>
    /// Reflects the last Sign, ParseBlock or Verify that reached the header check; Finish sets it
    /// back to false.
    /// </summary>
    public bool IsMessageRecovered()
    {
        return this.fullMessage;
    }
}
