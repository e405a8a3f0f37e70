/*
 * ToBytes passes straight to aham. RandomBetween returns min when aham reports equal bounds,
 * throws when min is above max, and otherwise draws candidates from the BigNumber random
 * constructor.
 */
using System;

internal sealed class BigNumberHelper
{
	public static byte[] ToBytes(BigNumber value)
	{
		return value.aham();
	}

	public static BigNumber RandomBetween(BigNumber min, BigNumber max, RandomSource2 random)
	{
		int num = min.aham(max);
		if (num >= 0)
		{
			if (num > 0)
			{
				throw new ArgumentException("'min' may not be greater than 'max'");
			}
			return min;
		}
		if (min.ahak() > max.ahak() / 2)
		{
			return RandomBetween(BigNumber.agzk, max.ahar(min), random).ahag(min);
		}
		// Up to 1000 draws are tried before falling back to the offset draw below.
		for (int i = 0; i < 1000; i++)
		{
			BigNumber candidate = new BigNumber(max.ahak(), random);
			if (candidate.aham(min) >= 0 && candidate.aham(max) <= 0)
			{
				return candidate;
			}
		}
		return new BigNumber(max.ahar(min).ahak() - 1, random).ahag(min);
	}
}
