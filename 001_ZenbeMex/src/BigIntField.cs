/// <summary>
/// Does modular arithmetic on 128-bit values held as four little-endian 32-bit words, modulo p =
/// 2^128 − 2^97 − 1 as PrimeWords spells it, plus a few eight-word operations tied to p². Several
/// operations form a raw result with a helper and then correct it. A carry past 2^128, or a value
/// not below p, is fixed by AddPrimeComplement, which adds 2^128 − p = 2^97 + 1 and drops the top
/// carry. Products and squares are built as eight words and folded back by ReduceWideValue.
/// </summary>
internal sealed class BigIntField
{

		public BigIntField()
		{
		}

		internal static readonly uint[] PrimeWords = new uint[]
		{
			0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFDu
		};

		/// <summary>
		/// Holds p² in eight words. PrimeSquaredComplement holds 2^256 − p², so adding it modulo
		/// 2^256 subtracts p².
		/// </summary>
		private static readonly uint[] PrimeSquaredWords = new uint[]{1u, 0u, 0u, 4u, 0xFFFFFFFEu, 0xFFFFFFFFu, 0x00000003u, 0xFFFFFFFCu};

		private static readonly uint[] PrimeSquaredComplement = new uint[]
		{
			0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFBu, 0x00000001u, 0u, 0xFFFFFFFCu, 0x00000003u
		};

		public static void AddFieldElements(uint[] left, uint[] right, uint[] result)
		{
			// A word 3 below p's top word means the sum is already under p, so cvox is consulted
			// only near the top. A carry out means the sum passed 2^128.
			if (FieldElementFactory.cvot(left, right, result) != 0u || result[3] >= 0xFFFFFFFDu && FieldElementFactory.cvox(result, PrimeWords))
				AddPrimeComplement(result);
		}

		public static void AddOrderElements(uint[] left, uint[] right, uint[] result)
		{
			if (ArrayCopier.aqbk(left, right, result) != 0u || result[7] >= 0xFFFFFFFCu && ArrayCopier.aqbn(result, PrimeSquaredWords))
				ArrayOps.cefj(PrimeSquaredComplement.Length, PrimeSquaredComplement, result);
		}

		public static void DoubleFieldElement(uint[] value, uint[] result)
		{
			if (ArrayOps.cefl(4, value, result) != 0u || result[3] >= 0xFFFFFFFDu && FieldElementFactory.cvox(result, PrimeWords))
				AddPrimeComplement(result);
		}

		public static uint[] FromBytes(BigNumber2 number)
		{
			uint[] result = ArrayOps.cefj(128, number);
			if (result[3] >= 0xFFFFFFFDu && FieldElementFactory.cvox(result, PrimeWords))
				FieldElementFactory.cvoy(PrimeWords, result);
			return result;
		}

		public static void HalveField(uint[] value, uint[] result)
		{
			// Odd values get p added first; p is odd, so the sum is even, and the carry of that
			// add goes to cefk.
			if ((value[0] & 0x00000001u) == 0u)
			{
				ArrayOps.cefj(4, value, 0u, result);
				return;
			}

			uint carry = FieldElementFactory.cvot(value, PrimeWords, result);
			ArrayOps.cefk(4, result, carry);
		}

		public static void SubtractFromPrime(uint[] value, uint[] result)
		{
			FieldInverter.doaf(PrimeWords, value, result);
		}

		public static int IsZero(uint[] value)
		{
			uint bits = 0u;
			for (int index = 0; index < 4; ++index)
				bits |= value[index];
			// Folding bit 0 into the shifted value keeps it nonzero exactly when any word was,
			// with bit 31 clear. Then (bits − 1) >> 31 is −1 for zero and 0 otherwise, e.g.
			// 0x80000000 → 0x40000000 → 0x3FFFFFFF → 0.
			bits = bits >> 1 | bits & 0x00000001u;
			return (int)bits - 1 >> 31;
		}

		public static void MultiplyField(uint[] left, uint[] right, uint[] result)
		{
			uint[] wide = FieldElementFactory.cvou();
			FieldElementFactory.cvow(left, right, wide);
			ReduceWideValue(wide, result);
		}

		public static void SubtractField(uint[] left, uint[] right, uint[] result)
		{
			if (FieldElementFactory.cvov(left, right, result) != 0u || result[7] >= 0xFFFFFFFCu && ArrayCopier.aqbn(result, PrimeSquaredWords))
				ArrayOps.cefj(PrimeSquaredComplement.Length, PrimeSquaredComplement, result);
		}

		public static void NegateField(uint[] value, uint[] result)
		{
			if (IsZero(value) != 0)
				FieldElementFactory.cvox(PrimeWords, PrimeWords, result);
			else
				FieldElementFactory.cvox(PrimeWords, value, result);
		}

		public static void RandomizeElement(RandomSource random, uint[] result)
		{
			byte[] buffer = new byte[16];
			// Draws 16 bytes into four words and redraws while cefs of the words against
			// PrimeWords returns 0.
			do
			{
				random.NextBytes(buffer);
				ByteWordConverter.bxnj(buffer, 0, result, 0, 4);
			} while (ArrayOps.cefs(4, result, PrimeWords) == 0);
		}

