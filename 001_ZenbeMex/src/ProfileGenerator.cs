/*
 * Derives shared keys from sparse binary vectors over bitLength-bit polynomials. Encapsulate
 * samples two secret vectors of halfWeight set bits and combines them with BinaryField into
 * publicKey. Encrypt samples an error vector from a random message, multiplies it with the public
 * key and hashes the message and ciphertext into a key. Decapsulate computes a syndrome, bit-flip
 * decodes it, samples again from the recovered message, and uses the recovered message or sigma
 * for the key depending on whether the vectors match. Helpers move the second half of a
 * 2*bitLength vector between contiguous, word-aligned and byte-aligned layouts.
 */
using System;

internal sealed class ProfileGenerator
{
	private readonly int bitLength;

	private readonly int weight;

	private readonly int halfWeight;

	private readonly int errorWeight;

	private readonly int iterationCount;

	private readonly int thresholdDelta;

	private readonly BinaryField binaryField;

	private readonly int keyLength;

	private readonly int byteLength;

	private readonly int doubleUIntCount;

	private readonly int wordCount;

	private readonly int doubleWordCount;

	internal ProfileGenerator(int bitLength, int weight, int errorWeight, int keyBits, int iterationCount, int thresholdDelta)
	{
		this.bitLength = bitLength;
		this.weight = weight;
		this.errorWeight = errorWeight;
		this.iterationCount = iterationCount;
		this.thresholdDelta = thresholdDelta;
		// halfWeight is the set-bit count of each secret vector, and keyLength is keyBits in
		// bytes, so 256 gives 32.
		halfWeight = this.weight / 2;
		keyLength = keyBits / 8;
		// The sizes round up. For bitLength 100, byteLength is 13, doubleUIntCount 7 (uints for
		// both halves), wordCount 2 and doubleWordCount 4.
		byteLength = bitLength + 7 >> 3;
		doubleUIntCount = 2 * bitLength + 31 >> 5;
		wordCount = bitLength + 63 >> 6;
		doubleWordCount = 2 * bitLength + 63 >> 6;
		binaryField = new BinaryField(bitLength);
	}

	/// <summary>
	/// Returns keyLength, the message and key size, not byteLength.
	/// </summary>
	internal int GetByteLength()
	{
		return keyLength;
	}

	/// <summary>
	/// Sets errorWeight bits among the first 2*bitLength bits, using a reader fed with the seed.
	/// Decapsulate reruns this on the recovered message and compares the two outputs.
	/// </summary>
	private ulong[] SampleErrorVector(byte[] seed)
	{
		IByteStreamReader reader = new ByteBuffer4(256);
		((IByteStream)reader).WriteChunk(seed, 0, seed.Length);
		ulong[] vector = new ulong[2 * wordCount];
		BitSetHelpers.FillSampledBits(vector, 2 * bitLength, errorWeight, reader);
		return vector;
	}

	/// <summary>
	/// Expects the PackHalvesToBytes layout, and copies only the first keyLength of the 48 digest
	/// bytes, starting at offset.
	/// </summary>
	private void HashErrorVector(ulong[] vector, byte[] output, int offset)
	{
		byte[] digest = new byte[48];
		Sha3Digest.Absorb(vector, 0, 16 * byteLength, digest, 0, 384);
		Array.Copy((Array)digest, 0, (Array)output, offset, keyLength);
	}

	/// <summary>
	/// The key is the first keyLength bytes of a 48-byte digest over the message followed by the
	/// ciphertext.
	/// </summary>
	private void DeriveKey(byte[] message, byte[] ciphertext, byte[] key)
	{
		byte[] digest = new byte[48];
		Sha3Digest digester = new Sha3Digest(384);
		digester.WriteChunk(message, 0, message.Length);
		digester.WriteChunk(ciphertext, 0, ciphertext.Length);
		digester.Finish(digest, 0);
		Array.Copy((Array)digest, 0, (Array)key, 0, keyLength);
	}

	/// <summary>
	/// Decapsulate calls this with the recovered message or sigma, followed by both ciphertext
	/// parts.
	/// </summary>
	private void DeriveKey(byte[] message, byte[] first, byte[] second, byte[] key)
	{
		byte[] digest = new byte[48];
		Sha3Digest digester = new Sha3Digest(384);
		digester.WriteChunk(message, 0, message.Length);
		digester.WriteChunk(first, 0, first.Length);
		digester.WriteChunk(second, 0, second.Length);
		digester.Finish(digest, 0);
		Array.Copy((Array)digest, 0, (Array)key, 0, keyLength);
	}

