/*
 * Builds, re-protects, parses and serializes passphrase-protected secret key entries, and also
 * holds three smaller helpers: a DataSet row resolver for XML, a layout selection rule and a bool
 * serializer. ContainerEntry pairs a SecretPacket with a Blob header. Its constructors serialize
 * the private components and append either a 2-byte sum or a SHA-1 check. They then encrypt the
 * result either as one block or, for versions below 4, value by value. DecryptSecretData reverses
 * this and verifies the check, and CreateWithMode chains decryption with re-encryption under a new
 * passphrase and algorithm. The Read* methods parse a parenthesized, length-prefixed form holding
 * an AES-128 protected secret and return an unencrypted entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

internal sealed partial class ContainerEntry : HelperBase
{
    /// <summary>
    /// The secret packet: algorithm, usage byte, object header, iv and secret bytes, which are
    /// ciphertext unless the algorithm is KeyAlgorithm.Null. The field is readonly, so a passphrase
    /// change builds a new ContainerEntry rather than altering this one.
    /// </summary>
    private readonly SecretPacket keyPacket;

    /// <summary>
    /// The public side the packet belongs to; key id, fingerprint, user ids, attributes, trust and
    /// signature lists are all read from here.
    /// </summary>
    private readonly Blob keyState;

    /// <summary>
    /// Pairs an existing packet with a header without re-encoding anything; CreateWithMode,
    /// WithHeader and the Read* methods build entries this way.
    /// </summary>
    internal ContainerEntry(SecretPacket forwardingDocument, Blob encryptionState)
    {
        this.keyPacket = forwardingDocument;
        this.keyState = encryptionState;
    }

    /// <summary>
    /// Encodes the private components of documentXmlPart into a packet for encryptionState: the
    /// switch picks components by the header's algorithm, the try block serializes them and appends
    /// a check, and the bytes are then kept plain (KeyAlgorithm.Null) or encrypted with
    /// customEncryptionData as passphrase and createCompatibilityTag as clearPassphrase.
    /// allowWordArtAndShapes picks SecretPacket over LayoutRecord; the chained public constructors
    /// always pass true.
    /// </summary>
    internal ContainerEntry(ResourceKey documentXmlPart, Blob encryptionState, KeyAlgorithm encryptionAlgorithm, byte[] customEncryptionData, bool createCompatibilityTag, bool passwordIsAnsi, RandomSource3 encryptionCustomization, bool allowWordArtAndShapes)
    {
        this.keyState = encryptionState;
        Asn1Object secretPart;
        // The casts in this switch run before the try below, so a GetScope() result of the wrong
        // type raises InvalidCastException rather than ArchiveWriteException.
        switch (encryptionState.GetAlgorithm())
        {
            case ArchiveFormat.RsaGeneral:
            case ArchiveFormat.RsaEncrypt:
            case ArchiveFormat.RsaSign:
                // All three RSA formats store the same three values taken from ShapeParameters.
                ShapeParameters rsaKey = (ShapeParameters)documentXmlPart.GetScope();
                secretPart = new CurveGadget(rsaKey.GetLeft(), rsaKey.GetTop(), rsaKey.GetRight());
                break;
            case ArchiveFormat.Dsa:
                secretPart = new KeyValuePart(((KeyedReference)documentXmlPart.GetScope()).GetKey());
                break;
            case ArchiveFormat.ECDH:
                // ECDH accepts either a ValueKey, whose value is used directly, or a SecretKey
                // whose exported bytes are read as a big number.
                ValueKey valueKey = documentXmlPart.GetScope() as ValueKey;
                if (valueKey != null)
                {
                    secretPart = new NumberPart(valueKey.Value());
                }
                else
                {
                    SecretKey secretKey = (SecretKey)documentXmlPart.GetScope();
                    // Sign 1 makes the exported bytes read as a non-negative magnitude.
                    secretPart = new NumberPart(new BigNumber(1, secretKey.ExportKey(), false));
                }
                break;
            case ArchiveFormat.ECDsa:
                secretPart = new NumberPart(((ValueKey)documentXmlPart.GetScope()).Value());
                break;
            case ArchiveFormat.EdDsa:
                // EdDsa accepts two private key types, each turned into a positive big number from
                // its raw bytes; any other type reaches the throw below.
                CipherKey cipherKey = documentXmlPart.GetScope() as CipherKey;
                if (cipherKey != null)
                {
                    secretPart = new WrappedPart(new BigNumber(1, cipherKey.GetKeyCopy()));
                    break;
                }
                FixedKeyCipher fixedKey = documentXmlPart.GetScope() as FixedKeyCipher;
                if (fixedKey != null)
                {
                    secretPart = new WrappedPart(new BigNumber(1, fixedKey.ToArray()));
                    break;
                }
                throw new ArchiveWriteException(StringTable2.Lookup(-2077966656));
            case ArchiveFormat.ElGamalEncrypt:
            case ArchiveFormat.ElGamalGeneral:
                secretPart = new ValuePart(((PrivateValueKey)documentXmlPart.GetScope()).GetValue());
                break;
            default:
                // Any header algorithm not handled above is rejected before anything is
                // serialized.
                throw new ArchiveWriteException(StringTable2.Lookup(-2077967741));
        }

        try
        {
            // The component is serialized into its own buffer so the check that follows covers
            // exactly its encoded bytes.
            MemoryStream buffer = new MemoryStream();
            BinaryObjectWriter writer = new BinaryObjectWriter(buffer);
            writer.WriteObject(secretPart);
            byte[] docTxt = buffer.ToArray();
            // passwordIsAnsi is passed as ComputeChecksum's useSha1: true appends a 20-byte SHA-1
            // digest, false a 2-byte sum, and the usage byte set below records which so
            // DecryptSecretData can verify it.
            byte[] checksum = ComputeChecksum(passwordIsAnsi, docTxt, docTxt.Length);
            docTxt = ByteArrayHelper.Concat(docTxt, checksum);

            // With KeyAlgorithm.Null the serialized bytes and their check are stored unencrypted,
            // with no object header or iv.
            if (encryptionAlgorithm == KeyAlgorithm.Null)
            {
                if (allowWordArtAndShapes)
                {
                    this.keyPacket = new SecretPacket(
                        keyState.Session,
                        encryptionAlgorithm,
                        null,
                        null,
                        docTxt);
                }
                else
                {
                    this.keyPacket = new LayoutRecord(
                        keyState.Session,
                        encryptionAlgorithm,
                        null,
                        null,
                        docTxt);
                }
            }
            else
            {
                EmbeddedObjectHeader iterationCount;
                byte[] hashedSaltKey;
                byte[] salt;
                // From version 4 the whole buffer is encrypted at once under a fresh SHA-1 based
                // object header; older versions use EncryptLegacy, which expects four
                // bit-count-prefixed values followed by a 2-byte trailer.
                if (keyState.GetVersion() >= 4)
                {
                    salt = EncryptData(
                        docTxt,
                        encryptionAlgorithm,
                        BlockKind.Sha1,
                        customEncryptionData,
                        createCompatibilityTag,
                        encryptionCustomization,
                        out iterationCount,
                        out hashedSaltKey);
                }
                else
                {
                    // On this path iterationCount comes back null, because EncryptLegacy derives
                    // the key without an object header.
                    salt = EncryptLegacy(
                        docTxt,
                        encryptionAlgorithm,
                        customEncryptionData,
                        createCompatibilityTag,
                        encryptionCustomization,
                        out iterationCount,
                        out hashedSaltKey);
                }

                // 0xFE marks a SHA-1 trailer and 0xFF a 2-byte sum; DecryptSecretData and
                // CreateWithMode both test for 254.
                int verifier = passwordIsAnsi ? 0xFE : 0xFF;
                if (allowWordArtAndShapes)
                {
                    this.keyPacket = new SecretPacket(
                        keyState.Session,
                        encryptionAlgorithm,
                        verifier,
                        iterationCount,
                        hashedSaltKey,
                        salt);
                }
                else
                {
                    this.keyPacket = new LayoutRecord(
                        keyState.Session,
                        encryptionAlgorithm,
                        verifier,
                        iterationCount,
                        hashedSaltKey,
                        salt);
                }
            }
        }
        catch (ArchiveWriteException)
        {
            // Failures already wrapped pass through with their own message; any other exception is
            // wrapped below with the original kept as inner exception.
            throw;
        }
        catch (System.Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077966622), ex);
        }
    }

    /// <summary>
    /// Same as the next overload with the encoding flag false.
    /// </summary>
    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, char[] passphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, false, passphrase, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// Character passphrases are encoded by ChunkFactory.EncodePassword and flagged clearPassphrase
    /// true, whereas the byte[] overloads pass false.
    /// </summary>
    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, bool utf8, char[] passphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, ChunkFactory.EncodePassword(passphrase, utf8), true, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// Raw passphrase bytes are used as given, with clearPassphrase false.
    /// </summary>
    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, byte[] rawPassphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, rawPassphrase, false, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// Certifies the pair's public part via the SHA-1 BuildBlob, then hands keyPair.GetBounds() and
    /// the new Blob to the encoding constructor. useSha1 lands in passwordIsAnsi, choosing the
    /// SHA-1 check and usage 0xFE, and the trailing true yields a SecretPacket.
    /// </summary>
    internal ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, byte[] passphrase, bool clearPassphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(keyPair.GetBounds(), BuildBlob(level, keyPair, id, hashedPackets, unhashedPackets), algorithm, passphrase, clearPassphrase, useSha1, random, true)
    {
    }

    /// <summary>
    /// Same as the hashKind chain below with the encoding flag false.
    /// </summary>
    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, BlockKind hashKind, char[] passphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, hashKind, false, passphrase, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, BlockKind hashKind, bool utf8, char[] passphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, hashKind, ChunkFactory.EncodePassword(passphrase, utf8), true, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    public ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, BlockKind hashKind, byte[] rawPassphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, keyPair, id, algorithm, hashKind, rawPassphrase, false, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// Same chain as above, but the certification is hashed with hashKind instead of SHA-1.
    /// </summary>
    internal ContainerEntry(int level, TextRangeInfo keyPair, string id, KeyAlgorithm algorithm, BlockKind hashKind, byte[] passphrase, bool clearPassphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(keyPair.GetBounds(), BuildBlob(level, keyPair, id, hashedPackets, unhashedPackets, hashKind), algorithm, passphrase, clearPassphrase, useSha1, random, true)
    {
    }

    /// <summary>
    /// Builds the key pair from separate public and private keys and a time, with useSha1 false so
    /// the secret gets a 2-byte sum.
    /// </summary>
    public ContainerEntry(int level, ArchiveFormat format, CipherBase4 publicKey, CipherBase4 privateKey, DateTime time, string id, KeyAlgorithm algorithm, char[] passphrase, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, new TextRangeInfo(format, publicKey, privateKey, time), id, algorithm, passphrase, false, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// As above, but the check type follows useSha1.
    /// </summary>
    public ContainerEntry(int level, ArchiveFormat format, CipherBase4 publicKey, CipherBase4 privateKey, DateTime time, string id, KeyAlgorithm algorithm, char[] passphrase, bool useSha1, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, RandomSource3 random)
        : this(level, new TextRangeInfo(format, publicKey, privateKey, time), id, algorithm, passphrase, useSha1, hashedPackets, unhashedPackets, random)
    {
    }

    /// <summary>
    /// Produces the self-certified header for a new key: an encoder for the pair's algorithm and
    /// SHA-1 is started at level, given hashedPackets as leading and unhashedPackets as trailing
    /// chunks, finished over id, and the result attached to the range by Blob.Certify.
    /// </summary>
    private static Blob BuildBlob(int level, TextRangeInfo keyPair, string id, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets)
    {
        DocumentEncoder encoder;
        try
        {
            // Creation and finishing are wrapped separately, so each failure gets its own prefix
            // ahead of the original message.
            encoder = new DocumentEncoder(keyPair.GetRange().GetAlgorithm(), BlockKind.Sha1);
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077970173) + ex.Message, ex);
        }

        // Begin runs before the chunk setters and Finish, in that order.
        encoder.Begin(level, keyPair.GetBounds());
        encoder.SetLeadingChunks(hashedPackets);
        encoder.SetTrailingChunks(unhashedPackets);

        try
        {
            ArchiveResult certification = encoder.Finish(id, keyPair.GetRange());
            return Blob.Certify(keyPair.GetRange(), id, certification);
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077970138) + ex.Message, ex);
        }
    }

    /// <summary>
    /// Identical to the overload above except that the encoder hash comes from hashKind.
    /// </summary>
    private static Blob BuildBlob(int level, TextRangeInfo keyPair, string id, ShapeCollection2 hashedPackets, ShapeCollection2 unhashedPackets, BlockKind hashKind)
    {
        DocumentEncoder encoder;
        try
        {
            encoder = new DocumentEncoder(keyPair.GetRange().GetAlgorithm(), hashKind);
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077970173) + ex.Message, ex);
        }

        encoder.Begin(level, keyPair.GetBounds());
        encoder.SetLeadingChunks(hashedPackets);
        encoder.SetTrailingChunks(unhashedPackets);

        try
        {
            ArchiveResult certification = encoder.Finish(id, keyPair.GetRange());
            return Blob.Certify(keyPair.GetRange(), id, certification);
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077970138) + ex.Message, ex);
        }
    }

    /// <summary>
    /// True for the signing-capable formats listed, including the general RSA and ElGamal variants;
    /// RsaEncrypt, ElGamalEncrypt, ECDH and every other format give false.
    /// </summary>
    public bool IsSigned()
    {
        switch (keyState.GetAlgorithm())
        {
            case ArchiveFormat.RsaGeneral:
            case ArchiveFormat.RsaSign:
            case ArchiveFormat.Dsa:
            case ArchiveFormat.ECDsa:
            case ArchiveFormat.ElGamalGeneral:
            case ArchiveFormat.EdDsa:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Forwards to the header; the getters below likewise just forward to keyState or keyPacket.
    /// </summary>
    public bool HasExtraData()
    {
        return keyState.IsMasterKey();
    }

    /// <summary>
    /// Null or zero-length secret data counts as empty, and CreateWithMode refuses such entries.
    /// </summary>
    public bool IsEmpty()
    {
        byte[] saltData = keyPacket.GetSecretData();
        return saltData == null || saltData.Length < 1;
    }

    public KeyAlgorithm GetAlgorithm()
    {
        return keyPacket.GetAlgorithm();
    }

    /// <summary>
    /// Returns the header's key id; WithHeader compares a new header against this value.
    /// </summary>
    public long GetLength()
    {
        return keyState.GetKeyId();
    }

    public byte[] GetHash()
    {
        return keyState.GetFingerprint();
    }

    /// <summary>
    /// The packet's usage byte; 254 makes DecryptSecretData expect a SHA-1 trailer.
    /// </summary>
    public int GetPaddingMode()
    {
        return keyPacket.GetUsage();
    }

    public EmbeddedObjectHeader GetIv()
    {
        return keyPacket.GetObjectHeader();
    }

    public Blob GetHeader()
    {
        return keyState;
    }

    public IEnumerable<string> GetRecipients()
    {
        return keyState.GetUserIds();
    }

    public IEnumerable<ChunkList> GetSignatures()
    {
        return keyState.GetAttributes();
    }

    /// <summary>
    /// Recovers the plaintext secret bytes and verifies their check, throwing ArchiveWriteException
    /// when the check fails or decryption errors. The key is derived from the packet's algorithm,
    /// object header and passphrase, and decryption follows the same version split the encryption
    /// used.
    /// </summary>
    private byte[] DecryptSecretData(byte[] passphrase, bool clearPassphrase)
    {
        KeyAlgorithm algorithm = keyPacket.GetAlgorithm();
        byte[] secretData = keyPacket.GetSecretData();
        // An unencrypted packet is returned as stored, without checking its trailer.
        if (algorithm == KeyAlgorithm.Null)
        {
            return secretData;
        }

        byte[] result;
        try
        {
            KeyParameter key = ChunkFactory.MakeKey(keyPacket.GetAlgorithm(), keyPacket.GetObjectHeader(), passphrase, clearPassphrase);
            byte[] iv = keyPacket.GetIv();
            byte[] plain;
            // From version 4 there is one decryption of the whole buffer, then the trailing check
            // is recomputed over everything before it.
            if (keyPacket.GetSession().GetVersion() >= 4)
            {
                plain = Decrypt(algorithm, StringTable2.Lookup(-2077981049), key, iv, secretData, 0, secretData.Length);
                bool useSha1 = keyPacket.GetUsage() == 254;
                // For usage 254 the last 20 bytes are a SHA-1 digest, otherwise the last 2 are a
                // sum; a 120-byte plaintext with usage 254 hashes bytes 0..99 and compares them
                // with bytes 100..119.
                byte[] check = ComputeChecksum(useSha1, plain, useSha1 ? plain.Length - 20 : plain.Length - 2);
                // Byte-by-byte comparison; the error text carries the first mismatching index and
                // the check length.
                for (int i = 0; i != check.Length; i++)
                {
                    if (check[i] != plain[plain.Length - check.Length + i])
                    {
                        throw new ArchiveWriteException(StringTable2.Lookup(-2077970056) + i.ToString() + StringTable2.Lookup(-2077970076) + check.Length.ToString());
                    }
                }
            }
            else
            {
                // Legacy layout: four values, each a clear 2-byte big-endian bit count followed by
                // its encrypted bytes, then a clear 2-byte sum.
                plain = new byte[secretData.Length];
                // The loop below writes into iv between parts.
                iv = ByteArrayHelper.Clone(iv);
                int pos = 0;
                for (int part = 0; part != 4; part++)
                {
                    // The bit count is rounded up to whole bytes: a prefix of 0x04 0x01 is 1025
                    // bits, giving (1025 + 7) / 8 = 129 bytes.
                    int length = (((secretData[pos] & 255) << 8 | secretData[pos + 1] & 255) + 7) / 8;
                    plain[pos] = secretData[pos];
                    plain[pos + 1] = secretData[pos + 1];
                    pos += 2;
                    // A length running past the buffer is rejected before any byte of this part is
                    // decrypted.
                    if (length > secretData.Length - pos)
                    {
                        throw new ArchiveWriteException(StringTable2.Lookup(-2077970031));
                    }

                    Array.Copy(Decrypt(algorithm, StringTable2.Lookup(-2077981049), key, iv, secretData, pos, length), 0, plain, pos, length);
                    pos += length;
                    if (part != 3)
                    {
                        // Between parts the iv becomes the last iv.Length ciphertext bytes of the
                        // part just decrypted, matching EncryptLegacy; after the fourth part no
                        // further iv is needed.
                        Array.Copy(secretData, pos - iv.Length, iv, 0, iv.Length);
                    }
                }

                // The 2-byte trailer is copied through unchanged and read big-endian as the stored
                // sum.
                plain[pos] = secretData[pos];
                plain[pos + 1] = secretData[pos + 1];
                int stored = secretData[pos] << 8 & 65280 | secretData[pos + 1] & 255;
                int sum = 0;
                for (int i = 0; i < pos; i++)
                {
                    sum += plain[i] & 255;
                }

                // The sum covers every plaintext byte before the trailer, the clear bit-count
                // prefixes included, kept to 16 bits; bytes summing to 0x10203 compare as 0x0203.
                sum &= 65535;
                if (sum != stored)
                {
                    throw new ArchiveWriteException(StringTable2.Lookup(-2077970002) + stored.ToString(StringTable2.Lookup(-2076896503)) + StringTable2.Lookup(-2077969935) + sum.ToString(StringTable2.Lookup(-2076896503)));
                }
            }

            result = plain;
        }
        catch (ArchiveWriteException)
        {
            // Check failures thrown above keep their own message; other failures, such as cipher
            // creation or key derivation errors, are wrapped.
            throw;
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077969949), ex);
        }

        return result;
    }

    /// <summary>
    /// Creates a cipher from the algorithm's name plus the caller's mode suffix and runs it once in
    /// decrypt mode over data[offset, offset + length).
    /// </summary>
    private static byte[] Decrypt(KeyAlgorithm algorithm, string mode, KeyParameter key, byte[] iv, byte[] data, int offset, int length)
    {
        IStreamCodec cipher;
        try
        {
            cipher = ExportFactory.CreateCipher(ChunkFactory.GetAlgorithmName(algorithm) + mode);
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077968275), ex);
        }

        // false selects decryption; the key and iv travel together as one parameter object.
        cipher.Process(false, new ByteWrapper2(key, iv));
        return cipher.Process2(data, offset, length);
    }

    /// <summary>
    /// The three overloads differ only in passphrase handling: flag false here, flag true in
    /// EncryptTextRaw, and raw bytes with clearPassphrase false in EncryptBytes; all three call
    /// ExtractKey.
    /// </summary>
    public ResourceKey EncryptText(char[] passphrase)
    {
        return this.ExtractKey(ChunkFactory.EncodePassword(passphrase, false), true);
    }

    public ResourceKey EncryptTextRaw(char[] passphrase)
    {
        return this.ExtractKey(ChunkFactory.EncodePassword(passphrase, true), true);
    }

    public ResourceKey EncryptBytes(byte[] rawPassphrase)
    {
        return this.ExtractKey(rawPassphrase, false);
    }

    /// <summary>
    /// Builds the trailer that DecryptSecretData checks: a SHA-1 digest over data[0, length) when
    /// useSha1 is set, else the plain byte sum of the same range.
    /// </summary>
    private static byte[] ComputeChecksum(bool useSha1, byte[] data, int length)
    {
        byte[] result;
        if (useSha1)
        {
            try
            {
                IByteStream digest = ChunkFactory.CreateDigest(BlockKind.Sha1);
                digest.WriteChunk(data, 0, length);
                result = Checksum.Compute(digest);
            }
            catch (Exception ex)
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077970397), ex);
            }
        }
        else
        {
            // Bytes are unsigned, so each adds 0..255; for example 0xFF, 0xFF, 0x03 sum to 0x0201.
            int sum = 0;
            for (int i = 0; i != length; i++)
            {
                sum += data[i];
            }

            // Only the low 16 bits survive, high byte first, so the 0x0201 example yields { 0x02,
            // 0x01 }.
            return new byte[] { (byte)(sum >> 8), (byte)sum };
        }

        return result;
    }

    /// <summary>
    /// Collects WriteTo's output in memory.
    /// </summary>
    public byte[] ToBytes()
    {
        MemoryStream buffer = new MemoryStream();
        this.WriteTo(buffer);
        return buffer.ToArray();
    }

    /// <summary>
    /// Writes the secret packet, the header's trust packet if any, and then either the key-level
    /// signatures plus each user id with its trust and signatures, or only SubSignatures when that
    /// list is set.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        BinaryObjectWriter writer = BinaryObjectWriter.Create(stream);
        writer.WritePacket(keyPacket);
        if (keyState.TrustPacket != null)
        {
            writer.WritePacket(keyState.TrustPacket);
        }

        // A null SubSignatures list selects the full layout with user ids; otherwise only the
        // sub-signatures follow.
        if (keyState.SubSignatures == null)
        {
            foreach (ArchiveResult signature in keyState.KeySignatures)
            {
                signature.Encode(writer);
            }

            // UserIdItems, UserIdTrusts and UserIdSignatures are read as parallel lists indexed by
            // i, so they must keep the same length and order.
            for (int i = 0; i != keyState.UserIdItems.Count; i++)
            {
                ElementItem2 item = keyState.UserIdItems[i];
                // Plain ids are written directly, attribute lists are wrapped in a LegacyElement,
                // and any other item type stops serialization with InvalidOperationException.
                ByteValue2 userId = item as ByteValue2;
                if (userId != null)
                {
                    writer.WritePacket(userId);
                }
                else
                {
                    ChunkList attributes = item as ChunkList;
                    if (attributes != null)
                    {
                        writer.WritePacket(new LegacyElement(attributes.GetItems()));
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }

                // A null trust entry just means no trust packet is written for this id.
                RelationProvider trust = keyState.UserIdTrusts[i];
                if (trust != null)
                {
                    writer.WritePacket(trust);
                }

                foreach (ArchiveResult signature in keyState.UserIdSignatures[i])
                {
                    signature.Encode(writer);
                }
            }

            // Returns here so the sub-signature branch below is skipped.
            return;
        }

        foreach (ArchiveResult signature in keyState.SubSignatures)
        {
            signature.Encode(writer);
        }
    }

    /// <summary>
    /// Both passphrases are encoded with the flag false and clearPassphrase set.
    /// </summary>
    public static ContainerEntry CreateFromText(ContainerEntry key, char[] oldPassphrase, char[] newPassphrase, KeyAlgorithm newAlgorithm, RandomSource3 random)
    {
        return CreateWithMode(key, ChunkFactory.EncodePassword(oldPassphrase, false), ChunkFactory.EncodePassword(newPassphrase, false), true, newAlgorithm, random);
    }

    /// <summary>
    /// Same as CreateFromText but with the encoding flag true.
    /// </summary>
    public static ContainerEntry CreateFromTextSafe(ContainerEntry key, char[] oldPassphrase, char[] newPassphrase, KeyAlgorithm newAlgorithm, RandomSource3 random)
    {
        return CreateWithMode(key, ChunkFactory.EncodePassword(oldPassphrase, true), ChunkFactory.EncodePassword(newPassphrase, true), true, newAlgorithm, random);
    }

    /// <summary>
    /// Raw passphrase bytes, clearPassphrase false.
    /// </summary>
    public static ContainerEntry CreateFromBytes(ContainerEntry key, byte[] oldPassphrase, byte[] newPassphrase, KeyAlgorithm newAlgorithm, RandomSource3 random)
    {
        return CreateWithMode(key, oldPassphrase, newPassphrase, false, newAlgorithm, random);
    }

    /// <summary>
    /// Decrypts key with oldPassphrase and protects the plaintext for newAlgorithm under
    /// newPassphrase, keeping the session, the header and whether the packet is a LayoutRecord. One
    /// clearPassphrase flag covers both passphrases, and a failing old passphrase throws in
    /// DecryptSecretData before anything is built.
    /// </summary>
    internal static ContainerEntry CreateWithMode(ContainerEntry key, byte[] oldPassphrase, byte[] newPassphrase, bool clearPassphrase, KeyAlgorithm newAlgorithm, RandomSource3 random)
    {
        if (key.IsEmpty())
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077970348));
        }

        byte[] secretData;
        byte[] rawData = key.DecryptSecretData(oldPassphrase, clearPassphrase);
        // The old usage byte is kept when re-encrypting, so a SHA-1 trailer inside rawData still
        // matches usage 254.
        int usage = key.keyPacket.GetUsage();
        byte[] iv = null;
        EmbeddedObjectHeader objectHeader = null;
        SessionContext session = key.keyPacket.GetSession();
        // Removing protection sets usage to 0 and leaves objectHeader and iv null.
        if (newAlgorithm == KeyAlgorithm.Null)
        {
            usage = 0;
            // A 20-byte SHA-1 trailer is replaced by a 2-byte sum, making the result 18 bytes
            // shorter.
            if (key.keyPacket.GetUsage() == 254)
            {
                // Example: a 120-byte rawData is a 100-byte body plus digest; secretData is 102
                // bytes, the copy takes the 100 body bytes, and their sum fills bytes 100 and 101.
                secretData = new byte[rawData.Length - 18];
                Array.Copy(rawData, 0, secretData, 0, secretData.Length - 2);
                byte[] check = ComputeChecksum(false, secretData, secretData.Length - 2);
                secretData[secretData.Length - 2] = check[0];
                secretData[secretData.Length - 1] = check[1];
            }
            else
            {
                secretData = rawData;
            }
        }
        else
        {
            // A source with usage 0 gets 255, the 2-byte-sum marker, once it is encrypted.
            if (usage == 0)
            {
                usage = 255;
            }

            try
            {
                // Same version split as the constructor: from version 4, whole-buffer encryption
                // with a new SHA-1 object header; below it, the four-value legacy form.
                if (session.GetVersion() >= 4)
                {
                    secretData = EncryptData(rawData, newAlgorithm, BlockKind.Sha1, newPassphrase, clearPassphrase, random, out objectHeader, out iv);
                }
                else
                {
                    secretData = EncryptLegacy(rawData, newAlgorithm, newPassphrase, clearPassphrase, random, out objectHeader, out iv);
                }
            }
            catch (ArchiveWriteException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077966622), ex);
            }
        }

        SecretPacket packet;
        // The packet subtype of the source is preserved.
        if (key.keyPacket is LayoutRecord)
        {
            packet = new LayoutRecord(session, newAlgorithm, usage, objectHeader, iv, secretData);
        }
        else
        {
            packet = new SecretPacket(session, newAlgorithm, usage, objectHeader, iv, secretData);
        }

        // The new entry shares the source's header rather than rebuilding it.
        return new ContainerEntry(packet, key.keyState);
    }

    /// <summary>
    /// Pairs key's packet with another header, which must carry the same key id that GetLength
    /// returns for the current header.
    /// </summary>
    public static ContainerEntry WithHeader(ContainerEntry key, Blob header)
    {
        if (header.GetKeyId() != key.GetLength())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077970294));
        }

        return new ContainerEntry(key.keyPacket, header);
    }

    /// <summary>
    /// Encrypts the legacy four-value layout: prefixes and the final trailer stay clear, and each
    /// value is encrypted separately. objectHeader is null, so the key comes from the passphrase
    /// alone, and the out iv is the random iv picked for the first value.
    /// </summary>
    private static byte[] EncryptLegacy(byte[] data, KeyAlgorithm algorithm, byte[] passphrase, bool clearPassphrase, RandomSource3 random, out EmbeddedObjectHeader objectHeader, out byte[] iv)
    {
        objectHeader = null;
        iv = null;
        KeyParameter key = ChunkFactory.MakeKey(algorithm, objectHeader, passphrase, clearPassphrase);
        byte[] result = new byte[data.Length];
        int pos = 0;
        for (int part = 0; part != 4; part++)
        {
            // Same byte-count rule as DecryptSecretData: bits plus 7, divided by 8.
            int length = (((data[pos] & 255) << 8 | data[pos + 1] & 255) + 7) / 8;
            result[pos] = data[pos];
            result[pos + 1] = data[pos + 1];
            // pos has not been advanced past the prefix yet, so the space left is measured from
            // pos + 2.
            if (length > data.Length - (pos + 2))
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077970249));
            }

            byte[] block;
            // Only the first value gets a fresh random iv, reported through iv; later values chain
            // from earlier ciphertext.
            if (part == 0)
            {
                block = EncryptBlock(algorithm, key, data, pos + 2, length, random, ref iv);
            }
            else
            {
                // pos still points at this value's prefix, so result[pos - iv.Length, pos) is the
                // tail of the previous value's ciphertext, the same bytes DecryptSecretData copies
                // into its iv.
                byte[] blockIv = ByteArrayHelper.CopyRange(result, pos - iv.Length, pos);
                block = EncryptBlock(algorithm, key, data, pos + 2, length, random, ref blockIv);
            }

            Array.Copy(block, 0, result, pos + 2, block.Length);
            // Steps past the 2-byte prefix and the value; a 1024-bit value moves pos by 130.
            pos += 2 + length;
        }

        // After four values pos sits on the trailer, which is copied unencrypted.
        result[pos] = data[pos];
        result[pos + 1] = data[pos + 1];
        return result;
    }

    /// <summary>
    /// Whole-buffer encryption: a new object header for hashKind is made with random, the key is
    /// derived from it and the passphrase, and EncryptBlock picks a random iv that comes back
    /// through iv.
    /// </summary>
    private static byte[] EncryptData(byte[] data, KeyAlgorithm algorithm, BlockKind hashKind, byte[] passphrase, bool clearPassphrase, RandomSource3 random, out EmbeddedObjectHeader objectHeader, out byte[] iv)
    {
        objectHeader = ChunkFactory.CreateS2k(hashKind, 96, random);
        KeyParameter key = ChunkFactory.MakeKey(algorithm, objectHeader, passphrase, clearPassphrase);
        iv = null;
        return EncryptBlock(algorithm, key, data, 0, data.Length, random, ref iv);
    }

    /// <summary>
    /// Encrypts data[offset, offset + length) with the algorithm's cipher and the fixed mode
    /// suffix. A null iv is replaced by cipher.Count() random bytes and reported through ref; a
    /// supplied iv is used as is.
    /// </summary>
    private static byte[] EncryptBlock(KeyAlgorithm algorithm, KeyParameter key, byte[] data, int offset, int length, RandomSource3 random, ref byte[] iv)
    {
        IStreamCodec cipher;
        try
        {
            cipher = ExportFactory.CreateCipher(ChunkFactory.GetAlgorithmName(algorithm) + StringTable2.Lookup(-2077981049));
        }
        catch (Exception ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077968275), ex);
        }

        if (iv == null)
        {
            iv = ChunkFactory.RandomBytes(cipher.Count(), random);
        }

        // true selects encryption; random is passed along with the key and iv.
        cipher.Process(true, new CipherParameters2(new ByteWrapper2(key, iv), random));
        return cipher.Process2(data, offset, length);
    }

    /// <summary>
    /// The text overloads encode the passphrase with the flag false or true and set
    /// clearPassphrase; ReadFromBytes passes raw bytes with clearPassphrase false.
    /// </summary>
    public static ContainerEntry ReadFromText(Stream stream, char[] passphrase, Blob header)
    {
        return ReadWithHeader(stream, ChunkFactory.EncodePassword(passphrase, false), true, header);
    }

    public static ContainerEntry ReadFromTextSafe(Stream stream, char[] passphrase, Blob header)
    {
        return ReadWithHeader(stream, ChunkFactory.EncodePassword(passphrase, true), true, header);
    }

    public static ContainerEntry ReadFromBytes(Stream stream, byte[] rawPassphrase, Blob header)
    {
        return ReadWithHeader(stream, rawPassphrase, false, header);
    }

    /// <summary>
    /// Parses a parenthesized, length-prefixed key expression whose tags must match fixed table
    /// strings, decrypts its protected group and returns an unencrypted entry bound to header. A
    /// tag mismatch at any level throws ArchiveWriteException.
    /// </summary>
    internal static ContainerEntry ReadWithHeader(Stream stream, byte[] passphrase, bool clearPassphrase, Blob header)
    {
        LengthPrefixedReader.ExpectOpenParen(stream);
        if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2077970239)))
        {
            LengthPrefixedReader.ExpectOpenParen(stream);
            string curveName;
            if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2077970195)))
            {
                LengthPrefixedReader.ExpectOpenParen(stream);
                LengthPrefixedReader.ReadString(stream, stream.ReadByte());
                // The first string of this group is skipped; the second is kept as curveName.
                curveName = LengthPrefixedReader.ReadString(stream, stream.ReadByte());
                LengthPrefixedReader.ExpectCloseParen(stream);
            }
            else
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077969637));
            }

            LengthPrefixedReader.ExpectOpenParen(stream);
            if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2076887498)))
            {
                // The public point bytes are read only to advance the stream; the session comes
                // from header instead.
                LengthPrefixedReader.ReadBytes(stream, stream.ReadByte());
            }
            else
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077969658));
            }

            LengthPrefixedReader.ExpectCloseParen(stream);
            // Consumes the protected group and returns the raw secret value.
            byte[] secret = ReadProtectedKey(stream, passphrase, clearPassphrase, curveName);
            // The secret is stored under KeyAlgorithm.Null as a positive big number encoded by
            // NumberPart, with no trailer appended; DecryptSecretData returns such bytes without
            // checking.
            return new ContainerEntry(new SecretPacket(header.GetSession(), KeyAlgorithm.Null, null, null, new NumberPart(new BigNumber(1, secret)).ToBytes()), header);
        }

        throw new ArchiveWriteException(StringTable2.Lookup(-2077969617));
    }

    /// <summary>
    /// Same three passphrase variants as ReadFromText, leading to ReadBytesChecked.
    /// </summary>
    public static ContainerEntry ReadText(Stream stream, char[] passphrase)
    {
        return ReadBytesChecked(stream, ChunkFactory.EncodePassword(passphrase, false), true);
    }

    public static ContainerEntry ReadTextSafe(Stream stream, char[] passphrase)
    {
        return ReadBytesChecked(stream, ChunkFactory.EncodePassword(passphrase, true), true);
    }

    public static ContainerEntry ReadBytes(Stream stream, byte[] rawPassphrase)
    {
        return ReadBytesChecked(stream, rawPassphrase, false);
    }

    /// <summary>
    /// Same parse as ReadWithHeader, but with no header given the public point is kept and turned
    /// into a new ECDsa session and a Blob built from it.
    /// </summary>
    internal static ContainerEntry ReadBytesChecked(Stream stream, byte[] passphrase, bool clearPassphrase)
    {
        LengthPrefixedReader.ExpectOpenParen(stream);
        if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2077970239)))
        {
            LengthPrefixedReader.ExpectOpenParen(stream);
            string curveName;
            if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2077970195)))
            {
                LengthPrefixedReader.ExpectOpenParen(stream);
                LengthPrefixedReader.ReadString(stream, stream.ReadByte());
                curveName = LengthPrefixedReader.ReadString(stream, stream.ReadByte());
                // When curveName starts with the looked-up prefix, its first five characters are
                // dropped before CurveRegistry.Lookup.
                if (TypeNameFormatter2.StartsWith(curveName, StringTable2.Lookup(-2077969590)))
                {
                    curveName = curveName.Substring(5);
                }

                LengthPrefixedReader.ExpectCloseParen(stream);
            }
            else
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077969637));
            }

            LengthPrefixedReader.ExpectOpenParen(stream);
            byte[] publicPoint;
            if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2076887498)))
            {
                publicPoint = LengthPrefixedReader.ReadBytes(stream, stream.ReadByte());
            }
            else
            {
                throw new ArchiveWriteException(StringTable2.Lookup(-2077969658));
            }

            // The session takes the current UTC time as its time, so two reads of the same input
            // can give sessions with different times.
            SessionContext session = new SessionContext(ArchiveFormat.ECDsa, DateTime.UtcNow, new PublicPointKey(CurveRegistry.Lookup(curveName), new BigNumber(1, publicPoint)));
            LengthPrefixedReader.ExpectCloseParen(stream);
            byte[] secret = ReadProtectedKey(stream, passphrase, clearPassphrase, curveName);
            // Unlike ReadWithHeader, the Blob here is built from the new session rather than
            // supplied.
            return new ContainerEntry(new SecretPacket(session, KeyAlgorithm.Null, null, null, new NumberPart(new BigNumber(1, secret)).ToBytes()), new Blob(session));
        }

        throw new ArchiveWriteException(StringTable2.Lookup(-2077969617));
    }

    /// <summary>
    /// Reads a tag, a skipped string, a nested group with the object header and iv, then the
    /// ciphertext. An AES-128 key is derived from the object header and passphrase and the
    /// ciphertext decrypted; the plaintext is walked as another expression where three opening
    /// groups and a skipped tag precede the returned value bytes.
    /// </summary>
    private static byte[] ReadProtectedKey(Stream stream, byte[] passphrase, bool clearPassphrase, string curveName)
    {
        LengthPrefixedReader.ExpectOpenParen(stream);
        EmbeddedObjectHeader objectHeader;
        byte[] iv;
        byte[] encrypted;
        if (LengthPrefixedReader.ReadString(stream, stream.ReadByte()).Equals(StringTable2.Lookup(-2076586743)))
        {
            LengthPrefixedReader.ReadString(stream, stream.ReadByte());
            LengthPrefixedReader.ExpectOpenParen(stream);
            objectHeader = LengthPrefixedReader.ReadBlock(stream);
            iv = LengthPrefixedReader.ReadBytes(stream, stream.ReadByte());
            LengthPrefixedReader.ExpectCloseParen(stream);
            encrypted = LengthPrefixedReader.ReadBytes(stream, stream.ReadByte());
        }
        else
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077969594));
        }

        // This decryption uses a different table mode suffix from the one EncryptBlock and
        // DecryptSecretData use.
        KeyParameter key = ChunkFactory.MakeKey(KeyAlgorithm.Aes128, objectHeader, passphrase, clearPassphrase);
        MemoryStream plain = new MemoryStream(Decrypt(KeyAlgorithm.Aes128, StringTable2.Lookup(-2077969562), key, iv, encrypted, 0, encrypted.Length), false);
        // Malformed plaintext surfaces as a parse error from LengthPrefixedReader.
        LengthPrefixedReader.ExpectOpenParen(plain);
        LengthPrefixedReader.ExpectOpenParen(plain);
        LengthPrefixedReader.ExpectOpenParen(plain);
        LengthPrefixedReader.ReadString(plain, plain.ReadByte());
        return LengthPrefixedReader.ReadBytes(plain, plain.ReadByte());
    }
}

/// <summary>
/// Given a DataSet filled from an XML document, chooses the object that stands for the document's
/// top element.
/// </summary>
internal static class DataSetXmlMapper
{
    /// <summary>
    /// Returns an empty ArrayList when there are no tables; otherwise a row of a table matching the
    /// top element, the single row of a new container table tying the child tables together, the
    /// first table, or its only row. returnFirstRow forces the container path, which adds a table
    /// and columns to ds.
    /// </summary>
    internal static object ResolveDataObject(DataSet ds, XmlDocument doc, bool returnFirstRow, bool returnFirstTable)
    {
        if (ds.Tables.Count == 0)
            return new ArrayList();

        // Get the XML node that represents the outermost element of the document
        XmlNode sampleRow = GetTopLevelElement(doc);
        // A table matching the top element itself takes precedence over tables matching its
        // children.
        DataTable firstTable = GetFirstDataTable(sampleRow, ds);

        // The result is the table's first parentless row, which for a table without parent
        // relations is Rows[0].
        if (firstTable != null)
            return GetFirstDataRow(firstTable);

        // Tables are matched by each child element's name and namespace, distinct by table name,
        // in document order.
        List<DataTable> firstTables = GetFirstDataTableCollection(sampleRow, ds);

        // If there are more than one table then create additonal container table to
        // hold these tables and pick that as the first table.
        if (returnFirstRow || firstTables.Count > 1)
        {
            // With returnFirstRow set, even a single matched table goes through a container, so
            // the caller gets that container's one row.
            firstTable = CreateContainerTable(ds, firstTables);
            return firstTable.Rows[0];
        }
        // Example: with one matched table and both flags false, a first table of exactly one row
        // returns the row, while one with 0 or 3 rows returns the table.
        if (returnFirstTable || ds.Tables[0].Rows.Count != 1)
            return ds.Tables[0];
        return ds.Tables[0].Rows[0];
    }

    /// <summary>
    /// Skips declarations, comments and other non-element children; null when the document has no
    /// element child.
    /// </summary>
    static XmlNode GetTopLevelElement(XmlDocument doc)
    {
        for (int i = 0; i < doc.ChildNodes.Count; i++)
        {
            XmlNode node = doc.ChildNodes[i];
            if (node.NodeType == XmlNodeType.Element)
                return node;
        }
        return null;
    }

    /// <summary>
    /// Looks the element up by name and namespace, the two DataTableCollection indexer arguments. A
    /// nested table counts only if it has a parentless row; a table without parent relations is
    /// rejected when the element has a child element with the same name and namespace.
    /// </summary>
    static DataTable GetFirstDataTable(XmlNode node, DataSet ds)
    {
        INode nodeBase = new XmlNodeBase(node);
        DataTable table = ds.Tables[nodeBase.GetText(), nodeBase.GetValue()];

        if (table == null)
            return null;

        if (table.ParentRelations.Count > 0)
        {
            if (GetFirstDataRow(table) == null)
                return null;
        }
        else if (HasChildOfSameName(node))
            return null;

        return table;
    }

    /// <summary>
    /// A table without parent relations yields its first row; a nested one yields its first row
    /// without a parent value, or null.
    /// </summary>
    static DataRow GetFirstDataRow(DataTable table)
    {
        if (table.ParentRelations.Count == 0)
            return table.Rows[0];

        List<DataRow> rows = GetAllRowsWithoutParent(table);
        if (rows.Count > 0)
            return rows[0];

        return null;
    }

    /// <summary>
    /// A row counts as having a parent when any parent relation's first child column is non-null;
    /// further columns of a multi-column relation are not inspected.
    /// </summary>
    static List<DataRow> GetAllRowsWithoutParent(DataTable table)
    {
        List<DataRow> rows = new List<DataRow>();

        foreach (DataRow row in table.Rows)
        {
            bool foundParent = false;
            foreach (DataRelation relation in table.ParentRelations)
            {
                if (row[relation.ChildColumns[0]] != DBNull.Value)
                {
                    foundParent = true;
                    break;
                }
            }
            if (!foundParent)
                rows.Add(row);
        }

        return rows;
    }

    static bool HasChildOfSameName(XmlNode node)
    {
        INode nodeBase = new XmlNodeBase(node);

        // XmlNode's indexer gives the first child element with that local name and namespace, or
        // null.
        return node[nodeBase.GetText(), nodeBase.GetValue()] != null;
    }

    static List<DataTable> GetFirstDataTableCollection(XmlNode node, DataSet ds)
    {
        int i;
        DataTable table;

        List<DataTable> tables = new List<DataTable>();
        XmlNode childNode;
        INode nodeBase;
        UniqueSet<string> physicalTables = new UniqueSet<string>();

        for (i = 0; i < node.ChildNodes.Count; i++)
        {
            childNode = node.ChildNodes[i];

            if (childNode.NodeType == XmlNodeType.Element)
            {
                nodeBase = new XmlNodeBase(childNode);

                table = ds.Tables[nodeBase.GetText(), nodeBase.GetValue()];

                // TryAdd fails for a name already seen, so a second element mapping to the same
                // table, or a same-named table in another namespace, adds nothing.
                if ((table != null) && physicalTables.TryAdd(table.TableName))
                    tables.Add(table);
            }
        }

        return tables;
    }

    /// <summary>
    /// Adds to ds a one-row table whose hidden auto-increment key becomes the parent of each
    /// currently parentless row in every table of firstTables, and returns it.
    /// </summary>
    static DataTable CreateContainerTable(DataSet ds, List<DataTable> firstTables)
    {
        // A new GUID keeps the name apart from existing tables; the format string comes from the
        // table.
        string containerTableName = System.Guid.NewGuid().ToString(StringTable2.Lookup(-2076887274));
        DataColumn columnId;
        string columnKeyName;

        // The same column name serves as the key here and as the link column in each child table.
        columnKeyName = containerTableName + StringTable2.Lookup(-2076731356);
        DataTable containerTable = new DataTable(containerTableName);
        // The table joins ds before relations are created, since a DataRelation links tables of
        // one DataSet.
        ds.Tables.Add(containerTable);

        columnId = new DataColumn(columnKeyName, typeof(int));
        columnId.AutoIncrement = true;
        columnId.AllowDBNull = false;
        // Hidden mapping keeps these columns out of XML written from the DataSet.
        columnId.ColumnMapping = MappingType.Hidden;
        columnId.Unique = true;
        containerTable.Columns.Add(columnId);
        containerTable.PrimaryKey = new DataColumn[] { columnId };
        // The single row is added right away, so its auto-increment value exists and can be read
        // into idf.
        DataRow newdatarow = containerTable.NewRow();
        containerTable.Rows.Add(newdatarow);
        object idf = newdatarow[columnId];

        DataColumn columnChildId;
        foreach (DataTable table in firstTables)
        {
            // Nullable, because rows that already have another parent keep DBNull in this column.
            columnChildId = new DataColumn(columnKeyName, typeof(int));
            columnChildId.AllowDBNull = true;
            columnChildId.ColumnMapping = MappingType.Hidden;
            table.Columns.Add(columnChildId);

            // The constraint ties each child value to an existing container key.
            ForeignKeyConstraint fk = new ForeignKeyConstraint(columnId, columnChildId);
            table.Constraints.Add(fk);

            // The relation name is built from a table format string with the container and child
            // table names.
            DataRelation relation = new DataRelation(string.Format(StringTable2.Lookup(-2076934775), containerTable.TableName, table.TableName), columnId, columnChildId);
            containerTable.ChildRelations.Add(relation);

            // This runs after the relation is added, but the new column is still DBNull in every
            // row, so the selected rows are those that had no parent before, and each is linked to
            // the container row.
            foreach (DataRow childRow in GetAllRowsWithoutParent(table))
            {
                childRow[columnChildId] = idf;
            }
        }

        return containerTable;
    }
}

/// <summary>
/// Selection rule that accepts columns, enabled cells and text boxes, and notes in single-column
/// grids, and looks for blank neighbouring cells to extend a line selection into.
/// </summary>
internal sealed class SheetRangeRule : SelectionRuleBase
{
    public SheetRangeRule()
    {
    }

    /// <summary>
    /// True when obj's parent cell is accepted and, walking up from that cell, some level's first
    /// effective node is either a row that passes this same check or a node with a blank neighbour.
    /// A level with no effective node ends the walk with false.
    /// </summary>
    internal static bool HasQualifyingAncestor(ParagraphNode3 obj)
    {
        // A new instance is used because this method is static; Accepts reads no instance state.
        if (!new SheetRangeRule().Accepts((LayoutNode)obj.GetParentCell()))
            return false;

        bool found = false;
        for (CellNode parent = obj.GetParentCell(); parent != null; parent = (CellNode)parent.GetParentNode())
        {
            StyledNode aftSibling = FormatHelper.FindFirstEffectiveNode(parent);
            if (aftSibling == null)
                return false;

            // Row nodes recurse with the same rule; other nodes are tested as LayoutNode2.
            if (aftSibling.NodeKind() == LayoutElementKinds.Row)
                found = HasQualifyingAncestor((ParagraphNode3)aftSibling);
            else
                found = FindEmptyNeighbor((LayoutNode2)aftSibling) != null;

            // The first success stops the walk.
            if (found)
                break;
        }

        return found;
    }

    /// <summary>
    /// Column is always accepted; Cell and TextBox only when their format is enabled; Note only
    /// when the enclosing column's grid has exactly one column; every other kind is rejected.
    /// </summary>
    internal override bool Accepts(LayoutNode aft)
    {
        switch (aft.NodeKind())
        {
            case LayoutElementKinds.Column:
                return true;
            case LayoutElementKinds.Cell:
                return aft.GetFormat().IsEnabled();
            case LayoutElementKinds.Note:
                return ((LayoutColumn)aft.GetAncestor(LayoutElementKinds.Column)).GetMarker().GetGrid().GetColumnCount() == 1;
            case LayoutElementKinds.TextBox:
                return aft.GetFormat().IsEnabled();
            default:
                return false;
        }
    }

    /// <summary>
    /// A line move is considered only when source is a LayoutNode2 with a blank neighbour. The
    /// target is source's previous sibling, or the first child of that sibling's parent cell when
    /// the neighbour is a continuation and the move goes right; TrySelectRange then decides.
    /// </summary>
    internal override bool AcceptsLine(StyledNode source, bool toTheRight)
    {
        LayoutNode2 cell = source as LayoutNode2;
        if (cell == null)
            return false;

        LayoutNode2 emptyLeft = FindEmptyNeighbor(cell);
        if (emptyLeft == null)
            return false;

        StyledNode destination = source.GetPreviousSibling();
        if (emptyLeft.IsContinuation() && toTheRight && destination.GetParent().NodeKind() == LayoutElementKinds.Cell)
            destination = ((CellNode)destination.GetParent()).GetFirstChild();

        return this.TrySelectRange(emptyLeft, destination, toTheRight);
    }

    /// <summary>
    /// ShouldSelectColumn takes precedence; otherwise an overflowing cell with an empty first child
    /// qualifies when the next node's span plus its linked node's span exceeds the cell's page
    /// range. Example: spans 3 and 2 with a range from 10 to 14 give rowCount 4, and 5 &gt; 4
    /// returns true.
    /// </summary>
    internal override bool AcceptsColumn(bool move)
    {
        if (ShouldSelectColumn(move))
            return true;

        CellNode cell = current as CellNode;
        if (current.GetOptions().AllowsOverflow() && cell != null && cell.GetFirstChild().IsEmpty())
        {
            LayoutNode2 next = cell.GetNextNode() as LayoutNode2;
            // A span equal to int.MinValue on either node keeps the comparison from running.
            if (next != null && next.GetSpan() != int.MinValue && next.GetLinked() != null && next.GetLinked().GetSpan() != int.MinValue)
            {
                PageNode range = cell.GetPageRange();
                int rowCount = range.EndPosition() - range.StartPosition();
                if (next.GetSpan() + next.GetLinked().GetSpan() > rowCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal override bool IsSelectionEnabled()
    {
        return true;
    }

    /// <summary>
    /// Returns null when the owner disallows spans or the outer node is excluded or a supported
    /// field. If the outer group is visible, the start node is returned only if blank; otherwise
    /// the blank start of the previous node in the same parent is preferred, falling back to the
    /// start node.
    /// </summary>
    private static LayoutNode2 FindEmptyNeighbor(LayoutNode2 outermost)
    {
        // parent is captured here to compare with the previous cell's parent further down.
        CellItem parent = outermost.GetParent();

        if (!outermost.GetOwner().GetSettings().AllowsSpan())
            return null;

        LayoutNode2 outer = outermost.GetOuter();

        if (IsExcluded(outer))
        {
            return null;
        }

        if (SelectionRuleBase.IsFieldSupported(outer))
            return null;

        LayoutNode2 emptyCell = outermost.GetStart();
        if (!outer.GetGroup().IsHidden())
        {
            if (!IsBlank(emptyCell))
                return null;
            return emptyCell;
        }

        // With a hidden group, the search looks one node back and takes that node's start.
        LayoutNode2 cell = emptyCell.GetPrevious();

        if (cell != null)
            cell = cell.GetStart();

        // With no previous node, or one under another parent (compared by reference), the start
        // node is returned without a blank check.
        if (cell == null)
            return emptyCell;
        if ((object)cell.GetParent() != (object)parent)
            return emptyCell;

        // The previous cell wins only when it is blank and not in a shared column.
        if (IsBlank(cell) && !IsSharedColumn(cell))
            return cell;

        return emptyCell;
    }

    /// <summary>
    /// True only for a non-head column whose previous column is not visible and whose grid width
    /// equals that previous column's width.
    /// </summary>
    private static bool IsSharedColumn(LayoutNode2 cell)
    {
        if (cell.GetParent().NodeKind() != LayoutElementKinds.Column || ((LayoutColumn)cell.GetParent()).IsGroupHead())
            return false;

        LayoutColumn column = (LayoutColumn)cell.GetParent();
        int index = column.IndexInGroup();
        int[] widths = column.GetMarker().GetGrid().GetColumnWidths();
        return !column.PreviousColumn().IsVisible() && widths[index - 1] == widths[index];
    }

    /// <summary>
    /// Blank here means the cell is a start or a continuation; null is never blank.
    /// </summary>
    private static bool IsBlank(LayoutNode2 cell)
    {
        return cell != null && (cell.IsStart() || cell.IsContinuation());
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||: a hidden cell is always excluded, otherwise both a locked
    /// linked node and a disabled format are required.
    /// </summary>
    private static bool IsExcluded(LayoutNode2 cell)
    {
        return cell.IsHidden() || cell.GetLinked().IsLocked() && !cell.GetFormat().IsEnabled();
    }
}

/// <summary>
/// Binary form goes through ReadBoolean and WriteBoolean; the text form is parsed from a raw span
/// and written by WriteBooleanText; the schema is typed Boolean.
/// </summary>
internal sealed class BoolSerializer : SerializerBase<bool>
{
    public BoolSerializer()
    {
    }

    public override bool ReadValue9(ref Reader2 reader, Type type, SerializationContext context)
    {
        return reader.ReadBoolean();
    }

    public override void WriteValue(ValueWriter writer, bool value, SerializationContext context)
    {
        writer.WriteBoolean(value);
    }

    /// <summary>
    /// The raw token must parse as a boolean and be consumed in full; a valid token followed by
    /// extra bytes leaves consumed below the span length and raises a format error.
    /// </summary>
    internal override bool ParseBool(ref Reader2 reader, Type type, SerializationContext context)
    {
        ItemList<byte> span = BitArrayUtil.ReadRaw(ref reader);
        bool value;
        int consumed;
        if (!CalendarTables.TryParseBoolean(span, out value, out consumed, '\0') || span.GetLength() != consumed)
        {
            Diagnostics2.ThrowFormatError(ValueKind.Boolean);
        }

        return value;
    }

    /// <summary>
    /// quoted is ignored; the text form comes from WriteBooleanText alone.
    /// </summary>
    internal override void WriteText(ValueWriter writer, bool value, SerializationContext context, bool quoted)
    {
        writer.WriteBooleanText(value);
    }

    /// <summary>
    /// The schema node carries only the Boolean type flag.
    /// </summary>
    internal override ConfigNode CreateSchema(SchemaContext context)
    {
        ConfigNode schema = new ConfigNode();
        schema.SetFlags(SchemaType.Boolean);
        return schema;
    }
}
