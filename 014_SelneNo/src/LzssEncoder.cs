/// <summary>
/// Compresses a byte array with an LZ77-style scheme that chooses, at each position, either a
/// back-reference or a literal. The choice compares code lengths taken from three TreeCodeEncoders
/// that all write to one BitWriter2. Compress resets the per-call fields and copies the input after
/// a 7168-byte preset block built by InitializeDictionary. EncodeAll then writes the 24-bit input
/// length, after the leading 0 bit, and emits the codes. Candidate matches come from chains keyed
/// on byte pairs. GetLengthCost and GetDistanceCost mirror EncodeLength and EncodeDistance.
/// </summary>
internal sealed class LzssEncoder
{
	private TreeCodeEncoder distanceEncoder;

	private TreeCodeEncoder lengthEncoder;

	private TreeCodeEncoder symbolEncoder;

	private CodeTable2 codeTable;

	/// <summary>
	/// One head per pair of consecutive bytes; new nodes go to the front, so each chain runs from
	/// nearest to farthest.
	/// </summary>
	private LzssEncoder.MatchNode[] chainHeads;

	private byte[] window;

	private int inputLength;

	/// <summary>
	/// Chains are cut at the first node farther than this; the parameterless constructor uses
	/// int.MaxValue.
	/// </summary>
	private int maxDistance;

	public LzssEncoder(int maxDistance)
	{
		this.maxDistance = maxDistance;
	}

	public LzssEncoder()
		: this(2147483647)
	{
	}

	public byte[] Compress(byte[] data)
	{
		BitWriter2 writer = new BitWriter2();
		try
		{
			writer.WriteBit(false);
			this.inputLength = data.Length;
			this.codeTable = new CodeTable2(this.inputLength);
			this.distanceEncoder = new TreeCodeEncoder(writer, 8);
			this.lengthEncoder = new TreeCodeEncoder(writer, 8);
			this.symbolEncoder = new TreeCodeEncoder(writer, this.codeTable.decf);
			// The preset block fills indices 0–7167, so input byte k sits at 7168 + k and matches
			// may reach into the preset data.
			this.window = new byte[7168 + this.inputLength];
			System.Buffer.BlockCopy((System.Array)data, 0, (System.Array)this.window, 7168, this.inputLength);
			this.EncodeAll(writer);
			writer.FlushPartialByte();
			return writer.ToArray();
		}
		finally
		{
			((System.IDisposable)writer).Dispose();
		}
	}

	private void EncodeAll(BitWriter2 writer)
	{
		this.InitializeDictionary();
		writer.WriteBits(this.inputLength, 24);
		int start, position;
		int[] distance;
		int length, i;
		byte symbol;
		int digits;
		int end = this.inputLength + 7168;
		distance = new int[1];
		position = 7168;
		while (position < end)
		{
			start = position;
			// FindBestMatch inserts the current position itself; the loop below inserts the other
			// length - 1 positions so later searches can find them.
			length = this.FindBestMatch(position++, distance);
			if (length > 0)
			{
				digits = LzssEncoder.GetDistanceDigits(distance[0]);
				this.EncodeLength(length, distance[0], digits);
				this.EncodeDistance(distance[0], digits);
				for (i = 1; i < length; i++)
				{
					this.InsertNode(position++);
				}
			}
			else
			{
				symbol = this.window[start];
				// A literal equal to the byte 2, 4 or 6 back is sent as a repeat symbol instead of
				// its value; the nearest equal one wins.
				if (start >= 2 && (int)symbol == (int)this.window[start - 2])
				{
					this.symbolEncoder.EmitPath(this.codeTable.decb);
				}
				else if (start >= 4 && (int)symbol == (int)this.window[start - 4])
				{
					this.symbolEncoder.EmitPath(this.codeTable.decc);
				}
				else if (start >= 6 && (int)symbol == (int)this.window[start - 6])
				{
					this.symbolEncoder.EmitPath(this.codeTable.decd);
				}
				else
				{
					this.symbolEncoder.EmitPath((int)this.window[start] & 255);
				}
			}
		}
	}

