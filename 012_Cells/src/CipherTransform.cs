/*
 * Adapts a parsed certificate, and optionally its private key, to the CertificateSigner
 * operations. One constructor reads certificate bytes and keeps only the public key; the other
 * opens a password-protected key store and takes the key and certificate from one alias. Sign and
 * Verify pick a signer by testing the key's type, build its name from the digest's hash name plus
 * a pooled suffix, and adjust the signature bytes for some key types. SignCms and TryDecodeCms
 * wrap and unwrap CMS signed data around the same certificate. The XML helpers export the public
 * key fields as base64 text.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class CipherTransform : CertificateSigner
{
    /// <summary>
    /// Set only by the key-store constructor; the certificate-bytes constructor leaves it null.
    /// </summary>
    private FlaggedEquatable _privateKey;

    private FlaggedEquatable _publicKey;

    private CertificateData _certificate;

    internal CipherTransform(byte[] data) : base(data)
    {
        AsnSequenceReader reader = new AsnSequenceReader();
        _certificate = reader.ParseBytes(data);
        _publicKey = _certificate.GetSharedRecord();
    }

    internal CipherTransform(byte[] data, string password) : base(data, password)
    {
        PairBuilder builder = new PairBuilder();
        PartPair store = builder.Build();
        store.LoadAndValidate(new MemoryStream(data), password.ToCharArray());
        string alias = null;
        // Keeps the last alias for which UserIsValid holds, so with several valid entries the last
        // one listed wins. With none, alias is still null when it is handed to GetKeyEntry and
        // GetCertificateEntry.
        foreach (string entry in store.GetUserList())
        {
            if (store.UserIsValid(entry))
            {
                alias = entry;
            }
        }

        _privateKey = store.GetKeyEntry(alias).GetKey();
        _certificate = store.GetCertificateEntry(alias).GetCertificate();
        _publicKey = _certificate.GetSharedRecord();
    }

    [SpecialName]
    internal override byte[] GetRawData()
    {
        return _certificate.GetSourceBytes();
    }

    [SpecialName]
    internal override string GetIssuer()
    {
        return _certificate.GetOwner().ToString();
    }

    [SpecialName]
    internal override string GetSerialNumberHex()
    {
        return _certificate.GetKeyHash().ToString();
    }

    /// <summary>
    /// DSA keys get DSA XML, KeyedAlgorithm keys get null, and any other key is cast to KeyHolder
    /// and exported as RSA XML. The order of these tests decides which branch a key takes.
    /// </summary>
    internal override string GetPublicKeyXml()
    {
        if (_publicKey is DsaPublicKey)
        {
            return DsaKeyToXml((DsaPublicKey)_publicKey);
        }

        if (_publicKey is KeyedAlgorithm)
        {
            return null;
        }

        return RsaKeyToXml((KeyHolder)_publicKey);
    }

    internal override byte[] Sign(byte[] data, Digest digest)
    {
        // The signer name is the hash name plus a suffix chosen by key type: one for KeyedItem,
        // one for KeyedAlgorithmBase, and a third for every other key.
        string text = CertificateSigner.GetHashName(digest);
        ByteSink signer;
        if (_privateKey is KeyedItem)
        {
            signer = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696198));
        }
        else if (_privateKey is KeyedAlgorithmBase)
        {
            signer = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696248));
        }
        else
        {
            signer = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696232));
        }

        // Configure(true, ...) prepares the signer for signing with the private key; the whole
        // data array is then fed in one call.
        signer.Configure(true, (CipherParameters)_privateKey);
        signer.AppendBytes(data, 0, data.Length);
        byte[] array = signer.Sign();
        // The raw signature is passed to ConvertSignature with a byte size taken from the key. For
        // a BoundKey it is the bit length of Q divided by 8 with integer division, so a 256-bit Q
        // gives 32. For an Endpoint it is the bit length of N divided by 8 and rounded up, so 521
        // bits give 66. Other keys return the signer's output unchanged.
        if (_privateKey is BoundKey)
        {
            BoundKey key = (BoundKey)_privateKey;
            array = SignatureHelper.ConvertSignature(array, key.GetKey().GetQ().BitLength() / 8);
        }
        else if (_privateKey is Endpoint)
        {
            int size = (int)Math.Ceiling(((Endpoint)_privateKey).GetParameters().GetN().GetBitLength() / 8.0);
            array = SignatureHelper.ConvertSignature(array, size);
        }

        return array;
    }

    /// <summary>
    /// Mirrors Sign, using the public key and Configure(false, ...). For KeyedItem and
    /// KeyedAlgorithmBase keys the incoming signature first passes through the one-argument
    /// ConvertSignature; other keys verify the bytes as given.
    /// </summary>
    internal override bool Verify(byte[] data, byte[] signDataBytes, Digest digest)
    {
        string text = CertificateSigner.GetHashName(digest);
        ByteSink verifier;
        if (_publicKey is KeyedItem)
        {
            verifier = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696198));
        }
        else if (_publicKey is KeyedAlgorithmBase)
        {
            verifier = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696248));
        }
        else
        {
            verifier = CipherFactory3.GetSigner(text + StringPool.Lookup(-187696232));
        }

        verifier.Configure(false, (CipherParameters)_publicKey);
        verifier.AppendBytes(data, 0, data.Length);
        if (_publicKey is KeyedItem || _publicKey is KeyedAlgorithmBase)
        {
            return verifier.Verify(SignatureHelper.ConvertSignature(signDataBytes));
        }

        return verifier.Verify(signDataBytes);
    }

    /// <summary>
    /// Builds CMS signed data with one signer made from the private key and certificate, attaches a
    /// store holding only that certificate, and wraps the data as processable content. The
    /// generated bytes are parsed and serialized again before they are returned.
    /// </summary>
    internal override byte[] SignCms(byte[] data, string signatureType, Digest digest)
    {
        CmsGenerator generator = new CmsGenerator();
        generator.AddSigner(_privateKey, _certificate, CmsDefaults.DigestOid);
        ListWrapper certificates = new ListWrapper(new ArrayList { _certificate });
        Command certificateStore = CollectionFactory.Create(StringPool.Lookup(-187696530), certificates);
        generator.AddCertificates(certificateStore);
        ConnectionDefinition content = new ProcessableBytes(data);
        return Asn1Object.FromByteArray(generator.Generate(signatureType, content, true).GetSourceBytes()).TrySerialize();
    }

    /// <summary>
    /// Extracts the signed content into result before any signature check, so result is filled even
    /// when the method returns false.
    /// </summary>
    internal override bool TryDecodeCms(byte[] data, out byte[] result)
    {
        DataSourceInfo info = new DataSourceInfo(data);
        ConnectionDefinition content = info.GetConnectionDefinition();
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            content.WriteTo(memoryStream);
            result = memoryStream.ToArray();
        }
        finally
        {
            memoryStream.Dispose();
        }

        // Only the first signer is checked against the held certificate, and its outcome is
        // returned; data with no signers yields false.
        foreach (object item in info.GetRecords().GetSigners())
        {
            return ((SignerRecord)item).Verify(_certificate);
        }

        return false;
    }

    internal override byte[] EncodeOid(string oid)
    {
        ObjectIdentifier identifier = new ObjectIdentifier(oid);
        return identifier.Serialize();
    }

    /// <summary>
    /// Uses the same type tests as Sign's signer choice: KeyedItem maps to DSA, KeyedAlgorithmBase
    /// to ECDSA, and everything else, including a null private key, to rsaSign.
    /// </summary>
    internal override SignatureAlgorithm GetKeyAlgorithm()
    {
        if (_privateKey is KeyedItem)
        {
            return SignatureAlgorithm.DSA;
        }

        if (_privateKey is KeyedAlgorithmBase)
        {
            return SignatureAlgorithm.ECDSA;
        }

        return SignatureAlgorithm.rsaSign;
    }

    /// <summary>
    /// Writes pooled markup around the base64 of the modulus and exponent, each with its leading
    /// zero bytes trimmed, then removes matches of a pooled pattern from the result. Any exception
    /// during the build yields null instead of a partial string.
    /// </summary>
    private static string RsaKeyToXml(KeyHolder key)
    {
        try
        {
            StringBuilder builder = new StringBuilder(1024);
            builder.Append(StringPool.Lookup(-187696563));
            builder.Append(StringPool.Lookup(-187696551));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(key.GetModulus().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696599));
            builder.Append(StringPool.Lookup(-187696584));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(key.GetExponent().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696629));
            builder.Append(StringPool.Lookup(-187696411));
            return Regex.Replace(builder.ToString(), StringPool.Lookup(-187696400), string.Empty);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Follows the RSA helper with four values, in this order: P, Q and G from the key's
    /// parameters, then Y from the key itself. Each is trimmed of leading zero bytes and
    /// base64-encoded.
    /// </summary>
    private static string DsaKeyToXml(DsaPublicKey key)
    {
        try
        {
            StringBuilder builder = new StringBuilder(1024);
            Key parameters = key.GetKey();
            builder.Append(StringPool.Lookup(-187696441));
            builder.Append(StringPool.Lookup(-187696429));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(parameters.GetP().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696475));
            builder.Append(StringPool.Lookup(-187696466));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(parameters.GetQ().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696464));
            builder.Append(StringPool.Lookup(-187696507));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(parameters.GetG().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696497));
            builder.Append(StringPool.Lookup(-187696496));
            builder.Append(Convert.ToBase64String(SignatureHelper.TrimLeadingZeros(key.GetY().ToByteArray())));
            builder.Append(StringPool.Lookup(-187696486));
            builder.Append(StringPool.Lookup(-187695761));
            return Regex.Replace(builder.ToString(), StringPool.Lookup(-187696400), string.Empty);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
