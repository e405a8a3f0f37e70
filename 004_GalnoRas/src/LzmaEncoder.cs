/*
 * Compresses bytes in two stages. CompressionHelper.Encode runs first, and its output is kept only
 * when clearly smaller. Encode then writes a flag bit, a 24-bit length and a stream of literal,
 * repeat and match symbols. FindMatch searches hash chains in a PrefixLinkMatcher, FindBestMatch
 * refines the result with one-step lookahead, and matches are scored by gain: the literal cost
 * minus the length and distance cost read through cbqk. Each Emit method and its Cost twin walk
 * the same bit layout, so both must change together.
 */
using System;
using System.IO;

[CodecMarker]
internal sealed partial class LzmaEncoder
{
    internal static byte[] Compress(byte[] data)
    {
        // Null and empty input both yield four zero bytes instead of a flagged stream.
        if (data == null || data.Length == 0)
        {
            return new byte[4];
        }

        // The length is written in 24 bits, so inputs of 16,777,216 bytes or more are rejected.
        if ((data.Length & 0xff000000L) != 0L)
        {
            throw new ArgumentOutOfRangeException(nameof(data));
        }

        byte[] encoded = CompressionHelper.Encode(data);
        // The first-stage output is kept only below three quarters of the input size. For example,
        // 1000 input bytes need an encoded result under 750. The flag bit records which form
        // follows.
        bool compressed = encoded.Length < data.Length * 3 / 4;

        return Encode((compressed ? encoded : data), compressed);
    }

    private static byte[] Encode(byte[] data, bool bIsComp)
    {
        var stream = new MemoryStream();
        using (var writer = new BitWriter2(stream, true))
        {
            writer.WriteBit(bIsComp);

            writer.WriteInt(data.Length, 24);

            var codec = new PrefixLinkMatcher(data, writer);

            int pos = codec.GetRawBuffer().Length;

            // Each pass consumes one literal or one whole match. FindBestMatch already links the
            // first position, so the inner loop links the remaining length - 1 positions, and each
            // position gets exactly one LinkPosition call.
            while (pos < codec.GetBufferLength())
            {
                int current = pos;

                MatchCandidate matching = FindBestMatch(codec, pos++);
                if (matching.afor() > 0)
                {
                    int wlog = GetDistanceDigits(matching.afos());

                    EmitLength(codec, matching.afor(), matching.afos(), wlog);
                    EmitDistance(codec, matching.afos(), wlog);

                    for (int j = 1; j < matching.afor(); ++j)
                        codec.LinkPosition(pos++);
                }
                else
                {
                    // A literal equal to the byte 2, 4 or 6 positions back is sent as the first,
                    // second or third dynamic code, checked nearest first. Otherwise the byte
                    // itself goes to cbqj.
                    byte prev1 = codec.ReadByte(current);
                    if (current >= 2 && prev1 == codec.ReadByte(current - 2))
                    {
                        codec.GetCodeTable().cbqj(codec.GetFirstDynamicCode());
                    }
                    else if (current >= 4 && prev1 == codec.ReadByte(current - 4))
                    {
                        codec.GetCodeTable().cbqj(codec.GetSecondDynamicCode());
                    }
                    else if (current >= 6 && prev1 == codec.ReadByte(current - 6))
                    {
                        codec.GetCodeTable().cbqj(codec.GetThirdDynamicCode());
                    }
                    else
                    {
                        codec.GetCodeTable().cbqj(prev1);
                    }
                }
            }

            writer.Flush();

            return stream.ToArray();
        }
    }

    /// <summary>
    /// Writes distance - 1 as `digits` three-bit groups, most significant first. For example,
    /// distance 100 with 3 digits gives 99, which splits into the groups 1, 4, 3.
    /// </summary>
    private static void EmitDistance(PrefixLinkMatcher codec, int distance, int digits)
    {
        int wincode1 = distance - 1;

        int sbits = (digits - 1) * 3;
        while (sbits >= 0)
        {
            int winLog1 = wincode1 >> sbits & 0x7;
            codec.GetFirstTable().cbqj(winLog1);

            sbits -= 3;
        }
    }

    private static void EmitLength(PrefixLinkMatcher codec, int nLenMatch, int nPos, int nWLog1)
    {
        // At distances of 512 or more the bias is 3 instead of 2. FindMatch drops length-2 matches
        // at those distances, so nSize never goes negative.
        int nSize = nLenMatch - (nPos >= 512 ? 3 : 2);
        int w;
        int sbits = BitHelper.aenm(nSize);
        // The empty loop leaves w as the smallest even number of at least 2 that is not below
        // sbits. Bits are then taken in pairs from bit w-1 down. Each pair forms a 3-bit value
        // whose top bit is set while more pairs follow. For example, with sbits 5, w is 6: the
        // head takes bits 5 and 4, and the loop takes bits 3-2 with the flag and bits 1-0 without
        // it.
        for (w = 2; w < sbits; w += 2)
        {
        }

        int winLog = 1 << w - 1;
        int winLog1 = sbits > 2 ? 2 : 0;
        if ((nSize & winLog) != 0)
        {
            winLog1 |= 1;
        }

        winLog >>= 1;
        winLog1 <<= 1;
        if ((nSize & winLog) != 0)
        {
            winLog1 |= 1;
        }

        winLog >>= 1;

        // The head pair shares one symbol with the distance digit count: 256, plus the pair value,
        // plus 8 per digit beyond the first. This keeps these symbols above the byte literals
        // 0-255.
        codec.GetCodeTable().cbqj((256 + winLog1) + ((nWLog1 - 1) * 8));

        for (w = sbits - 2; w >= 1; w -= 2)
        {
            winLog1 = w > 2 ? 2 : 0;
            if ((nSize & winLog) != 0)
            {
                winLog1 |= 1;
            }

            winLog >>= 1;
            winLog1 <<= 1;
            if ((nSize & winLog) != 0)
            {
                winLog1 |= 1;
            }

            winLog >>= 1;
            codec.GetSecondTable().cbqj(winLog1);
        }
    }

