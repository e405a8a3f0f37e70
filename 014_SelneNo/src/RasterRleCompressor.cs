/*
 * Builds and prices LZ token streams over a packed-pixel image. EncodeReferences matches through
 * the context's hash chain with a one-step lazy check. TryCheckSecondary tries only distance 1 and
 * one row up. EmitPath replays a list of step lengths laid out by TraceBackPath. ApplyColorCache
 * and MeasureCost walk a finished stream in pixel order and keep a colour hash in step with it.
 * The three builders reset the shared token list, and all but TryCheckSecondary also reset the
 * hash chain, so each starts from empty.
 */
using System.Collections.Generic;

internal sealed class RasterRleCompressor : ScaleEncoderBase
{
    protected override bool EncodeReferences(EncodeContext context, int cacheBits, bool lowEffort, BlockList2 tokens)
    {
        bool useCache = cacheBits > 0;
        int maxChain = EstimateOverhead(context.Quality, lowEffort);
        int window = ClampScale(context.Quality, context.Width);
        // literalBudget starts at 32 and drops to 8 after each match. Once it reaches 0, every
        // unmatched step emits two literals and inserts the second into the chain, until the next
        // match resets it.
        int literalBudget = 32;
        IntHashTable cache;
        if (useCache)
        {
            cache = new IntHashTable(cacheBits);
        }
        else
        {
            cache = new IntHashTable(0);
        }

        tokens.Reset();
        context.HashChain.Reset();
        int position = 0;
        // The loop stops two pixels short of the end, and the tail loop emits the rest as
        // literals; with Length 10, positions 8 and 9 go out there.
        while (position < context.Length - 2)
        {
            int distance = 0;
            int length = 0;
            int maxLength = ClampLimit(context.Length - position);
            context.HashChain.FindMatch(position, context.Partitions, maxLength, window, maxChain, out distance, out length);
            // A length-2 match is kept only when its distance is at most 512. Lengths 0 and 1
            // always take the literal branch.
            if (length > 2 || (length == 2 && distance <= 512))
            {
                literalBudget = 8;
                context.HashChain.Insert(context.Partitions, position);
                // When the match is under a quarter of maxLength and lowEffort is off, the match
                // one pixel later is also tried. If that one is at least two longer, the current
                // pixel goes out as a literal and the later match is used instead. For example,
                // length 3 here and 6 at position+1 gives a literal, then a length-6 reference.
                if (length < (maxLength >> 2) && !lowEffort)
                {
                    int nextDistance = 0;
                    int nextLength = 0;
                    context.HashChain.FindMatch(position + 1, context.Partitions, maxLength - 1, window, maxChain, out nextDistance, out nextLength);
                    if (nextLength > length + 1)
                    {
                        tokens.AddValue(context.Partitions[position], useCache, cache);
                        position++;
                        length = nextLength;
                        distance = nextDistance;
                    }
                }

                tokens.Append(new LzToken(distance, (short)length));
                if (useCache)
                {
                    for (int i = 0; i < length; i++)
                    {
                        cache.Add(context.Partitions[position + i]);
                    }
                }

                // Pixels inside the match are hashed only for distances of 3 or more that differ
                // from Width. Insertion starts at offset 2, takes every second position until 8
                // from the end, then every position. end keeps position + i below Length - 1.
                if (distance >= 3 && distance != context.Width)
                {
                    int end = length < context.Length - 1 - position ? length : context.Length - 1 - position;
                    int i = 2;
                    for (; i < end - 8; i += 2)
                    {
                        context.HashChain.Insert(context.Partitions, position + i);
                    }

                    for (; i < end; i++)
                    {
                        context.HashChain.Insert(context.Partitions, position + i);
                    }
                }

                position += length;
            }
            else
            {
                tokens.AddValue(context.Partitions[position], useCache, cache);
                context.HashChain.Skip(context.Pixels, position);
                position++;
                literalBudget--;
                if (literalBudget <= 0)
                {
                    tokens.AddValue(context.Partitions[position], useCache, cache);
                    context.HashChain.Insert(context.Partitions, position);
                    position++;
                }
            }
        }

        for (; position < context.Length; position++)
        {
            tokens.AddValue(context.Partitions[position], useCache, cache);
        }

        if (useCache)
        {
            cache.Clear();
        }

        return true;
    }

