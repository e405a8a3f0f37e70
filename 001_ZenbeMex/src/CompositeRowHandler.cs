/// <summary>
/// Represents a streaming YCbCr -> RGB data converter.
/// Uses fixed-point arithmetics.
/// </summary>
/// <remarks>
/// Conversion factors are based on the CCIR 601 Y'CbCr color model formula.
/// </remarks>
internal sealed class CompositeRowHandler : TransformBase
{
	/// <summary>
	/// Supplies Width, Height, BytesPerPixel, the subsampling mode, the color space and the clamp
	/// table that every conversion reads.
	/// </summary>
	readonly Buffer2 settings;

	const double kBtoG = 0.344136286;
	const double kCtoB = 1.772;
	const double kCtoG = 0.714136286;
	const double kCtoR = 1.402;

	/// <summary>
	/// Set when VerticalSubsampling is 2, which makes Transform take the ConvertNN path that emits
	/// two rows per chroma row.
	/// </summary>
	bool subsampled;

	/// <summary>
	/// Lookup tables indexed by a chroma byte from 0 to 255: crToR and cbToB hold rounded integer
	/// offsets, while crToG and cbToG hold unshifted 16.16 products that are added and then shifted
	/// right by 16, so green is rounded only once through the +32768 stored in cbToG.
	/// </summary>
	int[] crToR;
	int[] cbToB;
	int[] crToG;
	int[] cbToG;

	/// <summary>
	/// Holds the second converted row of a pair when the output has room for only one row; the next
	/// ConvertNN call copies it out.
	/// </summary>
	byte[] spareRow;

	bool hasPendingRow;
	int rowLength;
	/// <summary>
	/// Counts output rows still to produce; only Flush sets it (from Height), and ConvertNN clamps
	/// each step to it.
	/// </summary>
	int remainingRows;

	public CompositeRowHandler(Buffer2 settings)
	{
		this.settings = settings;

		isFinished = false;
		// Bytes in one output row, e.g. 640 pixels × 3 = 1920; it sizes spareRow and the copy of a
		// pending row.
		rowLength = settings.Width * settings.BytesPerPixel;

		// Vertical chroma subsampling
		if (settings.VerticalSubsampling == 2)
		{
			subsampled = true;
			spareRow = new byte[rowLength];
		}
		else
		{
			subsampled = false;
		}

		// Create pre-computed tables
		if (settings.ColorSpace == ColorSpace2.ExtendedYCbCr)
			CreateScaledTables();
		else
			CreateTables();
	}

	public override void Flush()
	{
		hasPendingRow = false;
		remainingRows = settings.Height;
	}

	public override void Transform(ByteTableView[] data, ref int line, int stride, byte[][] output, ref int outputIndex, int width)
	{
		if (subsampled)
			ConvertNN(data, ref line, output, ref outputIndex, width);
		else
			Convert444(data, ref line, output, ref outputIndex);
	}

	// One output row per chroma row
	void Convert444(ByteTableView[] data, ref int line, byte[][] output, ref int outputIndex)
	{
		Convert444(data, line, output, outputIndex);
		outputIndex++;
		line++;
	}

	// Two output rows per chroma row
	void ConvertNN(ByteTableView[] data, ref int line, byte[][] output, ref int outputIndex, int width)
	{
		int length;

		if (hasPendingRow)
		{
			// A pending row is delivered alone; line is advanced afterwards because hasPendingRow
			// is cleared here.
			ArrayFactory.Copy(new byte[][] { spareRow }, 0, output, outputIndex, 1, rowLength);
			length = 1;
			hasPendingRow = false;
		}
		else
		{
			// Two rows are wanted, clamped by the rows left and by the room left in output; e.g.
			// remainingRows 5, outputIndex 9, width 10 gives length 1, so the second row goes to
			// spareRow.
			length = 2;
			if (length > remainingRows)
				length = remainingRows;
			width -= outputIndex;
			if (length > width)
				length = width;
			byte[][] chroma = new byte[2][];
			chroma[0] = output[outputIndex];
			if (length > 1)
				chroma[1] = output[outputIndex + 1];
			else
			{
				chroma[1] = spareRow;
				hasPendingRow = true;
			}

			ConvertNN(data, line, chroma);
		}

		outputIndex += length;
		remainingRows -= length;

		// line moves to the next chroma row only after both rows of its pair have been delivered.
		if (!hasPendingRow)
			line++;
	}