	internal void Encapsulate(byte[] first, byte[] second, byte[] sigma, byte[] publicKey, RandomSource3 random)
	{
		// The 64 random bytes split in two: the first keyLength bytes seed the sampler and the
		// next sigma.Length bytes become sigma, so the two lengths together must fit in 64.
		byte[] seeds = new byte[64];
		random.NextBytes(seeds);
		IByteStreamReader reader = new ByteBuffer4(256);
		((IByteStream)reader).WriteChunk(seeds, 0, keyLength);
		ulong[] firstWords = binaryField.CreateWords();
		ulong[] secondWords = binaryField.CreateWords();
		BitSetHelpers.FillSampledBits(firstWords, bitLength, halfWeight, reader);
		// Both vectors read from the same reader in sequence, so the second uses the stream bytes
		// that follow the first's.
		BitSetHelpers.FillSampledBits(secondWords, bitLength, halfWeight, reader);
		binaryField.WriteBytes(firstWords, first);
		binaryField.WriteBytes(secondWords, second);
		// first and second are written out before firstWords is overwritten in place, so the
		// stored first is the sampled vector.
		binaryField.Invert(firstWords, firstWords);
		binaryField.MultiplyRaw(firstWords, secondWords, firstWords);
		binaryField.WriteBytes(firstWords, publicKey);
		Array.Copy((Array)seeds, keyLength, (Array)sigma, 0, sigma.Length);
	}

	/// <summary>
	/// ciphertext gets byteLength bytes of the product, then keyLength bytes of hash XOR message,
	/// so it must hold byteLength + keyLength bytes.
	/// </summary>
	internal void Encrypt(byte[] ciphertext, byte[] key, byte[] publicKey, RandomSource3 random)
	{
		byte[] message = new byte[keyLength];
		random.NextBytes(message);
		ulong[] errors = SampleErrorVector(message);
		// Moves the second half to start at word wordCount, where MultiplyOffset reads it.
		SplitHalves(errors);
		ulong[] product = binaryField.CreateWords();
		binaryField.FromBytes(publicKey, product);
		binaryField.MultiplyOffset(product, 0, errors, wordCount, product);
		binaryField.Multiply(product, errors, product);
		binaryField.WriteBytes(product, ciphertext);
		// The byte-aligned repack must come after the products, which need word alignment, and
		// before hashing.
		PackHalvesToBytes(errors);
		HashErrorVector(errors, ciphertext, byteLength);
		// Decapsulate recovers the message by XORing the same hash into the second ciphertext
		// part.
		BlockCopier.XorInto(keyLength, message, 0, ciphertext, byteLength);
		DeriveKey(message, ciphertext, key);
	}

	internal void Decapsulate(byte[] key, byte[] first, byte[] second, byte[] sigma, byte[] firstCipher, byte[] secondCipher)
	{
		int[] firstCompact = new int[halfWeight];
		int[] secondCompact = new int[halfWeight];
		ConvertToCompact(firstCompact, first);
		ConvertToCompact(secondCompact, second);
		byte[] syndrome = ComputeSyndrome(firstCipher, first);
		// If decoding fails, the later steps still run on an all-zero vector, and the comparison
		// below picks the key source.
		byte[] decoded = Decode(syndrome, firstCompact, secondCompact) ?? new byte[2 * bitLength];
		ulong[] errors = new ulong[2 * wordCount];
		BitSetHelpers.SetBitsFromBytes(errors, decoded, 0, 2 * bitLength);
		SplitHalves(errors);
		PackHalvesToBytes(errors);
		byte[] recovered = new byte[keyLength];
		HashErrorVector(errors, recovered, 0);
		BlockCopier.XorInto(keyLength, secondCipher, recovered);
		// The sampler output is contiguous, so this unpack must happen before comparing
		// doubleWordCount words.
		PackHalvesToBits(errors);
		ulong[] check = SampleErrorVector(recovered);
		if (ByteArrayHelper.AreEqual(errors, 0, doubleWordCount, check, 0, doubleWordCount))
		{
			DeriveKey(recovered, firstCipher, secondCipher, key);
		}
		else
		{
			DeriveKey(sigma, firstCipher, secondCipher, key);
		}
	}

