/*
 * Signs messages and checks signatures with a curve-based key, producing or accepting a pair of
 * big numbers. Initialize must run first: it fixes the direction, stores the key and, for signing,
 * a random source. After that Encrypt works only in signing mode and Verify only in verifying
 * mode. Both hash the message with ByteUtil.mhc and reduce their values by the value from
 * key.auec().cagz().
 */
using System;

internal sealed class CipherEngine3 : efp, HeaderFormat
{
	private KeyedAlgorithmBase key;

	private RandomSource3 random;

	private bool signing;

	public string Label()
	{
		return key.aueb();
	}

	public void Initialize(bool forSigning, CipherParameters pubKey)
	{
		signing = forSigning;
		if (forSigning)
		{
			// A wrapper supplies both the random source and the actual key; without one, a new
			// RandomSource3 is used.
			if (pubKey is AuthOptionsWrapper)
			{
				AuthOptionsWrapper wrapper = (AuthOptionsWrapper)pubKey;
				random = wrapper.zbb();
				pubKey = wrapper.zbc();
			}
			else
			{
				random = new RandomSource3();
			}
			if (!(pubKey is Endpoint))
			{
				throw new CryptoException(StringPool.Lookup(-188368919));
			}
			key = (Endpoint)pubKey;
		}
		else
		{
			if (!(pubKey is KeyedAlgorithm))
			{
				throw new CryptoException(StringPool.Lookup(-188368941));
			}
			key = (KeyedAlgorithm)pubKey;
		}
	}

	public BigNumber2 PublicValue()
	{
		return key.auec().cagz();
	}

	public BigNumber2[] Encrypt(byte[] message)
	{
		if (!signing)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369023));
		}
		byte[] array = ByteUtil.mhc(message);
		BigNumber2 hash = new BigNumber2(1, array);
		CurveParameters2 parameters = key.auec();
		BigNumber2 order = parameters.cagz();
		BigNumber2 privateValue = ((Endpoint)key).ztk();
		BigNumber2 other = null;
		IProviderFactory multiplier = CreateGenerator();
		BigNumber2 k;
		BigNumber2 r;
		// Draws a new k until k, r and the second value are all nonzero, so neither half of the
		// returned pair is zero.
		do
		{
			k = new BigNumber2(order.anwa(), random);
		}
		while (k.anwl() == 0 || (r = multiplier.pau(parameters.cagy(), k).brrd().brqv().lli()
			.anwa(order)).anwl() == 0 || (other = k.anwk(hash).anvv(privateValue.anwk(r)).anwa(order)).anwl() == 0);
		return new BigNumber2[2] { r, other };
	}

	public bool Verify(byte[] message, BigNumber2 w, BigNumber2 sig)
	{
		if (signing)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369309));
		}
		byte[] array = ByteUtil.mhc(message);
		BigNumber2 hash = new BigNumber2(1, array);
		BigNumber2 order = key.auec().cagz();
		// Both values must lie between BigNumber2.anva and the order (the order itself excluded);
		// out-of-range input returns false and does not throw.
		if (w.anwc(BigNumber2.anva) < 0 || w.anwc(order) >= 0)
		{
			return false;
		}
		if (sig.anwc(BigNumber2.anva) < 0 || sig.anwc(order) >= 0)
		{
			return false;
		}
		BigNumber2 inverse = hash.anwg(order);
		BigNumber2 z1 = sig.anwk(inverse).anwa(order);
		BigNumber2 z2 = order.anwn(w).anwk(inverse).anwa(order);
		// The nm.nck result is rejected when brre() holds; otherwise its coordinate, reduced by
		// the order, must equal w.
		IPoint point = nm.nck(key.auec().cagy(), z1, ((KeyedAlgorithm)key).GetKey(), z2).brrd();
		if (point.brre())
		{
			return false;
		}
		return point.brqv().lli().anwa(order).Equals(w);
	}

	protected IProviderFactory CreateGenerator()
	{
		return new BchEncoder();
	}
}
