/*
 * Compresses a byte array into a bit stream by matching each position against earlier bytes,
 * including a generated preset dictionary placed before the data, and emitting a match, a repeat
 * code or a literal, whichever the tree encoders' path costs rate cheapest. Encode sets up the
 * buffer and the three encoders, all writing to one writer. EncodeBuffer walks the positions.
 * FindMatch picks a match using a one-step lookahead, and FindLongestMatch walks byte-pair hash
 * chains to find candidates. Every position must be indexed in the hash exactly once and in order,
 * and each cost method mirrors its emitting method so that chosen costs match real output.
 */
using System;

/// <summary>
/// Repeat-matching encoder that chooses matches by their estimated coding cost.
/// </summary>
internal sealed class LzMatchEncoder
{
    /// <summary>
    /// Length of the preset dictionary placed before the data
    /// </summary>
    private const int PresetLength = 7168;

    /// <summary>
    /// Codes the 3-bit distance digits, so its alphabet has 8 symbols.
    /// </summary>
    private TreeEncoder distanceEncoder;

    /// <summary>
    /// Codes the later 3-bit groups of a match length, after the first group goes through the
    /// literal alphabet.
    /// </summary>
    private TreeEncoder lengthEncoder;

    /// <summary>
    /// One alphabet holds literal bytes 0 to 255, match headers from 256 upward and the three
    /// repeat codes; its size comes from parameters.SymbolCount.
    /// </summary>
    private TreeEncoder literalEncoder;

    /// <summary>
    /// Derived from the input length in Encode; supplies the alphabet size, the repeat codes and
    /// the largest coded distance a match may use.
    /// </summary>
    private LzCodeParameters parameters;

    /// <summary>
    /// Chain heads indexed by a 16-bit byte-pair key; built in InitializeDictionary, extended by
    /// AddToHash and cut short during searches.
    /// </summary>
    private HashNode[] hashTable;

    /// <summary>
    /// Preset dictionary followed by a copy of the input; bytes below PresetLength are only
    /// indexed, never emitted.
    /// </summary>
    private byte[] buffer;

    private int dataLength;

    /// <summary>
    /// Maximum distance searched back for a match
    /// </summary>
    private int dictionarySize;

    /// <summary>
    /// dicSize bounds the raw distance of hash-chain candidates; nodes farther back are cut from
    /// their chain during the search.
    /// </summary>
    public LzMatchEncoder(int dicSize)
    {
        this.dictionarySize = dicSize;
    }

    /// <summary>
    /// Each call rebuilds the buffer, encoders, parameters and hash table, so no state carries over
    /// from an earlier call.
    /// </summary>
    public byte[] Encode(byte[] data)
    {
        using (var writer = new BitWriter4())
        {
            // A single zero bit precedes the length header and all codes.
            writer.WriteBit(false);

            this.dataLength = data.Length;
            this.parameters = new LzCodeParameters(this.dataLength);

            this.distanceEncoder = new TreeEncoder(writer, 8);
            this.lengthEncoder = new TreeEncoder(writer, 8);
            // The three encoders share one writer, so their symbols interleave in the order the
            // emit calls are made.
            this.literalEncoder = new TreeEncoder(writer, this.parameters.SymbolCount);
            this.buffer = new byte[PresetLength + this.dataLength];
            // The input is copied in after the preset region, so data positions start at
            // PresetLength.
            System.Buffer.BlockCopy(data, 0, this.buffer, PresetLength, this.dataLength);

            this.EncodeBuffer(writer);
            writer.Flush();
            return writer.ToArray();
        }
    }

