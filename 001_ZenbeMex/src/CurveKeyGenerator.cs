/*
 * Builds key pairs over a curve domain. Configure must run first: it takes the domain either
 * straight from a KeyReaderImpl or from a fixed key-size table, and it stores the random source.
 * CreateKeyPair then draws a private value below the domain's maximum size. It derives the public
 * point through an IPointMapper2 and returns both halves together.
 */
using System;
using System.Text;

internal sealed class CurveKeyGenerator : CipherProviderBase
{
	private readonly System.String curveName;

	private FontSpecKey domain;

	private RandomSource random;

	/// <summary>
	/// The default name comes from the string table; it goes through the same null check and
	/// normalisation as any caller-supplied name.
	/// </summary>
	public CurveKeyGenerator() : this(StringTable.GetString(1246159850))
	{
	}

	public CurveKeyGenerator(System.String name)
	{
		if (name == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1246159841));
		}
		curveName = CurveDefinition.GetCurveName(name);
	}

	public void Configure(BitmapData2 settings)
	{
		KeyReaderImpl reader = settings as KeyReaderImpl;
		if (reader != null)
		{
			domain = reader.GetDomain();
		}
		else
		{
			System.Int32 keySize = settings.GetKeySize();
			ItemKey2 curveKey;
			// Only these six sizes are accepted and any other size throws. For example, 256
			// selects CoreTags.Curve256.
			switch (keySize)
			{
			case 192:
				curveKey = CoreTags.Curve192;
				break;
			case 224:
				curveKey = CurveCatalog.Curve224;
				break;
			case 239:
				curveKey = CoreTags.Curve239;
				break;
			case 256:
				curveKey = CoreTags.Curve256;
				break;
			case 384:
				curveKey = CurveCatalog.Curve384;
				break;
			case 521:
				curveKey = CurveCatalog.Curve521;
				break;
			default:
				throw new CryptoArgumentException(StringTable.GetString(1246159838));
			}
			domain = CurveFactory.GetByKey(curveKey);
		}
		random = ObjectFactory.EnsureDefault(settings.GetRandom());
	}

	public KeyPair3 CreateKeyPair()
	{
		// This relies on domain and random having been set by Configure; before that both fields
		// are null.
		BigNumber2 privateValue = GeneratePrivateValue(domain.GetMaxSize(), random);
		CurveParams parameters = new CurveParams(curveName, privateValue, domain);
		return new KeyPair3(BuildKeyPair(parameters, CreateRandomProvider()), parameters);
	}

	protected IPointMapper2 CreateRandomProvider()
	{
		return new ErrorCorrectionEncoder();
	}

	private static BigNumber2 GeneratePrivateValue(BigNumber2 order, RandomSource source)
	{
		// This is the minimum SumRuns weight, a quarter of the bit length. For a 256-bit order it
		// is 64.
		System.Int32 minWeight = order.BitLength() >> 2;
		BigNumber2 candidate;
		do
		{
			candidate = new BigNumber2(order.BitLength(), source);
		}
		while (candidate.CompareTo(BigNumber2.One) < 0 || candidate.CompareTo(order) >= 0 || SignedRunCodec.SumRuns(candidate) < minWeight);
		return candidate;
	}

	internal static CurvePointSource BuildKeyPair(CurveParams parameters)
	{
		return BuildKeyPair(parameters, new ErrorCorrectionEncoder());
	}

	private static CurvePointSource BuildKeyPair(CurveParams parameters, IPointMapper2 mapper)
	{
		FontSpecKey curveDomain = parameters.GetDomain();
		// The public point is computed from the domain's GetFontFamily value and the private
		// value; the mapper decides how.
		TreeNode4 publicPoint = mapper.MapPoint(curveDomain.GetFontFamily(), parameters.GetPrivateValue());
		return new CurvePointSource(parameters.GetAlgorithmName(), publicPoint, curveDomain);
	}
}
