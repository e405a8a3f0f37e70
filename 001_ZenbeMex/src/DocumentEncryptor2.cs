/*
 * Decrypts and encrypts streams of a compound document in place, using RC4 with keys derived from
 * a password. Decrypt reads the version and verifier data, checks the password, then rewrites
 * three streams. WriteHeader followed by Encrypt does the same on the write side. CreateCipher
 * sets the shared hasher, hashLength and baseKey fields that ResetKey rehashes, so a verifier must
 * be read or written before TransformStreams runs.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;

internal sealed class DocumentEncryptor2
{
    internal DocumentEncryptor2()
    {
        // A fresh instance takes the MD5 path in CreateCipher, which WriteVerifier relies on.
        this.version = FormatVersion.bsbq;
    }

    internal void Decrypt(CompoundDocument d, string e, string x)
    {
        BinaryReader binaryReader = new BinaryReader(d.dljk().cued(e));
        this.version = (FormatVersion)binaryReader.ReadInt32();
        FormatVersion formatVersion = this.version;
        byte[] salt;
        byte[] verifier;
        byte[] verifierHash;
        if (formatVersion == FormatVersion.bsbq)
        {
            salt = binaryReader.ReadBytes(16);
            verifier = binaryReader.ReadBytes(16);
            verifierHash = binaryReader.ReadBytes(16);
        }
        else
        {
            switch (formatVersion)
            {
                case FormatVersion.bsbr:
                case FormatVersion.bsbs:
                case FormatVersion.bsbt:
                {
                    binaryReader.ReadInt32();
                    RecordHeader3 header = new RecordHeader3(binaryReader);
                    // Only RC4 with SHA-1, a 40- or 128-bit key and the CryptoApi flag is
                    // accepted.
                    if (!DocumentEncryptor2.IsSupportedHeader(header))
                    {
                        throw new InvalidOperationException(StringTable2.Lookup(-2076343672));
                    }
                    EncryptionHeader encryptionHeader = new EncryptionHeader(binaryReader, false);
                    salt = encryptionHeader.salt;
                    verifier = encryptionHeader.iv;
                    verifierHash = encryptionHeader.ehac;
                    // When this is 40, ResetKey zeroes the key bytes past the fifth.
                    this.keyBits = header.Width;
                    break;
                }
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076343641));
            }
        }
        if (!this.VerifyPassword(salt, verifier, verifierHash, x))
        {
            throw new IncorrectPasswordException(StringTable2.Lookup(-2076343558));
        }
        this.TransformStreams(d, e);
    }

    internal void WriteHeader(BinaryWriter d, string e)
    {
        d.Write(65537);
        this.WriteVerifier(d, e);
    }

    internal void Encrypt(CompoundDocument d, string e)
    {
        // WriteHeader must run first so that CreateCipher has set the key state.
        this.TransformStreams(d, e);
    }

    private static bool IsSupportedHeader(RecordHeader3 d)
    {
        return d.Alignment == AlgorithmId.Rc4 && d.Format == HashAlgorithmId.Sha1 && (d.Width == 128 || d.Width == 40) && (d.Kind & EncryptionFlags.CryptoApi) != 0;
    }

    private void TransformStreams(CompoundDocument d, string e)
    {
        CryptoTransform2 cipher = new CryptoTransform2();
        // Each stream keeps its first bytes unencrypted: 52 for the named stream, 68 for the
        // second and none for the third.
        this.TransformStream(cipher, d, e, 52);
        this.TransformStream(cipher, d, StringTable2.Lookup(-2076771826), 68);
        this.TransformStream(cipher, d, StringTable2.Lookup(-2076707929), 0);
    }

    private void TransformStream(CryptoTransform2 d, CompoundDocument e, string x, int y)
    {
        Stream stream = e.dljk().cuec(x);
        if (stream == null)
        {
            return;
        }
        // The first y bytes are saved and the whole stream is transformed from offset 0, so the
        // keystream still advances over them; then they are written back unchanged.
        byte[] array = new byte[y];
        stream.Position = 0L;
        StreamUtil.ReadExactly(stream, array, 0, y);
        this.TransformData(d, stream);
        stream.Position = 0L;
        stream.Write(array, 0, y);
    }

    private void TransformData(CryptoTransform2 d, Stream e)
    {
        if (e == null)
        {
            return;
        }
        e.Position = 0L;
        uint num = 0u;
        this.ResetKey(d, num);
        byte[] array = new byte[16];
        int i = 0;
        // Each 16-byte chunk is written back over its source. Every 512 bytes the key is rebuilt
        // with the next block number; for example, after 32 full chunks i is 512 and block 1
        // starts.
        while (i < e.Length)
        {
            int num2 = e.Read(array, 0, array.Length);
            d.dzzl(array, num2);
            e.Position -= num2;
            e.Write(array, 0, num2);
            i += num2;
            if (i % 512 == 0)
            {
                num += 1u;
                this.ResetKey(d, num);
            }
        }
        e.Position = 0L;
    }

    private void ResetKey(CryptoTransform2 d, uint e)
    {
        byte[] array = new byte[this.keyBufferLength];
        // Key input is the first hashLength bytes of baseKey plus the 4-byte block number: 5+4
        // bytes for MD5 and 20+4 for SHA-1, both within keyBufferLength.
        Array.Copy(this.baseKey, 0, array, 0, this.hashLength);
        Array.Copy(BitConverter.GetBytes(e), 0, array, this.hashLength, 4);
        byte[] array2 = BlobHasher.fbyj(this.hasher, array, 0, this.hashLength + 4);
        if (this.keyBits == 40)
        {
            for (int i = this.keyBits / 8; i < array2.Length; i++)
            {
                array2[i] = 0;
            }
        }
        d.dzzm(array2, 0, 16);
    }

    private CryptoTransform2 CreateCipher(string d, byte[] e)
    {
        // A null password counts as empty and is hashed as UTF-16LE text.
        byte[] bytes = Encoding.Unicode.GetBytes((d == null) ? string.Empty : d);
        if (this.version == FormatVersion.bsbq)
        {
            this.hashLength = 5;
            this.keyBufferLength = 16;
            this.hasher = CryptoFactory2.chdl(CipherId.Md5);
            this.baseKey = BlobHasher.fbyj(this.hasher, bytes);
            // This holds 16 runs of 21 bytes, each made of the first 5 password-hash bytes
            // followed by the 16-byte salt.
            byte[] array = new byte[336];
            for (int i = 0; i < 16; i++)
            {
                Array.Copy(this.baseKey, 0, array, i * 21, 5);
                Array.Copy(e, 0, array, i * 21 + 5, 16);
            }
            this.baseKey = BlobHasher.fbyj(this.hasher, array);
        }
        else
        {
            this.hashLength = 20;
            this.keyBufferLength = 24;
            this.hasher = CryptoFactory2.chdl(CipherId.Sha1);
            byte[] array2 = new byte[e.Length + bytes.Length];
            Array.Copy(e, array2, e.Length);
            Array.Copy(bytes, 0, array2, e.Length, bytes.Length);
            this.baseKey = BlobHasher.fbyj(this.hasher, array2);
        }
        CryptoTransform2 cipher = new CryptoTransform2();
        // The block 0 key is installed so the caller can process the verifier at once.
        this.ResetKey(cipher, 0u);
        return cipher;
    }

    private bool VerifyPassword(byte[] d, byte[] e, byte[] x, string y)
    {
        CryptoTransform2 cipher = this.CreateCipher(y, d);
        // One cipher handles the verifier and then its hash in sequence. The password matches when
        // the hash of the transformed verifier equals the transformed hash over 16 bytes.
        cipher.dzzl(e, 16);
        cipher.dzzl(x, this.hasher.bkxc());
        return ArrayUtil2.ctkr(BlobHasher.fbyj(this.hasher, e), x, 16);
    }

    private void WriteVerifier(BinaryWriter d, string e)
    {
        // These are the salt and the plain verifier. The output order is salt, encrypted verifier,
        // then encrypted hash, the layout Decrypt reads for bsbq.
        byte[] array = this.GenerateRandomBytes(16);
        byte[] array2 = this.GenerateRandomBytes(16);
        CryptoTransform2 cipher = this.CreateCipher(e, array);
        byte[] array3 = new byte[16];
        byte[] array4 = new byte[16];
        cipher.dzzl(array2, array3);
        cipher.dzzl(BlobHasher.fbyj(this.hasher, array2), array4);
        d.Write(array);
        d.Write(array3);
        d.Write(array4);
    }

    private byte[] GenerateRandomBytes(int d)
    {
        byte[] array = new byte[d];
        this.randomSource.Encrypt(array);
        return array;
    }

    private readonly IBufferTransformer randomSource = CryptoFactory2.chdn(CipherId.SecureRandom);

    private FormatVersion version;

    private int keyBufferLength;

    private int hashLength;

    private BlockCipher4 hasher;

    private byte[] baseKey;

    /// <summary>
    /// Set only by Decrypt from the header width; until then it is 0 and ResetKey does not
    /// truncate.
    /// </summary>
    private int keyBits;
}
