/*
 * Codes image rows with a context model over two-row buffers. For each sample, the left,
 * above-left, above and above-right neighbours give three quantized gradients, which combine into
 * one context. A zero context hands a stretch of samples to the subclass's run coder. Any other
 * context gets a median prediction and a ResolveSymbol call, and the result overwrites the sample
 * so later neighbours read it. ApplyParameters must run first, because it sets the thresholds
 * Quantize reads and rebuilds the models. The Encode methods set the sink's chunks, walk planes in
 * one of three orders, and carry levelIndex from row to row.
 */
using System;
using ZenviNor;

internal abstract class ContextRowCodec
{
	protected readonly int[] rowsY;

	protected readonly IByteSink lineQuavalior;

	protected readonly SamplingInfo encoderOptions;

	protected readonly AdaptiveRiceModel[] arithCtx;

	protected readonly ContextModel[] internalCtx;

	/// <summary>
	/// Its GetWidth and GetBitDepth feed the default thresholds, GetBitDepth also sets the zero
	/// band in Quantize, and GetHeight sizes the models.
	/// </summary>
	private PngHeader2 qMode;

	/// <summary>
	/// Kept between 0 and 31 by IncreaseLevel and DecreaseLevel; the Encode loops restore it before
	/// each row and save it after, per plane when planes take turns.
	/// </summary>
	private int levelIndex;

	/// <summary>
	/// Start indexes of the above row and the current row inside one two-row buffer; they swap on
	/// row parity, so the row just coded becomes the next row's above row without copying.
	/// </summary>
	private int prevRowOffset;

	private int currRowOffset;

	/// <summary>
	/// Set by ApplyParameters; Quantize needs threshold1 &lt;= threshold2 &lt;= threshold3 for its
	/// levels to rise in order, which the clamping in CreateDefaultParameters gives.
	/// </summary>
	private int threshold1;

	private int threshold2;

	private int threshold3;

	/// <summary>
	/// Output window in full-resolution coordinates, kept from the last clipped call; while it is
	/// the default empty rectangle no row falls inside it, so WriteBytesAt is not reached.
	/// </summary>
	private Rectangle clipRect;

	private sbyte[] quantizationTable;

	/// <summary>
	/// The returned value is stored in place of the sample and is what later predictions read.
	/// </summary>
	protected abstract int ResolveSymbol(int context, int sample, int prediction);

	/// <summary>
	/// Each EncodeRun returns how many samples it covered; the row loops only advance position by
	/// this, so it must be at least one.
	/// </summary>
	protected abstract int EncodeRun(int plane, byte[] line, int position);

	protected abstract int EncodeRun(byte[][] lines, int position);

	protected PngHeader2 GetCodingState()
	{
		return qMode;
	}

	protected int GetLevelIndex()
	{
		return levelIndex;
	}

	protected int GetPrevRowOffset()
	{
		return prevRowOffset;
	}

	protected int GetCurrRowOffset()
	{
		return currRowOffset;
	}

	/// <summary>
	/// A scan table whose sample count is neither 0 nor 64 gives the three-argument
	/// CircularModularCodec, else a nonzero sample depth gives the two-argument one, else
	/// BitRangeMap; maxValue is 2^GetMaxWidth - 1, so 8 gives 255.
	/// </summary>
	public static PngHeader2 CreateCodingState(SamplingInfo encoderOptions)
	{
		FrameInfo frameInfo = encoderOptions.GetScanTable();
		int maxValue = (1 << encoderOptions.GetMaxWidth()) - 1;
		if (frameInfo != null && frameInfo.GetSampleCount() != 0 && frameInfo.GetSampleCount() != 64)
		{
			return new CircularModularCodec(maxValue, encoderOptions.GetSampleDepth(), frameInfo.GetSampleCount());
		}
		if (encoderOptions.GetSampleDepth() != 0)
		{
			return new CircularModularCodec(maxValue, encoderOptions.GetSampleDepth());
		}
		return new BitRangeMap(encoderOptions.GetMaxWidth());
	}

	public void ApplyParameters(FrameInfo info)
	{
		if (info == null)
		{
			info = CreateDefaultParameters(qMode.GetWidth(), qMode.GetBitDepth());
		}
		// MinY, MaxX and MaxY become the three thresholds, and the sample count becomes the reset
		// value of both ContextModel entries.
		InitializeContexts(info.GetMinY(), info.GetMaxX(), info.GetMaxY(), info.GetSampleCount());
	}

