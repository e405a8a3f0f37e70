/// <summary>
/// Defines a fixed curve context whose points are BinaryEcPoint instances. The constructor sets
/// both coefficients, the order from a pooled string, the subgroup order and a cofactor of 2, and
/// keeps one point with null coordinates that Infinity returns on every call. CopyCurve builds a
/// fresh instance with the same constants, and IsZero is true only for 2. EncodePoints packs each
/// point's two coordinates as seven-limb arrays, so three points fill 42 uints, with point i's
/// first coordinate at 14*i and its second at 14*i+7. Every coordinate must be a FieldElement8, or
/// the cast throws.
/// </summary>
internal sealed class ShapeFactory : Base
{
	public static readonly BigNumber2 DefaultKind = FieldElement8.bbef;

	private static readonly FieldElement2[] unitCoordinates = new FieldElement2[1]
	{
		new FieldElement8(BigNumber2.anva)
	};

	protected readonly BinaryEcPoint template;

	public ShapeFactory()
		: base(DefaultKind)
	{
		template = new BinaryEcPoint(this, null, null);
		CoefficientA = ToFieldElement(BigNumber2.anuz);
		CoefficientB = ToFieldElement(BigNumber2.anvy(5L));
		Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188322637)));
		SubgroupOrder = BigNumber2.anva;
		Cofactor = 2;
	}

	protected override FieldContext CopyCurve()
	{
		return new ShapeFactory();
	}

	public override bool IsZero(int value)
	{
		if (value == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber2 GetDefaultKind()
	{
		return DefaultKind;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IPoint Infinity()
	{
		return template;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FieldBitLength()
	{
		return DefaultKind.anwa();
	}

	public override FieldElement2 ToFieldElement(BigNumber2 value)
	{
		return new FieldElement8(value);
	}

	protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new BinaryEcPoint(this, x, y, compressed);
	}

	protected internal override IPoint CreatePointProjective(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
	{
		return new BinaryEcPoint(this, x, y, zs, compressed);
	}

	public override Buffers EncodePoints(IPoint[] points, int offset, int length)
	{
		uint[] values = new uint[length * 7 * 2];
		int position = 0;
		for (int index = 0; index < length; index++)
		{
			IPoint point = points[offset + index];
			BigIntHelper.bekc(((FieldElement8)point.brqz()).Limbs, 0, values, position);
			position += 7;
			BigIntHelper.bekc(((FieldElement8)point.brra()).Limbs, 0, values, position);
			position += 7;
		}
		return new PointBuffer(this, values, length);
	}

	private sealed class PointBuffer : DataSourceBase
	{
		private readonly ShapeFactory owner;

		private readonly uint[] values;

		private readonly int count;

		internal PointBuffer(ShapeFactory owner, uint[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
