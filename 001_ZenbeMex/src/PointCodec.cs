/*
 * Does arithmetic on numbers below the 14-word Modulus. Values are held either as 32-bit words or
 * as 28-bit limbs, with each pair of limbs packed into seven bytes. ReduceEncodedField and
 * MultiplyEncodedField read a byte encoding, fold the high limbs into the low ones with fixed
 * constants, carry, and write a 57-byte encoding whose last byte is zero; TryDecodeElement and
 * ReadLimbs read that form back into 14 words. EncodeReducedScalar chains a multiply,
 * ReduceEncodedField and ReadLimbs. TryInvertField runs a bounded shift-and-add loop to produce
 * two 8-word values, and the other methods pass Modulus to helpers.
 */
using System;

internal static class PointCodec
{
	/// <summary>
	/// All methods share this read-only array. Its 14 words set the word count used by
	/// TryDecodeElement, ReadLimbs and the ArrayOps calls.
	/// </summary>
	private static readonly uint[] Modulus = new uint[14]
	{
		2874688755u,
		595116690u,
		2378534741u,
		560775794u,
		2933274256u,
		3293502281u,
		2093622249u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		1073741823u
	};

	/// <summary>
	/// TryInvertField copies this 28-word value into its own buffer before the loop, so the loop
	/// never writes to the static array.
	/// </summary>
	private static readonly uint[] WideModulus = new uint[28]
	{
		463601321u,
		3249404856u,
		1239460018u,
		3105617207u,
		3882145813u,
		1160071467u,
		2729996653u,
		1256291574u,
		3124512708u,
		4054436884u,
		2118977290u,
		2449812427u,
		2676112242u,
		3275762323u,
		1437344377u,
		2445041993u,
		1189267370u,
		280387897u,
		3614120776u,
		3794234788u,
		3194294772u,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		uint.MaxValue,
		268435455u
	};

	/// <summary>
	/// Accepts an encoding only if byte 56 is zero and the ArrayOps.cefr comparison of the decoded
	/// words against Modulus reports false. The byte check matches the 57-byte layout that
	/// ReduceEncodedField writes.
	/// </summary>
	internal static bool TryDecodeElement(byte[] encoded, uint[] limbs)
	{
		// This early exit returns before ReadLimbs, so limbs keeps its old contents when byte 56
		// is not zero.
		if (encoded[56] != 0)
		{
			return false;
		}

		ReadLimbs(encoded, limbs);
		return !ArrayOps.cefr(14, limbs, Modulus);
	}

	/// <summary>
	/// Converts bytes 0 through 55 into 14 words (14 × 4 = 56). Byte 56 is ignored here and only
	/// checked in TryDecodeElement.
	/// </summary>
	internal static void ReadLimbs(byte[] encoded, uint[] limbs)
	{
		ByteCodec.dgnw(encoded, 0, limbs, 0, 14);
	}

	/// <summary>
	/// Passes Modulus to the recoder with the caller's width, and digits receives the output.
	/// </summary>
	internal static void RecodeScalarDigits(int width, sbyte[] digits)
	{
		SignedDigitRecoder.ebke(Modulus, width, digits);
	}

	/// <summary>
	/// Multiplies the 8-word factor by the 14-word value into a 22-word product. The product is
	/// turned into 88 bytes, reduced by ReduceEncodedField and read back into 14 words of result.
	/// </summary>
	internal static void EncodeReducedScalar(uint[] value, uint[] factor, uint[] result)
	{
		// 22 words is 8 + 14, enough room for the full product of the two inputs.
		uint[] product = new uint[22];
		ArrayOps.cefj(factor, 0, 8, value, 0, 14, product, 0);
		// When the sign bit of factor's top word is set, the factor is treated as signed. Words 8
		// and up of the product are then adjusted using Modulus and value, which is the word
		// offset where the factor's 2^256 weight falls.
		if ((int)factor[7] < 0)
		{
			ArrayOps.cefj(14, Modulus, 0, product, 8);
			ArrayOps.cefs(14, value, 0, product, 8);
		}

		// 88 bytes is 22 words × 4, which is exactly the length ReduceEncodedField reads; its last
		// read starts at offset 84.
		byte[] bytes = new byte[88];
		ByteCodec.dgnw(product, 0, 22, bytes, 0);
		ReadLimbs(ReduceEncodedField(bytes), result);
	}