	public void EncodeLine(int plane, IBufferWriter3 rc)
	{
		lineQuavalior.SetChunks(new IBufferWriter3[] { rc });
		EncodeComponent(plane);
	}

	public void EncodeLinesInterleaved(IBufferWriter3[] rc)
	{
		lineQuavalior.SetChunks(rc);
		EncodePlanesInterleaved();
	}

	public void EncodeLinesSequential(IBufferWriter3[] rc)
	{
		lineQuavalior.SetChunks(rc);
		EncodePlanesSequential();
	}

	/// <summary>
	/// The clipped variants only store rect before doing the same work; the unclipped ones reuse
	/// whatever clipRect was stored last.
	/// </summary>
	public void EncodeLineClipped(int plane, IBufferWriter3 rc, Rectangle rect)
	{
		clipRect = rect;
		lineQuavalior.SetChunks(new IBufferWriter3[] { rc });
		EncodeComponent(plane);
	}

	public void EncodeLinesInterleavedClipped(IBufferWriter3[] rc, Rectangle rect)
	{
		clipRect = rect;
		lineQuavalior.SetChunks(rc);
		EncodePlanesInterleaved();
	}

	public void EncodeLinesSequentialClipped(IBufferWriter3[] rc, Rectangle rect)
	{
		clipRect = rect;
		lineQuavalior.SetChunks(rc);
		EncodePlanesSequential();
	}

	public void EncodeComponent(int plane)
	{
		// Each row gets one border byte before and after it, so positions -1 and width can be
		// read; width 4 gives stride 6 and rows at 1..4 and 7..10 of a 12-byte array.
		int stride = encoderOptions.GetHorizontalScales()[plane] + 2;
		byte[] lines = new byte[2 * stride];
		int savedLevel = 0;
		Rectangle planeRect = default(Rectangle);
		// Scales the clip to this plane's sampling, with start rounded down and size rounded up:
		// factor 1 of max 2 maps X 5 and width 7 to X 2 and width 4.
		planeRect.X = clipRect.X * encoderOptions.GetHorizontalFactors()[plane] / encoderOptions.GetMaxHorizontalFactor();
		planeRect.Y = clipRect.Y * encoderOptions.GetVerticalFactors()[plane] / encoderOptions.GetMaxVerticalFactor();
		planeRect.Width = IntMath2.CeilDivide(clipRect.Width * encoderOptions.GetHorizontalFactors()[plane], encoderOptions.GetMaxHorizontalFactor());
		planeRect.Height = IntMath2.CeilDivide(clipRect.Height * encoderOptions.GetVerticalFactors()[plane], encoderOptions.GetMaxVerticalFactor());
		int width = encoderOptions.GetHorizontalScales()[plane];
		int height = encoderOptions.GetVerticalScales()[plane];
		for (int row = 0; row < height; row++)
		{
			// Even rows code into the second half with the first half above, and odd rows swap;
			// row 0 reads an all-zero above row.
			if ((row & 1) == 1)
			{
				prevRowOffset = 1 + stride;
				currRowOffset = 1;
			}
			else
			{
				prevRowOffset = 1;
				currRowOffset = 1 + stride;
			}
			// EncodeRow reads each sample from the current row, so the row has to be in place
			// before coding.
			lineQuavalior.WriteBytes(0, lines, currRowOffset, width, stride);
			levelIndex = savedLevel;
			// Repeats the last above sample one place right, giving the last column an above-right
			// neighbour.
			lines[prevRowOffset + width] = lines[prevRowOffset + width - 1];
			// Column 0 gets the first above sample as its left; its above-left is the previous
			// row's own left border.
			lines[currRowOffset - 1] = lines[prevRowOffset];
			EncodeRow(plane, lines);
			savedLevel = levelIndex;
			// Only rows inside the scaled window are written, and only the window's columns.
			if (planeRect.Y <= row && row < planeRect.Y + planeRect.Height)
			{
				lineQuavalior.WriteBytesAt(0, lines, currRowOffset + planeRect.X, planeRect.Width, stride);
			}
			prevRowOffset += stride;
			currRowOffset += stride;
		}
		lineQuavalior.Flush();
	}

