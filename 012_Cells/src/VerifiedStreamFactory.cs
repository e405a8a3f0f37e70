/*
 * Opens the payload of a source stream, either raw or decrypted with a session key derived from a
 * password. The text overloads turn the password into bytes through ParameterBuilder.bzrj with a
 * strictness flag. Every password path ends in OpenVerified. That method derives the key and, when
 * a trailer is present, unwraps a different algorithm and key from it. It then builds the cipher,
 * wraps the source stream, and checks two quick-check bytes. The stream it returns is also kept in
 * apln.
 */
using System;

internal sealed class VerifiedStreamFactory : SignedPayload
{
    #region Fields

    private readonly SymmetricSessionKeyPacket sessionKey;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="sessionKey">Session key information</param>
    /// <param name="compDocStream">The source data</param>
    internal VerifiedStreamFactory(SymmetricSessionKeyPacket sessionKey, ByteReaderBase compDocStream)
        : base(compDocStream)
    {
        this.sessionKey = sessionKey;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the source stream from aplm.zsc() with no decryption or check.
    /// </summary>
    public override System.IO.Stream OpenStream()
    {
        return this.aplm.zsc();
    }

    public System.IO.Stream OpenFromText(char[] password)
    {
        // Text passwords pass true as the last argument to OpenVerified; byte passwords pass
        // false.
        return OpenVerified(ParameterBuilder.bzrj(password, false), true);
    }

    public System.IO.Stream OpenFromTextStrict(char[] password)
    {
        return OpenVerified(ParameterBuilder.bzrj(password, true), true);
    }

    public System.IO.Stream OpenFromBytes(byte[] password)
    {
        return OpenVerified(password, false);
    }

    /// <summary>
    /// Decrypts the data with the given password and checks the quick-check bytes.
    /// </summary>
    /// <param name="password">Password to decrypt the stream</param>
    /// <param name="nullTerminatePassword">Passed on when the key is derived from the password</param>
    /// <returns>Data stream containing the decrypted contents.</returns>
    internal System.IO.Stream OpenVerified(byte[] password, bool nullTerminatePassword)
    {
        try
        {
            KeyHandle keyValBlockKey = this.sessionKey.GetAlgorithm();

            // The key is derived from the session key's algorithm and key data together with the
            // password.
            KeyBytes key = ParameterBuilder.bzrj(keyValBlockKey, this.sessionKey.GetKeyData(), password, nullTerminatePassword);

            byte[] verifier = this.sessionKey.GetTrailer();

            // When a trailer is present, it is decrypted with the derived key. The first byte of
            // the result replaces the algorithm id, and the remaining bytes become the key.
            if ((verifier != null) && (verifier.Length > 0))
            {
                BlockCipher4 keyCipher = CipherFactory.kby(ParameterBuilder.bzrj(keyValBlockKey) + StringPool.Lookup(-188290772));
                keyCipher.mjs(false, new CascadeStream(key, new byte[keyCipher.mjt()]));
                byte[] decryptedKey = keyCipher.mjt(verifier);

                keyValBlockKey = (KeyHandle)decryptedKey[0];
                key = BlockSplitter.balt(ParameterBuilder.bzrj(keyValBlockKey), decryptedKey, 1, decryptedKey.Length - 1);
            }

            BlockCipher4 aes = ecmaCipher(keyValBlockKey);
            // The IV buffer is sized to one cipher block.
            byte[] iv = new byte[aes.mjt()];
            aes.mjs(false, new CascadeStream(key, iv));

            // The decrypting stream is stored in apln, which later steps wrap and read from.
            this.apln = PacketReader2.pft(new CryptoStream(this.aplm.zsc(), aes, null));

            // For a CipherStreamWrapper source, reads also pass through an EndRecordReader and
            // feed a SHA-1 digest through TeeStream.
            if (this.aplm is CipherStreamWrapper)
            {
                this.aplo = new SignedPayload.EndRecordReader(this.apln);
                BlockCipher digest = Decryptor.azal(ParameterBuilder.bzrj(HashAlgorithmId.Sha1));
                this.apln = new TeeStream(this.aplo, digest, null);
            }

            //start validate password
            if (StreamHelpers.ReadBlock(this.apln, iv, 0, iv.Length) < iv.Length)
            {
                throw new System.IO.EndOfStreamException(StringPool.Lookup(-188290468));
            }
            // The iv buffer has just been reused to receive the first decrypted block; a short
            // read of that block, or of either byte here, throws EndOfStreamException.
            int b1 = this.apln.ReadByte();
            int b2 = this.apln.ReadByte();
            if (b1 < 0 || b2 < 0)
            {
                throw new System.IO.EndOfStreamException(StringPool.Lookup(-188290468));
            }

            // The two bytes read after the first block must repeat its last two bytes. With a
            // 16-byte block, they are compared with iv[14] and iv[15]. Two zero bytes are also
            // accepted.
            bool isPasswordValidated = (iv[iv.Length - 2] == (byte)b1 && iv[iv.Length - 1] == (byte)b2);
            bool passwordIsnull = (b1 == 0 && b2 == 0);

            if (isPasswordValidated == false && passwordIsnull == false)
            {
                throw new IntegrityException(StringPool.Lookup(-188290500));
            }
            //end validate password

            return this.apln;
        }
        catch (WrapperException ex)
        {
            // A WrapperException passes through as it is.
            throw ex;
        }
        catch (System.Exception ex)
        {
            // Every other exception, including the EndOfStreamException raised above, is wrapped
            // in a new WrapperException.
            throw new WrapperException(StringPool.Lookup(-188290942), ex);
        }
    }

    private BlockCipher4 ecmaCipher(KeyHandle blockKey)
    {
        // The cipher name is built from the algorithm name, two pooled parts, and a mode string
        // chosen by whether the source is a CipherStreamWrapper.
        string CAlg = (this.aplm is CipherStreamWrapper) ? StringPool.Lookup(-188290335) : StringPool.Lookup(-188290538);
        BlockCipher4 aes = CipherFactory.kby(ParameterBuilder.bzrj(blockKey) + StringPool.Lookup(-187744852) + CAlg + StringPool.Lookup(-188290325));
        return aes;
    }

    #endregion
}
