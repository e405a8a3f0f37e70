/*
 * Builds, for one block, a list of up to eight candidate vectors, or vector pairs when a mode
 * above zero is used, from neighbouring positions in the frame grids and from a temporal grid, and
 * separately up to eight warp samples from the edge neighbours. EstimateBlockModes drives the
 * list. It computes the global vectors, then runs a near pass over the row above, the column to
 * the left and the top-right corner, whose entries get a 640 weight boost. A far pass follows over
 * the top-left corner, the temporal grid and the outer rows and columns, then each pass is sorted
 * and FinishCandidates clamps the vectors and derives phase and count values. Candidates live in
 * block.colorSpace (volume and depth), and their weights sit in this class's weights array at the
 * same indexes. The scan methods set foundMatch and the new-vector count, which EstimateBlockModes
 * reads and resets between scans, while BuildEdgeCandidates works on its own through
 * CandidateVectors and the Palette counter.
 */
using System;

internal sealed class BlockModeSearch {
    private readonly CodecContext context;
    private readonly int[][][] savedVectors;
    private readonly int[] savedCounts;
    private readonly int[][][] primaryVectors;
    /// <summary>
    /// Eight rows of four ints written by AddWarpSample; accepted samples are packed from row 0 in
    /// the order found, each row holding a scaled position followed by that position moved by the
    /// neighbour's list-0 vector.
    /// </summary>
    private readonly int[][] candidateVectors;
    /// <summary>
    /// Zero to two: how many of the near-pass sides (above/top-right, left) yielded a candidate.
    /// </summary>
    private int nearestMatchCount;
    /// <summary>
    /// Same flags as nearestMatchCount but over both passes, so it is never below
    /// nearestMatchCount.
    /// </summary>
    private int referenceMatchCount;
    private int newVectorCount;
    /// <summary>
    /// Set by AddSingleCandidate and AddCompoundCandidate whenever a neighbour's references match,
    /// even if the list is full and the vector is dropped.
    /// </summary>
    private bool foundMatch;
    /// <summary>
    /// Holds one weight per list entry at the matching index, and only entries below the current
    /// depth are ever read. The array is not cleared between blocks, which is safe because
    /// appending an entry assigns its weight rather than adding to it.
    /// </summary>
    private int[] weights = new int[8];
    /// <summary>
    /// Counts every sample that passes AddWarpSample's checks, accepted or not, and stops new
    /// samples at 8.
    /// </summary>
    private int warpSampleCount;

    public BlockModeSearch(CodecContext codecContext) {
        this.context = codecContext;
        this.candidateVectors = new int[8][];
        for (int i = 0; i < 8; i++) {
            this.candidateVectors[i] = new int[4];
        }
    }

    public int[][][] SavedVectors() {
        return this.savedVectors;
    }

    public int[] SavedCounts() {
        return this.savedCounts;
    }

    public int[][][] PrimaryVectors() {
        return this.primaryVectors;
    }

    public int[][] CandidateVectors() {
        return this.candidateVectors;
    }

    private int GetNearestMatchCount() {
        return this.nearestMatchCount;
    }

    private void SetNearestMatchCount(int value) {
        this.nearestMatchCount = value;
    }

    private int GetReferenceMatchCount() {
        return this.referenceMatchCount;
    }

    private void SetReferenceMatchCount(int value) {
        this.referenceMatchCount = value;
    }

    private int[] GetWeights() {
        return this.weights;
    }

    private int GetNewVectorCount() {
        return this.newVectorCount;
    }

    private void SetNewVectorCount(int value) {
        this.newVectorCount = value;
    }

    private bool GetFoundMatch() {
        return this.foundMatch;
    }

    private void SetFoundMatch(bool value) {
        this.foundMatch = value;
    }

    private int GetWarpSampleCount() {
        return this.warpSampleCount;
    }

    private void SetWarpSampleCount(int value) {
        this.warpSampleCount = value;
    }