	/// <summary>
	/// Codes all planes at the shared sampled width and height. At each position every plane is
	/// coded before moving right, and the unscaled clipRect selects the output.
	/// </summary>
	public void EncodePlanesSequential()
	{
		int planes = encoderOptions.GetComponentCount();
		int width = encoderOptions.GetHorizontalSampling();
		int height = encoderOptions.GetVerticalSampling();
		int stride = width + 2;
		byte[][] lines = new byte[planes][];
		for (int i = 0; i < planes; i++)
		{
			lines[i] = new byte[2 * stride];
		}
		int savedLevel = 0;
		for (int row = 0; row < height; row++)
		{
			if ((row & 1) == 1)
			{
				prevRowOffset = 1 + stride;
				currRowOffset = 1;
			}
			else
			{
				prevRowOffset = 1;
				currRowOffset = 1 + stride;
			}
			for (int plane = 0; plane < planes; plane++)
			{
				byte[] line = lines[plane];
				lineQuavalior.WriteBytes(plane, line, currRowOffset, width, stride);
				line[prevRowOffset + width] = line[prevRowOffset + width - 1];
				line[currRowOffset - 1] = line[prevRowOffset];
			}
			levelIndex = savedLevel;
			EncodeRow(lines);
			savedLevel = levelIndex;
			if (clipRect.Y <= row && row < clipRect.Y + clipRect.Height)
			{
				for (int plane = 0; plane < planes; plane++)
				{
					lineQuavalior.WriteBytesAt(plane, lines[plane], currRowOffset + clipRect.X, clipRect.Width, stride);
				}
			}
			prevRowOffset += stride;
			currRowOffset += stride;
		}
		lineQuavalior.Flush();
	}

	/// <summary>
	/// Each plane gets its own buffer, offsets, saved level and scaled window, and the planes take
	/// turns coding up to their vertical factor in rows. Factors 2, 1, 1 code two rows of plane 0
	/// and then one row each of planes 1 and 2 per round, until every plane is done.
	/// </summary>
	public void EncodePlanesInterleaved()
	{
		int planes = encoderOptions.GetComponentCount();
		int stride;
		byte[] line;
		int[] savedLevels = new int[planes];
		byte[][] lines = new byte[planes][];
		int[] rows = new int[planes];
		int[] prevOffsets = new int[planes];
		int[] currOffsets = new int[planes];
		Rectangle[] planeRects = new Rectangle[planes];
		int totalRows = 0;
		for (int i = 0; i < planes; i++)
		{
			stride = encoderOptions.GetHorizontalScales()[i] + 2;
			lines[i] = new byte[2 * stride];
			planeRects[i].X = clipRect.X * encoderOptions.GetHorizontalFactors()[i] / encoderOptions.GetMaxHorizontalFactor();
			planeRects[i].Y = clipRect.Y * encoderOptions.GetVerticalFactors()[i] / encoderOptions.GetMaxVerticalFactor();
			planeRects[i].Width = IntMath2.CeilDivide(clipRect.Width * encoderOptions.GetHorizontalFactors()[i], encoderOptions.GetMaxHorizontalFactor());
			planeRects[i].Height = IntMath2.CeilDivide(clipRect.Height * encoderOptions.GetVerticalFactors()[i], encoderOptions.GetMaxVerticalFactor());
			totalRows += encoderOptions.GetVerticalScales()[i];
		}
		int encodedRows = 0;
		while (encodedRows < totalRows)
		{
			for (int plane = 0; plane < encoderOptions.GetComponentCount(); plane++)
			{
				int row = rows[plane];
				int width = encoderOptions.GetHorizontalScales()[plane];
				// A finished plane is skipped while other planes still have rows.
				if (row >= encoderOptions.GetVerticalScales()[plane])
				{
					continue;
				}
				Rectangle rectangle = planeRects[plane];
				for (int k = 0; k < encoderOptions.GetVerticalFactors()[plane] && row < encoderOptions.GetVerticalScales()[plane]; k++)
				{
					stride = width + 2;
					if ((row & 1) == 1)
					{
						prevOffsets[plane] = 1 + stride;
						currOffsets[plane] = 1;
					}
					else
					{
						prevOffsets[plane] = 1;
						currOffsets[plane] = 1 + stride;
					}
					// The shared fields are loaded from this plane's saved values, because
					// EncodeRow and the subclass read them.
					levelIndex = savedLevels[plane];
					prevRowOffset = prevOffsets[plane];
					currRowOffset = currOffsets[plane];
					line = lines[plane];
					lineQuavalior.WriteBytes(plane, line, currRowOffset, width, stride);
					line[prevRowOffset + width] = line[prevRowOffset + width - 1];
					line[currRowOffset - 1] = line[prevRowOffset];
					EncodeRow(plane, line);
					savedLevels[plane] = levelIndex;
					prevOffsets[plane] += stride;
					currOffsets[plane] += stride;
					if (rectangle.Y <= row && row < rectangle.Y + rectangle.Height)
					{
						lineQuavalior.WriteBytesAt(plane, line, currRowOffset + rectangle.X, rectangle.Width, stride);
					}
					row++;
					encodedRows++;
				}
				rows[plane] = row;
			}
		}
		lineQuavalior.Flush();
	}