	private void InitializeDictionary()
	{
		this.chainHeads = new LzssEncoder.MatchNode[65536];
		int position = 0;
		// 32 × 96 pairs fill 6144 bytes, and the runs of four equal values add 1024 more, exactly
		// the 7168 bytes reserved before the input.
		for (int high = 0; high < 32; high++)
		{
			for (int low = 0; low < 96; low++)
			{
				this.window[position] = (byte)high;
				this.InsertNode(position++);
				this.window[position] = (byte)low;
				this.InsertNode(position++);
			}
		}
		for (int value = 0; position < 7168 && value < 256; value++)
		{
			this.window[position] = (byte)value;
			this.InsertNode(position++);
			this.window[position] = (byte)value;
			this.InsertNode(position++);
			this.window[position] = (byte)value;
			this.InsertNode(position++);
			this.window[position] = (byte)value;
			this.InsertNode(position++);
		}
	}

	private void InsertNode(int position)
	{
		byte current = this.window[position];
		// Position 0 has no preceding byte and gets no node; each node records the pair start at
		// position - 1.
		if (position > 0)
		{
			LzssEncoder.MatchNode node = new LzssEncoder.MatchNode();
			byte previous = this.window[position - 1];
			int hash = ((int)previous & 255) << 8 | (int)current & 255;
			node.Position = position - 1;
			node.Next = this.chainHeads[hash];
			this.chainHeads[hash] = node;
		}
	}

	private int FindBestMatch(int position, int[] distanceOut)
	{
		int length, start, nextLength;
		int[] distance = new int[1];
		int[] cost, nextCost;
		int[] gain = new int[1];
		cost = new int[1];
		start = position;
		length = this.FindLongestMatch(position, distance, gain, cost);
		// The position is inserted only after the search, so a match cannot point at itself.
		this.InsertNode(position++);
		if (gain[0] > 0)
		{
			int[] nextGain, shiftedCost;
			int shiftedLength;
			int[] nextDistance = new int[1];
			nextGain = new int[1];
			nextCost = new int[1];
			nextLength = this.FindLongestMatch(position, nextDistance, nextGain, nextCost);
			int literalCost = this.symbolEncoder.GetNodeDepth((int)this.window[start] & 255);
			// The match is dropped for a literal when the match one byte later gains at least as
			// much and costs less per byte, even with this byte's literal spread over it.
			if (nextGain[0] >= gain[0] && cost[0] > (nextCost[0] * nextLength + literalCost) / (nextLength + 1))
			{
				length = 0;
			}
			else if (length > 3)
			{
				// For matches over 3 bytes, tries ending one byte early so the match from start +
				// length - 1 is longer and cheaper; the average cost per byte over both matches
				// decides.
				nextLength = this.FindLongestMatch(start + length, nextDistance, nextGain, nextCost);
				if (nextLength >= 2)
				{
					int digits;
					int[] shiftedDistance = new int[1];
					int[] shiftedGain = new int[1];
					shiftedCost = new int[1];
					shiftedLength = this.FindLongestMatch(start + length - 1, shiftedDistance, shiftedGain, shiftedCost);
					if (shiftedLength > nextLength && shiftedCost[0] < nextCost[0])
					{
						digits = LzssEncoder.GetDistanceDigits(distance[0] + 1);
						int lengthCost = this.GetLengthCost(length - 1, distance[0] + 1, digits);
						int distanceCost = this.GetDistanceCost(distance[0] + 1, digits);
						int shiftedTotal = lengthCost + distanceCost + shiftedCost[0] * shiftedLength;
						int currentTotal = cost[0] * length + nextCost[0] * nextLength;
						if (currentTotal / (length + nextLength) > shiftedTotal / (length - 1 + shiftedLength))
						{
							length--;
							// Stored distances are (position - candidate) - length + 1, so one
							// byte shorter from the same candidate means a stored distance one
							// higher.
							distance[0]++;
						}
					}
				}
			}
			// A two-byte match gives way to literals when a repeat symbol plus a literal costs
			// less.
			if (length == 2)
			{
				if (start >= 2 && (int)this.window[start] == (int)this.window[start - 2])
				{
					int repeatCost = this.symbolEncoder.GetNodeDepth(this.codeTable.decb);
					if (cost[0] * 2 > repeatCost + this.symbolEncoder.GetNodeDepth((int)this.window[start + 1] & 255))
					{
						length = 0;
					}
				}
				else if (start >= 1 && start + 1 < this.window.Length && this.window[start + 1] == this.window[start - 1])
				{
					int repeatCost = this.symbolEncoder.GetNodeDepth(this.codeTable.decb);
					if (cost[0] * 2 > literalCost + repeatCost)
					{
						length = 0;
					}
				}
			}
		}
		distanceOut[0] = distance[0];
		return length;
	}

