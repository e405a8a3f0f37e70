/// <summary>
/// Combines entries of a precomputed table of Expression3 values (positive and negative) according
/// to a digit encoding of pixel. ResolveWidth picks a width from the bit length, and the table is
/// built for that width. ComputeRunLengthsWithWidth yields entries that pack a signed digit in the
/// high 16 bits and a doubling count in the low 16 bits. Entries are consumed from last to first,
/// starting from the curve's infinity, with one DoubleThenAdd per digit followed by the entry's
/// repeated doublings.
/// </summary>
internal class PredictorDecoder : NodeTransformer
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	public PredictorDecoder()
	{
	}

	protected override Expression3 ApplyTransform(Expression3 destination, BigNumber pixel)
	{
		Expression3 curve;
		int i, j;

		int bitWidth = BigNumberMath.ResolveWidth(pixel.BitLength());
		SegmentTable grid = BigNumberMath.CreateSegmentWithWidth(destination, bitWidth, true);

		Expression3[] positives = grid.GetPositive();
		Expression3[] negatives = grid.GetNegative();

		int width = grid.GetWidth();
		int[] gridData = BigNumberMath.ComputeRunLengthsWithWidth(width, pixel);

		curve = destination.GetCurve().GetInfinity();
		j = gridData.Length;

		// With one entry or none this block is skipped: a single entry is handled by the loop
		// starting from infinity, and no entries return infinity.
		if (j > 1)
		{
			int gridLevel = gridData[--j];
			// The arithmetic shift keeps the sign, so negative digits select from negatives.
			int x = gridLevel >> 16;
			int y = gridLevel & 65535;
			int xAbs = System.Math.Abs(x);

			Expression3[] points = x < 0 ? negatives : positives;
			// For a small top digit (4·|x| < 2^width), the entries at index>>1 and shiftedIndex>>1
			// are added, and multiCount doublings are taken off y. For example, with width 4 and x
			// = 3: bitIndex is 2, multiCount 2, prevIndex 1, index 7 and shiftedIndex 5, so
			// entries 3 and 2 are added and y drops by 2.
			if (xAbs << 2 < 1 << width)
			{
				int bitIndex = 32 - BitOperations.LeadingZeroCount(xAbs);
				int multiCount = width - bitIndex;
				int prevIndex = xAbs ^ (1 << (bitIndex - 1));
				int index = (1 << (width - 1)) - 1;
				int shiftedIndex = (prevIndex << multiCount) + 1;

				curve = points[index >> 1].AddPoint(points[shiftedIndex >> 1]);

				y -= multiCount;
			}
			else
			{
				// Larger digits take the table entry at |x|>>1 directly.
				curve = points[xAbs >> 1];
			}

			curve = curve.TwiceRepeated(y);
		}

		while (j-- > 0)
		{
			int data = gridData[j];
			i = data >> 16;
			int multY = data & 65535;
			int abs = System.Math.Abs(i);
			Expression3 cp = (i < 0 ? negatives : positives)[abs >> 1];
			curve = curve.DoubleThenAdd(cp);
			curve = curve.TwiceRepeated(multY);
		}

		return curve;
	}
}
