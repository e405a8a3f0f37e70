/// <summary>
/// Arithmetic on 409-bit binary polynomials held in seven ulong words; the top word keeps only its
/// low 25 bits (6*64+25 = 409). Addition is XOR. Multiply and Square first build a 13-word
/// unreduced product, then Reduce folds it back to seven words. The accumulate variants XOR that
/// unreduced product into a 13-word sum instead, which leaves a single Reduce for the total. Invert
/// and PowerSquared are fixed chains of these squaring, multiplying and adding steps.
/// </summary>
internal static class Sect409Field {
	public static void XorVectors(ulong[] a, ulong[] b, ulong[] result) {
		result[0] = a[0] ^ b[0];
		result[1] = a[1] ^ b[1];
		result[2] = a[2] ^ b[2];
		result[3] = a[3] ^ b[3];
		result[4] = a[4] ^ b[4];
		result[5] = a[5] ^ b[5];
		result[6] = a[6] ^ b[6];
	}

	public static void XorAccumulate(ulong[] a, ulong[] b, ulong[] result) {
		result[0] ^= a[0] ^ b[0];
		result[1] ^= a[1] ^ b[1];
		result[2] ^= a[2] ^ b[2];
		result[3] ^= a[3] ^ b[3];
		result[4] ^= a[4] ^ b[4];
		result[5] ^= a[5] ^ b[5];
		result[6] ^= a[6] ^ b[6];
	}

	public static void XorWords(ulong[] a, ulong[] b, ulong[] result) {
		// Covers 13 words, the size of an unreduced product.
		for (int i = 0; i < 13; i++) {
			result[i] = a[i] ^ b[i];
		}
	}

	public static void AddOne(ulong[] a, ulong[] result) {
		result[0] = a[0] ^ 1ul;
		result[1] = a[1];
		result[2] = a[2];
		result[3] = a[3];
		result[4] = a[4];
		result[5] = a[5];
		result[6] = a[6];
	}

	public static void XorInto(ulong[] a, ulong[] result) {
		result[0] ^= a[0];
		result[1] ^= a[1];
		result[2] ^= a[2];
		result[3] ^= a[3];
		result[4] ^= a[4];
		result[5] ^= a[5];
		result[6] ^= a[6];
	}

	public static ulong[] NewElement(BigNumber2 value) {
		return ArrayOps.cefk(409, value);
	}

	public static void PowerSquared(ulong[] a, ulong[] result) {
		ulong[] ext = ArrayOps.cefk(13);
		WordArrays.cxcd(a, result);
		// Runs 204 times (i = 1, 3, ..., 407). Each pass raises result to the fourth power and
		// adds a, so the result is a + a^4 + a^16 + ... + a^(4^204).
		for (int i = 1; i < 409; i += 2) {
			SquareExtended(result, ext);
			Reduce(ext, result);
			SquareExtended(result, ext);
			Reduce(ext, result);
			XorInto(a, result);
		}
	}

	public static void Invert(ulong[] a, ulong[] result) {
		// Throws when WordArrays.cxce reports true for the input.
		if (WordArrays.cxce(a)) {
			throw new System.InvalidOperationException();
		}
		ulong[] t0 = WordArrays.cxcd();
		ulong[] t1 = WordArrays.cxcd();
		ulong[] t2 = WordArrays.cxcd();
		// Tracing exponents: t0 goes through a^(2(2^k-1)) for k = 2, 3, 6, 12, and t2 keeps k =
		// 24. The next steps give a^(2^25(2^m-1)) for m = 48, 96, 192, 384. The final multiply
		// adds t2's exponent, giving a^(2^409-2), the inverse of a in GF(2^409).
		Square(a, t0);
		SquareRepeated(t0, 1, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t1, 1, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 3, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 6, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 12, t1);
		Multiply(t0, t1, t2);
		SquareRepeated(t2, 24, t0);
		SquareRepeated(t0, 24, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 48, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 96, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 192, t1);
		Multiply(t0, t1, t0);
		Multiply(t0, t2, result);
	}

	public static void Multiply(ulong[] a, ulong[] b, ulong[] result) {
		ulong[] ext = WordArrays.cxce();
		MultiplyExtended(a, b, ext);
		Reduce(ext, result);
	}

	public static void MultiplyReduce(ulong[] a, ulong[] b, ulong[] result) {
		ulong[] ext = WordArrays.cxce();
		MultiplyExtended(a, b, ext);
		// Adds the unreduced product into the 13-word accumulator instead of reducing it.
		XorWords(result, ext, result);
	}

