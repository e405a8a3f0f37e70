/// <summary>
/// Unpacks packed bytes into rank arrays of short coefficients and multiplies coefficient arrays so
/// that x^blockLength wraps to −1, keeping only 16-bit results. UnpackLayered and UnpackPlanes
/// first copy the packed region of the source into a buffer through the parameters' basd call, then
/// split that buffer into rank slices. ConvolveAll and ConvolveRows form matrix-vector and
/// row-vector sums from MultiplyAccumulate. MultiplyAccumulate runs a four-way Toom split in
/// MultiplyToom, and each of its seven sub-products uses two levels of Karatsuba in MultiplyBlock.
/// All the multiply paths add into their targets rather than overwrite them.
/// </summary>
internal sealed class PackedBlockDecoder
{
	/// <summary>
	/// This is a quarter of the block length and the size of each Toom piece; a block of 256 gives
	/// 64.
	/// </summary>
	private readonly int quarterLength;

	/// <summary>
	/// This is the length of the product of two quarter pieces: 2·64−1 = 127 for a block of 256.
	/// </summary>
	private readonly int productLength;

	private readonly int blockLength;

	private readonly int rank;

	private readonly CodecParameters parameters;

	private readonly BlockWriter2 unpacker;

	public PackedBlockDecoder(CodecParameters parameters)
	{
		this.parameters = parameters;
		rank = parameters.dqpg();
		blockLength = parameters.dqpd();
		quarterLength = blockLength >> 2;
		productLength = 2 * quarterLength - 1;
		unpacker = parameters.dqpo();
	}

	public void UnpackLayered(short[][][] target, byte[] source)
	{
		// The buffer holds rank slices of dqpj() bytes each, and slice i is unpacked by cqqo into
		// target[i].
		byte[] packed = new byte[rank * parameters.dqpj()];
		parameters.dqpb().basd(packed, source, parameters.dqpk(), packed.Length);
		for (int i = 0; i < rank; i++)
		{
			unpacker.cqqo(packed, i * parameters.dqpj(), target[i]);
		}
	}

	public void UnpackPlanes(short[][] target, byte[] source)
	{
		byte[] packed = new byte[rank * parameters.dqpl()];
		parameters.dqpb().basd(packed, source, parameters.dqpm(), packed.Length);
		for (int i = 0; i < rank; i++)
		{
			// When dqpa() is false, coefficients come from the bit-count scheme; otherwise each
			// byte holds four 2-bit fields.
			if (!parameters.dqpa())
			{
				UnpackCoefficients(target[i], packed, i * parameters.dqpl());
				continue;
			}
			for (int i2 = 0; i2 < blockLength / 4; i2++)
			{
				// The 2-bit field maps 0, 1, 2, 3 to 0, 1, −2, −1 through ((x & 3) ^ 2) − 2; for
				// example, 3 becomes 1 − 2 = −1.
				target[i][4 * i2] = (short)((((int)packed[i2 + i * parameters.dqpl()] & 3) ^ 2) - 2);
				target[i][4 * i2 + 1] = (short)((((int)(packed[i2 + i * parameters.dqpl()] >> 2) & 3) ^ 2) - 2);
				target[i][4 * i2 + 2] = (short)((((int)(packed[i2 + i * parameters.dqpl()] >> 4) & 3) ^ 2) - 2);
				target[i][4 * i2 + 3] = (short)((((int)(packed[i2 + i * parameters.dqpl()] >> 6) & 3) ^ 2) - 2);
			}
		}
	}

	/// <summary>
	/// Joins count bytes, lowest first, into one value; for example, bytes 01 02 03 give 0x030201.
	/// A count of up to 8 fits in the long.
	/// </summary>
	private long ReadLittleEndian(byte[] data, int offset, int count)
	{
		long value = data[offset] & 0xFF;
		for (int i = 1; i < count; i++)
		{
			value |= ((long)data[offset + i] & 0xFFL) << 8 * i;
		}
		return value;
	}

