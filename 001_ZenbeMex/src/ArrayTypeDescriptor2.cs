/*
 * Describes one fixed field-based structure whose two coefficients and order are read from encoded
 * string-table entries, and whose cofactor is two. It makes BinaryFieldElement values and
 * PointValue points. It can pack a run of points into a flat ulong table. The type code 113 is
 * passed to the base constructor and returned again by GetTypeCode and GetCode, so the three must
 * be kept in step.
 */
using System;

internal sealed class ArrayTypeDescriptor2 : ColorSpaceBase
{
	protected readonly PointValue rootDescriptor;

	public ArrayTypeDescriptor2()
		: base(113, 9, 0, 0)
	{
		// The root point has null coordinates, and GetRootDescriptor returns this same instance
		// every time.
		rootDescriptor = new PointValue(this, (IFieldElement)null, (IFieldElement)null);
		CoefficientA = CreateLiteral(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245972721))));
		CoefficientB = CreateLiteral(new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245972692))));
		Order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245972655)));
		Cofactor = BigNumber2.Two;
		CoordinateSystem = 6;
	}

	protected override CurveContext CreateInstance()
	{
		return new ArrayTypeDescriptor2();
	}

	public override bool IsSupported(int coordinateSystem)
	{
		// Coordinate system 6 is the only one accepted, matching the CoordinateSystem value set in
		// the constructor.
		return coordinateSystem == 6;
	}

	public override TreeNode4 GetRootDescriptor()
	{
		return rootDescriptor;
	}

	public override int GetTypeCode()
	{
		return 113;
	}

	public override IFieldElement CreateLiteral(BigNumber2 value)
	{
		return new BinaryFieldElement(value);
	}

	protected internal override TreeNode4 CreateRange(IFieldElement x, IFieldElement y)
	{
		return new PointValue(this, x, y);
	}

	protected internal override TreeNode4 CreateMultiRange(IFieldElement x, IFieldElement y, IFieldElement[] extra)
	{
		return new PointValue(this, x, y, extra);
	}

	public override bool IsVariadic()
	{
		return false;
	}

	public int GetCode()
	{
		return 113;
	}

	public bool IsFixedSize()
	{
		return true;
	}

	public int GetRank()
	{
		return 9;
	}

	public int GetOffset()
	{
		return 0;
	}

	public int GetLowerBound()
	{
		return 0;
	}

	public override ColorPack CreateArrayValue(TreeNode4[] points, int offset, int count)
	{
		// Each point takes four ulongs: two for the X bits and then two for the Y bits. For
		// example, count 3 gives a 12-entry table, and point i starts at index 4*i.
		ulong[] table = new ulong[count * 2 * 2];
		int position = 0;
		for (int i = 0; i < count; i++)
		{
			TreeNode4 point = points[offset + i];
			// The casts require both coordinates of every point to be BinaryFieldElement; any
			// other element type throws InvalidCastException.
			FieldElementFactory.CopyTo(((BinaryFieldElement)point.GetX()).Bits, 0, table, position);
			position += 2;
			FieldElementFactory.CopyTo(((BinaryFieldElement)point.GetY()).Bits, 0, table, position);
			position += 2;
		}

		return new ArrayValue(this, table, count);
	}

	private sealed class ArrayValue : PackedBase
	{
		private readonly ArrayTypeDescriptor2 mOwner;
		private readonly ulong[] mTable;
		private readonly int mCount;

		internal ArrayValue(ArrayTypeDescriptor2 owner, ulong[] table, int count)
		{
			mOwner = owner;
			mTable = table;
			mCount = count;
		}
	}
}
