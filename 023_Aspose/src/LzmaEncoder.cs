/*
 * Encodes a byte array by copying it behind a fixed 7168-byte preset region and indexing every
 * earlier position in two-byte hash chains. Each step then emits either a back-reference (a length
 * symbol plus three-bit distance groups) or one symbol for the current byte. Encode builds the
 * writer, the three ff coders and the buffer, then EncodeBlock drives ChooseMatch. ChooseMatch
 * asks FindLongestMatch for the candidate whose summed byte cost most exceeds its match cost and
 * applies one-step lookahead. Encode resets every per-call field, so calls on one instance must
 * not overlap. GetLengthCost and GetDistanceCost price exactly what WriteLength and WriteDistance
 * send, so each pair must change together.
 */
using System;

internal sealed class LzmaEncoder
{
    /// <summary>
    /// All three coders are built on the same writer. symbolCoder receives byte values, the repeat
    /// symbols and the first length symbol of each match; lengthCoder receives the later two-bit
    /// length groups; distanceCoder receives the three-bit distance groups.
    /// </summary>
    private ff distanceCoder;
    private ff lengthCoder;
    private ff symbolCoder;
    /// <summary>
    /// Rebuilt on each Encode from the input length; candidates whose stored distance exceeds its t
    /// are skipped, and its d, v and c are sent as repeat symbols.
    /// </summary>
    private DistanceTable distanceTable;
    /// <summary>
    /// Chain heads indexed by (previous byte &lt;&lt; 8 | byte). Each chain lists the start
    /// positions of that byte pair, newest first, and FindLongestMatch may cut it short.
    /// </summary>
    private LzmaEncoder.MatchNode[] hashHeads;
    /// <summary>
    /// Preset bytes occupy indexes 0..7167 and the input follows, so matches may point back into
    /// the preset region.
    /// </summary>
    private byte[] buffer;
    private int inputLength;
    /// <summary>
    /// Raw distance limit: a chain walk stops and cuts the chain at the first node farther away
    /// than this.
    /// </summary>
    private int maxDistance;

    public LzmaEncoder(int maxDistance)
    {
        this.maxDistance = maxDistance;
    }

    /// <summary>
    /// With the default of int.MaxValue, only the 256-node walk limit shortens chains.
    /// </summary>
    public LzmaEncoder() : this(2147483647)
    {
    }

    public byte[] Encode(byte[] data)
    {
        zf writer = new zf();

        try
        {
            writer.d(false);
            this.inputLength = data.Length;
            this.distanceTable = new DistanceTable(this.inputLength);
            this.distanceCoder = new ff(writer, 8);
            this.lengthCoder = new ff(writer, 8);
            this.symbolCoder = new ff(writer, this.distanceTable.n);
            this.buffer = new byte[7168 + this.inputLength];
            Buffer.BlockCopy(data, 0, this.buffer, 7168, this.inputLength);
            this.EncodeBlock(writer);
            writer.d();
            return writer.oby();
        }
        finally
        {
            ((IDisposable)writer).Dispose();
        }
    }

    private void EncodeBlock(zf writer)
    {
        // FillPrefix must run before the loop, since it allocates hashHeads and writes the preset
        // bytes the first matches can reference.
        this.FillPrefix();
        writer.d(this.inputLength, 24);
        int start;
        int position;
        int[] distance;
        int length;
        int i;
        byte current;
        int digits;
        int end = this.inputLength + 7168;
        distance = new int[1];
        position = 7168;

        while (position < end)
        {
            start = position;
            // ChooseMatch inserts the hash for this position itself, so position advances by one
            // here and the loop below covers the remaining length - 1 bytes.
            length = this.ChooseMatch(position++, distance);

            if (length > 0)
            {
                // The same digits value goes into the first length symbol and sets how many
                // distance groups follow, and the length symbol is sent before them.
                digits = GetDistanceDigits(distance[0]);
                this.WriteLength(length, distance[0], digits);
                this.WriteDistance(distance[0], digits);

                // Every byte covered by the match still enters the hash chains, so later searches
                // can reach it.
                for (i = 1; i < length; i++)
                {
                    this.InsertHash(position++);
                }
            }
            else
            {
                current = this.buffer[start];

                // start is at least 7168 here, so the start guards always pass. A byte equal to
                // the one 2, 4 or 6 back is sent as distanceTable's d, v or c symbol, checked in
                // that order, instead of its value.
                if (start >= 2 && current == this.buffer[start - 2])
                {
                    this.symbolCoder.lqk(this.distanceTable.d);
                }
                else if (start >= 4 && current == this.buffer[start - 4])
                {
                    this.symbolCoder.lqk(this.distanceTable.v);
                }
                else if (start >= 6 && current == this.buffer[start - 6])
                {
                    this.symbolCoder.lqk(this.distanceTable.c);
                }
                else
                {
                    this.symbolCoder.lqk(this.buffer[start] & 0xFF);
                }
            }
        }
    }

