/*
 * Produces and checks elliptic-curve signatures as (r, s) pairs, with every value reduced modulo
 * the curve order. Initialize must run first. It fixes the mode and stores either private-key
 * parameters with a random source, for signing, or public-point parameters, for verification.
 * Encrypt and Verify each throw when called in the other mode.
 */
using System;

internal sealed class EllipticCurveCipher : ITokenRegistry
{
	private CurveDefinition curve;

	private RandomSource random;

	private bool forSigning;

	public string CurveName()
	{
		return curve.dyav();
	}

	public void Initialize(bool forSigning, ICipherParameters2 parameters)
	{
		this.forSigning = forSigning;
		if (forSigning)
		{
			// A WrappedSource supplies both the random source and the inner parameters; without
			// one, a default random source is created.
			if (parameters is WrappedSource wrapped)
			{
				random = wrapped.GetOptions();
				parameters = wrapped.GetInnerSource();
			}
			else
			{
				random = ObjectFactory.CreateDefault();
			}
			if (parameters is CurveParams curveParams)
			{
				curve = curveParams;
				return;
			}
			throw new DocumentException3("The manager object must be a Gost28147Mode instance when encryption is used.");
		}
		if (!(parameters is CurvePointSource pointSource))
		{
			throw new DocumentException3("The manager object must be a TlsCipherSuiteManager instance when decryption is used.");
		}
		curve = pointSource;
	}

	public BigNumber2 Token()
	{
		return curve.dyaw().GetMaxSize();
	}

	public BigNumber2[] Encrypt(byte[] message)
	{
		if (!forSigning)
		{
			throw new InvalidOperationException("Use Decrypt method in decrypt mode.");
		}
		BigNumber2 messageValue = new BigNumber2(1, message, false);
		FontSpecKey parameters = curve.dyaw();
		BigNumber2 order = parameters.GetMaxSize();
		BigNumber2 privateValue = ((CurveParams)curve).eriy();
		IPointMapper2 mapper = CreateRandomSource();
		BigNumber2 k;
		BigNumber2 r;
		BigNumber2 s;
		// Draws a fresh k until k, r and s are all nonzero, so the loop ends only when it has a
		// usable pair.
		while (true)
		{
			k = BigMath.cqiz(order.eugp(), random);
			if (k.eugz() == 0)
			{
				continue;
			}
			r = mapper.MapPoint(parameters.GetFontFamily(), k).bknj().bkna().aecy()
				.eugp(order);
			if (r.eugz() == 0)
			{
				continue;
			}
			s = k.euha(messageValue).eugl(privateValue.euha(r)).eugp(order);
			if (s.eugz() != 0)
			{
				break;
			}
		}
		return new BigNumber2[2] { r, s };
	}

	public bool Verify(byte[] message, BigNumber2 r, BigNumber2 s)
	{
		if (forSigning)
		{
			throw new InvalidOperationException("Use Validate method in decrypt mode.");
		}
		BigNumber2 messageValue = new BigNumber2(1, message, false);
		BigNumber2 order = curve.dyaw().GetMaxSize();
		// r and s must each lie from BigNumber2.eufq up to, but not including, the order. Anything
		// else is rejected before any point arithmetic.
		if (r.CompareTo(BigNumber2.eufq) < 0 || r.CompareTo(order) >= 0)
		{
			return false;
		}
		if (s.CompareTo(BigNumber2.eufq) < 0 || s.CompareTo(order) >= 0)
		{
			return false;
		}
		BigNumber2 inverse = BigMath.cqja(order, messageValue);
		BigNumber2 z1 = s.euha(inverse).eugp(order);
		BigNumber2 z2 = order.euhc(r).euha(inverse).eugp(order);
		TreeNode4 generator = curve.dyaw().GetFontFamily();
		TreeNode4 publicPoint = ((CurvePointSource)curve).aiyv();
		TreeNode4 point = FontResolver.bqcj(generator, z1, publicPoint, z2).bknj();
		// If bknk() is true on the combined point, the check fails. Otherwise the point's mapped
		// coordinate, reduced modulo the order, must equal r.
		if (point.bknk())
		{
			return false;
		}
		return point.bkna().aecy().eugp(order).Equals(r);
	}

	protected IPointMapper2 CreateRandomSource()
	{
		return new ErrorCorrectionEncoder();
	}
}
