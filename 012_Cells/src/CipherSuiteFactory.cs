/// <summary>
/// Describes a curve over the field of order FieldOrder, with coefficient A set to zero and B set
/// to seven. Order is a value ByteEncoder2 decodes from a pooled string; SubgroupOrder is one and
/// Cofactor is two. CopyCurve returns a fresh instance built the same way. Points are
/// ProjectivePoint objects tied to this instance, and Infinity is the point built with null
/// coordinates in the constructor. EncodePoints packs each point's X words and then its Y words,
/// five uint words each, into one array for KeyStream, so 3 points give 30 words. IsZero returns
/// true only for 2.
/// </summary>
internal sealed class CipherSuiteFactory : Base
{
	public static readonly BigNumber2 FieldOrder = FieldElement7.Order;

	private static readonly FieldElement2[] DefaultCoordinates = new FieldElement2[]
	{
		new FieldElement7(BigNumber2.One)
	};

	protected readonly ProjectivePoint recordContext;

	public CipherSuiteFactory()
		: base(FieldOrder)
	{
		this.recordContext = new ProjectivePoint(this, null, null);
		CoefficientA = ToFieldElement(BigNumber2.Zero);
		CoefficientB = ToFieldElement(BigNumber2.ValueOf(7L));
		Order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188344575)));
		SubgroupOrder = BigNumber2.One;
		Cofactor = 2;
	}

	protected override FieldContext CopyCurve()
	{
		return new CipherSuiteFactory();
	}

	public override bool IsZero(int a)
	{
		switch (a)
		{
		case 2:
			return true;
		default:
			return false;
		}
	}

	public BigNumber2 GetDefaultParameters()
	{
		return CipherSuiteFactory.FieldOrder;
	}

	public override IPoint Infinity
	{
		get
		{
			return this.recordContext;
		}
	}

	public override int FieldBitLength
	{
		get
		{
			return CipherSuiteFactory.FieldOrder.BitLength();
		}
	}

	public override FieldElement2 ToFieldElement(BigNumber2 value)
	{
		return new FieldElement7(value);
	}

	protected internal override IPoint CreatePoint(FieldElement2 a, FieldElement2 b, bool compressed)
	{
		return new ProjectivePoint(this, a, b, compressed);
	}

	protected internal override IPoint CreatePointProjective(FieldElement2 a, FieldElement2 b, FieldElement2[] coordinates, bool compressed)
	{
		return new ProjectivePoint(this, a, b, coordinates, compressed);
	}

	public override Buffers EncodePoints(IPoint[] points, int off, int len)
	{
		uint[] array = new uint[len * 5 * 2];
		int i = 0;
		for (int i2 = 0; i2 < len; i2++)
		{
			IPoint point = points[off + i2];
			BitVectorOps.Copy(((FieldElement7)point.XCoord()).Words, 0, array, i);
			i += 5;
			BitVectorOps.Copy(((FieldElement7)point.YCoord()).Words, 0, array, i);
			i += 5;
		}
		return new KeyStream(this, array, len);
	}

	private sealed class KeyStream : DataSourceBase
	{
		private readonly CipherSuiteFactory owner;

		private readonly uint[] values;

		private readonly int count;

		internal KeyStream(CipherSuiteFactory owner, uint[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
