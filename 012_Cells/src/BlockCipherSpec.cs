/*
 * Configures a field context from fixed big-number constants parsed from pooled strings, creating
 * its field elements as jcs and its points as CurvePoint7. The constructor builds a stateHolder
 * point with no coordinates, which Context returns. CreateState packs the two coordinates of a run
 * of points into one uint table wrapped in a BlockState.
 */
using System.Security.Cryptography;

sealed class BlockCipherSpec : Base
{
    public static readonly BigNumber2 DefaultValue = jcs.bvju;

    private static readonly BigNumber2 parameterA = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188355286)));

    private static readonly BigNumber2 parameterB = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188355085)));

    private static readonly FieldElement2[] elements = {
        new jcs(BigNumber2.anva),
        new jcs(BlockCipherSpec.parameterA)
    };

	protected readonly CurvePoint7 stateHolder;

	public BlockCipherSpec()
		: base(BlockCipherSpec.DefaultValue)
	{
		this.stateHolder = new CurvePoint7(this, null, null);
		this.bhhv = this.CreateOid(BlockCipherSpec.parameterA);
		this.bhhw = this.CreateOid(BlockCipherSpec.parameterB);
		this.bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188355219)));
		this.bhhy = BigNumber2.anvy(8L);
		this.bhhz = 4;
	}

	protected override FieldContext CreateInstance()
	{
		return new BlockCipherSpec();
	}

	public override bool IsValidBlockSize(int size)
	{
		// Only a size of 4 is accepted, the same value the constructor stores in bhhz.
		return size switch
		{
			4 => true,
			_ => false,
		};
	}

	public BigNumber2 GetBaseOid()
	{
		return BlockCipherSpec.DefaultValue;
	}

	public override IPoint Context()
	{
		return this.stateHolder;
	}

	public override int KeySize()
	{
		return BlockCipherSpec.DefaultValue.anwa();
	}

	public override FieldElement2 CreateOid(BigNumber2 value)
	{
		return new jcs(value);
	}

	protected internal override IPoint CreateContext(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new CurvePoint7(this, x, y, compressed);
	}

	protected internal override IPoint CreateContextWithSet(FieldElement2 x, FieldElement2 y, FieldElement2[] set, bool compressed)
	{
		return new CurvePoint7(this, x, y, set, compressed);
	}

	public override Buffers CreateState(IPoint[] points, int offset, int count)
	{
		// Each point takes 16 words, 8 for brqz then 8 for brra. For example, count 2 fills 32
		// words, with point i starting at 16 times i. Both coordinates must be jcs or the cast
		// throws.
		uint[] table = new uint[count * 8 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			IPoint point = points[offset + i];
			ArrayHelper2.alps(((jcs)point.brqz()).bvjw, 0, table, position);
			position += 8;
			ArrayHelper2.alps(((jcs)point.brra()).bvjw, 0, table, position);
			position += 8;
		}
		return new BlockState(this, table, count);
	}

	/// <summary>
	/// Keeps the owner, the packed table and the point count together.
	/// </summary>
	private sealed class BlockState : DataSourceBase
	{
		private readonly BlockCipherSpec owner;

		private readonly uint[] table;

		private readonly int count;

		internal BlockState(BlockCipherSpec owner, uint[] table, int count)
		{
			this.owner = owner;
			this.table = table;
			this.count = count;
		}
	}
}
