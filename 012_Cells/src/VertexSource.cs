/// <summary>
/// Describes a rank-2 field whose bounds and unit come from hex strings, and packs intervals of its
/// points into flat word buffers. The constructor sets the bounds, unit, zero origin and rank, and
/// it builds the shared Point2 that Core returns. CreateBuffers copies each interval's lower and
/// upper FieldElement words into one uint array, which a nested VertexData keeps with the interval
/// count.
/// </summary>
internal sealed class VertexSource : Base
{
	protected readonly Point2 sharedState;

	public static readonly BigNumber2 DefaultFormat = FieldElement.Default;

	public VertexSource()
		: base(DefaultFormat)
	{
		sharedState = new Point2(this, null, null);
		LowerBound = CreateBinder(new BigNumber2(1, ByteEncoder2.FromHex(StringPool.Lookup(-188322497))));
		UpperBound = CreateBinder(new BigNumber2(1, ByteEncoder2.FromHex(StringPool.Lookup(-188322316))));
		Unit = new BigNumber2(1, ByteEncoder2.FromHex(StringPool.Lookup(-188322414)));
		Origin = BigNumber2.Zero;
		Rank = 2;
	}

	private static readonly FieldElement2[] defaultElements = new FieldElement2[1]
	{
		new FieldElement(BigNumber2.Zero)
	};

	protected override FieldContext CreateSelf()
	{
		return new VertexSource();
	}

	public override bool IsSupported(int i)
	{
		// Accepts only rank 2, matching the Rank set in the constructor.
		if (i != 2)
		{
			return false;
		}
		return true;
	}

	public BigNumber2 GetFormat()
	{
		return DefaultFormat;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IPoint Core()
	{
		return sharedState;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int ElementCount()
	{
		return DefaultFormat.GetLength();
	}

	public override FieldElement2 CreateBinder(BigNumber2 dimension)
	{
		return new FieldElement(dimension);
	}

	protected internal override IPoint CreatePrimitive(FieldElement2 min, FieldElement2 max, bool islowerbndincl)
	{
		return new Point2(this, min, max, islowerbndincl);
	}

	protected internal override IPoint CreatePrimitiveWithBinders(FieldElement2 min, FieldElement2 max, FieldElement2[] breaks, bool islowerbndincl)
	{
		return new Point2(this, min, max, breaks, islowerbndincl);
	}

	public override Buffers CreateBuffers(IPoint[] p_threeDIntervalsList, int p_offset, int p_count)
	{
		// Uses twelve slots per interval, six for the lower bound and then six for the upper; with
		// p_count 3 the array has 36 entries, and the second interval read fills slots 12 to 23.
		uint[] array = new uint[p_count * 6 * 2];
		int num = 0;
		for (int i = 0; i < p_count; i++)
		{
			IPoint val = p_threeDIntervalsList[p_offset + i];
			// Each bound must be a FieldElement, or the cast throws.
			ArrayOps3.Copy(((FieldElement)val.Lower()).Words, 0, array, num);
			num += 6;
			ArrayOps3.Copy(((FieldElement)val.Upper()).Words, 0, array, num);
			num += 6;
		}
		return new VertexData(this, array, p_count);
	}

	private sealed class VertexData : DataSourceBase
	{
		private readonly VertexSource owner;

		private readonly uint[] values;

		private readonly int count;

		internal VertexData(VertexSource owner, uint[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