    private static MatchCandidate FindMatch(PrefixLinkMatcher codec, int position)
    {
        // nBitsUsed[k] holds the summed cbqk cost of the first k bytes at position. It is filled
        // lazily, up to 32 bytes, and shared across candidates.
        int[] nBitsUsed = new int[33];
        var sRes = new MatchCandidate();

        int visited = 0;
        int remaining = codec.GetBufferLength() - position;
        int measured = 0;
        if (remaining > 1)
        {
            // Candidates come from the chain keyed by the two bytes at position. After 16
            // candidates, ReplaceLink is called on the current pair and the search stops.
            int key = codec.ReadUInt16(position);
            LinkedNode lookupPrev = null;
            LinkedNode currLookup = codec.Links()[key];
            while (currLookup != null)
            {
                int candidatePos = currLookup.GetValue();
                int wlen = position - candidatePos;

                visited++;
                if (visited > 16 || wlen > int.MaxValue)
                {
                    codec.ReplaceLink(key, lookupPrev, currLookup);
                    break;
                }

                lookupPrev = currLookup;
                currLookup = currLookup.GetNext();

                int limit = Math.Min(remaining, position - candidatePos);
                if (limit < 2)
                {
                    continue;
                }

                // Comparison starts at offset 2, so the first two bytes are treated as equal. The
                // stored distance then becomes the gap after the candidate's match: for example,
                // position 100, candidate 90 and length 5 give 6.
                int nMatchLen = codec.CountMatchingBytes(candidatePos + 2, position + 2, limit - 2) + 2;

                wlen = wlen - nMatchLen + 1;

                if (wlen > codec.GetMaxCodeValue())
                {
                    continue;
                }

                if (nMatchLen == 2 && wlen >= 512)
                {
                    continue;
                }

                // A candidate is kept if it is longer or no farther than the best so far, or if it
                // is longer than best length - 2 and lies within 8 times the best distance (or
                // within 16 times when at least as long).
                if (!(nMatchLen > sRes.afor() || wlen <= sRes.afos() ||
                    nMatchLen > sRes.afor() - 2 &&
                    (wlen <= sRes.afos() << 3 || nMatchLen >= sRes.afor() && wlen <= sRes.afos() << 4)))
                {
                    continue;
                }

                int icRes;
                if (nMatchLen > measured)
                {
                    // Past 32 bytes, the cost is extrapolated from the 32-byte average. For
                    // example, a 32-byte sum of 256 at length 40 gives 256 + 8 * 8 = 320.
                    int upTo = (nMatchLen > 32) ? 32 : nMatchLen;
                    for (int w = measured; w < upTo; ++w)
                    {
                        icRes = codec.GetCodeTable().cbqk(codec.ReadByte(position + w));
                        nBitsUsed[w + 1] = nBitsUsed[w] + icRes;
                    }

                    measured = upTo;

                    if (nMatchLen > 32)
                    {
                        icRes = nBitsUsed[32];
                        icRes += icRes / 32 * (nMatchLen - 32);
                    }
                    else
                    {
                        icRes = nBitsUsed[nMatchLen];
                    }
                }
                else
                {
                    icRes = nBitsUsed[nMatchLen];
                }

                // The literal cost bounds the gain, so hopeless candidates are dropped before any
                // table lookups. Only a strictly larger gain replaces the best, which keeps the
                // earlier candidate on ties.
                if (icRes <= sRes.afot())
                {
                    continue;
                }

                int size2 = GetDistanceDigits(wlen);
                int icRes2 = LengthCost(codec, nMatchLen, wlen, size2);
                if (icRes - icRes2 - (size2 << 16) <= sRes.afot())
                {
                    continue;
                }

                icRes2 += DistanceCost(codec, wlen, size2);
                int icRes1 = icRes - icRes2;
                if (icRes1 <= sRes.afot())
                {
                    continue;
                }

                sRes.afot(icRes1);
                sRes.afor(nMatchLen);
                sRes.afos(wlen);
                sRes.afou(icRes2);
            }
        }

        return sRes;
    }

