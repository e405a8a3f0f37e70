/*
 * MAb protects a key with a password. It turns the key into key info with SAb.a, resolves the
 * named algorithm through LBb, and derives a cipher key from the password, salt and iteration
 * count. It then runs the cipher over the encoded key info and packs the output with the algorithm
 * identifier and parameters into a Pnb. MBb goes the other way: it rebuilds key objects from key
 * info by dispatching on the algorithm identifier. For password-protected input, it first obtains
 * the key info through SAb.b.
 */
using System;

internal sealed class MAb
{
	private MAb()
	{
	}

	public static Pnb a(Ilb algorithm, char[] password, byte[] salt, int iterations, bub key)
	{
		return c(algorithm.e(), password, salt, iterations, SAb.a(key));
	}

	public static Pnb b(string algorithm, char[] password, byte[] salt, int iterations, bub key)
	{
		return c(algorithm, password, salt, iterations, SAb.a(key));
	}

	public static Pnb c(string algorithm, char[] password, byte[] salt, int iterations, bob keyInfo)
	{
		// An unrecognised algorithm name throws before any key derivation is done.
		if (!LBb.k(algorithm))
		{
			throw new ArgumentException(iEb.i(-612684194));
		}
		cub cipher = LBb.v(algorithm) as cub;
		// The same parameters drive key derivation and are stored in the result at 391, so they
		// travel with the output.
		lib parameters = LBb.m(algorithm, salt, iterations);
		Qsb cipherKey = LBb.r(algorithm, password, parameters);
		// The cipher is initialised with the flag true and the password-derived key.
		cipher.cub1RIb(true, cipherKey);
		byte[] encoded = keyInfo.a();
		byte[] encrypted = cipher.cub1RIi(encoded);
		Ilb algorithmId = LBb.e(algorithm);
		Qnb encryption = new Qnb(algorithmId, parameters);
		return new Pnb(encryption, encrypted);
	}
}
internal sealed class MBb
{
    private MBb()
    {
    }

    public static bub a(byte[] data)
    {
        return c(bob.d(rib.a(data)));
    }

    public static bub b(System.IO.Stream stream)
    {
        return c(bob.d(rib.b(stream)));
    }

    public static bub c(bob keyInfo)
    {
        Qnb encryption = keyInfo.e();
        Ilb algorithmId = encryption.Qnb1RIf();
        // Four identifiers share this branch: the key data is parsed into dob, and its eight
        // components go to cyb.
        if (algorithmId.Equals(aob.a) || algorithmId.Equals(dqb.l) || algorithmId.Equals(aob.j) || algorithmId.Equals(aob.g))
        {
            dob keyData = new dob(yib.b(keyInfo.f()));
            return new cyb(keyData.i(), keyData.j(), keyData.k(), keyData.l(), keyData.m(), keyData.n(), keyData.o(), keyData.p());
        }

        if (algorithmId.Equals(aob.o))
        {
            Nnb parameters = new Nnb(yib.b(encryption.g().kib1RIa()));
            nlb keyValue = (nlb)keyInfo.f();
            Hzb certificate = parameters.f();
            // Without a certificate the size passed to the domain is 0; otherwise it is da() of
            // that certificate.
            int size = certificate == null ? 0 : certificate.da();
            gxb domain = new gxb(parameters.d(), parameters.e(), null, size);
            return new hxb(keyValue.d(), domain, algorithmId);
        }

        if (algorithmId.Equals(Gnb.l))
        {
            Fnb parameters = new Fnb(yib.b(encryption.g().kib1RIa()));
            nlb keyValue = (nlb)keyInfo.f();
            return new Bxb(keyValue.d(), new Axb(parameters.c(), parameters.d()));
        }

        if (algorithmId.Equals(rqb.Q))
        {
            nlb keyValue = (nlb)keyInfo.f();
            Ilb algorithmIdentifier = encryption.g();
            pxb parameters = null;
            // When the identifier carries no parameter identifier, qxb is built with null
            // parameters.
            if (algorithmIdentifier != null)
            {
                Yob domain = Yob.e(algorithmIdentifier.kib1RIa());
                parameters = new pxb(domain.f(), domain.h(), domain.i());
            }
            return new qxb(keyValue.d(), parameters);
        }

        if (algorithmId.Equals(rqb.g))
        {
            kqb curveParameters = new kqb(encryption.g().kib1RIa());
            mqb curve;
            // b() chooses between a named curve, looked up through Svb.f, and explicit curve data
            // parsed into mqb.
            if (curveParameters.b())
            {
                curve = Svb.f((Ilb)curveParameters.c());
            }
            else
            {
                curve = new mqb((yib)curveParameters.c());
            }
            txb domain = new txb(curve.i(), curve.j(), curve.k(), curve.l(), curve.m());
            job keyValue = new job(yib.b(keyInfo.f()));
            return new wxb(keyValue.b(), domain);
        }

        if (algorithmId.Equals(plb.d))
        {
            vlb parameters = new vlb(yib.b(encryption.g().kib1RIa()));
            job keyValue = new job(yib.b(keyInfo.f()));
            txb domain = qlb.d(parameters.f());
            // The domain only decides between returning null and continuing; wxb receives the
            // parameters' f() value and a fixed string instead.
            if (domain == null)
            {
                return null;
            }
            return new wxb(iEb.i(-612667035), keyValue.b(), parameters.f());
        }

        if (algorithmId.Equals(plb.c))
        {
            vlb parameters = new vlb(yib.b(encryption.g().kib1RIa()));
            Oib keyValue = (Oib)keyInfo.f();
            byte[] bytes = keyValue.uib1RIe();
            byte[] reversed = new byte[bytes.Length];
            // The key bytes are reversed, so {01,02,03} becomes {03,02,01}, before Hzb is built
            // from them with first argument 1.
            for (int i = 0; i != bytes.Length; i++)
            {
                reversed[i] = bytes[bytes.Length - 1 - i];
            }
            Hzb value = new Hzb(1, reversed);
            return new Gxb(value, parameters.f());
        }

        // Any other identifier throws PBb.
        throw new PBb(iEb.i(-612641796));
    }

    public static bub d(char[] password, Pnb encryptedInfo)
    {
        // SAb.b combines the password and the encrypted info into key info, which c then
        // dispatches.
        return c(SAb.b(password, encryptedInfo));
    }

    public static bub e(char[] password, byte[] data)
    {
        return FromEncryptedData(password, rib.a(data));
    }

    public static bub f(char[] password, System.IO.Stream stream)
    {
        return FromEncryptedData(password, rib.b(stream));
    }

    private static bub FromEncryptedData(char[] password, rib data)
    {
        // e and f only differ in how the rib is read; both parse it into a Pnb and go through d.
        return d(password, Pnb.c(data));
    }

    public static byte[] h(Ilb algorithm, char[] password, byte[] salt, int iterations, bub key)
    {
        // h and i return the encoded bytes of the Pnb that MAb builds.
        return MAb.a(algorithm, password, salt, iterations, key).a();
    }

    public static byte[] i(string algorithm, char[] password, byte[] salt, int iterations, bub key)
    {
        return MAb.b(algorithm, password, salt, iterations, key).a();
    }
}
