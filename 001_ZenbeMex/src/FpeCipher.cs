/// <summary>
/// Format-preserving cipher over digit arrays, where each digit is below the radix. The ten-round
/// paths use a CBC-MAC round function keyed by a 16-byte header. The eight-round paths encrypt one
/// block per round with an 8-byte tweak.
/// </summary>
internal static class FpeCipher {
	internal static readonly string PrimaryLabel = StringTable.cgza(1246161031);

	internal static readonly string SecondaryLabel = StringTable.cgza(1246160996);

	/// <summary>
	/// Every block built here is 16 bytes, and ValidateCipher rejects a cipher with any other block
	/// size.
	/// </summary>
	private static readonly int BlockSize = 16;

	private static readonly double Log2 = System.Math.Log(2);

	/// <summary>
	/// Bounds input length on the eight-round paths, which pack each half into 12 bytes (96 bits).
	/// </summary>
	private static readonly double TwoPow96 = System.Math.Pow(2.0, 96.0);

	/// <summary>
	/// Applies the FF1 algorithm to <paramref name="data" />.
	/// </summary>
	/// <param name="data">The data to cipher.</param>
	/// <param name="startIndex">The start index in the data.</param>
	/// <param name="count">Number of elements to process.</param>
	/// <returns>Ciphered data.</returns>
	public static byte[] EncryptBytes(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, true, radix, data, startIndex, count);
		int length = count;
		// The left half gets the shorter part, so count 7 gives left 3 and right 4.
		int leftLength = length / 2;
		int rightLength = length - leftLength;
		ushort[] left = ToUshorts(data, startIndex, leftLength);
		ushort[] right = ToUshorts(data, startIndex + leftLength, rightLength);
		return ToBytes(TenRoundsBackward(cipher, radix, tweak, length, leftLength, rightLength, left, right));
	}

	/// <summary>
	/// Applies the FF1 algorithm to <paramref name="data" />.
	/// </summary>
	/// <param name="data">The data to cipher.</param>
	/// <param name="startIndex">The start index in the data.</param>
	/// <param name="count">Number of elements to process.</param>
	/// <returns>Ciphered data.</returns>
	public static ushort[] EncryptUshorts(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		ValidateInput(cipher, true, radix, data, startIndex, count);
		int length = count;
		int leftLength = length / 2;
		int rightLength = length - leftLength;
		ushort[] left = new ushort[leftLength];
		ushort[] right = new ushort[rightLength];
		System.Array.Copy(data, startIndex, left, 0, leftLength);
		System.Array.Copy(data, startIndex + leftLength, right, 0, rightLength);
		return TenRoundsBackward(cipher, radix, tweak, length, leftLength, rightLength, left, right);
	}

	/// <summary>
	/// Mirrors TenRoundsForward: rounds run 9 down to 0, the round value comes from left instead of
	/// right, and the halves swap the other way.
	/// </summary>
	private static ushort[] TenRoundsBackward(BlockCipher cipher, int radix, byte[] tweak, int length, int leftLength, int rightLength, ushort[] left, ushort[] right) {
		int round, tweakLength = tweak.Length;
		int byteCount = GetByteCount(radix, rightLength);
		// By precedence this is (byteCount + 7) rounded down to a multiple of 4. byteCount 5 gives
		// 12 and byteCount 4 gives 8.
		int roundBytes = byteCount + 7 & -4;
		// leftLength is cast to byte, so the header keeps it only modulo 256.
		byte[] header = BuildHeaderBlock(radix, (byte) leftLength, length, tweakLength);
		BigNumber radixNumber = BigNumber.eugn(radix);
		BigNumber[] moduli = GetRadixPowers(radixNumber, leftLength, rightLength);
		int partLength = leftLength;
		for (round = 9; round >= 0; round--) {
			BigNumber roundValue = ComputeRoundValue(cipher, radixNumber, tweak, byteCount, roundBytes, round, header, left);
			// partLength alternates between the two half lengths. With count 7 it goes 4, 3, 4,
			// ... and matches moduli[round & 1].
			partLength = length - partLength;
			BigNumber modulus = moduli[round & 1];
			BigNumber result = ToNumber(radixNumber, right).euhc(roundValue).eugp(modulus);
			ushort[] swap = right;
			right = left;
			left = swap;
			// The array moved out of the halves is reused for the result, so its length must equal
			// partLength.
			ToDigits(radixNumber, result, partLength, swap, 0);
		}

		return ArrayComparer.bxfu(left, right);
	}

	public static byte[] DecryptBytesTweak8(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		// The eight-round paths need exactly 8 tweak bytes, so the 7-byte variants expand theirs
		// first.
		if (tweak.Length != 8) {
			throw new System.ArgumentException();
		}

		return EightRoundsBackward(cipher, radix, tweak, data, startIndex, count);
	}

	public static byte[] DecryptBytesTweak7(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 7) {
			throw new System.ArgumentException(StringTable.cgza(1246161061));
		}

		byte[] expandedTweak = ExpandTweak(tweak);
		return EightRoundsBackward(cipher, radix, expandedTweak, data, startIndex, count);
	}

	public static ushort[] DecryptUshortsTweak7(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 7) {
			throw new System.ArgumentException(StringTable.cgza(1246161061));
		}

		byte[] expandedTweak = ExpandTweak(tweak);
		return EightRoundsBackward(cipher, radix, expandedTweak, data, startIndex, count);
	}

	/// <summary>
	/// Applies the FF1 algorithm to <paramref name="data" />.
	/// </summary>
	/// <param name="data">The data to process.</param>
	/// <param name="startIndex">The start index in the data.</param>
	/// <param name="count">Number of elements to process.</param>
	public static byte[] EncryptBytesRounds(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, true, radix, data, startIndex, count);
		int length = count;
		int leftLength = length / 2;
		int rightLength = length - leftLength;
		ushort[] left = ToUshorts(data, startIndex, leftLength);
		ushort[] right = ToUshorts(data, startIndex + leftLength, rightLength);
		return ToBytes(TenRoundsForward(cipher, radix, tweak, length, leftLength, rightLength, left, right));
	}

	/// <summary>
	/// Applies the FF1 algorithm to <paramref name="data" />.
	/// </summary>
	/// <param name="data">The data to process.</param>
	/// <param name="startIndex">The start index in the data.</param>
	/// <param name="count">Number of elements to process.</param>
	public static ushort[] EncryptUshortsRounds(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		ValidateInput(cipher, true, radix, data, startIndex, count);
		int length = count;
		int leftLength = length / 2;
		int rightLength = length - leftLength;
		ushort[] left = new ushort[leftLength];
		ushort[] right = new ushort[rightLength];
		System.Array.Copy(data, startIndex, left, 0, leftLength);
		System.Array.Copy(data, startIndex + leftLength, right, 0, rightLength);
		return TenRoundsForward(cipher, radix, tweak, length, leftLength, rightLength, left, right);
	}

	private static ushort[] TenRoundsForward(BlockCipher cipher, int radix, byte[] tweak, int length, int leftLength, int rightLength, ushort[] left, ushort[] right) {
		int round;
		int tweakLength = tweak.Length;
		int byteCount = GetByteCount(radix, rightLength);
		int roundBytes = byteCount + 7 & -4;
		byte[] header = BuildHeaderBlock(radix, (byte) leftLength, length, tweakLength);
		BigNumber radixNumber = BigNumber.eugn(radix);
		int partLength;
		ushort[] swap;
		BigNumber[] moduli = GetRadixPowers(radixNumber, leftLength, rightLength);
		// Starting from rightLength makes the first result leftLength digits long, the size of the
		// left half it replaces.
		partLength = rightLength;
		for (round = 0; round < 10; round++) {
			BigNumber roundValue = ComputeRoundValue(cipher, radixNumber, tweak, byteCount, roundBytes, round, header, right);
			partLength = length - partLength;
			BigNumber modulus = moduli[round & 1];
			BigNumber result = ToNumber(radixNumber, left).eugl(roundValue).eugp(modulus);
			swap = left;
			left = right;
			right = swap;
			ToDigits(radixNumber, result, partLength, swap, 0);
		}

		return ArrayComparer.bxfu(left, right);
	}

	public static byte[] DecryptBytesTweak8Alt(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 8) {
			throw new System.ArgumentException();
		}

		return EightRoundsForward(cipher, radix, tweak, data, startIndex, count);
	}

	public static ushort[] DecryptUshortsTweak8(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 8) {
			throw new System.ArgumentException();
		}

		return EightRoundsForward(cipher, radix, tweak, data, startIndex, count);
	}

	public static ushort[] DecryptUshortsTweak7Alt(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 7) {
			throw new System.ArgumentException(StringTable.cgza(1246161061));
		}

		byte[] expandedTweak = ExpandTweak(tweak);
		return DecryptUshortsTweak8(cipher, radix, expandedTweak, data, startIndex, count);
	}

	public static byte[] DecryptBytesTweak7Alt(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		ValidateInput(cipher, false, radix, data, startIndex, count);
		if (tweak.Length != 7) {
			throw new System.ArgumentException(StringTable.cgza(1246161061));
		}

		byte[] expandedTweak = ExpandTweak(tweak);
		return DecryptBytesTweak8Alt(cipher, radix, expandedTweak, data, startIndex, count);
	}

	/// <summary>
	/// Calculate the number of bytes needed for encoding a digitCount-digit
	/// integer in specified base.
	/// </summary>
	/// <param name="radix">Base.</param>
	/// <param name="digitCount">Number of digits.</param>
	/// <returns>Number of bytes.</returns>
	private static int GetByteCount(int radix, int digitCount) {
		int shift = BitCounter.beaz(radix);
		int bits = shift * digitCount;
		int oddPart = radix >> shift;
		if (oddPart != 1) {
			bits = bits + BigNumber.eugn(oddPart).eugy(digitCount).eugp();
		}

		// Rounds bits up to whole bytes: 20 bits gives 3 and 16 gives 2.
		return bits + 7 >> 3;
	}

	/// <summary>
	/// The second entry is recomputed only when the lengths differ. Every caller passes lengths
	/// that differ by at most one.
	/// </summary>
	private static BigNumber[] GetRadixPowers(BigNumber radixNumber, int leftLength, int rightLength) {
		BigNumber[] powers = new BigNumber[2];
		powers[0] = radixNumber.eugy(leftLength);
		powers[1] = powers[0];
		if (rightLength != leftLength) {
			powers[1] = powers[1].euha(radixNumber);
		}

		return powers;
	}

	/// <returns>Constructed P section.</returns>
	private static byte[] BuildHeaderBlock(int radix, byte leftLength, int length, int tweakLength) {
		byte[] header = new byte[BlockSize];
		// Bytes 0..3 are constants, 4..5 hold the low 16 bits of the radix, 6 holds the round
		// count 10, and 7 holds the left length.
		header[0] = 0x01;
		header[1] = 0x02;
		header[2] = 0x01;
		header[3] = 0;
		// Specifying radix
		header[4] = (byte) (radix >> 8);
		header[5] = (byte) radix;
		header[6] = 10;
		header[7] = leftLength;
		// Include n, the length of the input using 4 bytes
		ByteConverter.bxnj((uint) length, header, 8);
		// Tweak t length
		ByteConverter.bxnj((uint) tweakLength, header, 12);
		return header;
	}

	/// <returns>8-bytes array that is based on the 7-bytes array.</returns>
	private static byte[] ExpandTweak(byte[] tweak) {
		// Byte 3 is split across two bytes: 0xAB leaves 0xA0 at index 3 and 0xB0 at index 7.
		return new byte[8] {
			tweak[0],
			tweak[1],
			tweak[2],
			(byte) (tweak[3] & 0xF0),
			tweak[4],
			tweak[5],
			tweak[6],
			(byte) (tweak[3] << 4)
		};
	}

	private static BigNumber ComputeRoundValue(BlockCipher cipher, BigNumber radixNumber, byte[] tweak, int byteCount, int roundBytes, int round, byte[] header, ushort[] digits) {
		byte[] result, block;
		uint blockIndex;
		int tweakLength = tweak.Length;
		int offset;
		// Padding makes the block a multiple of 16, which Prf requires. Tweak 8 and byteCount 3
		// give padding 4 and a 16-byte block.
		int padding = -(tweakLength + byteCount + 1) & 15;
		block = new byte[tweakLength + padding + 1 + byteCount];
		System.Array.Copy(tweak, 0, block, 0, tweakLength);
		// The round number sits after the zero padding, just before the numeric part.
		block[tweakLength + padding] = (byte) round;
		BigIntegerConverter.cqiz(ToNumber(radixNumber, digits), block, block.Length - byteCount, byteCount);
		var mac = Prf(cipher, ArrayComparer.bxfz(header, block));
		result = mac;
		// When more than one block of output is needed, extra block j is mac with its last word
		// xored with j, then encrypted. roundBytes 20 gives 2 blocks, and only the first 20 bytes
		// are used.
		if (roundBytes > BlockSize) {
			int blockCount = (roundBytes + BlockSize - 1) / BlockSize;
			result = new byte[blockCount * BlockSize];
			uint lastWord = ByteConverter.bxnk(mac, BlockSize - 4);
			System.Array.Copy(mac, 0, result, 0, BlockSize);
			for (blockIndex = 1; blockIndex < blockCount; blockIndex++) {
				offset = (int) (blockIndex * BlockSize);
				System.Array.Copy(mac, 0, result, offset, BlockSize - 4);
				ByteConverter.bxnj(lastWord ^ blockIndex, result, offset + BlockSize - 4);
				cipher.yxy(result, offset, result, offset);
			}
		}

		return new BigNumber(1, result, 0, roundBytes);
	}

	private static BigNumber ComputeShortRoundValue(BlockCipher cipher, BigNumber radixNumber, byte[] tweak, int tweakOffset, uint round, ushort[] digits) {
		byte[] block = new byte[BlockSize];
		// Layout is 4 bytes of tweak word xor round, then the number in 12 bytes. The whole block
		// is reversed before encryption.
		ByteConverter.bxnj(ByteConverter.bxnk(tweak, tweakOffset) ^ round, block, 0);
		BigIntegerConverter.cqiz(ToNumber(radixNumber, digits), block, 4, block.Length - 4);
		System.Array.Reverse(block);
		cipher.yxy(block, 0, block, 0);
		var encrypted = block;
		return new BigNumber(1, encrypted, false);
	}

	private static byte[] EightRoundsBackward(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		int length = count;
		int half = length / 2;
		int rest = length - half;
		// Unlike the ten-round split, left takes the longer part here, so count 7 gives left 4 and
		// right 3.
		ushort[] left = ToUshorts(data, startIndex, rest);
		ushort[] right = ToUshorts(data, startIndex + rest, half);
		return ToBytes(EightRoundsBackward(cipher, radix, tweak, length, half, rest, left, right));
	}

	private static ushort[] EightRoundsBackward(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		int length = count;
		int half = length / 2;
		int rest = length - half;
		ushort[] left = new ushort[rest];
		ushort[] right = new ushort[half];
		System.Array.Copy(data, startIndex, left, 0, rest);
		System.Array.Copy(data, startIndex + rest, right, 0, half);
		return EightRoundsBackward(cipher, radix, tweak, length, half, rest, left, right);
	}

	private static ushort[] EightRoundsBackward(BlockCipher cipher, int radix, byte[] tweak, int length, int half, int rest, ushort[] left, ushort[] right) {
		int round;
		BigNumber radixNumber = BigNumber.eugn(radix);
		int partLength;
		ushort[] swap;
		BigNumber[] moduli = GetRadixPowers(radixNumber, half, rest);
		partLength = rest;
		// Digit order is reversed in place for the rounds and restored at the end. The arrays are
		// fresh copies, so the caller's data is untouched.
		System.Array.Reverse(left);
		System.Array.Reverse(right);
		for (round = 7; round >= 0; round--) {
			partLength = length - partLength;
			// Even rounds use radix^rest and tweak bytes 4..7. Odd rounds use radix^half and tweak
			// bytes 0..3.
			BigNumber modulus = moduli[1 - (round & 1)];
			int tweakOffset = 4 - (round & 1) * 4;
			BigNumber roundValue = ComputeShortRoundValue(cipher, radixNumber, tweak, tweakOffset, (uint) round, left);
			BigNumber result = ToNumber(radixNumber, right).euhc(roundValue).eugp(modulus);
			swap = right;
			right = left;
			left = swap;
			ToDigits(radixNumber, result, partLength, swap, 0);
		}

		System.Array.Reverse(left);
		System.Array.Reverse(right);
		return ArrayComparer.bxfu(left, right);
	}

	private static byte[] EightRoundsForward(BlockCipher cipher, int radix, byte[] tweak, byte[] data, int startIndex, int count) {
		int length = count;
		int half = length / 2;
		int rest = length - half;
		ushort[] left = ToUshorts(data, startIndex, rest);
		ushort[] right = ToUshorts(data, startIndex + rest, half);
		return ToBytes(EightRoundsForward(cipher, radix, tweak, length, half, rest, left, right));
	}

	private static ushort[] EightRoundsForward(BlockCipher cipher, int radix, byte[] tweak, ushort[] data, int startIndex, int count) {
		int length = count;
		int half = length / 2;
		int rest = length - half;
		ushort[] left = new ushort[rest];
		ushort[] right = new ushort[half];
		System.Array.Copy(data, startIndex, left, 0, rest);
		System.Array.Copy(data, startIndex + rest, right, 0, half);
		return EightRoundsForward(cipher, radix, tweak, length, half, rest, left, right);
	}

	private static ushort[] EightRoundsForward(BlockCipher cipher, int radix, byte[] tweak, int length, int half, int rest, ushort[] left, ushort[] right) {
		BigNumber radixNumber = BigNumber.eugn(radix);
		int partLength;
		ushort[] swap;
		BigNumber[] moduli = GetRadixPowers(radixNumber, half, rest);
		partLength = half;
		System.Array.Reverse(left);
		System.Array.Reverse(right);
		for (int round = 0; round < 8; round++) {
			partLength = length - partLength;
			BigNumber modulus = moduli[1 - (round & 1)];
			int tweakOffset = 4 - (round & 1) * 4;
			BigNumber roundValue = ComputeShortRoundValue(cipher, radixNumber, tweak, tweakOffset, (uint) round, right);
			BigNumber result = ToNumber(radixNumber, left).eugl(roundValue).eugp(modulus);
			swap = left;
			left = right;
			right = swap;
			ToDigits(radixNumber, result, partLength, swap, 0);
		}

		System.Array.Reverse(left);
		System.Array.Reverse(right);
		return ArrayComparer.bxfu(left, right);
	}

	/// <summary>
	/// Validates <paramref name="radix" /> and <paramref name="data" /> array.
	/// </summary>
	/// <param name="radix">Radix to use.</param>
	/// <param name="data">Data array to validate.</param>
	/// <param name="startIndex">Start index inside the <paramref name="data" />, inclusively.</param>
	/// <param name="count">Number of elements in the <paramref name="data" />.</param>
	private static void ValidateInput(BlockCipher cipher, bool encrypt, int radix, ushort[] data, int startIndex, int count) {
		ValidateCipher(cipher);
		// Ushort digits go up to 65535, so the radix can reach 65536. The byte overload caps it at
		// 256.
		if (radix < 2 || radix > 65536) {
			throw new System.ArgumentException();
		}

		ValidateData(encrypt, radix, data, startIndex, count);
	}

	/// <summary>
	/// Validates <paramref name="radix" /> and <paramref name="data" /> array.
	/// </summary>
	/// <param name="radix">Radix to use.</param>
	/// <param name="data">Data array to validate.</param>
	/// <param name="startIndex">Start index inside the <paramref name="data" />, inclusively.</param>
	/// <param name="count">Number of elements in the <paramref name="data" />.</param>
	private static void ValidateInput(BlockCipher cipher, bool encrypt, int radix, byte[] data, int startIndex, int count) {
		ValidateCipher(cipher);
		if (radix < 2 || radix > 256) {
			throw new System.ArgumentException();
		}

		ValidateData(encrypt, radix, data, startIndex, count);
	}

	/// <summary>
	/// Checks the block size of the cipher.
	/// </summary>
	private static void ValidateCipher(BlockCipher cipher) {
		if (BlockSize != cipher.yxz()) {
			throw new System.ArgumentException();
		}
	}

	/// <summary>
	/// Validates that all elements in <paramref name="data" /> within the
	/// <paramref name="startIndex" /> and <paramref name="count" /> are less than
	/// the <paramref name="radix" />.
	/// </summary>
	private static void ValidateData(bool encrypt, int radix, ushort[] data, int startIndex, int count) {
		ValidateLength(encrypt, radix, count);
		for (int i = 0; i < count; i++) {
			if ((data[startIndex + i] & 0xFFFF) >= radix) {
				throw new System.ArgumentException(StringTable.cgza(1246160957));
			}
		}
	}

	/// <summary>
	/// Validates that all elements in <paramref name="data" /> within the
	/// <paramref name="startIndex" /> and <paramref name="count" /> are less than
	/// the <paramref name="radix" />.
	/// </summary>
	private static void ValidateData(bool encrypt, int radix, byte[] data, int startIndex, int count) {
		ValidateLength(encrypt, radix, count);
		for (int i = 0; i < count; i++) {
			if ((data[startIndex + i] & 0xFF) >= radix) {
				throw new System.ArgumentException(StringTable.cgza(1246160957));
			}
		}
	}

	/// <summary>
	/// Checks that restrictions of the algorithm are not broken.
	/// </summary>
	/// <param name="encrypt">If set to <c>true</c>, then it is encryption, otherwise - decryption.</param>
	/// <param name="radix">The radix of values.</param>
	/// <param name="count">The count of the data values.</param>
	private static void ValidateLength(bool encrypt, int radix, int count) {
		// count >= 2 and radix^count >= 1,000,000
		if (count < 2 || System.Math.Pow(radix, count) < 1000000) {
			// Radix 10 needs count 6 or more, and radix 2 needs 20 (2^20 = 1,048,576).
			throw new System.ArgumentException(StringTable.cgza(1246163891));
		}

		// Only calls with encrypt false, all of which run eight rounds, get an upper bound, so
		// each half fits 12 bytes. Radix 10 gives floor(28.9) = 28 and maxLength 56.
		if (!encrypt) {
			// maxLength = 2 * floor(log(2^96)/log(radix)).
			int maxLength = 2 * (int) System.Math.Floor(System.Math.Log(TwoPow96) / System.Math.Log(radix));
			if (count > maxLength) {
				throw new System.ArgumentException(StringTable.cgza(1246160915) + maxLength);
			}
		}
	}

	/// <summary>
	/// Converts the digits in <paramref name="digits" /> to a number in the given radix.
	/// </summary>
	private static BigNumber ToNumber(BigNumber radixNumber, ushort[] digits) {
		// Digits are read most significant first, the order ToDigits writes, so {1, 2, 3} in radix
		// 10 is 123.
		BigNumber result = BigNumber.eufp;
		for (int i = 0; i < digits.Length; i++) {
			result = result.euha(radixNumber).eugl(BigNumber.eugn(digits[i] & 0xFFFF));
		}

		return result;
	}

	/// <summary>
	/// CBC-MAC of the data with the specified cipher.
	/// </summary>
	/// <param name="cipher">The block cipher.</param>
	/// <param name="data">The data to process.</param>
	/// <returns>The last cipher block.</returns>
	private static byte[] Prf(BlockCipher cipher, byte[] data) {
		// This is a CBC-MAC with an all-zero starting state, and the input length must be a
		// multiple of 16.
		if (data.Length % BlockSize != 0) {
			throw new System.ArgumentException();
		}

		int blockCount = data.Length / BlockSize;
		byte[] state = new byte[BlockSize];
		for (int i = 0; i < blockCount; i++) {
			XorBlocks.XorInto(BlockSize, data, i * BlockSize, state, 0);
			cipher.yxy(state, 0, state, 0);
		}

		return state;
	}

	/// <summary>
	/// Converts the specified <paramref name="value" /> number - which
	/// was created using the specified radix - to digits.
	/// </summary>
	private static void ToDigits(BigNumber radixNumber, BigNumber value, int length, ushort[] output, int offset) {
		if (value.eugz() < 0) {
			throw new System.ArgumentException();
		}

		// Output is filled from the end. 123 in radix 10 with length 4 gives {0, 1, 2, 3}, while
		// with length 2 the leftover 1 makes it throw.
		for (int i = 1; i <= length; i++) {
			BigNumber[] quotientAndRemainder = value.eugt(radixNumber);
			output[offset + (length - i)] = (ushort) quotientAndRemainder[1].eugv();
			value = quotientAndRemainder[0];
		}

		if (value.eugz() != 0) {
			throw new System.ArgumentException();
		}
	}

	/// <summary>
	/// Converts array of <see cref="T:System.UInt16" /> to the array of bytes.
	/// </summary>
	/// <param name="data">The data to convert.</param>
	/// <returns>Converted data.</returns>
	private static byte[] ToBytes(ushort[] data) {
		// Only the low byte is kept, which holds every digit because the byte paths limit the
		// radix to 256.
		byte[] result = new byte[data.Length];
		for (int i = 0; i != result.Length; i++) {
			result[i] = (byte) data[i];
		}

		return result;
	}

	/// <summary>
	/// Gathers the specified array of bytes to array of <see cref="T:System.UInt16"/>.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">The start index.</param>
	/// <param name="count">The count.</param>
	private static ushort[] ToUshorts(byte[] data, int startIndex, int count) {
		ushort[] result = new ushort[count];
		for (int i = 0; i != result.Length; i++) {
			result[i] = (ushort) (data[startIndex + i] & 0xFF);
		}

		return result;
	}
}
