/*
 * Seals and opens protocol records with AEAD ciphers under one of two nonce schemes. The
 * constructor picks the scheme and header style from the version and AEAD type. It then either
 * derives keys and nonce bases for each direction from traffic secrets, or slices them from a
 * computed key block. Seal builds the nonce from a sequence number and encrypts in place,
 * appending an inner content type byte when padding is on. Open reverses this and strips trailing
 * zeros to recover the type.
 */
using System;
using System.IO;

internal sealed class RecordCipher : CipherState, ExtendedCipherState
{
    /// <summary>
    /// In explicit mode the nonce is a 4-byte fixed base plus the 8-byte sequence number, and those
    /// 8 bytes travel with the record. In XOR mode a 12-byte base is XORed with the sequence number
    /// and nothing extra is sent.
    /// </summary>
    private const int ExplicitNonceMode = 1;
    private const int XorNonceMode = 2;

    protected readonly EncryptedInput source;
    protected readonly int keyLength;
    /// <summary>
    /// prefixLength is passed as the size argument to every AEAD Initialize call and is counted as
    /// per-record overhead in each length helper.
    /// </summary>
    protected readonly int prefixLength;
    protected readonly int nonceLength;
    /// <summary>
    /// tagLength is the number of explicit nonce bytes carried in each record: 8 in explicit mode
    /// and 0 in XOR mode.
    /// </summary>
    protected readonly int tagLength;
    protected readonly AeadCipher writeCipher;
    protected readonly AeadCipher readCipher;
    protected readonly byte[] writeNonceBase;
    protected readonly byte[] readNonceBase;
    protected readonly byte[] writeSalt;
    protected readonly byte[] readSalt;
    /// <summary>
    /// A padding flag means one extra inner byte that carries the real content type. Each flag is
    /// on with short headers, or when that direction has a non-empty salt.
    /// </summary>
    protected readonly bool writeUsesPadding;
    protected readonly bool readUsesPadding;
    protected readonly bool isShortHeader;
    protected readonly int cipherMode;

    public RecordCipher(EncryptedInput context, AeadCipher readAead, AeadCipher writeAead, int keySize, int macSize, int aeadType)
    {
        int position;
        byte[] keyBlock;
        KeyMaterial3 keyMaterial = context.GetKeyMaterial();
        bool isServer;
        CharacterClass version = keyMaterial.GetVersion();
        // A version that fails the first check is refused with code 80. The second check selects
        // the 5-byte header and key derivation from traffic secrets.
        if (!ProtocolVersion.IsTls12OrLater(version))
            throw new ErrorCodeException((short)80);

        isShortHeader = ProtocolVersion.IsTls13OrLater(version);
        cipherMode = GetCipherMode(isShortHeader, aeadType);

        writeSalt = keyMaterial.GetWriteSalt();
        readSalt = keyMaterial.GetReadSalt();

        writeUsesPadding = isShortHeader || !ByteUtil.IsNullOrEmpty(writeSalt);
        readUsesPadding = isShortHeader || !ByteUtil.IsNullOrEmpty(readSalt);

        switch (cipherMode)
        {
            case ExplicitNonceMode:
                nonceLength = 4;
                tagLength = 8;
                break;
            case XorNonceMode:
                nonceLength = 12;
                tagLength = 0;
                break;
            default:
                throw new ErrorCodeException((short)80);
        }

        source = context;
        keyLength = keySize;
        prefixLength = macSize;
        writeCipher = writeAead;
        readCipher = readAead;
        writeNonceBase = new byte[nonceLength];
        readNonceBase = new byte[nonceLength];

        isServer = context.IsServer();

        if (isShortHeader)
        {
            // serverSecret is !isServer for the write side. A server therefore writes with the
            // client traffic secret and reads with the server one, and a client does the reverse;
            // RefreshWriteKeys and RefreshReadKeys use the same pairing.
            DeriveKeyMaterial(keyMaterial, writeAead, writeNonceBase, !isServer);
            DeriveKeyMaterial(keyMaterial, readAead, readNonceBase, isServer);
            return;
        }

        // The key block holds two keys and then two nonce bases; for keySize 16 and nonceLength 4
        // it is 40 bytes. The server takes write before read and the client read before write, so
        // the two ends pick opposite slices. The check at the end confirms that every byte was
        // consumed.
        int keyBlockSize = 2 * keySize + 2 * nonceLength;
        keyBlock = ProtocolVersion.CalculateKeyBlock(context, keyBlockSize);

        position = 0;
        if (isServer)
        {
            writeAead.SetKey(keyBlock, position, keySize);
            position += keySize;

            readAead.SetKey(keyBlock, position, keySize);
            position += keySize;

            Array.Copy(keyBlock, position, writeNonceBase, 0, nonceLength);
            position += nonceLength;

            Array.Copy(keyBlock, position, readNonceBase, 0, nonceLength);
            position += nonceLength;
        }
        else
        {
            readAead.SetKey(keyBlock, position, keySize);
            position += keySize;

            writeAead.SetKey(keyBlock, position, keySize);
            position += keySize;

            Array.Copy(keyBlock, position, readNonceBase, 0, nonceLength);
            position += nonceLength;

            Array.Copy(keyBlock, position, writeNonceBase, 0, nonceLength);
            position += nonceLength;
        }

        if (position != keyBlockSize)
            throw new ErrorCodeException((short)80);
    }

