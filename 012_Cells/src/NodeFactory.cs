/// <summary>
/// Sets up curve-style field parameters: coefficient A is zero, B is seven, the order is decoded
/// from a pooled string, the cofactor is one and the coordinate system is 2, the only one IsPair
/// accepts. Keys wrap into KeyItem elements, and points are built as NodeElement objects over this
/// factory. Root is a point with null coordinates, and Layout returns it. Count reports the bit
/// length of DefaultKey. PackPoints reads points offset to offset+length-1 and casts each X and Y
/// to KeyItem. It copies their words into one flat uint array, advancing 8 slots per coordinate, so
/// each point takes 16 slots. The array and the point count then go into a PointBuffer.
/// </summary>
internal sealed class NodeFactory : Base
{
	protected readonly NodeElement Root;

	public static readonly BigNumber2 DefaultKey = KeyItem.Modulus;

	private static readonly FieldElement2[] DefaultValues = new FieldElement2[]
	{
		new KeyItem(BigNumber2.One)
	};

	public NodeFactory() : base(NodeFactory.DefaultKey)
	{
		this.Root = new NodeElement(this, null, null);
		this.CoefficientA = this.WrapKey(BigNumber2.Zero);
		this.CoefficientB = this.WrapKey(BigNumber2.ValueOf(7L));
		this.Order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188325673)));
		this.Cofactor = BigNumber2.One;
		this.CoordinateSystem = 2;
	}

	protected override FieldContext CreateFactory()
	{
		return new NodeFactory();
	}

	public override bool IsPair(int coordinateSystem)
	{
		int num = coordinateSystem;
		if (num == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber2 GetDefaultKey()
	{
		return NodeFactory.DefaultKey;
	}

	public override IPoint Layout()
	{
		NodeFactory factory = this;
		return factory.Root;
	}

	public override int Count()
	{
		return NodeFactory.DefaultKey.GetBitLength();
	}

	public override FieldElement2 WrapKey(BigNumber2 key)
	{
		BigNumber2 rhs = key;
		return new KeyItem(rhs);
	}

	protected internal override IPoint CreateNode(FieldElement2 first, FieldElement2 second, bool compressed)
	{
		NodeFactory factory = this;
		FieldElement2 rhs = first;
		FieldElement2 rhs2 = second;
		return new NodeElement(factory, rhs, rhs2, compressed);
	}

	protected internal override IPoint CreateNodeWithChildren(FieldElement2 first, FieldElement2 second, FieldElement2[] children, bool compressed)
	{
		NodeFactory factory = this;
		FieldElement2 rhs = first;
		FieldElement2 rhs2 = second;
		return new NodeElement(factory, rhs, rhs2, children, compressed);
	}

	public override Buffers PackPoints(IPoint[] points, int offset, int length)
	{
		uint[] array = new uint[length * 8 * 2];
		int num = 0;
		for (int i = 0; i < length; i++)
		{
			IPoint point = points[offset + i];
			ArrayHelper2.Copy(((KeyItem)point.GetRawX()).Words, 0, array, num);
			num += 8;
			ArrayHelper2.Copy(((KeyItem)point.GetRawY()).Words, 0, array, num);
			num += 8;
		}
		return new NodeFactory.PointBuffer(this, array, length);
	}

	private sealed class PointBuffer : DataSourceBase
	{
		private readonly NodeFactory owner;

		private readonly uint[] values;

		private readonly int count;

		internal PointBuffer(NodeFactory owner, uint[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