    /// <summary>
    /// Resets the chains and writes the preset: 32 × 96 (high, low) pairs fill 6144 bytes, and each
    /// value 0..255 written four times fills the last 1024, for exactly 7168. Every byte is hashed
    /// as it is written.
    /// </summary>
    private void FillPrefix()
    {
        this.hashHeads = new LzmaEncoder.MatchNode[65536];
        int position = 0;

        for (int high = 0; high < 32; high++)
        {
            for (int low = 0; low < 96; low++)
            {
                this.buffer[position] = (byte)high;
                this.InsertHash(position++);
                this.buffer[position] = (byte)low;
                this.InsertHash(position++);
            }
        }

        for (int value = 0; position < 7168 && value < 256; value++)
        {
            this.buffer[position] = (byte)value;
            this.InsertHash(position++);
            this.buffer[position] = (byte)value;
            this.InsertHash(position++);
            this.buffer[position] = (byte)value;
            this.InsertHash(position++);
            this.buffer[position] = (byte)value;
            this.InsertHash(position++);
        }
    }

    /// <summary>
    /// Links the pair formed by the previous byte and this one into its chain, recording position -
    /// 1 as the start; position 0 has no previous byte and is skipped. Because ChooseMatch inserts
    /// only after searching, a search at p sees pairs starting no later than p - 2.
    /// </summary>
    private void InsertHash(int position)
    {
        byte value = this.buffer[position];

        if (position > 0)
        {
            LzmaEncoder.MatchNode node = new LzmaEncoder.MatchNode();
            int key = (this.buffer[position - 1] & 0xFF) << 8 | value & 0xFF;
            node.Position = position - 1;
            node.Next = this.hashHeads[key];
            this.hashHeads[key] = node;
        }
    }

