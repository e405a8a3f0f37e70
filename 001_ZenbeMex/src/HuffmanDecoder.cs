/// <summary>
/// Decodes a Huffman-compressed bit stream.
/// </summary>
internal sealed class HuffmanDecoder
{
	internal HuffmanDecoder(HuffmanEntry[] startNodeTable, uint[] upperBoundTable, uint[] symbolTable, System.Collections.Generic.List<EncodedPayload4> payloadTable)
	{
		startNodes = startNodeTable;
		upperBounds = upperBoundTable;
		symbols = symbolTable;
		payloads = payloadTable;
	}

	/// <summary>
	/// Decodes the given bytes.
	/// </summary>
	/// <param name="bytes">The bytes to decode.</param>
	/// <param name="length">The number of input bytes to decode.</param>
	/// <param name="output"> Already initialized output stream to write the decoded output(typically memory stream).</param>
	/// <remarks>
	/// The top 8 bits of the current window select a start node which gives the initial code length.
	/// For non-leaf nodes the code is extended bit by bit while it stays below the upper boundary for its length.
	/// Compressed payloads are decoded on first use and cached.
	/// </remarks>
	internal void Decode(byte[] bytes, int length, System.IO.MemoryStream output)
	{
		// This is a bit budget. The loop stops once a symbol would use more bits than the input
		// holds, because the reads past the end are zero padding.
		int bitSize = length * 8;

		// Indicates current position in bytes (part of the bit stream)
		int byteIndex = 0;

		// Always start from the beginning with 64 bits
		long value = ReadLong(bytes, byteIndex);
		// Only 4 bytes are consumed, although 8 were read, so each window still has 32 unread bits
		// below the part being decoded.
		byteIndex += 4;

		// This counts the bits that remain in the low half of the 64-bit value. When it drops to
		// zero or below, the next 4 bytes are loaded.
		int baseBitCount = 32;

		while (true)
		{
			if (baseBitCount <= 0)
			{
				value = ReadLong(bytes, byteIndex);
				byteIndex += 4;
				// Since we have read next 4 bytes we should add 32 to the bits counter
				baseBitCount += 32;
			}

			// Get the bit window by skipping the processed bits
			uint value32 = (uint)(value >> baseBitCount);

			// Get 8 bits as an index to the initial set
			int bitLength = 8;

			// Determine the start huff node from the array
			uint index = value32 >> 32 - bitLength;

			// The top 8 bits choose a start node, which gives the minimum code length for that
			// prefix.
			HuffmanEntry startHuffNode = startNodes[index];

			// Get the current start node data - bit length determines the next bits we want to analyze
			bitLength = startHuffNode.dilq();

			// Get the index of the start node
			index = value32 >> 32 - bitLength;

			// Get the symbol value from this node - if we're not dealing with a leaf node this value is irrelevant
			uint symbol = startHuffNode.dils();

			// If the node isn't a leaf node we need to go through the huff tree and find the value
			if (!startHuffNode.dilr())
			{
				// Check the current window against the upper boundary of the node
				// While we're below it keep adding one bit and re-checking with the next boundary
				uint currentHuffUpperBoundary = upperBounds[bitLength];
				// The code is extended one bit at a time until it reaches the upper bound for its
				// length, as in canonical Huffman decoding.
				while (index < currentHuffUpperBoundary)
				{
					bitLength++;
					index = value32 >> 32 - bitLength;
					currentHuffUpperBoundary = upperBounds[bitLength];
				}

				symbol = symbols[bitLength];
			}

			// Decrease the current bit counter and optionally the bit counter for the 64 bit block
			// Need to have it brought down to negative level if necessary!!
			baseBitCount -= bitLength;

			// Since we always try to read more than is available we need a check here for the last run
			bitSize -= bitLength;

			if (bitSize < 0)
				break;

			// A compressed payload is expanded on first use and cached.
			int payloadIndex = (int)(symbol - index);
			// The symbol base minus the code gives the payload index. A negative result or one
			// past the end throws.
			EncodedPayload4 payload = payloads[payloadIndex];
			if (payload.IsCompressed())
			{
				// The slot is cleared while the nested Decode runs, so a payload that refers to
				// itself reads null instead of recursing without end.
				payloads[payloadIndex] = null;
				using (System.IO.MemoryStream temp = new System.IO.MemoryStream())
				{
					Decode(payload.GetData(), payload.GetData().Length, temp);
					payload = new EncodedPayload4(temp.ToArray(), false);
					payloads[payloadIndex] = payload;
				}
			}

			// Buffer has content and streaming it out without further parsing
			output.Write(payload.GetData(), 0, payload.GetData().Length);
		}
	}

	/// <summary>
	/// Reads up to 8 bytes big-endian, padding missing bytes with zeros.
	/// </summary>
	private static long ReadLong(byte[] bytes, int offset)
	{
		long result = 0;

		// Near the end fewer than 8 bytes remain, and the missing low bytes stay zero. For
		// example, 3 bytes left are shifted up by 40 bits.
		int count = System.Math.Min(8, bytes.Length - offset);
		for (int i = offset; i < offset + count; i++)
		{
			result <<= 8;
			result |= bytes[i];
		}
		result <<= (8 - count) * 8;

		return result;
	}

	private readonly HuffmanEntry[] startNodes;
	private readonly uint[] upperBounds;
	private readonly uint[] symbols;
	private readonly System.Collections.Generic.List<EncodedPayload4> payloads;
}
