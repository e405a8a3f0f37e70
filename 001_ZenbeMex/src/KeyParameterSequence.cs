internal sealed partial class KeyParameterSequence : Asn1Encodable
{
	private readonly AlgorithmId algorithm;

	private readonly ElementRef element;

	private readonly OptionalTag extra;

	/// <summary>
	/// Wraps the integer in a new AlgorithmId and then delegates to the main constructor.
	/// </summary>
	public KeyParameterSequence(int part, ElementRef protection, OptionalTag hashSpin)
		: this(new AlgorithmId(part), protection, hashSpin)
	{
	}

	public KeyParameterSequence(AlgorithmId part, ElementRef protection, OptionalTag hashSpin)
	{
		// The algorithm and element are required and throw ArgumentNullException when null; extra
		// may be null.
		algorithm = part ?? throw new System.ArgumentNullException(jqq.cgza(1245998793));
		element = protection ?? throw new System.ArgumentNullException(jqq.cgza(1245998790));
		extra = hashSpin;
	}

	/// <summary>
	/// Null maps to null, an existing instance is returned unchanged, and anything else is read as
	/// an Asn1Sequence and passed to the sequence constructor.
	/// </summary>
	public static KeyParameterSequence FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is KeyParameterSequence result)
		{
			return result;
		}
		return new KeyParameterSequence(Asn1Sequence.brye(obj));
	}

	/// <summary>
	/// Reads the sequence from a tagged source; the explicitly flag is passed through to
	/// Asn1Sequence.brye.
	/// </summary>
	public static KeyParameterSequence FromTagged(Source2 obj, bool explicitly)
	{
		return new KeyParameterSequence(Asn1Sequence.brye(obj, explicitly));
	}

	/// <summary>
	/// Same as FromTagged, but reads through Asn1Sequence.bryf.
	/// </summary>
	public static KeyParameterSequence FromTaggedOptional(Source2 obj, bool explicitly)
	{
		return new KeyParameterSequence(Asn1Sequence.bryf(obj, explicitly));
	}

	public AlgorithmId GetValue()
	{
		return algorithm;
	}

	public ElementRef GetElement()
	{
		return element;
	}

	public OptionalTag GetExtra()
	{
		return extra;
	}

	public override Asn1Object Encode()
	{
		// A capacity of 3 covers the two required members added by acer and the extra passed to
		// acet.
		Asn1Vector vector = new Asn1Vector(3);
		vector.acer(algorithm, element);
		vector.acet(extra);
		// Encodes as a DER sequence in the order algorithm, element, extra.
		return new DerSequence(vector);
	}
}
