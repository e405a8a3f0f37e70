/*
 * Turns an encrypted data packet into a readable plaintext stream using a passphrase.
 * DecryptBytesCore derives a key from the passphrase with the algorithm and key derivation in
 * keyData, and optionally unwraps a session key with it. It then builds the data cipher and stream
 * and checks the first block before returning the stream, which it also stores in DataStream. The
 * char overloads encode the passphrase to bytes first.
 */
using System;

internal sealed class DecryptingStream : EncryptedDataReader
{
    private readonly EncryptedKeyData keyData;

    internal DecryptingStream(EncryptedKeyData keyData, ReaderWrapperBase reader)
        : base(reader)
    {
        this.keyData = keyData;
    }

    public override System.IO.Stream OpenBaseStream()
    {
        return Packet.GetInputStream();
    }

    public System.IO.Stream DecryptText(char[] passphrase)
    {
        return DecryptBytesCore(StreamFactory.EncodeChars(passphrase, false), true);
    }

    public System.IO.Stream DecryptTextWithPreamble(char[] passphrase)
    {
        return DecryptBytesCore(StreamFactory.EncodeChars(passphrase, true), true);
    }

    public System.IO.Stream DecryptBytes(byte[] passphrase)
    {
        return DecryptBytesCore(passphrase, false);
    }

    /// <summary>
    /// clearPassphrase is true for the arrays encoded here from chars and false for a caller's byte
    /// array; it is passed on to ProcessCipherBlocks.
    /// </summary>
    internal System.IO.Stream DecryptBytesCore(byte[] passphrase, bool clearPassphrase)
    {
        try
        {
            byte[] prefix;
            CipherAlgorithm algorithm = keyData.GetAlgorithm();
            KeyMaterial6 key = StreamFactory.ProcessCipherBlocks(algorithm, keyData.GetKeyDerivation(), passphrase, clearPassphrase);
            byte[] sessionKeyData = keyData.GetSessionKey();

            // When session key bytes are present, the derived key only decrypts them. The first
            // decrypted byte names the data algorithm and the rest is the key; for example, 33
            // decrypted bytes give an algorithm byte and a 32-byte key.
            if (sessionKeyData != null && sessionKeyData.Length != 0)
            {
                IBlockCodec keyCipher = CipherFactory.GetCipher(StreamFactory.GetCipherName(algorithm) + StringTable.Get(1246073852));
                keyCipher.Configure(false, new AesKey(key, new byte[keyCipher.GetBlockSize()]));

                byte[] sessionKey = keyCipher.DecodeBytes(sessionKeyData);
                algorithm = (CipherAlgorithm)sessionKey[0];
                key = KeyFactory.CreateKey(StreamFactory.GetCipherName(algorithm), sessionKey, 1, sessionKey.Length - 1);
            }

            IBlockCodec cipher = CreateCipher(algorithm);
            // The block-sized prefix array serves as the IV for the data cipher and then as the
            // buffer that the first plaintext block is read into.
            prefix = new byte[cipher.GetBlockSize()];
            cipher.Configure(false, new AesKey(key, prefix));

            DataStream = ISourceRecord.Wrap(new BufferedStream(Packet.GetInputStream(), cipher, null));

            // For SizedRecord packets the plaintext also passes through a position stream and a
            // hashing stream that uses the ChunkKind.Sha1 digest.
            if (Packet is SizedRecord)
            {
                WrappedStream = new EncryptedDataReader.PositionStream(DataStream);
                ByteWriter3 digest = StreamFactory.CreateCipherBlock(ChunkKind.Sha1);
                DataStream = new HashingStream(WrappedStream, digest, null);
            }

            // Two check bytes follow the first block. Decryption is accepted when they equal the
            // last two prefix bytes, or when both are zero; a short read ends with
            // EndOfStreamException.
            if (StreamUtilities.ReadFull(DataStream, prefix, 0, prefix.Length) < prefix.Length)
                throw new System.IO.EndOfStreamException(StringTable.Get(1246073032));

            int check1 = DataStream.ReadByte();
            int check2 = DataStream.ReadByte();
            if (check1 < 0 || check2 < 0)
                throw new System.IO.EndOfStreamException(StringTable.Get(1246073032));

            bool repeatMatches = prefix[prefix.Length - 2] == (byte)check1 && prefix[prefix.Length - 1] == (byte)check2;
            bool zeroCheck = check1 == 0 && check2 == 0;
            if (!repeatMatches && !zeroCheck)
                throw new CipherTextException(StringTable.Get(1246073000));

            return DataStream;
        }
        catch (WriteException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new WriteException(StringTable.Get(1246073370), ex);
        }
    }

    /// <summary>
    /// The mode part of the cipher name depends only on whether the packet is a SizedRecord.
    /// </summary>
    private IBlockCodec CreateCipher(CipherAlgorithm algorithm)
    {
        string mode = (Packet is SizedRecord) ? StringTable.Get(1246072965) : StringTable.Get(1246072982);
        return CipherFactory.GetCipher(StreamFactory.GetCipherName(algorithm) + StringTable.Get(1247108831) + mode + StringTable.Get(1246072947));
    }
}
