internal sealed partial class ValueTriplet : Asn1Encodable
{
	private readonly AlgorithmId first;

	private readonly AlgorithmId second;

	private readonly AlgorithmId optional;

	/// <summary>
	/// A zero optional leaves the third element null, so OptionalValue returns null and
	/// ToCollection emits only two elements.
	/// </summary>
	public ValueTriplet(BigNumber first, BigNumber second, int optional)
	{
		this.first = new AlgorithmId(first);
		this.second = new AlgorithmId(second);
		if (optional != 0)
			this.optional = new AlgorithmId(optional);
	}

	/// <summary>
	/// Null yields null, and an existing ValueTriplet is returned as is. Anything else is read as a
	/// sequence through Asn1Sequence.brye.
	/// </summary>
	public static ValueTriplet FromObject(object value)
	{
		if (value == null)
			return null;

		ValueTriplet triplet = value as ValueTriplet;
		if (triplet != null)
			return triplet;

		return new ValueTriplet(Asn1Sequence.brye(value));
	}

	public static ValueTriplet FromSource(Source2 source, bool explicitly)
	{
		return new ValueTriplet(Asn1Sequence.brye(source, explicitly));
	}

	/// <summary>
	/// Differs from FromSource only in reading through bryf instead of brye.
	/// </summary>
	public static ValueTriplet FromAlternate(Source2 source, bool explicitly)
	{
		return new ValueTriplet(Asn1Sequence.bryf(source, explicitly));
	}

	public BigNumber FirstValue()
	{
		return this.first.dbxj();
	}

	public BigNumber SecondValue()
	{
		return this.second.dbxj();
	}

	public BigNumber OptionalValue()
	{
		return this.optional?.dbxj();
	}

	/// <summary>
	/// Elements go in the order first, second, then the optional value when present.
	/// </summary>
	public override Asn1Object ToCollection()
	{
		if (this.optional != null)
			return new DerSequence(new Asn1Encodable[]{this.first, this.second, this.optional});

		return new DerSequence(this.first, this.second);
	}
}
