/*
 * Static helpers that connect .NET certificate and RSA types to the library's own certificate,
 * envelope, digest, cipher and signature types. Certificate bytes are parsed as base64 or binary
 * and wrapped in a CmsEnvelope, or a PKCS store is read from a stream and one signing key and its
 * certificate are chosen. Signing and verifying take the key from the envelope, classify it with
 * GetKeyKind and send it to an RSA, DSA, ECDSA or KeyUtility path. Every digest, cipher, key-wrap
 * and signer is built on an engine from CreateDigestEngine, chosen by an AlgorithmKind. DSA and
 * ECDSA signatures travel as raw r then s halves of equal width, not DER. The only shared state is
 * the read-only byte table used by IsBase64.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal static class CryptoBridge
{
    /// <summary>
    /// Byte set IsBase64 checks each input byte against; it is built once from the string table
    /// when the class is first used.
    /// </summary>
    private static readonly byte[] Base64Alphabet = Encoding.ASCII.GetBytes(StringTable.Get(1247031200));

    public static DigitalSignature2 WrapCertificate(X509Certificate2 certificate)
    {
        return CertificateConverter.Convert((X509Certificate)certificate);
    }

    public static X509Certificate2 UnwrapCertificate(DigitalSignature2 certificate)
    {
        return new X509Certificate2(CertificateConverter.Convert(certificate));
    }

    /// <summary>
    /// An algorithm that is not an RSA fails the cast with InvalidCastException, which the catch
    /// below does not see.
    /// </summary>
    public static RsaKey ToRsaKey(AsymmetricAlgorithm algorithm)
    {
        try
        {
            return (RsaKey)(object)CertificateConverter.Convert((RSA)algorithm).GetPrivateKey();
        }
        catch (CryptographicException)
        {
            // The error is written to stderr and the same exception is rethrown, so callers still
            // get the failure.
            Console.Error.WriteLine(StringTable.Get(1247031128));
            throw;
        }
    }

    public static DigitalSignature2 ParseCertificate(byte[] data)
    {
        // Input made only of table bytes, '=', CR and LF is decoded first; any other byte means
        // the data is taken as binary. Only the first record is read.
        byte[] certificateBytes = IsBase64(data) ? Base64Codec.Decode(data) : data;
        return new RecordReader2().ReadFirst(certificateBytes);
    }

    public static CmsEnvelope LoadEnvelope(byte[] data)
    {
        DigitalSignature2 certificate = ParseCertificate(data);
        CmsEnvelope envelope = CmsEnvelope.Create();
        envelope.SetCertificate(certificate);
        return envelope;
    }

    public static DigestAlgorithm2 CreateDigest(AlgorithmKind kind)
    {
        return new TransformStream(CreateDigestEngine(kind));
    }

    public static DigestAlgorithm2 CreateDigestFromName(string name)
    {
        return CreateDigest(ParseAlgorithmId(name));
    }

    /// <summary>
    /// Names are matched exactly against string-table entries, so case or spelling differences fall
    /// through to the exception.
    /// </summary>
    public static AlgorithmKind ParseAlgorithmId(string name)
    {
        if (name != null)
        {
            if (name == StringTable.Get(1247031032))
            {
                return AlgorithmKind.Sha1;
            }
            if (name == StringTable.Get(1247031029))
            {
                return AlgorithmKind.Sha224;
            }
            // Three different names all select SHA-256.
            if (name == StringTable.Get(1247031008) || name == StringTable.Get(1247030969) || name == StringTable.Get(1247030922))
            {
                return AlgorithmKind.Sha256;
            }
            if (name == StringTable.Get(1247030995))
            {
                return AlgorithmKind.Sha384;
            }
            if (name == StringTable.Get(1247030990))
            {
                return AlgorithmKind.Sha512;
            }
            if (name == StringTable.Get(1247030884))
            {
                return AlgorithmKind.Md2;
            }
            if (name == StringTable.Get(1247030866))
            {
                return AlgorithmKind.Md5;
            }
        }
        // A null name and an unmatched name both end here.
        throw new InvalidOperationException(StringTable.Get(1247030856));
    }

    /// <summary>
    /// The cipher is built on the same engine CreateDigestEngine gives the digest path, wrapped
    /// twice.
    /// </summary>
    public static IByteEncoder CreateCipher(AlgorithmKind kind)
    {
        return new CipherWrapper2(new CipherCore(CreateDigestEngine(kind)));
    }

    public static IByteEncoder CreateCipherFromName(string name)
    {
        return CreateCipher(ParseAlgorithmId(name));
    }

    public static IByteEncoder CreateCipherWithKey(AlgorithmKind kind, byte[] key)
    {
        IByteEncoder cipher = CreateCipher(kind);
        cipher.SetKey(key);
        return cipher;
    }

    /// <summary>
    /// The key text becomes key bytes through UTF-8, so non-ASCII characters take several bytes
    /// each.
    /// </summary>
    public static IByteEncoder CreateCipherWithKeyText(AlgorithmKind kind, string key)
    {
        byte[] keyBytes = new UTF8Encoding().GetBytes(key);
        return CreateCipherWithKey(kind, keyBytes);
    }

    public static IByteWriter CreateKeyWrap(AlgorithmKind kind)
    {
        return new BlockSinkAdapter(new KeyWrapCore(CreateDigestEngine(kind)));
    }

    /// <summary>
    /// The public key comes from the envelope's certificate, whereas ComputeSignature uses the
    /// envelope's private key.
    /// </summary>
    public static bool VerifySignature(CmsEnvelope envelope, AlgorithmKind kind, byte[] data, byte[] signature)
    {
        AsymmetricKey key = ExtractKey(envelope.GetCertificate());
        switch (GetKeyKind(key))
        {
            case KeyKind.Dsa:
            // DSA and ECDSA public keys share one path; VerifyDsa picks the signer by the key's
            // runtime type.
            case KeyKind.Ecdsa:
                return VerifyDsa((ICipherParameters2)key, kind, data, signature);
            case KeyKind.Rsa:
                return VerifyRsa((CipherAlgorithm)(object)key, kind, data, signature);
            case KeyKind.Other:
                return KeyUtility.Verify(key, data, signature);
            default:
                throw new InvalidOperationException(StringTable.Get(1247030830));
        }
    }

    public static byte[] ComputeSignature(CmsEnvelope envelope, byte[] data, AlgorithmKind kind)
    {
        AsymmetricKey key = envelope.GetPrivateKey();
        switch (GetKeyKind(key))
        {
            case KeyKind.Dsa:
                return SignDsa((KeyedReference)(object)key, data, kind);
            case KeyKind.Rsa:
                return SignRsa((RsaKey)(object)key, data, kind);
            case KeyKind.Ecdsa:
                return SignEcdsa((CurveParams)(object)key, data, kind);
            case KeyKind.Other:
                return KeyUtility.Sign(key, data);
            default:
                throw new InvalidOperationException(StringTable.Get(1247030830));
        }
    }

    public static AsymmetricKey ExtractKey(DigitalSignature2 certificate)
    {
        return certificate.GetPublicKey();
    }

    /// <summary>
    /// Modulus and exponent are written as unsigned big-endian bytes, with no sign byte in front.
    /// </summary>
    public static PayloadCipher GetRsaPublicKey(CmsEnvelope envelope)
    {
        CipherAlgorithm key = (CipherAlgorithm)(object)ExtractKey(envelope.GetCertificate());
        return new PayloadCipher(key.GetModulus().ToUnsignedBytes(), key.GetExponent().ToUnsignedBytes());
    }

    /// <summary>
    /// P, Q and G come from the key's domain parameters, and Y is the public value; all are
    /// unsigned bytes.
    /// </summary>
    public static DsaParameterSet GetDsaParameters(CmsEnvelope envelope)
    {
        DsaKeyInfo key = (DsaKeyInfo)(object)ExtractKey(envelope.GetCertificate());
        DsaParameterSet parameters = default(DsaParameterSet);
        parameters.SetP(key.GetParameters().GetP().ToUnsignedBytes());
        parameters.SetQ(key.GetParameters().GetQ().ToUnsignedBytes());
        parameters.SetG(key.GetParameters().GetG().ToUnsignedBytes());
        parameters.SetY(key.GetY().ToUnsignedBytes());
        return parameters;
    }

    public static string GetSubjectName(CmsEnvelope envelope)
    {
        return envelope.GetCertificate().GetCertificateInfo().ToString();
    }

    public static string GetIssuerName(CmsEnvelope envelope)
    {
        return envelope.GetCertificate().GetHashAlgorithm().ToString();
    }

    public static byte[] GetSerialNumber(CmsEnvelope envelope)
    {
        return envelope.GetCertificate().GetHashBytes();
    }

    /// <summary>
    /// The unmanaged Unicode copy is zeroed and freed in the finally block, even when building the
    /// managed string throws.
    /// </summary>
    public static string SecureStringToString(SecureString value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Get(1247030790));
        }
        IntPtr pointer = IntPtr.Zero;
        try
        {
            pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            return Marshal.PtrToStringUni(pointer);
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(pointer);
        }
    }

    public static CmsEnvelope LoadFromStream(Stream stream, string password)
    {
        return LoadFromStreamWithAlias(stream, password, null);
    }

    /// <summary>
    /// Stream and password must both be non-null; a null alias means the first usable key entry is
    /// picked.
    /// </summary>
    public static CmsEnvelope LoadFromStreamWithAlias(Stream stream, string password, string alias)
    {
        if (stream == null)
        {
            throw new CryptoArgumentException(StringTable.Get(1247030771));
        }
        if (password == null)
        {
            throw new CryptoArgumentException(StringTable.Get(1247030738));
        }
        PkcsStore store = KeyUtility.CreateStore();
        KeyUtility.LoadStore(store, stream, password);
        string keyAlias = alias;
        if (keyAlias == null)
        {
            // The first alias, in the order GetAliases returns them, that holds a key entry and
            // whose certificate is valid for signing wins; later ones are ignored.
            foreach (string candidateAlias in store.GetAliases())
            {
                if (store.IsKeyEntry(candidateAlias) && store.GetCertificate(candidateAlias).GetCertificate().IsValidForSigning())
                {
                    keyAlias = candidateAlias;
                    break;
                }
            }
        }
        // Reached when no alias was given and no entry passed the check, including an empty store.
        if (keyAlias == null)
        {
            throw new SecurityException(StringTable.Get(1247030711));
        }
        // A given alias is not checked for a key entry, only for a certificate; a missing
        // certificate throws with the alias in the message.
        CertificateEntry certificateEntry = store.GetCertificate(keyAlias);
        if (certificateEntry == null)
        {
            throw new SecurityException(StringTable.Get(1247030635) + keyAlias + StringTable.Get(1247082951));
        }
        return CreateEnvelope(store, keyAlias, certificateEntry, stream, password);
    }

    /// <summary>
    /// Shared factory behind digests, ciphers, key wraps and signers; each call returns a new
    /// engine, so no instance is shared between callers.
    /// </summary>
    private static ByteWriter3 CreateDigestEngine(AlgorithmKind kind)
    {
        switch (kind)
        {
            case AlgorithmKind.Sha1:
                return new Sha1Hash();
            case AlgorithmKind.Sha224:
                return new Sha224Digest();
            case AlgorithmKind.Sha256:
                return new CipherVariantThree();
            case AlgorithmKind.Sha384:
                return new CipherVariantFour();
            case AlgorithmKind.Sha512:
                return new Accumulator();
            case AlgorithmKind.Md2:
                return new CipherVariantSix();
            case AlgorithmKind.Md5:
                return new Md5Digest();
            default:
                throw new InvalidOperationException(StringTable.Get(1247030856));
        }
    }

    private static CmsEnvelope CreateEnvelope(PkcsStore store, string alias, CertificateEntry certificateEntry, Stream stream, string password)
    {
        CmsEnvelope envelope = new CmsEnvelope();
        // The private key is read from the key entry under the same alias as the certificate
        // entry.
        envelope.SetPrivateKey(store.GetKeyEntry(alias).GetKey());
        if (!KeyUtility.IsSupported(certificateEntry.GetCertificate()))
        {
            envelope.SetCertificate(new X509Certificate2(StreamHelper2.ReadAllBytes(stream), password));
        }
        envelope.SetCertificate(certificateEntry.GetCertificate());
        return envelope;
    }

    /// <summary>
    /// Null input and an empty array both count as base64, because nothing disqualifies them.
    /// </summary>
    private static bool IsBase64(byte[] data)
    {
        if (data == null)
        {
            return true;
        }
        for (int n = 0; n < data.Length; n++)
        {
            // 13 and 10 are CR and LF, skipped so line-wrapped base64 still matches.
            if (data[n] != 13 && data[n] != 10)
            {
                // 61 is '=', the base64 padding byte, accepted alongside the table bytes.
                if (!(data[n] == 61 || ArrayHelper.Contains(Base64Alphabet, data[n])))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The order of the checks matters: curve keys map to Ecdsa and Diffie-Hellman keys to Dsa
    /// before KeyUtility is asked; anything left over is treated as RSA.
    /// </summary>
    public static KeyKind GetKeyKind(AsymmetricKey key)
    {
        if ((object)key is CurveDefinition)
        {
            return KeyKind.Ecdsa;
        }
        if ((object)key is DiffieHellmanKey)
        {
            return KeyKind.Dsa;
        }
        if (KeyUtility.IsOtherKey(key))
        {
            return KeyKind.Other;
        }
        return KeyKind.Rsa;
    }

    public static KeyKind GetPrimaryKeyKind(CmsEnvelope envelope)
    {
        return GetKeyKind(ExtractKey(envelope.GetCertificate()));
    }

    public static KeyKind GetSecondaryKeyKind(CmsEnvelope envelope)
    {
        return GetKeyKind(envelope.GetPrivateKey());
    }

    /// <summary>
    /// Picks a default digest from the key. RSA keys go by modulus size: a 3072-bit modulus gives
    /// SHA-384, and a 1024-bit one matches no case and gives SHA-1.
    /// </summary>
    public static AlgorithmKind GetAlgorithmId(AsymmetricKey key)
    {
        if ((object)key is CipherAlgorithm)
        {
            switch (((CipherAlgorithm)(object)key).GetModulus().GetBitLength())
            {
                case 1792:
                    return AlgorithmKind.Sha224;
                case 2048:
                    return AlgorithmKind.Sha256;
                case 3072:
                    return AlgorithmKind.Sha384;
                case 4096:
                    return AlgorithmKind.Sha512;
                default:
                    return AlgorithmKind.Sha1;
            }
        }
        // Keys KeyUtility calls "other" get SHA-512, curve keys SHA-256, and any remaining key
        // SHA-1.
        if (KeyUtility.IsOtherKey(key))
        {
            return AlgorithmKind.Sha512;
        }
        if (!((object)key is CurveDefinition))
        {
            return AlgorithmKind.Sha1;
        }
        return AlgorithmKind.Sha256;
    }

    public static AlgorithmKind GetEnvelopeAlgorithmId(CmsEnvelope envelope)
    {
        return GetAlgorithmId(envelope.GetPrivateKey());
    }

    public static string GetKeyText(AsymmetricKey key)
    {
        return KeyUtility.GetKeyText(key);
    }

    /// <summary>
    /// The data is fed through the digest-backed signer, which checks the signature in one call
    /// after all bytes are fed.
    /// </summary>
    private static bool VerifyRsa(CipherAlgorithm key, AlgorithmKind kind, byte[] data, byte[] signature)
    {
        CipherEngine3 signer = new CipherEngine3(CreateDigestEngine(kind));
        // Fresh key parameters are built from the certificate key's modulus and exponent, flagged
        // false like the verify mode passed to Init.
        signer.Init(false, (ICipherParameters2)new CipherAlgorithm(false, key.GetModulus(), key.GetExponent()));
        signer.BlockUpdate(data, 0, data.Length);
        return signer.VerifySignature(signature);
    }

    private static bool VerifyDsa(ICipherParameters2 key, AlgorithmKind kind, byte[] data, byte[] signature)
    {
        ITokenRegistry signer;
        // Keys of type DsaKeyInfo use KeyedTransform2; every other key here uses DsaSigner.
        if (!((object)key is DsaKeyInfo))
        {
            signer = new DsaSigner();
        }
        else
        {
            signer = new KeyedTransform2();
        }
        signer.Initialize(false, key);
        // The hash is computed separately, because this signer takes a hash plus r and s rather
        // than streamed data.
        byte[] hash = DigestHelper.ComputeHash(CreateDigest(kind), data);
        // The raw signature is split evenly: a 64-byte signature gives a 32-byte r then a 32-byte
        // s. With an odd length the last byte lands in neither half.
        int half = signature.Length / 2;
        byte[] rBytes = new byte[half];
        byte[] sBytes = new byte[half];
        Array.Copy(signature, 0, rBytes, 0, half);
        Array.Copy(signature, half, sBytes, 0, half);
        // Sign 1 reads each half as a positive big-endian integer, so leading zero bytes do not
        // matter.
        BigNumber2 r = new BigNumber2(1, rBytes);
        BigNumber2 s = new BigNumber2(1, sBytes);
        return signer.Verify(hash, r, s);
    }

    private static byte[] SignRsa(RsaKey key, byte[] data, AlgorithmKind kind)
    {
        CipherEngine3 signer = new CipherEngine3(CreateDigestEngine(kind));
        // The signer is initialised in signing mode with key parameters rebuilt from the private
        // key's modulus and exponent.
        signer.Init(true, (ICipherParameters2)new CipherAlgorithm(true, key.GetModulus(), key.GetExponent()));
        signer.BlockUpdate(data, 0, data.Length);
        return signer.GenerateSignature();
    }

    private static byte[] SignDsa(KeyedReference key, byte[] data, AlgorithmKind kind)
    {
        KeyedTransform2 dsa = new KeyedTransform2();
        CmsEncryptor signer = new CmsEncryptor(dsa, CreateDigestEngine(kind));
        signer.Init(true, (ICipherParameters2)key);
        signer.BlockUpdate(data, 0, data.Length);
        // The signer yields DER; it is turned into fixed-width r then s, each half (bits + 7) / 8
        // bytes of the token, e.g. 160 bits gives 20 bytes.
        return ConvertDerToRaw(signer.GenerateSignature(), (dsa.Token().GetBitLength() + 7) / 8);
    }

    private static byte[] SignEcdsa(CurveParams key, byte[] data, AlgorithmKind kind)
    {
        DsaSigner signer = new DsaSigner();
        signer.Initialize(true, (ICipherParameters2)key);
        // Like VerifyDsa, the digest is taken first and only the hash is signed.
        byte[] hash = DigestHelper.ComputeHash(CreateDigest(kind), data);
        BigNumber2[] parts = signer.Encrypt(hash);
        byte[] rBytes = parts[0].ToBytes();
        byte[] sBytes = parts[1].ToBytes();
        // The width of each half is the field size in bytes plus one; for a 256-bit field that is
        // 33, so the result is 66 bytes.
        int size = key.GetParameters().GetCurve().GetFieldSize() / 8 + 1;
        byte[] result = new byte[size * 2];
        // r is right-aligned in the first half; a 31-byte r starts at offset 2 when the half is 33
        // bytes.
        int offset = size - rBytes.Length;
        rBytes.CopyTo(result, offset);
        // s is right-aligned in the second half, ending at the last byte of the result.
        offset = size + (size - sBytes.Length);
        sBytes.CopyTo(result, offset);
        return result;
    }

    private static byte[] ConvertDerToRaw(byte[] data, int half)
    {
        Asn1Reader reader = new Asn1Reader(new MemoryStream(data));
        ItemList2 sequence = (ItemList2)(object)reader.ReadObject();
        // Elements 0 and 1 of the DER sequence are r and s, read as positive integers.
        byte[] rBytes = new BigNumber2(1, sequence[0].GetValueBytes()).ToUnsignedBytes();
        byte[] sBytes = new BigNumber2(1, sequence[1].GetValueBytes()).ToUnsignedBytes();
        // The output holds r, then s, each right-aligned in a half as long as the subgroup order q:
        // 20 bytes for a 160-bit q, 32 for a 256-bit q.
        byte[] result = new byte[half * 2];
        // Leading zero sign bytes are dropped, and shorter values get zero bytes in front.
        Array.Copy(rBytes, 0, result, half - rBytes.Length, rBytes.Length);
        Array.Copy(sBytes, 0, result, half * 2 - sBytes.Length, sBytes.Length);
        return result;
    }
}