    /// <summary>
    /// Alternative pass that only compares against the previous pixel (distance 1) and the pixel
    /// above (distance Width); the first pixel is always a literal and rowLength is 0 on the first
    /// row.
    /// </summary>
    protected override bool TryCheckSecondary(EncodeContext context, BlockList2 tokens)
    {
        bool useCache = context.GetLevel() > 0;
        IntHashTable cache = new IntHashTable(context.GetLevel());
        tokens.Reset();
        tokens.AddValue(context.Pixels[0], useCache, cache);
        int position = 1;
        while (position < context.Length)
        {
            int maxLength = ClampLimit(context.Length - position);
            int minLength = 4;
            int runLength = MatchLength(context.Pixels, position, context.Pixels, position - 1, 0, maxLength);
            int rowLength = position < context.Width ? 0 : MatchLength(context.Pixels, position, context.Pixels, position - context.Width, 0, maxLength);
            // Ties go to the run, and either reference needs at least 4 pixels. For [5,5,5,5,5,7]
            // at position 1 with maxLength at least 4, the result is a run of 4 at distance 1.
            if (runLength >= rowLength && runLength >= minLength)
            {
                tokens.Append(new LzToken(1, (short)runLength));
                position += runLength;
            }
            else if (rowLength >= minLength)
            {
                tokens.Append(new LzToken(context.Width, (short)rowLength));
                if (useCache)
                {
                    for (int i = 0; i < rowLength; i++)
                    {
                        cache.Add(context.Pixels[position + i]);
                    }
                }

                position += rowLength;
            }
            else
            {
                tokens.AddValue(context.Pixels[position], useCache, cache);
                position++;
            }
        }

        if (useCache)
        {
            cache.Clear();
        }

        return true;
    }

    /// <summary>
    /// Estimates the coded size from symbol histograms, plus 4 bits per cache bit; cacheBits 10
    /// adds 40.
    /// </summary>
    protected override double MeasureCost(EncodeContext context, int cacheBits, BlockList2 tokens)
    {
        bool useCache = cacheBits > 0;
        LayerEnumerator enumerator = new LayerEnumerator(tokens);
        EntropyHistogram histogram = new EntropyHistogram(cacheBits);
        IntHashTable cache;
        if (useCache)
        {
            cache = new IntHashTable(cacheBits);
        }
        else
        {
            cache = new IntHashTable(0);
        }

        if (!useCache)
        {
            while (enumerator.TryAdvance())
            {
                histogram.RecordCommand(enumerator.GetCurrentItem());
                enumerator.Advance();
            }
        }
        else
        {
            // pixelIndex moves by one per direct value and by the length per reference, so it
            // stays on the pixel each token covers.
            int pixelIndex = 0;
            while (enumerator.TryAdvance())
            {
                LzToken token = enumerator.GetCurrentItem();
                if (token.IsDirectValue())
                {
                    int argb = context.Pixels[pixelIndex++];
                    long slot = cache.ComputeIndex(argb);
                    // A hit costs a single green symbol at 280 + slot instead of four channel
                    // symbols. A miss stores the colour in that slot.
                    if (cache.GetSlot(slot) == argb)
                    {
                        histogram.GreenCounts()[280L + slot]++;
                    }
                    else
                    {
                        cache.SetSlot(slot, argb);
                        histogram.BlueCounts()[argb & 255]++;
                        histogram.GreenCounts()[(argb >> 8) & 255]++;
                        histogram.RedCounts()[(argb >> 16) & 255]++;
                        // The byte cast keeps the index in 0..255. Because argb >> 24 is an
                        // arithmetic shift, alpha 0xFF would give -1 without it.
                        histogram.AlphaCounts()[(byte)(argb >> 24)]++;
                    }
                }
                else
                {
                    // Any token that is not a direct value is priced as a reference: its length
                    // code goes to green at 256 + code and its offset code to the distance
                    // histogram. The do-while needs a count of at least 1.
                    int length = token.GetCount();
                    int code;
                    int extraBits;
                    Jpeg2000Helpers.GetCodePairParts(length, out code, out extraBits);
                    histogram.GreenCounts()[256 + code]++;
                    Jpeg2000Helpers.GetCodePairParts(token.GetOffset(), out code, out extraBits);
                    histogram.DistanceCounts()[code]++;
                    do
                    {
                        cache.Add(context.Pixels[pixelIndex++]);
                    }
                    while (--length != 0);
                }

                enumerator.Advance();
            }
        }

        return histogram.EstimateBits() + 4d * cacheBits;
    }