    private static int DistanceCost(PrefixLinkMatcher codec, int distance, int digits)
    {
        int winCode = distance - 1;
        int lWinCode = (digits - 1) * 3;

        int lRank = 0;
        int sbits;
        for (sbits = lWinCode; sbits >= 0; sbits -= 3)
        {
            int winLog1 = (winCode >> sbits) & 0x7;
            lRank += codec.GetFirstTable().cbqk(winLog1);
        }

        return lRank;
    }

    private static int GetDistanceDigits(int nPos)
    {
        // Rounds the aenm result up to whole three-bit groups, so 7 gives 3 and 6 gives 2.
        int lNumBits = BitHelper.aenm(nPos - 1);
        int lNumBytes3 = ((lNumBits + 3 - 1) / 3);
        return lNumBytes3;
    }

    private static int LengthCost(PrefixLinkMatcher codec, int nLenMatch, int nPos, int nWLog1)
    {
        // Uses the same pair layout as EmitLength but sums cbqk costs instead of emitting.
        int nSize = nLenMatch - (nPos >= 512 ? 3 : 2);
        int w;
        int sbits = BitHelper.aenm(nSize);
        for (w = 2; w < sbits; w += 2)
        { }

        int winLog = 1 << w - 1;
        int winLog1 = sbits > 2 ? 2 : 0;
        if ((nSize & winLog) != 0)
        {
            winLog1 |= 1;
        }

        winLog >>= 1;
        winLog1 <<= 1;
        if ((nSize & winLog) != 0)
        {
            winLog1 |= 1;
        }

        winLog >>= 1;

        int lWinCode = codec.GetCodeTable().cbqk((256 + winLog1) + ((nWLog1 - 1) * 8));

        for (w = sbits - 2; w >= 1; w -= 2)
        {
            winLog1 = w > 2 ? 2 : 0;
            if ((nSize & winLog) != 0)
            {
                winLog1 |= 1;
            }

            winLog >>= 1;
            winLog1 <<= 1;
            if ((nSize & winLog) != 0)
            {
                winLog1 |= 1;
            }

            winLog >>= 1;
            lWinCode += codec.GetSecondTable().cbqk(winLog1);
        }

        return lWinCode;
    }

    private static MatchCandidate FindBestMatch(PrefixLinkMatcher codec, int position)
    {
        MatchCandidate best = FindMatch(codec, position);
        int start = position;
        position++;
        // Start is linked only after its own search, so it cannot match itself, but the search at
        // start + 1 can use it.
        codec.LinkPosition(start);
        if (best.afot() <= 0)
        {
            return best;
        }

        MatchCandidate next = FindMatch(codec, position);
        int literal = codec.ReadByte(start);
        int literalCost = codec.GetCodeTable().cbqk(literal);
        // Lazy step: when the next position gains at least as much and afov exceeds the per-byte
        // average of a literal plus that next match, the current match is dropped in favour of a
        // literal.
        if (next.afot() >= best.afot() && best.afov() > (next.afov() * next.afor() + literalCost) / (next.afor() + 1))
        {
            best.afor(0);
        }
        else if (best.afor() > 3)
        {
            // Shortening the match by one byte keeps the same source, so the length drops by 1 and
            // the stored distance rises by 1. This is done when the costs of the shorter match
            // plus its follower average lower per byte.
            next = FindMatch(codec, start + best.afor());
            if (next.afor() >= 2)
            {
                MatchCandidate shorter = FindMatch(codec, start + best.afor() - 1);
                if (shorter.afor() > next.afor() && shorter.afov() < next.afov())
                {
                    int digits = GetDistanceDigits(best.afos() + 1);
                    int lengthCost = LengthCost(codec, best.afor() - 1, best.afos() + 1, digits);
                    int distanceCost = DistanceCost(codec, best.afos() + 1, digits);
                    int shorterCost = lengthCost + distanceCost;
                    shorterCost += shorter.afov() * shorter.afor();
                    if ((best.afov() * best.afor() + next.afov() * next.afor()) / (best.afor() + next.afor()) > shorterCost / (best.afor() - 1 + shorter.afor()))
                    {
                        best.afor(best.afor() - 1);
                        best.afos(best.afos() + 1);
                    }
                }
            }
        }

        // A length-2 match becomes a literal when a repeat code plus one literal costs less than
        // twice afov.
        if (best.afor() == 2)
        {
            if (start >= 2 && codec.ReadByte(start) == codec.ReadByte(start - 2))
            {
                int repeatCost = codec.GetCodeTable().cbqk(codec.GetFirstDynamicCode());
                if (best.afov() * 2 > repeatCost + codec.GetCodeTable().cbqk(codec.ReadByte(start + 1)))
                {
                    best.afor(0);
                }
            }
            else if (start >= 1 && start + 1 < codec.GetBufferLength() && codec.ReadByte(start + 1) == codec.ReadByte(start - 1))
            {
                int repeatCost = codec.GetCodeTable().cbqk(codec.GetFirstDynamicCode());
                if (best.afov() * 2 > literalCost + repeatCost)
                {
                    best.afor(0);
                }
            }
        }

        return best;
    }

    private sealed partial class MatchCandidate
    {
        private int length;
        private int distance;
        private int gain;
        private int cost;
    }
}