		public static void RandomNonZeroElement(RandomSource random, uint[] result)
		{
			do
				RandomizeElement(random, result);
			while (IsZero(result) != 0);
		}

		/// <summary>
		/// Uses 2^128 ≡ 2^97 + 1 (mod p): word k ≥ 4 is added to word k − 4 and, doubled, to word k
		/// − 1. For example, word 4 (2^128) adds once to word 0 and twice to word 3 (2 × 2^96 =
		/// 2^97).
		/// </summary>
		public static void ReduceWideValue(uint[] wide, uint[] result)
		{
			ulong word0 = wide[0];
			ulong word1 = wide[1];
			ulong word2 = wide[2];
			ulong word3 = wide[3];
			ulong word4 = wide[4];
			ulong word5 = wide[5];
			ulong word6 = wide[6];
			ulong word7 = wide[7];
			// Folding from word 7 down lets what lands in words 4 to 6 be folded again; 64-bit
			// locals hold the sums before carries.
			word3 += word7;
			word6 += word7 << 1;
			word2 += word6;
			word5 += word6 << 1;
			word1 += word5;
			word4 += word5 << 1;
			word0 += word4;
			word3 += word4 << 1;
			result[0] = (uint)word0;
			word1 += word0 >> 32;
			result[1] = (uint)word1;
			word2 += word1 >> 32;
			result[2] = (uint)word2;
			word3 += word2 >> 32;
			result[3] = (uint)word3;
			AddSmallValue((uint)(word3 >> 32), result);
		}

		/// <summary>
		/// Adds value × (2^97 + 1), the reduced form of value × 2^128: value goes into word 0 and
		/// twice value into word 3. It repeats with any new carry out of word 3.
		/// </summary>
		public static void AddSmallValue(uint value, uint[] result)
		{
			while (value != 0u)
			{
				ulong addend = value;
				ulong sum = result[0] + addend;
				result[0] = (uint)sum;
				sum >>= 32;
				if (sum != 0ul)
				{
					sum += result[1];
					result[1] = (uint)sum;
					sum >>= 32;
					sum += result[2];
					result[2] = (uint)sum;
					sum >>= 32;
				}
				sum += result[3] + (addend << 1);
				result[3] = (uint)sum;
				sum >>= 32;
				value = (uint)sum;
			}
			if (result[3] >= 0xFFFFFFFDu && FieldElementFactory.cvox(result, PrimeWords))
				AddPrimeComplement(result);
		}

		public static void SquareFieldElement(uint[] value, uint[] result)
		{
			uint[] wide = FieldElementFactory.cvou();
			FieldElementFactory.cvov(value, wide);
			ReduceWideValue(wide, result);
		}

		public static void SquareRepeated(uint[] value, int count, uint[] result)
		{
			// The first squaring comes before the loop, so count 3 squares three times and a count
			// of 1 or less squares once.
			uint[] wide = FieldElementFactory.cvou();
			FieldElementFactory.cvov(value, wide);
			ReduceWideValue(wide, result);
			while (--count > 0)
			{
				FieldElementFactory.cvov(result, wide);
				ReduceWideValue(wide, result);
			}
		}

		public static void MultiplyWords(uint[] left, uint[] right, uint[] result)
		{
			if (FieldElementFactory.cvox(left, right, result) != 0)
				SubtractPrimeComplement(result);
		}

		public static void WideMultiply(uint[] left, uint[] right, uint[] result)
		{
			if (ArrayOps.cefo(8, left, right, result) != 0)
				ArrayOps.cefu(PrimeSquaredComplement.Length, PrimeSquaredComplement, result);
		}

		public static void ReduceFromLimbs(uint[] value, uint[] result)
		{
			if (ArrayOps.cefk(4, value, 0u, result) != 0u || result[3] >= 0xFFFFFFFDu && FieldElementFactory.cvox(result, PrimeWords))
				AddPrimeComplement(result);
		}

		/// <summary>
		/// Words 1 and 2 change only if word 0 wrapped. The carry out of word 3 is dropped, which
		/// subtracts p modulo 2^128.
		/// </summary>
		private static void AddPrimeComplement(uint[] value)
		{
			long carry = value[0] + 1L;
			value[0] = (uint)carry;
			carry >>= 32;
			if (carry != 0L)
			{
				carry += value[1];
				value[1] = (uint)carry;
				carry >>= 32;
				carry += value[2];
				value[2] = (uint)carry;
				carry >>= 32;
			}
			carry += value[3] + 2L;
			value[3] = (uint)carry;
		}

		/// <summary>
		/// Subtracts 2^97 + 1, which is adding p modulo 2^128. The signed shift turns a wrapped
		/// word into a −1 borrow, e.g. word 0 = 0 becomes 0xFFFFFFFF.
		/// </summary>
		private static void SubtractPrimeComplement(uint[] value)
		{
			long borrow = value[0] - 1L;
			value[0] = (uint)borrow;
			borrow >>= 32;
			if (borrow != 0L)
			{
				borrow += value[1];
				value[1] = (uint)borrow;
				borrow >>= 32;
				borrow += value[2];
				value[2] = (uint)borrow;
				borrow >>= 32;
			}
			borrow += value[3] - 2L;
			value[3] = (uint)borrow;
		}
}
