/*
 * Builds tables of intra prediction routines for 4x4, 8x8 and 16x16 byte blocks. Each routine
 * writes its block in place in dst from dstI and reads only neighbours already written: the column
 * at dstI - 1, the row at dstI - dstStride and the corner at dstI - 1 - dstStride. Some 4x4
 * routines also read four pixels from topRight. The constructor fills all three tables once, and
 * the getters return those same arrays, so a caller chooses a mode by its array index.
 */
using System.Collections.Generic;

internal sealed class IntraPredictor
{
	/// <summary>
	/// Row r of the block starts at dstI + r * dstStride.
	/// </summary>
	public delegate void Predictor8x8Handler(IList<byte> dst, int dstI, int dstStride);

	/// <summary>
	/// topRight and topRightI locate the four pixels past the right end of the row above. Routines
	/// that ignore them still take them, so every routine fits one table.
	/// </summary>
	public delegate void Predictor4x4Handler(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride);

	public delegate void Predictor16x16Handler(IList<byte> dst, int dstI, int dstStride);

	/// <summary>
	/// Indexed by 4x4 mode number; the order set in InitPredictors4x4 defines what each number
	/// means.
	/// </summary>
	private Predictor4x4Handler[] predictors4x4;

	private Predictor8x8Handler[] predictors8x8;

	private Predictor16x16Handler[] predictors16x16;

	public IntraPredictor()
	{
		InitPredictors4x4();
		InitPredictors8x8();
		InitPredictors16x16();
	}

	/// <summary>
	/// Returns the array itself, so a write into it changes the routine for every later caller.
	/// </summary>
	public Predictor4x4Handler[] GetPredictors4x4()
	{
		return predictors4x4;
	}

	private void SetPredictors4x4(Predictor4x4Handler[] value)
	{
		predictors4x4 = value;
	}

	public Predictor8x8Handler[] GetPredictors8x8()
	{
		return predictors8x8;
	}

	private void SetPredictors8x8(Predictor8x8Handler[] value)
	{
		predictors8x8 = value;
	}

	public Predictor16x16Handler[] GetPredictors16x16()
	{
		return predictors16x16;
	}

	private void SetPredictors16x16(Predictor16x16Handler[] value)
	{
		predictors16x16 = value;
	}

	/// <summary>
	/// Reads the four pixels left of the block, top to bottom, into awsl, awsm, awsn and awso.
	/// Callers chain the returned value, as in edges = LoadLeft(edges, ...).
	/// </summary>
	private dyt LoadLeft(dyt edges, IList<byte> source, int index, int stride)
	{
		edges.awsl = source[index - 1];
		edges.awsm = source[index - 1 + stride];
		edges.awsn = source[index - 1 + 2 * stride];
		edges.awso = source[index - 1 + 3 * stride];
		return edges;
	}

	/// <summary>
	/// Reads the four pixels of the row above, left to right, into awst, awsu, awsv and awsw.
	/// </summary>
	private dyt LoadTop(dyt edges, IList<byte> source, int index, int stride)
	{
		edges.awst = source[index - stride];
		edges.awsu = source[index + 1 - stride];
		edges.awsv = source[index + 2 - stride];
		edges.awsw = source[index + 3 - stride];
		return edges;
	}

	/// <summary>
	/// Reads four consecutive pixels of the separate topRight list into awsx, awsy, awsz and awta.
	/// No stride is needed because they lie in one row.
	/// </summary>
	private dyt LoadTopRight(dyt edges, IList<byte> source, int index)
	{
		edges.awsx = source[index];
		edges.awsy = source[index + 1];
		edges.awsz = source[index + 2];
		edges.awta = source[index + 3];
		return edges;
	}

	private void PredictFill127x16(IList<byte> dst, int dstI, int dstStride)
	{
		int value = BinaryHelpers2.ReplicateByte(127);
		Fill16x16(dst, dstI, value, dstStride);
	}

	private void PredictFill128x16(IList<byte> dst, int dstI, int dstStride)
	{
		int value = BinaryHelpers2.ReplicateByte(128);
		Fill16x16(dst, dstI, value, dstStride);
	}

