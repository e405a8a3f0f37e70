/*
 * Converts keys and certificates between .NET cryptography types and the library's own key
 * records. DSA and RSA objects are exported to DSAParameters or RSAParameters, and each number is
 * wrapped in a BigNumber2. The reverse path copies those numbers back into RSAParameters, padding
 * private fields to fixed lengths, and imports them into a new RSACryptoServiceProvider.
 * Certificates pass both ways as raw certificate bytes.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class KeyConverter
{
	public static X509Certificate CertificateFromBytes(Converter2 x509Cert)
	{
		return new X509Certificate(x509Cert.arxe());
	}

	public static X509Certificate CertificateFromRecord(CertificateData x509Cert)
	{
		return new X509Certificate(x509Cert.GetSourceBytes());
	}

	public static CertificateData ParseCertificate(X509Certificate x509Cert)
	{
		AsnSequenceReader x509CertificateParser = new AsnSequenceReader();
		return x509CertificateParser.ParseBytes(x509Cert.GetRawCertData());
	}

	public static DsaPublicKey ToDsaPublicKey(DSA dsa)
	{
		// Exports only the public parameters, so the private value X is never requested.
		return ToDsaPublicKeyFromParameters(dsa.ExportParameters(includePrivateParameters: false));
	}

	public static DsaPublicKey ToDsaPublicKeyFromParameters(DSAParameters dp)
	{
		// Seed and counter are carried only when the export includes a seed; otherwise validation
		// is null.
		DsaValidationParams validation = ((dp.Seed != null) ? new DsaValidationParams(dp.Seed, dp.Counter) : null);
		return new DsaPublicKey(new BigNumber2(1, dp.Y), new Key(new BigNumber2(1, dp.P), new BigNumber2(1, dp.Q), new BigNumber2(1, dp.G), validation));
	}

	public static KeyPair ToDsaKeyPair(DSA dsa)
	{
		// Exporting private parameters throws a CryptographicException when the key is not
		// exportable.
		return ToDsaKeyPairFromParameters(dsa.ExportParameters(includePrivateParameters: true));
	}

	public static KeyPair ToDsaKeyPairFromParameters(DSAParameters dp)
	{
		DsaValidationParams validation = ((dp.Seed != null) ? new DsaValidationParams(dp.Seed, dp.Counter) : null);
		// A single Key instance holds P, Q and G and is shared by the public key built from Y and
		// the private key built from X.
		Key dsaParameters = new Key(new BigNumber2(1, dp.P), new BigNumber2(1, dp.Q), new BigNumber2(1, dp.G), validation);
		DsaPublicKey result = new DsaPublicKey(new BigNumber2(1, dp.Y), dsaParameters);
		BoundKey dsaPrivateKeyParameters = new BoundKey(new BigNumber2(1, dp.X), dsaParameters);
		return new KeyPair(result, dsaPrivateKeyParameters);
	}

	public static KeyHolder ToRsaPublicKey(RSA rsa)
	{
		return ToRsaPublicKeyFromParameters(rsa.ExportParameters(includePrivateParameters: false));
	}

	public static KeyHolder ToRsaPublicKeyFromParameters(RSAParameters rp)
	{
		return new KeyHolder(false, new BigNumber2(1, rp.Modulus), new BigNumber2(1, rp.Exponent));
	}

	public static KeyPair ToRsaKeyPair(RSA rsa)
	{
		return ToRsaKeyPairFromParameters(rsa.ExportParameters(includePrivateParameters: true));
	}

	public static KeyPair ToRsaKeyPairFromParameters(RSAParameters rp)
	{
		BigNumber2 modulus = new BigNumber2(1, rp.Modulus);
		BigNumber2 publicExponent = new BigNumber2(1, rp.Exponent);
		KeyHolder @public = new KeyHolder(false, modulus, publicExponent);
		CompositeKey3 @private = new CompositeKey3(modulus, publicExponent, new BigNumber2(1, rp.D), new BigNumber2(1, rp.P), new BigNumber2(1, rp.Q), new BigNumber2(1, rp.DP), new BigNumber2(1, rp.DQ), new BigNumber2(1, rp.InverseQ));
		return new KeyPair(@public, @private);
	}

	public static KeyPair ToKeyPair(AsymmetricAlgorithm privateKey)
	{
		// DSA is tested before RSA; a key that is neither throws ArgumentException.
		if (privateKey is DSA)
		{
			return ToDsaKeyPair((DSA)privateKey);
		}
		if (privateKey is RSA)
		{
			return ToRsaKeyPair((RSA)privateKey);
		}
		throw new ArgumentException(StringPool.Lookup(-188468438), StringPool.Lookup(-188468464));
	}

	public static RSA CreateRsaFromPublicKey(KeyHolder rsaKey)
	{
		return CreateRSAProvider(ToRsaParameters(rsaKey));
	}

	public static RSA CreateRsaFromPublicKeyWithCsp(KeyHolder rsaKey, CspParameters csp)
	{
		return CreateRSAProvider(ToRsaParameters(rsaKey), csp);
	}

	public static RSA CreateRsaFromPrivateKey(CompositeKey3 privKey)
	{
		return CreateRSAProvider(ToRsaParametersFromPrivateKey(privKey));
	}

	public static RSA CreateRsaFromPrivateKeyWithCsp(CompositeKey3 privKey, CspParameters csp)
	{
		return CreateRSAProvider(ToRsaParametersFromPrivateKey(privKey), csp);
	}

	public static RSA CreateRsaFromCrtKey(DataSequence privKey)
	{
		return CreateRSAProvider(ToRsaParametersFromCrtKey(privKey));
	}

	public static RSA CreateRsaFromCrtKeyWithCsp(DataSequence privKey, CspParameters csp)
	{
		return CreateRSAProvider(ToRsaParametersFromCrtKey(privKey), csp);
	}

	public static RSAParameters ToRsaParameters(KeyHolder rsaKey)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = rsaKey.abmy().anwf();
		// When bkvb() is true, the second number goes to D, padded to the modulus length, and
		// Exponent stays null; otherwise it goes to Exponent as exported, without padding.
		if (rsaKey.bkvb())
		{
			result.D = ConvertRSAParametersField(rsaKey.abmz(), result.Modulus.Length);
			return result;
		}
		result.Exponent = rsaKey.abmz().anwf();
		return result;
	}

	/// <summary>
	/// Fills Modulus, Exponent, P and Q as exported. It pads D to the modulus length, DP to the
	/// length of P, and DQ and InverseQ to the length of Q, because
	/// RSACryptoServiceProvider.ImportParameters expects those fields at those sizes.
	/// </summary>
	public static RSAParameters ToRsaParametersFromPrivateKey(CompositeKey3 privKey)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = privKey.abmy().anwf();
		result.Exponent = privKey.KeyFirst().anwf();
		result.P = privKey.KeySecond().anwf();
		result.Q = privKey.KeyThird().anwf();
		result.D = ConvertRSAParametersField(privKey.abmz(), result.Modulus.Length);
		result.DP = ConvertRSAParametersField(privKey.KeyFourth(), result.P.Length);
		result.DQ = ConvertRSAParametersField(privKey.KeyFifth(), result.Q.Length);
		result.InverseQ = ConvertRSAParametersField(privKey.KeySixth(), result.Q.Length);
		return result;
	}

	/// <summary>
	/// Reads the sequence first to eighth as modulus, public exponent, D, P, Q, DP, DQ and
	/// InverseQ, padding the private fields the same way as ToRsaParametersFromPrivateKey.
	/// </summary>
	public static RSAParameters ToRsaParametersFromCrtKey(DataSequence privKey)
	{
		RSAParameters result = default(RSAParameters);
		result.Modulus = privKey.GetFirst().anwf();
		result.Exponent = privKey.GetSecond().anwf();
		result.P = privKey.GetFourth().anwf();
		result.Q = privKey.GetFifth().anwf();
		result.D = ConvertRSAParametersField(privKey.GetThird(), result.Modulus.Length);
		result.DP = ConvertRSAParametersField(privKey.GetSixth(), result.P.Length);
		result.DQ = ConvertRSAParametersField(privKey.GetSeventh(), result.Q.Length);
		result.InverseQ = ConvertRSAParametersField(privKey.GetEighth(), result.Q.Length);
		return result;
	}

	/// <summary>
	/// Left-pads with zeros to exactly size bytes, which keeps the big-endian value unchanged: a
	/// 127-byte array with size 128 lands at offsets 1 to 127 and byte 0 is zero. An array longer
	/// than size throws ArgumentException.
	/// </summary>
	private static byte[] ConvertRSAParametersField(BigNumber2 n, int size)
	{
		byte[] array = n.anwf();
		if (array.Length == size)
		{
			return array;
		}
		if (array.Length > size)
		{
			throw new ArgumentException(StringPool.Lookup(-188468251), StringPool.Lookup(-188468230));
		}
		byte[] array2 = new byte[size];
		Array.Copy(array, 0, array2, size - array.Length, array.Length);
		return array2;
	}

	private static RSA CreateRSAProvider(RSAParameters rp)
	{
		CspParameters parameters = new CspParameters();
		// Builds the key container name by formatting a pooled string with a newly generated Guid.
		parameters.KeyContainerName = string.Format(StringPool.Lookup(-188468273), Guid.NewGuid());
		RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(parameters);
		rSACryptoServiceProvider.ImportParameters(rp);
		return rSACryptoServiceProvider;
	}

	private static RSA CreateRSAProvider(RSAParameters rp, CspParameters csp)
	{
		// Uses the caller's CspParameters as given, including any container name set in them.
		RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(csp);
		rSACryptoServiceProvider.ImportParameters(rp);
		return rSACryptoServiceProvider;
	}
}
