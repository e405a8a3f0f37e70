/// <summary>
/// Holds a working set of histogram nodes and merges them into fewer nodes. LoadFromSource credits
/// commands to per-tile nodes. ReduceNodes merges randomly sampled pairs. BuildIndex groups nodes
/// into buckets by cost estimate, and ApplyUpdates merges within each bucket. BuildLinkage
/// repeatedly merges the best pair taken from a min-heap. AssignNearest maps source nodes to their
/// closest remaining node and rebuilds each node from its members. count is the number of live
/// nodes at the front of nodes and falls as merges happen, while the array keeps its length.
/// </summary>
internal sealed class PixelNodeSet {
    private int capacity;
    private int count;
    private HistogramSet2[] nodes;
    /// <summary>
    /// a is both the live count and the array length, and every slot gets its own HistogramSet2
    /// built with b.
    /// </summary>
    public PixelNodeSet(int a, int b) {
        SetCount(a);
        capacity = a;
        SetNodes(new HistogramSet2[a]);
        for (int c = 0; c < GetNodes().Length; c++) {
            GetNodes()[c] = new HistogramSet2(b);
        }
    }
    public int GetCount() {
        return count;
    }
    private void SetCount(int a) {
        count = a;
    }
    public HistogramSet2[] GetNodes() {
        return nodes;
    }
    public void SetNodes(HistogramSet2[] a) {
        nodes = a;
    }
    /// <summary>
    /// Walks the command chain, credits each command to the tile holding its start position, then
    /// advances the position by the command's GetExtraShort value, wrapping onto following rows.
    /// </summary>
    public void LoadFromSource(int width, int bits, BlockChain source) {
        int column = 0;
        int row = 0;
        ChainedListCursor cursor;
        OperandValue command;
        // tilesPerRow is the row stride of the tile grid, computed from width and bits by
        // IndexTables.CeilShift.
        int tilesPerRow = IndexTables.CeilShift(width, bits);
        cursor = new ChainedListCursor(source);
        while (cursor.MoveNext()) {
            command = cursor.GetCurrent();
            // Tiles are numbered row by row: with bits 4 and tilesPerRow 7, column 40 and row 20
            // give tile (20>>4)*7 + (40>>4) = 9.
            int tile = (row >> bits) * tilesPerRow + (column >> bits);
            GetNodes()[tile].RecordCommand(command);
            column += command.GetExtraShort();
            // A long run can span several rows: with width 100, column 95 advanced by 230 is 325,
            // which wraps three rows to column 25.
            while (column >= width) {
                column -= width;
                row++;
            }

            cursor.Advance();
        }
    }
    /// <summary>
    /// Runs up to count*fewTol rounds. Each round samples up to count/2 node pairs, keeps the pair
    /// with the lowest EvaluateMerge result below zero, and applies that merge, lowering count.
    /// Rounds end once count is no longer above colorCount, or after maxC rounds in a row without a
    /// merge.
    /// </summary>
    public HistogramSet2 ReduceNodes(HistogramSet2 xc, HistogramSet2 other, int pass, int colorCount) {
        int x;
        int nowBag = 0;
        int y, z, reap;
        long idx0;
        int sinceMerge = 0;
        int count = GetCount();
        double dy;
        long idx1;
        HistogramSet2 t;
        int mb, c, id;
        double dx;
        // The tolerance is 2 below pass 25 and grows by one every 8 passes after that; pass 41
        // gives 2 + 16/8 = 4.
        int fewTol = pass < 25 ? 2 : 2 + ((pass - 25) / 8);
        mb = count * fewTol;
        c = count / 2;
        // With 100 nodes and fewTol 2: mb = 200 rounds, c = 50 samples per round, maxC = 100
        // rounds in a row without a merge.
        int maxC = mb / 2;
        // Raised by one so that the loop condition count >= colorCount keeps merging only while
        // count is strictly above the requested number.
        colorCount++;
        for (y = 0; y < mb && count >= colorCount; y++) {
            dy = 0.0d;
            z = -1;
            reap = 1;
            int m = c < count ? c : count;
            // Folding the round number into the seed makes each round's sequence differ.
            nowBag += y;
            for (x = 0; x < m; x++) {
                nowBag = (int)GetRandom(nowBag);
                // Masking to the low 32 bits treats the value as unsigned, so the modulo yields an
                // index from 0 to count-1 even when nowBag is negative.
                idx0 = (4294967295L & nowBag) % count;
                id = (x & 7) + 1;
                // When x&7 is 0 or 1, the partner is 2 or 3 slots ahead; otherwise a second
                // GetRandom call gives a step of 1 to count-1 slots.
                long skipOffset = (id < 3) ? id : (4294967295L & (nowBag = (int)GetRandom(nowBag))) % (count - 1);
                idx1 = (idx0 + skipOffset + 1L) % count;
                // The pair collapses only when the fixed step wraps to the same slot, for example
                // count 2 with step 2 or count 3 with step 3.
                if (idx0 != idx1) {
                    dx = GetNodes()[idx0].EvaluateMerge(GetNodes()[idx1], xc, dy);
                    // dy is reset to 0 each round, so only a negative score is accepted and each
                    // later pair must beat the best so far; xc and other are swapped whenever a
                    // pair is accepted.
                    if (dx < dy) {
                        t = other;
                        other = xc;
                        xc = t;
                        dy = dx;
                        z = (int)idx0;
                        reap = (int)idx1;
                    }
                }
            }

            // z stays -1 when no pair scored below zero; otherwise slot z takes the object held in
            // other, and the node that was in slot z becomes the new other.
            if (z >= 0) {
                t = other;
                other = GetNodes()[z];
                GetNodes()[z] = t;

                count--;

                // Moves the last live node into slot reap and clears the slot it left, so live
                // nodes stay contiguous; when reap is already the last slot it is left in place.
                if (reap != count) {
                    HistogramSet2 tt = GetNodes()[count];
                    GetNodes()[count] = GetNodes()[reap];
                    GetNodes()[reap] = tt;
                    GetNodes()[count] = null;
                }

                sinceMerge = 0;
            }

            // The counter is reset to 0 by a merge and then raised by 1, so maxC counts the rounds
            // since the last merge.
            if ((sinceMerge = sinceMerge + 1) >= maxC) {
                break;
            }
        }

        SetCount(count);

        // Returns whichever HistogramSet2 other holds after all the swaps.
        return other;
    }
    /// <summary>
    /// Clones the first source.count nodes into this set's slots through CloneTo by reference,
    /// refreshing each source node's costs first; this set's count is left unchanged and needs at
    /// least that many slots.
    /// </summary>
    public void CopyFrom(PixelNodeSet source) {
        int sourceCount = source.GetCount();
        HistogramSet2[] sourceNodes = source.GetNodes();
        for (int i = 0; i < sourceCount; i++) {
            HistogramSet2 node = sourceNodes[i];
            node.UpdateCosts();
            node.CloneTo(ref GetNodes()[i]);
        }
    }
    /// <summary>
    /// Buckets nodes by cost estimate in index, laid out as rows of GetCount()+1 shorts: the first
    /// short of a row counts its nodes and the following shorts list their indices.
    /// </summary>
    public void BuildIndex(short[] index, bool useCommands) {
        int i;
        BoundsTracker tracker;
        HistogramSet2 node;
        int code;
        short check;
        int stride = GetCount() + 1;

        tracker = new BoundsTracker();
        for (i = 0; i < GetCount(); i++) {
            tracker.Include(GetNodes()[i]);
        }

        for (i = 0; i < GetCount(); i++) {
            node = GetNodes()[i];
            // The short cast applies to the estimate before the multiplication, so the estimate
            // picks the row; an estimate of 3 with 10 nodes starts at 3*11 = 33.
            code = (short)(useCommands ? node.EstimateCommandCost(tracker) : node.EstimateCost(tracker)) * stride;
            // Bumps the row counter and stores the node index right after the previous ones;
            // counters build on whatever index holds, so a fresh index starts zeroed.
            check = (short)(index[code] + 1);
            index[code] = check;
            index[code + check] = (short)i;
        }
    }
    /// <summary>
    /// For each bucket row, tries to merge every later listed node into the row's first node. With
    /// mergeAll they are all added. Otherwise the first node takes scratch's slot only when the
    /// merge scores below -cost*threshold. Merged-away nodes get cost 0, so RemoveUnusedColors
    /// drops them at the end.
    /// </summary>
    public HistogramSet2 ApplyUpdates(HistogramSet2 scratch, short[] index, int stride, int bucketCount, double threshold, bool mergeAll) {
        for (int bucket = 0; bucket < bucketCount; bucket++) {
            int offset = bucket * stride;
            int entries = index[offset];
            int first = index[offset + 1];
            int attempts = 0;

            for (int n = 2; n <= entries; n++) {
                int other = index[offset + n];

                if (mergeAll) {
                    GetNodes()[first].AddHistograms(GetNodes()[first], GetNodes()[other]);
                    GetNodes()[other].SetCost(0.0);
                } else {
                    double cost = GetNodes()[other].GetCost();
                    if (cost > 0.0) {
                        // Cost 10 with threshold 0.5 gives a limit of -5, so the merge must score
                        // below -5.
                        double limit = -cost * threshold;
                        if (scratch.EvaluateMerge(GetNodes()[first], GetNodes()[other], limit) < limit) {
                            // The merge is accepted when scratch's mode is not -1, when both
                            // inputs have mode -1, or once 32 attempts in this bucket were turned
                            // down; otherwise only the attempt count grows.
                            if (scratch.GetMode() != -1 || GetNodes()[first].GetMode() == -1 && GetNodes()[other].GetMode() == -1 ||
                                attempts >= 32) {
                                GetNodes()[other].SetCost(0.0);
                                HistogramSet2 merged = GetNodes()[first];
                                // scratch takes the first node's slot, and the old first node
                                // becomes the scratch object that is passed on and finally
                                // returned.
                                GetNodes()[first] = scratch;
                                scratch = merged;
                            } else {
                                attempts++;
                            }
                        }
                    }
                }
            }

            if (mergeAll) {
                GetNodes()[first].UpdateCosts();
            }
        }

        // Compacts the array, so count falls by the number of nodes given cost 0.
        RemoveUnusedColors();
        return scratch;
    }
    /// <summary>
    /// Puts every pair whose SegmentBounds mid value is below zero into a min-heap. It then
    /// repeatedly merges the top pair into its start node, sets that node's cost to the pair's
    /// extent, invalidates pairs touching either node and adds fresh pairs with the merged node.
    /// This continues until one node remains or the heap is empty.
    /// </summary>
    public void BuildLinkage(HistogramSet2 a) {
        int count = GetCount();
        int[] remap = new int[count];
        IndexedMinHeap heap = new IndexedMinHeap(count);
        int x = 0;

        for (; x < count; x++) {
            remap[x] = x;

            // Get all pair-wise distance combinations
            for (int y = x + 1; y < count; y++) {
                // Slot x*width+y of the positions table is set to -1 before this pair's candidate
                // is built.
                heap.GetPositions()[x * heap.GetWidth() + y] = -1;
                // The candidate is built in the free slot just past the heap; it joins the heap
                // only if Insert is called, and otherwise the next candidate overwrites it.
                heap.GetNodes()[heap.GetSize()] = new SegmentBounds(GetNodes(), x, y, a);
                if (heap.GetNodes()[heap.GetSize()].GetMidValue() < 0.0) {
                    heap.Insert();
                }
            }
        }

        while (count > 1 && heap.GetSize() > 0) {
            int sourceIndex = heap.GetNodes()[0].GetStartIndex();
            int newIndex = heap.GetNodes()[0].GetEndIndex();

            // Node newIndex is added into sourceIndex, which keeps the combined histogram.
            GetNodes()[sourceIndex].AddHistograms(GetNodes()[newIndex], GetNodes()[sourceIndex]);
            GetNodes()[sourceIndex].SetCost(heap.GetNodes()[0].GetExtent());

            // Shift all indexes above newIndex down immediately, since the entry at newIndex will be removed in just a second.
            for (x = 0; x + 1 < count; x++) {
                if (remap[x] >= newIndex) {
                    remap[x] = remap[x + 1];
                }
            }

            count--;

            heap.InvalidateCrossing(sourceIndex, newIndex);

            // Invalidated entries carry a negative start index, and they are popped until a valid
            // entry is on top.
            while (heap.GetSize() > 0 && heap.GetNodes()[0].GetStartIndex() < 0) {
                heap.ExtractMin();
            }

            // Skips the entry equal to sourceIndex so the merged node is never paired with itself.
            for (x = 0; x < count; x++) {
                if (remap[x] != sourceIndex) {
                    heap.GetNodes()[heap.GetSize()] = new SegmentBounds(GetNodes(), sourceIndex, remap[x], a);
                    if (heap.GetNodes()[heap.GetSize()].GetMidValue() < 0.0) {
                        heap.Insert();
                    }
                }
            }
        }

        // Reorders the nodes by the remap table, swapping slot x with slot remap[x] wherever they
        // differ, before the new count is stored.
        for (x = 0; x < count; x++) {
            if (x != remap[x]) {
                HistogramSet2 swap = GetNodes()[x];
                GetNodes()[x] = GetNodes()[remap[x]];
                GetNodes()[remap[x]] = swap;
            }
        }

        SetCount(count);

    }