	/// <summary>
	/// Reduces an 88-byte encoding into 16 limbs and writes 57 bytes. Each high limb k is
	/// multiplied by eight fixed constants and added into limbs k−16 through k−9. Neighbouring
	/// limbs are carried first, so each multiplier stays near 28 bits and the sums fit in a ulong.
	/// </summary>
	internal static byte[] ReduceEncodedField(byte[] encoded)
	{
		// Limb pairs start every 7 bytes. Each odd limb is shifted left by 4 so that it sits at a
		// multiple of 28 bits. For example, limb1 reads from offset 4, so it starts at bit 32,
		// which is 4 bits above bit 28. The limbs start wider than 28 bits, and the carries below
		// narrow them.
		ulong limb0 = ByteCodec.dgny(encoded, 0);
		ulong limb1 = ByteCodec.dgnx(encoded, 4) << 4;
		ulong limb2 = ByteCodec.dgny(encoded, 7);
		ulong limb3 = ByteCodec.dgnx(encoded, 11) << 4;
		ulong limb4 = ByteCodec.dgny(encoded, 14);
		ulong limb5 = ByteCodec.dgnx(encoded, 18) << 4;
		ulong limb6 = ByteCodec.dgny(encoded, 21);
		ulong limb7 = ByteCodec.dgnx(encoded, 25) << 4;
		ulong limb8 = ByteCodec.dgny(encoded, 28);
		ulong limb9 = ByteCodec.dgnx(encoded, 32) << 4;
		ulong limb10 = ByteCodec.dgny(encoded, 35);
		ulong limb11 = ByteCodec.dgnx(encoded, 39) << 4;
		ulong limb12 = ByteCodec.dgny(encoded, 42);
		ulong limb13 = ByteCodec.dgnx(encoded, 46) << 4;
		ulong limb14 = ByteCodec.dgny(encoded, 49);
		ulong limb15 = ByteCodec.dgnx(encoded, 53) << 4;
		ulong limb16 = ByteCodec.dgny(encoded, 56);
		ulong limb17 = ByteCodec.dgnx(encoded, 60) << 4;
		ulong limb18 = ByteCodec.dgny(encoded, 63);
		ulong limb19 = ByteCodec.dgnx(encoded, 67) << 4;
		ulong limb20 = ByteCodec.dgny(encoded, 70);
		ulong limb21 = ByteCodec.dgnx(encoded, 74) << 4;
		ulong limb22 = ByteCodec.dgny(encoded, 77);
		ulong limb23 = ByteCodec.dgnx(encoded, 81) << 4;
		ulong limb24 = ByteCodec.dgny(encoded, 84);
		ulong carry = 0uL;
		// Bits of limb24 above 28 belong one limb higher, at position 25. They are folded into
		// limbs 9 through 16, using the same 16-limb drop as every fold below.
		carry += limb24 >> 28;
		limb24 &= 268435455;
		limb9 += carry * 43969588;
		limb10 += carry * 30366549;
		limb11 += carry * 163752818;
		limb12 += carry * 258169998;
		limb13 += carry * 96434764;
		limb14 += carry * 227822194;
		limb15 += carry * 149865618;
		limb16 += carry * 550336261;
		// Carries limbs 20 through 23 before they are used as multipliers. Folded limbs are never
		// cleared, because no later step reads them again.
		limb21 += limb20 >> 28;
		limb20 &= 268435455;
		limb22 += limb21 >> 28;
		limb21 &= 268435455;
		limb23 += limb22 >> 28;
		limb22 &= 268435455;
		limb24 += limb23 >> 28;
		limb23 &= 268435455;
		limb8 += limb24 * 43969588;
		limb9 += limb24 * 30366549;
		limb10 += limb24 * 163752818;
		limb11 += limb24 * 258169998;
		limb12 += limb24 * 96434764;
		limb13 += limb24 * 227822194;
		limb14 += limb24 * 149865618;
		limb15 += limb24 * 550336261;
		limb7 += limb23 * 43969588;
		limb8 += limb23 * 30366549;
		limb9 += limb23 * 163752818;
		limb10 += limb23 * 258169998;
		limb11 += limb23 * 96434764;
		limb12 += limb23 * 227822194;
		limb13 += limb23 * 149865618;
		limb14 += limb23 * 550336261;
		limb6 += limb22 * 43969588;
		limb7 += limb22 * 30366549;
		limb8 += limb22 * 163752818;
		limb9 += limb22 * 258169998;
		limb10 += limb22 * 96434764;
		limb11 += limb22 * 227822194;
		limb12 += limb22 * 149865618;
		limb13 += limb22 * 550336261;
		// This round carries limbs 17 to 20 and then folds limbs 21, 20 and 19. The round at limb
		// 14 then folds limbs 18 and 17, which leaves 17 limbs still holding the value.
		limb18 += limb17 >> 28;
		limb17 &= 268435455;
		limb19 += limb18 >> 28;
		limb18 &= 268435455;
		limb20 += limb19 >> 28;
		limb19 &= 268435455;
		limb21 += limb20 >> 28;
		limb20 &= 268435455;
		limb5 += limb21 * 43969588;
		limb6 += limb21 * 30366549;
		limb7 += limb21 * 163752818;
		limb8 += limb21 * 258169998;
		limb9 += limb21 * 96434764;
		limb10 += limb21 * 227822194;
		limb11 += limb21 * 149865618;
		limb12 += limb21 * 550336261;
		limb4 += limb20 * 43969588;
		limb5 += limb20 * 30366549;
		limb6 += limb20 * 163752818;
		limb7 += limb20 * 258169998;
		limb8 += limb20 * 96434764;
		limb9 += limb20 * 227822194;
		limb10 += limb20 * 149865618;
		limb11 += limb20 * 550336261;
		limb3 += limb19 * 43969588;
		limb4 += limb19 * 30366549;
		limb5 += limb19 * 163752818;
		limb6 += limb19 * 258169998;
		limb7 += limb19 * 96434764;
		limb8 += limb19 * 227822194;
		limb9 += limb19 * 149865618;
		limb10 += limb19 * 550336261;
		limb15 += limb14 >> 28;
		limb14 &= 268435455;
		limb16 += limb15 >> 28;
		limb15 &= 268435455;
		limb17 += limb16 >> 28;
		limb16 &= 268435455;
		limb18 += limb17 >> 28;
		limb17 &= 268435455;
		limb2 += limb18 * 43969588;
		limb3 += limb18 * 30366549;
		limb4 += limb18 * 163752818;
		limb5 += limb18 * 258169998;
		limb6 += limb18 * 96434764;
		limb7 += limb18 * 227822194;
		limb8 += limb18 * 149865618;
		limb9 += limb18 * 550336261;
		limb1 += limb17 * 43969588;
		limb2 += limb17 * 30366549;
		limb3 += limb17 * 163752818;
		limb4 += limb17 * 258169998;
		limb5 += limb17 * 96434764;
		limb6 += limb17 * 227822194;
		limb7 += limb17 * 149865618;
		limb8 += limb17 * 550336261;
		// Joins limb16 with the top two bits of limb15, which splits the value at bit 446 (15 × 28
		// + 26). For example, with limb16 = 3 and limb15 = 0x0C000005, limb15 >> 26 is 3, so
		// limb16 becomes 15 and limb15 becomes 5.
		limb16 <<= 2;
		limb16 += limb15 >> 26;
		limb15 &= 67108863;
		// The increment adds the second set of eight constants one extra time. The masked
		// subtraction below removes exactly that extra amount when bit 446 turns out clear after
		// the carries.
		limb16++;
		limb0 += limb16 * 78101261;
		limb1 += limb16 * 141809365;
		limb2 += limb16 * 175155932;
		limb3 += limb16 * 64542499;
		limb4 += limb16 * 158326419;
		limb5 += limb16 * 191173276;
		limb6 += limb16 * 104575268;
		limb7 += limb16 * 137584065;
		// All limbs are non-negative at this point, so unsigned shifts carry them correctly from
		// limb 0 up into limb 15.
		limb1 += limb0 >> 28;
		limb0 &= 268435455;
		limb2 += limb1 >> 28;
		limb1 &= 268435455;
		limb3 += limb2 >> 28;
		limb2 &= 268435455;
		limb4 += limb3 >> 28;
		limb3 &= 268435455;
		limb5 += limb4 >> 28;
		limb4 &= 268435455;
		limb6 += limb5 >> 28;
		limb5 &= 268435455;
		limb7 += limb6 >> 28;
		limb6 &= 268435455;
		limb8 += limb7 >> 28;
		limb7 &= 268435455;
		limb9 += limb8 >> 28;
		limb8 &= 268435455;
		limb10 += limb9 >> 28;
		limb9 &= 268435455;
		limb11 += limb10 >> 28;
		limb10 &= 268435455;
		limb12 += limb11 >> 28;
		limb11 &= 268435455;
		limb13 += limb12 >> 28;
		limb12 &= 268435455;
		limb14 += limb13 >> 28;
		limb13 &= 268435455;
		limb15 += limb14 >> 28;
		limb14 &= 268435455;
		// limb16 is reused to hold bit 446, which is either 0 or 1.
		limb16 = limb15 >> 26;
		limb15 &= 67108863;
		// If bit 446 is 1, the decrement gives 0 and the masks subtract nothing. If bit 446 is 0,
		// limb16 wraps to all ones and every constant is subtracted in full, with no branch.
		limb16--;
		limb0 -= limb16 & 78101261;
		limb1 -= limb16 & 141809365;
		limb2 -= limb16 & 175155932;
		limb3 -= limb16 & 64542499;
		limb4 -= limb16 & 158326419;
		limb5 -= limb16 & 191173276;
		limb6 -= limb16 & 104575268;
		limb7 -= limb16 & 137584065;
		// After the subtraction a limb can wrap below zero, so the shifts are signed and pass a
		// borrow upward. For example, limb0 = −5 as a long gives −1 to limb1, and the mask leaves
		// limb0 as 2^28 − 5.
		limb1 += (ulong)((long)limb0 >> 28);
		limb0 &= 268435455;
		limb2 += (ulong)((long)limb1 >> 28);
		limb1 &= 268435455;
		limb3 += (ulong)((long)limb2 >> 28);
		limb2 &= 268435455;
		limb4 += (ulong)((long)limb3 >> 28);
		limb3 &= 268435455;
		limb5 += (ulong)((long)limb4 >> 28);
		limb4 &= 268435455;
		limb6 += (ulong)((long)limb5 >> 28);
		limb5 &= 268435455;
		limb7 += (ulong)((long)limb6 >> 28);
		limb6 &= 268435455;
		limb8 += (ulong)((long)limb7 >> 28);
		limb7 &= 268435455;
		limb9 += (ulong)((long)limb8 >> 28);
		limb8 &= 268435455;
		limb10 += (ulong)((long)limb9 >> 28);
		limb9 &= 268435455;
		limb11 += (ulong)((long)limb10 >> 28);
		limb10 &= 268435455;
		limb12 += (ulong)((long)limb11 >> 28);
		limb11 &= 268435455;
		limb13 += (ulong)((long)limb12 >> 28);
		limb12 &= 268435455;
		limb14 += (ulong)((long)limb13 >> 28);
		limb13 &= 268435455;
		limb15 += (ulong)((long)limb14 >> 28);
		limb14 &= 268435455;
		// Eight 56-bit pairs written 7 bytes apart fill bytes 0 through 55. Byte 56 stays zero,
		// which is what TryDecodeElement requires.
		byte[] result = new byte[57];
		ByteCodec.dgnw(limb0 | limb1 << 28, result, 0);
		ByteCodec.dgnw(limb2 | limb3 << 28, result, 7);
		ByteCodec.dgnw(limb4 | limb5 << 28, result, 14);
		ByteCodec.dgnw(limb6 | limb7 << 28, result, 21);
		ByteCodec.dgnw(limb8 | limb9 << 28, result, 28);
		ByteCodec.dgnw(limb10 | limb11 << 28, result, 35);
		ByteCodec.dgnw(limb12 | limb13 << 28, result, 42);
		ByteCodec.dgnw(limb14 | limb15 << 28, result, 49);
		return result;
	}