    /// <summary>
    /// Encode data stream
    /// </summary>
    /// <param name="writer">Output writer</param>
    private void EncodeBuffer(BitWriter4 writer)
    {
        this.InitializeDictionary();
        // The input length goes out as a 24-bit field after the dictionary is built; the
        // dictionary itself is not written.
        writer.WriteBits(this.dataLength, 24);

        int end = this.dataLength + PresetLength;
        // Single-element arrays serve as out parameters for FindMatch and FindLongestMatch.
        int[] distance = new int[1];
        int position = PresetLength;
        while (position < end)
        {
            int start = position;
            // FindMatch indexes start itself, and position has already moved to start + 1 before
            // the rest of the match is indexed.
            int length = this.FindMatch(position++, distance);
            if (length > 0)
            {
                int digitCount = GetDistanceDigitCount(distance[0]);
                this.EncodeLength(length, distance[0], digitCount);
                this.EncodeDistance(distance[0], digitCount);
                // Indexes each remaining covered position. For example, a 4-byte match at 7200
                // indexes 7201 to 7203 here after FindMatch indexed 7200, and the loop resumes at
                // 7204.
                for (int i = 1; i < length; i++)
                {
                    this.AddToHash(position++);
                }
            }
            else
            {
                byte value = this.buffer[start];
                // Inside this loop start is at least PresetLength, so these guards always hold.
                // The checks run in the order 2, 4, 6, so the nearest repeat wins.
                if (start >= 2 && value == this.buffer[start - 2])
                {
                    this.literalEncoder.EmitPath(this.parameters.RepeatCode2);
                }
                else if (start >= 4 && value == this.buffer[start - 4])
                {
                    this.literalEncoder.EmitPath(this.parameters.RepeatCode4);
                }
                else if (start >= 6 && value == this.buffer[start - 6])
                {
                    this.literalEncoder.EmitPath(this.parameters.RepeatCode6);
                }
                else
                {
                    // A plain byte is its own symbol in the shared literal alphabet.
                    this.literalEncoder.EmitPath(this.buffer[start] & 255);
                }
            }
        }
    }

    /// <summary>
    /// Fills the preset dictionary and indexes it
    /// </summary>
    private void InitializeDictionary()
    {
        // One chain per byte pair, with the earlier byte in the high 8 bits of the key.
        this.hashTable = new HashNode[65536];
        int position = 0;
        // 32 by 96 alternating pairs fill the first 6144 bytes.
        for (int first = 0; first < 32; first++)
        {
            for (int second = 0; second < 96; second++)
            {
                this.buffer[position] = (byte)first;
                this.AddToHash(position++);
                this.buffer[position] = (byte)second;
                this.AddToHash(position++);
            }
        }

        // The remaining 1024 bytes hold 256 runs of four, one for each byte value, ending exactly
        // at PresetLength.
        for (int value = 0; position < PresetLength && value < 256; value++)
        {
            this.buffer[position] = (byte)value;
            this.AddToHash(position++);
            this.buffer[position] = (byte)value;
            this.AddToHash(position++);
            this.buffer[position] = (byte)value;
            this.AddToHash(position++);
            this.buffer[position] = (byte)value;
            this.AddToHash(position++);
        }
    }

    /// <summary>
    /// Indexes the byte pair that ends at the given position
    /// </summary>
    private void AddToHash(int position)
    {
        byte current = this.buffer[position];
        if (position > 0)
        {
            HashNode node = new HashNode();
            byte previous = this.buffer[position - 1];
            // node.position is the pair's first byte. New nodes are prepended, so chains run from
            // newest to oldest, which the cut in FindLongestMatch relies on.
            int key = ((previous & 255) << 8) | (current & 255);
            node.position = position - 1;
            node.next = this.hashTable[key];
            this.hashTable[key] = node;
        }
    }