	private int FindLongestMatch(int position, int[] distanceOut, int[] gainOut, int[] costOut)
	{
		int length, candidate, distance, symbolCost, bestLength;
		LzssEncoder.MatchNode node;
		int[] prefixCosts = new int[33];
		int bestDistance, bestGain, matchCost, maxLength, limit;
		int remaining = this.window.Length - position;
		bestLength = 0;
		bestDistance = 0;
		bestGain = 0;
		int costedLength, hash, visited, digits;
		int bestCost = 0;
		costedLength = 0;
		if (remaining > 1)
		{
			hash = ((int)this.window[position] & 255) << 8 | (int)this.window[position + 1] & 255;
			LzssEncoder.MatchNode previous = null;
			visited = 0;
			for (node = this.chainHeads[hash]; node != null; node = node.Next)
			{
				candidate = node.Position;
				distance = position - candidate;
				visited++;
				// Past 256 nodes or maxDistance the chain is cut for good at this node, since
				// later nodes lie farther away.
				if (visited > 256 || distance > this.maxDistance)
				{
					if ((object)this.chainHeads[hash] == (object)node)
					{
						this.chainHeads[hash] = null;
						break;
					}
					previous.Next = null;
					break;
				}
				// Length is limited to the gap, so source and target never overlap, and to the
				// bytes left in the window.
				maxLength = position - candidate;
				if (remaining < maxLength)
				{
					maxLength = remaining;
				}
				if (maxLength >= 2)
				{
					// The pair key already guarantees two equal bytes, so comparison starts at
					// offset 2.
					candidate += 2;
					length = 2;
					for (; length < maxLength && (int)this.window[candidate] == (int)this.window[position + length]; candidate++, length++)
					{
					}
					if (length >= 2)
					{
						// e.g. position 8000, candidate 7990 and length 4 give 10 - 4 + 1 = 7.
						distance = distance - length + 1;
						if (distance <= this.codeTable.dece)
						{
							// Two-byte matches need a distance below 512, in line with the larger
							// length bias EncodeLength applies from 512 on.
							if (length != 2 || distance < 512)
							{
								if (length > bestLength || distance <= bestDistance || length > bestLength - 2 && (distance <= bestDistance << 3 || length >= bestLength && distance <= bestDistance << 4))
								{
									symbolCost = 0;
									int gain;
									// Literal costs are summed once per position into prefixCosts,
									// up to 32 bytes; longer matches extrapolate the average, so
									// 256 for 32 bytes becomes 256 + 8 × 8 = 320 at length 40.
									if (length > costedLength)
									{
										limit = length;
										if (limit > 32)
										{
											limit = 32;
										}
										candidate = costedLength;
										for (; candidate < limit; candidate++)
										{
											byte symbol = this.window[position + candidate];
											prefixCosts[candidate + 1] = prefixCosts[candidate] + this.symbolEncoder.GetNodeDepth((int)symbol & 255);
										}
										costedLength = limit;
										if (length > 32)
										{
											symbolCost = prefixCosts[32];
											symbolCost += symbolCost / 32 * (length - 32);
										}
										else
										{
											symbolCost = prefixCosts[length];
										}
									}
									else
									{
										symbolCost = prefixCosts[length];
									}
									// Gain is literal cost minus match cost; checking the length
									// cost with digits << 16 first can skip the distance cost.
									if (symbolCost > bestGain)
									{
										digits = LzssEncoder.GetDistanceDigits(distance);
										matchCost = this.GetLengthCost(length, distance, digits);
										if (symbolCost - matchCost - (digits << 16) > bestGain)
										{
											matchCost += this.GetDistanceCost(distance, digits);
											gain = symbolCost - matchCost;
											if (gain > bestGain)
											{
												bestGain = gain;
												bestLength = length;
												bestDistance = distance;
												bestCost = matchCost;
											}
										}
									}
								}
							}
						}
					}
				}
				previous = node;
			}
		}
		// costOut is the match cost per byte, 0 when no match was found.
		costOut[0] = ((bestLength <= 0) ? 0 : (bestCost / bestLength));
		distanceOut[0] = bestDistance;
		gainOut[0] = bestGain;
		return bestLength;
	}