	/// <summary>
	/// Uses the same limb layout on a longer input. It reads 32 limbs from bytes 0 through 111,
	/// plus limb32 from offset 112, which is read by a different ByteCodec overload and is not
	/// shifted. Limb32 and limbs 24 to 31 are folded first. From the carry of limbs 20 to 23
	/// onward, the steps match ReduceEncodedField line for line.
	/// </summary>
	internal static byte[] MultiplyEncodedField(byte[] encoded)
	{
		ulong limb0 = ByteCodec.dgny(encoded, 0);
		ulong limb1 = ByteCodec.dgnx(encoded, 4) << 4;
		ulong limb2 = ByteCodec.dgny(encoded, 7);
		ulong limb3 = ByteCodec.dgnx(encoded, 11) << 4;
		ulong limb4 = ByteCodec.dgny(encoded, 14);
		ulong limb5 = ByteCodec.dgnx(encoded, 18) << 4;
		ulong limb6 = ByteCodec.dgny(encoded, 21);
		ulong limb7 = ByteCodec.dgnx(encoded, 25) << 4;
		ulong limb8 = ByteCodec.dgny(encoded, 28);
		ulong limb9 = ByteCodec.dgnx(encoded, 32) << 4;
		ulong limb10 = ByteCodec.dgny(encoded, 35);
		ulong limb11 = ByteCodec.dgnx(encoded, 39) << 4;
		ulong limb12 = ByteCodec.dgny(encoded, 42);
		ulong limb13 = ByteCodec.dgnx(encoded, 46) << 4;
		ulong limb14 = ByteCodec.dgny(encoded, 49);
		ulong limb15 = ByteCodec.dgnx(encoded, 53) << 4;
		ulong limb16 = ByteCodec.dgny(encoded, 56);
		ulong limb17 = ByteCodec.dgnx(encoded, 60) << 4;
		ulong limb18 = ByteCodec.dgny(encoded, 63);
		ulong limb19 = ByteCodec.dgnx(encoded, 67) << 4;
		ulong limb20 = ByteCodec.dgny(encoded, 70);
		ulong limb21 = ByteCodec.dgnx(encoded, 74) << 4;
		ulong limb22 = ByteCodec.dgny(encoded, 77);
		ulong limb23 = ByteCodec.dgnx(encoded, 81) << 4;
		ulong limb24 = ByteCodec.dgny(encoded, 84);
		ulong limb25 = ByteCodec.dgnx(encoded, 88) << 4;
		ulong limb26 = ByteCodec.dgny(encoded, 91);
		ulong limb27 = ByteCodec.dgnx(encoded, 95) << 4;
		ulong limb28 = ByteCodec.dgny(encoded, 98);
		ulong limb29 = ByteCodec.dgnx(encoded, 102) << 4;
		ulong limb30 = ByteCodec.dgny(encoded, 105);
		ulong limb31 = ByteCodec.dgnx(encoded, 109) << 4;
		ulong limb32 = ByteCodec.dgnw(encoded, 112);
		// Limb32 sits at limb position 32, so it folds into limbs 16 through 23. Unlike the pairs
		// that follow, it is not carried before being folded.
		limb16 += limb32 * 43969588;
		limb17 += limb32 * 30366549;
		limb18 += limb32 * 163752818;
		limb19 += limb32 * 258169998;
		limb20 += limb32 * 96434764;
		limb21 += limb32 * 227822194;
		limb22 += limb32 * 149865618;
		limb23 += limb32 * 550336261;
		// Carries limb30 into limb31 and then folds both. The same carry-then-fold pattern repeats
		// for limbs 29 and 28, 27 and 26, and 25 and 24.
		limb31 += limb30 >> 28;
		limb30 &= 268435455;
		limb15 += limb31 * 43969588;
		limb16 += limb31 * 30366549;
		limb17 += limb31 * 163752818;
		limb18 += limb31 * 258169998;
		limb19 += limb31 * 96434764;
		limb20 += limb31 * 227822194;
		limb21 += limb31 * 149865618;
		limb22 += limb31 * 550336261;
		limb14 += limb30 * 43969588;
		limb15 += limb30 * 30366549;
		limb16 += limb30 * 163752818;
		limb17 += limb30 * 258169998;
		limb18 += limb30 * 96434764;
		limb19 += limb30 * 227822194;
		limb20 += limb30 * 149865618;
		limb21 += limb30 * 550336261;
		limb29 += limb28 >> 28;
		limb28 &= 268435455;
		limb13 += limb29 * 43969588;
		limb14 += limb29 * 30366549;
		limb15 += limb29 * 163752818;
		limb16 += limb29 * 258169998;
		limb17 += limb29 * 96434764;
		limb18 += limb29 * 227822194;
		limb19 += limb29 * 149865618;
		limb20 += limb29 * 550336261;
		limb12 += limb28 * 43969588;
		limb13 += limb28 * 30366549;
		limb14 += limb28 * 163752818;
		limb15 += limb28 * 258169998;
		limb16 += limb28 * 96434764;
		limb17 += limb28 * 227822194;
		limb18 += limb28 * 149865618;
		limb19 += limb28 * 550336261;
		limb27 += limb26 >> 28;
		limb26 &= 268435455;
		limb11 += limb27 * 43969588;
		limb12 += limb27 * 30366549;
		limb13 += limb27 * 163752818;
		limb14 += limb27 * 258169998;
		limb15 += limb27 * 96434764;
		limb16 += limb27 * 227822194;
		limb17 += limb27 * 149865618;
		limb18 += limb27 * 550336261;
		limb10 += limb26 * 43969588;
		limb11 += limb26 * 30366549;
		limb12 += limb26 * 163752818;
		limb13 += limb26 * 258169998;
		limb14 += limb26 * 96434764;
		limb15 += limb26 * 227822194;
		limb16 += limb26 * 149865618;
		limb17 += limb26 * 550336261;
		limb25 += limb24 >> 28;
		limb24 &= 268435455;
		limb9 += limb25 * 43969588;
		limb10 += limb25 * 30366549;
		limb11 += limb25 * 163752818;
		limb12 += limb25 * 258169998;
		limb13 += limb25 * 96434764;
		limb14 += limb25 * 227822194;
		limb15 += limb25 * 149865618;
		limb16 += limb25 * 550336261;
		// From here on the code is the same as the tail of ReduceEncodedField. A change to one
		// copy needs the same change in the other, or the two outputs will differ.
		limb21 += limb20 >> 28;
		limb20 &= 268435455;
		limb22 += limb21 >> 28;
		limb21 &= 268435455;
		limb23 += limb22 >> 28;
		limb22 &= 268435455;
		limb24 += limb23 >> 28;
		limb23 &= 268435455;
		limb8 += limb24 * 43969588;
		limb9 += limb24 * 30366549;
		limb10 += limb24 * 163752818;
		limb11 += limb24 * 258169998;
		limb12 += limb24 * 96434764;
		limb13 += limb24 * 227822194;
		limb14 += limb24 * 149865618;
		limb15 += limb24 * 550336261;
		limb7 += limb23 * 43969588;
		limb8 += limb23 * 30366549;
		limb9 += limb23 * 163752818;
		limb10 += limb23 * 258169998;
		limb11 += limb23 * 96434764;
		limb12 += limb23 * 227822194;
		limb13 += limb23 * 149865618;
		limb14 += limb23 * 550336261;
		limb6 += limb22 * 43969588;
		limb7 += limb22 * 30366549;
		limb8 += limb22 * 163752818;
		limb9 += limb22 * 258169998;
		limb10 += limb22 * 96434764;
		limb11 += limb22 * 227822194;
		limb12 += limb22 * 149865618;
		limb13 += limb22 * 550336261;
		limb18 += limb17 >> 28;
		limb17 &= 268435455;
		limb19 += limb18 >> 28;
		limb18 &= 268435455;
		limb20 += limb19 >> 28;
		limb19 &= 268435455;
		limb21 += limb20 >> 28;
		limb20 &= 268435455;
		limb5 += limb21 * 43969588;
		limb6 += limb21 * 30366549;
		limb7 += limb21 * 163752818;
		limb8 += limb21 * 258169998;
		limb9 += limb21 * 96434764;
		limb10 += limb21 * 227822194;
		limb11 += limb21 * 149865618;
		limb12 += limb21 * 550336261;
		limb4 += limb20 * 43969588;
		limb5 += limb20 * 30366549;
		limb6 += limb20 * 163752818;
		limb7 += limb20 * 258169998;
		limb8 += limb20 * 96434764;
		limb9 += limb20 * 227822194;
		limb10 += limb20 * 149865618;
		limb11 += limb20 * 550336261;
		limb3 += limb19 * 43969588;
		limb4 += limb19 * 30366549;
		limb5 += limb19 * 163752818;
		limb6 += limb19 * 258169998;
		limb7 += limb19 * 96434764;
		limb8 += limb19 * 227822194;
		limb9 += limb19 * 149865618;
		limb10 += limb19 * 550336261;
		limb15 += limb14 >> 28;
		limb14 &= 268435455;
		limb16 += limb15 >> 28;
		limb15 &= 268435455;
		limb17 += limb16 >> 28;
		limb16 &= 268435455;
		limb18 += limb17 >> 28;
		limb17 &= 268435455;
		limb2 += limb18 * 43969588;
		limb3 += limb18 * 30366549;
		limb4 += limb18 * 163752818;
		limb5 += limb18 * 258169998;
		limb6 += limb18 * 96434764;
		limb7 += limb18 * 227822194;
		limb8 += limb18 * 149865618;
		limb9 += limb18 * 550336261;
		limb1 += limb17 * 43969588;
		limb2 += limb17 * 30366549;
		limb3 += limb17 * 163752818;
		limb4 += limb17 * 258169998;
		limb5 += limb17 * 96434764;
		limb6 += limb17 * 227822194;
		limb7 += limb17 * 149865618;
		limb8 += limb17 * 550336261;
		limb16 <<= 2;
		limb16 += limb15 >> 26;
		limb15 &= 67108863;
		limb16++;
		limb0 += limb16 * 78101261;
		limb1 += limb16 * 141809365;
		limb2 += limb16 * 175155932;
		limb3 += limb16 * 64542499;
		limb4 += limb16 * 158326419;
		limb5 += limb16 * 191173276;
		limb6 += limb16 * 104575268;
		limb7 += limb16 * 137584065;
		limb1 += limb0 >> 28;
		limb0 &= 268435455;
		limb2 += limb1 >> 28;
		limb1 &= 268435455;
		limb3 += limb2 >> 28;
		limb2 &= 268435455;
		limb4 += limb3 >> 28;
		limb3 &= 268435455;
		limb5 += limb4 >> 28;
		limb4 &= 268435455;
		limb6 += limb5 >> 28;
		limb5 &= 268435455;
		limb7 += limb6 >> 28;
		limb6 &= 268435455;
		limb8 += limb7 >> 28;
		limb7 &= 268435455;
		limb9 += limb8 >> 28;
		limb8 &= 268435455;
		limb10 += limb9 >> 28;
		limb9 &= 268435455;
		limb11 += limb10 >> 28;
		limb10 &= 268435455;
		limb12 += limb11 >> 28;
		limb11 &= 268435455;
		limb13 += limb12 >> 28;
		limb12 &= 268435455;
		limb14 += limb13 >> 28;
		limb13 &= 268435455;
		limb15 += limb14 >> 28;
		limb14 &= 268435455;
		limb16 = limb15 >> 26;
		limb15 &= 67108863;
		limb16--;
		limb0 -= limb16 & 78101261;
		limb1 -= limb16 & 141809365;
		limb2 -= limb16 & 175155932;
		limb3 -= limb16 & 64542499;
		limb4 -= limb16 & 158326419;
		limb5 -= limb16 & 191173276;
		limb6 -= limb16 & 104575268;
		limb7 -= limb16 & 137584065;
		limb1 += (ulong)((long)limb0 >> 28);
		limb0 &= 268435455;
		limb2 += (ulong)((long)limb1 >> 28);
		limb1 &= 268435455;
		limb3 += (ulong)((long)limb2 >> 28);
		limb2 &= 268435455;
		limb4 += (ulong)((long)limb3 >> 28);
		limb3 &= 268435455;
		limb5 += (ulong)((long)limb4 >> 28);
		limb4 &= 268435455;
		limb6 += (ulong)((long)limb5 >> 28);
		limb5 &= 268435455;
		limb7 += (ulong)((long)limb6 >> 28);
		limb6 &= 268435455;
		limb8 += (ulong)((long)limb7 >> 28);
		limb7 &= 268435455;
		limb9 += (ulong)((long)limb8 >> 28);
		limb8 &= 268435455;
		limb10 += (ulong)((long)limb9 >> 28);
		limb9 &= 268435455;
		limb11 += (ulong)((long)limb10 >> 28);
		limb10 &= 268435455;
		limb12 += (ulong)((long)limb11 >> 28);
		limb11 &= 268435455;
		limb13 += (ulong)((long)limb12 >> 28);
		limb12 &= 268435455;
		limb14 += (ulong)((long)limb13 >> 28);
		limb13 &= 268435455;
		limb15 += (ulong)((long)limb14 >> 28);
		limb14 &= 268435455;
		// Writes the same 57-byte layout as ReduceEncodedField, with byte 56 always zero.
		byte[] result = new byte[57];
		ByteCodec.dgnw(limb0 | limb1 << 28, result, 0);
		ByteCodec.dgnw(limb2 | limb3 << 28, result, 7);
		ByteCodec.dgnw(limb4 | limb5 << 28, result, 14);
		ByteCodec.dgnw(limb6 | limb7 << 28, result, 21);
		ByteCodec.dgnw(limb8 | limb9 << 28, result, 28);
		ByteCodec.dgnw(limb10 | limb11 << 28, result, 35);
		ByteCodec.dgnw(limb12 | limb13 << 28, result, 42);
		ByteCodec.dgnw(limb14 | limb15 << 28, result, 49);
		return result;
	}

