/// <summary>
/// Describes an elliptic-curve parameter set over a fixed field modulus, with coefficients and
/// order parsed from pooled strings through ByteEncoder2. Points and field elements are created as
/// CurvePoint17 and FallbackDescriptor, and EncodePoints packs point coordinates into one uint
/// table.
/// </summary>
internal sealed class VectorTypeBuilder : Base
{
	public static readonly BigNumber2 FieldModulus = FallbackDescriptor.bkdf;

	protected readonly CurvePoint17 infinityPoint;

	private static readonly FieldElement2[] DefaultElements = new FieldElement2[1]
	{
		new FallbackDescriptor(BigNumber2.anva)
	};

	public VectorTypeBuilder()
		: base(FieldModulus)
	{
		// The point at infinity has null coordinates and is shared; Infinity returns this same
		// instance.
		infinityPoint = new CurvePoint17(this, null, null);
		CoefficientA = ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188325533))));
		CoefficientB = ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188325600))));
		Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188325418)));
		SubgroupOrder = BigNumber2.anva;
		Cofactor = 2;
	}

	protected override FieldContext CopyCurve()
	{
		// A copy rebuilds every constant from scratch through the constructor.
		return new VectorTypeBuilder();
	}

	public override bool IsZero(int coordinateSystem)
	{
		return coordinateSystem == 2;
	}

	public BigNumber2 GetDefault()
	{
		return FieldModulus;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override IPoint Infinity()
	{
		return infinityPoint;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FieldBitLength()
	{
		return FieldModulus.anwa();
	}

	public override FieldElement2 ToFieldElement(BigNumber2 value)
	{
		return new FallbackDescriptor(value);
	}

	protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new CurvePoint17(this, x, y, compressed);
	}

	protected internal override IPoint CreatePointProjective(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
	{
		return new CurvePoint17(this, x, y, zs, compressed);
	}

	public override Buffers EncodePoints(IPoint[] points, int offset, int count)
	{
		// Each point takes 14 words, 7 for x then 7 for y, so 3 points need 42 uints.
		uint[] array = new uint[count * 7 * 2];
		int num = 0;
		for (int i = 0; i < count; i++)
		{
			IPoint point = points[offset + i];
			// Coordinates are cast to FallbackDescriptor, so a point whose coordinates are another
			// field type throws InvalidCastException.
			BigIntHelper.bekc(((FallbackDescriptor)point.brqz()).bkdg, 0, array, num);
			num += 7;
			BigIntHelper.bekc(((FallbackDescriptor)point.brra()).bkdg, 0, array, num);
			num += 7;
		}
		return new EncodedBuffer(this, array, count);
	}

	private sealed class EncodedBuffer : DataSourceBase
	{
		private readonly VectorTypeBuilder owner;

		private readonly uint[] table;

		private readonly int count;

		internal EncodedBuffer(VectorTypeBuilder owner, uint[] table, int count)
		{
			this.owner = owner;
			this.table = table;
			this.count = count;
		}
	}
}
