/// <summary>
/// Builds pixel encodings as node lists of literals, colour-cache slot references and (offset,
/// length) copies, and scores them. TryEncodeFirst searches the shared hash chain with greedy
/// matching plus a one-step lazy check. CheckSecond uses only runs that copy the left neighbour or
/// the row above. CheckSpecial turns literals into cache references, and MeasureCost fills a
/// ColorModel2 histogram to give a list a cost. EncodeFromLengths rebuilds a list from per-step
/// lengths in the start and count form that TraceBackwards produces. Each method advances a pixel
/// position alongside the nodes, so cache contents follow pixel order.
/// </summary>
internal sealed class LzhCodec : EncoderBase
{
    protected override bool TryEncodeFirst(EncoderBase.EncodingContext context, int cacheBits, bool fastMode, NodeList3 output)
    {
        int position, index, length;
        IntHashTable cache;
        bool useCache;
        int offset, literalBudget, maxLength;

        bool ownsCache = false;
        // A positive cacheBits enables the colour cache. Otherwise a zero-bit table is passed to
        // output.Add with useCache false.
        useCache = cacheBits > 0;
        int bias = ComputeBias(context.Quality, fastMode);
        int window = ClampScale(context.Quality, context.Width);
        // The literal budget starts at 32 and resets to 8 after each match. Once it reaches zero,
        // each literal step emits two pixels.
        literalBudget = 32;
        if (useCache) {
            ownsCache = true;
            cache = new IntHashTable(cacheBits);
        } else {
            cache = new IntHashTable(0);
        }
        // Both the node list and the hash chain are reset before encoding, so the search begins
        // with no history.
        output.Reset();
        context.HashChain.Reset();
        // The main loop stops two pixels before the end. The tail loop below emits the remaining
        // pixels as literals.
        for (position = 0; position < context.PixelCount - 2;) {
            offset = 0;
            length = 0;
            maxLength = ClampLimit(context.PixelCount - position);
            context.HashChain.FindMatch(position, context.Pixels, maxLength, window, bias, out offset, out length);
            // A match is taken when its length is at least 3, or exactly 2 with an offset of at
            // most 512; e.g. length 2 at offset 600 becomes a literal.
            if (length > 2 || length == 2 && offset <= 512) {
                literalBudget = 8;
                context.HashChain.Add(context.Pixels, position);
                int nextLength, limit;
                // When the match is shorter than a quarter of maxLength and fastMode is off, the
                // next position is tried. A match there that is at least 2 longer wins, and the
                // current pixel is emitted as a literal; e.g. length 3 loses to 5 but not to 4.
                if (length < (maxLength >> 2) && !fastMode) {
                    int nextOffset = 0;
                    nextLength = 0;

                    context.HashChain.FindMatch(position + 1, context.Pixels, maxLength - 1, window, bias, out nextOffset, out nextLength);

                    if (nextLength > length + 1) {
                        output.Add(context.Pixels[position], useCache, cache);
                        position++;

                        length = nextLength;
                        offset = nextOffset;
                    }
                }
                output.Append(new Variant2(offset, (short)length));

                // Copied pixels also enter the colour cache, so later literals can hit them.
                if (useCache) {
                    index = 0;
                    for (; index < length; index++)
                        cache.Insert(context.Pixels[position + index]);
                }

                // Positions inside the match are indexed only when the offset is 3 or more and is
                // not exactly one row. From index 2, every second position is added until 8 before
                // the limit, then every position. The limit keeps indexing off the last pixel.
                if (offset >= 3 && offset != context.Width) {
                    limit = length < context.PixelCount - 1 - position ? length : context.PixelCount - 1 - position;

                    index = 2;
                    for (; index < limit - 8; index += 2)
                        context.HashChain.Add(context.Pixels, position + index);
                    for (; index < limit; index++)
                        context.HashChain.Add(context.Pixels, position + index);
                }

                position += length;
            } else {
                output.Add(context.Pixels[position], useCache, cache);

                context.HashChain.Add(context.Pixels, position);
                position++;

                literalBudget--;
                // With the budget exhausted, the next pixel is also emitted as a literal and
                // indexed, without a match search at it.
                if (literalBudget <= 0) {
                    output.Add(context.Pixels[position], useCache, cache);
                    context.HashChain.Add(context.Pixels, position);
                    position++;
                }
            }
        }

        for (; position < context.PixelCount; position++)
            output.Add(context.Pixels[position], useCache, cache);

        // Only a table created from a positive cacheBits is cleared here.
        if (ownsCache)
            cache.Clear();

        return true;
    }
    protected override bool CheckSecond(EncoderBase.EncodingContext context, NodeList3 output)
    {
        int position;
        int aboveLength;

        // The cache size comes from context.GetPosition(), and zero disables the cache.
        bool useCache = context.GetPosition() > 0;
        IntHashTable cache = new IntHashTable(context.GetPosition());

        output.Reset();
        // Pixel 0 has no left or upper neighbour, so it is always a literal.
        output.Add(context.Pixels[0], useCache, cache);

        position = 1;
        while (position < context.PixelCount) {
            int leftLength, index;
            int maxLength = ClampLimit(context.PixelCount - position);
            int minLength = 4;

            // Counts the run against the left pixel; e.g. pixels 5,5,5,5,7 at position 1 give
            // leftLength 3. The first row has no row above, so aboveLength is 0 there.
            leftLength = CountMatch(context.Pixels, position, context.Pixels, (position - 1), 0, maxLength);

            aboveLength = position < context.Width ? 0 : CountMatch(context.Pixels, position, context.Pixels, (position - context.Width), 0, maxLength);

            // Ties favour the left copy at distance 1 over the row-above copy at distance Width.
            // Runs shorter than 4 fall back to a single literal.
            if (leftLength >= aboveLength && leftLength >= minLength) {
                output.Append(new Variant2(1, (short)leftLength));
                position += leftLength;
            } else if (aboveLength >= minLength) {
                output.Append(new Variant2(context.Width, (short)aboveLength));
                if (useCache) {
                    for (index = 0; index < aboveLength; index++)
                        cache.Insert(context.Pixels[position + index]);
                }
                position += aboveLength;
            } else {
                output.Add(context.Pixels[position], useCache, cache);
                position++;
            }
        }

        if (useCache) {
            cache.Clear();
        }
        return true;
    }
    protected override double MeasureCost(EncoderBase.EncodingContext context, int cacheBits, NodeList3 nodes)
    {
        bool useCache = cacheBits > 0;
        PageEnumerator cursor = new PageEnumerator(nodes);
        ColorModel2 model = new ColorModel2(cacheBits);
        IntHashTable cache;
        if (useCache)
            cache = new IntHashTable(cacheBits);
        else
            cache = new IntHashTable(0);

        // Without a cache, each node is counted by the model as a whole symbol.
        if (!useCache) {
            while (cursor.MoveNext()) {
                model.RecordSymbol(cursor.GetCurrent());
                cursor.Advance();
            }
        } else {
            int pixel;
            int position = 0;
            while (cursor.MoveNext()) {
                Variant2 node = cursor.GetCurrent();

                // A literal that hits its hash slot counts palette index 280+slot. A miss stores
                // the pixel and counts its bytes, low to high, in the green, palette, red and blue
                // histograms.
                if (node.IsLongKind()) {
                    pixel = context.Pixels[position++];
                    long slot = cache.HashSlot(pixel);
                    if (cache.GetAt(slot) == pixel) {
                        model.GetPaletteCounts()[280 + slot]++;
                    } else {
                        cache.SetAt(slot, pixel);
                        model.GetGreenCounts()[255 & pixel]++;
                        model.GetPaletteCounts()[(pixel >> 8) & 255]++;
                        model.GetRedCounts()[(pixel >> 16) & 255]++;
                        model.GetBlueCounts()[(byte)(pixel >> 24)]++;
                    }
                } else {
                    // A copy counts its length code at palette index 256+code and its distance
                    // code in the hue histogram. Every copied pixel then enters the cache, so
                    // later literal lookups see it.
                    int remaining = node.GetExtra();

                    int code;
                    int extraBits;
                    IndexMath.GetIndexAndLevel(remaining, out code, out extraBits);

                    model.GetPaletteCounts()[256 + code]++;
                    IndexMath.GetIndexAndLevel(node.PeekValue(), out code, out extraBits);
                    model.GetHueCounts()[code]++;

                    int left;
                    do {
                        cache.Insert(context.Pixels[position++]);
                        left = remaining - 1;
                        remaining = left;
                    } while (left != 0);
                }
                cursor.Advance();
            }
        }
        // Each cache bit adds 4 to the estimate; e.g. cacheBits 10 adds 40.
        return model.GetTotalEstimate() + 4.0 * cacheBits;
    }