	/// <summary>
	/// Folds signed values onto non-negatives: n &gt;= 0 gives 2n and negatives give -2n-1, so 0,
	/// -1, 1, -2, 2 map to 0, 1, 2, 3, 4, while n lies in -2^30 to 2^30-1.
	/// </summary>
	protected static int MixBits(int n)
	{
		return (n >> 30) ^ (2 * n);
	}

	/// <summary>
	/// With y as a sign mask, 0 returns x and -1 returns -x; x 5 and y -1 give -6 + 1 = -5.
	/// </summary>
	protected static int ComputeXorDelta(int x, int y)
	{
		return (x ^ y) - y;
	}

	protected void IncreaseLevel()
	{
		if (levelIndex < 31)
		{
			levelIndex++;
		}
	}

	protected void DecreaseLevel()
	{
		if (levelIndex > 0)
		{
			levelIndex--;
		}
	}

	/// <summary>
	/// Each gradient lies in -4..4, so the result spans -364..364 and is zero only when all three
	/// are zero, which is the flat case that starts run coding.
	/// </summary>
	private static int ComputeContext(int da, int db, int dc)
	{
		return (da * 9 + db) * 9 + dc;
	}

	/// <summary>
	/// When aboveLeft lies outside the range of left and above, this returns whichever of the two
	/// is farther from it; otherwise it returns left + above - aboveLeft. With left 10 and above
	/// 20, aboveLeft 5 gives 20, 25 gives 10 and 15 gives 15.
	/// </summary>
	private static int PredictMedian(int left, int above, int aboveLeft)
	{
		int sign = IntMath.GetSignMask(above - left);
		if ((sign ^ (aboveLeft - left)) < 0)
		{
			return above;
		}
		if ((sign ^ (above - aboveLeft)) < 0)
		{
			return left;
		}
		return left + above - aboveLeft;
	}

	/// <summary>
	/// maxValue 255 and near 0 give factor 1 and thresholds 3, 7 and 21. Each threshold is kept at
	/// or above the previous one, the first at or above near + 1, and none above maxValue.
	/// </summary>
	private static FrameInfo CreateDefaultParameters(int maxValue, int near)
	{
		FrameInfo parameters = new FrameInfo();
		int factor = (Math.Min(maxValue, 4095) + 128) / 256;
		parameters.SetMinY(ClampThreshold(factor + 2 + 3 * near, near + 1, maxValue));
		parameters.SetMaxX(ClampThreshold(factor * 4 + 3 + 5 * near, parameters.GetMinY(), maxValue));
		parameters.SetMaxY(ClampThreshold(factor * 17 + 4 + 7 * near, parameters.GetMaxX(), maxValue));
		parameters.SetMinX(maxValue);
		parameters.SetSampleCount(64);
		return parameters;
	}

	/// <summary>
	/// An out-of-range value falls back to minimum, not to the nearest bound: 300 with range 7..255
	/// gives 7.
	/// </summary>
	private static int ClampThreshold(int value, int minimum, int maximum)
	{
		if (value > maximum || value < minimum)
		{
			return minimum;
		}
		return value;
	}

	private void EncodeRow(int plane, byte[] line)
	{
		int position = 0;
		while (position < encoderOptions.GetHorizontalScales()[plane])
		{
			byte left = line[currRowOffset + position - 1];
			byte aboveLeft = line[prevRowOffset + position - 1];
			byte above = line[prevRowOffset + position];
			byte aboveRight = line[prevRowOffset + position + 1];
			int context = ComputeContext(Quantize(aboveRight - above), Quantize(above - aboveLeft), Quantize(aboveLeft - left));
			if (context == 0)
			{
				position += EncodeRun(plane, line, position);
				continue;
			}
			byte sample = line[currRowOffset + position];
			int prediction = PredictMedian(left, above, aboveLeft);
			int coded = ResolveSymbol(context, sample, prediction);
			// The coded value replaces the sample, so the next pixel's left and the next row's
			// above are the coded values.
			line[currRowOffset + position] = (byte)coded;
			position++;
		}
	}