	/// <summary>
	/// Multiplies the first ciphertext part by the first secret vector. Decode and its helpers use
	/// the result as one 0-or-1 byte per bit position.
	/// </summary>
	private byte[] ComputeSyndrome(byte[] cipher, byte[] first)
	{
		ulong[] cipherWords = binaryField.CreateWords();
		ulong[] firstWords = binaryField.CreateWords();
		binaryField.FromBytes(cipher, cipherWords);
		binaryField.FromBytes(first, firstWords);
		binaryField.MultiplyRaw(cipherWords, firstWords, cipherWords);
		return binaryField.ToBytes(cipherWords);
	}

	/// <summary>
	/// One full pass fills the black and gray masks. Two masked passes recheck only those positions
	/// against (halfWeight + 3) / 2, which is 6 when halfWeight is 10. Then iterationCount - 1
	/// plain passes run. The result is returned only if the syndrome weight ends at zero, otherwise
	/// null.
	/// </summary>
	private byte[] Decode(byte[] syndrome, int[] firstCompact, int[] secondCompact)
	{
		byte[] errors = new byte[2 * bitLength];
		int[] firstColumns = Transpose(firstCompact);
		int[] secondColumns = Transpose(secondCompact);
		uint[] blackMask = new uint[doubleUIntCount];
		byte[] counters = new byte[bitLength];
		uint[] grayMask = new uint[doubleUIntCount];
		int threshold = Threshold(BitSetHelpers.SumBytes(syndrome), bitLength);
		RunFirstIteration(syndrome, errors, threshold, firstCompact, secondCompact, firstColumns, secondColumns, blackMask, grayMask, counters);
		RunMaskedIteration(syndrome, errors, blackMask, (halfWeight + 3) / 2, firstCompact, secondCompact, firstColumns, secondColumns);
		RunMaskedIteration(syndrome, errors, grayMask, (halfWeight + 3) / 2, firstCompact, secondCompact, firstColumns, secondColumns);
		for (int iteration = 1; iteration < iterationCount; iteration++)
		{
			// RunIteration only ORs bits in and then flips the syndrome for every set bit, so
			// leftover bits would flip old positions again.
			Array.Clear((Array)blackMask, 0, blackMask.Length);
			int nextThreshold = Threshold(BitSetHelpers.SumBytes(syndrome), bitLength);
			RunIteration(syndrome, errors, nextThreshold, firstCompact, secondCompact, firstColumns, secondColumns, blackMask, counters);
		}
		if (BitSetHelpers.SumBytes(syndrome) == 0)
		{
			return errors;
		}
		return null;
	}

	/// <summary>
	/// (counter - threshold &gt;&gt; 31) + 1 is 1 when counter &gt;= threshold and 0 otherwise: 40
	/// against 36 gives 1, and 30 gives 0. Gray uses threshold - thresholdDelta. Error bytes go to
	/// the negated index (bitLength - i, or 0 when i is 0), while the masks and syndrome updates
	/// use i.
	/// </summary>
	private void RunFirstIteration(byte[] syndrome, byte[] errors, int threshold, int[] firstCompact, int[] secondCompact, int[] firstColumns, int[] secondColumns, uint[] blackMask, uint[] grayMask, byte[] counters)
	{
		ComputeCounters(firstColumns, syndrome, counters);
		int flip = (counters[0] - threshold >> 31) + 1;
		errors[0] ^= (byte)flip;
		blackMask[0] |= (uint)flip;
		int gray = (counters[0] - (threshold - thresholdDelta) >> 31) + 1;
		grayMask[0] |= (uint)gray;
		for (int i = 1; i < bitLength; i++)
		{
			int bitFlip = (counters[i] - threshold >> 31) + 1;
			int bitGray = (counters[i] - (threshold - thresholdDelta) >> 31) + 1;
			errors[bitLength - i] ^= (byte)bitFlip;
			blackMask[i >> 5] |= (uint)(bitFlip << (i & 0x1F));
			grayMask[i >> 5] |= (uint)(bitGray << (i & 0x1F));
		}
		ComputeCounters(secondColumns, syndrome, counters);
		int secondFlip = (counters[0] - threshold >> 31) + 1;
		int secondGray = (counters[0] - (threshold - thresholdDelta) >> 31) + 1;
		errors[bitLength] ^= (byte)secondFlip;
		// Second-half positions sit bitLength places higher in the masks.
		blackMask[bitLength >> 5] |= (uint)(secondFlip << (bitLength & 0x1F));
		grayMask[bitLength >> 5] |= (uint)(secondGray << (bitLength & 0x1F));
		for (int j = 1; j < bitLength; j++)
		{
			int bitFlip = (counters[j] - threshold >> 31) + 1;
			int bitGray = (counters[j] - (threshold - thresholdDelta) >> 31) + 1;
			errors[bitLength + bitLength - j] ^= (byte)bitFlip;
			blackMask[bitLength + j >> 5] |= (uint)(bitFlip << (bitLength + j & 0x1F));
			grayMask[bitLength + j >> 5] |= (uint)(bitGray << (bitLength + j & 0x1F));
		}
		// Flips are applied only after the counters for both halves are read, so every decision in
		// this pass sees the same syndrome.
		for (int word = 0; word < blackMask.Length; word++)
		{
			uint bits = blackMask[word];
			while (bits != 0)
			{
				int bit = BitOperations.TrailingZeroCount((int)bits);
				FlipSyndrome(syndrome, (word << 5) + bit, firstCompact, secondCompact);
				bits ^= (uint)(1 << bit);
			}
		}
	}

