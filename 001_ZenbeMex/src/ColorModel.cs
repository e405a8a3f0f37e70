/*
 * Configures a fixed model over BigNumber2 values. The base is built from the constants 163, 3, 6
 * and 7, both coefficients are the element One, the cofactor is Two, and only coordinate system 6
 * is accepted. Elements are ColorValueRgb wrappers, and points are ColorPath instances tied to
 * this model. PackSegments flattens the points' raw words into one array for batch use.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class ColorModel : ColorSpaceBase
{
	private static readonly IFieldElement[] unitElements = new IFieldElement[1] { new ColorValueRgb(BigNumber2.One) };

	protected readonly ColorPath drawingSurface;

	public ColorModel()
		: base(163, 3, 6, 7)
	{
		drawingSurface = new ColorPath(this, null, null);
		coefficientA = CreateColor(BigNumber2.One);
		coefficientB = coefficientA;
		// The order is decoded from a hex string held in the string table.
		order = new BigNumber2(1, HexCodec.EncodeHexBytes(StringTable.Get(1245973829)));
		cofactor = BigNumber2.Two;
		coordinateSystem = 6;
	}

	protected override CurveContext Clone()
	{
		// Every setting is fixed in the constructor, so a clone is just a fresh instance.
		return new ColorModel();
	}

	public override bool IsSupported(int coordinateSystem)
	{
		if (coordinateSystem == 6)
		{
			return true;
		}
		return false;
	}

	protected override IPointMapper2 CreateState()
	{
		return new ExpressionRewriter();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override TreeNode4 Surface()
	{
		return drawingSurface;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int TypeCode()
	{
		return 163;
	}

	public override IFieldElement CreateColor(BigNumber2 value)
	{
		return new ColorValueRgb(value);
	}

	protected internal override TreeNode4 CreateSegment(IFieldElement x, IFieldElement y)
	{
		return new ColorPath(this, x, y);
	}

	protected internal override TreeNode4 CreateSegmentWithControls(IFieldElement x, IFieldElement y, IFieldElement[] controls)
	{
		return new ColorPath(this, x, y, controls);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsFixed()
	{
		return true;
	}

	public int Identifier()
	{
		return 163;
	}

	public bool HasAlpha()
	{
		return false;
	}

	public int OperandCount()
	{
		return 3;
	}

	public int ControlPointCount()
	{
		return 6;
	}

	public int SegmentCount()
	{
		return 7;
	}

	public override ColorPack PackSegments(TreeNode4[] segments, int offset, int count)
	{
		// Each segment adds three words for X and three for Y, so count 2 needs 12 words; each
		// coordinate must be a ColorValueRgb whose bits hold at least three words.
		ulong[] array = new ulong[count * 3 * 2];
		int destinationIndex = 0;
		for (int i = 0; i < count; i++)
		{
			TreeNode4 node = segments[offset + i];
			ElementArrays.Copy(((ColorValueRgb)node.GetX()).bits, 0, array, destinationIndex);
			destinationIndex += 3;
			ElementArrays.Copy(((ColorValueRgb)node.GetY()).bits, 0, array, destinationIndex);
			destinationIndex += 3;
		}
		return new ColorData(this, array, count);
	}

	private sealed class ColorData : PackedBase
	{
		private readonly ColorModel owner;

		private readonly ulong[] values;

		private readonly int count;

		internal ColorData(ColorModel owner, ulong[] values, int count)
		{
			this.owner = owner;
			this.values = values;
			this.count = count;
		}
	}
}
