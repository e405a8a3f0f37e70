/*
 * Converts between .NET cryptography types and the internal certificate and key classes built on
 * BigNumber. Going inward, ToKeyPair sends an AsymmetricAlgorithm down the DSA or RSA path and
 * exports its private parameters. It builds the public key first, then a private key from it, and
 * returns both as a QueryPair. Going outward, each ToRsaProvider overload turns an internal RSA
 * key into RSAParameters and imports them into a new RSACryptoServiceProvider. When the caller
 * gives no CspParameters, one is created with a fresh container name.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal static class KeyConverter2
{

    // Convenience methods to allow interop between System.Security.Cryptography and the internal key parameter types.

    /// <summary>
    /// Creates a .NET certificate from an encoded certificate structure.
    /// </summary>
    public static X509Certificate ToCertificate(IPositionHolder data)
    {
        // The bytes from GetEncoded, called with the looked-up string, are parsed by
        // X509Certificate2.
        return new X509Certificate2(data.GetEncoded(StringTable2.Lookup(-2077904491)));
    }

    /// <summary>
    /// Gets the .NET certificate object.
    /// </summary>
    public static X509Certificate ToCertificate(ContentItem2 certificate)
    {
        return ToCertificate(certificate.GetStructure());
    }

    /// <summary>
    /// Creates the internal certificate from the raw data of a .NET certificate.
    /// </summary>
    public static ContentItem2 ToCertificateBlob(X509Certificate certificate)
    {
        // GetRawCertData returns the raw bytes of the whole certificate.
        return new ContentItem2(certificate.GetRawCertData());
    }

    public static QueryPair ToKeyPair(DSA dsa)
    {
        // ExportParameters(true) includes the private values and throws CryptographicException if
        // the key cannot export them.
        return ToKeyPair(dsa.ExportParameters(true));
    }

    public static QueryPair ToKeyPair(DSAParameters dsaParameters)
    {
        ValidatedBound pubParameter = ToDsaPublicKeyInfo(dsaParameters);
        // The sign argument 1 makes each exported byte array a non-negative magnitude. X reuses
        // the domain parameters of the public key just built.
        KeyedReference secretParameter = new KeyedReference(new BigNumber(1, dsaParameters.X), pubParameter.GetParameters());
        return new QueryPair(pubParameter, secretParameter);
    }

    public static ValidatedBound ToDsaPublicKeyInfo(DSA dsa)
    {
        return ToDsaPublicKeyInfo(dsa.ExportParameters(false));
    }

    public static ValidatedBound ToDsaPublicKeyInfo(DSAParameters dsaParameters)
    {
        // Validation parameters exist only when .NET exported a seed; Counter is used together
        // with it.
        DsaValidationParameters validation = (dsaParameters.Seed == null)
            ? null
            : new DsaValidationParameters(dsaParameters.Seed, dsaParameters.Counter);

        CompositeKey3 parameters = new CompositeKey3
        (
            new BigNumber(1, dsaParameters.P),
            new BigNumber(1, dsaParameters.Q),
            new BigNumber(1, dsaParameters.G),
            validation
        );

        return new ValidatedBound(new BigNumber(1, dsaParameters.Y), parameters);
    }

    public static QueryPair ToKeyPair(RSA rsa)
    {
        return ToKeyPair(rsa.ExportParameters(true));
    }

    public static QueryPair ToKeyPair(RSAParameters rsa)
    {
        // Modulus and public exponent come from the public key just built, so both halves of the
        // pair agree.
        KeyParameters2 pubParameter = ToRsaPublicKeyInfo(rsa);
        ShapeParameters secretParameter = new ShapeParameters(
            pubParameter.GetModulus(), pubParameter.GetExponent(),
            new BigNumber(1, rsa.D),
            new BigNumber(1, rsa.P),
            new BigNumber(1, rsa.Q),
            new BigNumber(1, rsa.DP),
            new BigNumber(1, rsa.DQ),
            new BigNumber(1, rsa.InverseQ));
        return new QueryPair(pubParameter, secretParameter);
    }

    public static KeyParameters2 ToRsaPublicKeyInfo(RSA rsa)
    {
        return ToRsaPublicKeyInfo(rsa.ExportParameters(false));
    }

    public static KeyParameters2 ToRsaPublicKeyInfo(RSAParameters rsa)
    {
        return new KeyParameters2(false,
            new BigNumber(1, rsa.Modulus),
            new BigNumber(1, rsa.Exponent));
    }

    public static QueryPair ToKeyPair(AsymmetricAlgorithm key)
    {
        if (key is DSA dsa)
        {
            return ToKeyPair(dsa);
        }

        if (key is RSA rsa)
        {
            return ToKeyPair(rsa);
        }

        // Any other algorithm type, ECDsa for example, is rejected.
        throw new ArgumentException(StringTable2.Lookup(-2077806430), StringTable2.Lookup(-2077806396));
    }

    public static RSA ToRsaProvider(KeyParameters2 parameters)
    {
        return ToRSA(ToRsaParameters(parameters));
    }

    public static RSA ToRsaProvider(KeyParameters2 parameters, CspParameters csp)
    {
        return ToRSA(ToRsaParameters(parameters), csp);
    }

    public static RSA ToRsaProvider(ShapeParameters parameters)
    {
        return ToRSA(ToRsaParameters(parameters));
    }

    public static RSA ToRsaProvider(ShapeParameters parameters, CspParameters csp)
    {
        return ToRSA(ToRsaParameters(parameters), csp);
    }

    public static RSA ToRsaProvider(EightPartSet parameters)
    {
        return ToRSA(ToRsaParameters(parameters));
    }

    public static RSA ToRsaProvider(EightPartSet parameters, CspParameters csp)
    {
        return ToRSA(ToRsaParameters(parameters), csp);
    }

    public static RSAParameters ToRsaParameters(KeyParameters2 parameters)
    {
        RSAParameters rp = new RSAParameters();
        rp.Modulus = parameters.GetModulus().ToByteArrayUnsigned();
        // For a private KeyParameters2 the single exponent goes into D, padded to the modulus
        // length, and Exponent stays null. A public one fills Exponent unpadded.
        if (parameters.IsPrivate())
        {
            rp.D = ConvertRSAParametersField(parameters.GetExponent(), rp.Modulus.Length);
        }
        else
        {
            rp.Exponent = parameters.GetExponent().ToByteArrayUnsigned();
        }
        return rp;
    }

    public static RSAParameters ToRsaParameters(ShapeParameters privKey)
    {
        // The getters map as follows: GetLeft is the public exponent, GetExponent is D, GetTop and
        // GetRight are P and Q, GetBottom and GetPivot are DP and DQ, and GetExtent is InverseQ.
        // This matches the argument order ToKeyPair passes to ShapeParameters.
        RSAParameters rp = new RSAParameters();
        rp.Modulus = privKey.GetModulus().ToByteArrayUnsigned();
        rp.Exponent = privKey.GetLeft().ToByteArrayUnsigned();
        rp.P = privKey.GetTop().ToByteArrayUnsigned();
        rp.Q = privKey.GetRight().ToByteArrayUnsigned();
        // D is padded to the modulus length, and DP, DQ and InverseQ to the lengths of P and Q,
        // because RSACryptoServiceProvider.ImportParameters expects those sizes.
        rp.D = ConvertRSAParametersField(privKey.GetExponent(), rp.Modulus.Length);
        rp.DP = ConvertRSAParametersField(privKey.GetBottom(), rp.P.Length);
        rp.DQ = ConvertRSAParametersField(privKey.GetPivot(), rp.Q.Length);
        rp.InverseQ = ConvertRSAParametersField(privKey.GetExtent(), rp.Q.Length);
        return rp;
    }

    public static RSAParameters ToRsaParameters(EightPartSet privKey)
    {
        // The eight parts are, in order: modulus, public exponent, D, P, Q, DP, DQ and InverseQ.
        RSAParameters rp = new RSAParameters();
        rp.Modulus = privKey.GetFirstPart().ToByteArrayUnsigned();
        rp.Exponent = privKey.GetSecondPart().ToByteArrayUnsigned();
        rp.P = privKey.GetFourthPart().ToByteArrayUnsigned();
        rp.Q = privKey.GetFifthPart().ToByteArrayUnsigned();
        rp.D = ConvertRSAParametersField(privKey.GetThirdPart(), rp.Modulus.Length);
        rp.DP = ConvertRSAParametersField(privKey.GetSixthPart(), rp.P.Length);
        rp.DQ = ConvertRSAParametersField(privKey.GetSeventhPart(), rp.Q.Length);
        rp.InverseQ = ConvertRSAParametersField(privKey.GetEighthPart(), rp.Q.Length);
        return rp;
    }

    private static byte[] ConvertRSAParametersField(BigNumber n, int size)
    {
        return BigIntegerHelpers.ToByteArrayPadded(size, n);
    }

    private static RSACryptoServiceProvider ToRSA(RSAParameters rp)
    {
        CspParameters csp = new CspParameters();
        // A new GUID in the name gives each provider its own key container instead of an existing
        // one.
        csp.KeyContainerName = string.Format(StringTable2.Lookup(-2077806351), System.Guid.NewGuid());
        return ToRSA(rp, csp);
    }

    private static RSACryptoServiceProvider ToRSA(RSAParameters rp, CspParameters csp)
    {
        // The provider is newly created, so the caller owns it and must dispose it.
        RSACryptoServiceProvider rsaCsp = new RSACryptoServiceProvider(csp);
        rsaCsp.ImportParameters(rp);
        return rsaCsp;
    }
}