	public static void MultiplyInto(ulong[] a, ulong[] b, ulong[] ext) {
		// MultiplyExtended only XORs into ext, so all 14 words, two per 59-bit limb pair, must be
		// zero first.
		System.Array.Clear(ext, 0, 14);
		MultiplyExtended(a, b, ext);
	}

	public static void Reduce(ulong[] ext, ulong[] result) {
		ulong z0 = ext[0];
		ulong z1 = ext[1];
		ulong z2 = ext[2];
		ulong z3 = ext[3];
		ulong z4 = ext[4];
		ulong z5 = ext[5];
		ulong z6 = ext[6];
		ulong z7 = ext[7];
		// A bit at position p >= 409 is replaced by bits at p-409 and p-322. For example, word 12
		// (bits 768 up) lands at bit 359 through t<<39 in word 5 and t>>25 in word 6. It also
		// lands at bit 446 through t<<62 in word 6 and t>>2 in word 7. Because word 12 reaches
		// word 7, word 7 is held in folded and folded last, after words 12 to 8.
		ulong t = ext[12];
		z5 ^= t << 39;
		z6 ^= t >> 25 ^ t << 62;
		ulong folded = z7 ^ t >> 2;
		t = ext[11];
		z4 ^= t << 39;
		z5 ^= t >> 25 ^ t << 62;
		z6 ^= t >> 2;
		t = ext[10];
		z3 ^= t << 39;
		z4 ^= t >> 25 ^ t << 62;
		z5 ^= t >> 2;
		t = ext[9];
		z2 ^= t << 39;
		z3 ^= t >> 25 ^ t << 62;
		z4 ^= t >> 2;
		t = ext[8];
		z1 ^= t << 39;
		z2 ^= t >> 25 ^ t << 62;
		z3 ^= t >> 2;
		t = folded;
		z0 ^= t << 39;
		z1 ^= t >> 25 ^ t << 62;
		z2 ^= t >> 2;
		// Bits of word 6 from bit 25 up are positions 409 and above. They go back to bit 0 and to
		// bit 87 (word 1, bit 23), and the 2^25-1 mask then clears them.
		ulong carry = z6 >> 25;
		result[0] = z0 ^ carry;
		result[1] = z1 ^ carry << 23;
		result[2] = z2;
		result[3] = z3;
		result[4] = z4;
		result[5] = z5;
		result[6] = z6 & 33554431ul;
	}

	/// <summary>
	/// The same final fold as Reduce, done in place on the seven words starting at offset.
	/// </summary>
	public static void FoldTopBits(ulong[] z, int offset) {
		ulong top = z[offset + 6];
		ulong carry = top >> 25;
		z[offset] ^= carry;
		z[offset + 1] ^= carry << 23;
		z[offset + 6] = top & 33554431ul;
	}

	public static void MultiplyWide(ulong[] a, ulong[] result) {
		ulong y0;
		ulong x0 = BitInterleave.JoinInterleaved(a[0], a[1], out y0);
		ulong y1;
		ulong x1 = BitInterleave.JoinInterleaved(a[2], a[3], out y1);
		ulong y2;
		ulong x2 = BitInterleave.JoinInterleaved(a[4], a[5], out y2);
		ulong y3;
		ulong x3 = BitInterleave.CompactUlongPair(a[6], out y3);
		result[0] = y0 ^ (x0 << 44);
		result[1] = y1 ^ (x1 << 44) ^ (x0 >> 20);
		result[2] = y2 ^ (x2 << 44) ^ (x1 >> 20);
		result[3] = y3 ^ (x3 << 44) ^ (x2 >> 20) ^ (x0 << 13);
		result[4] = (x3 >> 20) ^ (x1 << 13) ^ (x0 >> 51);
		result[5] = (x2 << 13) ^ (x1 >> 51);
		result[6] = (x3 << 13) ^ (x2 >> 51);
	}

	public static void Square(ulong[] a, ulong[] result) {
		ulong[] ext = ArrayOps.cefk(13);
		SquareExtended(a, ext);
		Reduce(ext, result);
	}

	public static void SquareAccumulate(ulong[] a, ulong[] result) {
		ulong[] ext = ArrayOps.cefk(13);
		SquareExtended(a, ext);
		XorWords(result, ext, result);
	}

	public static void CopyElement(ulong[] a, ulong[] ext) {
		SquareExtended(a, ext);
	}

	public static void SquareRepeated(ulong[] a, int count, ulong[] result) {
		ulong[] ext = ArrayOps.cefk(13);
		// Squares once before testing count, so a count of 0 or less still squares once; a count
		// of 3 turns a into a^8.
		SquareExtended(a, ext);
		Reduce(ext, result);
		while (true) {
			count--;
			if (count <= 0) {
				break;
			}
			SquareExtended(result, ext);
			Reduce(ext, result);
		}
	}

