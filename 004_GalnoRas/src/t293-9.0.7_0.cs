/*
 * Converts certificates and DSA and RSA keys between the .NET cryptography types and the program's
 * own classes. Certificates are carried across as their encoded bytes. Keys are exported to the
 * standard parameter structs, and each big-endian byte array is wrapped in a BigNumber. For RSA
 * only, the reverse path writes those numbers back as unsigned byte arrays into an RSAParameters
 * that a new provider imports. Methods taking a key object export its parameters and delegate to
 * the matching parameters method.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using DSA = System.Security.Cryptography.DSA;
using DSAParameters = System.Security.Cryptography.DSAParameters;
using RSA = System.Security.Cryptography.RSA;
using RSACryptoServiceProvider = System.Security.Cryptography.RSACryptoServiceProvider;
using RSAParameters = System.Security.Cryptography.RSAParameters;
using AsymmetricAlgorithm = System.Security.Cryptography.AsymmetricAlgorithm;

internal sealed class KeyConverter
{
    /// <summary>
    /// Builds the platform certificate by re-parsing the bytes GetEncoded returns, so no fields are
    /// copied one by one.
    /// </summary>
    public static X509Certificate ToCertificate(CertificateEntry2 certificate)
    {
        return new X509Certificate(certificate.GetEncoded());
    }

    public static X509Certificate ToCertificate(AttributeHolder certificate)
    {
        return new X509Certificate(certificate.GetEncoded());
    }

    /// <summary>
    /// Only the raw certificate bytes are carried over, parsed by a fresh CertificateStreamReader.
    /// </summary>
    public static AttributeHolder FromCertificate(X509Certificate certificate)
    {
        CertificateStreamReader reader = new CertificateStreamReader();
        return reader.ReadCertificateFromBytes(certificate.GetRawCertData());
    }

    /// <summary>
    /// Passing true includes the private parameters, so the DSA object must hold its private key;
    /// the public conversion below passes false instead.
    /// </summary>
    public static LayoutResult FromDsa(DSA dsa)
    {
        return FromDsaParameters(dsa.ExportParameters(true));
    }

    public static LayoutResult FromDsaParameters(DSAParameters parameters)
    {
        // Seed and counter are optional in DSAParameters; when Seed is null no SeedState is built,
        // the domain gets null and Counter is ignored.
        SeedState seed = null;
        if (parameters.Seed != null)
        {
            seed = new SeedState(parameters.Seed, parameters.Counter);
        }

        // P, Q and G are built once, and the resulting domain object is shared by the public key
        // (Y) and the private key (X).
        CompositeKey2 domain = new CompositeKey2(new BigNumber(1, parameters.P), new BigNumber(1, parameters.Q), new BigNumber(1, parameters.G), seed);

        return new LayoutResult(
            new DeltaStep(new BigNumber(1, parameters.Y), domain), new KeyComparison(new BigNumber(1, parameters.X), domain));
    }

    public static DeltaStep ToPublicDsaKey(DSA dsa)
    {
        return ToPublicDsaKeyParameters(dsa.ExportParameters(false));
    }

    public static DeltaStep ToPublicDsaKeyParameters(DSAParameters parameters)
    {
        SeedState seed = null;

        if (parameters.Seed != null)
        {
            seed = new SeedState(parameters.Seed, parameters.Counter);
        }

        return new DeltaStep(
            new BigNumber(1, parameters.Y),
            new CompositeKey2(new BigNumber(1, parameters.P), new BigNumber(1, parameters.Q), new BigNumber(1, parameters.G), seed));
    }

    public static LayoutResult FromRsa(RSA rsa)
    {
        return FromRsaParameters(rsa.ExportParameters(true));
    }

    public static LayoutResult FromRsaParameters(RSAParameters parameters)
    {
        // The same modulus and exponent instances go into both the public and the private key
        // object; the private key also receives D and the CRT values P, Q, DP, DQ and InverseQ.
        BigNumber modulus = new BigNumber(1, parameters.Modulus);
        BigNumber exponent = new BigNumber(1, parameters.Exponent);

        // false marks the exponent as public; ToRsaParameters reads this flag to choose between
        // the Exponent and D slots.
        RsaPublicKey publicKey = new RsaPublicKey(false, modulus, exponent);
        RsaCrtPrivateKey privateKey = new RsaCrtPrivateKey(modulus, exponent, new BigNumber(1, parameters.D), new BigNumber(1, parameters.P), new BigNumber(1, parameters.Q),
            new BigNumber(1, parameters.DP), new BigNumber(1, parameters.DQ), new BigNumber(1, parameters.InverseQ));

        return new LayoutResult(publicKey, privateKey);
    }

    public static RsaPublicKey FromRsaPublic(RSA rsa)
    {
        return FromRsaPublicParameters(rsa.ExportParameters(false));
    }

    public static RsaPublicKey FromRsaPublicParameters(RSAParameters parameters)
    {
        return new RsaPublicKey(false, new BigNumber(1, parameters.Modulus), new BigNumber(1, parameters.Exponent));
    }

    /// <summary>
    /// DSA is tested before RSA, and any other algorithm type, such as an elliptic-curve key, ends
    /// in an ArgumentException.
    /// </summary>
    public static LayoutResult FromAsymmetric(AsymmetricAlgorithm privateKey)
    {
        if (privateKey is DSA)
            return FromDsa((DSA)privateKey);
        if (privateKey is RSA)
            return FromRsa((RSA)privateKey);
        throw new ArgumentException("Unsupported algorithm specified", "privateKey");
    }

    /// <summary>
    /// The caller owns the returned RSACryptoServiceProvider and should dispose it.
    /// </summary>
    public static RSA ToRsa(RsaPublicKey key)
    {
        RSAParameters parameters = ToRsaParameters(key);
        RSACryptoServiceProvider cryptoServiceProvider = new RSACryptoServiceProvider();
        cryptoServiceProvider.ImportParameters(parameters);
        return cryptoServiceProvider;
    }

    public static RSA ToRsa(RsaCrtPrivateKey key)
    {
        RSAParameters parameters = ToRsaParameters(key);
        RSACryptoServiceProvider cryptoServiceProvider = new RSACryptoServiceProvider();
        cryptoServiceProvider.ImportParameters(parameters);
        return cryptoServiceProvider;
    }

    public static RSAParameters ToRsaParameters(RsaPublicKey key)
    {
        RSAParameters result = default(RSAParameters);
        result.Modulus = key.GetModulus().ToByteArrayUnsigned();
        // When the flag is set, the exponent goes into D and Exponent stays null, so only Modulus
        // and D are filled; otherwise Modulus and Exponent are.
        if (key.GetFlag())
        {
            result.D = key.GetExponent().ToByteArrayUnsigned();
        }
        else
        {
            result.Exponent = key.GetExponent().ToByteArrayUnsigned();
        }
        return result;
    }

    /// <summary>
    /// GetExponent supplies the private exponent D here, while GetPublicExponent supplies Exponent.
    /// </summary>
    public static RSAParameters ToRsaParameters(RsaCrtPrivateKey key)
    {
        RSAParameters result = new RSAParameters
        {
            Modulus = key.GetModulus().ToByteArrayUnsigned()
            , Exponent = key.GetPublicExponent().ToByteArrayUnsigned()
            , D = key.GetExponent().ToByteArrayUnsigned()
            , P = key.GetP().ToByteArrayUnsigned()
            , Q = key.GetQ().ToByteArrayUnsigned()
            , DP = key.GetDP().ToByteArrayUnsigned()
            , DQ = key.GetDQ().ToByteArrayUnsigned()
            , InverseQ = key.GetQInv().ToByteArrayUnsigned()
            ,
        };
        return result;
    }
}
