/// <summary>
/// An ASN.1 object holding four bit-string numbers (anchor, pointA, pointB, inverse) plus three
/// values derived from them. The stream constructor reads the four values in order, then derives
/// offsetAB and offsetAC from anchor.axjo applied to each point's axjp(axid), and derives cross as
/// ModInverse(pointA, pointB). The value constructor throws when the two numbers are equal and
/// swaps them so that pointA is the smaller. It computes inverse as ModInverse(second, first) and
/// derives the other values the same way. Only the four stored numbers are written out, and ToBytes
/// returns null if encoding throws.
/// </summary>
internal sealed class CurveGadget : Asn1Object, ILabeled
{
	private readonly DerBitString anchor;

	private readonly DerBitString pointA;

	private readonly DerBitString pointB;

	private readonly DerBitString inverse;

	private readonly BigNumber offsetAB;

	private readonly BigNumber offsetAC;

	private readonly BigNumber cross;

	public CurveGadget(PeekableStream input)
	{
		anchor = new DerBitString(input);
		pointA = new DerBitString(input);
		pointB = new DerBitString(input);
		inverse = new DerBitString(input);
		offsetAB = anchor.GetBits().axjo(pointA.GetBits().axjp(BigNumber.axid));
		offsetAC = anchor.GetBits().axjo(pointB.GetBits().axjp(BigNumber.axid));
		cross = BigIntegerHelpers.ModInverse(pointA.GetBits(), pointB.GetBits());
	}

	public CurveGadget(BigNumber anchorValue, BigNumber first, BigNumber second)
	{
		int order = first.CompareTo(second);
		if (order >= 0)
		{
			if (order == 0)
			{
				throw new System.ArgumentException(StringTable2.Lookup(-2077972358));
			}
			BigNumber swap = first;
			first = second;
			second = swap;
		}
		anchor = new DerBitString(anchorValue);
		pointA = new DerBitString(first);
		pointB = new DerBitString(second);
		inverse = new DerBitString(BigIntegerHelpers.ModInverse(second, first));
		offsetAB = anchorValue.axjo(first.axjp(BigNumber.axid));
		offsetAC = anchorValue.axjo(second.axjp(BigNumber.axid));
		cross = BigIntegerHelpers.ModInverse(first, second);
	}

	public BigNumber GetDifference()
	{
		return pointA.GetBits().axjn(pointB.GetBits());
	}

	public BigNumber GetAnchor()
	{
		return anchor.GetBits();
	}

	public BigNumber GetPointA()
	{
		return pointA.GetBits();
	}

	public BigNumber GetPointB()
	{
		return pointB.GetBits();
	}

	public BigNumber GetOffsetAB()
	{
		return offsetAB;
	}

	public BigNumber GetOffsetAC()
	{
		return offsetAC;
	}

	public BigNumber GetCross()
	{
		return cross;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Label()
	{
		return StringTable2.Lookup(-2077981620);
	}

	public override byte[] ToBytes()
	{
		try
		{
			return base.ToBytes();
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	public override void WriteChildren(BinaryObjectWriter writer)
	{
		writer.czdj(anchor, pointA, pointB, inverse);
	}
}
