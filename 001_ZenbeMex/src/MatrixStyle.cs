/*
 * Binary-field curve built from fixed constructor values, with field elements as
 * BinaryFieldElement and points as BinaryCurvePoint. The constructor fixes the coefficients, order
 * and cofactor, and CreateNew returns a fresh instance with the same values. CreateRowValues packs
 * a slice of points into one flat ulong table for batch use.
 */
using ZenbeMex.Layout;

internal sealed class MatrixStyle : BinaryCurveBase
{
	private static readonly FieldElement[] defaultValues = new FieldElement[]
	{
		new BinaryFieldElement(BigNumber.Two)
	};

	protected readonly BinaryCurvePoint rowFormat;

	public MatrixStyle() : base(409, 87, 0, 0)
	{
		// rowFormat is the point with both coordinates null, and GetFormat returns it.
		this.rowFormat = new BinaryCurvePoint(this, null, null);
		this.curveA = this.CreateValue(BigNumber.One);
		this.curveB = this.CreateValue(BigNumber.Two);
		// The order is the positive big number decoded from a hex string held in the string table.
		this.order = new BigNumber(1, FieldFactory.DecodeHex(StringTable.Get(1246100286)));
		this.cofactor = BigNumber.ValueOf(4);
		// IsMarkerCode accepts only this coordinate system code.
		this.coordinateSystem = 6;
	}

	protected override CurveContext CreateNew()
	{
		return new MatrixStyle();
	}

	public override bool IsMarkerCode(int d)
	{
		return d == 6;
	}

	protected override VisitorBase2 CreateWriter()
	{
		return new Visitor();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Operand GetFormat()
	{
		return this.rowFormat;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetTypeCode()
	{
		return 409;
	}

	public override FieldElement CreateValue(BigNumber d)
	{
		return new BinaryFieldElement(d);
	}

	protected internal override Operand CreateGroup(FieldElement d, FieldElement e)
	{
		return new BinaryCurvePoint(this, d, e);
	}

	protected internal override Operand CreateGroup(FieldElement d, FieldElement e, FieldElement[] x)
	{
		return new BinaryCurvePoint(this, d, e, x);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEnabled()
	{
		return true;
	}

	public int GetWidth()
	{
		return 409;
	}

	public bool IsFixed()
	{
		return true;
	}

	public int GetSpacing()
	{
		return 87;
	}

	public int GetTop()
	{
		return 0;
	}

	public int GetBottom()
	{
		return 0;
	}

	public override IFontProvider2 CreateRowValues(Operand[] d, int e, int x)
	{
		// Each point takes 14 ulongs, 7 for each coordinate, copied from that coordinate's values
		// array. For example, 3 points starting at offset e fill 42 entries, and the second
		// point's first coordinate starts at index 14. Elements of any other type than
		// BinaryFieldElement fail the cast.
		ulong[] array = new ulong[x * 7 * 2];
		int num = 0;
		for (int i = 0; i < x; i++)
		{
			Operand point = d[e + i];
			LongArrayHelper.Copy(((BinaryFieldElement)point.PeekFirst()).values, 0, array, num);
			num += 7;
			LongArrayHelper.Copy(((BinaryFieldElement)point.PeekSecond()).values, 0, array, num);
			num += 7;
		}
		return new MatrixStyle.MatrixRowValues(this, array, x);
	}

	private sealed class MatrixRowValues : BatchBase
	{
		internal MatrixRowValues(MatrixStyle d, ulong[] e, int x)
		{
			this.outer = d;
			this.table = e;
			this.size = x;
		}

		private readonly MatrixStyle outer;

		private readonly ulong[] table;

		private readonly int size;
	}
}
