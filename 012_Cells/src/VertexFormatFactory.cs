/// <summary>
/// Defines a fixed curve over the field given by DefaultFormat. The constructor sets coefficients A
/// and B and the order from pooled constants, with SubgroupOrder set to anva and cofactor 2. Points
/// are built as CurvePoint2 over Coordinate field elements. Infinity returns a single shared point
/// created with null coordinates. CopyCurve returns a fresh instance rather than this one.
/// EncodePoints lays a run of points out as flat 32-bit words, 24 per point, inside a VertexBuffer.
/// </summary>
internal sealed class VertexFormatFactory : Base
{
	public static readonly BigNumber2 DefaultFormat = Coordinate.atyq;

	private static readonly FieldElement2[] unitElements = new FieldElement2[1]
	{
		new Coordinate(BigNumber2.anva)
	};

	protected readonly CurvePoint2 ShapeFactory;

	public VertexFormatFactory()
		: base(DefaultFormat)
	{
		ShapeFactory = new CurvePoint2(this, null, null);
		CoefficientA = ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188324736))));
		CoefficientB = ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188323972))));
		Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188323894)));
		SubgroupOrder = BigNumber2.anva;
		Cofactor = 2;
	}

	protected override FieldContext CopyCurve()
	{
		return new VertexFormatFactory();
	}

	/// <summary>
	/// Only coordinate system 2 gives true.
	/// </summary>
	public override bool IsZero(int coordinateSystem)
	{
		if (coordinateSystem == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber2 GetDefaultFormat()
	{
		return DefaultFormat;
	}

	public override IPoint Infinity()
	{
		return ShapeFactory;
	}

	public override int FieldBitLength()
	{
		return DefaultFormat.anwa();
	}

	public override FieldElement2 ToFieldElement(BigNumber2 value)
	{
		return new Coordinate(value);
	}

	protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool withCompression)
	{
		return new CurvePoint2(this, x, y, withCompression);
	}

	protected internal override IPoint CreatePointProjective(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool withCompression)
	{
		return new CurvePoint2(this, x, y, zs, withCompression);
	}

	public override Buffers EncodePoints(IPoint[] points, int offset, int length)
	{
		// Each point takes two 12-word blocks, so 3 points need 72 words, and point i starts at
		// word 24·i.
		uint[] array = new uint[length * 12 * 2];
		int num = 0;
		for (int i = 0; i < length; i++)
		{
			IPoint point = points[offset + i];
			// The brqz coordinate fills the first block and the brra coordinate the second. num
			// advances by 12 after each block.
			ShiftOps.ypt(12, ((Coordinate)point.brqz()).atyr, 0, array, num);
			num += 12;
			ShiftOps.ypt(12, ((Coordinate)point.brra()).atyr, 0, array, num);
			num += 12;
		}
		return new VertexBuffer(this, array, length);
	}

	/// <summary>
	/// Keeps the owning curve, the packed words and the point count together; the count is needed
	/// because the array length is 24 times the count.
	/// </summary>
	private sealed class VertexBuffer : DataSourceBase
	{
		private readonly VertexFormatFactory owner;

		private readonly uint[] values;

		private readonly int count;

		internal VertexBuffer(VertexFormatFactory owner, uint[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