    /// <summary>
    /// Rewrites the node list in place, replacing each literal already in the cache with a node
    /// that holds its cache slot. Cache misses and copied pixels are inserted in pixel order.
    /// </summary>
    protected override bool CheckSpecial(EncoderBase.EncodingContext context, NodeList3 nodes)
    {
        int position = 0;
        IntHashTable cache = new IntHashTable(context.GetPosition());
        PageEnumerator cursor = new PageEnumerator(nodes);

        while (cursor.MoveNext()) {
            Variant2 node = cursor.GetCurrent();

            if (node.IsLongKind()) {
                int value = node.GetValue();

                if (cache.Contains(value)) {
                    int slot = (int)cache.HashSlot(value);
                    cursor.SetCurrent(new Variant2(slot));
                } else {
                    cache.Insert(value);
                }

                // The position advances by one per literal and by the copy length per copy, which
                // keeps it aligned with context.Pixels.
                position++;
            } else {
                for (int index = 0; index < node.GetExtra(); index++)
                    cache.Insert(context.Pixels[position++]);
            }

            cursor.Advance();
        }
        cache.Clear();
        return true;
    }

    /// <summary>
    /// Rebuilds the node list from one length per step, lengths[start] through
    /// lengths[start+count-1]. A length of 1 emits one pixel, and any other length emits a copy of
    /// exactly that length found by FindMatchOfLength.
    /// </summary>
    private bool EncodeFromLengths(EncoderBase.EncodingContext context, global::System.Collections.Generic.IList<short> lengths, int start, int count, NodeList3 output)
    {
        int position, index, length;
        IntHashTable cache;
        bool useCache = context.GetPosition() > 0;

        position = 0;
        int step;
        Variant2 node;

        int window = ClampScale(context.Quality, context.Width);
        cache = null;

        if (useCache) {
            cache = new IntHashTable(context.GetPosition());
        }

        output.Reset();
        context.HashChain.Reset();

        for (step = 0; step < count; step++) {
            int offset = 0;
            length = lengths[start + step];
            if (length != 1) {
                context.HashChain.FindMatchOfLength(position, context.Pixels, length, window, out offset);
                output.Append(new Variant2(offset, (short)length));

                if (useCache) {
                    index = 0;
                    for (; index < length; index++) {
                        cache.Insert(context.Pixels[position + index]);
                    }
                }

                // Every position in the copy is indexed, not every second one as in
                // TryEncodeFirst, and the cap keeps indexing off the last pixel.
                int limit = length < context.PixelCount - 1 - position ? length : context.PixelCount - 1 - position;

                index = 0;
                for (; index < limit; index++)
                    context.HashChain.Add(context.Pixels, position + index);
                position += length;
            } else {
                // A pixel already in the cache becomes a cache-slot node. Otherwise it is inserted
                // and emitted as a literal.
                if (useCache && cache.Contains(context.Pixels[position])) {
                    node = new Variant2((int)cache.HashSlot(context.Pixels[position]));
                } else {
                    if (useCache) cache.Insert(context.Pixels[position]);
                    node = new Variant2((long)context.Pixels[position]);
                }

                output.Append(node);

                // The last pixel is never added to the hash chain.
                if (position + 1 < context.PixelCount) context.HashChain.Add(context.Pixels, position);

                position++;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns 0 at once if the entries at checkOffset differ. Otherwise it counts equal entries
    /// from both starts, up to maxLength. Overlapping ranges of one list therefore measure a
    /// repeated run.
    /// </summary>
    private int CountMatch(global::System.Collections.Generic.IList<int> first, int firstStart, global::System.Collections.Generic.IList<int> second, int secondStart, int checkOffset, int maxLength)
    {
        int length = 0;
        if (first[firstStart + checkOffset] != second[secondStart + checkOffset])
            return 0;
        while (length < maxLength && first[firstStart + length] == second[secondStart + length])
            length++;
        return length;
    }

    /// <summary>
    /// Reads lengths[i] as the step that ends at pixel i and walks back from the end, packing the
    /// chosen steps in order at the tail of lengths. Each length must be at least 1. Writes stay at
    /// or above the entry just read; e.g. size 5 with lengths[4]=3 and lengths[1]=2 gives start 3,
    /// count 2 and entries 2,3.
    /// </summary>
    private void TraceBackwards(global::System.Collections.Generic.IList<short> lengths, int size, out int start, out int count)
    {
        int target = size;
        int index = size - 1;

        while (index >= 0) {
            short length = lengths[index];
            target--;
            lengths[target] = length;
            index -= length;
        }
        start = target;
        count = size - target;
    }
}