    public int GetWriteCiphertextLength(int plaintextLength)
    {
        // For 100 plaintext bytes with padding, prefixLength 16 and tagLength 8, the result is 100
        // + 1 + 16 + 8 = 125.
        return plaintextLength + (writeUsesPadding ? 1 : 0) + prefixLength + tagLength;
    }

    public int GetBoundedCiphertextLength(int plaintextLimit, int plaintextLength)
    {
        // The plaintext is clamped to the limit first, and the read-side padding flag is used,
        // unlike in GetWriteCiphertextLength.
        plaintextLength = Math.Min(plaintextLimit, plaintextLength);
        return plaintextLength + (readUsesPadding ? 1 : 0) + prefixLength + tagLength;
    }

    public int GetReadPlaintextSize(int ciphertextLength)
    {
        return GetReadPlaintextLength(ciphertextLength);
    }

    public int GetWritePlaintextLength(int ciphertextLength)
    {
        // This is the inverse of the write overhead. A negative result means the record is too
        // short, and Open rejects it with code 50.
        return ciphertextLength - prefixLength - tagLength - (writeUsesPadding ? 1 : 0);
    }

    public int GetReadPlaintextLength(int ciphertextLength)
    {
        return ciphertextLength - prefixLength - tagLength - (readUsesPadding ? 1 : 0);
    }

    public RawBlock Seal(long sequenceNumber, short contentType, CharacterClass recordVersion, int headerAllocation, byte[] plaintext, int offset, int length)
    {
        int outputPos;
        // Both modes yield a 12-byte nonce: 4 + 8 bytes in explicit mode and 12 + 0 in XOR mode.
        // Seal uses the read-named cipher and nonce base.
        byte[] nonce = new byte[readNonceBase.Length + tagLength];
        byte[] output;
        int index, plaintextLength;
        short recordType;

        switch (cipherMode)
        {
            case ExplicitNonceMode:
                Array.Copy(readNonceBase, 0, nonce, 0, readNonceBase.Length);
                BigEndianWriter.WriteUInt64(sequenceNumber, nonce, readNonceBase.Length);
                break;
            case XorNonceMode:
                // The sequence number fills the last 8 bytes big-endian before the XOR, so its low
                // bytes line up with the end of the base.
                BigEndianWriter.WriteUInt64(sequenceNumber, nonce, nonce.Length - 8);
                for (index = 0; index < readNonceBase.Length; index++)
                    nonce[index] ^= readNonceBase[index];
                break;
            default:
                throw new ErrorCodeException((short)80);
        }

        plaintextLength = length + (readUsesPadding ? 1 : 0);

        readCipher.Initialize(nonce, prefixLength, null);

        // The record body is the explicit nonce bytes plus the AEAD output size. The buffer also
        // reserves headerAllocation bytes in front for the caller's header.
        int encryptionLength = readCipher.GetOutputSize(plaintextLength);
        int ciphertextLength = tagLength + encryptionLength;

        output = new byte[headerAllocation + ciphertextLength];
        outputPos = headerAllocation;

        if (tagLength != 0)
        {
            Array.Copy(nonce, nonce.Length - tagLength, output, outputPos, tagLength);
            outputPos += tagLength;
        }

        recordType = contentType;
        if (readUsesPadding)
        {
            // With padding, the outer type becomes 23 for short headers and 25 otherwise, and the
            // real type goes into the trailing inner byte.
            recordType = isShortHeader ? (short)23 : (short)25;
        }

        byte[] additionalData = BuildHeaderWithSalt(sequenceNumber, recordType, recordVersion, ciphertextLength, plaintextLength, readSalt);

        // An IOException passes through unchanged, and any other encryption failure is wrapped in
        // an ErrorCodeException with code 80.
        try
        {
            Array.Copy(plaintext, offset, output, outputPos, length);

            if (readUsesPadding)
            {
                output[outputPos + length] = (byte)contentType;
            }

            // Encryption runs in place over the copied plaintext plus the type byte. The returned
            // count advances outputPos so the check below can confirm that the buffer was filled
            // exactly.
            outputPos += readCipher.DoFinal(additionalData, output, outputPos, plaintextLength, output, outputPos);
        }
        catch (IOException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new ErrorCodeException((short)80, e);
        }

        if (outputPos != output.Length)
            throw new ErrorCodeException((short)80);

        return new RawBlock(output, 0, output.Length, recordType);
    }

