/*
 * Maps an algorithm identifier to a wyi set up through exlr with a KeyContext that carries the
 * random source and a size. Identifiers are tested in a fixed order and the first match wins; most
 * map to 128, 192 or 256 through the private helper, while two build other wyi types, a ubb with
 * 192 and a SessionKeyGenerator with 64.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows;

internal static class CipherFactory
{
	public static wyi CreateCipher(AlgorithmIdentifier2 algorithm, RandomSource random)
	{
		if (yl.zzi.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		if (yl.zzr.bqoy(algorithm))
		{
			return CreateCipher(random, 192);
		}
		if (yl.aaaa.bqoy(algorithm))
		{
			return CreateCipher(random, 256);
		}
		if (CertificateAlgorithmIds.cbyc.bqoy(algorithm))
		{
			ubb generator = new ubb();
			generator.exlr(new KeyContext(random, 192));
			return generator;
		}
		if (gyd.boxz.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		if (gyd.boya.bqoy(algorithm))
		{
			return CreateCipher(random, 192);
		}
		if (gyd.boyb.bqoy(algorithm))
		{
			return CreateCipher(random, 256);
		}
		if (bac.ahae.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		if (ovn.dgeg.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		if (KeyWrapAlgorithmIds.dfno.bqoy(algorithm))
		{
			SessionKeyGenerator sessionKeyGenerator = new SessionKeyGenerator();
			sessionKeyGenerator.exlr(new KeyContext(random, 64));
			return sessionKeyGenerator;
		}
		if (CertificateAlgorithmIds.cbye.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		if (CertificateAlgorithmIds.cbyd.bqoy(algorithm))
		{
			return CreateCipher(random, 128);
		}
		// An identifier matching none of the checks throws, with the identifier's text appended to
		// the message.
		throw new InvalidOperationException(StringTable.cgza(1246139334) + algorithm);
	}

	private static wyi CreateCipher(RandomSource random, int keySize)
	{
		wyi generator = new wyi();
		generator.exlr(new KeyContext(random, keySize));
		return generator;
	}
}
