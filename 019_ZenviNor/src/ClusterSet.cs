/// <summary>
/// Keeps an array of ColorModel2 models whose first Count entries are live, and shrinks that live
/// prefix by merging models, typically when a cost comparison favors the merge. Tokens are first
/// spread into per-tile models by grid position. The set can then be reduced by score buckets, by
/// random pair trials, or by a greedy heap of best pairs, and source models can be reassigned to
/// the nearest surviving model. Merging methods build candidates in a spare ColorModel2 passed in,
/// and some return the spare they end with so one scratch model can be threaded through calls.
/// Survivors stay packed at the front, and slots past Count may be null.
/// </summary>
internal sealed class ClusterSet {
    private int capacity;
    /// <summary>
    /// count is the length of the live prefix of clusters; every assignment after the constructor
    /// keeps or lowers it.
    /// </summary>
    private int count;
    private ColorModel2[] clusters;
    /// <summary>
    /// Starts with all size slots live, each a fresh ColorModel2 built from the same cacheBits.
    /// </summary>
    public ClusterSet(int size, int cacheBits) {
        SetCount(size);
        capacity = size;
        SetClusters(new ColorModel2[size]);
        for (int index = 0; index < Clusters().Length; index++) {
            Clusters()[index] = new ColorModel2(cacheBits);
        }
    }
    public int Count() {
        return count;
    }
    private void SetCount(int value) {
        count = value;
    }
    public ColorModel2[] Clusters() {
        return clusters;
    }
    public void SetClusters(ColorModel2[] value) {
        clusters = value;
    }
    /// <summary>
    /// Treats the tokens as a row-major walk over a grid width cells wide and records each token in
    /// the model of the square tile, 2^bits cells on a side, where the token starts.
    /// </summary>
    public void FillClusters(int width, int bits, NodeList3 tokens) {
        int x = 0;
        int y = 0;
        PageEnumerator enumerator;
        Variant2 token;
        int columns = IndexMath.CeilDivideByPowerOfTwo(width, bits);
        enumerator = new PageEnumerator(tokens);
        while (enumerator.MoveNext()) {
            token = enumerator.GetCurrent();
            // With width 10 and bits 2 there are 3 tile columns, so a token at x=9, y=5 goes to
            // (5>>2)*3 + (9>>2) = 5.
            int index = (y >> bits) * columns + (x >> bits);
            Clusters()[index].RecordSymbol(token);
            // x moves on by the token's GetExtra value and wraps into the next rows; a value
            // larger than width skips several rows.
            x += token.GetExtra();
            while (x >= width) {
                x -= width;
                y++;
            }
            enumerator.Advance();
        }
    }
    /// <summary>
    /// Shrinks the set by trying random pairs and committing the best cost-lowering merge of each
    /// round, stopping at minSize, after the round budget, or after too many rounds without a
    /// merge; current and best are the two spare models it alternates between, and the final spare
    /// is returned.
    /// </summary>
    public ColorModel2 RelocateCluster(ColorModel2 current, ColorModel2 best, int quality, int minSize) {
        int size;
        int seed = 0;
        int iteration, bestFirst, bestSecond, attempt;
        long first;
        int failures = 0;
        size = Count();
        double bestDiff;
        long second;
        ColorModel2 swap;
        int outerIterations, pairCount, step;
        double diff;
        // Rounds grow with quality: below 25 there are 2 per model, and at quality 75 there are 2
        // + 50/8 = 8, so 10 models give 80 rounds and maxFailures 40.
        int multiplier = quality < 25 ? 2 : 2 + (quality - 25) / 8;
        outerIterations = size * multiplier;
        pairCount = size / 2;
        int maxFailures = outerIterations / 2;
        // After the increment the loop runs only while size exceeds the caller's minSize.
        minSize++;
        for (iteration = 0; iteration < outerIterations && size >= minSize; iteration++) {
            bestDiff = 0d;
            bestFirst = -1;
            bestSecond = 1;
            // pairCount is fixed from the starting size, so each round tries size/2 pairs of the
            // original count, capped by the current size.
            int tries = pairCount < size ? pairCount : size;
            // seed starts at 0 and NextRandom maps 0 to 1, so the first draw is 1, then 16807, and
            // so on, making the pair sequence repeatable.
            seed += iteration;
            for (attempt = 0; attempt < tries; attempt++) {
                seed = (int)NextRandom(seed);
                // Masking to 32 bits reads the seed as unsigned, so the modulo never gives a
                // negative index.
                first = (4294967295L & seed) % size;
                step = (attempt & 7) + 1;
                // Attempts with attempt % 8 equal to 0 or 1 pair with the models two and three
                // slots ahead; the rest draw a random offset. A random draw first comes at the
                // third try, which needs pairCount of at least 3, so size is then at least 6 and
                // size - 1 is never zero.
                long offset = step < 3 ? step : (4294967295L & (seed = (int)NextRandom(seed))) % (size - 1);
                second = (first + offset + 1L) % size;
                if (first != second) {
                    // bestDiff starts at 0 and is passed as the limit, so only merges that lower
                    // cost qualify; on a win current and best swap roles, best keeping the winner
                    // and the old best becoming the next scratch.
                    diff = Clusters()[first].TryMerge(Clusters()[second], current, bestDiff);
                    if (diff < bestDiff) {
                        swap = best;
                        best = current;
                        current = swap;
                        bestDiff = diff;
                        bestFirst = (int)first;
                        bestSecond = (int)second;
                    }
                }
            }
            // Commit: the winning model replaces bestFirst's entry, the displaced model becomes
            // the spare, and one live slot is released.
            if (bestFirst >= 0) {
                swap = best;
                best = Clusters()[bestFirst];
                Clusters()[bestFirst] = swap;
                size--;
                // The last live model moves into bestSecond's slot and the vacated slot is nulled;
                // if bestSecond was already last, it just falls outside the count.
                if (bestSecond != size) {
                    ColorModel2 last = Clusters()[size];
                    Clusters()[size] = Clusters()[bestSecond];
                    Clusters()[bestSecond] = last;
                    Clusters()[size] = null;
                }
                failures = 0;
            }
            // After a merge failures is 1, so with maxFailures 40 the loop ends after 39 further
            // rounds without one; a maxFailures of 1 or less ends it after the first round.
            if ((failures = failures + 1) >= maxFailures) {
                break;
            }
        }
        SetCount(size);
        return best;
    }
    /// <summary>
    /// Copies source.Count() models into this set's first slots, refreshing each source model's
    /// costs first; this array must be at least that long, and Count is left as it was.
    /// </summary>
    public void CopyFrom(ClusterSet source) {
        int sourceCount = source.Count();
        ColorModel2[] sourceClusters = source.Clusters();
        for (int index = 0; index < sourceCount; index++) {
            ColorModel2 cluster = sourceClusters[index];
            cluster.UpdateCosts();
            cluster.CopyTo(ref Clusters()[index]);
        }
    }
    /// <summary>
    /// Buckets live models by score into bins, laid out as consecutive blocks of Count()+1 shorts:
    /// a fill count followed by model indexes. The caller supplies bins large enough for the
    /// highest score with counts zeroed, since counts are incremented in place.
    /// </summary>
    public void BuildIndex(short[] bins, bool singleScore) {
        int index;
        BoundsTracker tracker;
        ColorModel2 cluster;
        int binStart;
        short filled;
        int stride = Count() + 1;
        tracker = new BoundsTracker();
        index = 0;
        for (; index < Count(); index++) {
            ColorModel2 item = Clusters()[index];
            // All models are folded into the tracker before any score is taken, so every score is
            // relative to the same bounds.
            tracker.Include(item);
        }
        index = 0;
        for (; index < Count(); index++) {
            cluster = Clusters()[index];
            // Count 4 gives stride 5; a model scoring 2 uses the block at 10, its count goes to
            // bins[10] and the first such index to bins[11].
            binStart = (short)(singleScore ? cluster.ComputeSingleScore(tracker) : cluster.ComputeSplitScore(tracker)) * stride;
            filled = ++bins[binStart];
            bins[binStart + filled] = (short)index;
        }
    }
    /// <summary>
    /// Walks each bin from BuildIndex, merging later models into the bin's first entry, then
    /// compacts away the absorbed ones and returns the spare model scratch ends as.
    /// </summary>
    public ColorModel2 RefineClusters(ColorModel2 scratch, short[] bins, int stride, int binCount, double costFactor, bool combineAll) {
        {
            int other, first;
            int bin = 0;
            for (; bin < binCount; bin++) {
                int position;
                int binStart = bin * stride;
                int combineFailures;
                double cost, threshold;
                int binSize = bins[binStart];
                first = bins[binStart + 1];
                combineFailures = 0;
                for (position = 2; position <= binSize; position++) {
                    other = bins[binStart + position];
                    if (combineAll) {
                        // combineAll merges unconditionally; a zero total cost marks the absorbed
                        // model for removal by Compact.
                        Clusters()[first].Accumulate(Clusters()[first], Clusters()[other]);
                        Clusters()[other].SetTotalCost(0d);
                    } else {
                        cost = Clusters()[other].GetTotalCost();
                        // Models whose cost is not positive, including ones already absorbed, are
                        // skipped.
                        if (cost > 0d) {
                            // The merge must save more than costFactor times the absorbed model's
                            // cost: cost 100 with factor 0.5 needs a result below -50.
                            threshold = -cost * costFactor;
                            if (scratch.TryMerge(Clusters()[first], Clusters()[other], threshold) < threshold) {
                                // A qualifying merge is taken if the merged model has a palette
                                // id, if neither input had one, or once 32 candidates in this bin
                                // were refused; on success scratch and the first slot swap, so the
                                // old first becomes the spare.
                                if (scratch.GetPaletteId() != -1 || Clusters()[first].GetPaletteId() == -1 && Clusters()[other].GetPaletteId() == -1 || combineFailures >= 32) {
                                    Clusters()[other].SetTotalCost(0d);
                                    ColorModel2 merged = Clusters()[first];
                                    Clusters()[first] = scratch;
                                    scratch = merged;
                                } else {
                                    combineFailures++;
                                }
                            }
                        }
                    }
                }
                if (combineAll) {
                    // The bin target's costs are recomputed once, after all its unconditional
                    // merges.
                    Clusters()[first].UpdateCosts();
                }
            }
        }
        Compact();
        return scratch;
    }
    /// <summary>
    /// Greedily merges the pair with the lowest score until one model is left or no pair scores
    /// below zero, keeping the ascending list of live slot indexes in mapping and packing survivors
    /// to the front at the end.
    /// </summary>
    public void MergeClusters(ColorModel2 scratch) {
        int size = Count();
        int[] mapping = new int[size];
        GridHeap heap = new GridHeap(size);
        int index = 0;
        for (; index < size; index++) {
            mapping[index] = index;
            for (int other = index + 1; other < size; other++) {
                heap.GetPositions()[index * heap.GetWidth() + other] = -1;
                // Each candidate is written into the free node just past the heap's end and kept
                // only if Insert is called, that is, when its score is negative.
                heap.GetNodes()[heap.GetSize()] = new SampleRange(Clusters(), index, other, scratch);
                if (heap.GetNodes()[heap.GetSize()].GetScore() < 0d) {
                    heap.Insert();
                }
            }
        }
        while (size > 1 && heap.GetSize() > 0) {
            int first = heap.GetNodes()[0].GetStart();
            int second = heap.GetNodes()[0].GetEnd();
            // The top pair is merged into first, whose cost becomes the pair's precomputed weight;
            // second is then dropped from mapping.
            Clusters()[first].Accumulate(Clusters()[second], Clusters()[first]);
            Clusters()[first].SetTotalCost(heap.GetNodes()[0].GetWeight());
            index = 0;
            for (; index + 1 < size; index++) {
                // Removes second from the ascending live list: [0,1,2,3] with second = 2 becomes
                // [0,1,3].
                if (mapping[index] >= second) {
                    mapping[index] = mapping[index + 1];
                }
            }
            size--;
            heap.InvalidateNeighbors(first, second);
            // Invalidated pairs carry a negative start; those reaching the top are popped here.
            while (heap.GetSize() > 0 && heap.GetNodes()[0].GetStart() < 0) {
                heap.Pop();
            }
            index = 0;
            // Pairs of the grown model with every other live model are scored afresh.
            for (; index < size; index++) {
                if (mapping[index] != first) {
                    heap.GetNodes()[heap.GetSize()] = new SampleRange(Clusters(), first, mapping[index], scratch);
                    if (heap.GetNodes()[heap.GetSize()].GetScore() < 0d) {
                        heap.Insert();
                    }
                }
            }
        }
        index = 0;
        // Since mapping ascends, mapping[index] is at least index, and each swap moves a survivor
        // down into the first size slots.
        for (; index < size; index++) {
            if (index != mapping[index]) {
                ColorModel2 swap = Clusters()[index];
                Clusters()[index] = Clusters()[mapping[index]];
                Clusters()[mapping[index]] = swap;
            }
        }
        SetCount(size);
    }
    /// <summary>
    /// Sends each source model to the model of this set it is cheapest against, records the choice
    /// in symbols (at least source.Count() long), then rebuilds this set's models as sums of their
    /// assigned source models.
    /// </summary>
    public void AssignNearest(ClusterSet source, short[] symbols) {
        int index, candidate;
        ColorModel2[] sourceClusters = source.Clusters();
        int sourceCount = source.Count();
        if (Count() > 1) {
            index = 0;
            for (; index < sourceCount; index++) {
                double bestCost;
                int best = 0;
                // The running best cost is passed as a bound to each later estimate; ties keep the
                // lower index since only a strictly lower cost wins.
                bestCost = Clusters()[0].EstimateCostAgainst(sourceClusters[index], double.MaxValue);
                for (candidate = 1; candidate < Count(); candidate++) {
                    double cost = Clusters()[candidate].EstimateCostAgainst(sourceClusters[index], bestCost);
                    if (cost < bestCost) {
                        bestCost = cost;
                        best = candidate;
                    }
                }
                symbols[index] = (short)best;
            }
        } else {
            // With a single model there is nothing to choose, so every source maps to 0.
            index = 0;
            for (; index < sourceCount; index++) {
                symbols[index] = 0;
            }
        }
        // All targets are cleared before re-accumulation, so their contents come only from the
        // sources assigned now.
        index = 0;
        for (; index < Count(); index++) {
            Clusters()[index].Reset();
        }
        index = 0;
        for (; index < sourceCount; index++) {
            int target = symbols[index];
            Clusters()[target].Accumulate(sourceClusters[index], Clusters()[target]);
        }
    }
    /// <summary>
    /// Removes null and zero-cost entries by shifting survivors down in order, nulling each vacated
    /// slot, and sets Count to the number kept.
    /// </summary>
    private void Compact() {
        int index = 0;
        int kept = 0;
        for (; index < Count(); index++) {
            if (Clusters()[index] != null && Clusters()[index].GetTotalCost() != 0d) {
                if (kept < index) {
                    Clusters()[kept] = Clusters()[index];
                    Clusters()[index] = null;
                }
                kept++;
            }
        }
        SetCount(kept);
    }
    /// <summary>
    /// Multiplies in 32-bit arithmetic, letting overflow wrap, replaces 0 with 1 so the sequence
    /// never sticks at 0, and returns the result read as unsigned.
    /// </summary>
    private long NextRandom(int seed) {
        seed *= 16807;
        if (seed == 0) {
            seed = 1;
        }
        return 4294967295L & seed;
    }
}
