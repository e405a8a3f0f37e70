/*
 * Holds elliptic-curve domain parameters: a curve, an optional seed and the identifier of the
 * curve's field type. They are built either from a curve object or from a decoded field id plus a
 * coefficient sequence, and GetContent encodes them back as a DER sequence of coefficient A,
 * coefficient B and, when present, the seed as a bit string. The seed is copied on the way in and
 * again in GetSeed, so callers never share the stored array.
 */
using System;

internal sealed class EcDomainParameters : AsnEncodable
{
	private readonly FormatBase curve;

	private readonly byte[] seed;

	private readonly ObjectIdentifier fieldIdentifier;

	public EcDomainParameters(FormatBase curve)
		: this(curve, null)
	{
		this.curve = curve;
	}

	public EcDomainParameters(FormatBase curve, byte[] seed)
	{
		if (curve == null)
		{
			throw new ArgumentNullException("curve");
		}
		this.curve = curve;
		// The array is cloned here so that later changes to the caller's array cannot alter the
		// stored seed.
		this.seed = ArrayUtilities.CloneBytes(seed);
		// The curve's runtime type picks the field identifier: CurvePoint2 means a prime field and
		// EllipticCurve a characteristic-two field, and any other curve type is rejected.
		if (curve is CurvePoint2)
		{
			fieldIdentifier = X9ObjectIdentifiers.PrimeField;
			return;
		}
		if (curve is EllipticCurve)
		{
			fieldIdentifier = X9ObjectIdentifiers.CharacteristicTwoField;
			return;
		}
		throw new ArgumentException("This type of ECCurve is not implemented");
	}

	public EcDomainParameters(ConditionTerm fieldId, EncodableSequence sequence)
	{
		if (fieldId == null)
		{
			throw new ArgumentNullException("fieldID");
		}
		if (sequence == null)
		{
			throw new ArgumentNullException("seq");
		}
		// The left part of the field id is the field type. The right part carries that field's
		// parameters: a single prime number for a prime field, or a sequence of degree, basis and
		// reduction terms for a characteristic-two field.
		fieldIdentifier = fieldId.GetLeft();
		if (fieldIdentifier.Equals(X9ObjectIdentifiers.PrimeField))
		{
			BigNumber prime = ((OctetStringWrapper)fieldId.GetRight()).ToBigInteger();
			X9FieldElement coefficientA = new X9FieldElement(prime, (DerOctets2)sequence[0]);
			X9FieldElement coefficientB = new X9FieldElement(prime, (DerOctets2)sequence[1]);
			curve = new CurvePoint2(prime, coefficientA.GetValue().ToBigInteger(), coefficientB.GetValue().ToBigInteger());
		}
		else if (fieldIdentifier.Equals(X9ObjectIdentifiers.CharacteristicTwoField))
		{
			// The parameters are read in order: m at index 0, the basis identifier at index 1, and
			// the reduction term or terms at index 2.
			DerSequence parameters = (DerSequence)fieldId.GetRight();
			int m = ((OctetStringWrapper)parameters[0]).ToBigInteger().ToInt32();
			ObjectIdentifier basis = (ObjectIdentifier)parameters[1];
			int k1 = 0;
			int k2 = 0;
			int k3 = 0;
			// A trinomial basis stores a single k1 and leaves k2 and k3 at 0. Any other basis is
			// read as a nested sequence of three values.
			if (basis.Equals(X9ObjectIdentifiers.TrinomialBasis))
			{
				k1 = ((OctetStringWrapper)parameters[2]).ToBigInteger().ToInt32();
			}
			else
			{
				DerSequence pentanomial = (DerSequence)parameters[2];
				k1 = ((OctetStringWrapper)pentanomial[0]).ToBigInteger().ToInt32();
				k2 = ((OctetStringWrapper)pentanomial[1]).ToBigInteger().ToInt32();
				k3 = ((OctetStringWrapper)pentanomial[2]).ToBigInteger().ToInt32();
			}
			X9FieldElement coefficientA = new X9FieldElement(m, k1, k2, k3, (DerOctets2)sequence[0]);
			X9FieldElement coefficientB = new X9FieldElement(m, k1, k2, k3, (DerOctets2)sequence[1]);
			curve = new EllipticCurve(m, k1, k2, k3, coefficientA.GetValue().ToBigInteger(), coefficientB.GetValue().ToBigInteger());
		}
		// The third element of the curve sequence is optional and, when present, holds the seed as
		// a bit string.
		if (sequence.GetCount() == 3)
		{
			seed = ((DerBitString)sequence[2]).GetBytes3();
		}
	}

	public FormatBase GetCurve()
	{
		return curve;
	}

	public byte[] GetSeed()
	{
		return ArrayUtilities.CloneBytes(seed);
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[0]);
		// Coefficients are written only for the two field types this class recognises, so the
		// output order stays A, B, then the seed.
		if (fieldIdentifier.Equals(X9ObjectIdentifiers.PrimeField) || fieldIdentifier.Equals(X9ObjectIdentifiers.CharacteristicTwoField))
		{
			items.AddRange(new AsnEncodable[1]
			{
				new X9FieldElement(curve.GetPrimaryFormat()).GetContent()
			});
			items.AddRange(new AsnEncodable[1]
			{
				new X9FieldElement(curve.GetSecondaryFormat()).GetContent()
			});
		}
		if (seed != null)
		{
			items.AddRange(new AsnEncodable[1]
			{
				new DerBitString(seed)
			});
		}
		return new DerSequence(items);
	}
}