    public ByteSegment3 Open(long sequenceNumber, short recordType, CharacterClass recordVersion, byte[] ciphertext, int offset, int length)
    {
        if (GetWritePlaintextLength(length) < 0)
            throw new ErrorCodeException((short)50);

        byte[] nonce = new byte[writeNonceBase.Length + tagLength];
        int index, encryptionOffset, plaintextLength, expectedLength;

        switch (cipherMode)
        {
            case ExplicitNonceMode:
                Array.Copy(writeNonceBase, 0, nonce, 0, writeNonceBase.Length);
                // In explicit mode the last 8 nonce bytes are read from the front of the received
                // record rather than rebuilt from sequenceNumber.
                Array.Copy(ciphertext, offset, nonce, nonce.Length - tagLength, tagLength);
                break;
            case XorNonceMode:
                BigEndianWriter.WriteUInt64(sequenceNumber, nonce, nonce.Length - 8);
                for (index = 0; index < writeNonceBase.Length; index++)
                    nonce[index] ^= writeNonceBase[index];
                break;
            default:
                throw new ErrorCodeException((short)80);
        }

        writeCipher.Initialize(nonce, prefixLength, null);

        // Decryption happens in place after the explicit nonce bytes, so the returned segment
        // points into the caller's ciphertext array.
        encryptionOffset = offset + tagLength;
        int encryptionLength = length - tagLength;
        expectedLength = writeCipher.GetOutputSize(encryptionLength);

        short contentType;
        byte lastByte;
        byte[] additionalData = BuildHeaderWithSalt(sequenceNumber, recordType, recordVersion, length, expectedLength, writeSalt);

        int outputLength;
        // Cipher failures other than IOException, including failed authentication, become code 20.
        try
        {
            outputLength = writeCipher.DoFinal(additionalData, ciphertext, encryptionOffset, encryptionLength, ciphertext, encryptionOffset);
        }
        catch (IOException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new ErrorCodeException((short)20, e);
        }

        if (outputLength != expectedLength)
            throw new ErrorCodeException((short)80);

        contentType = recordType;
        plaintextLength = expectedLength;

        if (writeUsesPadding)
        {
            // Trailing zero bytes are padding, and the first non-zero byte found scanning
            // backwards is the inner type. For 10 decrypted bytes ending 23, 0, 0 the loop stops
            // at index 7, giving type 23 and plaintext length 7. Content that is all zeros raises
            // code 10.
            do
            {
                if (--plaintextLength < 0)
                    throw new ErrorCodeException((short)10);
                lastByte = ciphertext[encryptionOffset + plaintextLength];
            }
            while (lastByte == 0);

            contentType = (short)(lastByte & 0xff);
        }

        return new ByteSegment3(ciphertext, encryptionOffset, plaintextLength, contentType);
    }

    public void RefreshWriteKeys()
    {
        // Both refresh methods re-derive keys from the current key material. Through
        // DeriveKeyMaterial they fail with code 80 unless short headers are on.
        DeriveKeyMaterial(source.GetKeyMaterial(), writeCipher, writeNonceBase, !source.IsServer());
    }

