/// <summary>
/// Describes an elliptic curve over a 283-bit field. The constructor fixes the coefficients, order,
/// cofactor, coordinate system and a point at infinity. The factory methods bind new ECPoint
/// instances to this curve. BuildLookupTable packs the coordinates of a run of points into one flat
/// ulong array.
/// </summary>
internal sealed class Sect283Curve : ColorSpaceBase
{
	protected readonly ECPoint Infinity;

	public Sect283Curve()
		: base(283, 5, 7, 12)
	{
		// The point at infinity has null coordinates; it is created once here and handed out by
		// InfinityPoint.
		Infinity = new ECPoint((CurveContext)this, (IFieldElement)null, (IFieldElement)null);
		curveA = CreateFieldElement(BigNumber2.One);
		// The B coefficient and the order are parsed from hex strings held in the string table.
		curveB = CreateFieldElement(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245971598))));
		order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245971519)));
		cofactor = BigNumber2.Two;
		// Coordinate system 6 is the only one SupportsCoordinateSystem accepts.
		coordinateSystem = 6;
	}

	protected override CurveContext CreateClone()
	{
		// A clone is a new instance because the constructor rebuilds all curve state.
		return new Sect283Curve();
	}

	public override bool SupportsCoordinateSystem(int coord)
	{
		if (coord == 6)
		{
			return true;
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override TreeNode4 InfinityPoint()
	{
		return Infinity;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FieldSize()
	{
		return 283;
	}

	public override IFieldElement CreateFieldElement(BigNumber2 value)
	{
		return new FieldElement4(value);
	}

	protected internal override TreeNode4 CreatePoint(IFieldElement x, IFieldElement y)
	{
		return new ECPoint((CurveContext)this, x, y);
	}

	protected internal override TreeNode4 CreatePointWithZs(IFieldElement x, IFieldElement y, IFieldElement[] zs)
	{
		return new ECPoint((CurveContext)this, x, y, zs);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsAffine()
	{
		return false;
	}

	public int GetFieldSize()
	{
		return 283;
	}

	public bool UsesCofactor()
	{
		return false;
	}

	public int GetK1()
	{
		return 5;
	}

	public int GetK2()
	{
		return 7;
	}

	public int GetK3()
	{
		return 12;
	}

	public override ColorPack BuildLookupTable(TreeNode4[] points, int offset, int length)
	{
		// Each point takes ten slots, five limbs of X and then five of Y; for length 3 the array
		// holds 30 values, and point i starts at i * 10.
		ulong[] table = new ulong[length * 5 * 2];
		int position = 0;
		for (int i = 0; i < length; i++)
		{
			TreeNode4 point = points[offset + i];
			LimbArrays.CopyAt(((FieldElement4)(object)point.GetRawX()).Limbs, 0, table, position);
			position += 5;
			LimbArrays.CopyAt(((FieldElement4)(object)point.GetRawY()).Limbs, 0, table, position);
			position += 5;
		}
		return new Sect283Curve.LookupTable(this, table, length);
	}

	private sealed class LookupTable : PackedBase
	{
		private readonly Sect283Curve curve;

		private readonly ulong[] table;

		private readonly int size;

		internal LookupTable(Sect283Curve curve, ulong[] table, int size)
		{
			this.curve = curve;
			this.table = table;
			this.size = size;
		}
	}
}
