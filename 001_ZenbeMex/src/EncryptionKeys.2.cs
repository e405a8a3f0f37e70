/*
 * Classifies a CertificateChain by its algorithm object. The RSA checks compare that object
 * against fixed identifiers. MatchesEncryptionType accepts only the RsaSsaPss identifier, and then
 * only if its encoded parameters equal one of six byte arrays built once in the static
 * constructor. Those arrays cover SHA-256, SHA-384 and SHA-512 with MGF1, each built both with and
 * without an explicit empty-buffer parameter. Codes 9, 10 and 11 select the three hashes in that
 * order.
 */
using System;

using ZenbeMex;
using ZenbeMex.Saving;

internal abstract class EncryptionKeys
{
	protected EncryptionKeys()
	{
	}

	public static bool IsProtectedFormat(CertificateChain d)
	{
		ResourceKey2 x = d.GetCertificate();
		// True for either of two identifiers, whereas IsStrongEncryption below accepts only the
		// first one.
		return Algorithms.RsaEncryption.IsSameAs(x) || DateTypes.RsaKey.IsSameAs(x);
	}

	public static bool MatchesEncryptionType(short d, CertificateChain o)
	{
		ResourceKey2 x = o.GetCertificate();
		if (!Algorithms.RsaSsaPss.IsSameAs(x))
		{
			return false;
		}
		NodeBase2 parameters = o.GetIntermediate();
		// With absent or empty parameters, codes 9–11 are accepted without any byte comparison,
		// and every other code is rejected.
		if (parameters == null || parameters is EmptyBufferFactory)
		{
			if (d >= 9 && d <= 11)
			{
				return true;
			}
			return false;
		}
		byte[] y;
		// Any failure while encoding the parameters counts as no match instead of propagating.
		try
		{
			y = parameters.ToContentInfo().GetEncoded(StringTable2.Lookup(-2077904491));
		}
		catch (Exception)
		{
			return false;
		}
		byte[] expected;
		byte[] expectedWithNull;
		switch (d)
		{
			case 9:
				expected = firstParameters;
				expectedWithNull = firstParametersWithNull;
				break;
			case 10:
				expected = secondParameters;
				expectedWithNull = secondParametersWithNull;
				break;
			case 11:
				expected = thirdParameters;
				expectedWithNull = thirdParametersWithNull;
				break;
			default:
				return false;
		}
		// The plain encoding is tried first, then the with-null form. For example, d = 10 is
		// compared with secondParameters and then secondParametersWithNull.
		if (!ByteArrayHelper.AreEqual(expected, y))
		{
			return ByteArrayHelper.AreEqual(expectedWithNull, y);
		}
		return true;
	}

	public static bool IsStrongEncryption(CertificateChain d)
	{
		ResourceKey2 x = d.GetCertificate();
		return Algorithms.RsaEncryption.IsSameAs(x);
	}

	static EncryptionKeys()
	{
		HeaderBlock trailer;
		CertificateChain firstHash = new CertificateChain(CipherSuites.Sha256);
		CertificateChain secondHash = new CertificateChain(CipherSuites.Sha384);
		CertificateChain thirdHash = new CertificateChain(CipherSuites.Sha512);
		CertificateChain firstHashWithNull = new CertificateChain(CipherSuites.Sha256, EmptyBufferFactory.Instance);
		CertificateChain secondHashWithNull = new CertificateChain(CipherSuites.Sha384, EmptyBufferFactory.Instance);
		CertificateChain thirdHashWithNull = new CertificateChain(CipherSuites.Sha512, EmptyBufferFactory.Instance);
		HeaderBlock firstLength;
		HeaderBlock secondLength;
		HeaderBlock thirdLength;
		CertificateChain firstMask = new CertificateChain(Algorithms.Mgf1, firstHash);
		CertificateChain secondMask = new CertificateChain(Algorithms.Mgf1, secondHash);
		CertificateChain thirdMask = new CertificateChain(Algorithms.Mgf1, thirdHash);
		CertificateChain firstMaskWithNull = new CertificateChain(Algorithms.Mgf1, firstHashWithNull);
		CertificateChain secondMaskWithNull = new CertificateChain(Algorithms.Mgf1, secondHashWithNull);
		CertificateChain thirdMaskWithNull = new CertificateChain(Algorithms.Mgf1, thirdHashWithNull);
		// Each hash gets its own length block, while the same default trailer is shared by all six
		// encodings.
		firstLength = new HeaderBlock(ByteLengthHelper.Get(4));
		secondLength = new HeaderBlock(ByteLengthHelper.Get(5));
		thirdLength = new HeaderBlock(ByteLengthHelper.Get(6));
		trailer = HeaderBlock.DefaultValue;
		// The six arrays are encoded with the same encoding name that MatchesEncryptionType uses,
		// so byte equality is meaningful. An IOException here is rethrown as
		// InvalidOperationException with only the message, which makes type initialization fail.
		try
		{
			firstParameters = new ArgumentAccessor(firstHash, firstMask, firstLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
			secondParameters = new ArgumentAccessor(secondHash, secondMask, secondLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
			thirdParameters = new ArgumentAccessor(thirdHash, thirdMask, thirdLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
			firstParametersWithNull = new ArgumentAccessor(firstHashWithNull, firstMaskWithNull, firstLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
			secondParametersWithNull = new ArgumentAccessor(secondHashWithNull, secondMaskWithNull, secondLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
			thirdParametersWithNull = new ArgumentAccessor(thirdHashWithNull, thirdMaskWithNull, thirdLength, trailer).GetEncoded(StringTable2.Lookup(-2077904491));
		}
		catch (System.IO.IOException ex)
		{
			throw new System.InvalidOperationException(ex.Message);
		}
	}

	private static readonly byte[] firstParameters;

	private static readonly byte[] secondParameters;

	private static readonly byte[] thirdParameters;

	private static readonly byte[] firstParametersWithNull;

	private static readonly byte[] secondParametersWithNull;

	private static readonly byte[] thirdParametersWithNull;
}