	private static int GetDistanceDigits(int distance)
	{
		int bitLength = HuffmanTree.GetBitLength(distance - 1);
		// Counts the 3-bit digits needed for distance - 1, rounding up; a bit length of 7 needs 3.
		int digits = (bitLength + 3 - 1) / 3;
		return digits;
	}

	private void EncodeLength(int length, int distance, int digits)
	{
		// Lengths are biased by 3 from distance 512 on and by 2 below, so the shortest allowed
		// length at each encodes as 0.
		if (distance >= 512)
		{
			length -= 3;
		}
		else
		{
			length -= 2;
		}
		int bitLength = HuffmanTree.GetBitLength(length);
		int pairBits = 2;
		// Rounds the bit length up to an even width of at least 2, sent two bits at a time from
		// the top.
		for (; pairBits < bitLength; pairBits += 2)
		{
		}
		int bitMask = 1 << pairBits - 1;
		int code = ((bitLength <= 2) ? 0 : 2);
		if ((length & bitMask) != 0)
		{
			code |= 1;
		}
		bitMask >>= 1;
		code <<= 1;
		if ((length & bitMask) != 0)
		{
			code |= 1;
		}
		bitMask >>= 1;
		// The first two bits share one symbol with the digit count, 256 + code + (digits - 1) × 8,
		// where code gains 4 when more pairs follow.
		this.symbolEncoder.EmitPath(256 + code + (digits - 1) * 8);
		pairBits = bitLength - 2;
		for (; pairBits >= 1; pairBits -= 2)
		{
			code = ((pairBits <= 2) ? 0 : 2);
			if ((length & bitMask) != 0)
			{
				code |= 1;
			}
			bitMask >>= 1;
			code <<= 1;
			if ((length & bitMask) != 0)
			{
				code |= 1;
			}
			bitMask >>= 1;
			// The remaining bit pairs go to lengthEncoder, each flagged the same way when more
			// follow.
			this.lengthEncoder.EmitPath(code);
		}
	}

	/// <summary>
	/// Must make exactly the choices EncodeLength makes, or the estimates drift from the real
	/// output.
	/// </summary>
	private int GetLengthCost(int length, int distance, int digits)
	{
		if (distance >= 512)
		{
			length -= 3;
		}
		else
		{
			length -= 2;
		}
		int bitLength = HuffmanTree.GetBitLength(length);
		int pairBits = 2;
		for (; pairBits < bitLength; pairBits += 2)
		{
		}
		int bitMask = 1 << pairBits - 1;
		int code = ((bitLength <= 2) ? 0 : 2);
		if ((length & bitMask) != 0)
		{
			code |= 1;
		}
		bitMask >>= 1;
		code <<= 1;
		if ((length & bitMask) != 0)
		{
			code |= 1;
		}
		bitMask >>= 1;
		int cost = this.symbolEncoder.GetNodeDepth(256 + code + (digits - 1) * 8);
		pairBits = bitLength - 2;
		for (; pairBits >= 1; pairBits -= 2)
		{
			code = ((pairBits <= 2) ? 0 : 2);
			if ((length & bitMask) != 0)
			{
				code |= 1;
			}
			bitMask >>= 1;
			code <<= 1;
			if ((length & bitMask) != 0)
			{
				code |= 1;
			}
			bitMask >>= 1;
			cost += this.lengthEncoder.GetNodeDepth(code);
		}
		return cost;
	}

	private void EncodeDistance(int distance, int digits)
	{
		distance--;
		int digitMask = 7;
		// Writes distance - 1 as digits 3-bit groups, most significant first; distance 100 with 3
		// digits sends 1, 4, 3.
		for (int shift = (digits - 1) * 3; shift >= 0; shift -= 3)
		{
			this.distanceEncoder.EmitPath(distance >> shift & digitMask);
		}
	}

	private int GetDistanceCost(int distance, int digits)
	{
		int cost = 0;
		distance--;
		int digitMask = 7;
		for (int shift = (digits - 1) * 3; shift >= 0; shift -= 3)
		{
			cost += this.distanceEncoder.GetNodeDepth(distance >> shift & digitMask);
		}
		return cost;
	}

	private sealed class MatchNode
	{
		public int Position;

		public LzssEncoder.MatchNode Next;
	}
}
