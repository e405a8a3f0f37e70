/*
 * Pairs a loj signer record with an IPathResolver and turns each phj entry from its crcp() into a
 * SignatureVerifier2 bound to that resolver. The constructors and Create overloads that take no
 * resolver use PropertyRegistry.Instance.
 */
using System;
using System.IO;

internal sealed class SignerDigestSet
{
	public SignerDigestSet(loj d)
		: this(d, (IPathResolver)PropertyRegistry.Instance)
	{
	}

	[Obsolete("Use constructor taking 'IDigestAlgorithmFinder' instead")]
	public SignerDigestSet(loj d, ResolverAdapter e)
		: this(d, (IPathResolver)e)
	{
	}

	public SignerDigestSet(loj d, IPathResolver e)
	{
		this.signerInfo = d;
		this.resolver = e;
	}

	public static SignerDigestSet Create(qlm d)
	{
		return SignerDigestSet.Create(d, (IPathResolver)PropertyRegistry.Instance);
	}

	public static SignerDigestSet Create(qlm d, IPathResolver e)
	{
		// Accepts only a qlm whose dpxp() is exactly 24; any other value throws ArgumentException
		// with that value appended to the message.
		if (!SignerDigestSet.IsValidKeyLength(d.dpxp()))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077971199) + d.dpxp().ToString());
		}
		return new SignerDigestSet(loj.crcn(d.dpxo()), e);
	}

	public static bool IsValidKeyLength(int d)
	{
		return 24 == d;
	}

	public loj GetSigners()
	{
		return this.signerInfo;
	}

	/// <summary>
	/// Builds a new array on every call, holding one verifier per entry in the same order.
	/// </summary>
	public SignatureVerifier2[] GetDigests()
	{
		return Array.ConvertAll<phj, SignatureVerifier2>(this.signerInfo.crcp(), new Converter<phj, SignatureVerifier2>(this.CreateVerifier));
	}

	private SignatureVerifier2 CreateVerifier(phj d)
	{
		return new SignatureVerifier2(this.resolver, d);
	}

	private readonly loj signerInfo;

	private readonly IPathResolver resolver;
}
