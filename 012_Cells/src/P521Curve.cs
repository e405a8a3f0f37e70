/*
 * Sets up a curve context whose field elements are P521FieldElement values. The constructor loads
 * the A and B coefficients and the order from pooled encoded strings, and sets the cofactor to one
 * and the coordinate system to 2. The override methods then build field elements, points and
 * packed point tables over that field, and the bit size comes from the field modulus.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

sealed class P521Curve : Base
{
	#region Constructors

	public P521Curve() : base(DefaultFormat)
	{
		// _owner is a point with null coordinates, built before the coefficients are set. Context
		// returns this same instance on every call.
		_owner = new BinaryCurvePoint3(this, null, null);
		CurveA = CreateItem(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188319376))));
		CurveB = CreateItem(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188319480))));
		Order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188319678)));
		Cofactor = BigNumber2.One;
		// Coordinate system 2 is the only index that IsValidIndex accepts.
		CoordinateSystem = 2;
	}

	#endregion

	#region Static Fields

	public static readonly BigNumber2 DefaultFormat = P521FieldElement.Modulus;

	static readonly FieldElement2[] _affineZs = { new P521FieldElement(BigNumber2.One) };

	#endregion

	#region Fields

	protected readonly BinaryCurvePoint3 _owner;

	#endregion

	#region Methods

	protected override FieldContext CreateInstance()
	{
		return new P521Curve();
	}

	public override bool IsValidIndex(int index)
	{
		switch (index)
		{
			case 2:
				return true;

			default: 
				return false;
		}
	}

	public BigNumber2 GetFormat()
	{
		return DefaultFormat;
	}

	#endregion

	#region Properties

	public override IPoint Context
	{
		get { return _owner; }
	}

	public override int Size
	{
		// This is the bit length of the same modulus that DefaultFormat and GetFormat return.
		get { return DefaultFormat.GetBitLength(); }
	}
	#endregion

	#region Methods

	public override FieldElement2 CreateItem(BigNumber2 u)
	{
		return new P521FieldElement(u);
	}

	protected internal override IPoint CreateBinding(FieldElement2 left, FieldElement2 right, bool roundOff)
	{
		return new BinaryCurvePoint3(this, left, right, roundOff);
	}

	protected internal override IPoint CreateBindingWithArray(FieldElement2 left, FieldElement2 right, FieldElement2[] rightOptional, bool roundOff)
	{
		return new BinaryCurvePoint3(this, left, right, rightOptional, roundOff);
	}

	public override Buffers CreateView(IPoint[] array, int index, int count)
	{
		// Each point takes 17 words for X and then 17 for Y. Three points need 102 words, and
		// point i starts at word 34*i.
		var rawPoints = new uint[count * 2 * 17];
		var position = 0;
		for (var i = 0; i < count; i++)
		{
			IPoint point = array[index + i];
			// BlockCopy counts in bytes, so word positions are multiplied by 4 and each coordinate
			// moves 68 bytes. The casts throw InvalidCastException unless the raw coordinates are
			// P521FieldElement values.
			Buffer.BlockCopy(((P521FieldElement)point.GetRawX()).words, 0, rawPoints, position * 4, 4 * 17);
			position += 17;
			Buffer.BlockCopy(((P521FieldElement)point.GetRawY()).words, 0, rawPoints, position * 4, 4 * 17);
			position += 17;
		}

		// The table keeps the curve, the packed words and the point count.
		return new P521LookupTable(this, rawPoints, count);
	}

	private sealed class P521LookupTable : DataSourceBase
	{
		private readonly P521Curve _curve;
		private readonly uint[] _table;
		private readonly int _size;

		internal P521LookupTable(P521Curve a, uint[] b, int c)
		{
			_curve = a;
			_table = b;
			_size = c;
		}
	}

	#endregion
}