	/// <summary>
	/// Each chroma sample serves two horizontally adjacent pixels, written as three bytes each;
	/// every channel is looked up as tbl[tbloffset + luma + offset], so the table must cover
	/// offsets from about -227 (cbToB at Cb 0) up to 255 + 227.
	/// </summary>
	void Convert444(ByteTableView[] data, int line, byte[][] output, int outputIndex)
	{
		int lumaIdx = 0;
		int cbIdx = 0;
		int crIdx = 0;
		int idx = 0;
		int p;
		byte[] tbl = settings.ClampTable;
		int tbloffset = settings.ClampTableOffset;

		byte[] stride1 = data[0][line];
		byte[] stride2 = data[1][line];
		byte[] stride3 = data[2][line];

		int halfwidth;
		for (halfwidth = settings.Width >> 1; halfwidth > 0; halfwidth--)
		{
			int u = stride2[cbIdx++];
			int v = stride3[crIdx++];

			int rUV = crToR[v];
			// Green sums the two raw 16.16 products before the shift; e.g. Cb = Cr = 255 gives
			// (-2831590 - 5943854) >> 16 = -134.
			int gUV = (cbToG[u] + crToG[v]) >> 16;
			int bUV = cbToB[u];

			p = stride1[lumaIdx++];
			output[outputIndex][idx] = tbl[tbloffset + p + rUV];
			output[outputIndex][idx + 1] = tbl[tbloffset + p + gUV];
			output[outputIndex][idx + 2] = tbl[tbloffset + p + bUV];
			idx += 3;

			p = stride1[lumaIdx++];
			output[outputIndex][idx] = tbl[tbloffset + p + rUV];
			output[outputIndex][idx + 1] = tbl[tbloffset + p + gUV];
			output[outputIndex][idx + 2] = tbl[tbloffset + p + bUV];
			idx += 3;
		}

		// With an odd width the last pixel uses the chroma sample that follows the paired ones.
		if ((settings.Width & 1) != 0)
		{
			int u = stride2[cbIdx];
			int v = stride3[crIdx];
			int rUV = crToR[v];
			int gUV = (cbToG[u] + crToG[v]) >> 16;
			int bUV = cbToB[u];

			p = stride1[lumaIdx];
			output[outputIndex][idx] = tbl[tbloffset + p + rUV];
			output[outputIndex][idx + 1] = tbl[tbloffset + p + gUV];
			output[outputIndex][idx + 2] = tbl[tbloffset + p + bUV];
		}
	}