    public void EstimateBlockModes(int mode, BlockContext block, FrameHeader frame) {
        int blockWidth = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int blockHeight = LookupTables.GetByteTable04()[(int)block.alphaMask];
        // Depth and new-vector count restart at zero; the matrix entries filled next are the
        // global vectors that the temporal and neighbour paths compare against or substitute.
        block.colorSpace.SetDepth(0);
        SetNewVectorCount(0);
        block.colorSpace.GetMatrix()[0] = GetGlobalVector(0, block, frame);
        if (mode == 1) {
            block.colorSpace.GetMatrix()[1] = GetGlobalVector(1, block, frame);
        }
        SetFoundMatch(false);
        // Near pass: each scan's foundMatch is read and then cleared so rowMatch and columnMatch
        // record which side supplied a candidate.
        ScanAboveRow(-1, mode > 0, block, frame);
        int rowMatch = GetFoundMatch() ? 1 : 0;
        SetFoundMatch(false);
        ScanLeftColumn(-1, mode > 0, block, frame);
        int columnMatch = GetFoundMatch() ? 1 : 0;
        SetFoundMatch(false);
        // The top-right corner is tried only when the larger block dimension is at most 16, and a
        // hit there counts toward rowMatch.
        if (Math.Max(blockWidth, blockHeight) <= 16) {
            ScanCorner(-1, blockWidth, mode > 0, block, frame);
        }
        if (GetFoundMatch()) {
            rowMatch = 1;
        }
        SetNearestMatchCount(rowMatch + columnMatch);
        // nearestCount marks where near-pass entries end for the split sort below; newVectors is
        // taken now, so FinishCandidates sees only near-pass new-vector hits.
        int nearestCount = block.colorSpace.GetDepth();
        int newVectors = GetNewVectorCount();
        // Boosting near entries by 640 keeps them above any far entry, whose weights start at 2, 4
        // or a scan step; for example, a corner hit of weight 4 becomes 644, which
        // FinishCandidates then treats as at or above its 640 threshold.
        if (nearestCount > 0) {
            for (int i = 0; i < nearestCount; i++) {
                GetWeights()[i] += 640;
            }
        }
        // Limit starts at 0 and is changed only by AddTemporalCandidate at the block's own
        // position.
        block.colorSpace.SetLimit(0);
        if (frame.aknr) {
            ScanTemporal(mode > 0, block, frame);
        }
        ScanCorner(-1, -1, mode > 0, block, frame);
        if (GetFoundMatch()) {
            rowMatch = 1;
        }
        SetFoundMatch(false);
        // Offsets -3 and -5 reach further-out rows and columns; the scans shift them to odd
        // positions, and -5 is used only when the block spans more than one unit in that
        // direction.
        ScanAboveRow(-3, mode > 0, block, frame);
        if (GetFoundMatch()) {
            rowMatch = 1;
        }
        SetFoundMatch(false);
        ScanLeftColumn(-3, mode > 0, block, frame);
        if (GetFoundMatch()) {
            columnMatch = 1;
        }
        SetFoundMatch(false);
        if (blockHeight > 1) {
            ScanAboveRow(-5, mode > 0, block, frame);
        }
        if (GetFoundMatch()) {
            rowMatch = 1;
        }
        SetFoundMatch(false);
        if (blockWidth > 1) {
            ScanLeftColumn(-5, mode > 0, block, frame);
        }
        if (GetFoundMatch()) {
            columnMatch = 1;
        }
        // rowMatch and columnMatch still carry the near-pass flags, so this count covers both
        // passes.
        SetReferenceMatchCount(rowMatch + columnMatch);
        // The two ranges are sorted separately, so near entries keep their place ahead of far ones
        // and each group is ordered by its own weights.
        SortByWeight(0, nearestCount, mode, block);
        SortByWeight(nearestCount, block.colorSpace.GetDepth(), mode, block);
        // With fewer than two entries the temporal grid is scanned again; positions already
        // present only gain 2 weight, new ones are appended after the sort and are not re-sorted.
        if (block.colorSpace.GetDepth() < 2) {
            ScanTemporal(mode > 0, block, frame);
        }
        FinishCandidates(mode, newVectors, block);
    }