    /// <summary>
    /// Picks the match to emit at the given position, looking one step ahead
    /// </summary>
    private int FindMatch(int position, int[] distance)
    {
        int[] matchDistance = new int[1];
        int[] matchGain = new int[1];
        int[] matchCost = new int[1];
        int start = position;
        // The search runs before start is indexed, so the newest candidate is always at least two
        // bytes back. AddToHash(start) then exposes the pair at start - 1 to the lookahead at
        // start + 1.
        int length = this.FindLongestMatch(position, matchDistance, matchGain, matchCost);
        position++;
        this.AddToHash(start);

        // FindLongestMatch returns a nonzero length only with a positive gain, so this branch runs
        // exactly when there is a match.
        if (matchGain[0] > 0)
        {
            int[] nextDistance = new int[1];
            int[] nextGain = new int[1];
            int[] nextCost = new int[1];
            int nextLength = this.FindLongestMatch(position, nextDistance, nextGain, nextCost);
            int literalCost = this.literalEncoder.GetPathCost(this.buffer[start] & 255);
            // Defers to a literal when the match one byte later gains at least as much and this
            // match costs more per byte than a literal plus the next match averaged over
            // nextLength + 1 bytes. For example, a cost of 50 per byte against a next match of 40
            // over 4 bytes with a literal of 60 gives (160 + 60) / 5 = 44, so a literal is
            // emitted.
            if (nextGain[0] >= matchGain[0] && matchCost[0] > ((nextCost[0] * nextLength) + literalCost) / (nextLength + 1))
            {
                length = 0;
            }
            else if (length > 3)
            {
                // For matches longer than 3, checks whether ending one byte earlier lets the
                // following match be longer and cheaper.
                nextLength = this.FindLongestMatch(start + length, nextDistance, nextGain, nextCost);
                if (nextLength >= 2)
                {
                    int[] shorterDistance = new int[1];
                    int[] shorterGain = new int[1];
                    int[] shorterCost = new int[1];
                    int shorterNextLength = this.FindLongestMatch(start + length - 1, shorterDistance, shorterGain, shorterCost);
                    if (shorterNextLength > nextLength && shorterCost[0] < nextCost[0])
                    {
                        // Shortening keeps the same source bytes, so the coded distance (raw
                        // distance minus length plus one) grows by one. For example, raw distance
                        // 10 codes as 6 at length 5 and as 7 at length 4. The shortened match is
                        // re-costed with that distance.
                        int digitCount = GetDistanceDigitCount(matchDistance[0] + 1);
                        int lengthCost = this.GetLengthCost(length - 1, matchDistance[0] + 1, digitCount);
                        int distanceCost = this.GetDistanceCost(matchDistance[0] + 1, digitCount);
                        int shorterTotal = lengthCost + distanceCost + (shorterCost[0] * shorterNextLength);
                        int currentTotal = (matchCost[0] * length) + (nextCost[0] * nextLength);
                        // Compares the integer average cost per byte of the two match pairs and
                        // shortens when the current pair is dearer; matchCost[0] keeps the old
                        // average afterwards.
                        if (currentTotal / (length + nextLength) > shorterTotal / (length - 1 + shorterNextLength))
                        {
                            length--;
                            matchDistance[0]++;
                        }
                    }
                }
            }

            // A 2-byte match can lose to a repeat code. If start repeats the byte two back, the
            // literal path emits RepeatCode2 and then start + 1 as a literal. If instead start + 1
            // repeats start - 1, it emits a literal and then RepeatCode2.
            if (length == 2)
            {
                if (start >= 2 && this.buffer[start] == this.buffer[start - 2])
                {
                    int repeatCost = this.literalEncoder.GetPathCost(this.parameters.RepeatCode2);
                    // Weighs the match's average cost over its two bytes against the repeat code
                    // for start plus a literal estimate for start + 1.
                    if (matchCost[0] * 2 > repeatCost + this.literalEncoder.GetPathCost(this.buffer[start + 1] & 255))
                    {
                        length = 0;
                    }
                }
                else if (start >= 1 && start + 1 < this.buffer.Length && this.buffer[start + 1] == this.buffer[start - 1])
                {
                    int repeatCost = this.literalEncoder.GetPathCost(this.parameters.RepeatCode2);
                    if (matchCost[0] * 2 > literalCost + repeatCost)
                    {
                        length = 0;
                    }
                }
            }
        }

        // The distance returned may have been raised by one in the shortening step.
        distance[0] = matchDistance[0];
        return length;
    }

