/// <summary>
/// Sets up point arithmetic over FieldElement7 values. The constructor passes the shared
/// DefaultParams to the base, creates an engine point with null coordinates, and fills the base
/// fields from pooled string constants. Factory overrides create FieldElement7 values and
/// CurvePoint10 points bound to this instance. CreateTransform flattens the coordinates of a run of
/// points into a word table, which BlockTransform wraps along with the point count.
/// </summary>
internal sealed class CipherProvider : Base
{
	public static readonly BigNumber2 DefaultParams;

	protected readonly CurvePoint10 engine;

	private static readonly FieldElement2[] unitElements;

	public CipherProvider()
		: base(DefaultParams)
	{
		engine = new CurvePoint10(this, null, null);
		// The first two constants become field elements through CreateBinding, while the third
		// stays a plain big number.
		bhhv = CreateBinding(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188323769))));
		bhhw = CreateBinding(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188323788))));
		bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188323638)));
		bhhy = BigNumber2.anva;
		bhhz = 2;
	}

	static CipherProvider()
	{
		// This runs before any instance constructor, so the base constructor always receives the
		// assigned DefaultParams.
		DefaultParams = FieldElement7.Order;
		unitElements = new FieldElement2[1]
		{
			new FieldElement7(BigNumber2.anva)
		};
	}

	protected override FieldContext CreateInstance()
	{
		return new CipherProvider();
	}

	public override bool IsValidCode(int code)
	{
		// Only code 2 is accepted.
		if (code == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber2 GetDefaultParameters()
	{
		return DefaultParams;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IPoint GetContext()
	{
		return engine;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetKeySize()
	{
		return DefaultParams.anwa();
	}

	public override FieldElement2 CreateBinding(BigNumber2 value)
	{
		return new FieldElement7(value);
	}

	protected internal override IPoint CreatePair(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new CurvePoint10(this, x, y, compressed);
	}

	protected internal override IPoint CreatePairWithKeys(FieldElement2 x, FieldElement2 y, FieldElement2[] keys, bool compressed)
	{
		return new CurvePoint10(this, x, y, keys, compressed);
	}

	public override Buffers CreateTransform(IPoint[] points, int offset, int count)
	{
		// Ten words per point, five for x and then five for y. For example, count 3 gives 30
		// words, with point i starting at 10*i.
		uint[] table = new uint[count * 5 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			IPoint point = points[offset + i];
			BitVectorOps.bvoy(((FieldElement7)point.brqz()).Words, 0, table, position);
			position += 5;
			BitVectorOps.bvoy(((FieldElement7)point.brra()).Words, 0, table, position);
			position += 5;
		}
		return new BlockTransform(this, table, count);
	}

	private sealed class BlockTransform : DataSourceBase
	{
		private readonly CipherProvider owner;

		private readonly uint[] table;

		private readonly int count;

		internal BlockTransform(CipherProvider owner, uint[] table, int count)
		{
			this.owner = owner;
			this.table = table;
			this.count = count;
		}
	}
}