	/// <summary>
	/// The same steps as RunFirstIteration, without the gray mask.
	/// </summary>
	private void RunIteration(byte[] syndrome, byte[] errors, int threshold, int[] firstCompact, int[] secondCompact, int[] firstColumns, int[] secondColumns, uint[] blackMask, byte[] counters)
	{
		ComputeCounters(firstColumns, syndrome, counters);
		int flip = (counters[0] - threshold >> 31) + 1;
		errors[0] ^= (byte)flip;
		blackMask[0] |= (uint)flip;
		for (int i = 1; i < bitLength; i++)
		{
			int bitFlip = (counters[i] - threshold >> 31) + 1;
			errors[bitLength - i] ^= (byte)bitFlip;
			blackMask[i >> 5] |= (uint)(bitFlip << (i & 0x1F));
		}
		ComputeCounters(secondColumns, syndrome, counters);
		int secondFlip = (counters[0] - threshold >> 31) + 1;
		errors[bitLength] ^= (byte)secondFlip;
		blackMask[bitLength >> 5] |= (uint)(secondFlip << (bitLength & 0x1F));
		for (int j = 1; j < bitLength; j++)
		{
			int bitFlip = (counters[j] - threshold >> 31) + 1;
			errors[bitLength + bitLength - j] ^= (byte)bitFlip;
			blackMask[bitLength + j >> 5] |= (uint)(bitFlip << (bitLength + j & 0x1F));
		}
		for (int word = 0; word < blackMask.Length; word++)
		{
			uint bits = blackMask[word];
			while (bits != 0)
			{
				int bit = BitOperations.TrailingZeroCount((int)bits);
				FlipSyndrome(syndrome, (word << 5) + bit, firstCompact, secondCompact);
				bits ^= (uint)(1 << bit);
			}
		}
	}

	/// <summary>
	/// Counts are taken only at masked positions using CountUnsatisfied. Flips are gathered in a
	/// new mask and applied to the syndrome after both halves are scanned.
	/// </summary>
	private void RunMaskedIteration(byte[] syndrome, byte[] errors, uint[] mask, int threshold, int[] firstCompact, int[] secondCompact, int[] firstColumns, int[] secondColumns)
	{
		uint[] flipped = new uint[doubleUIntCount];
		for (int i = 0; i < bitLength; i++)
		{
			if ((((int)mask[i >> 5] >> (i & 0x1F)) & 1) != 0)
			{
				int flip = (CountUnsatisfied(firstColumns, syndrome, i) - threshold >> 31) + 1;
				// Wraps -i into range: 0 stays 0, and 3 with bitLength 10 becomes 7.
				int index = -i;
				index += (index >> 31) & bitLength;
				errors[index] ^= (byte)flip;
				flipped[i >> 5] |= (uint)(flip << (i & 0x1F));
			}
		}
		for (int j = 0; j < bitLength; j++)
		{
			if ((((int)mask[bitLength + j >> 5] >> (bitLength + j & 0x1F)) & 1) != 0)
			{
				int flip = (CountUnsatisfied(secondColumns, syndrome, j) - threshold >> 31) + 1;
				int index = -j;
				index += (index >> 31) & bitLength;
				errors[bitLength + index] ^= (byte)flip;
				flipped[bitLength + j >> 5] |= (uint)(flip << (bitLength + j & 0x1F));
			}
		}
		for (int word = 0; word < flipped.Length; word++)
		{
			uint bits = flipped[word];
			while (bits != 0)
			{
				int bit = BitOperations.TrailingZeroCount((int)bits);
				FlipSyndrome(syndrome, (word << 5) + bit, firstCompact, secondCompact);
				bits ^= (uint)(1 << bit);
			}
		}
	}

