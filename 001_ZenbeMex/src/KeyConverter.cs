/*
 * Converts keys and certificates between System.Security.Cryptography types and the library's own
 * key objects. Exported DSA and RSA parameters are wrapped as BigNumber values into public keys,
 * private key records and KeyPair objects. The reverse direction rebuilds RSAParameters from those
 * objects and imports them into an RSACryptoServiceProvider. The overloads that take an algorithm
 * instance delegate to the parameter overloads, so each conversion exists once.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal static class KeyConverter
{
    /// <summary>
    /// Builds the certificate from whatever source.ewmy returns for a fixed string-table key.
    /// </summary>
    public static System.Security.Cryptography.X509Certificates.X509Certificate ToCertificate(CertificateSource2 source)
    {
        return new X509Certificate2(source.ewmy(StringTable.cgza(1246006018)));
    }

    /// <summary>
    /// Goes through source.zky() and the CertificateSource2 overload.
    /// </summary>
    public static System.Security.Cryptography.X509Certificates.X509Certificate ToCertificate(ByteSource3 source)
    {
        return ToCertificate(source.zky());
    }

    public static ByteSource3 FromCertificate(X509Certificate certificate)
    {
        return new ByteSource3(certificate.GetRawCertData());
    }

    /// <summary>
    /// ExportParameters(true) asks for the private parts, so this needs an instance that holds a
    /// private key.
    /// </summary>
    public static KeyPair ToKeyPair(DSA dsa)
    {
        return ToKeyPair(dsa.ExportParameters(true));
    }

    public static KeyPair ToKeyPair(DSAParameters parameters)
    {
        DsaPublicKey value = ToDsaPublicKey(parameters);
        // The private key info reuses value.cezz() from the public key just built from the same
        // parameters.
        DsaPrivateKeyInfo asn1Encodable = new DsaPrivateKeyInfo(new BigNumber(1, parameters.X), value.cezz());
        return new KeyPair(value, asn1Encodable);
    }

    public static DsaPublicKey ToDsaPublicKey(DSA dsa)
    {
        return ToDsaPublicKey(dsa.ExportParameters(false));
    }

    public static DsaPublicKey ToDsaPublicKey(DSAParameters parameters)
    {
        // Seed and Counter are carried together, and only when the parameters have a Seed;
        // otherwise the domain parameters get null in that slot.
        ByteKey param = (parameters.Seed != null) ? new ByteKey(parameters.Seed, parameters.Counter) : null;
        DsaParameters @params = new DsaParameters(new BigNumber(1, parameters.P), new BigNumber(1, parameters.Q), new BigNumber(1, parameters.G), param);
        return new DsaPublicKey(new BigNumber(1, parameters.Y), @params);
    }

    public static KeyPair ToKeyPair(RSA rsa)
    {
        return ToKeyPair(rsa.ExportParameters(true));
    }

    public static KeyPair ToKeyPair(RSAParameters parameters)
    {
        RsaPublicKey value = ToRsaPublicKey(parameters);
        // ecla() and eclb() of the public key just built supply the first two components, instead
        // of re-wrapping Modulus and Exponent.
        RsaPrivateKey asn1Encodable = new RsaPrivateKey(value.ecla(), value.eclb(), new BigNumber(1, parameters.D), new BigNumber(1, parameters.P), new BigNumber(1, parameters.Q), new BigNumber(1, parameters.DP), new BigNumber(1, parameters.DQ), new BigNumber(1, parameters.InverseQ));
        return new KeyPair(value, asn1Encodable);
    }

    public static RsaPublicKey ToRsaPublicKey(RSA rsa)
    {
        return ToRsaPublicKey(rsa.ExportParameters(false));
    }

    public static RsaPublicKey ToRsaPublicKey(RSAParameters parameters)
    {
        return new RsaPublicKey(false, new BigNumber(1, parameters.Modulus), new BigNumber(1, parameters.Exponent));
    }

    /// <summary>
    /// DSA is tested before RSA; any other algorithm type, such as an elliptic-curve key, ends in
    /// ArgumentException.
    /// </summary>
    public static KeyPair ToKeyPair(AsymmetricAlgorithm algorithm)
    {
        DSA text = algorithm as System.Security.Cryptography.DSA;
        if (text != null)
        {
            return ToKeyPair(text);
        }
        RSA text2 = algorithm as System.Security.Cryptography.RSA;
        if (text2 != null)
        {
            return ToKeyPair(text2);
        }

        throw new ArgumentException(StringTable.cgza(1246104031), StringTable.cgza(1246103985));
    }

    public static RSA ToRsa(RsaPublicKey key)
    {
        return CreateRsa(ToRsaParameters(key));
    }

    public static RSA ToRsa(RsaPublicKey key, CspParameters cspParameters)
    {
        return CreateRsa(ToRsaParameters(key), cspParameters);
    }

    public static RSA ToRsa(RsaPrivateKey key)
    {
        return CreateRsa(ToRsaParameters(key));
    }

    public static RSA ToRsa(RsaPrivateKey key, CspParameters cspParameters)
    {
        return CreateRsa(ToRsaParameters(key), cspParameters);
    }

    public static RSA ToRsa(RsaPrivateKeyV2 key)
    {
        return CreateRsa(ToRsaParameters(key));
    }

    public static RSA ToRsa(RsaPrivateKeyV2 key, CspParameters cspParameters)
    {
        return CreateRsa(ToRsaParameters(key), cspParameters);
    }

    /// <summary>
    /// When crxt() is true, the second component goes into D, padded to the modulus length, and
    /// Exponent stays null; otherwise it is the public exponent and D stays null.
    /// </summary>
    public static RSAParameters ToRsaParameters(RsaPublicKey key)
    {
        return new RSAParameters
        {
            Modulus = key.ecla().euhe(),
            Exponent = (key.crxt() ? null : key.eclb().euhe()),
            D = (key.crxt() ? ToFixedBytes(key.eclb(), key.ecla().euhe().Length) : null)
        };
    }

    /// <summary>
    /// Modulus, Exponent, P and Q pass through as returned, while D is padded to the modulus
    /// length, DP to P's length, and DQ and InverseQ to Q's length. For a 2048-bit key with a
    /// 256-byte modulus and 128-byte primes, D becomes 256 bytes and the other three 128 bytes.
    /// </summary>
    public static RSAParameters ToRsaParameters(RsaPrivateKey key)
    {
        return new RSAParameters
        {
            Modulus = key.ecla().euhe(),
            Exponent = key.eujs().euhe(),
            P = key.eujt().euhe(),
            Q = key.euju().euhe(),
            D = ToFixedBytes(key.eclb(), key.ecla().euhe().Length),
            DP = ToFixedBytes(key.eujv(), key.eujt().euhe().Length),
            DQ = ToFixedBytes(key.eujw(), key.euju().euhe().Length),
            InverseQ = ToFixedBytes(key.eujx(), key.euju().euhe().Length)
        };
    }

    /// <summary>
    /// Same layout as the RsaPrivateKey overload, read through RsaPrivateKeyV2's accessors.
    /// </summary>
    public static RSAParameters ToRsaParameters(RsaPrivateKeyV2 key)
    {
        return new RSAParameters
        {
            Modulus = key.eftf().euhe(),
            Exponent = key.eftg().euhe(),
            P = key.efti().euhe(),
            Q = key.eftj().euhe(),
            D = ToFixedBytes(key.efth(), key.eftf().euhe().Length),
            DP = ToFixedBytes(key.eftk(), key.efti().euhe().Length),
            DQ = ToFixedBytes(key.eftl(), key.eftj().euhe().Length),
            InverseQ = ToFixedBytes(key.eftm(), key.eftj().euhe().Length)
        };
    }

    /// <summary>
    /// RSACryptoServiceProvider.ImportParameters expects the private components at their full
    /// lengths, so values are rewritten at a fixed length here by BigIntegerConverter.cqiz.
    /// </summary>
    private static byte[] ToFixedBytes(BigNumber value, int length)
    {
        return BigIntegerConverter.cqiz(length, value);
    }

    private static RSACryptoServiceProvider CreateRsa(RSAParameters parameters)
    {
        CspParameters cspParameters = new CspParameters();
        // A GUID in the container name gives each call its own key container instead of a shared
        // one.
        cspParameters.KeyContainerName = string.Format(StringTable.cgza(1246103982), Guid.NewGuid());
        return CreateRsa(parameters, cspParameters);
    }

    private static RSACryptoServiceProvider CreateRsa(RSAParameters parameters, CspParameters cspParameters)
    {
        RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(cspParameters);
        rSACryptoServiceProvider.ImportParameters(parameters);
        return rSACryptoServiceProvider;
    }
}
