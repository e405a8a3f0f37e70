/*
 * ASN.1 value that pairs a required SecondaryValue with an optional ShapeOptions2; BuildNode
 * encodes them as a DER sequence with the options under tag 0. FromObject returns null for null
 * and reuses an existing instance. Instances parsed by FromObject, FromSource or FromSourceRaw
 * carry no options.
 */
using System;

internal sealed class ShapeInfo : Asn1Encodable
{
	private readonly SecondaryValue content;

	private readonly ShapeOptions2 options;

	public ShapeInfo(SecondaryValue d)
		: this(d, null)
	{
	}

	public ShapeInfo(SecondaryValue d, ShapeOptions2 e)
	{
		// Content may not be null; options may.
		content = d ?? throw new ArgumentNullException(StringTable.Get(1245981121));
		options = e;
	}

	public static ShapeInfo FromObject(object d)
	{
		if (d == null)
		{
			return null;
		}
		if (d is ShapeInfo result)
		{
			return result;
		}
		return new ShapeInfo(Asn1Sequence.GetInstance(d));
	}

	public static ShapeInfo FromSource(Source2 d, bool e)
	{
		return new ShapeInfo(Asn1Sequence.GetInstance(d, e));
	}

	public static ShapeInfo FromSourceRaw(Source2 d, bool e)
	{
		return new ShapeInfo(Asn1Sequence.GetInstanceRaw(d, e));
	}

	public SecondaryValue GetContent()
	{
		return content;
	}

	public ShapeOptions2 GetOptions()
	{
		return options;
	}

	public override Asn1Object BuildNode()
	{
		Asn1Vector vector = new Asn1Vector(2);
		vector.Add(content);
		vector.Add(true, 0, options);
		return new DerSequence(vector);
	}
}