	private void UnpackCoefficients(short[] target, byte[] source, int offset)
	{
		int[] plus = new int[4];
		int[] minus = new int[4];
		// Every four coefficients take dqpn()/2 bytes, and each coefficient is the count of ones
		// in one field minus the count in the next. A dqpn() other than 6, 8 or 10 leaves target
		// untouched.
		switch (parameters.dqpn())
		{
		case 6:
		{
			for (int j = 0; j < blockLength / 4; j++)
			{
				int bits = (int)ReadLittleEndian(source, offset + 3 * j, 3);
				int counts = 0;
				for (int i = 0; i < 3; i++)
				{
					// The mask 0x249249 picks every third bit, so adding the three shifts counts
					// the ones in each 3-bit field (0–3) without any carry into the next field.
					// For example, fields 011 and 001 give plus 2 and minus 1, so the coefficient
					// is 1.
					counts += (bits >> i) & 0x249249;
				}
				plus[0] = counts & 7;
				minus[0] = (counts >> 3) & 7;
				plus[1] = (counts >> 6) & 7;
				minus[1] = (counts >> 9) & 7;
				plus[2] = (counts >> 12) & 7;
				minus[2] = (counts >> 15) & 7;
				plus[3] = (counts >> 18) & 7;
				minus[3] = (int)((uint)counts >> 21);
				target[4 * j] = (short)(plus[0] - minus[0]);
				target[4 * j + 1] = (short)(plus[1] - minus[1]);
				target[4 * j + 2] = (short)(plus[2] - minus[2]);
				target[4 * j + 3] = (short)(plus[3] - minus[3]);
			}
			break;
		}
		case 8:
		{
			for (int l = 0; l < blockLength / 4; l++)
			{
				int bits = (int)ReadLittleEndian(source, offset + 4 * l, 4);
				int counts = 0;
				for (int i = 0; i < 4; i++)
				{
					// The mask 0x11111111 picks every fourth bit; the four shifts give per-nibble
					// counts of 0–4, so coefficients range from −4 to 4.
					counts += (bits >> i) & 0x11111111;
				}
				plus[0] = counts & 0xF;
				minus[0] = (counts >> 4) & 0xF;
				plus[1] = (counts >> 8) & 0xF;
				minus[1] = (counts >> 12) & 0xF;
				plus[2] = (counts >> 16) & 0xF;
				minus[2] = (counts >> 20) & 0xF;
				plus[3] = (counts >> 24) & 0xF;
				minus[3] = (int)((uint)counts >> 28);
				target[4 * l] = (short)(plus[0] - minus[0]);
				target[4 * l + 1] = (short)(plus[1] - minus[1]);
				target[4 * l + 2] = (short)(plus[2] - minus[2]);
				target[4 * l + 3] = (short)(plus[3] - minus[3]);
			}
			break;
		}
		case 10:
		{
			for (int k = 0; k < blockLength / 4; k++)
			{
				long bits = ReadLittleEndian(source, offset + 5 * k, 5);
				long counts = 0L;
				for (int i = 0; i < 5; i++)
				{
					// This is the same scheme over 40 bits held in a long, with 5-bit fields;
					// coefficients range from −5 to 5.
					counts += (bits >> i) & 0x842108421L;
				}
				plus[0] = (int)(counts & 0x1F);
				minus[0] = (int)((counts >> 5) & 0x1F);
				plus[1] = (int)((counts >> 10) & 0x1F);
				minus[1] = (int)((counts >> 15) & 0x1F);
				plus[2] = (int)((counts >> 20) & 0x1F);
				minus[2] = (int)((counts >> 25) & 0x1F);
				plus[3] = (int)((counts >> 30) & 0x1F);
				minus[3] = (int)(counts >> 35);
				target[4 * k] = (short)(plus[0] - minus[0]);
				target[4 * k + 1] = (short)(plus[1] - minus[1]);
				target[4 * k + 2] = (short)(plus[2] - minus[2]);
				target[4 * k + 3] = (short)(plus[3] - minus[3]);
			}
			break;
		}
		}
	}

	private short MultiplyLow(int left, int right)
	{
		// Only the low 16 bits are kept, read as a signed value.
		return (short)(left * right);
	}

