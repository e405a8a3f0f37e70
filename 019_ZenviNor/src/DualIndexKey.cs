/// <summary>
/// Compares two int indexes and four ushort channels as one value. Equals rejects null, accepts the
/// same reference, and requires exactly the same runtime type before MatchesKey checks all six
/// fields. GetHashCode folds the same six fields, so keys equal under Equals always hash alike.
/// </summary>
internal sealed class DualIndexKey : RecordBase7
{
	private int indexA;

	private int indexB;

	private ushort channelA;

	private ushort channelB;

	private ushort channelC;

	private ushort channelD;

	internal int GetIndexA()
	{
		return indexA;
	}

	internal void SetIndexA(int value)
	{
		indexA = value;
	}

	internal int GetIndexB()
	{
		return indexB;
	}

	internal void SetIndexB(int value)
	{
		indexB = value;
	}

	internal ushort GetChannelA()
	{
		return channelA;
	}

	internal void SetChannelA(ushort value)
	{
		channelA = value;
	}

	internal ushort GetChannelB()
	{
		return channelB;
	}

	internal void SetChannelB(ushort value)
	{
		channelB = value;
	}

	internal ushort GetChannelC()
	{
		return channelC;
	}

	internal void SetChannelC(ushort value)
	{
		channelC = value;
	}

	internal ushort GetChannelD()
	{
		return channelD;
	}

	internal void SetChannelD(ushort value)
	{
		channelD = value;
	}

	protected bool MatchesKey(DualIndexKey other)
	{
		if (indexA == other.indexA && indexB == other.indexB && channelA == other.channelA && channelB == other.channelB && channelC == other.channelC)
		{
			return channelD == other.channelD;
		}
		return false;
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (other.GetType() != GetType())
		{
			return false;
		}
		return MatchesKey((DualIndexKey)other);
	}

	public override int GetHashCode()
	{
		// Each step multiplies the running value by 397 and XORs in the next field, wrapping on
		// overflow in the default unchecked context. For indexA 1 and indexB 2, the first step
		// gives 397 ^ 2 = 399.
		return (((((((((indexA * 397) ^ indexB) * 397) ^ channelA.GetHashCode()) * 397) ^ channelB.GetHashCode()) * 397) ^ channelC.GetHashCode()) * 397) ^ channelD.GetHashCode();
	}
}