    public void RefreshReadKeys()
    {
        DeriveKeyMaterial(source.GetKeyMaterial(), readCipher, readNonceBase, source.IsServer());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsShortHeader()
    {
        return isShortHeader;
    }

    protected byte[] BuildHeader(long sequenceNumber, short recordType, CharacterClass recordVersion, int ciphertextLength, int plaintextLength)
    {
        byte[] shortHeader;

        // A short header is 5 bytes holding type, version and ciphertext length, with no sequence
        // number. Otherwise the header is 13 bytes holding sequence number, type, version and
        // plaintext length.
        if (isShortHeader)
        {
            shortHeader = new byte[5];
            BigEndianWriter.WriteUInt8(recordType, shortHeader, 0);
            BigEndianWriter.WriteVersion(recordVersion, shortHeader, 1);
            BigEndianWriter.WriteUInt16(ciphertextLength, shortHeader, 3);
            return shortHeader;
        }

        byte[] header = new byte[13];
        BigEndianWriter.WriteUInt64(sequenceNumber, header, 0);
        BigEndianWriter.WriteUInt8(recordType, header, 8);
        BigEndianWriter.WriteVersion(recordVersion, header, 9);
        BigEndianWriter.WriteUInt16(plaintextLength, header, 11);
        return header;
    }

    protected byte[] BuildHeaderWithSalt(long sequenceNumber, short recordType, CharacterClass recordVersion, int ciphertextLength, int plaintextLength, byte[] salt)
    {
        if (ByteUtil.IsNullOrEmpty(salt))
            return BuildHeader(sequenceNumber, recordType, recordVersion, ciphertextLength, plaintextLength);

        int saltLength = salt.Length;
        // The salted layout is 8 bytes of all ones (-1), type 25, salt length, type 25, the
        // version at 11-12, the sequence number at 13-20, the salt from 21, and then the 2-byte
        // plaintext length. For an 8-byte salt this is 31 bytes.
        byte[] header = new byte[23 + saltLength];

        BigEndianWriter.WriteUInt64(-1L, header, 0);
        BigEndianWriter.WriteUInt8((short)25, header, 8);
        BigEndianWriter.WriteUInt8(saltLength, header, 9);
        BigEndianWriter.WriteUInt8((short)25, header, 10);
        BigEndianWriter.WriteVersion(recordVersion, header, 11);
        BigEndianWriter.WriteUInt64(sequenceNumber, header, 13);

        Array.Copy(salt, 0, header, 21, saltLength);

        BigEndianWriter.WriteUInt16(plaintextLength, header, 21 + saltLength);
        return header;
    }

    protected void DeriveKeyMaterial(KeyMaterial3 keyMaterial, AeadCipher cipher, byte[] nonceBase, bool serverSecret)
    {
        if (!isShortHeader)
            throw new ErrorCodeException((short)80);

        // A missing secret for the chosen side is refused with code 80.
        ByteCursor secret = serverSecret ? keyMaterial.GetServerTrafficSecret() : keyMaterial.GetClientTrafficSecret();
        if (secret == null)
            throw new ErrorCodeException((short)80);

        ExpandKeyMaterial(cipher, nonceBase, secret, keyMaterial.GetPrfHashAlgorithm());
    }

    protected void ExpandKeyMaterial(AeadCipher cipher, byte[] nonceBase, ByteCursor secret, int hashAlgorithm)
    {
        // Key and nonce base are expanded from the same secret under two labels, sized keyLength
        // and nonceLength bytes.
        byte[] key = KeyDerivationFunction.ExpandLabel(secret, hashAlgorithm, StringTable.GetString(1246219658), BigEndianWriter.EmptyBytes, keyLength).ExtractBytes();
        byte[] iv = KeyDerivationFunction.ExpandLabel(secret, hashAlgorithm, StringTable.GetString(1247082334), BigEndianWriter.EmptyBytes, nonceLength).ExtractBytes();

        cipher.SetKey(key, 0, keyLength);
        Array.Copy(iv, 0, nonceBase, 0, nonceLength);
    }

    private static int GetCipherMode(bool shortHeader, int aeadType)
    {
        switch (aeadType)
        {
            // Types 1 and 3 use explicit nonces only without short headers, type 2 always uses
            // XOR, and any other type fails with code 80.
            case 1:
            case 3:
                if (!shortHeader)
                    return ExplicitNonceMode;
                return XorNonceMode;
            case 2:
                return XorNonceMode;
            default:
                throw new ErrorCodeException((short)80);
        }
    }
}
