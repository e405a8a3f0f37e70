/*
 * Implements a key encapsulation built on matrix products plus small noise modulo 2^logModulus, in
 * the learning-with-errors style. Embed fills a public header (a matrix seed followed by packed
 * A·Sᵀ+E) and a secret key holding fallback bytes, that header, S as 16-bit words and a header
 * digest. Extract reads a header, draws a random message, derives all noise from that message and
 * the header digest, and writes a packed ciphertext plus a shared value. Recover decodes the
 * message with S, repeats Extract's computation and compares the results. Every hash or expansion
 * is a run of buffer.aaoo calls followed by one adnh, on the single buffer all three methods
 * share.
 */
using System;

/// <summary>
/// An instance holds only sizes fixed by its constructor plus the shared buffer and matrixFactory,
/// so one instance serves Embed, Extract and Recover for the same parameters.
/// </summary>
internal sealed class WatermarkCodec
{
	private readonly int logModulus;

	private readonly int modulus;

	private readonly int dimension;

	private readonly int bitsPerEntry;

	private readonly int totalLength;

	private readonly int headerLength;

	private readonly int payloadLength;

	/// <summary>
	/// Thresholds for SampleNoise: a sample's noise magnitude is the number of entries its
	/// magnitude exceeds, so the table length caps the noise magnitude.
	/// </summary>
	private readonly short[] noiseTable;

	/// <summary>
	/// All six bit sizes equal bitsPerEntry*BlockSize*BlockSize. For bitsPerEntry 2 that is 128
	/// bits, so each byte size is 16.
	/// </summary>
	private readonly int messageBits;

	private readonly int seedBits;

	private readonly int secretBits;

	private readonly int sharedBits;

	private readonly int hashBits;

	private readonly int outputBits;

	private readonly int messageBytes;

	private readonly int seedBytes;

	private readonly int secretBytes;

	private readonly int sharedBytes;

	private readonly int hashBytes;

	private readonly int outputBytes;

	private readonly ByteBuffer3 buffer;

	private readonly MatrixFactory matrixFactory;

	/// <summary>
	/// BlockSize and blockCount are both 8. Message matrices are blockCount×BlockSize, and the size
	/// formulas below write that shape with either name.
	/// </summary>
	internal static readonly int BlockSize = 8;

	private static readonly int blockCount = 8;

	private static readonly int seedSizeBits = 128;

	private static readonly int noiseSeedBits = 128;

	private static readonly int wordBits = 16;

	private static readonly int seedSize = seedSizeBits / 8;

	private static readonly int noiseSeedSize = noiseSeedBits / 8;

	private static readonly int wordSize = wordBits / 8;

	/// <summary>
	/// Example with dimension 640, logModulus 15 and bitsPerEntry 2: payloadLength = 9600 + 120 =
	/// 9720, headerLength = 16 + 9600 = 9616, and totalLength = 16 + 9616 + (10240 + 16) = 19888.
	/// </summary>
	public WatermarkCodec(int dimension, int logModulus, int bitsPerEntry, short[] noiseTable, ByteBuffer3 buffer, MatrixFactory matrixFactory)
	{
		this.dimension = dimension;
		this.logModulus = logModulus;
		modulus = 1 << logModulus;
		this.bitsPerEntry = bitsPerEntry;
		messageBits = bitsPerEntry * BlockSize * BlockSize;
		seedBits = messageBits;
		secretBits = messageBits;
		sharedBits = messageBits;
		hashBits = messageBits;
		outputBits = messageBits;
		messageBytes = messageBits / 8;
		seedBytes = seedBits / 8;
		secretBytes = secretBits / 8;
		sharedBytes = sharedBits / 8;
		hashBytes = hashBits / 8;
		outputBytes = outputBits / 8;
		// The payload is the packed blockCount×dimension matrix followed by the packed 8×8 matrix,
		// each entry taking logModulus bits.
		payloadLength = logModulus * dimension * BlockSize / 8 + logModulus * BlockSize * BlockSize / 8;
		headerLength = seedSize + logModulus * dimension * BlockSize / 8;
		// The secret key layout is the fallback bytes, the whole header, S at two bytes per entry,
		// and then the header digest.
		totalLength = secretBytes + headerLength + (2 * dimension * BlockSize + hashBytes);
		this.noiseTable = noiseTable;
		this.buffer = buffer;
		this.matrixFactory = matrixFactory;
	}