    /// <summary>
    /// Returns the length to emit at position (0 means a single symbol) and sets distance[0]. It
    /// may defer the best match for the one a byte later, shorten it by one so the following match
    /// grows and costs less per byte, or drop a two-byte match that the repeat symbols encode more
    /// cheaply.
    /// </summary>
    private int ChooseMatch(int position, int[] distance)
    {
        int length, start, nextLength;
        int[] matchDistance = new int[1];
        int[] costPerByte;
        int[] nextCostPerByte;
        int[] gain = new int[1];
        costPerByte = new int[1];
        start = position;
        length = this.FindLongestMatch(position, matchDistance, gain, costPerByte);
        this.InsertHash(position++);

        if (gain[0] > 0)
        {
            int[] nextGain;
            int[] shiftedCost;
            int shiftedLength;
            int[] nextDistance = new int[1];
            nextGain = new int[1];
            nextCostPerByte = new int[1];
            nextLength = this.FindLongestMatch(position, nextDistance, nextGain, nextCostPerByte);
            int literalCost = this.symbolCoder.d(this.buffer[start] & 0xFF);

            // Deferral test: the match is dropped when the next match gains at least as much and
            // the current per-byte cost exceeds the average of this byte alone plus the next
            // match. Example: costPerByte 10, next 6 per byte over 5 bytes and literal 12 give (30
            // + 12) / 6 = 7 < 10, so length becomes 0.
            if (nextGain[0] >= gain[0] && costPerByte[0] > (nextCostPerByte[0] * nextLength + literalCost) / (nextLength + 1))
            {
                length = 0;
            }
            else if (length > 3)
            {
                // For matches longer than 3, the match that would follow this one is compared with
                // the match starting one byte earlier.
                nextLength = this.FindLongestMatch(start + length, nextDistance, nextGain, nextCostPerByte);

                if (nextLength >= 2)
                {
                    int digits;
                    int[] shiftedDistance = new int[1];
                    int[] shiftedGain = new int[1];
                    shiftedCost = new int[1];
                    shiftedLength = this.FindLongestMatch(start + length - 1, shiftedDistance, shiftedGain, shiftedCost);

                    if (shiftedLength > nextLength && shiftedCost[0] < nextCostPerByte[0])
                    {
                        digits = GetDistanceDigits(matchDistance[0] + 1);
                        int lengthCost = this.GetLengthCost(length - 1, matchDistance[0] + 1, digits);
                        int distanceCost = this.GetDistanceCost(matchDistance[0] + 1, digits);
                        int totalCost = lengthCost + distanceCost + shiftedCost[0] * shiftedLength;

                        if ((costPerByte[0] * length + nextCostPerByte[0] * nextLength) / (length + nextLength) > totalCost / (length - 1 + shiftedLength))
                        {
                            // The stored distance is raw distance - length + 1, so keeping the
                            // same source while dropping one byte raises it by one, which is the
                            // value priced above.
                            length--;
                            matchDistance[0]++;
                        }
                    }
                }
            }

            // A two-byte match competes with the repeat symbol for a byte equal to the one two
            // back. If the first byte qualifies, the comparison is against repeat plus the second
            // literal; if only the second qualifies, against the first literal plus repeat. The
            // match is dropped when twice its per-byte cost is higher.
            if (length == 2)
            {
                if (start >= 2 && this.buffer[start] == this.buffer[start - 2])
                {
                    int repeatCost = this.symbolCoder.d(this.distanceTable.d);

                    if (costPerByte[0] * 2 > repeatCost + this.symbolCoder.d(this.buffer[start + 1] & 0xFF))
                    {
                        length = 0;
                    }
                }
                else if (start >= 1 && start + 1 < this.buffer.Length && this.buffer[start + 1] == this.buffer[start - 1])
                {
                    int repeatCost = this.symbolCoder.d(this.distanceTable.d);

                    if (costPerByte[0] * 2 > literalCost + repeatCost)
                    {
                        length = 0;
                    }
                }
            }
        }

        distance[0] = matchDistance[0];
        return length;
    }

