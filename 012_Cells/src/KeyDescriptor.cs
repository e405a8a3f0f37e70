/*
 * Holds curve parameters and converts them to and from an ASN.1 sequence. The sequence constructor
 * reads the version, geometry, curve data, point and one or two identifiers by position.
 * GetIdentity writes them back in the same order, so both sides must change together. The
 * field-based constructor derives the geometry from the field type instead of parsing it.
 */
using System;

internal sealed class KeyDescriptor : SerializableBase
{
	public KeyDescriptor(ElementSet containerVar)
	{
		// Element 0 must be a Header equal to one; anything else is rejected before the other
		// positions are read.
		if (!(containerVar[0] is Header) || !((Header)containerVar[0]).GetValue().Equals(BigNumber2.One))
		{
			throw new ArgumentException(StringPool.Lookup(-188313449));
		}
		this.primaryOid = ((Header)containerVar[4]).GetValue();
		// A sixth element is optional and becomes the secondary value. Otherwise that value stays
		// null and GetIdentity omits it.
		if (containerVar.Count() == 6)
		{
			this.secondaryOid = ((Header)containerVar[5]).GetValue();
		}
		this.geometry = TypedPair2.FromObject(containerVar[1]);
		CurveData curveData = new CurveData(this.geometry, this.primaryOid, this.secondaryOid, ElementSet.FromObject(containerVar[2]));
		this.keyData = curveData.GetContext();
		// Element 3 may already be an EncodedPoint or may be a raw blob, which is decoded against
		// the curve context built from element 2.
		object obj = containerVar[3];
		if (obj is EncodedPoint)
		{
			this.accessor = (EncodedPoint)obj;
		}
		else
		{
			this.accessor = new EncodedPoint(this.keyData, (BlobValue)obj);
		}
		this.data = curveData.GetSeed();
	}

	public KeyDescriptor(FieldContext contextVar, EncodedPoint pointVar, BigNumber2 primaryVar, BigNumber2 secondaryVar, byte[] bytes)
	{
		this.keyData = contextVar;
		this.accessor = pointVar;
		this.primaryOid = primaryVar;
		this.secondaryOid = secondaryVar;
		this.data = bytes;
		if (FieldTypes.IsPrimeField(contextVar))
		{
			this.geometry = new TypedPair2(contextVar.GetField().Wrapped());
			return;
		}
		if (FieldTypes.IsBinaryField(contextVar))
		{
			// Three exponents yield a two-value geometry from positions 2 and 1. Five exponents
			// yield a four-value geometry from positions 4, 1, 2 and 3. Position 0 is not used,
			// and any other count throws.
			int[] iArray = ((PolynomialField)contextVar.GetField()).GetPolynomial().GetExponents();
			if (iArray.Length == 3)
			{
				this.geometry = new TypedPair2(iArray[2], iArray[1]);
				return;
			}
			if (iArray.Length == 5)
			{
				this.geometry = new TypedPair2(iArray[4], iArray[1], iArray[2], iArray[3]);
				return;
			}
			throw new ArgumentException(StringPool.Lookup(-188312717));
		}
		else
		{
			throw new ArgumentException(StringPool.Lookup(-188312789));
		}
	}

	public static KeyDescriptor FromObject(object obj)
	{
		if (obj is KeyDescriptor)
		{
			return (KeyDescriptor)obj;
		}
		if (obj != null)
		{
			return new KeyDescriptor(ElementSet.FromObject(obj));
		}
		return null;
	}

	public FieldContext GetKeyData()
	{
		return this.keyData;
	}

	public IPoint GetIdentity2()
	{
		return this.accessor.GetPoint();
	}

	public BigNumber2 GetPrimaryOid()
	{
		return this.primaryOid;
	}

	public BigNumber2 GetSecondaryOid()
	{
		return this.secondaryOid;
	}

	public byte[] GetBytes()
	{
		return this.data;
	}

	public CurveData ToCipher()
	{
		return new CurveData(this.keyData, this.data);
	}

	public TypedPair2 GetGeometry()
	{
		return this.geometry;
	}

	public EncodedPoint GetAccessor()
	{
		return this.accessor;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection(new SerializableBase[]
		{
			new Header(BigNumber2.One),
			this.geometry,
			new CurveData(this.keyData, this.data),
			this.accessor,
			new Header(this.primaryOid)
		});
		if (this.secondaryOid != null)
		{
			collection.Add(new Header(this.secondaryOid));
		}
		return new DerSequence(collection);
	}

	private TypedPair2 geometry;

	private FieldContext keyData;

	private EncodedPoint accessor;

	private BigNumber2 primaryOid;

	private BigNumber2 secondaryOid;

	private byte[] data;
}