	public int GetPayloadLength()
	{
		return payloadLength;
	}

	public int GetPadBytes()
	{
		return outputBytes;
	}

	public int GetTotalLength()
	{
		return totalLength;
	}

	public int GetHeaderLength()
	{
		return headerLength;
	}

	/// <summary>
	/// Bit 0 carries the sign and the remaining 15 bits the magnitude. The loop visits every table
	/// entry without stopping early. Example: sample 7 gives magnitude 3; with table {1, 5} only 1
	/// is exceeded, so the count is 1, and the odd sample makes it -1.
	/// </summary>
	private short SampleNoise(short sample)
	{
		short magnitude = (short)((sample & 0xFFFF) >> 1);
		short result = 0;
		for (int i = 0; i < noiseTable.Length; i++)
		{
			if (magnitude > noiseTable[i])
			{
				result++;
			}
		}
		if ((sample & 0xFFFF) % 2 == 1)
		{
			result = (short)(-result);
		}
		return result;
	}

	/// <summary>
	/// Reads rows*columns consecutive samples starting at offset into a row-major matrix, which
	/// lets callers carve one sample array into several matrices by offset.
	/// </summary>
	private short[] SampleMatrix(short[] samples, int offset, int rows, int columns)
	{
		short[] result = new short[rows * columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				result[i * columns + j] = SampleNoise(samples[i * columns + j + offset]);
			}
		}
		return result;
	}

	/// <summary>
	/// Takes a row-major rows×columns matrix and returns it as columns×rows. For a 2×3 input, the
	/// element at index 1 (row 0, column 1) lands at index 1*2+0 = 2.
	/// </summary>
	private short[] Transpose(short[] matrix, int rows, int columns)
	{
		short[] result = new short[rows * columns];
		for (int i = 0; i < columns; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				result[i * rows + j] = matrix[j * columns + i];
			}
		}
		return result;
	}

	/// <summary>
	/// left is rows×inner and right is inner×columns, both row-major. The int sum may wrap in the
	/// default unchecked context, but wrapping is modulo 2^32, so the low bits kept by the mask
	/// stay correct.
	/// </summary>
	private short[] Multiply(short[] left, int rows, int inner, short[] right, int columns)
	{
		int mask = modulus - 1;
		short[] result = new short[rows * columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				int sum = 0;
				for (int k = 0; k < inner; k++)
				{
					sum += left[i * inner + k] * right[k * columns + j];
				}
				result[i * columns + j] = (short)(sum & mask);
			}
		}
		return result;
	}

	/// <summary>
	/// Masking with modulus-1 reduces each sum modulo modulus.
	/// </summary>
	private short[] Add(short[] left, short[] right, int rows, int columns)
	{
		int mask = modulus - 1;
		short[] result = new short[rows * columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				result[i * columns + j] = (short)((left[i * columns + j] + right[i * columns + j]) & mask);
			}
		}
		return result;
	}

	/// <summary>
	/// Writes each value's low logModulus bits, most significant first, into a continuous bit
	/// stream. The output size is logModulus*count/8; for example, 64 values of 15 bits fill 120
	/// bytes.
	/// </summary>
	private byte[] Pack(short[] values)
	{
		int count = values.Length;
		byte[] result = new byte[logModulus * count / 8];
		short outIndex = 0;
		short inIndex = 0;
		short current = 0;
		byte bitsLeft = 0;
		// The first pass starts with bitsLeft at 0, takes no bits and only loads values[0]. A new
		// value is loaded whenever the current one is used up, and the loop ends when the output
		// is full or the input is spent.
		while (outIndex < result.Length && (inIndex < count || (inIndex == count && bitsLeft > 0)))
		{
			byte filled = 0;
			while (filled < 8)
			{
				int take = Math.Min(8 - filled, bitsLeft);
				short mask = (short)((1 << take) - 1);
				byte bits = (byte)((current >> bitsLeft - take) & mask);
				result[outIndex] = (byte)(result[outIndex] + (bits << 8 - filled - take));
				filled += (byte)take;
				bitsLeft -= (byte)take;
				if (bitsLeft == 0)
				{
					if (inIndex >= count)
					{
						break;
					}
					current = values[inIndex];
					bitsLeft = (byte)logModulus;
					inIndex++;
				}
			}
			if (filled == 8)
			{
				outIndex++;
			}
		}
		return result;
	}

	/// <summary>
	/// The first secretBytes random bytes become the fallback value that Recover returns on a
	/// mismatch, the next seedBytes seed the noise, and the last noiseSeedSize bytes are hashed
	/// into the matrix seed. header must hold headerLength bytes and output must hold totalLength
	/// bytes.
	/// </summary>
	public void Embed(byte[] header, byte[] output, RandomSource random)
	{
		byte[] randomness = new byte[secretBytes + seedBytes + noiseSeedSize];
		random.NextBytes(randomness);
		byte[] secret = ArrayComparer.bxfw(randomness, 0, secretBytes);
		byte[] noiseSeed = ArrayComparer.bxfw(randomness, secretBytes, secretBytes + seedBytes);
		byte[] matrixSeedSource = ArrayComparer.bxfw(randomness, secretBytes + seedBytes, secretBytes + seedBytes + noiseSeedSize);
		byte[] matrixSeed = new byte[seedSize];
		// Hashes the last slice into seedSize bytes; matrixFactory.ciid expands those into the
		// dimension×dimension matrix A used in Multiply.
		buffer.aaoo(matrixSeedSource, 0, matrixSeedSource.Length);
		((ByteStream)(object)buffer).adnh(matrixSeed, 0, matrixSeed.Length);
		short[] matrix = matrixFactory.ciid(matrixSeed);
		byte[] noiseBytes = new byte[2 * dimension * BlockSize * wordSize];
		// The leading byte 95 separates this expansion from the 150-prefixed one in Extract and
		// Recover. It yields 2*dimension*BlockSize 16-bit words.
		buffer.aaoo((byte)95);
		buffer.aaoo(noiseSeed, 0, noiseSeed.Length);
		((ByteStream)(object)buffer).adnh(noiseBytes, 0, noiseBytes.Length);
		short[] samples = new short[2 * dimension * BlockSize];
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = (short)ByteConverter.bxnj(noiseBytes, i * 2);
		}
		// The first dimension*BlockSize samples give S (BlockSize×dimension) and the rest give E
		// (dimension×BlockSize).
		short[] secretMatrix = SampleMatrix(samples, 0, BlockSize, dimension);
		short[] secretTransposed = Transpose(secretMatrix, BlockSize, dimension);
		short[] error = SampleMatrix(samples, dimension * BlockSize, dimension, BlockSize);
		// B = A·Sᵀ + E is dimension×BlockSize. Packing it gives logModulus*dimension*BlockSize/8
		// bytes, which is headerLength minus the seed.
		short[] product = Add(Multiply(matrix, dimension, dimension, secretTransposed, BlockSize), error, dimension, BlockSize);
		byte[] packed = Pack(product);
		// Extract reads the header back as seedSize bytes of seed followed by the packed B.
		Array.Copy(ArrayComparer.bxfz(matrixSeed, packed), 0, header, 0, headerLength);
		byte[] digest = new byte[hashBytes];
		// The digest over the full header is stored at the end of the secret key. Extract
		// recomputes the same digest from the header.
		buffer.aaoo(header, 0, header.Length);
		((ByteStream)(object)buffer).adnh(digest, 0, digest.Length);
		Array.Copy(ArrayComparer.bxfz(secret, header), 0, output, 0, secretBytes + headerLength);
		byte[] word = new byte[4];
		// S entries are written as two-byte words at secretBytes + headerLength + (row*dimension +
		// column)*2, the positions Recover reads. Only the first two of word's four bytes are
		// copied.
		for (int row = 0; row < BlockSize; row++)
		{
			for (int column = 0; column < dimension; column++)
			{
				ByteConverter.bxnj((ushort)secretMatrix[row * dimension + column], word);
				Array.Copy(word, 0, output, secretBytes + headerLength + row * dimension * 2 + column * 2, 2);
			}
		}
		Array.Copy(digest, 0, output, totalLength - hashBytes, hashBytes);
	}

	/// <summary>
	/// Inverse of Pack: reads logModulus bits per value, most significant first, into a
	/// rows×columns row-major array.
	/// </summary>
	private short[] Unpack(byte[] data, int rows, int columns)
	{
		short[] result = new short[rows * columns];
		short outIndex = 0;
		short inIndex = 0;
		byte current = 0;
		byte bitsLeft = 0;
		while (outIndex < result.Length && (inIndex < data.Length || (inIndex == data.Length && bitsLeft > 0)))
		{
			byte filled = 0;
			while (filled < logModulus)
			{
				int take = Math.Min(logModulus - filled, bitsLeft);
				short mask = (short)((1 << take) - 1);
				byte bits = (byte)((current >> bitsLeft - take) & mask);
				result[outIndex] = (short)((result[outIndex] & 0xFFFF) + (bits << logModulus - filled - take));
				filled += (byte)take;
				bitsLeft -= (byte)take;
				// Clears the bits just taken from current so the next shift sees only unread bits.
				current &= (byte)~(mask << bitsLeft);
				if (bitsLeft == 0)
				{
					if (inIndex >= data.Length)
					{
						break;
					}
					current = data[inIndex];
					bitsLeft = 8;
					inIndex++;
				}
			}
			if (filled == logModulus)
			{
				outIndex++;
			}
		}
		return result;
	}

	/// <summary>
	/// Reads bitsPerEntry bits per entry, least significant first, starting at bit 0 of message[0],
	/// and scales the value into the top bits. With bitsPerEntry 2 and logModulus 15, bits 1,1 give
	/// 3, and 3 * (32768/4) = 24576.
	/// </summary>
	private short[] Encode(byte[] message)
	{
		int byteIndex = 0;
		int bitIndex = 0;
		short[] result = new short[blockCount * BlockSize];
		for (int i = 0; i < blockCount; i++)
		{
			for (int j = 0; j < BlockSize; j++)
			{
				int value = 0;
				for (int k = 0; k < bitsPerEntry; k++)
				{
					value += ((message[byteIndex] >> bitIndex) & 1) << k;
					bitIndex++;
					// When bitIndex reaches 8, the shift adds one to byteIndex and the mask resets
					// bitIndex to 0.
					byteIndex += bitIndex >> 3;
					bitIndex &= 7;
				}
				result[i * BlockSize + j] = (short)(value * (modulus / (1 << bitsPerEntry)));
			}
		}
		return result;
	}

	/// <summary>
	/// payload must hold payloadLength bytes and shared must hold secretBytes. The random source
	/// supplies only the message, so every other value follows from the message and the header.
	/// </summary>
	public void Extract(byte[] payload, byte[] shared, byte[] header, RandomSource random)
	{
		byte[] matrixSeed = ArrayComparer.bxfw(header, 0, seedSize);
		byte[] packedPublic = ArrayComparer.bxfw(header, seedSize, headerLength);
		byte[] message = new byte[messageBytes];
		random.NextBytes(message);
		byte[] digest = new byte[hashBytes];
		// The header digest and the message are hashed together. derived[0] is preset to 150, and
		// filling starts at index 1 with seedBytes of noise seed followed by sharedBytes of
		// shared-secret input.
		buffer.aaoo(header, 0, headerLength);
		((ByteStream)(object)buffer).adnh(digest, 0, hashBytes);
		byte[] derived = new byte[seedBits + sharedBits];
		derived[0] = 150;
		buffer.aaoo(digest, 0, hashBytes);
		buffer.aaoo(message, 0, messageBytes);
		((ByteStream)(object)buffer).adnh(derived, 1, seedBytes + sharedBytes);
		byte[] noiseBytes = new byte[(2 * blockCount * dimension + blockCount * BlockSize) * wordSize];
		// Expanding 150 plus the seed yields noise for S' and E' (blockCount×dimension each) and
		// E'' (blockCount×BlockSize), each cut from samples by offset.
		buffer.aaoo(derived, 0, 1 + seedBytes);
		((ByteStream)(object)buffer).adnh(noiseBytes, 0, noiseBytes.Length);
		short[] samples = new short[noiseBytes.Length / 2];
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = (short)ByteConverter.bxnj(noiseBytes, i * 2);
		}
		short[] noiseSecret = SampleMatrix(samples, 0, blockCount, dimension);
		short[] noiseError = SampleMatrix(samples, blockCount * dimension, blockCount, dimension);
		short[] matrix = matrixFactory.ciid(matrixSeed);
		// The first ciphertext part is C1 = S'·A + E'.
		short[] first = Add(Multiply(noiseSecret, blockCount, dimension, matrix, dimension), noiseError, blockCount, dimension);
		byte[] packedFirst = Pack(first);
		short[] noiseExtra = SampleMatrix(samples, 2 * blockCount * dimension, blockCount, BlockSize);
		short[] publicMatrix = Unpack(packedPublic, dimension, BlockSize);
		// C2 = S'·B + E'' + Encode(message). Recover subtracts C1·Sᵀ from it, which leaves
		// Encode(message) plus small noise.
		short[] masked = Add(Multiply(noiseSecret, blockCount, dimension, publicMatrix, BlockSize), noiseExtra, blockCount, BlockSize);
		short[] encoded = Encode(message);
		short[] second = Add(masked, encoded, BlockSize, blockCount);
		byte[] packedSecond = Pack(second);
		Array.Copy(ArrayComparer.bxfz(packedFirst, packedSecond), 0, payload, 0, payloadLength);
		// The shared value is a hash of both packed parts and the derived shared-secret input,
		// secretBytes long.
		buffer.aaoo(packedFirst, 0, packedFirst.Length);
		buffer.aaoo(packedSecond, 0, packedSecond.Length);
		buffer.aaoo(derived, 1 + seedBytes, sharedBytes);
		((ByteStream)(object)buffer).adnh(shared, 0, secretBytes);
	}

	/// <summary>
	/// The mask maps negative differences into range; with logModulus 15, (3 - 5) &amp; 0x7FFF =
	/// 0x7FFE.
	/// </summary>
	private short[] Subtract(short[] left, short[] right, int rows, int columns)
	{
		int mask = modulus - 1;
		short[] result = new short[rows * columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				result[i * columns + j] = (short)((left[i * columns + j] - right[i * columns + j]) & mask);
			}
		}
		return result;
	}

	/// <summary>
	/// Rounds each entry to the nearest multiple of modulus/2^bitsPerEntry by adding half a step
	/// and shifting. It then packs 8 entries of bitsPerEntry bits into bitsPerEntry bytes,
	/// mirroring Encode's bit order. Example with logModulus 15 and bitsPerEntry 2: 24000 + 4096 =
	/// 28096, and 28096 &gt;&gt; 13 = 3.
	/// </summary>
	private byte[] Decode(short[] values)
	{
		int index = 0;
		int groupSize = 8;
		int groups = BlockSize * BlockSize / 8;
		short entryMask = (short)((1 << bitsPerEntry) - 1);
		short modulusMask = (short)((1 << logModulus) - 1);
		byte[] result = new byte[groupSize * bitsPerEntry];
		for (int i = 0; i < groups; i++)
		{
			long bits = 0L;
			for (int j = 0; j < groupSize; j++)
			{
				short rounded = (short)(((values[index] & modulusMask) + (1 << logModulus - bitsPerEntry - 1)) >> logModulus - bitsPerEntry);
				bits |= (long)(rounded & entryMask) << bitsPerEntry * j;
				index++;
			}
			for (int j = 0; j < bitsPerEntry; j++)
			{
				result[i * bitsPerEntry + j] = (byte)(bits >> 8 * j);
			}
		}
		return result;
	}

	/// <summary>
	/// ORs together the XOR of every element pair without stopping early. It returns 0 only when
	/// both pairs match exactly and -1 otherwise; the lengths are taken from first and second.
	/// </summary>
	private short CompareMatrices(short[] first, short[] second, short[] expectedFirst, short[] expectedSecond)
	{
		short difference = 0;
		for (short i = 0; i < first.Length; i++)
		{
			difference = (short)(difference | first[i] ^ expectedFirst[i]);
		}
		for (short i = 0; i < second.Length; i++)
		{
			difference = (short)(difference | second[i] ^ expectedSecond[i]);
		}
		if (difference == 0)
		{
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// A selector of 0 makes ~selector all ones and picks accepted, while -1 picks rejected. No
	/// branch depends on which one is chosen.
	/// </summary>
	private byte[] Select(byte[] accepted, byte[] rejected, short selector)
	{
		byte[] result = new byte[accepted.Length];
		for (int i = 0; i < accepted.Length; i++)
		{
			result[i] = (byte)((~selector & accepted[i] & 0xFF) | (selector & rejected[i] & 0xFF));
		}
		return result;
	}

	/// <summary>
	/// payload is C1 then C2 as Extract wrote them. secretKey follows Embed's layout and is sliced
	/// in order by the running offset.
	/// </summary>
	public void Recover(byte[] shared, byte[] payload, byte[] secretKey)
	{
		int offset = 0;
		int length = blockCount * dimension * logModulus / 8;
		byte[] packedFirst = ArrayComparer.bxfw(payload, offset, offset + length);
		offset += length;
		length = blockCount * BlockSize * logModulus / 8;
		byte[] packedSecond = ArrayComparer.bxfw(payload, offset, offset + length);
		offset = 0;
		length = secretBytes;
		// fallback replaces the derived value when the re-encryption check fails.
		byte[] fallback = ArrayComparer.bxfw(secretKey, offset, offset + length);
		offset += length;
		length = seedSize;
		byte[] matrixSeed = ArrayComparer.bxfw(secretKey, offset, offset + length);
		offset += length;
		length = logModulus * dimension * BlockSize / 8;
		byte[] packedPublic = ArrayComparer.bxfw(secretKey, offset, offset + length);
		offset += length;
		length = dimension * BlockSize * 16 / 8;
		byte[] secretWords = ArrayComparer.bxfw(secretKey, offset, offset + length);
		short[] secretMatrix = new short[BlockSize * dimension];
		for (int row = 0; row < BlockSize; row++)
		{
			for (int column = 0; column < dimension; column++)
			{
				secretMatrix[row * dimension + column] = (short)ByteConverter.bxnj(secretWords, row * dimension * 2 + column * 2);
			}
		}
		short[] secretTransposed = Transpose(secretMatrix, BlockSize, dimension);
		offset += length;
		length = hashBytes;
		byte[] digest = ArrayComparer.bxfw(secretKey, offset, offset + length);
		short[] first = Unpack(packedFirst, blockCount, dimension);
		short[] second = Unpack(packedSecond, blockCount, BlockSize);
		short[] product = Multiply(first, blockCount, dimension, secretTransposed, BlockSize);
		// C2 - C1·Sᵀ leaves Encode(message) plus noise small enough for Decode to round away.
		short[] difference = Subtract(second, product, blockCount, BlockSize);
		byte[] message = Decode(difference);
		byte[] derived = new byte[seedBytes + sharedBytes];
		// These are the same hash inputs Extract uses (header digest, then message), so a correct
		// decode reproduces the noise seed and the candidate shared input.
		buffer.aaoo(digest, 0, hashBytes);
		buffer.aaoo(message, 0, messageBytes);
		((ByteStream)(object)buffer).adnh(derived, 0, seedBytes + sharedBytes);
		byte[] candidate = ArrayComparer.bxfw(derived, seedBytes, seedBytes + sharedBytes);
		byte[] noiseBytes = new byte[(2 * blockCount * dimension + blockCount * blockCount) * wordSize];
		// Feeding 150 and then the seed repeats the bytes that Extract passes from derived[0]
		// onward.
		buffer.aaoo((byte)150);
		buffer.aaoo(derived, 0, seedBytes);
		((ByteStream)(object)buffer).adnh(noiseBytes, 0, noiseBytes.Length);
		short[] samples = new short[2 * blockCount * dimension + blockCount * BlockSize];
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = (short)ByteConverter.bxnj(noiseBytes, i * 2);
		}
		short[] noiseSecret = SampleMatrix(samples, 0, blockCount, dimension);
		short[] noiseError = SampleMatrix(samples, blockCount * dimension, blockCount, dimension);
		short[] matrix = matrixFactory.ciid(matrixSeed);
		short[] expectedFirst = Add(Multiply(noiseSecret, blockCount, dimension, matrix, dimension), noiseError, blockCount, dimension);
		short[] noiseExtra = SampleMatrix(samples, 2 * blockCount * dimension, blockCount, BlockSize);
		short[] publicMatrix = Unpack(packedPublic, dimension, BlockSize);
		short[] masked = Add(Multiply(noiseSecret, blockCount, dimension, publicMatrix, BlockSize), noiseExtra, blockCount, BlockSize);
		short[] expectedSecond = Add(masked, Encode(message), blockCount, BlockSize);
		// Re-encrypting the decoded message must reproduce the received C1 and C2 exactly;
		// otherwise the fallback bytes replace candidate.
		short selector = CompareMatrices(first, second, expectedFirst, expectedSecond);
		byte[] chosen = Select(candidate, fallback, selector);
		// Hashing both parts with the chosen bytes gives outputBytes, which equals secretBytes, so
		// both sides agree when the check passes.
		buffer.aaoo(packedFirst, 0, packedFirst.Length);
		buffer.aaoo(packedSecond, 0, packedSecond.Length);
		buffer.aaoo(chosen, 0, chosen.Length);
		((ByteStream)(object)buffer).adnh(shared, 0, outputBytes);
	}
}
