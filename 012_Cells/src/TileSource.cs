/// <summary>
/// Field context whose Default value, FieldElement3.lld, is passed to the base and also gives Size.
/// The constructor builds a context CurvePoint3 with null coordinates. It sets bhhv and bhhw to
/// wrapped FieldElement3 values and bhhx to a BigNumber2, each from bytes that ByteEncoder2.akki
/// makes from pooled strings, then sets bhhy to BigNumber2.anva and bhhz to 2. Only code 2 is
/// reported as supported, and ltv returns a fresh instance. CreateBuffer packs each point's brqz
/// and brra values at four words each, so three points fill 24 words, point i starting at word 8i.
/// </summary>
internal sealed class TileSource : Base
{
	protected readonly CurvePoint3 context;

	public static readonly BigNumber2 Default = FieldElement3.lld;

	private static readonly FieldElement2[] zeroElements = new FieldElement2[] { new FieldElement3(BigNumber2.anva) };

	public TileSource() : base(Default)
	{
		context = new CurvePoint3(this, null, null);
		bhhv = WrapKey(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188345026))));
		bhhw = WrapKey(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188344857))));
		bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188344899)));
		bhhy = BigNumber2.anva;
		bhhz = 2;
	}

	protected override FieldContext ltv()
	{
		return new TileSource();
	}

	public override bool IsSupportedCode(int code)
	{
		return code == 2;
	}

	public BigNumber2 GetDefault()
	{
		return Default;
	}

	public override IPoint Context()
	{
		return context;
	}

	public override int Size()
	{
		return Default.anwa();
	}

	public override FieldElement2 WrapKey(BigNumber2 value)
	{
		return new FieldElement3(value);
	}

	protected internal override IPoint CreateContext(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new CurvePoint3(this, x, y, compressed);
	}

	protected internal override IPoint CreateFullContext(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
	{
		return new CurvePoint3(this, x, y, zs, compressed);
	}

	public override Buffers CreateBuffer(IPoint[] points, int offset, int count)
	{
		uint[] words = new uint[count * 4 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			IPoint point = points[offset + i];
			WordArray.blmf(((FieldElement3)point.brqz()).lle, 0, words, position);
			position += 4;
			WordArray.blmf(((FieldElement3)point.brra()).lle, 0, words, position);
			position += 4;
		}
		return new TileBuffer(this, words, count);
	}
	
	private sealed class TileBuffer : DataSourceBase
	{
		private readonly TileSource owner;
		private readonly uint[] words;
		private readonly int count;
		internal TileBuffer(TileSource owner, uint[] words, int count)
		{
			this.owner = owner;
			this.words = words;
			this.count = count;
		}
	}
	
}