	private void MultiplyBlock(int[] left, int[] right, int[] result)
	{
		// Multiplies two 64-entry arrays into 127 result entries, splitting each input into four
		// parts of 16. The products a0·b0, a1·b1, a2·b2 and a3·b3 go straight into result at
		// offsets 0, 32, 64 and 96, and Karatsuba sums recover the cross terms.
		int[] middleLow = new int[31];
		int[] middleCross = new int[31];
		int[] middleHigh = new int[31];
		int[] cross = new int[63];
		for (int i = 0; i < 16; i++)
		{
			int a0 = left[i];
			int a1 = left[i + 16];
			int a2 = left[i + 32];
			int a3 = left[i + 48];
			for (int j = 0; j < 16; j++)
			{
				int b0 = right[j];
				int b1 = right[j + 16];
				result[i + j] += MultiplyLow(a0, b0);
				result[i + j + 32] += MultiplyLow(a1, b1);
				int sumB01 = b0 + b1;
				int sumA01 = a0 + a1;
				middleLow[i + j] += (int)((long)sumB01 * (long)sumA01);
				int b2 = right[j + 32];
				int b3 = right[j + 48];
				result[i + j + 64] += MultiplyLow(b2, a2);
				result[i + j + 96] += MultiplyLow(b3, a3);
				int sumA23 = a2 + a3;
				int sumB23 = b2 + b3;
				middleHigh[i + j] += MultiplyLow(sumA23, sumB23);
				int sumB02 = b0 + b2;
				int sumA02 = a0 + a2;
				cross[i + j] += MultiplyLow(sumB02, sumA02);
				int sumB13 = b1 + b3;
				int sumA13 = a1 + a3;
				cross[i + j + 32] += MultiplyLow(sumB13, sumA13);
				sumB02 += sumB13;
				sumA02 += sumA13;
				middleCross[i + j] += MultiplyLow(sumB02, sumA02);
			}
		}
		for (int i = 0; i < 31; i++)
		{
			// Subtracting the outer products from each sum-product leaves only the cross terms;
			// for example, (a0+a1)(b0+b1) − a0b0 − a1b1 = a0b1 + a1b0.
			middleCross[i] = middleCross[i] - cross[i] - cross[i + 32];
			middleLow[i] = middleLow[i] - result[i] - result[i + 32];
			middleHigh[i] = middleHigh[i] - result[i + 64] - result[i + 96];
		}
		for (int i = 0; i < 31; i++)
		{
			// The cross terms within each half are added 16 places in, between that half's two
			// outer products.
			cross[i + 16] += middleCross[i];
			result[i + 16] += middleLow[i];
			result[i + 80] += middleHigh[i];
		}
		for (int i = 0; i < 63; i++)
		{
			// Cross held the product of the summed halves; once the low and high half products are
			// removed, it holds the terms between the halves, which belong at offset 32.
			cross[i] = cross[i] - result[i] - result[i + 64];
		}
		for (int i = 0; i < 63; i++)
		{
			result[i + 32] += cross[i];
		}
	}