    /// <summary>
    /// Walks the chain for the two bytes at position and extends each candidate. It keeps the one
    /// with the largest gain, which is the summed symbolCoder.d of the covered bytes minus the
    /// length and distance cost. It outputs that match's stored distance, gain and integer cost per
    /// byte, or zeros when no candidate gains.
    /// </summary>
    private int FindLongestMatch(int position, int[] distance, int[] gain, int[] costPerByte)
    {
        int length, matchPosition, matchDistance, literalCost, bestLength;
        LzmaEncoder.MatchNode node;
        // prefixCost[k] holds the summed cost of the first k bytes at position; it is filled
        // lazily up to 32 and shared by all candidates in this walk.
        int[] prefixCost = new int[33];
        int bestDistance, bestGain, matchCost, maxLength, limit;
        int remaining = this.buffer.Length - position;
        bestLength = 0;
        bestDistance = 0;
        bestGain = 0;
        int costedLength, key, visited, digits;
        int bestCost = 0;
        costedLength = 0;

        if (remaining > 1)
        {
            key = (this.buffer[position] & 0xFF) << 8 | this.buffer[position + 1] & 0xFF;
            LzmaEncoder.MatchNode previous = null;
            visited = 0;

            for (node = this.hashHeads[key]; node != null; node = node.Next)
            {
                matchPosition = node.Position;
                matchDistance = position - matchPosition;
                visited++;

                // Past 256 nodes or beyond maxDistance, the chain is cut at this node, so later
                // searches never revisit those older entries.
                if (visited > 256 || matchDistance > this.maxDistance)
                {
                    if (this.hashHeads[key] == node)
                    {
                        this.hashHeads[key] = null;
                        break;
                    }

                    previous.Next = null;
                    break;
                }

                // A match may neither reach the current position nor run past the end of the
                // buffer.
                maxLength = position - matchPosition;

                if (remaining < maxLength)
                {
                    maxLength = remaining;
                }

                if (maxLength >= 2)
                {
                    matchPosition += 2;

                    for (length = 2; length < maxLength && this.buffer[matchPosition] == this.buffer[position + length]; matchPosition++, length++)
                    {
                    }

                    if (length >= 2)
                    {
                        // Converts to the stored distance: position 8000, source 7990 and length 4
                        // give 10 - 4 + 1 = 7. Because length never exceeds the raw distance, the
                        // result is at least 1.
                        matchDistance = matchDistance - length + 1;

                        if (matchDistance <= this.distanceTable.t)
                        {
                            // Two-byte matches are tried only below 512, which keeps WriteLength's
                            // length - 3 at 512 and above from going negative.
                            if (length != 2 || matchDistance < 512)
                            {
                                // Cheap filter before costing: a candidate is priced if it is
                                // longer or no farther, or nearly as long within 8 × (or as long
                                // within 16 ×) the best distance so far.
                                if (length > bestLength || matchDistance <= bestDistance || length > bestLength - 2 && (matchDistance <= bestDistance << 3 || length >= bestLength && matchDistance <= bestDistance << 4))
                                {
                                    literalCost = 0;
                                    int candidateGain;

                                    if (length > costedLength)
                                    {
                                        limit = length;

                                        if (limit > 32)
                                        {
                                            limit = 32;
                                        }

                                        for (int index = costedLength; index < limit; index++)
                                        {
                                            byte value = this.buffer[position + index];
                                            prefixCost[index + 1] = prefixCost[index] + this.symbolCoder.d(value & 0xFF);
                                        }

                                        costedLength = limit;

                                        // Beyond 32 bytes, the cost is extrapolated at the average
                                        // of the first 32: prefixCost[32] = 320 with length 40
                                        // gives 320 + 10 × 8 = 400.
                                        if (length > 32)
                                        {
                                            literalCost = prefixCost[32];
                                            literalCost += literalCost / 32 * (length - 32);
                                        }
                                        else
                                        {
                                            literalCost = prefixCost[length];
                                        }
                                    }
                                    else
                                    {
                                        literalCost = prefixCost[length];
                                    }

                                    if (literalCost > bestGain)
                                    {
                                        digits = GetDistanceDigits(matchDistance);
                                        matchCost = this.GetLengthCost(length, matchDistance, digits);

                                        // digits << 16 is subtracted in place of the distance
                                        // cost, so GetDistanceCost runs only for candidates that
                                        // pass this pre-check.
                                        if (literalCost - matchCost - (digits << 16) > bestGain)
                                        {
                                            matchCost += this.GetDistanceCost(matchDistance, digits);
                                            candidateGain = literalCost - matchCost;

                                            // The comparison is strict, so on equal gain the
                                            // nearer candidate, found first, is kept.
                                            if (candidateGain > bestGain)
                                            {
                                                bestGain = candidateGain;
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

        costPerByte[0] = bestLength > 0 ? bestCost / bestLength : 0;
        distance[0] = bestDistance;
        gain[0] = bestGain;
        return bestLength;
    }

    /// <summary>
    /// Ceiling of Qf.d(distance - 1) / 3. WriteDistance emits that many three-bit groups, and
    /// WriteLength adds (digits - 1) × 8 to its first symbol.
    /// </summary>
    private static int GetDistanceDigits(int distance)
    {
        return (Qf.d(distance - 1) + 3 - 1) / 3;
    }

    /// <summary>
    /// Subtracts the minimum length, then sends the value in two-bit groups, most significant
    /// first. Each group forms a symbol 0..7 whose bit of value 4 is set when another group
    /// follows. The first symbol goes to symbolCoder in a band of eight per digit count, and the
    /// rest go to lengthCoder.
    /// </summary>
    private void WriteLength(int length, int distance, int digits)
    {
        if (distance >= 512)
        {
            length -= 3;
        }
        else
        {
            length -= 2;
        }

        int bitCount = Qf.d(length);
        int shift;

        for (shift = 2; shift < bitCount; shift += 2)
        {
        }

        int mask = 1 << shift - 1;
        int symbol = bitCount > 2 ? 2 : 0;

        if ((length & mask) != 0)
        {
            symbol |= 1;
        }

        mask >>= 1;
        symbol <<= 1;

        if ((length & mask) != 0)
        {
            symbol |= 1;
        }

        mask >>= 1;
        // Example: first symbol 5 with digits 2 is sent as 256 + 5 + 8 = 269, above all byte
        // values.
        this.symbolCoder.lqk(256 + symbol + (digits - 1) * 8);

        for (shift = bitCount - 2; shift >= 1; shift -= 2)
        {
            symbol = shift > 2 ? 2 : 0;

            if ((length & mask) != 0)
            {
                symbol |= 1;
            }

            mask >>= 1;
            symbol <<= 1;

            if ((length & mask) != 0)
            {
                symbol |= 1;
            }

            mask >>= 1;
            this.lengthCoder.lqk(symbol);
        }
    }

    /// <summary>
    /// Mirrors WriteLength step for step but sums symbolCoder.d and lengthCoder.d instead of
    /// sending, so a change to either must be made to both.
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

        int bitCount = Qf.d(length);
        int shift;

        for (shift = 2; shift < bitCount; shift += 2)
        {
        }

        int mask = 1 << shift - 1;
        int symbol = bitCount > 2 ? 2 : 0;

        if ((length & mask) != 0)
        {
            symbol |= 1;
        }

        mask >>= 1;
        symbol <<= 1;

        if ((length & mask) != 0)
        {
            symbol |= 1;
        }

        mask >>= 1;
        int cost = this.symbolCoder.d(256 + symbol + (digits - 1) * 8);

        for (shift = bitCount - 2; shift >= 1; shift -= 2)
        {
            symbol = shift > 2 ? 2 : 0;

            if ((length & mask) != 0)
            {
                symbol |= 1;
            }

            mask >>= 1;
            symbol <<= 1;

            if ((length & mask) != 0)
            {
                symbol |= 1;
            }

            mask >>= 1;
            cost += this.lengthCoder.d(symbol);
        }

        return cost;
    }

    /// <summary>
    /// Sends distance - 1 as digits three-bit groups, most significant first: distance 20 with
    /// digits 2 sends 19 &gt;&gt; 3 &amp; 7 = 2, then 19 &amp; 7 = 3.
    /// </summary>
    private void WriteDistance(int distance, int digits)
    {
        distance--;
        int mask = 7;

        for (int shift = (digits - 1) * 3; shift >= 0; shift -= 3)
        {
            this.distanceCoder.lqk(distance >> shift & mask);
        }
    }

    /// <summary>
    /// Same loop as WriteDistance but summing distanceCoder.d, so the two must stay in step.
    /// </summary>
    private int GetDistanceCost(int distance, int digits)
    {
        int cost = 0;
        distance--;
        int mask = 7;

        for (int shift = (digits - 1) * 3; shift >= 0; shift -= 3)
        {
            cost += this.distanceCoder.d(distance >> shift & mask);
        }

        return cost;
    }

    /// <summary>
    /// Chain node: Position is the start index of a byte pair in buffer, and Next is the older
    /// entry with the same pair.
    /// </summary>
    private sealed class MatchNode
    {
        public int Position;
        public LzmaEncoder.MatchNode Next;
    }
}