    /// <summary>
    /// Returns true as soon as any sampled neighbour has a positive list-0 value in frame.aksn. The
    /// row above is checked when block.stride &gt; 0, and the column to the left when block.width
    /// &gt; 0. Each side steps by two and reads the odd index of each pair, and it stops at the
    /// frame limit (akng or aknh) or at the block's extent, whichever comes first.
    /// </summary>
    public bool HasAdjacentMismatch(BlockContext block, FrameHeader frame) {
        if (block.stride > 0) {
            int width = LookupTables.GetByteTable03()[(int)block.alphaMask];
            for (int col = (int)block.greenMask; col < Math.Min((long)frame.akng, (long)block.greenMask + width); col += 2) {
                if (frame.aksn()[(int)(block.blueMask - 1), col | 1, 0] > 0) {
                    return true;
                }
            }
        }
        if (block.width > 0) {
            int height = LookupTables.GetByteTable04()[(int)block.alphaMask];
            for (int row = (int)block.blueMask; row < Math.Min((long)frame.aknh, (long)block.blueMask + height); row += 2) {
                if (frame.aksn()[row | 1, (int)(block.greenMask - 1), 0] > 0) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gathers warp samples from the edge neighbours, clearing the Palette counter and sample count
    /// first. If the block fits within the neighbour above or to the left, one sample is taken from
    /// it. Otherwise each neighbour along that edge is visited, stepping by its width (or height)
    /// capped at the block's own. The two flags decide whether the top-left and top-right corners
    /// are added.
    /// </summary>
    public void BuildEdgeCandidates(BlockContext block, FrameHeader frame) {
        block.colorSpace.Palette.bdnj(0);
        SetWarpSampleCount(0);
        int width = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int height = LookupTables.GetByteTable04()[(int)block.alphaMask];
        bool useTopLeft = true;
        bool useTopRight = true;
        if (block.stride > 0) {
            int aboveSize = frame.akth()[(int)(block.blueMask - 1), (int)block.greenMask];
            int aboveWidth = LookupTables.GetByteTable03()[aboveSize];
            if (width <= aboveWidth) {
                // Negative when the block does not start at the left edge of the neighbour above;
                // e.g. aboveWidth 8 and greenMask 12 give 12 & 7 = 4 and offset -4, which disables
                // top-left; with a block width of 2, -4 + 8 = 4 > 2 also disables top-right.
                int offset = (int)(0L - ((long)block.greenMask & (aboveWidth - 1)));
                if (offset < 0) {
                    useTopLeft = false;
                }
                if (offset + aboveWidth > width) {
                    useTopRight = false;
                }
                AddWarpSample(-1, 0, block, frame);
            } else {
                for (int col = 0; col < Math.Min((long)width, frame.akng - (long)block.greenMask); col += Math.Min(width, (int)LookupTables.GetByteTable03()[frame.akth()[(int)(block.blueMask - 1), (int)(block.greenMask + col)]])) {
                    AddWarpSample(-1, col, block, frame);
                }
            }
        }
        if (block.width > 0) {
            int leftSize = frame.akth()[(int)block.blueMask, (int)(block.greenMask - 1)];
            int leftHeight = LookupTables.GetByteTable04()[leftSize];
            if (height <= leftHeight) {
                // Same alignment test down the left side; only the top-left corner depends on it.
                if ((int)(0L - ((long)block.blueMask & (leftHeight - 1))) < 0) {
                    useTopLeft = false;
                }
                AddWarpSample(0, -1, block, frame);
            } else {
                for (int row = 0; row < Math.Min((long)height, frame.aknh - (long)block.blueMask); row += Math.Min(height, (int)LookupTables.GetByteTable04()[frame.akth()[(int)(block.blueMask + row), (int)(block.greenMask - 1)]])) {
                    AddWarpSample(row, -1, block, frame);
                }
            }
        }
        if (useTopLeft) {
            AddWarpSample(-1, -1, block, frame);
        }
        if (useTopRight && Math.Max(width, height) <= 16) {
            AddWarpSample(-1, width, block, frame);
        }
        // When no sample was accepted but at least one was recorded, the count becomes 1 so the
        // first recorded sample, which AddWarpSample left in row 0, is used.
        if (block.colorSpace.Palette.bdni() == 0 && GetWarpSampleCount() > 0) {
            block.colorSpace.Palette.bdnj(1);
        }
    }

    /// <summary>
    /// Returns the global vector for reference list index as a new two-element array, row component
    /// first. Reference 0 or type 0 gives (0, 0), and type 1 takes parameters 0 and 1 shifted right
    /// by 13. Any other type evaluates the six parameters at the block centre, then LowerPrecision
    /// is applied.
    /// </summary>
    private int[] GetGlobalVector(int index, BlockContext block, FrameHeader frame) {
        int reference = (int)block.colorSpace.GetBuffer().agek[index];
        int type = reference != 0 ? frame.aklo.bpeb[reference] : 0;
        int pixelWidth = LookupTables.GetIntTable01()[(int)block.alphaMask];
        int pixelHeight = LookupTables.GetIntTable02()[(int)block.alphaMask];
        int[] vector = new int[2];
        if (reference == 0 || type == 0) {
            vector[0] = 0;
            vector[1] = 0;
        } else if (type == 1) {
            vector[0] = frame.aklo.bped[reference][0] >> 13;
            vector[1] = frame.aklo.bped[reference][1] >> 13;
        } else {
            // Block centre in pixel units, taking one grid unit as 4; e.g. greenMask 2 and
            // pixelWidth 16 give x = 8 + 8 - 1 = 15.
            int x = (int)((long)(block.greenMask * 4) + pixelWidth / 2 - 1L);
            int y = (int)((long)(block.blueMask * 4) + pixelHeight / 2 - 1L);
            // With parameters 2 and 5 equal to 65536 and 3 and 4 zero, the position terms cancel
            // and globalX reduces to parameter 0, globalY to parameter 1.
            int globalX = (frame.aklo.bped[reference][2] - 65536) * x + frame.aklo.bped[reference][3] * y + frame.aklo.bped[reference][0];
            int globalY = frame.aklo.bped[reference][4] * x + (frame.aklo.bped[reference][5] - 65536) * y + frame.aklo.bped[reference][1];
            if (frame.akmc) {
                vector[0] = BitMath.SignedRoundedShiftRight(globalY, 13);
                vector[1] = BitMath.SignedRoundedShiftRight(globalX, 13);
            } else {
                // Without akmc the result is rounded at 14 bits and doubled, so both components
                // come out even.
                vector[0] = BitMath.SignedRoundedShiftRight(globalY, 14) * 2;
                vector[1] = BitMath.SignedRoundedShiftRight(globalX, 14) * 2;
            }
        }
        LowerPrecision(vector, frame);
        return vector;
    }

    /// <summary>
    /// Walks up to 16 units (fewer at the frame edge akng or the block width) along one row above
    /// the block, adding each neighbour with weight twice its step. It stops at the first position
    /// where clhq is not positive.
    /// </summary>
    private void ScanAboveRow(int rowOffset, bool compound, BlockContext block, FrameHeader frame) {
        int width = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int count = (int)Math.Min(Math.Min((long)width, frame.akng - (long)block.greenMask), 16L);
        int columnOffset = 0;
        bool largeBlock = width >= 16;
        // For outer rows the position is forced odd: greenMask 4 becomes column 5 and greenMask 5
        // stays 5, while blueMask 8 with offset -3 gives row 5 and blueMask 9 gives row 7.
        if (Math.Abs(rowOffset) > 1) {
            rowOffset += (int)block.blueMask & 1;
            columnOffset = 1 - (int)(block.greenMask & 1);
        }
        int i = 0;
        while (i < count) {
            int row = (int)(block.blueMask + rowOffset);
            int col = (int)(block.greenMask + columnOffset + i);
            if (block.header.bntc.clhq(row, col) <= 0) {
                break;
            }
            // Step is the neighbour's width capped at the block width, at least 2 on outer rows
            // and at least 4 for blocks 16 wide or more, so large blocks sample at most four
            // positions.
            int step = Math.Min(width, (int)LookupTables.GetByteTable03()[frame.akth()[row, col]]);
            if (Math.Abs(rowOffset) > 1) {
                step = Math.Max(2, step);
            }
            if (largeBlock) {
                step = Math.Max(4, step);
            }
            AddNeighbour(row, col, compound ? 1 : 0, step * 2, frame, block);
            i += step;
        }
    }

    /// <summary>
    /// Mirror of ScanAboveRow for one column left of the block: height replaces width, aknh bounds
    /// the count, and for outer columns the row and column are forced odd.
    /// </summary>
    private void ScanLeftColumn(int columnOffset, bool compound, BlockContext block, FrameHeader frame) {
        int height = LookupTables.GetByteTable04()[(int)block.alphaMask];
        int count = (int)Math.Min(Math.Min((long)height, frame.aknh - (long)block.blueMask), 16L);
        int rowOffset = 0;
        bool largeBlock = height >= 16;
        if (Math.Abs(columnOffset) > 1) {
            rowOffset = 1 - (int)(block.blueMask & 1);
            columnOffset += (int)block.greenMask & 1;
        }
        int i = 0;
        while (i < count) {
            int row = (int)(block.blueMask + rowOffset + i);
            int col = (int)(block.greenMask + columnOffset);
            if (block.header.bntc.clhq(row, col) <= 0) {
                break;
            }
            int step = Math.Min(height, (int)LookupTables.GetByteTable04()[frame.akth()[row, col]]);
            if (Math.Abs(columnOffset) > 1) {
                step = Math.Max(2, step);
            }
            if (largeBlock) {
                step = Math.Max(4, step);
            }
            AddNeighbour(row, col, compound ? 1 : 0, step * 2, frame, block);
            i += step;
        }
    }

    /// <summary>
    /// Adds one corner neighbour with fixed weight 4, unless clhq is not positive there or its
    /// list-0 entry in aksn is -1.
    /// </summary>
    private void ScanCorner(int rowOffset, int columnOffset, bool compound, BlockContext block, FrameHeader frame) {
        int row = (int)(block.blueMask + rowOffset);
        int col = (int)(block.greenMask + columnOffset);
        int weight = 4;
        if (block.header.bntc.clhq(row, col) <= 0 || frame.aksn()[row, col, 0] == -1) {
            return;
        }
        AddNeighbour(row, col, compound ? 1 : 0, weight, frame, block);
    }

    /// <summary>
    /// Visits the temporal grid inside the block, capped at 16 units per side, every 2 units or
    /// every 4 once a side reaches 16; an 8×8 block gives 16 positions and a 32×32 block also 16
    /// (rows and columns 0, 4, 8, 12).
    /// </summary>
    private void ScanTemporal(bool compound, BlockContext block, FrameHeader frame) {
        int width = LookupTables.GetByteTable03()[(int)block.alphaMask];
        int height = LookupTables.GetByteTable04()[(int)block.alphaMask];
        int columnStep = width >= 16 ? 4 : 2;
        int rowStep = height >= 16 ? 4 : 2;
        for (int row = 0; row < Math.Min(height, 16); row += rowStep) {
            for (int col = 0; col < Math.Min(width, 16); col += columnStep) {
                AddTemporalCandidate(row, col, compound ? 1 : 0, block, frame);
            }
        }
        // Below-left, below-right and right positions are added only for block sizes within the
        // table range between indexes 3 and 12, and only when they stay inside the block's aligned
        // 16×16 area.
        int[,] extraPositions = { { height, -2 }, { height, width }, { height - 2, width } };
        if (height >= LookupTables.GetByteTable04()[3] && height < LookupTables.GetByteTable04()[12] && width >= LookupTables.GetByteTable03()[3] && width < LookupTables.GetByteTable03()[12]) {
            for (int i = 0; i < 3; i++) {
                int row = extraPositions[i, 0];
                int col = extraPositions[i, 1];
                if (IsInsideSuperblock(row, col, block)) {
                    AddTemporalCandidate(row, col, compound ? 1 : 0, block, frame);
                }
            }
        }
    }

    /// <summary>
    /// Takes the block position modulo 16 and checks that the offset position still lies in 0..15
    /// on both axes; e.g. blueMask 14 with rowOffset 2 gives 16 and fails.
    /// </summary>
    private bool IsInsideSuperblock(int rowOffset, int columnOffset, BlockContext block) {
        int row = (int)((block.blueMask & 15) + rowOffset);
        int col = (int)((block.greenMask & 15) + columnOffset);
        return row >= 0 && row < 16 && col >= 0 && col < 16;
    }

    /// <summary>
    /// Reads the temporal vector (or pair) at the odd position, halved to index the cqdp grid. A
    /// first component of -32768 makes the position contribute nothing. A vector equal to an
    /// existing entry adds 2 to its weight, and a new one is appended with weight 2 while the list
    /// holds fewer than 8.
    /// </summary>
    private void AddTemporalCandidate(int rowOffset, int columnOffset, int compound, BlockContext block, FrameHeader frame) {
        int row = (int)(block.blueMask + rowOffset | 1);
        int col = (int)(block.greenMask + columnOffset | 1);
        if (block.header.bntc.clhq(row, col) == 0) {
            return;
        }
        int halfCol = col >> 1;
        int halfRow = row >> 1;
        // At the block's own position Limit becomes 1 first, so it stays 1 when the vector there
        // is skipped; it drops to 0 only when every component lies within 16 of the global vector.
        if (rowOffset == 0 && columnOffset == 0) {
            block.colorSpace.SetLimit(1);
        }
        if (compound <= 0) {
            int[] vector = context.GetFilmGrain().cqdp()[(int)block.colorSpace.GetBuffer().agek[0]][halfRow][halfCol];
            if (vector[0] == -32768) {
                return;
            }
            LowerPrecision(vector, frame);
            if (rowOffset == 0 && columnOffset == 0) {
                if (Math.Abs(vector[0] - block.colorSpace.GetMatrix()[0][0]) < 16 && Math.Abs(vector[1] - block.colorSpace.GetMatrix()[0][1]) < 16) {
                    block.colorSpace.SetLimit(0);
                } else {
                    block.colorSpace.SetLimit(1);
                }
            }
            int index;
            for (index = 0; index < block.colorSpace.GetDepth(); index++) {
                if (vector[0] == block.colorSpace.GetVolume()[index][0][0] && vector[1] == block.colorSpace.GetVolume()[index][0][1]) {
                    break;
                }
            }
            if (index < block.colorSpace.GetDepth()) {
                GetWeights()[index] += 2;
                return;
            } else if (block.colorSpace.GetDepth() < 8) {
                block.colorSpace.GetVolume()[block.colorSpace.GetDepth()][0] = vector;
                GetWeights()[block.colorSpace.GetDepth()] = 2;
                CodecState state = block.colorSpace;
                int depth = state.GetDepth();
                state.SetDepth(depth + 1);
                return;
            } else {
                return;
            }
        }
        int[] first = context.GetFilmGrain().cqdp()[(int)block.colorSpace.GetBuffer().agek[0]][halfRow][halfCol];
        if (first[0] == -32768) {
            return;
        }
        int[] second = context.GetFilmGrain().cqdp()[(int)block.colorSpace.GetBuffer().agek[1]][halfRow][halfCol];
        if (second[0] == -32768) {
            return;
        }
        LowerPrecision(first, frame);
        LowerPrecision(second, frame);
        if (rowOffset == 0 && columnOffset == 0) {
            if (Math.Abs(first[0] - block.colorSpace.GetMatrix()[0][0]) < 16 && Math.Abs(first[1] - block.colorSpace.GetMatrix()[0][1]) < 16 && Math.Abs(second[0] - block.colorSpace.GetMatrix()[1][0]) < 16 && Math.Abs(second[1] - block.colorSpace.GetMatrix()[1][1]) < 16) {
                block.colorSpace.SetLimit(0);
            } else {
                block.colorSpace.SetLimit(1);
            }
        }
        int match;
        for (match = 0; match < block.colorSpace.GetDepth(); match++) {
            if (first[0] == block.colorSpace.GetVolume()[match][0][0] && first[1] == block.colorSpace.GetVolume()[match][0][1] && second[0] == block.colorSpace.GetVolume()[match][1][0] && second[1] == block.colorSpace.GetVolume()[match][1][1]) {
                break;
            }
        }
        if (match < block.colorSpace.GetDepth()) {
            GetWeights()[match] += 2;
        } else if (block.colorSpace.GetDepth() < 8) {
            block.colorSpace.GetVolume()[block.colorSpace.GetDepth()][0] = first;
            block.colorSpace.GetVolume()[block.colorSpace.GetDepth()][1] = second;
            GetWeights()[block.colorSpace.GetDepth()] = 2;
            CodecState state = block.colorSpace;
            int depth = state.GetDepth();
            state.SetDepth(depth + 1);
        }
    }

    /// <summary>
    /// Positions where aktp is 0 are skipped. In single mode each list whose reference equals the
    /// block's list-0 reference is added, so a neighbour matching on both lists contributes twice.
    /// In compound mode both lists must match the block's two references in order.
    /// </summary>
    private void AddNeighbour(int row, int col, int compound, int weight, FrameHeader frame, BlockContext block) {
        if (frame.aktp()[row, col] == 0) {
            return;
        }
        if (compound == 0) {
            for (int list = 0; list <= 1; list++) {
                if (frame.aksn()[row, col, list] == (int)block.colorSpace.GetBuffer().agek[0]) {
                    AddSingleCandidate(row, col, list, weight, frame, block);
                }
            }
            return;
        }
        if (frame.aksn()[row, col, 0] == (int)block.colorSpace.GetBuffer().agek[0] && frame.aksn()[row, col, 1] == (int)block.colorSpace.GetBuffer().agek[1]) {
            AddCompoundCandidate(row, col, weight, frame, block);
        }
    }

    private void AddSingleCandidate(int row, int col, int list, int weight, FrameHeader frame, BlockContext block) {
        int[] vector;
        int mode = frame.akst()[row, col];
        int size = frame.akth()[row, col];
        // The neighbour counts as large when its smaller pixel dimension is at least 8.
        bool largeNeighbour = Math.Min(LookupTables.GetIntTable01()[size], LookupTables.GetIntTable02()[size]) >= 8;
        bool found = false;
        // For modes 16 and 24 on a reference of type above 1 with a large neighbour, the block's
        // global vector replaces the neighbour's stored vector.
        if (((mode == 16 || mode == 24) && frame.aklo.bpeb[(int)block.colorSpace.GetBuffer().agek[0]] > 1) & largeNeighbour) {
            vector = block.colorSpace.GetMatrix()[0];
        } else {
            vector = frame.aksr()[row][col][list];
        }
        LowerPrecision(vector, frame);
        if (IsNewVectorMode(mode)) {
            SetNewVectorCount(GetNewVectorCount() + 1);
        }
        SetFoundMatch(true);
        // Duplicates only add weight; a new vector is appended only below 8 entries, otherwise
        // dropped while foundMatch and the new-vector count have already changed.
        for (int index = 0; index < block.colorSpace.GetDepth(); index++) {
            int[] stored = block.colorSpace.GetVolume()[index][0];
            if (vector[0] == stored[0] && vector[1] == stored[1]) {
                GetWeights()[index] += weight;
                found = true;
                break;
            }
        }
        if (!found && block.colorSpace.GetDepth() < 8) {
            block.colorSpace.GetVolume()[block.colorSpace.GetDepth()][0] = vector;
            GetWeights()[block.colorSpace.GetDepth()] = weight;
            block.colorSpace.SetDepth(block.colorSpace.GetDepth() + 1);
        }
    }

    private void AddCompoundCandidate(int row, int col, int weight, FrameHeader frame, BlockContext block) {
        // Cloning the outer array lets the mode-24 substitution below replace entries without
        // altering the frame's own row.
        int[][] vectors = (int[][])frame.aksr()[row][col].Clone();
        int mode = frame.akst()[row, col];
        if (mode == 24) {
            // Unlike the single path, the substitution here depends only on the mode and each
            // list's reference type, not on neighbour size.
            for (int list = 0; list <= 1; list++) {
                if (frame.aklo.bpeb[(int)block.colorSpace.GetBuffer().agek[list]] > 1) {
                    vectors[list] = block.colorSpace.GetMatrix()[list];
                }
            }
        }
        for (int list = 0; list <= 1; list++) {
            LowerPrecision(vectors[list], frame);
        }
        SetFoundMatch(true);
        bool found = false;
        for (int index = 0; index < block.colorSpace.GetDepth(); index++) {
            int[] storedFirst = block.colorSpace.GetVolume()[index][0];
            int[] storedSecond = block.colorSpace.GetVolume()[index][1];
            if (vectors[0][0] == storedFirst[0] && vectors[0][1] == storedFirst[1] && vectors[1][0] == storedSecond[0] && vectors[1][1] == storedSecond[1]) {
                GetWeights()[index] += weight;
                found = true;
                break;
            }
        }
        if (!(found || block.colorSpace.GetDepth() >= 8)) {
            for (int list = 0; list <= 1; list++) {
                block.colorSpace.GetVolume()[block.colorSpace.GetDepth()][list] = vectors[list];
            }
            GetWeights()[block.colorSpace.GetDepth()] = weight;
            block.colorSpace.SetDepth(block.colorSpace.GetDepth() + 1);
        }
        // As in the single-reference path, the new-vector count rises even when the list holds
        // 8 entries.
        if (IsNewVectorMode(mode)) {
            SetNewVectorCount(GetNewVectorCount() + 1);
        }
    }

    /// <summary>
    /// Only modes 17, 20, 21, 22, 23 and 25 count as new-vector modes; everything else, including
    /// 18, 19 and 24, returns false.
    /// </summary>
    private bool IsNewVectorMode(int mode) {
        switch (mode) {
            case 17:
            case 20:
            case 21:
            case 22:
            case 23:
            case 25:
                return true;
            case 18:
            case 19:
            case 24:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Changes the vector in place, and only when akmc is false. With akmr each component is
    /// rounded to a multiple of 8 keeping its sign: 12 → 8, 4 → 0, 5 → 8, -13 → -16. Otherwise odd
    /// components move one step toward zero: 7 → 6, -7 → -6.
    /// </summary>
    private void LowerPrecision(int[] vector, FrameHeader frame) {
        if (!frame.akmc) {
            for (int i = 0; i < 2; i++) {
                if (frame.akmr) {
                    int magnitude = (Math.Abs(vector[i]) + 3) >> 3;
                    if (vector[i] > 0) {
                        vector[i] = magnitude << 3;
                    } else {
                        vector[i] = 0 - (magnitude << 3);
                    }
                } else if ((vector[i] & 1) != 0) {
                    if (vector[i] > 0) {
                        vector[i] = vector[i] - 1;
                    } else {
                        vector[i] = vector[i] + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bubble sort into descending weight over [start, end), shrinking end to the last swap; swaps
    /// happen only on strictly smaller weights, so equal weights keep their order. For example [2,
    /// 6, 6] becomes [6, 6, 2] in one pass and the second pass stops.
    /// </summary>
    private void SortByWeight(int start, int end, int mode, BlockContext block) {
        while (end > start) {
            int lastSwap = start;
            for (int i = start + 1; i < end; i++) {
                if (GetWeights()[i - 1] < GetWeights()[i]) {
                    SwapCandidates(i - 1, i, mode, block);
                    lastSwap = i;
                }
            }
            end = lastSwap;
        }
    }

    private void SwapCandidates(int first, int second, int mode, BlockContext block) {
        int temp = GetWeights()[first];
        GetWeights()[first] = GetWeights()[second];
        GetWeights()[second] = temp;
        // Only list 0 moves when mode is 0; both lists move when mode is 1.
        for (int list = 0; list < 1 + mode; list++) {
            int[] vector = block.colorSpace.GetVolume()[first][list];
            block.colorSpace.GetVolume()[first][list] = block.colorSpace.GetVolume()[second][list];
            block.colorSpace.GetVolume()[second][list] = vector;
        }
    }

    /// <summary>
    /// Sets a context per entry: 0 for the last entry or when both it and the next weigh at least
    /// 640, 1 when it is at least 640 and the next is below, and 2 when it is below 640; weights
    /// [644, 8, 2] give [1, 2, 0].
    /// </summary>
    private void FinishCandidates(int mode, int newVectors, BlockContext block) {
        int pixelWidth = LookupTables.GetIntTable01()[(int)block.alphaMask];
        int pixelHeight = LookupTables.GetIntTable02()[(int)block.alphaMask];
        int listCount = mode > 0 ? 2 : 1;
        block.colorSpace.SetValues(new int[block.colorSpace.GetDepth()]);
        for (int index = 0; index < block.colorSpace.GetDepth(); index++) {
            int weightContext = 0;
            if (index + 1 < block.colorSpace.GetDepth()) {
                int current = GetWeights()[index];
                int next = GetWeights()[index + 1];
                if (current >= 640) {
                    if (next < 640) {
                        weightContext = 1;
                    }
                } else {
                    weightContext = 2;
                }
            }
            block.colorSpace.GetValues()[index] = weightContext;
        }
        for (int list = 0; list < listCount; list++) {
            for (int index = 0; index < block.colorSpace.GetDepth(); index++) {
                // Each component is cloned and passed through ancc with a bound of 128 plus 8
                // times the pixel dimension (256 for 16); the result replaces the stored array, so
                // the array it came from is left unchanged.
                int[] vector = (int[])block.colorSpace.GetVolume()[index][list].Clone();
                vector[0] = context.ancc.coqn(vector[0], 128 + pixelHeight * 8, block.colorSpace);
                vector[1] = context.ancc.coqo(vector[1], 128 + pixelWidth * 8, block.colorSpace);
                block.colorSpace.GetVolume()[index][list] = vector;
            }
        }
        // With no near match the count is the reference match count (0 to 2); with one it is 3 or
        // 4 and the phase 2 or 3; with two it is 5 and the phase 4 or 5, the lower value whenever
        // near-pass new-vector hits occurred.
        if (GetNearestMatchCount() == 0) {
            block.colorSpace.SetPhase(Math.Min(GetReferenceMatchCount(), 1));
            block.colorSpace.SetCount(GetReferenceMatchCount());
        } else if (GetNearestMatchCount() == 1) {
            block.colorSpace.SetPhase(3 - Math.Min(newVectors, 1));
            block.colorSpace.SetCount(2 + GetReferenceMatchCount());
        } else {
            block.colorSpace.SetPhase(5 - Math.Min(newVectors, 1));
            block.colorSpace.SetCount(5);
        }
    }

    /// <summary>
    /// Adds one sample from the neighbour at the given offset. The neighbour must use only list 0,
    /// with the block's list-0 reference. Its origin and size give the neighbour's centre, scaled
    /// by 8, and the same point moved by its vector. The sample is accepted when that vector lies
    /// within the threshold of Scratch's vector in summed absolute difference.
    /// </summary>
    private void AddWarpSample(int rowOffset, int columnOffset, BlockContext block, FrameHeader frame) {
        if (GetWarpSampleCount() >= 8) {
            return;
        }
        int row = (int)(block.blueMask + rowOffset);
        int col = (int)(block.greenMask + columnOffset);
        if (block.header.bntc.clhq(row, col) == 0) {
            return;
        }
        if (frame.aksn()[row, col, 0] == -1) {
            return;
        }
        if (frame.aksn()[row, col, 0] != (int)block.colorSpace.GetBuffer().agek[0]) {
            return;
        }
        if (frame.aksn()[row, col, 1] != -1) {
            return;
        }
        int size = frame.akth()[row, col];
        int width = LookupTables.GetByteTable03()[size];
        int height = LookupTables.GetByteTable04()[size];
        // Aligns the position down to the neighbour's origin; e.g. height 4 and row 9 give 8, and
        // centreY = 32 + 8 - 1 = 39.
        int baseRow = row & ~(height - 1);
        int baseCol = col & ~(width - 1);
        int centerY = baseRow * 4 + height * 2 - 1;
        int centerX = baseCol * 4 + width * 2 - 1;
        // The block's larger pixel dimension, bounded by 16 and 112 through BitMath.Clamp.
        int threshold = BitMath.Clamp(16, 112, Math.Max(LookupTables.GetIntTable01()[(int)block.alphaMask], LookupTables.GetIntTable02()[(int)block.alphaMask]));
        int deltaY = Math.Abs(frame.aksr()[baseRow][baseCol][0][0] - block.colorSpace.Scratch.bqad()[0][0]);
        int deltaX = Math.Abs(frame.aksr()[baseRow][baseCol][0][1] - block.colorSpace.Scratch.bqad()[0][1]);
        bool accepted = deltaY + deltaX <= threshold;
        int[] sample = new int[4];
        sample[0] = centerY * 8;
        sample[1] = centerX * 8;
        sample[2] = centerY * 8 + frame.aksr()[baseRow][baseCol][0][0];
        sample[3] = centerX * 8 + frame.aksr()[baseRow][baseCol][0][1];
        int count = GetWarpSampleCount();
        SetWarpSampleCount(count + 1);
        // A rejected sample is kept only when it is the first one; it lands at the current
        // accepted count, 0 at that point, and a later accepted sample overwrites it.
        if (!accepted && GetWarpSampleCount() > 1) {
            return;
        }
        for (int i = 0; i < 4; i++) {
            CandidateVectors()[block.colorSpace.Palette.bdni()][i] = sample[i];
        }
        if (accepted) {
            CoefficientCounter counter = block.colorSpace.Palette;
            int accepted_count = counter.bdni();
            counter.bdnj(accepted_count + 1);
        }
    }
}
