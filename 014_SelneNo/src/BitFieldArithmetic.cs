/// <summary>
/// Fixed-width integer arithmetic for a field of the given bit width: the constructor derives a
/// mask of 2^bits−1 (8 bits gives 255), ComputeSecond sign-extends the low bits, ComputeRange adds
/// modulo 2^bits, and ComputeLast clamps to 0..mask.
/// </summary>
internal sealed class BitFieldArithmetic : PathFactoryBase
{
	public BitFieldArithmetic(int bits)
	{
		SetKeyC(0);
		SetKeyE(bits);
		SetKeyD(bits);
		SetKeyB(1 << GetKeyE());
		SetKeyA(GetKeyB() - 1);
		SetKeyF(2 * (bits + System.Math.Max(8, bits)));
		SetKeyG(64);
	}

public override int ComputeFirst(int value)
	{
		return ComputeSecond(value);
	}

public override bool TestPair(int first, int second)
	{
		return first == second;
	}

public override int ComputeSecond(int value)
	{
		return value << 32 - GetKeyE() >> 32 - GetKeyE();
	}

public override int ComputeRange(int first, int second)
	{
		return GetKeyA() & first + second;
	}

public override int ComputeLast(int value)
	{
		if ((value & GetKeyA()) == value)
		{
			return value;
		}
		return ~(value >> 31) & GetKeyA();
	}
}