	/// <summary>
	/// Only these three lengths are accepted, and any other throws. For 12323, weight 0 gives 13,
	/// which is raised to 36; weight 5000 gives floor(48.391) = 48.
	/// </summary>
	private static int Threshold(int syndromeWeight, int length)
	{
		switch (length)
		{
		case 12323:
			return ComputeThreshold(syndromeWeight, 0.0069722, 13.53, 36);
		case 24659:
			return ComputeThreshold(syndromeWeight, 0.005265, 15.2588, 52);
		case 40973:
			return ComputeThreshold(syndromeWeight, 0.00402312, 17.8785, 69);
		default:
			throw new ArgumentException();
		}
	}

	private static int ComputeThreshold(int syndromeWeight, double slope, double offset, int minimum)
	{
		return Math.Max(minimum, Convert.ToInt32(Math.Floor(slope * syndromeWeight + offset)));
	}

	/// <summary>
	/// Sums syndrome[(columns[k] + position) mod bitLength] over all halfWeight columns, four at a
	/// time and then one at a time. With column 5, position 3 and bitLength 10, 8 - 10 = -2 wraps
	/// to 8. Columns and position must be below bitLength so that one wrap is enough.
	/// </summary>
	private int CountUnsatisfied(int[] columns, byte[] syndrome, int position)
	{
		int count = 0;
		int i = 0;
		int limit = halfWeight - 4;
		while (i <= limit)
		{
			int index0 = columns[i] + position - bitLength;
			int index1 = columns[i + 1] + position - bitLength;
			int index2 = columns[i + 2] + position - bitLength;
			int index3 = columns[i + 3] + position - bitLength;
			index0 += (index0 >> 31) & bitLength;
			index1 += (index1 >> 31) & bitLength;
			index2 += (index2 >> 31) & bitLength;
			index3 += (index3 >> 31) & bitLength;
			count += (int)syndrome[index0];
			count += (int)syndrome[index1];
			count += (int)syndrome[index2];
			count += (int)syndrome[index3];
			i += 4;
		}
		while (i < halfWeight)
		{
			int index = columns[i] + position - bitLength;
			index += (index >> 31) & bitLength;
			count += (int)syndrome[index];
			i++;
		}
		return count;
	}

	/// <summary>
	/// counters[j] becomes the sum of syndrome[(columns[k] + j) mod bitLength]. The first column is
	/// a rotated copy, and each later column is added in two runs split at the wrap point, so no
	/// counter exceeds halfWeight.
	/// </summary>
	private void ComputeCounters(int[] columns, byte[] syndrome, byte[] counters)
	{
		int start = columns[0];
		int tail = bitLength - start;
		Array.Copy((Array)syndrome, start, (Array)counters, 0, tail);
		Array.Copy((Array)syndrome, 0, (Array)counters, tail, start);
		for (int i = 1; i < halfWeight; i++)
		{
			int offset = columns[i];
			int split = bitLength - offset;
			int j;
			for (j = 0; j <= split - 4; j += 4)
			{
				counters[j] += syndrome[offset + j];
				counters[j + 1] += syndrome[offset + j + 1];
				counters[j + 2] += syndrome[offset + j + 2];
				counters[j + 3] += syndrome[offset + j + 3];
			}
			while (j < split)
			{
				counters[j] += syndrome[offset + j];
				j++;
			}
			int k;
			for (k = split; k <= bitLength - 4; k += 4)
			{
				counters[k] += syndrome[k - split];
				counters[k + 1] += syndrome[k + 1 - split];
				counters[k + 2] += syndrome[k + 2 - split];
				counters[k + 3] += syndrome[k + 3 - split];
			}
			while (k < bitLength)
			{
				counters[k] += syndrome[k - split];
				k++;
			}
		}
	}

