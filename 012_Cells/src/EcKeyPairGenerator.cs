/*
 * Generates elliptic-curve key pairs. SetSource chooses the curve domain and the random source,
 * and BuildResult then draws a private scalar and multiplies the base point by it. SetSource must
 * run first, because BuildResult reads the fields it sets. The curve comes either directly from a
 * CurveKeyInfo or from an integer looked up in a fixed table of curve identifiers.
 */
using System;
using System.Data;
sealed class EcKeyPairGenerator : BuilderBase
{
	private readonly string algorithm;

	private CurveParameters2 domainParameters;

	private ObjectIdentifier curveOid;

	private RandomSource3 random;

	public EcKeyPairGenerator(string plainTextParam)
	{
		if (plainTextParam == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188392134));
		}
		// Stores the name as returned by KeyedAlgorithmBase.aueb, not the raw argument.
		algorithm = KeyedAlgorithmBase.aueb(plainTextParam);
	}

	public void SetSource(BitLayout inputCorValueParam)
	{
		if ((object)inputCorValueParam is CurveKeyInfo)
		{
			CurveKeyInfo keyInfo = (CurveKeyInfo)(object)inputCorValueParam;
			curveOid = keyInfo.akaf();
			domainParameters = keyInfo.akae();
		}
		else
		{
			// Each supported value maps to exactly one identifier, and any other value throws
			// UnsupportedCurveException.
			int num = inputCorValueParam.ajgr();
			ObjectIdentifier oid;
			switch (num)
			{
			case 192:
				oid = PropertyPathTable.PathRootFourTwoOne;
				break;
			case 224:
				oid = LabelSet.Label26;
				break;
			case 239:
				oid = PropertyPathTable.PathRootFourTwoFour;
				break;
			case 256:
				oid = PropertyPathTable.PathRootFourTwoSeven;
				break;
			case 384:
				oid = LabelSet.Label27;
				break;
			case 521:
				oid = LabelSet.Label28;
				break;
			default:
				throw new UnsupportedCurveException(StringPool.Lookup(-188392177));
			}
			KeyDescriptor descriptor = GetCurveDomain(oid);
			curveOid = oid;
			domainParameters = new CurveParameters2(descriptor.GetKeyData(), descriptor.GetIdentity2(), descriptor.GetPrimaryOid(), descriptor.GetSecondaryOid(), descriptor.GetBytes());
		}
		// If the source supplies no random generator, a new RandomSource3 is used instead.
		random = inputCorValueParam.ajgq();
		if (random == null)
		{
			random = new RandomSource3();
		}
	}

	public KeyPair BuildResult()
	{
		BigNumber2 order = domainParameters.cagz();
		// This is the smallest BigMath.kvg value a candidate may have, a quarter of order.anwa();
		// for example, anwa() of 256 gives 64.
		int num = order.anwa() >> 2;
		BigNumber2 candidate;
		while (true)
		{
			candidate = new BigNumber2(order.anwa(), (Random)random);
			// A candidate is kept only if it is at least BigNumber2.anva, below the order and
			// meets the kvg threshold; otherwise a fresh one is drawn.
			if (candidate.anwc(BigNumber2.anva) >= 0 && candidate.anwc(order) < 0 && BigMath.kvg(candidate) >= num)
			{
				break;
			}
		}
		IPoint point = CreateMultiplier().pau(domainParameters.cagy(), candidate);
		// With a known identifier, both keys carry the identifier; otherwise both carry the full
		// domain parameters.
		if (curveOid != null)
		{
			return new KeyPair(new KeyedAlgorithm(algorithm, point, curveOid), new Endpoint(algorithm, candidate, curveOid));
		}
		return new KeyPair(new KeyedAlgorithm(algorithm, point, domainParameters), new Endpoint(algorithm, candidate, domainParameters));
	}

	protected IProviderFactory CreateMultiplier()
	{
		return new BchEncoder();
	}

	internal static KeyDescriptor GetCurveDomain(ObjectIdentifier referEcdhKeyParam)
	{
		// CurveRegistry is checked first, and CurveCatalog is consulted only when the registry
		// returns null.
		KeyDescriptor descriptor = CurveRegistry.bsat(referEcdhKeyParam);
		if (descriptor == null)
		{
			descriptor = CurveCatalog.bvdw(referEcdhKeyParam);
		}
		return descriptor;
	}

	internal static KeyedAlgorithm ConvertToKeyPair(Endpoint ephKeyParam)
	{
		CurveParameters2 parameters = ephKeyParam.auec();
		// Recomputes the public point from the private scalar ztk(), using the same multiplier as
		// BuildResult.
		IPoint point = new BchEncoder().pau(parameters.cagy(), ephKeyParam.ztk());
		if (ephKeyParam.aued() != null)
		{
			return new KeyedAlgorithm(ephKeyParam.aueb(), point, ephKeyParam.aued());
		}
		return new KeyedAlgorithm(ephKeyParam.aueb(), point, parameters);
	}
}
