internal sealed partial class FourPartSequence : Asn1Encodable
{
	private readonly AlgorithmId first;

	private readonly AlgorithmId second;

	private readonly AlgorithmId third;

	private readonly AlgorithmId fourth;

	private readonly ItemPair tail;

	/// <summary>
	/// first, second and third are required and throw ArgumentNullException when null; fourth and
	/// tail are stored as given and may be null.
	/// </summary>
	public FourPartSequence(AlgorithmId first, AlgorithmId second, AlgorithmId third, AlgorithmId fourth, ItemPair tail)
	{
		this.first = first ?? throw new System.ArgumentNullException(StringTable.cgza(1246084765));
		this.second = second ?? throw new System.ArgumentNullException(StringTable.cgza(1246084746));
		this.third = third ?? throw new System.ArgumentNullException(StringTable.cgza(1246084743));
		this.fourth = fourth;
		this.tail = tail;
	}

	public static FourPartSequence FromObject(object value)
	{
		// Null returns null and an existing instance is returned as it is; anything else goes
		// through Asn1Sequence.brye.
		if (value == null)
		{
			return null;
		}
		if (value is FourPartSequence result)
		{
			return result;
		}
		return new FourPartSequence(Asn1Sequence.brye(value));
	}

	public static FourPartSequence FromTagged(Source2 tagged, bool explicitTag)
	{
		return new FourPartSequence(Asn1Sequence.brye(tagged, explicitTag));
	}

	public static FourPartSequence FromTaggedOptional(Source2 tagged, bool explicitTag)
	{
		// Differs from FromTagged only in using Asn1Sequence.bryf instead of brye.
		return new FourPartSequence(Asn1Sequence.bryf(tagged, explicitTag));
	}

	public AlgorithmId First()
	{
		return first;
	}

	public AlgorithmId Second()
	{
		return second;
	}

	public AlgorithmId Third()
	{
		return third;
	}

	public AlgorithmId Fourth()
	{
		return fourth;
	}

	public ItemPair Tail()
	{
		return tail;
	}

	public override Asn1Object ToPrimitive()
	{
		// Capacity 5 covers the three required parts, added through acer, plus fourth and tail,
		// which go in through acet.
		Asn1Vector vector = new Asn1Vector(5);
		vector.acer(new Asn1Encodable[3] { first, second, third });
		vector.acet(fourth, tail);
		return new DerSequence(vector);
	}
}