	private void MultiplyToom(short[] left, short[] right, short[] result)
	{
		// 3·43691, 9·36409 and 15·61167 each equal 1 modulo 65536, so multiplying by them divides
		// exactly by 3, 9 and 15 in the low 16 bits.
		int inverse3 = 43691;
		int inverse9 = 36409;
		int inverse15 = 61167;
		int[] leftAtInfinity = new int[quarterLength];
		int[] leftAt2 = new int[quarterLength];
		int[] leftAt1 = new int[quarterLength];
		int[] leftAtMinus1 = new int[quarterLength];
		int[] leftAtHalf = new int[quarterLength];
		int[] leftAtMinusHalf = new int[quarterLength];
		int[] leftAt0 = new int[quarterLength];
		int[] rightAtInfinity = new int[quarterLength];
		int[] rightAt2 = new int[quarterLength];
		int[] rightAt1 = new int[quarterLength];
		int[] rightAtMinus1 = new int[quarterLength];
		int[] rightAtHalf = new int[quarterLength];
		int[] rightAtMinusHalf = new int[quarterLength];
		int[] rightAt0 = new int[quarterLength];
		int[] productAtInfinity = new int[productLength];
		int[] productAt2 = new int[productLength];
		int[] productAt1 = new int[productLength];
		int[] productAtMinus1 = new int[productLength];
		int[] productAtHalf = new int[productLength];
		int[] productAtMinusHalf = new int[productLength];
		int[] productAt0 = new int[productLength];
		// Each input is cut into four quarter pieces c0..c3 and evaluated at 0, 1, −1, 2 and
		// infinity, and at ±1/2 scaled by 8; for example, leftAtHalf = 8c0 + 4c1 + 2c2 + c3.
		for (int i = 0; i < quarterLength; i++)
		{
			short c0 = left[i];
			short c1 = left[i + quarterLength];
			short c2 = left[i + quarterLength * 2];
			short c3 = left[i + quarterLength * 3];
			short even = (short)(c0 + c2);
			short odd = (short)(c1 + c3);
			short sum = (short)(even + odd);
			short diff = (short)(even - odd);
			leftAt1[i] = sum;
			leftAtMinus1[i] = diff;
			even = (short)((c0 << 2) + c2 << 1);
			odd = (short)((c1 << 2) + c3);
			sum = (short)(even + odd);
			diff = (short)(even - odd);
			leftAtHalf[i] = sum;
			leftAtMinusHalf[i] = diff;
			short atTwo = (short)((c3 << 3) + (c2 << 2) + (c1 << 1) + c0);
			leftAt2[i] = atTwo;
			leftAt0[i] = c0;
			leftAtInfinity[i] = c3;
		}
		// The right side is evaluated the same way but kept as int, without narrowing each step to
		// short.
		for (int i = 0; i < quarterLength; i++)
		{
			int c0 = right[i];
			int c1 = right[i + quarterLength];
			int c2 = right[i + quarterLength * 2];
			int c3 = right[i + quarterLength * 3];
			int even = c0 + c2;
			int odd = c1 + c3;
			int sum = even + odd;
			int diff = even - odd;
			rightAt1[i] = sum;
			rightAtMinus1[i] = diff;
			even = (c0 << 2) + c2 << 1;
			odd = (c1 << 2) + c3;
			sum = even + odd;
			diff = even - odd;
			rightAtHalf[i] = sum;
			rightAtMinusHalf[i] = diff;
			int atTwo = (c3 << 3) + (c2 << 2) + (c1 << 1) + c0;
			rightAt2[i] = atTwo;
			rightAt0[i] = c0;
			rightAtInfinity[i] = c3;
		}
		MultiplyBlock(leftAtInfinity, rightAtInfinity, productAtInfinity);
		MultiplyBlock(leftAt2, rightAt2, productAt2);
		MultiplyBlock(leftAt1, rightAt1, productAt1);
		MultiplyBlock(leftAtMinus1, rightAtMinus1, productAtMinus1);
		MultiplyBlock(leftAtHalf, rightAtHalf, productAtHalf);
		MultiplyBlock(leftAtMinusHalf, rightAtMinusHalf, productAtMinusHalf);
		MultiplyBlock(leftAt0, rightAt0, productAt0);
		// Interpolation turns the seven point products back into seven coefficient pieces. The
		// 0xFFFF masks drop the high bits before each division, since the short result needs only
		// the low 16.
		for (int i = 0; i < productLength; i++)
		{
			int vInf = productAtInfinity[i];
			int v2 = productAt2[i];
			int v1 = productAt1[i];
			int vM1 = productAtMinus1[i];
			int vH = productAtHalf[i];
			int vMH = productAtMinusHalf[i];
			int v0 = productAt0[i];
			v2 += vH;
			vMH -= vH;
			vM1 = ((vM1 & 0xFFFF) - (v1 & 0xFFFF)) >> 1;
			vH -= vInf;
			vH -= v0 << 6;
			vH = (vH << 1) + vMH;
			v1 += vM1;
			v2 = v2 - (v1 << 6) - v1;
			v1 -= v0;
			v1 -= vInf;
			v2 += 45 * v1;
			vH = ((vH & 0xFFFF) - (v1 << 3)) * inverse3 >> 3;
			vMH += v2;
			v2 = ((v2 & 0xFFFF) + ((vM1 & 0xFFFF) << 4)) * inverse9 >> 1;
			vM1 = -(vM1 + v2);
			vMH = (30 * (v2 & 0xFFFF) - (vMH & 0xFFFF)) * inverse15 >> 2;
			v1 -= vH;
			v2 -= vMH;
			// The fixed offsets, from 64 up to 384, assume a quarterLength of 64.
			result[i] += (short)v0;
			result[i + 64] += (short)vMH;
			result[i + 128] += (short)vH;
			result[i + 192] += (short)vM1;
			result[i + 256] += (short)v1;
			result[i + 320] += (short)v2;
			result[i + 384] += (short)vInf;
		}
	}

	private void MultiplyAccumulate(short[] left, short[] right, short[] target)
	{
		short[] product = new short[2 * blockLength];
		MultiplyToom(left, right, product);
		// Reduction adds the low half and subtracts the high half, because x^blockLength equals −1
		// here. For example, with a block of 4, a term at x^5 lands on x^1 with its sign flipped.
		for (int i = blockLength; i < 2 * blockLength; i++)
		{
			target[i - blockLength] += (short)(product[i - blockLength] - product[i]);
		}
	}

	public void ConvolveAll(short[][][] matrix, short[][] vector, short[][] target, int transpose)
	{
		for (int i = 0; i < rank; i++)
		{
			for (int j = 0; j < rank; j++)
			{
				// A transpose of 1 takes column i of the matrix for target[i]; any other value
				// takes row i.
				if (transpose == 1)
				{
					MultiplyAccumulate(matrix[j][i], vector[j], target[i]);
				}
				else
				{
					MultiplyAccumulate(matrix[i][j], vector[j], target[i]);
				}
			}
		}
	}

	public void ConvolveRows(short[][] rows, short[][] vector, short[] target)
	{
		for (int i = 0; i < rank; i++)
		{
			// All rank products are summed into the one target, on top of whatever it already
			// holds.
			MultiplyAccumulate(rows[i], vector[i], target);
		}
	}
}