	public static uint GetLowBit(ulong[] a) {
		return (uint)a[0] & 1u;
	}

	private static void CompactProduct(ulong[] z) {
		ulong z0 = z[0];
		ulong z1 = z[1];
		ulong z2 = z[2];
		ulong z3 = z[3];
		ulong z4 = z[4];
		ulong z5 = z[5];
		ulong z6 = z[6];
		ulong z7 = z[7];
		ulong z8 = z[8];
		ulong z9 = z[9];
		ulong z10 = z[10];
		ulong z11 = z[11];
		ulong z12 = z[12];
		ulong z13 = z[13];
		z[0] = z0 ^ (z1 << 59);
		z[1] = (z1 >> 5) ^ (z2 << 54);
		z[2] = (z2 >> 10) ^ (z3 << 49);
		z[3] = (z3 >> 15) ^ (z4 << 44);
		z[4] = (z4 >> 20) ^ (z5 << 39);
		z[5] = (z5 >> 25) ^ (z6 << 34);
		z[6] = (z6 >> 30) ^ (z7 << 29);
		z[7] = (z7 >> 35) ^ (z8 << 24);
		z[8] = (z8 >> 40) ^ (z9 << 19);
		z[9] = (z9 >> 45) ^ (z10 << 14);
		z[10] = (z10 >> 50) ^ (z11 << 9);
		z[11] = (z11 >> 55) ^ (z12 << 4) ^ (z13 << 63);
		z[12] = z13 >> 1;
	}

	private static void SplitInto59BitWords(ulong[] a, ulong[] words) {
		ulong a0 = a[0];
		ulong a1 = a[1];
		ulong a2 = a[2];
		ulong a3 = a[3];
		ulong a4 = a[4];
		ulong a5 = a[5];
		ulong a6 = a[6];
		// Re-cuts the 409 bits into seven 59-bit limbs (7*59 = 413). The last limb, bits 354 up,
		// holds at most 55 bits and needs no mask.
		words[0] = a0 & 0x07FFFFFFFFFFFFFFuL;
		words[1] = ((a0 >> 59) ^ (a1 << 5)) & 0x07FFFFFFFFFFFFFFuL;
		words[2] = ((a1 >> 54) ^ (a2 << 10)) & 0x07FFFFFFFFFFFFFFuL;
		words[3] = ((a2 >> 49) ^ (a3 << 15)) & 0x07FFFFFFFFFFFFFFuL;
		words[4] = ((a3 >> 44) ^ (a4 << 20)) & 0x07FFFFFFFFFFFFFFuL;
		words[5] = ((a4 >> 39) ^ (a5 << 25)) & 0x07FFFFFFFFFFFFFFuL;
		words[6] = (a5 >> 34) ^ (a6 << 30);
	}