	/// <summary>
	/// Produces two 8-word values from value, or returns false if the loop runs out of iterations.
	/// </summary>
	internal static bool TryInvertField(uint[] value, uint[] first, uint[] second)
	{
		// nu starts as a copy of WideModulus. nv is cxcd of value with 1 added to its lowest word,
		// p is cxcd of Modulus and value, and t is scratch space. Each pass applies the same shift
		// and the same add-or-subtract to these 28-word values and to the 8-word u and v pairs,
		// which keeps them in step.
		uint[] nu = new uint[28];
		Array.Copy(WideModulus, nu, 28);
		uint[] nv = new uint[28];
		WordArrays.cxcd(value, nv);
		nv[0]++;
		uint[] p = new uint[28];
		WordArrays.cxcd(Modulus, value, p);
		uint[] t = new uint[28];
		uint[] u0 = new uint[8];
		Array.Copy(Modulus, u0, 8);
		uint[] u1 = new uint[8];
		uint[] v0 = new uint[8];
		Array.Copy(value, v0, 8);
		uint[] v1 = new uint[8];
		v1[0] = 1u;
		// After 1788 passes the method returns false, and first and second are left unchanged.
		int iterations = 1788;
		int last = 27;
		// last is the index of the highest word examined and starts at 27, which covers all 28
		// words. The loop runs until nv fits in 447 bits.
		int lengthV = MultiPrecisionMath.GetBitLength(last, nv);
		while (lengthV > 447)
		{
			if (--iterations < 0)
			{
				return false;
			}

			// The shift is the signed bit length of p minus nv's length, clamped to 0 or more
			// without a branch. For −3, shift >> 31 is −1, its complement is 0, and the shift
			// becomes 0. For 5, shift >> 31 is 0, the mask is all ones, and 5 is kept.
			int shift = MultiPrecisionMath.GetSignedBitLength(last, p) - lengthV;
			shift &= ~(shift >> 31);

			// The sign of p's top word decides whether this pass adds or subtracts.
			if ((int)p[last] < 0)
			{
				MultiPrecisionMath.AddShifted(last, shift, nu, nv, p, t);
				MultiPrecisionMath.AddShiftedPair(7, shift, u0, u1, v0, v1);
			}
			else
			{
				MultiPrecisionMath.SubtractShifted(last, shift, nu, nv, p, t);
				MultiPrecisionMath.SubtractShiftedPair(7, shift, u0, u1, v0, v1);
			}

			// The swap keeps nu no smaller than nv. The word range then shrinks to lengthV >> 5;
			// for example, 700 bits gives last = 21.
			if (MultiPrecisionMath.IsLess(last, nu, nv))
			{
				MultiPrecisionMath.Swap(ref u0, ref v0);
				MultiPrecisionMath.Swap(ref u1, ref v1);
				MultiPrecisionMath.Swap(ref nu, ref nv);
				last = lengthV >> 5;
				lengthV = MultiPrecisionMath.GetBitLength(last, nv);
			}
		}

		// Only the v pair is copied out, and only on success.
		Array.Copy(v0, first, 8);
		Array.Copy(v1, second, 8);
		return true;
	}

	/// <summary>
	/// The flag ~value[0] &amp; 1 is 1 when value is even and 0 when it is odd. ArrayOps.cefj uses
	/// it to combine value with Modulus into result, and its return value plus 1 &lt;&lt; (bit −
	/// 448) becomes word 14. For example, bit 450 adds 4. C# masks int shift counts to 5 bits, so
	/// bit values outside 448 through 479 wrap around.
	/// </summary>
	internal static void ApplyScalarBit(int bit, uint[] value, uint[] result)
	{
		result[14] = (uint)((1 << bit - 448) + ArrayOps.cefj(14, ~(int)value[0] & 1, value, Modulus, result));
		// This call runs over all 15 words only after word 14 has been set.
		ArrayOps.cefk(15, result, 0u);
	}
}
