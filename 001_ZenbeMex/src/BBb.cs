/// <summary>
/// Converts between the .NET certificate, DSA and RSA types and the library's own certificate and
/// key types, in both directions. Key parameters are copied field by field: each byte array is
/// wrapped in an Hzb on the way in, and read back with Sa() on the way out. Methods that take an
/// algorithm object export its parameters and pass them to the matching parameter-based method.
/// </summary>
internal sealed class BBb
{
    private BBb()
    {
    }

    public static System.Security.Cryptography.X509Certificates.X509Certificate a(Vpb structure)
    {
        return new System.Security.Cryptography.X509Certificates.X509Certificate(structure.b());
    }

    public static System.Security.Cryptography.X509Certificates.X509Certificate b(EDb certificate)
    {
        return new System.Security.Cryptography.X509Certificates.X509Certificate(certificate.EDb1RIv());
    }

    public static EDb c(System.Security.Cryptography.X509Certificates.X509Certificate certificate)
    {
        // Passes the certificate's raw DER bytes to GDb.j to be parsed.
        return new GDb().j(certificate.GetRawCertData());
    }

    public static aub d(System.Security.Cryptography.DSA dsa)
    {
        // Exporting with true asks for the private parameters, so the DSA object must hold an
        // exportable private key.
        return e(dsa.ExportParameters(true));
    }

    public static aub e(System.Security.Cryptography.DSAParameters parameters)
    {
        // A validation object is built only when a seed is present, and the counter travels with
        // it.
        sxb validation = parameters.Seed != null ? new sxb(parameters.Seed, parameters.Counter) : null;

        pxb domain = new pxb(new Hzb(1, parameters.P), new Hzb(1, parameters.Q), new Hzb(1, parameters.G), validation);
        rxb publicKey = new rxb(new Hzb(1, parameters.Y), domain);
        // The public and private keys share one domain instance.
        qxb privateKey = new qxb(new Hzb(1, parameters.X), domain);

        return new aub(publicKey, privateKey);
    }

    public static rxb f(System.Security.Cryptography.DSA dsa)
    {
        // Exports only the public parameters, so X is not needed.
        return g(dsa.ExportParameters(false));
    }

    public static rxb g(System.Security.Cryptography.DSAParameters parameters)
    {
        sxb validation = parameters.Seed != null ? new sxb(parameters.Seed, parameters.Counter) : null;
        pxb domain = new pxb(new Hzb(1, parameters.P), new Hzb(1, parameters.Q), new Hzb(1, parameters.G), validation);
        return new rxb(new Hzb(1, parameters.Y), domain);
    }

    public static aub h(System.Security.Cryptography.RSA rsa)
    {
        return i(rsa.ExportParameters(true));
    }

    public static aub i(System.Security.Cryptography.RSAParameters parameters)
    {
        Hzb modulus = new Hzb(1, parameters.Modulus);
        Hzb exponent = new Hzb(1, parameters.Exponent);

        byb publicKey = new byb(false, modulus, exponent);
        // Reuses the modulus and exponent instances from the public key. The arguments come in the
        // order modulus, public exponent, D, P, Q, DP, DQ, InverseQ, which is the same mapping
        // that p reads back.
        cyb privateKey = new cyb(modulus,
            exponent,
            new Hzb(1, parameters.D),
            new Hzb(1, parameters.P),
            new Hzb(1, parameters.Q),
            new Hzb(1, parameters.DP),
            new Hzb(1, parameters.DQ),
            new Hzb(1, parameters.InverseQ));

        return new aub(publicKey, privateKey);
    }

    public static byb j(System.Security.Cryptography.RSA rsa)
    {
        return k(rsa.ExportParameters(false));
    }

    public static byb k(System.Security.Cryptography.RSAParameters parameters)
    {
        return new byb(false, new Hzb(1, parameters.Modulus), new Hzb(1, parameters.Exponent));
    }

    public static aub l(System.Security.Cryptography.AsymmetricAlgorithm algorithm)
    {
        // DSA is tested before RSA. Any other algorithm type causes an ArgumentException.
        if (algorithm is System.Security.Cryptography.DSA)
        {
            return d((System.Security.Cryptography.DSA)algorithm);
        }

        if (algorithm is System.Security.Cryptography.RSA)
        {
            return h((System.Security.Cryptography.RSA)algorithm);
        }

        throw new System.ArgumentException(iEb.i(-612637922), iEb.i(-612637836));
    }

    public static System.Security.Cryptography.RSA m(byb key)
    {
        System.Security.Cryptography.RSAParameters parameters = o(key);
        // Every call creates a new provider and fills it from the converted parameters.
        System.Security.Cryptography.RSA rsa = new System.Security.Cryptography.RSACryptoServiceProvider();
        rsa.ImportParameters(parameters);
        return rsa;
    }

    public static System.Security.Cryptography.RSA n(cyb key)
    {
        System.Security.Cryptography.RSAParameters parameters = p(key);
        System.Security.Cryptography.RSA rsa = new System.Security.Cryptography.RSACryptoServiceProvider();
        rsa.ImportParameters(parameters);
        return rsa;
    }

    public static System.Security.Cryptography.RSAParameters o(byb key)
    {
        System.Security.Cryptography.RSAParameters parameters;

        parameters = new System.Security.Cryptography.RSAParameters();
        parameters.Modulus = key.c().Sa();

        // When b() is true, d() is copied into D and Exponent is left unset. Otherwise d() becomes
        // the public Exponent.
        if (key.b())
        {
            parameters.D = key.d().Sa();
        }
        else
        {
            parameters.Exponent = key.d().Sa();
        }
        return parameters;
    }

    public static System.Security.Cryptography.RSAParameters p(cyb key)
    {
        // Here h() supplies the public exponent and d() the private exponent D.
        return new System.Security.Cryptography.RSAParameters()
        {
            Modulus = key.c().Sa(),
            Exponent = key.h().Sa(),
            D = key.d().Sa(),
            P = key.i().Sa(),
            Q = key.j().Sa(),
            DP = key.k().Sa(),
            DQ = key.l().Sa(),
            InverseQ = key.m().Sa()
        };
    }
}