	/// <summary>
	/// Stores each set bit position in ascending order without branching. -bit is 0 or all ones, so
	/// it selects either the position or the old entry, and index moves forward only on set bits.
	/// With halfWeight 3 at index 2, bit 1 gives 0 and bit 0 gives -1 + 3 = 2.
	/// </summary>
	private void ConvertToCompact(int[] compact, byte[] bytes)
	{
		int index = 0;
		for (int i = 0; i < byteLength; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				if (i * 8 + j == bitLength)
				{
					break;
				}
				int bit = (bytes[i] >> j) & 1;
				compact[index] = ((i * 8 + j) & -bit) | (compact[index] & ~-bit);
				index += bit - halfWeight;
				index += index >> 31 & halfWeight;
			}
		}
	}

	/// <summary>
	/// Maps each position p to (bitLength - p) mod bitLength in ascending order, which assumes
	/// ascending input. With bitLength 10, {0, 3, 7} stays {0, 3, 7} and {2, 5, 9} gives {1, 5, 8}.
	/// </summary>
	private int[] Transpose(int[] compact)
	{
		int[] columns = new int[halfWeight];
		if (compact[0] == 0)
		{
			columns[0] = 0;
			for (int i = 1; i < halfWeight; i++)
			{
				columns[i] = bitLength - compact[halfWeight - i];
			}
		}
		else
		{
			for (int j = 0; j < halfWeight; j++)
			{
				columns[j] = bitLength - compact[halfWeight - 1 - j];
			}
		}
		return columns;
	}

	/// <summary>
	/// Toggles syndrome[(position - p) mod bitLength] for each position p of the matching secret
	/// vector. Positions from bitLength up use the second vector after bitLength is subtracted.
	/// With bitLength 10, position 2 and p 7, index 5 is toggled.
	/// </summary>
	private void FlipSyndrome(byte[] syndrome, int position, int[] firstCompact, int[] secondCompact)
	{
		if (position < bitLength)
		{
			for (int i = 0; i < halfWeight; i++)
			{
				if (firstCompact[i] <= position)
				{
					syndrome[position - firstCompact[i]] ^= 1;
				}
				else
				{
					syndrome[bitLength + position - firstCompact[i]] ^= 1;
				}
			}
			return;
		}
		for (int j = 0; j < halfWeight; j++)
		{
			if (secondCompact[j] <= position - bitLength)
			{
				syndrome[position - bitLength - secondCompact[j]] ^= 1;
			}
			else
			{
				syndrome[bitLength - secondCompact[j] + (position - bitLength)] ^= 1;
			}
		}
	}

	/// <summary>
	/// Converts the contiguous layout to word-aligned halves. The bits of word wordCount - 1 from
	/// tailBits upward belong to the second half. They are carried into the shift of the upper
	/// words and then cleared. For bitLength 100, tailBits is 36 and the shift is 28.
	/// </summary>
	private void SplitHalves(ulong[] words)
	{
		int tailBits = bitLength & 0x3F;
		int shift = 64 - tailBits;
		ulong highMask = ulong.MaxValue << tailBits;
		ulong lastWord = words[wordCount - 1];
		ulong carry = lastWord & highMask;
		ArrayFactory.ShiftUpBits(wordCount, words, wordCount, shift, carry);
		words[wordCount - 1] = lastWord & ~highMask;
	}

	/// <summary>
	/// Shifts the second half down to start just after byteLength bytes. For bitLength 100, that is
	/// 104 &amp; 63 = 40 and a shift of 24, giving a start at bit 104.
	/// </summary>
	private void PackHalvesToBytes(ulong[] words)
	{
		int tailBits = 8 * byteLength & 0x3F;
		int shift = 64 - tailBits;
		ulong carry = ArrayFactory.ShiftDownBits(wordCount, words, wordCount, shift, 0uL);
		words[wordCount - 1] |= carry;
	}

	/// <summary>
	/// Moves the second half back to bit bitLength by shifting 8 * byteLength - bitLength bits,
	/// which is 4 for bitLength 100. The last word keeps the first half's low bits and takes the
	/// shifted bits plus the carry.
	/// </summary>
	private void PackHalvesToBits(ulong[] words)
	{
		int tailBits = bitLength & 0x3F;
		int shift = 8 * byteLength - bitLength;
		ulong highMask = ulong.MaxValue << tailBits;
		ulong lastWord = words[wordCount - 1];
		ulong carry = ArrayFactory.ShiftDownBits(wordCount, words, wordCount, shift, 0uL);
		words[wordCount - 1] = ((lastWord & ~highMask) | (lastWord >> shift & highMask) | carry);
	}
}