    /// <summary>
    /// Turns a direct value whose colour is already cached into a kind-1 token holding the cache
    /// index. A first occurrence stays direct and is added to the cache, so the second occurrence
    /// is the first to become an index. References only feed their covered pixels into the cache.
    /// </summary>
    protected override bool ApplyColorCache(EncodeContext context, BlockList2 tokens)
    {
        int pixelIndex = 0;
        IntHashTable cache = new IntHashTable(context.GetLevel());
        LayerEnumerator enumerator = new LayerEnumerator(tokens);
        while (enumerator.TryAdvance())
        {
            LzToken token = enumerator.GetCurrentItem();
            if (token.IsDirectValue())
            {
                int argb = token.GetValue();
                if (cache.Contains(argb))
                {
                    int index = (int)cache.ComputeIndex(argb);
                    enumerator.SetCurrentItem(new LzToken(index));
                }
                else
                {
                    cache.Add(argb);
                }

                pixelIndex++;
            }
            else
            {
                for (int i = 0; i < token.GetCount(); i++)
                {
                    cache.Add(context.Pixels[pixelIndex++]);
                }
            }

            enumerator.Advance();
        }

        cache.Clear();
        return true;
    }

    /// <summary>
    /// Rebuilds tokens from lengths[start .. start+count). A length of 1 becomes a literal or cache
    /// index; any other length becomes a reference whose distance comes from FindDistance within
    /// the window.
    /// </summary>
    private bool EmitPath(EncodeContext context, IList<short> lengths, int start, int count, BlockList2 tokens)
    {
        bool useCache = context.GetLevel() > 0;
        int position = 0;
        int window = ClampScale(context.Quality, context.Width);
        IntHashTable cache = null;
        if (useCache)
        {
            cache = new IntHashTable(context.GetLevel());
        }

        tokens.Reset();
        context.HashChain.Reset();
        for (int i = 0; i < count; i++)
        {
            int length = lengths[start + i];
            if (length != 1)
            {
                int distance = 0;
                context.HashChain.FindDistance(position, context.Pixels, length, window, out distance);
                tokens.Append(new LzToken(distance, (short)length));
                if (useCache)
                {
                    for (int j = 0; j < length; j++)
                    {
                        cache.Add(context.Pixels[position + j]);
                    }
                }

                {
                    // The covered positions are added to the hash chain, with or without a cache,
                    // capped at Length - 1.
                    int end = length < context.Length - 1 - position ? length : context.Length - 1 - position;
                    for (int j = 0; j < end; j++)
                    {
                        context.HashChain.Skip(context.Pixels, position + j);
                    }
                }

                position += length;
            }
            else
            {
                LzToken token;
                // The cache is checked before adding, so a colour becomes an index only on a later
                // occurrence. Without a cache, every length-1 step is a direct value.
                if (useCache && cache.Contains(context.Pixels[position]))
                {
                    token = new LzToken((int)cache.ComputeIndex(context.Pixels[position]));
                }
                else
                {
                    if (useCache)
                    {
                        cache.Add(context.Pixels[position]);
                    }

                    token = new LzToken((long)context.Pixels[position]);
                }

                tokens.Append(token);
                // The last pixel is not passed to Skip, which matches the Length - 1 cap used for
                // references.
                if (position + 1 < context.Length)
                {
                    context.HashChain.Skip(context.Pixels, position);
                }

                position++;
            }
        }

        return true;
    }

    /// <summary>
    /// Counts equal elements from the two starts, up to maxLength. The element at offset is checked
    /// first, so a mismatch there returns 0 at once. The ranges may overlap, as for a run at
    /// distance 1.
    /// </summary>
    private int MatchLength(IList<int> first, int firstStart, IList<int> second, int secondStart, int offset, int maxLength)
    {
        if (first[firstStart + offset] != second[secondStart + offset])
        {
            return 0;
        }

        int length = 0;
        while (length < maxLength && first[firstStart + length] == second[secondStart + length])
        {
            length++;
        }

        return length;
    }

    /// <summary>
    /// Walks a best-path table backwards, where lengths[i] is the step ending at pixel i, and packs
    /// the chosen steps in forward order at the tail of the same list. For end 5 with lengths[4]=2,
    /// lengths[2]=1 and lengths[1]=2, this leaves [2,1,2] at indexes 2..4, so start is 2 and count
    /// is 3. Writing never overtakes reading, because writeIndex drops by 1 and readIndex by at
    /// least 1. A length of 0 would loop forever.
    /// </summary>
    private void TraceBackPath(IList<short> lengths, int end, out int start, out int count)
    {
        int writeIndex = end;
        int readIndex = end - 1;
        while (readIndex >= 0)
        {
            short length = lengths[readIndex];
            writeIndex--;
            lengths[writeIndex] = length;
            readIndex -= length;
        }

        start = writeIndex;
        count = end - writeIndex;
    }
}
