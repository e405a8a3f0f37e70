using System;

/// <summary>
/// Public key that uses a CryptoPro parameter set.
/// </summary>
internal sealed class CryptoProPublicKey : EntropySource
{

	/// <summary>
	/// When built from a parameter set, this holds the prime, subgroup order and generator, in that
	/// order.
	/// </summary>
	private readonly ThreeValueKey publicKeyParams;
	private readonly ObjectIdentifier publicKeyParamSet;

	/// <summary>
	/// Creates the key from explicit parameters.
	/// </summary>
	/// <param name="random">The random source</param>
	/// <param name="publicKeyParams">The public key parameters</param>
	public CryptoProPublicKey(RandomSource2 random, ThreeValueKey publicKeyParams) : base(random, publicKeyParams.FirstValue().GetBitLength() - 1)
	{
		// The base receives one less than the bit length of the first value, which is the prime
		// when built from a parameter set. For example, a 1024-bit value gives 1023.
		this.publicKeyParams = publicKeyParams;
	}

	/// <summary>
	/// Creates the key from a parameter set identifier.
	/// </summary>
	/// <param name="random">The random source</param>
	/// <param name="publicKeyParamSet">The parameter set identifier</param>
	public CryptoProPublicKey(RandomSource2 random, ObjectIdentifier publicKeyParamSet) : this(random, LookupParameters(publicKeyParamSet))
	{
		// Set only by this constructor, so keys built from explicit parameters return null from
		// GetPublicKeyParamSet.
		this.publicKeyParamSet = publicKeyParamSet;
	}

	/// <summary>
	/// Get the public key parameters.
	/// </summary>
	/// <returns>The public key parameters</returns>
	public ThreeValueKey GetPublicKeyParams() { return publicKeyParams; }

	/// <summary>
	/// Get the public key parameter set identifier.
	/// </summary>
	/// <returns>The parameter set identifier</returns>
	public ObjectIdentifier GetPublicKeyParamSet() { return publicKeyParamSet; }


	private static ThreeValueKey LookupParameters(ObjectIdentifier publicKeyParamSet)
	{
		// The null check lives in the static lookup because it runs in the constructor
		// initializer, before any constructor body.
		if (publicKeyParamSet == null)
			throw new ArgumentNullException("publicKeyParamSet");
		Gost3410Parameters parameters = OidRegistry2.GetByOid(publicKeyParamSet);
		// Unknown OIDs fail here with ArgumentException and produce no key.
		if (parameters == null)
			throw new ArgumentException("OID is not a valid CryptoPro public key parameter set", "publicKeyParamSet");
		return new ThreeValueKey(parameters.GetPrime(), parameters.GetSubgroupOrder(), parameters.GetGenerator());
	}
}