	private static void MultiplyExtended(ulong[] a, ulong[] b, ulong[] ext) {
		ulong[] aWords = new ulong[7];
		ulong[] bWords = new ulong[7];
		SplitInto59BitWords(a, aWords);
		SplitInto59BitWords(b, bWords);
		ulong[] table = new ulong[8];
		// First the seven diagonal products a_i*b_i, each up to 117 bits, at limb offset 2i.
		for (int i = 0; i < 7; i++) {
			MultiplyWord(table, aWords[i], bWords[i], ext, i << 1);
		}
		// This prefix-XOR pass copies the diagonal products into each offset i+j. Each later call
		// on (a_i^a_j)(b_i^b_j) at offset i+j then adds only the cross terms a_i*b_j + a_j*b_i, so
		// 28 word products replace 49.
		ulong u = ext[0];
		ulong v = ext[1];
		u ^= ext[2];
		ext[1] = u ^ v;
		v ^= ext[3];
		u ^= ext[4];
		ext[2] = u ^ v;
		v ^= ext[5];
		u ^= ext[6];
		ext[3] = u ^ v;
		v ^= ext[7];
		u ^= ext[8];
		ext[4] = u ^ v;
		v ^= ext[9];
		u ^= ext[10];
		ext[5] = u ^ v;
		v ^= ext[11];
		u ^= ext[12];
		ext[6] = u ^ v;
		v ^= ext[13];
		ulong sum = u ^ v;
		ext[7] = ext[0] ^ sum;
		ext[8] = ext[1] ^ sum;
		ext[9] = ext[2] ^ sum;
		ext[10] = ext[3] ^ sum;
		ext[11] = ext[4] ^ sum;
		ext[12] = ext[5] ^ sum;
		ext[13] = ext[6] ^ sum;
		MultiplyWord(table, aWords[0] ^ aWords[1], bWords[0] ^ bWords[1], ext, 1);
		MultiplyWord(table, aWords[0] ^ aWords[2], bWords[0] ^ bWords[2], ext, 2);
		MultiplyWord(table, aWords[0] ^ aWords[3], bWords[0] ^ bWords[3], ext, 3);
		MultiplyWord(table, aWords[1] ^ aWords[2], bWords[1] ^ bWords[2], ext, 3);
		MultiplyWord(table, aWords[0] ^ aWords[4], bWords[0] ^ bWords[4], ext, 4);
		MultiplyWord(table, aWords[1] ^ aWords[3], bWords[1] ^ bWords[3], ext, 4);
		MultiplyWord(table, aWords[0] ^ aWords[5], bWords[0] ^ bWords[5], ext, 5);
		MultiplyWord(table, aWords[1] ^ aWords[4], bWords[1] ^ bWords[4], ext, 5);
		MultiplyWord(table, aWords[2] ^ aWords[3], bWords[2] ^ bWords[3], ext, 5);
		MultiplyWord(table, aWords[0] ^ aWords[6], bWords[0] ^ bWords[6], ext, 6);
		MultiplyWord(table, aWords[1] ^ aWords[5], bWords[1] ^ bWords[5], ext, 6);
		MultiplyWord(table, aWords[2] ^ aWords[4], bWords[2] ^ bWords[4], ext, 6);
		MultiplyWord(table, aWords[1] ^ aWords[6], bWords[1] ^ bWords[6], ext, 7);
		MultiplyWord(table, aWords[2] ^ aWords[5], bWords[2] ^ bWords[5], ext, 7);
		MultiplyWord(table, aWords[3] ^ aWords[4], bWords[3] ^ bWords[4], ext, 7);
		MultiplyWord(table, aWords[2] ^ aWords[6], bWords[2] ^ bWords[6], ext, 8);
		MultiplyWord(table, aWords[3] ^ aWords[5], bWords[3] ^ bWords[5], ext, 8);
		MultiplyWord(table, aWords[3] ^ aWords[6], bWords[3] ^ bWords[6], ext, 9);
		MultiplyWord(table, aWords[4] ^ aWords[5], bWords[4] ^ bWords[5], ext, 9);
		MultiplyWord(table, aWords[4] ^ aWords[6], bWords[4] ^ bWords[6], ext, 10);
		MultiplyWord(table, aWords[5] ^ aWords[6], bWords[5] ^ bWords[6], ext, 11);
		// Packs the 14 59-bit limbs into 13 64-bit words: 832 bits, enough for the 817-bit
		// product.
		CompactProduct(ext);
	}

	private static void MultiplyWord(ulong[] table, ulong a, ulong b, ulong[] ext, int offset) {
		// table[k] is b times the 3-bit polynomial k, at most 61 bits, so the <<3 below still fits
		// in 64. table[0] stays zero from its allocation.
		table[1] = b;
		table[2] = table[1] << 1;
		table[3] = table[2] ^ b;
		table[4] = table[2] << 1;
		table[5] = table[4] ^ b;
		table[6] = table[3] << 1;
		table[7] = table[6] ^ b;
		uint bits = (uint)a;
		ulong high = 0uL;
		// a is read six bits at a time: bits 0 to 5 here, then at shift 54, 48, ..., 6, ten chunks
		// covering its 59 bits.
		ulong low = table[bits & 7] ^ (table[(int)(bits >> 3 & 7)] << 3);
		int shift = 54;
		while (true) {
			bits = (uint)(a >> shift);
			ulong product = table[bits & 7] ^ (table[(int)(bits >> 3 & 7)] << 3);
			low ^= product << shift;
			// C# masks a ulong shift count to six bits, so >> -shift acts as >> (64 - shift) and
			// keeps the bits shifted out of low.
			high ^= product >> -shift;
			shift -= 6;
			if (shift <= 0) {
				break;
			}
		}
		// The product is split at bit 59: the low limb XORs into ext[offset] and the rest into
		// ext[offset + 1].
		ext[offset] ^= low & 0x07FFFFFFFFFFFFFFuL;
		ext[offset + 1] ^= (low >> 59) ^ (high << 5);
	}

	private static void SquareExtended(ulong[] a, ulong[] ext) {
		// Word 6 of a reduced element has at most 25 bits, so the uint cast drops nothing. It
		// fills ext[12], and the six lower words go to ext from index 0.
		ext[12] = BitInterleave.SpreadUint((uint)a[6]);
		BitInterleave.SpreadWordsInto(a, 0, 6, ext, 0);
	}
}