    /// <summary>
    /// Searches the hash chain for the match with the best gain
    /// </summary>
    private int FindLongestMatch(int position, int[] distance, int[] gain, int[] averageCost)
    {
        // literalCosts[i] holds the summed literal cost of the first i bytes at position. It is
        // filled lazily and only up to 32 entries.
        int[] literalCosts = new int[33];
        int remaining = this.buffer.Length - position;
        int bestLength = 0;
        int bestDistance = 0;
        int bestGain = 0;
        int bestCost = 0;
        int costedLength = 0;
        if (remaining > 1)
        {
            // Built the same way as in AddToHash, so every node on this chain starts with the same
            // two bytes as position.
            int key = ((this.buffer[position] & 255) << 8) | (this.buffer[position + 1] & 255);
            HashNode previous = null;
            int visited = 0;
            for (HashNode node = this.hashTable[key]; node != null; node = node.next)
            {
                int candidate = node.position;
                int matchDistance = position - candidate;
                visited++;
                // Because chains run newest first, once a raw distance exceeds dictionarySize
                // every later node does too. The chain is cut here, dropping this node and all
                // older ones for good. The same cut happens after 256 visited nodes.
                if (visited > 256 || matchDistance > this.dictionarySize)
                {
                    if (this.hashTable[key] == node)
                    {
                        this.hashTable[key] = null;
                        break;
                    }

                    previous.next = null;
                    break;
                }

                // Bounding by the raw distance keeps the source from overlapping the current
                // position; bounding by remaining keeps reads inside the buffer.
                int maxLength = position - candidate;
                if (remaining < maxLength)
                {
                    maxLength = remaining;
                }

                if (maxLength >= 2)
                {
                    // The first two bytes are equal because the 16-bit key matched exactly.
                    candidate += 2;
                    int length = 2;
                    for (; length < maxLength && this.buffer[candidate] == this.buffer[position + length]; candidate++, length++)
                    {
                    }

                    if (length >= 2)
                    {
                        // The coded distance counts from the last source byte. A candidate 10 back
                        // with length 4 codes as 7, and since length never exceeds the raw
                        // distance the result is at least 1.
                        matchDistance = matchDistance - length + 1;
                        if (matchDistance <= this.parameters.MaxDistance)
                        {
                            // 2-byte matches are allowed only below coded distance 512, which fits
                            // EncodeLength subtracting 3 rather than 2 at 512 and above.
                            if (length != 2 || matchDistance < 512)
                            {
                                // Filters candidates before costing them. One passes if it is
                                // longer, at least as close, or less than 2 shorter and within 8
                                // times the best distance, or at least as long and within 16
                                // times. With bestLength 0 the first candidate always passes.
                                if (length > bestLength || matchDistance <= bestDistance || (length > bestLength - 2 && (matchDistance <= bestDistance << 3 || (length >= bestLength && matchDistance <= bestDistance << 4))))
                                {
                                    int literalCost;
                                    if (length > costedLength)
                                    {
                                        int limit = length;
                                        if (limit > 32)
                                        {
                                            limit = 32;
                                        }

                                        for (int i = costedLength; i < limit; i++)
                                        {
                                            byte value = this.buffer[position + i];
                                            literalCosts[i + 1] = literalCosts[i] + this.literalEncoder.GetPathCost(value & 255);
                                        }

                                        costedLength = limit;
                                        if (length > 32)
                                        {
                                            literalCost = literalCosts[32];
                                            // Beyond 32 bytes the cost is extrapolated from the
                                            // 32-byte average. For example, 320 for 32 bytes at
                                            // length 40 gives 320 + 10 × 8 = 400.
                                            literalCost += literalCost / 32 * (length - 32);
                                        }
                                        else
                                        {
                                            literalCost = literalCosts[length];
                                        }
                                    }
                                    else
                                    {
                                        literalCost = literalCosts[length];
                                    }

                                    // The gain is the literal cost saved minus the match cost, and
                                    // it must beat the best so far.
                                    if (literalCost > bestGain)
                                    {
                                        int digitCount = GetDistanceDigitCount(matchDistance);
                                        int matchCost = this.GetLengthCost(length, matchDistance, digitCount);
                                        // Uses digitCount << 16 in place of the distance cost as a
                                        // pre-check, so the exact distance cost is only computed
                                        // for candidates that pass.
                                        if (literalCost - matchCost - (digitCount << 16) > bestGain)
                                        {
                                            matchCost += this.GetDistanceCost(matchDistance, digitCount);
                                            int matchGain = literalCost - matchCost;
                                            if (matchGain > bestGain)
                                            {
                                                bestGain = matchGain;
                                                bestLength = length;
                                                bestDistance = matchDistance;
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

        // Integer average cost per byte of the best match, or 0 when there is none.
        averageCost[0] = bestLength > 0 ? bestCost / bestLength : 0;
        distance[0] = bestDistance;
        gain[0] = bestGain;
        return bestLength;
    }

    /// <summary>
    /// Number of 3 bit digits needed for the distance
    /// </summary>
    private static int GetDistanceDigitCount(int distance)
    {
        // Rounds the bit count up to whole 3-bit digits, so 7 bits gives 3 digits. EncodeDistance
        // emits that many symbols, and EncodeLength folds the count into the header symbol.
        int bitCount = AdaptiveHuffmanTree.GetLeadingBitIndex(distance - 1);
        int digitCount = (bitCount + 3 - 1) / 3;
        return digitCount;
    }

    private void EncodeLength(int length, int distance, int digitCount)
    {
        // Far matches have minimum length 3 and near ones minimum 2, so the minimum is subtracted
        // before coding.
        if (distance >= 512)
        {
            length -= 3;
        }
        else
        {
            length -= 2;
        }

        // evenBitCount rounds bitCount up to an even value of at least 2, so the value splits into
        // bit pairs from the top. If bitCount is 5, three pairs go out: the first as a header and
        // two through lengthEncoder.
        int bitCount = AdaptiveHuffmanTree.GetLeadingBitIndex(length);
        int evenBitCount = 2;
        while (evenBitCount < bitCount)
        {
            evenBitCount += 2;
        }

        int mask = 1 << (evenBitCount - 1);
        // Each 3-bit code carries a more-pairs-follow flag in bit 2 and one bit pair below it; the
        // flag is set while more than two bits remain.
        int code = bitCount > 2 ? 2 : 0;
        if ((length & mask) != 0)
        {
            code |= 1;
        }

        mask >>= 1;
        code <<= 1;
        if ((length & mask) != 0)
        {
            code |= 1;
        }

        mask >>= 1;
        // The header symbol is 256 + code + (digitCount - 1) × 8, giving each digit count its own
        // block of 8 symbols above the byte values.
        this.literalEncoder.EmitPath(256 + code + ((digitCount - 1) * 8));

        // Emits the remaining pairs from the top down, with the flag cleared on the last pair.
        for (evenBitCount = bitCount - 2; evenBitCount >= 1; evenBitCount -= 2)
        {
            code = evenBitCount > 2 ? 2 : 0;
            if ((length & mask) != 0)
            {
                code |= 1;
            }

            mask >>= 1;
            code <<= 1;
            if ((length & mask) != 0)
            {
                code |= 1;
            }

            mask >>= 1;
            this.lengthEncoder.EmitPath(code);
        }
    }

    /// <summary>
    /// Mirrors EncodeLength step for step but sums path costs instead of emitting. The two must
    /// change together, or the costs FindLongestMatch compares stop describing what is written.
    /// </summary>
    private int GetLengthCost(int length, int distance, int digitCount)
    {
        if (distance >= 512)
        {
            length -= 3;
        }
        else
        {
            length -= 2;
        }

        int bitCount = AdaptiveHuffmanTree.GetLeadingBitIndex(length);
        int evenBitCount = 2;
        while (evenBitCount < bitCount)
        {
            evenBitCount += 2;
        }

        int mask = 1 << (evenBitCount - 1);
        int code = bitCount > 2 ? 2 : 0;
        if ((length & mask) != 0)
        {
            code |= 1;
        }

        mask >>= 1;
        code <<= 1;
        if ((length & mask) != 0)
        {
            code |= 1;
        }

        mask >>= 1;
        int cost = this.literalEncoder.GetPathCost(256 + code + ((digitCount - 1) * 8));

        for (evenBitCount = bitCount - 2; evenBitCount >= 1; evenBitCount -= 2)
        {
            code = evenBitCount > 2 ? 2 : 0;
            if ((length & mask) != 0)
            {
                code |= 1;
            }

            mask >>= 1;
            code <<= 1;
            if ((length & mask) != 0)
            {
                code |= 1;
            }

            mask >>= 1;
            cost += this.lengthEncoder.GetPathCost(code);
        }

        return cost;
    }

    private void EncodeDistance(int distance, int digitCount)
    {
        // Writes distance - 1 as base-8 digits, most significant first. For example, coded
        // distance 100 with 3 digits gives 99, which goes out as 1, 4, 3.
        distance--;
        int mask = 7;
        for (int shift = (digitCount - 1) * 3; shift >= 0; shift -= 3)
        {
            this.distanceEncoder.EmitPath((distance >> shift) & mask);
        }
    }

    private int GetDistanceCost(int distance, int digitCount)
    {
        // Same digit walk as EncodeDistance, summing path costs instead of emitting them.
        int cost = 0;
        distance--;
        int mask = 7;
        for (int shift = (digitCount - 1) * 3; shift >= 0; shift -= 3)
        {
            cost += this.distanceEncoder.GetPathCost((distance >> shift) & mask);
        }

        return cost;
    }

    /// <summary>
    /// Chain node holding the first position of a byte pair and a link to the next older
    /// occurrence.
    /// </summary>
    private sealed class HashNode
    {
        public int position;

        public HashNode next;
    }
}