	// Each chroma sample covers 2x2 luma pixels: two luma rows are converted at once.
	void ConvertNN(ByteTableView[] data, int line, byte[][] output)
	{
		byte[] tmpChroma;
		int tableOffset, sourceIdx0, sourceIdx1, uIdx, vIdx, halfwidth, c, outputIdx0, outputIdx1, u, v, rUV, gUV, bUV;

		// Luma rows line*2 and line*2+1 share chroma row line, and are written to output[0] and
		// output[1] respectively.
		int yIdx1 = line * 2;
		int yIdx2 = line * 2 + 1;
		sourceIdx0 = 0;
		sourceIdx1 = 0;
		uIdx = 0;
		vIdx = 0;
		outputIdx0 = 0;
		outputIdx1 = 0;
		tmpChroma = settings.ClampTable;
		tableOffset = settings.ClampTableOffset;
		byte[] stride1 = data[0][yIdx1];
		byte[] stride2 = data[0][yIdx2];
		byte[] stride3 = data[1][line];
		byte[] stride4 = data[2][line];

		for (halfwidth = settings.Width >> 1; halfwidth > 0; halfwidth--)
		{
			u = stride3[uIdx++];
			v = stride4[vIdx++];
			rUV = crToR[v];
			gUV = (cbToG[u] + crToG[v]) >> 16;
			bUV = cbToB[u];
			c = stride1[sourceIdx0++];
			output[0][outputIdx0] = tmpChroma[tableOffset + c + rUV];
			output[0][outputIdx0 + 1] = tmpChroma[tableOffset + c + gUV];
			output[0][outputIdx0 + 2] = tmpChroma[tableOffset + c + bUV];
			outputIdx0 += 3;
			c = stride1[sourceIdx0++];
			output[0][outputIdx0] = tmpChroma[tableOffset + c + rUV];
			output[0][outputIdx0 + 1] = tmpChroma[tableOffset + c + gUV];
			output[0][outputIdx0 + 2] = tmpChroma[tableOffset + c + bUV];
			outputIdx0 += 3;
			c = stride2[sourceIdx1++];
			output[1][outputIdx1] = tmpChroma[tableOffset + c + rUV];
			output[1][outputIdx1 + 1] = tmpChroma[tableOffset + c + gUV];
			output[1][outputIdx1 + 2] = tmpChroma[tableOffset + c + bUV];
			outputIdx1 += 3;
			c = stride2[sourceIdx1++];
			output[1][outputIdx1] = tmpChroma[tableOffset + c + rUV];
			output[1][outputIdx1 + 1] = tmpChroma[tableOffset + c + gUV];
			output[1][outputIdx1 + 2] = tmpChroma[tableOffset + c + bUV];
			outputIdx1 += 3;
		}

		if ((settings.Width & 1) != 0)
		{
			u = stride3[uIdx];
			v = stride4[vIdx];
			rUV = crToR[v];
			gUV = (cbToG[u] + crToG[v]) >> 16;
			bUV = cbToB[u];
			c = stride1[sourceIdx0];
			output[0][outputIdx0] = tmpChroma[tableOffset + c + rUV];
			output[0][outputIdx0 + 1] = tmpChroma[tableOffset + c + gUV];
			output[0][outputIdx0 + 2] = tmpChroma[tableOffset + c + bUV];
			c = stride2[sourceIdx1];
			output[1][outputIdx1] = tmpChroma[tableOffset + c + rUV];
			output[1][outputIdx1 + 1] = tmpChroma[tableOffset + c + gUV];
			output[1][outputIdx1 + 2] = tmpChroma[tableOffset + c + bUV];
		}
	}

	void CreateTables()
	{
		int v;
		int pr;
		crToR = new int[256];
		cbToB = new int[256];
		crToG = new int[256];
		cbToG = new int[256];
		// pr runs from -128 to 127, centring the chroma byte; e.g. v = 255 gives crToR = (91881 ×
		// 127 + 32768) >> 16 = 178.
		for (v = 0, pr = -128; v <= 255; v++, pr++)
		{
			crToR[v] = (ToFixed(kCtoR) * pr + 32768) >> 16;
			cbToB[v] = (ToFixed(kCtoB) * pr + 32768) >> 16;
			crToG[v] = -ToFixed(kCtoG) * pr;
			cbToG[v] = -ToFixed(kBtoG) * pr + 32768;
		}
	}

	/// <summary>
	/// Each factor is twice its counterpart in CreateTables (2.804 = 2 × 1.402), so every chroma
	/// step moves the color twice as far.
	/// </summary>
	void CreateScaledTables()
	{
		int v;
		int pr;
		crToR = new int[256];
		cbToB = new int[256];
		crToG = new int[256];
		cbToG = new int[256];
		for (v = 0, pr = -128; v <= 255; v++, pr++)
		{
			crToR[v] = (ToFixed(2.804) * pr + 32768) >> 16;
			cbToB[v] = (ToFixed(3.544) * pr + 32768) >> 16;
			crToG[v] = -ToFixed(1.428272572) * pr;
			cbToG[v] = -ToFixed(0.688272572) * pr + 32768;
		}
	}

	/// <summary>
	/// Converts to 16.16 fixed point with rounding, e.g. 1.772 × 65536 + 0.5 truncates to 116130.
	/// </summary>
	static int ToFixed(double f)
	{
		return (int)(f * 65536d + 0.5);
	}
}