	/// <summary>
	/// All planes share one position. A run starts only where every plane's context is zero;
	/// otherwise each plane codes its sample with its own context and prediction.
	/// </summary>
	private void EncodeRow(byte[][] lines)
	{
		byte[] lefts = new byte[encoderOptions.GetComponentCount()];
		byte[] aboveLefts = new byte[encoderOptions.GetComponentCount()];
		byte[] aboves = new byte[encoderOptions.GetComponentCount()];
		int[] contexts = new int[encoderOptions.GetComponentCount()];
		int position = 0;
		while (position < encoderOptions.GetHorizontalSampling())
		{
			bool allFlat = true;
			for (int i = 0; i < encoderOptions.GetComponentCount(); i++)
			{
				byte[] line = lines[i];
				lefts[i] = line[currRowOffset + position - 1];
				aboveLefts[i] = line[prevRowOffset + position - 1];
				aboves[i] = line[prevRowOffset + position];
				byte aboveRight = line[prevRowOffset + position + 1];
				contexts[i] = ComputeContext(Quantize(aboveRight - aboves[i]), Quantize(aboves[i] - aboveLefts[i]), Quantize(aboveLefts[i] - lefts[i]));
				if (contexts[i] != 0)
				{
					allFlat = false;
				}
			}
			if (allFlat)
			{
				position += EncodeRun(lines, position);
				continue;
			}
			for (int j = 0; j < encoderOptions.GetComponentCount(); j++)
			{
				byte[] line = lines[j];
				byte sample = line[currRowOffset + position];
				byte coded = (byte)ResolveSymbol(contexts[j], sample, PredictMedian(lefts[j], aboves[j], aboveLefts[j]));
				line[currRowOffset + position] = coded;
			}
			position++;
		}
	}

	private void InitializeContexts(int t1, int t2, int t3, int resetValue)
	{
		threshold1 = t1;
		threshold2 = t2;
		threshold3 = t3;
		// The thresholds are stored before this call because it compares them with the defaults
		// and fills the table through Quantize.
		PrepareQuantizationTable();
		// Grows with GetHeight: 255 gives (255 + 32) / 64 = 4, and anything below 96 gives the
		// floor of 2.
		int contextSize = Math.Max(2, (qMode.GetHeight() + 32) / 64);
		for (uint index = 0u; index < arithCtx.Length; index++)
		{
			arithCtx[index] = new AdaptiveRiceModel(contextSize);
		}
		internalCtx[0] = new ContextModel(Math.Max(2, (qMode.GetHeight() + 32) / 64), 0, resetValue);
		internalCtx[1] = new ContextModel(Math.Max(2, (qMode.GetHeight() + 32) / 64), 1, resetValue);
		levelIndex = 0;
	}

	private void PrepareQuantizationTable()
	{
		// The lookup is built only for bit depth 0, GetInterlaceMethod 8 with width 255, and
		// default thresholds; otherwise the table keeps its old value.
		if (qMode.GetBitDepth() == 0 && qMode.GetWidth() == (1 << qMode.GetInterlaceMethod()) - 1)
		{
			FrameInfo defaults = CreateDefaultParameters(qMode.GetWidth(), qMode.GetBitDepth());
			if (defaults.GetMinY() == threshold1 && defaults.GetMaxX() == threshold2 && defaults.GetMaxY() == threshold3 && qMode.GetInterlaceMethod() == 8)
			{
				quantizationTable = BuildQuantizationLookup(8);
			}
		}
	}

	/// <summary>
	/// GetBitDepth sets the zero band. Thresholds 3, 7, 21 with depth 0 give 0 for 0, 1 for 1..2, 2
	/// for 3..6, 3 for 7..20 and 4 from 21 up, mirrored for negatives.
	/// </summary>
	private sbyte Quantize(int delta)
	{
		if (delta <= -threshold3)
		{
			return -4;
		}
		if (delta <= -threshold2)
		{
			return -3;
		}
		if (delta <= -threshold1)
		{
			return -2;
		}
		if (delta < -qMode.GetBitDepth())
		{
			return -1;
		}
		if (delta <= qMode.GetBitDepth())
		{
			return 0;
		}
		if (delta < threshold1)
		{
			return 1;
		}
		if (delta < threshold2)
		{
			return 2;
		}
		if (delta < threshold3)
		{
			return 3;
		}
		return 4;
	}

	private sbyte[] BuildQuantizationLookup(int bits)
	{
		// GetMinX holds maxValue, so 8 bits give a range of 256 and a 512-entry table indexed by
		// delta + 256.
		int range = CreateDefaultParameters((1 << bits) - 1, 0).GetMinX() + 1;
		sbyte[] table = new sbyte[range * 2];
		for (int delta = -range; delta < range; delta++)
		{
			table[range + delta] = Quantize(delta);
		}
		return table;
	}
}