	/// <summary>
	/// Averages 32 neighbours: 16 from the left column and 16 from the row above. Adding 16 before
	/// the shift by 5 rounds to nearest, so sums of 3200 and 3215 give 100, while 3216 gives 101.
	/// </summary>
	private void PredictDc16(IList<byte> dst, int dstI, int dstStride)
	{
		int sum = 0;
		for (int i = 0; i < 16; i++)
		{
			sum += dst[dstI - 1 + i * dstStride];
		}
		for (int j = 0; j < 16; j++)
		{
			sum += dst[dstI + j - dstStride];
		}
		int value = BinaryHelpers2.ReplicateByte(sum + 16 >> 5);
		Fill16x16(dst, dstI, value, dstStride);
	}

	/// <summary>
	/// Fills each row with its own left neighbour, written as four 4-byte words.
	/// </summary>
	private void PredictHorizontal16(IList<byte> dst, int dstI, int dstStride)
	{
		for (int i = 0; i < 16; i++)
		{
			int value = BinaryHelpers2.ReplicateByte(dst[dstI - 1 + i * dstStride]);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride + 4);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride + 8);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride + 12);
		}
	}

	/// <summary>
	/// Table order fixes the 16x16 mode numbers: 0 DC, 1 horizontal, 2 vertical, 3 true motion, 4
	/// DC from the left only, 5 DC from the top only, then fills of 128, 127 and 129 at 6, 7 and 8.
	/// </summary>
	private void InitPredictors16x16()
	{
		SetPredictors16x16(new Predictor16x16Handler[9]
		{
			PredictDc16,
			PredictHorizontal16,
			PredictVertical16,
			PredictTrueMotion16,
			PredictDc16NoTop,
			PredictDc16NoLeft,
			PredictFill128x16,
			PredictFill127x16,
			(IList<byte> dst, int dstI, int dstStride) => {
				int value = BinaryHelpers2.ReplicateByte(129);
				Fill16x16(dst, dstI, value, dstStride);
			}
		});
	}

	/// <summary>
	/// Averages only the 16 left pixels, rounding with + 8 &gt;&gt; 4.
	/// </summary>
	private void PredictDc16NoTop(IList<byte> dst, int dstI, int dstStride)
	{
		int sum = 0;
		for (int i = 0; i < 16; i++)
		{
			sum += dst[dstI - 1 + i * dstStride];
		}
		int value = BinaryHelpers2.ReplicateByte(sum + 8 >> 4);
		Fill16x16(dst, dstI, value, dstStride);
	}

	/// <summary>
	/// Each pixel becomes bkrv[1024 - corner + left + top]. With byte inputs the index runs from
	/// 769 to 1534, so the 1024 bias keeps it positive and the table must reach index 1534. For
	/// example, corner 50, left 60 and top 70 read index 1104.
	/// </summary>
	private void PredictTrueMotion16(IList<byte> dst, int dstI, int dstStride)
	{
		byte[] table = ArithmeticTables.bkrv;
		int topLeftBase = 1024 - dst[dstI - 1 - dstStride];
		int topI = dstI - dstStride;
		for (int i = 0; i < 16; i++)
		{
			// dstI has already moved down a row, so dst[dstI - 1] is the current row's left
			// neighbour.
			int rowBase = topLeftBase + dst[dstI - 1];
			for (int j = 0; j < 16; j++)
			{
				// topI stays on the row above the block, so every row reuses the same top pixels.
				dst[dstI + j] = table[rowBase + dst[topI + j]];
			}
			dstI += dstStride;
		}
	}

	/// <summary>
	/// Averages only the 16 pixels above, rounding with + 8 &gt;&gt; 4.
	/// </summary>
	private void PredictDc16NoLeft(IList<byte> dst, int dstI, int dstStride)
	{
		int sum = 0;
		for (int i = 0; i < 16; i++)
		{
			sum += dst[dstI + i - dstStride];
		}
		int value = BinaryHelpers2.ReplicateByte(sum + 8 >> 4);
		Fill16x16(dst, dstI, value, dstStride);
	}

	/// <summary>
	/// Reads the 16 bytes above as four words and repeats them in each row. Reading and writing
	/// with the same byte order leaves the bytes in place.
	/// </summary>
	private void PredictVertical16(IList<byte> dst, int dstI, int dstStride)
	{
		int top0 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride);
		int top1 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride + 4);
		int top2 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride + 8);
		int top3 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride + 12);
		for (int i = 0; i < 16; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, top0, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, top1, dstI + i * dstStride + 4);
			BinaryHelpers2.WriteLittleEndianInt32(dst, top2, dstI + i * dstStride + 8);
			BinaryHelpers2.WriteLittleEndianInt32(dst, top3, dstI + i * dstStride + 12);
		}
	}

	/// <summary>
	/// Fills the 4x4 block with 127, one word per row.
	/// </summary>
	private void PredictFill127x4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		int value = BinaryHelpers2.ReplicateByte(127);
		BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI);
		BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + 2 * dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + 3 * dstStride);
	}

	private void PredictFill128x4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		int value = BinaryHelpers2.ReplicateByte(128);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 2 * dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 3 * dstStride);
	}

	/// <summary>
	/// Averages the four pixels above and the four to the left; + 4 &gt;&gt; 3 rounds, so a sum of
	/// 804 gives 101.
	/// </summary>
	private void PredictDc4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		int value = BinaryHelpers2.ReplicateByte(dst[dstI - dstStride] + dst[dstI + 1 - dstStride] + dst[dstI + 2 - dstStride] + dst[dstI + 3 - dstStride] + dst[dstI - 1] + dst[dstI - 1 + dstStride] + dst[dstI - 1 + 2 * dstStride] + dst[dstI - 1 + 3 * dstStride] + 4 >> 3);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 2 * dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 3 * dstStride);
	}

	/// <summary>
	/// Uses the row above and the above-right pixels, t0 to t7 in awst to awta. Every pixel on one
	/// anti-diagonal x + y = k shares (t[k] + 2 t[k+1] + t[k+2] + 2) &gt;&gt; 2, so dst[dstI]
	/// centres on t1.
	/// </summary>
	private void PredictDownLeft4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
		edges = LoadTopRight(edges, topRight, topRightI);
		dst[dstI] = (byte)(edges.awst + edges.awsv + 2 * edges.awsu + 2 >> 2);
		byte value = (byte)(edges.awsu + edges.awsw + 2 * edges.awsv + 2 >> 2);
		dst[dstI + 1] = value;
		dst[dstI + dstStride] = value;
		value = (byte)(edges.awsv + edges.awsx + 2 * edges.awsw + 2 >> 2);
		dst[dstI + 2] = value;
		dst[dstI + 1 + dstStride] = value;
		dst[dstI + 2 * dstStride] = value;
		value = (byte)(edges.awsw + edges.awsy + 2 * edges.awsx + 2 >> 2);
		dst[dstI + 3] = value;
		dst[dstI + 2 + dstStride] = value;
		dst[dstI + 1 + 2 * dstStride] = value;
		dst[dstI + 3 * dstStride] = value;
		value = (byte)(edges.awsx + edges.awsz + 2 * edges.awsy + 2 >> 2);
		dst[dstI + 3 + dstStride] = value;
		dst[dstI + 2 + 2 * dstStride] = value;
		dst[dstI + 1 + 3 * dstStride] = value;
		value = (byte)(edges.awsy + edges.awta + 2 * edges.awsz + 2 >> 2);
		dst[dstI + 3 + 2 * dstStride] = value;
		dst[dstI + 2 + 3 * dstStride] = value;
		// No t8 exists, so t7 counts twice: awsz + 3 * awta is t6 + 2 t7 + t7.
		dst[dstI + 3 + 3 * dstStride] = (byte)(edges.awsz + 3 * edges.awta + 2 >> 2);
	}

	/// <summary>
	/// Pixels on one down-right diagonal share a three-tap value taken along the path from the
	/// bottom-left pixel, up through the corner and along the top row. The bottom-left pixel
	/// therefore uses only left pixels, and the top-right pixel only top pixels.
	/// </summary>
	private void PredictDownRight4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		int corner = dst[dstI - 1 - dstStride];
		dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
		edges = LoadLeft(edges, dst, dstI, dstStride);
		dst[dstI + 3 * dstStride] = (byte)(edges.awso + 2 * edges.awsn + edges.awsm + 2 >> 2);
		byte value = (byte)(edges.awsn + 2 * edges.awsm + edges.awsl + 2 >> 2);
		dst[dstI + 2 * dstStride] = value;
		dst[dstI + 1 + 3 * dstStride] = value;
		value = (byte)(edges.awsm + 2 * edges.awsl + corner + 2 >> 2);
		dst[dstI + dstStride] = value;
		dst[dstI + 1 + 2 * dstStride] = value;
		dst[dstI + 2 + 3 * dstStride] = value;
		// The main diagonal centres its filter on the corner pixel.
		value = (byte)(edges.awsl + 2 * corner + edges.awst + 2 >> 2);
		dst[dstI] = value;
		dst[dstI + 1 + dstStride] = value;
		dst[dstI + 2 + 2 * dstStride] = value;
		dst[dstI + 3 + 3 * dstStride] = value;
		value = (byte)(corner + 2 * edges.awst + edges.awsu + 2 >> 2);
		dst[dstI + 1] = value;
		dst[dstI + 2 + dstStride] = value;
		dst[dstI + 3 + 2 * dstStride] = value;
		value = (byte)(edges.awst + 2 * edges.awsu + edges.awsv + 2 >> 2);
		dst[dstI + 2] = value;
		dst[dstI + 3 + dstStride] = value;
		dst[dstI + 3] = (byte)(edges.awsu + 2 * edges.awsv + edges.awsw + 2 >> 2);
	}

	/// <summary>
	/// Each row takes its left neighbour, replicated across four bytes.
	/// </summary>
	private void PredictHorizontal4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		BinaryHelpers2.WriteLittleEndianInt32(dst, BinaryHelpers2.ReplicateByte(dst[dstI - 1]), dstI);
		BinaryHelpers2.WriteLittleEndianInt32(dst, BinaryHelpers2.ReplicateByte(dst[dstI - 1 + dstStride]), dstI + dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, BinaryHelpers2.ReplicateByte(dst[dstI - 1 + 2 * dstStride]), dstI + 2 * dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, BinaryHelpers2.ReplicateByte(dst[dstI - 1 + 3 * dstStride]), dstI + 3 * dstStride);
	}

	/// <summary>
	/// Uses only the left column. Positions step down that column with alternating two-tap averages
	/// and three-tap filters, and positions past the bottom pixel repeat awso.
	/// </summary>
	private void PredictHorizontalUp4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		dyt edges = LoadLeft(default(dyt), dst, dstI, dstStride);
		dst[dstI] = (byte)(edges.awsl + edges.awsm + 1 >> 1);
		dst[dstI + 1] = (byte)(edges.awsl + 2 * edges.awsm + edges.awsn + 2 >> 2);
		byte value = (byte)(edges.awsm + edges.awsn + 1 >> 1);
		dst[dstI + 2] = value;
		dst[dstI + dstStride] = value;
		value = (byte)(edges.awsm + 2 * edges.awsn + edges.awso + 2 >> 2);
		dst[dstI + 3] = value;
		dst[dstI + 1 + dstStride] = value;
		value = (byte)(edges.awsn + edges.awso + 1 >> 1);
		dst[dstI + 2 + dstStride] = value;
		dst[dstI + 2 * dstStride] = value;
		// No pixel lies below awso, so it counts twice: the filter is (awsn + 3 * awso + 2) >> 2.
		value = (byte)(edges.awsn + 2 * edges.awso + edges.awso + 2 >> 2);
		dst[dstI + 3 + dstStride] = value;
		dst[dstI + 1 + 2 * dstStride] = value;
		// The last six positions lie beyond the left column and all copy awso.
		value = (byte)edges.awso;
		dst[dstI + 3 + 2 * dstStride] = value;
		dst[dstI + 1 + 3 * dstStride] = value;
		dst[dstI + 3 * dstStride] = value;
		dst[dstI + 2 + 2 * dstStride] = value;
		dst[dstI + 2 + 3 * dstStride] = value;
		dst[dstI + 3 + 3 * dstStride] = value;
	}

	/// <summary>
	/// Each row is one value: the left pixel smoothed with its neighbours above and below. The
	/// corner serves above row 0, and awso repeats below row 3. Multiplying by 16843009
	/// (0x01010101) copies the byte into all four bytes, so the write's byte order has no effect.
	/// For example, corner 10, awsl 20 and awsm 30 give (10 + 40 + 30 + 2) &gt;&gt; 2 = 20.
	/// </summary>
	private void PredictHorizontalSmooth4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		byte corner = dst[dstI - 1 - dstStride];
		dyt edges = LoadLeft(default(dyt), dst, dstI, dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, (corner + 2 * edges.awsl + edges.awsm + 2 >> 2) * 16843009, dstI);
		BinaryHelpers2.WriteBigEndianInt32(dst, (edges.awsl + 2 * edges.awsm + edges.awsn + 2 >> 2) * 16843009, dstI + dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, (edges.awsm + 2 * edges.awsn + edges.awso + 2 >> 2) * 16843009, dstI + 2 * dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, (edges.awsn + 2 * edges.awso + edges.awso + 2 >> 2) * 16843009, dstI + 3 * dstStride);
	}

	/// <summary>
	/// Table order fixes the 4x4 mode numbers: 0 smoothed vertical, 1 smoothed horizontal, 2 DC, 3
	/// down-left, 4 down-right, 5 and 6 the inline directional routines, 7 vertical-left, 8
	/// horizontal-up, 9 true motion, 10 plain vertical, 11 to 13 fills of 128, 127 and 129, and 14
	/// plain horizontal.
	/// </summary>
	private void InitPredictors4x4()
	{
		SetPredictors4x4(new Predictor4x4Handler[15]
		{
			PredictVerticalSmooth4,
			PredictHorizontalSmooth4,
			PredictDc4,
			PredictDownLeft4,
			PredictDownRight4,
			(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride) => {
				// Row 0 holds two-tap averages along the corner and the top row, and row 1 holds
				// three-tap filters of the same points. Rows 2 and 3 repeat rows 0 and 1 shifted
				// one column right, and the freed first column takes left-edge filters.
				int corner = dst[dstI + -1 - dstStride];
				dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
				edges = LoadLeft(edges, dst, dstI, dstStride);
				byte value = (byte)(corner + edges.awst + 1 >> 1);
				dst[dstI] = value;
				dst[dstI + 1 + 2 * dstStride] = value;
				value = (byte)(edges.awst + edges.awsu + 1 >> 1);
				dst[dstI + 1] = value;
				dst[dstI + 2 + 2 * dstStride] = value;
				value = (byte)(edges.awsu + edges.awsv + 1 >> 1);
				dst[dstI + 2] = value;
				dst[dstI + 3 + 2 * dstStride] = value;
				dst[dstI + 3] = (byte)(edges.awsv + edges.awsw + 1 >> 1);
				value = (byte)(edges.awsl + 2 * corner + edges.awst + 2 >> 2);
				dst[dstI + dstStride] = value;
				dst[dstI + 1 + 3 * dstStride] = value;
				value = (byte)(corner + 2 * edges.awst + edges.awsu + 2 >> 2);
				dst[dstI + 1 + dstStride] = value;
				dst[dstI + 2 + 3 * dstStride] = value;
				value = (byte)(edges.awst + 2 * edges.awsu + edges.awsv + 2 >> 2);
				dst[dstI + 2 + dstStride] = value;
				dst[dstI + 3 + 3 * dstStride] = value;
				dst[dstI + 3 + dstStride] = (byte)(edges.awsu + 2 * edges.awsv + edges.awsw + 2 >> 2);
				dst[dstI + 2 * dstStride] = (byte)(corner + 2 * edges.awsl + edges.awsm + 2 >> 2);
				dst[dstI + 3 * dstStride] = (byte)(edges.awsl + 2 * edges.awsm + edges.awsn + 2 >> 2);
			},
			(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride) => {
				// Each row repeats the row above shifted two columns right. The two new left
				// entries are a two-tap average and a three-tap filter stepping down the left
				// column, while row 0's right half filters the corner and the top row.
				int corner = dst[dstI + -1 - dstStride];
				dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
				edges = LoadLeft(edges, dst, dstI, dstStride);
				byte value = (byte)(corner + edges.awsl + 1 >> 1);
				dst[dstI] = value;
				dst[dstI + 2 + dstStride] = value;
				value = (byte)(edges.awsl + 2 * corner + edges.awst + 2 >> 2);
				dst[dstI + 1] = value;
				dst[dstI + 3 + dstStride] = value;
				dst[dstI + 2] = (byte)(corner + 2 * edges.awst + edges.awsu + 2 >> 2);
				dst[dstI + 3] = (byte)(edges.awst + 2 * edges.awsu + edges.awsv + 2 >> 2);
				value = (byte)(edges.awsl + edges.awsm + 1 >> 1);
				dst[dstI + dstStride] = value;
				dst[dstI + 2 + 2 * dstStride] = value;
				value = (byte)(corner + 2 * edges.awsl + edges.awsm + 2 >> 2);
				dst[dstI + 1 + dstStride] = value;
				dst[dstI + 3 + 2 * dstStride] = value;
				value = (byte)(edges.awsm + edges.awsn + 1 >> 1);
				dst[dstI + 2 * dstStride] = value;
				dst[dstI + 2 + 3 * dstStride] = value;
				value = (byte)(edges.awsl + 2 * edges.awsm + edges.awsn + 2 >> 2);
				dst[dstI + 1 + 2 * dstStride] = value;
				dst[dstI + 3 + 3 * dstStride] = value;
				dst[dstI + 3 * dstStride] = (byte)(edges.awsn + edges.awso + 1 >> 1);
				dst[dstI + 1 + 3 * dstStride] = (byte)(edges.awsm + 2 * edges.awsn + edges.awso + 2 >> 2);
			},
			PredictVerticalLeft4,
			PredictHorizontalUp4,
			PredictTrueMotion4,
			PredictVertical4,
			PredictFill128x4,
			PredictFill127x4,
			(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride) => {
				int value = BinaryHelpers2.ReplicateByte(129);
				BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI);
				BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + dstStride);
				BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + 2 * dstStride);
				BinaryHelpers2.WriteBigEndianInt32(dst, value, dstI + 3 * dstStride);
			},
			PredictHorizontal4
		});
	}

	/// <summary>
	/// Works like the 16x16 true motion routine over 4 rows and 4 columns; topRight is not read.
	/// </summary>
	private void PredictTrueMotion4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		byte[] table = ArithmeticTables.bkrv;
		int topLeftBase = 1024 - dst[dstI - 1 - dstStride];
		int topI = dstI - dstStride;
		for (int i = 0; i < 4; i++)
		{
			int rowBase = topLeftBase + dst[dstI - 1];
			for (int j = 0; j < 4; j++)
			{
				dst[dstI + j] = table[rowBase + dst[topI + j]];
			}
			dstI += dstStride;
		}
	}

	/// <summary>
	/// Copies the 4 bytes above into every row.
	/// </summary>
	private void PredictVertical4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		int value = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 2 * dstStride);
		BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 3 * dstStride);
	}

	/// <summary>
	/// Uses the top row and topRight, t0 to t7. Rows 0 and 1 hold two-tap averages and three-tap
	/// filters starting at t0. Rows 2 and 3 repeat them shifted one column left, and their last
	/// pixels take new three-tap filters centred on t5 and t6.
	/// </summary>
	private void PredictVerticalLeft4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
		edges = LoadTopRight(edges, topRight, topRightI);
		dst[dstI] = (byte)(edges.awst + edges.awsu + 1 >> 1);
		byte b = (byte)(edges.awsu + edges.awsv + 1 >> 1);
		dst[dstI + 1] = b;
		dst[dstI + 2 * dstStride] = b;
		b = (byte)(edges.awsv + edges.awsw + 1 >> 1);
		dst[dstI + 2] = b;
		dst[dstI + 1 + 2 * dstStride] = b;
		b = (byte)(edges.awsw + edges.awsx + 1 >> 1);
		dst[dstI + 3] = b;
		dst[dstI + 2 + 2 * dstStride] = b;
		dst[dstI + dstStride] = (byte)(edges.awst + 2 * edges.awsu + edges.awsv + 2 >> 2);
		b = (byte)(edges.awsu + 2 * edges.awsv + edges.awsw + 2 >> 2);
		dst[dstI + 1 + dstStride] = b;
		dst[dstI + 3 * dstStride] = b;
		b = (byte)(edges.awsv + 2 * edges.awsw + edges.awsx + 2 >> 2);
		dst[dstI + 2 + dstStride] = b;
		dst[dstI + 1 + 3 * dstStride] = b;
		b = (byte)(edges.awsw + 2 * edges.awsx + edges.awsy + 2 >> 2);
		dst[dstI + 3 + dstStride] = b;
		dst[dstI + 2 + 3 * dstStride] = b;
		dst[dstI + 3 + 2 * dstStride] = (byte)(edges.awsx + 2 * edges.awsy + edges.awsz + 2 >> 2);
		dst[dstI + 3 + 3 * dstStride] = (byte)(edges.awsy + 2 * edges.awsz + edges.awta + 2 >> 2);
	}

	/// <summary>
	/// All four rows hold the same four values: each top pixel smoothed with its left and right
	/// neighbours. The corner sits left of awst, and the first topRight pixel sits right of awsw.
	/// </summary>
	private void PredictVerticalSmooth4(IList<byte> dst, int dstI, IList<byte> topRight, int topRightI, int dstStride)
	{
		byte corner = dst[dstI - 1 - dstStride];
		dyt edges = LoadTop(default(dyt), dst, dstI, dstStride);
		edges = LoadTopRight(edges, topRight, topRightI);
		int v = BinaryHelpers2.PackBytes(corner + 2 * edges.awst + edges.awsu + 2 >> 2, edges.awst + 2 * edges.awsu + edges.awsv + 2 >> 2, edges.awsu + 2 * edges.awsv + edges.awsw + 2 >> 2, edges.awsv + 2 * edges.awsw + edges.awsx + 2 >> 2);
		BinaryHelpers2.WriteBigEndianInt32(dst, v, dstI);
		BinaryHelpers2.WriteBigEndianInt32(dst, v, dstI + dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, v, dstI + 2 * dstStride);
		BinaryHelpers2.WriteBigEndianInt32(dst, v, dstI + 3 * dstStride);
	}

	/// <summary>
	/// Fills the 8x8 block with 127, two words per row.
	/// </summary>
	private void PredictFill127x8(IList<byte> dst, int dstI, int dstStride)
	{
		int v = BinaryHelpers2.ReplicateByte(127);
		for (int i = 0; i < 8; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride + 4);
		}
	}

	private void PredictFill128x8(IList<byte> dst, int dstI, int dstStride)
	{
		int v = BinaryHelpers2.ReplicateByte(128);
		for (int i = 0; i < 8; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride + 4);
		}
	}

	private void PredictFill129x8(IList<byte> dst, int dstI, int dstStride)
	{
		int v = BinaryHelpers2.ReplicateByte(129);
		for (int i = 0; i < 8; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, v, dstI + i * dstStride + 4);
		}
	}

	/// <summary>
	/// Each pass adds left[i], top[i], top[i + 4] and left[i + 4], so four passes sum all 16
	/// neighbours; + 8 &gt;&gt; 4 rounds the mean.
	/// </summary>
	private void PredictDc8(IList<byte> dst, int dstI, int dstStride)
	{
		int sum = 0;
		for (int i = 0; i < 4; i++)
		{
			sum += dst[dstI - 1 + i * dstStride] + dst[dstI + i - dstStride];
			sum += dst[dstI + 4 + i - dstStride];
			sum += dst[dstI - 1 + (i + 4) * dstStride];
		}
		// Multiplying by 16843009 (0x01010101) copies the mean into all four bytes, so 100 becomes
		// 0x64646464.
		sum = 16843009 * (sum + 8 >> 4);
		for (int j = 0; j < 4; j++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride + 4);
		}
		for (int k = 4; k < 8; k++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + k * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + k * dstStride + 4);
		}
	}

	private void PredictHorizontal8(IList<byte> dst, int dstI, int dstStride)
	{
		for (int i = 0; i < 8; i++)
		{
			int value = BinaryHelpers2.ReplicateByte(dst[dstI - 1 + i * dstStride]);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + i * dstStride + 4);
		}
	}

	/// <summary>
	/// Table order fixes the 8x8 mode numbers: 0 DC, 1 horizontal, 2 vertical, 3 true motion, 4 DC
	/// from the left only, 5 DC from the top only, then fills of 128, 127 and 129.
	/// </summary>
	private void InitPredictors8x8()
	{
		SetPredictors8x8(new Predictor8x8Handler[9]
		{
			PredictDc8,
			PredictHorizontal8,
			PredictVertical8,
			PredictTrueMotion8,
			PredictDc8NoTop,
			(IList<byte> dst, int dstI, int dstStride) => {
				// Averages only the 8 pixels above, rounding with + 4 >> 3.
				int sum = 0;
				for (int i = 0; i < 8; i++)
				{
					sum += dst[dstI + i - dstStride];
				}
				sum = 16843009 * (sum + 4 >> 3);
				for (int j = 0; j < 8; j++)
				{
					BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride);
					BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride + 4);
				}
			},
			PredictFill128x8,
			PredictFill127x8,
			PredictFill129x8
		});
	}

	/// <summary>
	/// Averages only the 8 left pixels; a sum of 804 gives (804 + 4) &gt;&gt; 3 = 101.
	/// </summary>
	private void PredictDc8NoTop(IList<byte> dst, int dstI, int dstStride)
	{
		int sum = 0;
		for (int i = 0; i < 8; i++)
		{
			sum += dst[dstI - 1 + i * dstStride];
		}
		sum = 16843009 * (sum + 4 >> 3);
		for (int j = 0; j < 8; j++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, sum, dstI + j * dstStride + 4);
		}
	}

	/// <summary>
	/// Uses the same lookup as the 16x16 version over 8 rows, so the index again stays between 769
	/// and 1534.
	/// </summary>
	private void PredictTrueMotion8(IList<byte> dst, int dstI, int dstStride)
	{
		byte[] table = ArithmeticTables.bkrv;
		int topLeftBase = 1024 - dst[dstI - 1 - dstStride];
		int topI = dstI - dstStride;
		for (int i = 0; i < 8; i++)
		{
			int rowBase = topLeftBase + dst[dstI - 1];
			for (int j = 0; j < 8; j++)
			{
				dst[dstI + j] = table[rowBase + dst[topI + j]];
			}
			dstI += dstStride;
		}
	}

	/// <summary>
	/// Repeats the 8 bytes above in every row as two words.
	/// </summary>
	private void PredictVertical8(IList<byte> dst, int dstI, int dstStride)
	{
		int top0 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride);
		int top1 = BinaryHelpers2.ReadLittleEndianInt32(dst, dstI - dstStride + 4);
		for (int i = 0; i < 8; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, top0, dstI + i * dstStride);
			BinaryHelpers2.WriteLittleEndianInt32(dst, top1, dstI + i * dstStride + 4);
		}
	}

	/// <summary>
	/// Writes value as four words per row for 16 rows, stepping dstI by dstStride; the DC and
	/// constant 16x16 modes share it.
	/// </summary>
	private static void Fill16x16(IList<byte> dst, int dstI, int value, int dstStride)
	{
		for (int i = 0; i < 16; i++)
		{
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 4);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 8);
			BinaryHelpers2.WriteLittleEndianInt32(dst, value, dstI + 12);
			dstI += dstStride;
		}
	}
}
