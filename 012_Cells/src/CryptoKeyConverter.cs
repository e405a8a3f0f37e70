/*
 * Converts between .NET cryptography types (X509Certificate, DSA, RSA and their parameter structs)
 * and the library's own certificate and key types. Going in, it exports the algorithm's parameters
 * and wraps each big-integer field in a KeyPart built with 1. It then assembles domain, public and
 * private keys, pairing the two keys in an afs. Going out, it copies key parts back into
 * RSAParameters, zero-padding the private fields to the lengths RSA import expects. It then
 * imports them into a new RSACryptoServiceProvider.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class CryptoKeyConverter
{
	public static X509Certificate ToCertificate(bgz certificate)
	{
		return new X509Certificate(certificate.bzqe());
	}

	public static X509Certificate ToCertificate(torrozo certificate)
	{
		return new X509Certificate(certificate.amjg());
	}

	public static torrozo FromCertificate(X509Certificate certificate)
	{
		return new btr().acnz(certificate.GetRawCertData());
	}

	public static afs ToPrivateDsaKey(DSA dsa)
	{
		return BuildDsaPrivateKey(dsa.ExportParameters(includePrivateParameters: true));
	}

	public static afs BuildDsaPrivateKey(DSAParameters parameters)
	{
		// The DSA seed is optional. Without it the domain is built with a null seed, and Counter
		// is used only together with a seed.
		fxr seed = ((parameters.Seed != null) ? new fxr(parameters.Seed, parameters.Counter) : null);
		ifh domain = new ifh(new KeyPart(1, parameters.P), new KeyPart(1, parameters.Q), new KeyPart(1, parameters.G), seed);
		ng publicKey = new ng(new KeyPart(1, parameters.Y), domain);
		jwv privateKey = new jwv(new KeyPart(1, parameters.X), domain);
		return new afs(publicKey, privateKey);
	}

	public static ng ToPublicDsaKey(DSA dsa)
	{
		return BuildDsaPublicKey(dsa.ExportParameters(includePrivateParameters: false));
	}

	public static ng BuildDsaPublicKey(DSAParameters parameters)
	{
		fxr seed = ((parameters.Seed != null) ? new fxr(parameters.Seed, parameters.Counter) : null);
		ifh domain = new ifh(new KeyPart(1, parameters.P), new KeyPart(1, parameters.Q), new KeyPart(1, parameters.G), seed);
		return new ng(new KeyPart(1, parameters.Y), domain);
	}

	public static afs ToPrivateRsaKey(RSA rsa)
	{
		return BuildRsaPrivateKey(rsa.ExportParameters(includePrivateParameters: true));
	}

	public static afs BuildRsaPrivateKey(RSAParameters parameters)
	{
		KeyPart modulus = new KeyPart(1, parameters.Modulus);
		KeyPart exponent = new KeyPart(1, parameters.Exponent);
		anb publicKey = new anb(false, modulus, exponent);
		// The modulus and exponent KeyPart objects are shared between the public and the private
		// key.
		gym privateKey = new gym(modulus, exponent, new KeyPart(1, parameters.D), new KeyPart(1, parameters.P), new KeyPart(1, parameters.Q), new KeyPart(1, parameters.DP), new KeyPart(1, parameters.DQ), new KeyPart(1, parameters.InverseQ));
		return new afs(publicKey, privateKey);
	}

	public static anb ToPublicRsaKey(RSA rsa)
	{
		return BuildRsaPublicKey(rsa.ExportParameters(includePrivateParameters: false));
	}

	public static anb BuildRsaPublicKey(RSAParameters parameters)
	{
		return new anb(false, new KeyPart(1, parameters.Modulus), new KeyPart(1, parameters.Exponent));
	}

	/// <summary>
	/// Private parameters are always exported, so the algorithm must hold a private key. Any type
	/// other than DSA or RSA raises ArgumentException.
	/// </summary>
	public static afs ToAsymmetricKey(AsymmetricAlgorithm algorithm)
	{
		if (algorithm is DSA)
		{
			return ToPrivateDsaKey((DSA)algorithm);
		}
		if (algorithm is RSA)
		{
			return ToPrivateRsaKey((RSA)algorithm);
		}
		throw new ArgumentException(StringTable.buhs(-1669970585), StringTable.buhs(-1669965171));
	}

	public static RSA ToRsaAlgorithm(anb key)
	{
		return CreateRsa(ToRsaParameters(key));
	}

	public static RSA ToRsaAlgorithmWithCsp(anb key, CspParameters cspParameters)
	{
		return CreateRsa(ToRsaParameters(key), cspParameters);
	}

	public static RSA ToRsaAlgorithm(gym key)
	{
		return CreateRsa(ToRsaParameters(key));
	}

	public static RSA ToRsaAlgorithmWithCsp(gym key, CspParameters cspParameters)
	{
		return CreateRsa(ToRsaParameters(key), cspParameters);
	}

	public static RSA ToRsaAlgorithm(gxd key)
	{
		return CreateRsa(ToRsaParameters(key));
	}

	public static RSA ToRsaAlgorithmWithCsp(gxd key, CspParameters cspParameters)
	{
		return CreateRsa(ToRsaParameters(key), cspParameters);
	}

	public static RSAParameters ToRsaParameters(anb key)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = key.upi().bnvx();
		// When bfkb() is true, the key's second part is treated as the private exponent. It goes
		// into D, padded to the modulus length, and Exponent stays null; otherwise that part is
		// the public Exponent.
		if (key.bfkb())
		{
			result.D = PadToLength(key.upj(), result.Modulus.Length);
		}
		else
		{
			result.Exponent = key.upj().bnvx();
		}
		return result;
	}

	public static RSAParameters ToRsaParameters(gym key)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = key.upi().bnvx();
		result.Exponent = key.biae().bnvx();
		result.P = key.biaf().bnvx();
		result.Q = key.biag().bnvx();
		// RSA import needs D to be as long as Modulus, and DP, DQ and InverseQ as long as the
		// primes. For example, a 256-byte modulus with a 255-byte D gets one leading zero byte.
		result.D = PadToLength(key.upj(), result.Modulus.Length);
		result.DP = PadToLength(key.biah(), result.P.Length);
		result.DQ = PadToLength(key.biai(), result.Q.Length);
		result.InverseQ = PadToLength(key.biaj(), result.Q.Length);
		return result;
	}

	public static RSAParameters ToRsaParameters(gxd key)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = key.bhfc().bnvx();
		result.Exponent = key.bhfd().bnvx();
		result.P = key.bhff().bnvx();
		result.Q = key.bhfg().bnvx();
		result.D = PadToLength(key.bhfe(), result.Modulus.Length);
		result.DP = PadToLength(key.bhfh(), result.P.Length);
		result.DQ = PadToLength(key.bhfi(), result.Q.Length);
		result.InverseQ = PadToLength(key.bhfj(), result.Q.Length);
		return result;
	}

	/// <summary>
	/// The big-endian bytes are left-padded with zeros, which keeps the numeric value. For example,
	/// bytes 05 01 padded to length 4 become 00 00 05 01. An array already of the right length is
	/// returned as is, and a longer one raises ArgumentException.
	/// </summary>
	private static byte[] PadToLength(KeyPart part, int length)
	{
		byte[] array = part.bnvx();
		if (array.Length == length)
		{
			return array;
		}
		if (array.Length > length)
		{
			throw new ArgumentException(StringTable.buhs(-1669965162), StringTable.buhs(-1669965129));
		}
		byte[] padded = new byte[length];
		Array.Copy(array, 0, padded, length - array.Length, array.Length);
		return padded;
	}

	private static RSA CreateRsa(RSAParameters parameters)
	{
		CspParameters cspParameters = new CspParameters();
		// A new Guid in the container name gives each created provider its own key container.
		cspParameters.KeyContainerName = string.Format(StringTable.buhs(-1669965120), Guid.NewGuid());
		RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(cspParameters);
		rsaProvider.ImportParameters(parameters);
		return rsaProvider;
	}

	private static RSA CreateRsa(RSAParameters parameters, CspParameters cspParameters)
	{
		// The caller's CspParameters are used as given, so the key container choice is left to the
		// caller.
		RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(cspParameters);
		rsaProvider.ImportParameters(parameters);
		return rsaProvider;
	}
}