    /// <summary>
    /// For each source node, finds the live node with the smallest GetCostDelta, passing the best
    /// so far as the second argument, and writes its index to assignment. It then resets the live
    /// nodes and adds each source node into its assigned node.
    /// </summary>
    public void AssignNearest(PixelNodeSet source, short[] assignment) {
        int idx, m;
        HistogramSet2[] sourceNodes = source.GetNodes();
        int sourceCount = source.GetCount();

        // With one live node or none, every source node is assigned to node 0 without any
        // evaluation.
        if (GetCount() > 1) {
            for (idx = 0; idx < sourceCount; idx++) {
                double best;
                int bestIndex = 0;
                best = GetNodes()[0].GetCostDelta(sourceNodes[idx], double.MaxValue);
                for (m = 1; m < GetCount(); m++) {
                    double delta = GetNodes()[m].GetCostDelta(sourceNodes[idx], best);
                    // The comparison is strict, so on a tie the lowest index wins.
                    if (delta < best) {
                        best = delta;
                        bestIndex = m;
                    }
                }

                assignment[idx] = (short)bestIndex;
            }
        } else {
            for (idx = 0; idx < sourceCount; idx++) {
                assignment[idx] = 0;
            }
        }

        for (idx = 0; idx < GetCount(); idx++) {
            GetNodes()[idx].Reset();
        }

        for (idx = 0; idx < sourceCount; idx++) {
            int t = assignment[idx];
            GetNodes()[t].AddHistograms(sourceNodes[idx], GetNodes()[t]);
        }
    }

    /// <summary>
    /// Stable compaction: nodes that are kept slide down in order and the slots they leave are set
    /// to null, so costs [5,0,3] become [5,3] with count 2.
    /// </summary>
    private void RemoveUnusedColors() {
        int x = 0;
        int used = 0;
        for (; x < GetCount(); x++) {
            if (GetNodes()[x] != null && GetNodes()[x].GetCost() != 0.0) {
                if (used < x) {
                    GetNodes()[used] = GetNodes()[x];
                    GetNodes()[x] = null;
                }

                used++;
            }
        }

        SetCount(used);
    }

    /// 
    /// Random method for generating random numbers
    /// 
    private long GetRandom(int a) {
        // Multiplies in 32-bit int arithmetic, so the product wraps; a zero result becomes 1 so
        // the sequence cannot stay at zero, and the mask returns the 32 bits as an unsigned value.
        a *= 16807;
        if (a == 0) {
            a = 1;
        }

        return 4294967295L & a;
    }
}
