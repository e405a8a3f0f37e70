/// <summary>
/// Makes CurvePoint and FieldElement8 values tied to Modulus. The constructor passes Modulus and
/// true to the base, builds an accumulator point with null coordinates, and sets the inherited
/// egdg, egdh and egdi from looked-up numeric strings, plus egdj and egdk. Points are made from two
/// or three coordinates. PackBuffers lays points out as pairs of fixed 8-word coordinates, while
/// CreateFromSource and ExtractSource each fill a fresh word array from a RandomSource3.
/// </summary>
internal sealed class VectorStateFactory : stg
{
	protected readonly CurvePoint accumulator;

	public VectorStateFactory()
		: base(
		Modulus,
		true)
	{
		// Modulus, a static field, is already set when the base constructor receives it, because
		// static initializers run before any instance is made.
		accumulator = new CurvePoint(this, null, null);
		egdg = CreateWrapper(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077934294))));
		egdh = CreateWrapper(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077934237))));
		egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077934172)));
		egdj = BigNumber.axid;
		egdk = 2;
	}

	public static readonly BigNumber Modulus = FieldElement8.ewew;

	private static readonly FieldElement[] ZeroElements =
	{
		new FieldElement8(BigNumber.axid)
	};

	protected override ExpressionContext CreateInstance()
	{
		return new VectorStateFactory();
	}

	public override bool SupportsMode(int typeCode)
	{
		if (typeCode == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber GetDefaultKind()
	{
		return Modulus;
	}

	//override
	[System.Runtime.CompilerServices.SpecialName]
	public override Expression3 AccumulatorRef()
	{
		return accumulator;
	}

	//override
	[System.Runtime.CompilerServices.SpecialName]
	public override int ComponentCount()
	{
		return Modulus.axjc();
	}

	//override
	public override FieldElement CreateWrapper(BigNumber value)
	{
		return new FieldElement8(value);
	}

	//override
	protected internal override Expression3 CreateBinding(FieldElement a, FieldElement b)
	{
		return new CurvePoint(this, a, b);
	}

	//override
	protected internal override Expression3 CreateBindingWithArray
		(FieldElement a, FieldElement b, FieldElement[] c)
	{
		return new CurvePoint(this, a, b, c);
	}

	//override
	public override BatchResult PackBuffers(Expression3[] a, int b, int c)
	{
		// Each point takes 16 uints, eight per coordinate: for c = 3 the buffer holds 48, with
		// point j at 16j and 16j + 8. Both coordinates must be FieldElement8, or the casts throw
		// InvalidCastException.
		uint[] buffer = new uint[(c * (8 * 2))];
		int i;
		i = 0;
		for (int j = 0; j < c; j = j + 1)
		{
			Expression3 bound = a[b + j];
			BigIntArithmetic.ebls(
				((FieldElement8)bound.bwou()).ewex,
				0, buffer, i);
			i += 8;
			BigIntArithmetic.ebls(
				((FieldElement8)bound.bwov()).ewex,
				0, buffer, i);
			i += 8;
		}
		return new PackedBuffer(this, buffer, c);
	}

	//override
	public override FieldElement CreateFromSource(RandomSource3 a)
	{
		uint[] defaultPoint =
			BigIntArithmetic.eblr();
		FieldArithmetic4.edny(a, defaultPoint);
		return new FieldElement8(defaultPoint);
	}

	//override
	public override FieldElement ExtractSource(RandomSource3 a)
	{
		uint[] defaultPoint = BigIntArithmetic.eblr();
		FieldArithmetic4.ednz(a, defaultPoint);
		return new FieldElement8(defaultPoint);
	}

	private sealed class PackedBuffer : ItemListBase
	{
		private readonly VectorStateFactory owner;
		private readonly uint[] data;
		private readonly int count;
		internal PackedBuffer(VectorStateFactory parent, uint[] buffer, int length)
		{
			owner = parent;
			data = buffer;
			count = length;
		}
	}
}
