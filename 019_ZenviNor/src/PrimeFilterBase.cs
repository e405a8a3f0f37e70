/// <summary>
/// Wraps a TriangleLattice and reports its half range and depth as count and limit. Coordinate
/// normalization, wrapping and range checks are forwarded to the lattice. TryAddPrime rejects even
/// numbers. For any other number it passes Log2Floor of the value plus one to TrySetDepth and
/// returns true whatever that call does. IsFixedSize always returns true.
/// </summary>
internal class PrimeFilterBase : VectorOps
{
	protected TriangleLattice sieveBuffer = new TriangleLattice();

	public int GetSieveCount()
	{
		return sieveBuffer.GetHalfRange();
	}

	public int GetSieveLimit()
	{
		return sieveBuffer.GetDepth();
	}

	protected bool TryAddPrime(int number)
	{
		if (number % 2 == 0)
		{
			return false;
		}
		int bits = NumericHelpers.Log2Floor((uint)number) + 1;
		sieveBuffer.TrySetDepth(bits);
		return true;
	}

	protected int GetPrimeAt(int number)
	{
		return sieveBuffer.NormalizeCoordinate(number);
	}

	protected int GetPrimeCount(int number)
	{
		return sieveBuffer.WrapCoordinate(number);
	}

	protected bool HasPrimePair(int index, int bit)
	{
		return sieveBuffer.IsWithinRange(index, bit);
	}

	public override bool IsFixedSize()
	{
		return true;
	}
}
