/*
 * Selects which probability table the shared arithmetic decoder reads for a given syntax element,
 * then decodes one symbol from it. Each public Get method derives a small context number and uses
 * it to index an int[] table taken from contextTables. The context comes from neighbouring-block
 * state: the CodecState or BlockContext fields, the per-position grids in the frame header's
 * FrameState, or LookupTables. The method then returns contextTables.DecodeSymbol of that array.
 * All calls go through the one decoder, so the order of calls is the order in which symbols are
 * read. DispatchNamedContext maps a string name to one of these selectors.
 */
using System;

internal class AvifContextSelector {
    /// <summary>
    /// Supplies every probability array, through accessors grouped by nesting depth (Vector,
    /// Matrix, Volume, Cube), and the DecodeSymbol call that every selector ends with.
    /// </summary>
    protected readonly ArithmeticDecoder contextTables;
    /// <summary>
    /// Provides derived values the selectors need: wrapped order-hint differences, the transform
    /// type (GetPredictedSample), per-plane block sizes (GetPlaneSample) and the size index of a
    /// width/height pair (FindIndexByPair).
    /// </summary>
    private readonly AvifDecodeContext decodeContext;
    /// <summary>
    /// Gives access to the frame and sequence headers. FrameState grids are indexed [row, column],
    /// where blueMask acts as the block row and greenMask as the block column.
    /// </summary>
    private readonly SelneNo.FileFormats.Avif.AvifImage image;
    /// <summary>
    /// Indexed [txSize, min(row, 4), min(column, 4)] in GetCoefficientContext and added to the
    /// neighbour level for class-0 transforms away from the top-left position.
    /// </summary>
    private readonly int[,,] coefContextOffsets;
    /// <summary>
    /// Indexed by a row or column distance capped at 2, for transforms of class 1 or 2 in
    /// GetCoefficientContext.
    /// </summary>
    private readonly int[] coefClassOffsets;
    /// <summary>
    /// Two-dimensional map read as [count &gt;&gt; 1, min(phase, 4)] by GetYModeContext to turn
    /// block state into a row of Matrix030.
    /// </summary>
    private readonly int[,] yModeContextMap;
    /// <summary>
    /// Maps a neighbour's YModes entry to a context index. GetOrderContext uses it once for the
    /// above neighbour and once for the left.
    /// </summary>
    private readonly int[] orderContextMap;
    /// <summary>
    /// Translates Filter.Mode into the mode index used by GetIntraModeContext when the block's
    /// filter is enabled.
    /// </summary>
    private readonly int[] filterModeMap;
    /// <summary>
    /// Row and column offsets, three per transform class, read as [txClass, step, 0 or 1] to find
    /// the neighbours summed in GetPartitionContext.
    /// </summary>
    private readonly byte[,,] neighborOffsets;
    /// <summary>
    /// The return value is the decoded symbol from whichever selector the name picks, not a table
    /// index.
    /// </summary>
    public int GetNamedIndex(string name) {
        return DispatchNamedContext(name);
    }
    /// <summary>
    /// Context-free selector: the same vector is read every time, so the result depends only on the
    /// decoder's current state.
    /// </summary>
    public int GetPrimaryContext() {
        int[] cdf = contextTables.GetVector088();
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Context-free, like GetPrimaryContext, but over Vector087.
    /// </summary>
    public int GetSecondaryContext() {
        int[] cdf = contextTables.GetVector087();
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Context-free, over Vector086.
    /// </summary>
    public int GetTertiaryContext() {
        int[] cdf = contextTables.GetVector086();
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Flattens (row, column) row-major with three columns and rows counted from 1. Row 1, column 2
    /// gives index 2; row 2, column 0 gives index 3.
    /// </summary>
    public int GetGridContext(int row, int column) {
        int index = checked((row - 1) * 3 + column);
        int[] cdf = contextTables.GetMatrix085()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Computes the same index over the same table as GetGridContext. DispatchNamedContext calls it
    /// with its grid column and row arguments in swapped order.
    /// </summary>
    public int GetGridContextMirror(int row, int column) {
        int index = checked((row - 1) * 3 + column);
        int[] cdf = contextTables.GetMatrix085()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Context-free, over Vector077.
    /// </summary>
    public int GetQuadContext() {
        int[] cdf = contextTables.GetVector077();
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// The block's alphaMask value is used directly as the row of Matrix074, so it must fall within
    /// that table's first dimension.
    /// </summary>
    public int GetLumaPlaneContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix074()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Same alphaMask-as-row pattern as GetLumaPlaneContext, over Matrix079.
    /// </summary>
    public int GetChromaPlaneContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix079()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Same alphaMask-as-row pattern, over Matrix084.
    /// </summary>
    public int GetChromaAltContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix084()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// alphaMask first indexes ByteTable05, and that entry minus one picks the row of Matrix083.
    /// The alphaMask values that reach here therefore need table entries of at least 1.
    /// </summary>
    public int GetBlockSizeContext(CodecState state) {
        int index = checked(LookupTables.GetByteTable05()[unchecked((int)state.GetContext().alphaMask)] - 1);
        int[] cdf = contextTables.GetMatrix083()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Same ByteTable05-minus-one mapping as GetBlockSizeContext, but over Matrix075.
    /// </summary>
    public int GetBlockSizeAltContext(CodecState state) {
        int index = checked(LookupTables.GetByteTable05()[unchecked((int)state.GetContext().alphaMask)] - 1);
        int[] cdf = contextTables.GetMatrix075()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// alphaMask picks the row of Matrix082 directly.
    /// </summary>
    public int GetEdgeContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix082()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSplitContext(CodecState state) {
        // Each distance is the absolute wrapped difference between a reference frame's order hint
        // and the current frame's order hint, for RefFrames[0] and RefFrames[1].
        int context, firstDistance = checked((int)System.Math.Abs(decodeContext.GetWrappedDifference(image.GetImageInfo().GetFrameHeader().FrameState.RefOrderHints[(int)state.GetBuffer().RefFrames[0]], image.GetImageInfo().GetFrameHeader().FrameState.OrderHint))), secondDistance = checked((int)System.Math.Abs(decodeContext.GetWrappedDifference(image.GetImageInfo().GetFrameHeader().FrameState.RefOrderHints[(int)state.GetBuffer().RefFrames[1]], image.GetImageInfo().GetFrameHeader().FrameState.OrderHint)));
        // Equal distances start the context at 3, unequal ones at 0. For example, distances 2 and
        // 2 start at 3, while 1 and 3 start at 0.
        context = (firstDistance == secondDistance) ? 3 : 0;
        // Above neighbour, present when stride is positive and read at row blueMask - 1. When
        // isPlanar is false it adds its CompGroupIndices entry; when isPlanar is true it adds 1
        // only if its first reference (lengths[0]) is 7.
        if (state.GetContext().stride > 0u) {
            if (!state.GetContext().isPlanar) {
                context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetCompGroupIndices()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask]));
            }
            else if (state.GetContext().lengths[0] == 7) {
                context = checked(context + 1);
            }
        }
        // Left neighbour, present when width is positive and read at column greenMask - 1. It
        // mirrors the above rule, using isTiled and offsets[0].
        if (state.GetContext().width > 0u) {
            if (!state.GetContext().isTiled) {
                context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetCompGroupIndices()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)]));
            }
            else if (state.GetContext().offsets[0] == 7) {
                context = checked(context + 1);
            }
        }
        // The context is not clamped, so it can reach the start value plus both neighbour
        // additions: for example 3 + 1 + 1 = 5.
        int[] cdf = contextTables.GetMatrix081()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSkipModeContext(CodecState state) {
        // Same neighbour walk as GetSplitContext over CompoundIndices. A planar or tiled neighbour
        // with first reference 7 adds 3 instead of 1.
        int context = 0;
        if (state.GetContext().stride > 0u) {
            if (!state.GetContext().isPlanar) {
                context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetCompoundIndices()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask]));
            }
            else if (state.GetContext().lengths[0] == 7) {
                context = checked(context + 3);
            }
        }
        if (state.GetContext().width > 0u) {
            if (!state.GetContext().isTiled) {
                context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetCompoundIndices()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)]));
            }
            else if (state.GetContext().offsets[0] == 7) {
                context = checked(context + 3);
            }
        }
        // Capped at 5: two neighbours contributing 3 each give 6, which becomes 5.
        context = System.Math.Min(5, context);
        int[] cdf = contextTables.GetMatrix080()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundContextA(CodecState state) {
        // Counts uses of references 3 and 4 among the up to four neighbour references.
        // CompareCounts turns this into 0 (fewer), 1 (equal) or 2 (more), which is the first index
        // of Volume078; the fixed second index 2 is this element's slot.
        int firstCount = CountReferences(3, state), secondCount = CountReferences(4, state), order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume078()[order][2];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundContextB(CodecState state) {
        // Compares the count of reference 2 against the combined count of 3 and 4. If above uses 2
        // and 3 and left uses 4 twice, the counts are 1 and 3, so order is 0; slot 1.
        int firstCount = CountReferences(2, state);
        int secondCount = checked(CountReferences(3, state) + CountReferences(4, state));
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume078()[order][1];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundContextC(CodecState state) {
        // Forward group 1 to 4 against backward group 5 to 7, summed over both neighbours; slot 0
        // of Volume078.
        int forwardCount = CountReferences(1, state);
        forwardCount = checked(forwardCount + CountReferences(2, state));
        forwardCount = checked(forwardCount + CountReferences(3, state));
        forwardCount = checked(forwardCount + CountReferences(4, state));
        int backwardCount = CountReferences(5, state);
        backwardCount = checked(backwardCount + CountReferences(6, state));
        backwardCount = checked(backwardCount + CountReferences(7, state));
        int order = CompareCounts(forwardCount, backwardCount);
        int[] cdf = contextTables.GetVolume078()[order][0];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRefFrameContext(CodecState state) {
        // lengths holds the above neighbour's two references and offsets the left neighbour's. A
        // neighbour is single when it is present and both of its flags are clear (isCompressed and
        // isPlanar above, hasAlpha and isTiled left). A single neighbour is also "same" when both
        // of its references lie on the same side of 5.
        int context, aboveFirst = state.GetContext().lengths[0], leftFirst, aboveSecond = state.GetContext().lengths[1];
        leftFirst = state.GetContext().offsets[0];
        int leftSecond = state.GetContext().offsets[1];
        bool aboveSingle = (state.GetContext().stride > 0u) && !state.GetContext().isCompressed && !state.GetContext().isPlanar, leftSingle = (state.GetContext().width > 0u) && !state.GetContext().hasAlpha && !state.GetContext().isTiled, aboveSame = (aboveSingle && HaveSameDirection(aboveFirst, aboveSecond)), leftSame = (leftSingle && HaveSameDirection(leftFirst, leftSecond));
        // Both neighbours present and neither has its first flag set (isCompressed above, hasAlpha
        // left). sameDirection compares the two first references.
        if (state.GetContext().stride > 0u && !state.GetContext().isCompressed && state.GetContext().width > 0u && !state.GetContext().hasAlpha) {
            int sameDirection = ((HaveSameDirection(aboveFirst, leftFirst)) ? 1 : 0);
            // Neither neighbour single: 1, or 3 when the first references share a side.
            if (!(aboveSingle || leftSingle)) {
                context = checked(1 + 2 * sameDirection);
            } else if (!(aboveSingle)) {
                context = (!(leftSame)) ? 1 : checked(3 + sameDirection);
            } else if (!(leftSingle)) {
                context = (!(aboveSame)) ? 1 : checked(3 + sameDirection);
            } else if (!(aboveSame || leftSame)) {
                context = 0;
            }
            else {
                // The test compares two booleans, (aboveFirst == 5) and (leftFirst == 5). So 4
                // results when both first references are 5 or neither is; for example 1 and 2 give
                // 4, while 5 and 2 give 3.
                context = (!(aboveSame) || !(leftSame)) ? 2 : checked(3 + ((aboveFirst == 5 == (leftFirst == 5)) ? 1 : 0));
            }
        } else if (state.GetContext().stride > 0u && state.GetContext().width > 0u) {
            if (aboveSingle) {
                context = checked(1 + 2 * ((aboveSame) ? 1 : 0));
            }
            else if (leftSingle) {
                context = checked(1 + 2 * ((leftSame) ? 1 : 0));
            }
            else {
                context = 2;
            }
        }
        else if (aboveSingle) {
            context = checked(4 * ((aboveSame) ? 1 : 0));
        } else {
            context = (leftSingle) ? checked(4 * ((leftSame) ? 1 : 0)) : 2;
        }
        int[] cdf = contextTables.GetMatrix076()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Set indices 1 and 3 choose a row of Matrix071 or Matrix073 through ByteTable16[txSize]. Set
    /// index 2 uses one vector whatever the transform size.
    /// </summary>
    public int GetTxTypeContext(int setIndex, int txSize) {
        int[] cdf = null;
        switch (setIndex) {
            case 1:
                cdf = contextTables.GetMatrix071()[(int)LookupTables.GetByteTable16()[txSize]];
                break;
            case 2:
                cdf = contextTables.GetVector072();
                break;
            case 3:
                cdf = contextTables.GetMatrix073()[(int)LookupTables.GetByteTable16()[txSize]];
                break;
            default:
                break;
        }
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetIntraModeContext(CodecState state, int variant, int txSize) {
        // With the block's filter enabled, the mode comes from filterModeMap of Filter.Mode;
        // otherwise YMode is used directly.
        int mode = (state.Filter.IsEnabled) ? filterModeMap[(int)state.Filter.Mode] : (int)state.YMode;
        int[] selected;
        // variant 1 or 2 picks Volume069 or Volume070, indexed by ByteTable16[txSize] and then by
        // mode. Any other variant throws ArgumentException with the variant appended to the
        // message.
        if (variant == 1) {
            selected = contextTables.GetVolume069()[(int)LookupTables.GetByteTable16()[txSize]][mode];
        } else if (variant == 2) {
            selected = contextTables.GetVolume070()[(int)LookupTables.GetByteTable16()[txSize]][mode];
        } else {
            string message = StringDecoder.DecodeString(312607950) + variant;
            throw new ArgumentException(message);
        }
        int[] cdf = selected;
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetPaletteContext(int index) {
        int[] cdf = null;
        // When DeltaLf.IsMulti is false, one vector is used and index is ignored; when true, index
        // picks the row of Matrix068.
        if (!image.GetImageInfo().GetFrameHeader().FrameState.DeltaLf.IsMulti) {
            cdf = contextTables.GetVector067();
        }
        else if (image.GetImageInfo().GetFrameHeader().FrameState.DeltaLf.IsMulti) {
            cdf = contextTables.GetMatrix068()[index];
        }
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// Context-free, over Vector066.
    /// </summary>
    public int GetFilterIntraContext() {
        int[] cdf = contextTables.GetVector066();
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMotionModeContext(CodecState state) {
        // The palette entry's Index is mapped through SbyteTable01 to the row used in whichever
        // matrix the luma size selects.
        int colorContext = LookupTables.GetSbyteTable01()[(int)state.GetContext().palette.Entry.Index];
        int size = state.Mapper.LumaSize;
        int[] cdf;
        // Luma sizes 2 to 8 map to Matrix053 through Matrix065, odd numbers only. Any other size
        // throws ArgumentException before anything is decoded.
        switch (size) {
            case 2:
                cdf = contextTables.GetMatrix053()[colorContext];
                break;
            case 3:
                cdf = contextTables.GetMatrix055()[colorContext];
                break;
            case 4:
                cdf = contextTables.GetMatrix057()[colorContext];
                break;
            case 5:
                cdf = contextTables.GetMatrix059()[colorContext];
                break;
            case 6:
                cdf = contextTables.GetMatrix061()[colorContext];
                break;
            case 7:
                cdf = contextTables.GetMatrix063()[colorContext];
                break;
            case 8:
                cdf = contextTables.GetMatrix065()[colorContext];
                break;
            default:
                string message = StringDecoder.DecodeString(312607970);
                throw new ArgumentException(message);
        }
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMotionVectorContext(CodecState state) {
        int[][] cdfs = null;
        // ChromaSize is checked before the switch, so every size that reaches it (2 to 8) assigns
        // cdfs. Out-of-range sizes throw InvalidDataException with the size appended.
        if (state.Mapper.ChromaSize < 2 || state.Mapper.ChromaSize > 8) {
            string message = StringDecoder.DecodeString(312607873);
            throw new System.IO.InvalidDataException(message + state.Mapper.ChromaSize.ToString());
        }
        int size = state.Mapper.ChromaSize;
        // Even-numbered tables Matrix052 through Matrix064, then indexed by the same
        // palette-derived row as GetMotionModeContext.
        switch (size) {
            case 2:
                cdfs = contextTables.GetMatrix052();
                break;
            case 3:
                cdfs = contextTables.GetMatrix054();
                break;
            case 4:
                cdfs = contextTables.GetMatrix056();
                break;
            case 5:
                cdfs = contextTables.GetMatrix058();
                break;
            case 6:
                cdfs = contextTables.GetMatrix060();
                break;
            case 7:
                cdfs = contextTables.GetMatrix062();
                break;
            case 8:
                cdfs = contextTables.GetMatrix064();
                break;
        }
        int colorContext = LookupTables.GetSbyteTable01()[(int)state.GetContext().palette.Entry.Index];
        int[] cdf = cdfs[colorContext];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetAngleContextA(CodecState state) {
        // Mapper.SizeContext picks the row of Matrix051 directly.
        int[] cdf = contextTables.GetMatrix051()[state.Mapper.SizeContext];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetAngleContextB(CodecState state) {
        // Same as GetAngleContextA, over Matrix050.
        int[] cdf = contextTables.GetMatrix050()[state.Mapper.SizeContext];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetTileContext(CodecState state) {
        // Any positive ChromaSize gives row 1; zero or a negative value gives row 0.
        int context = state.Mapper.ChromaSize > 0 ? 1 : 0;
        int[] cdf = contextTables.GetMatrix049()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRefMvContext(CodecState state) {
        // Counts present neighbours whose plane-0 PaletteSizes entry is positive, giving 0, 1 or
        // 2. SizeContext picks the outer index of Volume048.
        int context = 0;
        if (state.GetContext().stride > 0u) {
            if (image.GetImageInfo().GetFrameHeader().FrameState.GetPaletteSizes()[0, (int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask] > 0) {
                context = checked(context + 1);
            }
        }
        if (state.GetContext().width > 0u && image.GetImageInfo().GetFrameHeader().FrameState.GetPaletteSizes()[0, (int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)] > 0) {
            context = checked(context + 1);
        }
        int[] cdf = contextTables.GetVolume048()[state.Mapper.SizeContext][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetPartitionContext(CodecState state, int txSize, int position, int plane, int blockX, int blockY, ImageHeader7 header, int sizeContext, int planeType) {
        int magnitude, context, step, row, column;
        // txSize is first remapped through ByteTable23. The width exponent, row stride and height
        // all come from the remapped size.
        int adjustedSize = LookupTables.GetByteTable23()[txSize], log2Width = LookupTables.GetByteTable20()[adjustedSize];
        int stride = LookupTables.GetByteTable18()[adjustedSize], height = LookupTables.GetByteTable19()[adjustedSize];
        // Splits the scan position into row and column. With log2Width 3, position 19 gives row 2
        // and column 3.
        row = position >> log2Width;
        column = checked(position - (row << log2Width));
        magnitude = 0;
        // The transform type is reduced by GetTxClass to class 0, 1 or 2, and the class chooses
        // which three neighbour offsets are read.
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state);
        int txClass = GetTxClass(txType);
        // Adds up to three neighbour values from header.Values, each capped at 15, and skips
        // neighbours outside the transform. Rows are addressed with the table stride, not with 1
        // << log2Width.
        for (step = 0; step < 3; step = checked(step + 1)) {
            int neighborRow = checked(row + neighborOffsets[txClass, step, 0]);
            int neighborColumn = checked(column + neighborOffsets[txClass, step, 1]);
            if (neighborRow >= 0 && neighborColumn >= 0 && neighborRow < height && neighborColumn < (1 << log2Width)) {
                magnitude = checked(magnitude + System.Math.Min(header.Values[neighborRow * stride + neighborColumn], 15));
            }
        }
        // Halves with rounding up, then caps at 6: a sum of 0 gives 0, 5 gives 3, and 45 gives
        // min(23, 6) = 6.
        magnitude = System.Math.Min(checked(magnitude + 1) >> 1, 6);
        // Position 0 uses the magnitude alone (0 to 6). Class 0 adds 7 inside the top-left 2x2 and
        // 14 elsewhere; class 1 adds 7 only in column 0; class 2 adds 7 only in row 0. Results lie
        // in 0 to 20; for example class 0, row 3, column 1, magnitude 4 gives 18.
        context = position == 0 ? magnitude : txClass == 0 ? (row < 2 && column < 2 ? checked(magnitude + 7) : checked(magnitude + 14)) : txClass == 1 ? (column == 0 ? checked(magnitude + 7) : checked(magnitude + 14)) : (row == 0 ? checked(magnitude + 7) : checked(magnitude + 14));
        // sizeContext is capped at 3 before it indexes Cube101; planeType and the context pick the
        // inner arrays.
        int[] cdf = contextTables.GetCube101()[System.Math.Min(sizeContext, 3)][planeType][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCflContext(CodecState state, int plane, int aboveCount, int aboveStart, int leftCount, int leftStart, int sizeContext) {
        // The limits start as the frame's column and row counts. For planes other than 0 they are
        // shifted right by the subsampling, so they count that plane's units.
        int columnLimit = image.GetImageInfo().GetFrameHeader().FrameState.ColumnCount, rowLimit = image.GetImageInfo().GetFrameHeader().FrameState.RowCount;
        if (plane > 0) {
            columnLimit >>= image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX;
            rowLimit >>= image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY;
        }
        int signSum = 0, step = 0, aboveSign;
        // Each stored above DC sign of 1 counts -1 and each 2 counts +1; any other value adds
        // nothing. Positions at or past the column limit are skipped.
        for (; step < aboveCount; step = checked(step + 1)) {
            if (checked(aboveStart + step) < columnLimit) {
                aboveSign = checked((int)state.GetContext().header.Grid.AboveDcSigns[plane, aboveStart + step]);
                if (aboveSign == 1) {
                    signSum = checked(signSum - 1);
                } else if (aboveSign == 2) {
                    signSum = checked(signSum + 1);
                }
            }
        }
        step = 0;
        int leftSign;
        // Same tally for the left signs, bounded by the row limit.
        for (; step < leftCount; step = checked(step + 1)) {
            if (checked(leftStart + step) < rowLimit) {
                leftSign = checked((int)state.GetContext().header.Grid.LeftDcSigns[plane, leftStart + step]);
                if (leftSign == 1) {
                    signSum = checked(signSum - 1);
                }
                else if (leftSign == 2) {
                    signSum = checked(signSum + 1);
                }
            }
        }
        // Only the sign of the total matters: negative gives 1, positive 2, zero 0. Two above
        // signs of 2 and one left sign of 1 sum to +1, giving context 2.
        int context = signSum < 0 ? 1 : signSum > 0 ? 2 : 0;
        int[] cdf = contextTables.GetVolume098()[sizeContext][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDeltaLfContextA(CodecState state, int txSize, int plane, int blockX, int blockY, int[] scan, int index, int sizeContext, int planeType, ImageHeader7 header) {
        // With isEnd true, GetCoefficientContext returns 38 to 41. Subtracting 42 and adding 4
        // maps these to 0 to 3 in Cube099. The same index serves both as the scan lookup and as
        // the coefficient index.
        int context = checked(GetCoefficientContext(txSize, plane, blockX, blockY, scan[index], index, true, state, header) - 42 + 4);
        int[] cdf = contextTables.GetCube099()[sizeContext][planeType][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDeltaLfContextB(CodecState state, int txSize, int plane, int blockX, int blockY, int[] scan, int index, int sizeContext, int planeType, ImageHeader7 header) {
        // With isEnd false, the neighbour-magnitude context is used unchanged as the innermost
        // index of Cube100.
        int context = GetCoefficientContext(txSize, plane, blockX, blockY, scan[index], index, false, state, header);
        int[] cdf = contextTables.GetCube100()[sizeContext][planeType][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetLoopRestorationContext(int sizeContext, int planeType, int classIndex) {
        // classIndex is offset by 3, so class 3 reads row 0 of the innermost table.
        int[] cdf = contextTables.GetCube097()[sizeContext][planeType][checked(classIndex - 3)];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSegmentContextA(int index) {
        // index picks the row of Matrix096 directly; DispatchNamedContext passes planeType here.
        int[] cdf = contextTables.GetMatrix096()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSegmentContextB(int index) {
        // Same as GetSegmentContextA, over Matrix095.
        int[] cdf = contextTables.GetMatrix095()[index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetInterpFilterContextA(CodecState state, int plane, int txSize, int blockX, int blockY, ImageHeader7 header, int planeType) {
        // The transform type is collapsed to a flag: 1 for class 1 or 2, 0 for class 0. planeType
        // and this flag index Volume094. The next four selectors repeat this exactly over
        // Volume093 down to Volume090.
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state), hasClass = (GetTxClass(txType) != 0) ? 1 : 0;
        int[] cdf = contextTables.GetVolume094()[planeType][hasClass];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetInterpFilterContextB(CodecState state, int plane, int txSize, int blockX, int blockY, ImageHeader7 header, int planeType) {
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state), hasClass = (GetTxClass(txType) != 0) ? 1 : 0;
        int[] cdf = contextTables.GetVolume093()[planeType][hasClass];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetInterpFilterContextC(CodecState state, int plane, int txSize, int blockX, int blockY, ImageHeader7 header, int planeType) {
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state), hasClass = (GetTxClass(txType) != 0) ? 1 : 0;
        int[] cdf = contextTables.GetVolume092()[planeType][hasClass];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetInterpFilterContextD(CodecState state, int plane, int txSize, int blockX, int blockY, ImageHeader7 header, int planeType) {
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state), hasClass = (GetTxClass(txType) != 0) ? 1 : 0;
        int[] cdf = contextTables.GetVolume091()[planeType][hasClass];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetInterpFilterContextE(CodecState state, int plane, int txSize, int blockX, int blockY, ImageHeader7 header, int planeType) {
        int txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state), hasClass = (GetTxClass(txType) != 0) ? 1 : 0;
        int[] cdf = contextTables.GetVolume090()[planeType][hasClass];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetWedgeContext(BlockContext block, int plane, int txSize, int aboveCount, int aboveStart, int leftCount, int leftStart, int sizeContext) {
        // Limits are derived as in GetCflContext, shifted by subsampling for planes other than 0.
        int context, columnLimit = image.GetImageInfo().GetFrameHeader().FrameState.ColumnCount, rowLimit = image.GetImageInfo().GetFrameHeader().FrameState.RowCount;
        if (plane > 0) {
            columnLimit >>= image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX;
            rowLimit >>= image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY;
        }
        // Transform width and height come from ByteTable18 and ByteTable19. The block width and
        // height come from IntTable01 and IntTable02 of this plane's size for the block's
        // alphaMask.
        int txWidth = LookupTables.GetByteTable18()[txSize], txHeight = LookupTables.GetByteTable19()[txSize];
        int blockSize = checked((int)decodeContext.GetPlaneSample((int)block.alphaMask, plane));
        int blockWidth = LookupTables.GetIntTable01()[blockSize], blockHeight = LookupTables.GetIntTable02()[blockSize];
        // Plane 0: take the largest stored level above and to the left within the limits, and cap
        // each at 255 before classifying.
        if (plane == 0) {
            int aboveMax = 0, leftMax = 0;
            int step;
            for (step = 0; step < aboveCount; step = checked(step + 1)) {
                if (checked(aboveStart + step) < columnLimit) {
                    aboveMax = checked((int)System.Math.Max((long)aboveMax, (long)block.header.Grid.AboveLevels[plane, aboveStart + step]));
                }
            }
            step = 0;
            for (; step < leftCount; step = checked(step + 1)) {
                if (checked(leftStart + step) < rowLimit) {
                    leftMax = checked((int)System.Math.Max((long)leftMax, (long)block.header.Grid.LeftLevels[plane, leftStart + step]));
                }
            }
            aboveMax = System.Math.Min(aboveMax, 255);
            leftMax = System.Math.Min(leftMax, 255);
            // 0 when block and transform sizes match exactly; otherwise 1 when both maxima are 0;
            // 2 or 3 when only one is 0 (3 if the larger exceeds 3); 4 if both are at most 3; 5 if
            // only the smaller is at most 3; else 6. For example, above 2 and left 7 give 5.
            context = (blockWidth == txWidth && blockHeight == txHeight) ? 0 : (aboveMax == 0 && leftMax == 0) ? 1 : (aboveMax == 0 || leftMax == 0) ? checked(2 + ((System.Math.Max(aboveMax, leftMax) > 3) ? 1 : 0)) : (System.Math.Max(aboveMax, leftMax) <= 3) ? 4 : (System.Math.Min(aboveMax, leftMax) <= 3) ? 5 : 6;
        }
        else {
            // Other planes: OR together every level and DC-sign entry per side, so any non-zero
            // entry marks that side as non-zero.
            int aboveFlags = 0;
            int step;
            for (step = 0; step < aboveCount; step = checked(step + 1)) {
                if (checked(aboveStart + step) < columnLimit) {
                    aboveFlags |= checked((int)block.header.Grid.AboveLevels[plane, aboveStart + step]);
                    aboveFlags |= checked((int)block.header.Grid.AboveDcSigns[plane, aboveStart + step]);
                }
            }
            int leftFlags = 0;
            step = 0;
            for (; step < leftCount; step = checked(step + 1)) {
                if (checked(leftStart + step) < rowLimit) {
                    leftFlags |= checked((int)block.header.Grid.LeftLevels[plane, leftStart + step]);
                    leftFlags |= checked((int)block.header.Grid.LeftDcSigns[plane, leftStart + step]);
                }
            }
            // The number of non-zero sides (0 to 2) is shifted to 7 to 9, keeping these contexts
            // apart from the plane-0 range 0 to 6.
            context = checked((aboveFlags != 0 ? 1 : 0) + (leftFlags != 0 ? 1 : 0));
            context = checked(context + 7);
            // A block larger in area than its transform adds 3, giving 7 to 12. Both sides
            // non-zero with a larger block gives 12.
            if (checked(blockWidth * blockHeight > txWidth * txHeight)) {
                context = checked(context + 3);
            }
        }
        int[] cdf = contextTables.GetVolume089()[sizeContext][context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMvJointContextA(ReferenceEntry entry, int index, int subIndex) {
        // The entry's Context picks the outermost index; the caller's two indices pick the rest.
        // No block state is read here or in the three MvJoint selectors that follow.
        int[] cdf = contextTables.GetCube046()[(int)entry.Context][index][subIndex];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMvJointContextB(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume047()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMvJointContextC(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume043()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetMvJointContextD(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume045()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundTypeContextA(ReferenceEntry entry, int index, int subIndex) {
        // Same shape as the MvJoint selectors: entry Context first, then caller indices, over
        // Cube044 and then Volume042 to Volume040 and Matrix039.
        int[] cdf = contextTables.GetCube044()[(int)entry.Context][index][subIndex];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundTypeContextB(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume042()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundTypeContextC(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume041()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundTypeContextD(ReferenceEntry entry, int index) {
        int[] cdf = contextTables.GetVolume040()[(int)entry.Context][index];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundTypeContextE(ReferenceEntry entry) {
        int[] cdf = contextTables.GetMatrix039()[(int)entry.Context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSuperresContext(CodecState state) {
        // alphaMask picks the row of Matrix026 directly.
        int[] cdf = contextTables.GetMatrix026()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompoundRefContext(CodecState state, int direction) {
        // The base is a multiple of 4: ((direction & 1) * 2 + 1 if a second reference exists) * 4,
        // so 0, 4, 8 or 12. For example, direction 1 with a second reference gives 12.
        int context = checked((((direction & 1) * 2) + (((int)state.GetBuffer().RefFrames[1] > 0) ? 1 : 0)) * 4);
        // 3 marks a side that contributes no filter. It stays 3 when the neighbour is absent or
        // neither of its reference slots equals this block's first reference.
        int leftFilter = 3, aboveFilter = 3;
        if (state.GetContext().width > 0u) {
            if (image.GetImageInfo().GetFrameHeader().FrameState.GetRefFrames()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u), 0] == (int)state.GetBuffer().RefFrames[0] || image.GetImageInfo().GetFrameHeader().FrameState.GetRefFrames()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u), 1] == (int)state.GetBuffer().RefFrames[0]) {
                leftFilter = image.GetImageInfo().GetFrameHeader().FrameState.GetInterpFilters()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u), direction];
            }
        }
        if (state.GetContext().stride > 0u) {
            if (image.GetImageInfo().GetFrameHeader().FrameState.GetRefFrames()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask, 0] == (int)state.GetBuffer().RefFrames[0] || image.GetImageInfo().GetFrameHeader().FrameState.GetRefFrames()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask, 1] == (int)state.GetBuffer().RefFrames[0]) {
                aboveFilter = image.GetImageInfo().GetFrameHeader().FrameState.GetInterpFilters()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask, direction];
            }
        }
        // Matching filters add that filter; if only one side contributed, its filter is added; two
        // different contributed filters add 3. Left 1 with above 3 adds 1, and left 0 with above 2
        // adds 3.
        if (leftFilter == aboveFilter) {
            context = checked(context + leftFilter);
        } else if (leftFilter == 3) {
            context = checked(context + aboveFilter);
        } else if (aboveFilter == 3) {
            context = checked(context + leftFilter);
        } else {
            context = checked(context + 3);
        }
        int[] cdf = contextTables.GetMatrix025()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetYModeContext(CodecState state) {
        // Count is halved and phase capped at 4 before lookup. Count 5 and phase 7 read
        // yModeContextMap[2, 4].
        int context = yModeContextMap[state.GetCount() >> 1, System.Math.Min(state.GetPhase(), 4)];
        int[] cdf = contextTables.GetMatrix030()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextA(CodecState state) {
        // Volume038 is indexed by the comparison order and then a fixed slot per selector: A uses
        // slot 5 comparing references 5 and 6, B slot 4 comparing 3 and 4, and C slot 3 comparing
        // 1 and 2.
        int firstCount = CountReferences(5, state);
        int secondCount = CountReferences(6, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume038()[order][5];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextB(CodecState state) {
        int firstCount = CountReferences(3, state);
        int secondCount = CountReferences(4, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume038()[order][4];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextC(CodecState state) {
        int firstCount = CountReferences(1, state);
        int secondCount = CountReferences(2, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume038()[order][3];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextD(CodecState state) {
        // Group {1, 2} against group {3, 4}; slot 2.
        int firstCount = checked(CountReferences(1, state) + CountReferences(2, state));
        int secondCount = checked(CountReferences(3, state) + CountReferences(4, state));
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume038()[order][2];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextE(CodecState state) {
        // Group {5, 6} against reference 7; slot 1.
        int firstCount = checked(CountReferences(5, state) + CountReferences(6, state));
        int secondCount = CountReferences(7, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume038()[order][1];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextF(CodecState state) {
        // All forward references 1 to 4 against all backward references 5 to 7; slot 0. The
        // counting matches GetCompoundContextC but uses a different table.
        int forwardCount = CountReferences(1, state);
        forwardCount = checked(forwardCount + CountReferences(2, state));
        forwardCount = checked(forwardCount + CountReferences(3, state));
        forwardCount = checked(forwardCount + CountReferences(4, state));
        int backwardCount = CountReferences(5, state);
        backwardCount = checked(backwardCount + CountReferences(6, state));
        backwardCount = checked(backwardCount + CountReferences(7, state));
        int order = CompareCounts(forwardCount, backwardCount);
        int[] cdf = contextTables.GetVolume038()[order][0];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextG(CodecState state) {
        // Volume037 holds two slots: G compares 5 with 6 in slot 1, and H compares {5, 6} with 7
        // in slot 0.
        int firstCount = CountReferences(5, state);
        int secondCount = CountReferences(6, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume037()[order][1];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDrlContextH(CodecState state) {
        int firstCount = checked(CountReferences(5, state) + CountReferences(6, state));
        int secondCount = CountReferences(7, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume037()[order][0];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRefContextA(CodecState state) {
        // Volume036 has three slots: A compares 3 with 4, B compares 1 with 2, and C compares {1,
        // 2} with {3, 4}.
        int firstCount = CountReferences(3, state);
        int secondCount = CountReferences(4, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume036()[order][2];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRefContextB(CodecState state) {
        int firstCount = CountReferences(1, state);
        int secondCount = CountReferences(2, state);
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume036()[order][1];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRefContextC(CodecState state) {
        int firstCount = checked(CountReferences(1, state) + CountReferences(2, state));
        int secondCount = checked(CountReferences(3, state) + CountReferences(4, state));
        int order = CompareCounts(firstCount, secondCount);
        int[] cdf = contextTables.GetVolume036()[order][0];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompRefContextA(CodecState state) {
        // Adds the stored Skips value of each present neighbour as it stands, so those values must
        // keep the sum within Matrix035.
        int context = 0;
        if (state.GetContext().stride > 0u) {
            context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkips()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask]));
        }
        if (state.GetContext().width > 0u) {
            context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkips()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)]));
        }
        int[] cdf = contextTables.GetMatrix035()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompRefContextB(CodecState state) {
        // Same as GetCompRefContextA over SkipModes and Matrix034.
        int context = 0;
        if (state.GetContext().stride > 0u) {
            context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkipModes()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask]));
        }
        if (state.GetContext().width > 0u) {
            context = checked(context + unchecked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkipModes()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)]));
        }
        int[] cdf = contextTables.GetMatrix034()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetCompRefTypeContext(CodecState state) {
        int context;
        // Both present. With both flagged (isPlanar above, isTiled left) the result is 1 when
        // exactly one first reference is backward (5 to 7). With one side flagged it is 2, or 3
        // when that side's first reference is backward or its other flag (isCompressed or
        // hasAlpha) is set. With neither side flagged it is 4.
        if (state.GetContext().stride > 0u && state.GetContext().width > 0u) {
            if (state.GetContext().isPlanar && state.GetContext().isTiled) {
                context = (IsBackwardReference(state.GetContext().lengths[0]) ^ IsBackwardReference(state.GetContext().offsets[0])) ? 1 : 0;
            } else if (state.GetContext().isPlanar) {
                int baseValue = 2;
                int extra = (!IsBackwardReference(state.GetContext().lengths[0]) && !state.GetContext().isCompressed) ? 0 : 1;
                context = checked(baseValue + extra);
            } else if (state.GetContext().isTiled) {
                int baseValue = 2;
                int extra = (!IsBackwardReference(state.GetContext().offsets[0]) && !state.GetContext().hasAlpha) ? 0 : 1;
                context = checked(baseValue + extra);
            }
            else {
                context = 4;
            }
        } else if (state.GetContext().stride > 0u) {
            if (state.GetContext().isPlanar) {
                context = IsBackwardReference(state.GetContext().lengths[0]) ? 1 : 0;
            }
            else {
                context = 3;
            }
        } else if (state.GetContext().width > 0u) {
            if (state.GetContext().isTiled) {
                context = IsBackwardReference(state.GetContext().offsets[0]) ? 1 : 0;
            }
            else {
                context = 3;
            }
        } else {
            context = 1;
        }
        int[] cdf = contextTables.GetMatrix033()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetUniformContext() {
        int[] cdf = contextTables.GetVector023();
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSegmentIdContext(CodecState state) {
        // alphaMask picks the row of Matrix024 directly.
        int[] cdf = contextTables.GetMatrix024()[(int)state.GetContext().alphaMask];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSkipFlagContext(CodecState state) {
        int context;
        // Both present: 3 when hasAlpha and isCompressed are both set, 1 when only one is, else 0.
        // One present: 2 if that neighbour's flag (isCompressed above, hasAlpha left) is set, else
        // 0. Possible values are 0 to 3.
        if (state.GetContext().stride > 0u && state.GetContext().width > 0u) {
            context = (state.GetContext().hasAlpha && state.GetContext().isCompressed) ? 3 : ((state.GetContext().hasAlpha || state.GetContext().isCompressed) ? 1 : 0);
        }
        else if (state.GetContext().stride > 0u || state.GetContext().width > 0u) {
            context = checked((((state.GetContext().stride > 0u) ? state.GetContext().isCompressed : state.GetContext().hasAlpha) ? 1 : 0) * 2);
        } else {
            context = 0;
        }
        int[] cdf = contextTables.GetMatrix032()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetTxSizeContext(CodecState state, int index) {
        // The value stored at index in state's values array is the row of Matrix031.
        int[] cdf = contextTables.GetMatrix031()[state.GetValues()[index]];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetPlaneWidthContext(CodecState state) {
        // Count, limit and phase each pick a row directly in the next three selectors, over
        // Matrix029, Matrix028 and Matrix027.
        int[] cdf = contextTables.GetMatrix029()[state.GetCount()];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetPlaneHeightContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix028()[state.GetLimit()];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetBlockModeContext(CodecState state) {
        int[] cdf = contextTables.GetMatrix027()[state.GetPhase()];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetBlockPositionContext(CodecState state) {
        // The left prediction flag at the block row (blueMask) plus the above flag at the block
        // column (greenMask).
        int context = checked(state.GetContext().header.Grid.LeftSegmentPredictions[unchecked((int)state.GetContext().blueMask)] + state.GetContext().header.Grid.AboveSegmentPredictions[unchecked((int)state.GetContext().greenMask)]);
        int[] cdf = contextTables.GetMatrix017()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetTriangleContext(int first, int second, int third) {
        // first negative gives 0; all three equal gives 2; any pair equal gives 1; all different
        // gives 0. (4, 4, 2) gives 1, and (3, 1, 2) gives 0.
        int context = first < 0 ? 0 : (first == second && first == third) ? 2 : (first == second || first == third || second == third) ? 1 : 0;
        int[] cdf = contextTables.GetMatrix016()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetEdgeFlagContext(BlockContext block, int row, int column, int txSize) {
        // Each flag is 1 when the neighbouring transform width or height is below this
        // transform's. Absent neighbours report 64, so they rarely set a flag.
        int aboveSmaller = GetAboveTxWidth(row, column, block) < LookupTables.GetByteTable18()[txSize] ? 1 : 0, leftSmaller = GetLeftTxHeight(row, column, block) < LookupTables.GetByteTable19()[txSize] ? 1 : 0, context;
        // The block's larger dimension, capped at 64, is turned into the square size index
        // maxIndex.
        int maxSize = System.Math.Min(64, System.Math.Max(LookupTables.GetIntTable01()[(int)block.alphaMask], LookupTables.GetIntTable02()[(int)block.alphaMask]));
        int maxIndex = decodeContext.FindIndexByPair(maxSize, maxSize);
        // (ByteTable17[txSize] differs from maxIndex ? 3 : 0) + (4 - maxIndex) * 6 + both flags.
        // With maxIndex 3, a differing size and one smaller neighbour: 3 + 6 + 1 = 10.
        context = checked((((LookupTables.GetByteTable17()[txSize] != maxIndex) ? 1 : 0) * 3) + ((4 - maxIndex) * 6) + aboveSmaller + leftSmaller);
        int[] cdf = contextTables.GetMatrix022()[context];
        return contextTables.DecodeSymbol(cdf);
    }
    /// <summary>
    /// The flags compare the above width and left height, taken from the block size for an inter
    /// neighbour, against this transform's width and height. Only present neighbours count, so the
    /// context is 0..2.
    /// </summary>
    public int GetLastCoefContext(BlockContext block) {
        // The current transform's width and height come from the pixel reader's SizeIndex.
        int maxWidth = LookupTables.GetByteTable18()[(int)block.pixelReader.GetInfo().SizeIndex], maxHeight = LookupTables.GetByteTable19()[(int)block.pixelReader.GetInfo().SizeIndex];
        byte[] aboveWidths = image.GetImageInfo().GetFrameHeader().FrameState.AboveTxWidths, leftHeights = image.GetImageInfo().GetFrameHeader().FrameState.LeftTxHeights;
        int aboveIndex = image.GetImageInfo().GetFrameHeader().FrameState.AboveTxIndex, leftIndex = image.GetImageInfo().GetFrameHeader().FrameState.LeftTxIndex;
        // Default neighbour sizes are the stored transform widths and heights at FrameState's
        // running above and left indices.
        int aboveWidth = aboveWidths[aboveIndex], leftHeight = leftHeights[leftIndex];
        if (block.stride > 0u) {
            if (image.GetImageInfo().GetFrameHeader().FrameState.GetIsInters()[(int)checked(block.blueMask - 1u), (int)block.greenMask] > 0) {
                int aboveSize = image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[(int)checked(block.blueMask - 1u), (int)block.greenMask];
                aboveWidth = LookupTables.GetIntTable01()[aboveSize];
            }
        }
        if (block.width > 0u && image.GetImageInfo().GetFrameHeader().FrameState.GetIsInters()[(int)block.blueMask, (int)checked(block.greenMask - 1u)] > 0) {
            int leftSize = image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[(int)block.blueMask, (int)checked(block.greenMask - 1u)];
            leftHeight = LookupTables.GetIntTable02()[leftSize];
        }
        int aboveFlag = (aboveWidth >= maxWidth) ? 1 : 0;
        int leftFlag = (leftHeight >= maxHeight) ? 1 : 0;
        int context;
        if (block.stride > 0u && block.width > 0u) {
            context = checked(aboveFlag + leftFlag);
        } else if (block.stride > 0u) {
            context = aboveFlag;
        } else if (block.width > 0u) {
            context = leftFlag;
        } else {
            context = 0;
        }
        int[] cdf;
        // Depths 4, 3 and 2 pick Matrix021, Matrix020 and Matrix019; any other depth falls back to
        // Matrix018.
        switch (block.pixelReader.GetInfo().Depth) {
            case 4:
                cdf = contextTables.GetMatrix021()[context];
                break;
            case 3:
                cdf = contextTables.GetMatrix020()[context];
                break;
            case 2:
                cdf = contextTables.GetMatrix019()[context];
                break;
            default:
                cdf = contextTables.GetMatrix018()[context];
                break;
        }
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDirectionalContextA(GridNode node, int blockSize, int row, int column) {
        int[] cdf;
        int context;
        // The context has bit 0 set when the visible above neighbour's ByteTable01 size is below
        // this block's, and bit 1 when the visible left neighbour's ByteTable02 size is below it,
        // giving 0 to 3. The chosen row is not decoded itself; it is folded into a two-symbol
        // distribution.
        int size = LookupTables.GetByteTable01()[blockSize], sum;
        bool aboveSmaller = node.IsVisible && LookupTables.GetByteTable01()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[checked(row - 1), column]] < size;
        int neighbors = checked((node.IsLeftVisible && LookupTables.GetByteTable02()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[row, checked(column - 1)]] < size ? 2 : 0) + (aboveSmaller ? 1 : 0));
        context = neighbors;
        switch (size) {
            case 2:
                cdf = contextTables.GetMatrix012()[context];
                break;
            case 3:
                cdf = contextTables.GetMatrix013()[context];
                break;
            case 4:
                cdf = contextTables.GetMatrix014()[context];
                break;
            default:
                cdf = contextTables.GetMatrix015()[context];
                break;
        }
        // Sums cdf[1]-cdf[0] and the gaps from cdf[2] to cdf[6], leaving out cdf[2]-cdf[1]. The
        // terms telescope to (cdf[1]-cdf[0]) + (cdf[6]-cdf[2]).
        sum = checked(cdf[1] - cdf[0] + cdf[3] - cdf[2] + cdf[4] - cdf[3] + cdf[5] - cdf[4] + cdf[6] - cdf[5]);
        // Block size 15 leaves out the extra gap cdf[8]-cdf[7].
        if (blockSize != 15) {
            sum = checked(sum + (cdf[8] - cdf[7]));
        }
        // The sum becomes the weight of the second symbol in a binary distribution scaled to
        // 32768. A sum of 12000 gives {20768, 32768, 0}.
        int remaining = checked(32768 - sum);
        int[] binaryCdf = new int[] { remaining, 32768, 0 };
        return contextTables.DecodeSymbol(binaryCdf);
    }
    public int GetDirectionalContextB(GridNode node, int blockSize, int row, int column) {
        int[] cdf;
        int context;
        int size = LookupTables.GetByteTable01()[blockSize], sum;
        bool aboveSmaller = node.IsVisible && LookupTables.GetByteTable01()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[checked(row - 1), column]] < size;
        int neighbors = checked((node.IsLeftVisible && LookupTables.GetByteTable02()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[row, checked(column - 1)]] < size ? 2 : 0) + (aboveSmaller ? 1 : 0));
        context = neighbors;
        switch (size) {
            case 2:
                cdf = contextTables.GetMatrix012()[context];
                break;
            case 3:
                cdf = contextTables.GetMatrix013()[context];
                break;
            case 4:
                cdf = contextTables.GetMatrix014()[context];
                break;
            default:
                cdf = contextTables.GetMatrix015()[context];
                break;
        }
        // Picks a different set of gaps than GetDirectionalContextA. They telescope to
        // (cdf[4]-cdf[1]) + (cdf[7]-cdf[5]), plus cdf[9]-cdf[8] unless the block size is 15.
        sum = checked(cdf[2] - cdf[1] + cdf[3] - cdf[2] + cdf[4] - cdf[3] + cdf[6] - cdf[5] + cdf[7] - cdf[6]);
        if (blockSize != 15) {
            sum = checked(sum + (cdf[9] - cdf[8]));
        }
        int remaining = checked(32768 - sum);
        int[] binaryCdf = new int[] { remaining, 32768, 0 };
        return contextTables.DecodeSymbol(binaryCdf);
    }
    public int GetDirectionalContextC(GridNode node, int blockSize, int row, int column) {
        // Same neighbour context as the other two directional selectors, but the row is decoded
        // directly. Size 1 has its own table, Matrix011, whereas A and B send it to the default
        // table.
        byte size = LookupTables.GetByteTable01()[blockSize];
        int threshold = size;
        bool aboveSmaller = node.IsVisible && LookupTables.GetByteTable01()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[checked(row - 1), column]] < threshold;
        int neighbors = checked((node.IsLeftVisible && LookupTables.GetByteTable02()[image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[row, checked(column - 1)]] < threshold ? 2 : 0) + (aboveSmaller ? 1 : 0));
        int context = neighbors;
        int[] cdf;
        switch (threshold) {
            case 1:
                cdf = contextTables.GetMatrix011()[context];
                break;
            case 2:
                cdf = contextTables.GetMatrix012()[context];
                break;
            case 3:
                cdf = contextTables.GetMatrix013()[context];
                break;
            case 4:
                cdf = contextTables.GetMatrix014()[context];
                break;
            default:
                cdf = contextTables.GetMatrix015()[context];
                break;
        }
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetRowIndexContext(CodecState state) {
        // UvMode minus one picks a row of Matrix009. GetColIndexContext uses the same table with
        // YMode.
        int angleIndex = checked((int)state.UvMode - 1);
        int[] cdf = contextTables.GetMatrix009()[angleIndex];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetColIndexContext(CodecState state) {
        int angleIndex = checked((int)state.YMode - 1);
        int[] cdf = contextTables.GetMatrix009()[angleIndex];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetSizeFlagContext(CodecState state) {
        int[] cdf;
        // Matrix008 is used when the state is ready and the plane-1 sample is zero, or when it is
        // not ready and the block's larger dimension is at most 32. Otherwise Matrix007 is used.
        // YMode picks the row either way.
        if (state.GetReady() && ((ulong)decodeContext.GetPlaneSample(checked((int)state.GetContext().alphaMask), 1) == 0ul)) {
            cdf = contextTables.GetMatrix008()[(int)state.YMode];
        } else {
            cdf = (!(state.GetReady()) && (System.Math.Max(LookupTables.GetIntTable01()[(int)state.GetContext().alphaMask], LookupTables.GetIntTable02()[(int)state.GetContext().alphaMask]) <= 32)) ? contextTables.GetMatrix008()[(int)state.YMode] : contextTables.GetMatrix007()[(int)state.YMode];
        }
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetDepthContext(CodecState state) {
        // Unlike GetBlockSizeContext, the ByteTable05 entry is used without subtracting one.
        int depth = LookupTables.GetByteTable05()[(int)state.GetContext().alphaMask];
        int[] cdf = contextTables.GetMatrix006()[depth];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetOrderContext(CodecState state) {
        // An absent neighbour supplies mode 0, which still goes through orderContextMap like any
        // stored mode.
        int aboveContext = orderContextMap[state.GetContext().stride > 0u ? image.GetImageInfo().GetFrameHeader().FrameState.GetYModes()[(int)checked(state.GetContext().blueMask - 1u), (int)state.GetContext().greenMask] : 0];
        int[] map = orderContextMap;
        int leftMode = state.GetContext().width > 0u ? image.GetImageInfo().GetFrameHeader().FrameState.GetYModes()[(int)state.GetContext().blueMask, (int)checked(state.GetContext().greenMask - 1u)] : 0;
        int leftContext = map[leftMode];
        // The above context picks the outer index of Volume005, the left context the inner one.
        int[] cdf = contextTables.GetVolume005()[aboveContext][leftContext];
        return contextTables.DecodeSymbol(cdf);
    }
    public int GetBaseContext() {
        int[] cdf = contextTables.GetVector010();
        return contextTables.DecodeSymbol(cdf);
    }
    private int DispatchNamedContext(string name) {
        // Each local keeps its null or zero value, and those are the arguments the selected method
        // receives.
        CodecState state = null;
        ReferenceEntry entry = null;
        ImageHeader7 header = null;
        BlockContext block = null;
        GridNode node = null;
        int[] scan = null;
        int size = 0, row = 0, column = 0, edgeRow = 0, edgeColumn = 0, txSize = 0;
        int first = 0, second = 0, third = 0, txIndex = 0, direction = 0, refIndex = 0, subIndex = 0, extraIndex = 0;
        int plane = 0, blockX = 0, blockY = 0, aboveCount = 0, leftCount = 0, sizeContext = 0, planeType = 0;
        int restorationClass = 0, position = 0, variant = 0, gridRow = 0, gridColumn = 0;
        // Names are matched by ordinal, case-sensitive equality in this order; the first match
        // wins.
        if (name == StringDecoder.DecodeString(312607818)) return GetBaseContext();
        if (name == StringDecoder.DecodeString(312608644)) return GetOrderContext(state);
        if (name == StringDecoder.DecodeString(312608685)) return GetDepthContext(state);
        if (name == StringDecoder.DecodeString(312608601)) return GetSizeFlagContext(state);
        if (name == StringDecoder.DecodeString(312608513)) return GetColIndexContext(state);
        if (name == StringDecoder.DecodeString(312609261)) return GetRowIndexContext(state);
        if (name == StringDecoder.DecodeString(312609090)) return GetDirectionalContextC(node, size, row, column);
        if (name == StringDecoder.DecodeString(312608569)) return GetDirectionalContextB(node, size, row, column);
        if (name == StringDecoder.DecodeString(312608453)) return GetDirectionalContextA(node, size, row, column);
        if (name == StringDecoder.DecodeString(312609074)) return GetLastCoefContext(block);
        if (name == StringDecoder.DecodeString(312608845)) return GetEdgeFlagContext(block, edgeRow, edgeColumn, txSize);
        if (name == StringDecoder.DecodeString(312608858)) return GetTriangleContext(first, second, third);
        if (name == StringDecoder.DecodeString(312609733)) return GetBlockPositionContext(state);
        if (name == StringDecoder.DecodeString(312608702)) return GetBlockModeContext(state);
        if (name == StringDecoder.DecodeString(312608619)) return GetPlaneHeightContext(state);
        if (name == StringDecoder.DecodeString(312608691)) return GetPlaneWidthContext(state);
        if (name == StringDecoder.DecodeString(312608965)) return GetTxSizeContext(state, txIndex);
        if (name == StringDecoder.DecodeString(312608980)) return GetSkipFlagContext(state);
        if (name == StringDecoder.DecodeString(312609772)) return GetSegmentIdContext(state);
        if (name == StringDecoder.DecodeString(312609705)) return GetUniformContext();
        if (name == StringDecoder.DecodeString(312609106)) return GetCompRefTypeContext(state);
        if (name == StringDecoder.DecodeString(312609122)) return GetCompRefContextB(state);
        if (name == StringDecoder.DecodeString(312609713)) return GetCompRefContextA(state);
        if (name == StringDecoder.DecodeString(312608999)) return GetRefContextC(state);
        if (name == StringDecoder.DecodeString(312607832)) return GetRefContextB(state);
        if (name == StringDecoder.DecodeString(312607846)) return GetRefContextA(state);
        if (name == StringDecoder.DecodeString(312607860)) return GetDrlContextH(state);
        if (name == StringDecoder.DecodeString(312609270)) return GetDrlContextG(state);
        if (name == StringDecoder.DecodeString(312608509)) return GetDrlContextF(state);
        if (name == StringDecoder.DecodeString(312608393)) return GetDrlContextE(state);
        if (name == StringDecoder.DecodeString(312608405)) return GetDrlContextD(state);
        if (name == StringDecoder.DecodeString(312608417)) return GetDrlContextC(state);
        if (name == StringDecoder.DecodeString(312608333)) return GetDrlContextB(state);
        if (name == StringDecoder.DecodeString(312608345)) return GetDrlContextA(state);
        if (name == StringDecoder.DecodeString(312608357)) return GetYModeContext(state);
        if (name == StringDecoder.DecodeString(312609217)) return GetCompoundRefContext(state, direction);
        if (name == StringDecoder.DecodeString(312607746)) return GetSuperresContext(state);
        if (name == StringDecoder.DecodeString(312609014)) return GetCompoundTypeContextE(entry);
        if (name == StringDecoder.DecodeString(312608637)) return GetCompoundTypeContextD(entry, refIndex);
        if (name == StringDecoder.DecodeString(312608905)) return GetCompoundTypeContextC(entry, refIndex);
        if (name == StringDecoder.DecodeString(312608465)) return GetCompoundTypeContextB(entry, refIndex);
        if (name == StringDecoder.DecodeString(312609604)) return GetCompoundTypeContextA(entry, refIndex, subIndex);
        if (name == StringDecoder.DecodeString(312609619)) return GetMvJointContextD(entry, refIndex);
        if (name == StringDecoder.DecodeString(312609575)) return GetMvJointContextC(entry, refIndex);
        if (name == StringDecoder.DecodeString(312609595)) return GetMvJointContextB(entry, refIndex);
        if (name == StringDecoder.DecodeString(312608580)) return GetMvJointContextA(entry, refIndex, extraIndex);
        // blockX and blockY are passed as the above and left start positions.
        if (name == StringDecoder.DecodeString(312608920)) return GetWedgeContext(block, plane, txSize, aboveCount, blockX, leftCount, blockY, sizeContext);
        if (name == StringDecoder.DecodeString(312609138)) return GetInterpFilterContextE(state, plane, txSize, blockX, blockY, header, planeType);
        if (name == StringDecoder.DecodeString(312609026)) return GetInterpFilterContextD(state, plane, txSize, blockX, blockY, header, planeType);
        if (name == StringDecoder.DecodeString(312609042)) return GetInterpFilterContextC(state, plane, txSize, blockX, blockY, header, planeType);
        if (name == StringDecoder.DecodeString(312608875)) return GetInterpFilterContextB(state, plane, txSize, blockX, blockY, header, planeType);
        if (name == StringDecoder.DecodeString(312608888)) return GetInterpFilterContextA(state, plane, txSize, blockX, blockY, header, planeType);
        if (name == StringDecoder.DecodeString(312608777)) return GetSegmentContextB(planeType);
        if (name == StringDecoder.DecodeString(312607760)) return GetSegmentContextA(planeType);
        if (name == StringDecoder.DecodeString(312609058)) return GetLoopRestorationContext(sizeContext, planeType, restorationClass);
        // column is passed as the scan index for both coefficient selectors.
        if (name == StringDecoder.DecodeString(312608790)) return GetDeltaLfContextB(state, txSize, plane, blockX, blockY, scan, column, sizeContext, planeType, header);
        if (name == StringDecoder.DecodeString(312609155)) return GetDeltaLfContextA(state, txSize, plane, blockX, blockY, scan, column, sizeContext, planeType, header);
        // planeType is passed in the size-context position.
        if (name == StringDecoder.DecodeString(312608527)) return GetCflContext(state, plane, aboveCount, blockX, leftCount, blockY, planeType);
        if (name == StringDecoder.DecodeString(312608939)) return GetPartitionContext(state, txSize, position, plane, blockX, blockY, header, sizeContext, planeType);
        if (name == StringDecoder.DecodeString(312608557)) return GetRefMvContext(state);
        if (name == StringDecoder.DecodeString(312609196)) return GetTileContext(state);
        if (name == StringDecoder.DecodeString(312609487)) return GetAngleContextB(state);
        if (name == StringDecoder.DecodeString(312609488)) return GetAngleContextA(state);
        if (name == StringDecoder.DecodeString(312609522)) return GetMotionVectorContext(state);
        if (name == StringDecoder.DecodeString(312609432)) return GetMotionModeContext(state);
        if (name == StringDecoder.DecodeString(312607806)) return GetFilterIntraContext();
        if (name == StringDecoder.DecodeString(312609662)) return GetPaletteContext(extraIndex);
        if (name == StringDecoder.DecodeString(312608369)) return GetIntraModeContext(state, variant, txSize);
        if (name == StringDecoder.DecodeString(312608285)) return GetTxTypeContext(variant, txSize);
        if (name == StringDecoder.DecodeString(312608297)) return GetRefFrameContext(state);
        if (name == StringDecoder.DecodeString(312609549)) return GetCompoundContextC(state);
        if (name == StringDecoder.DecodeString(312609471)) return GetCompoundContextB(state);
        if (name == StringDecoder.DecodeString(312609353)) return GetCompoundContextA(state);
        if (name == StringDecoder.DecodeString(312609209)) return GetSkipModeContext(state);
        if (name == StringDecoder.DecodeString(312609560)) return GetSplitContext(state);
        if (name == StringDecoder.DecodeString(312608309)) return GetEdgeContext(state);
        if (name == StringDecoder.DecodeString(312608807)) return GetBlockSizeAltContext(state);
        if (name == StringDecoder.DecodeString(312609363)) return GetBlockSizeContext(state);
        if (name == StringDecoder.DecodeString(312608716)) return GetChromaAltContext(state);
        if (name == StringDecoder.DecodeString(312609783)) return GetChromaPlaneContext(state);
        if (name == StringDecoder.DecodeString(312608954)) return GetLumaPlaneContext(state);
        if (name == StringDecoder.DecodeString(312609405)) return GetQuadContext();
        // Row and column are passed in swapped order compared with the next line.
        if (name == StringDecoder.DecodeString(312608730)) return GetGridContextMirror(gridColumn, gridRow);
        if (name == StringDecoder.DecodeString(312608744)) return GetGridContext(gridRow, gridColumn);
        if (name == StringDecoder.DecodeString(312608820)) return GetTertiaryContext();
        if (name == StringDecoder.DecodeString(312608758)) return GetSecondaryContext();
        if (name == StringDecoder.DecodeString(312609694)) return GetPrimaryContext();
        // Any name that matches none of the entries throws ArgumentException.
        throw new ArgumentException(StringDecoder.DecodeString(312609287));
    }
    /// <summary>
    /// References 5 and up form one side, below 5 the other. (2, 4) gives true and (4, 5) gives
    /// false.
    /// </summary>
    private bool HaveSameDirection(int first, int second) {
        bool firstBackward = first >= 5;
        bool secondBackward = second >= 5;
        return firstBackward == secondBackward;
    }
    private int GetCoefficientContext(int txSize, int plane, int blockX, int blockY, int position, int index, bool isEnd, CodecState state, ImageHeader7 header) {
        // As in GetPartitionContext, txSize is remapped through ByteTable23 before the width and
        // height are read.
        int log2Width, adjustedSize = LookupTables.GetByteTable23()[txSize];
        log2Width = LookupTables.GetByteTable20()[adjustedSize];
        int row;
        int width = (int)(1 << log2Width);
        int txClass;
        int height = LookupTables.GetByteTable19()[adjustedSize];
        int txType;
        txType = decodeContext.GetPredictedSample(plane, txSize, blockX, blockY, header, state);
        // The end context depends only on index relative to the area height << log2Width. Index 0
        // gives 38, up to an eighth of the area 39, up to a quarter 40, beyond 41. For a
        // 128-sample area, index 10 gives 39 and index 20 gives 40.
        if (isEnd) {
            if (index == 0) {
                return 38;
            }
            else if (index <= (int)((height << log2Width) / 8)) {
                return 39;
            }
            else if (index <= (int)((height << log2Width) / 4)) {
                return 40;
            } else {
                return 41;
            }
        }
        else {
            txClass = GetTxClass(txType);
            row = checked(position >> log2Width);
            int column = checked(position - (row << log2Width)), magnitude = 0;
            // Five neighbour offsets per class from ByteCube01. Each in-range neighbour adds its
            // absolute value capped at 3, and rows are addressed by width.
            for (int step = 0; step < 5; step = checked(step + 1)) {
                int neighborRow = checked(row + LookupTables.GetByteCube01()[txClass, step, 0]), neighborColumn = checked(column + LookupTables.GetByteCube01()[txClass, step, 1]);
                if (neighborRow >= 0 && neighborColumn >= 0 && neighborRow < height && neighborColumn < width) {
                    magnitude = checked(magnitude + System.Math.Min(System.Math.Abs(header.Values[(neighborRow << log2Width) + neighborColumn]), 3));
                }
            }
            // Halves rounding up and caps at 4: a magnitude of 6 gives 3, and 15 gives 4.
            int level = (int)System.Math.Min(checked(magnitude + 1) >> 1, 4);
            if (txClass == 0) {
                // The top-left position of a class-0 transform always has context 0.
                if (row == 0 && column == 0) {
                    return 0;
                }
                else {
                    // The offset table is indexed by the unremapped txSize and by row and column
                    // clamped to 4.
                    return checked(level + coefContextOffsets[txSize, System.Math.Min(row, 4), System.Math.Min(column, 4)]);
                }
            }
            else {
                // Class 2 measures distance by row and class 1 by column, capped at 2 before it
                // indexes the offsets.
                int distance = txClass == 2 ? row : column;
                return checked(level + coefClassOffsets[System.Math.Min(distance, 2)]);
            }
        }
    }
    private int GetTxClass(int txType) {
        // Types 10, 12 and 14 map to class 2; 11, 13 and 15 to class 1; every other type to class
        // 0.
        switch (txType) {
            case 10:
            case 12:
            case 14:
                return 2;
            case 11:
            case 13:
            case 15:
                return 1;
            default:
                return 0;
        }
    }
    private int CountReferences(int refFrame, CodecState state) {
        // Counts matches among the two above and two left references, only for neighbours that are
        // present. A neighbour using refFrame in both slots counts twice, so the total is 0 to 4.
        int count = 0;
        if (state.GetContext().stride > 0u) {
            if (state.GetContext().lengths[0] == refFrame) {
                count = checked(count + 1);
            }

            if (state.GetContext().lengths[1] == refFrame) {
                count = checked(count + 1);
            }
        }

        if (state.GetContext().width > 0u) {
            if (state.GetContext().offsets[0] == refFrame) {
                count = checked(count + 1);
            }

            if (state.GetContext().offsets[1] == refFrame) {
                count = checked(count + 1);
            }
        }

        return count;
    }
    private int CompareCounts(int first, int second) {
        // Returns 0 when first is smaller, 1 when equal, 2 when larger; this is the outer index of
        // the reference tables.
        if (first < second) {
            return 0;
        }
        else if (first == second) {
            return 1;
        } else {
            return 2;
        }
    }
    private int GetAboveTxWidth(int row, int column, BlockContext block) {
        // On the block's top row the above neighbour is outside the block. An absent neighbour
        // returns 64, and a neighbour that is both skipped and inter returns its block width from
        // IntTable01.
        if (row == (long)(ulong)block.blueMask) {
            if (block.stride <= 0u) {
                return 64;
            }
            else if (checked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkips()[row - 1, column] > 0 && image.GetImageInfo().GetFrameHeader().FrameState.GetIsInters()[row - 1, column] > 0)) {
                int aboveSize = image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[checked(row - 1), column];
                return LookupTables.GetIntTable01()[aboveSize];
            }
        }

        // Otherwise the size index is 0 on the top row, or the SizeGrid entry one row up relative
        // to the block origin. ByteTable18 then gives the width.
        int sizeIndex = (row == (long)(ulong)block.blueMask) ? 0 : checked(block.pixelReader.SizeGrid[row - (int)block.blueMask - 1, column - (int)block.greenMask]);
        byte txWidth = LookupTables.GetByteTable18()[sizeIndex];
        return txWidth;
    }
    private int GetLeftTxHeight(int row, int column, BlockContext block) {
        // Left-side counterpart of GetAboveTxWidth: it tests the block's first column and uses
        // IntTable02, ByteTable19 and the SizeGrid entry one column left.
        if (column == (long)(ulong)block.greenMask) {
            if (block.width <= 0u) {
                return 64;
            }
            else if (checked(image.GetImageInfo().GetFrameHeader().FrameState.GetSkips()[row, column - 1] > 0 && image.GetImageInfo().GetFrameHeader().FrameState.GetIsInters()[row, column - 1] > 0)) {
                int leftSize = image.GetImageInfo().GetFrameHeader().FrameState.GetMiSizes()[row, checked(column - 1)];
                return LookupTables.GetIntTable02()[leftSize];
            }
        }

        int sizeIndex = (column == (long)(ulong)block.greenMask) ? 0 : checked(block.pixelReader.SizeGrid[row - (int)block.blueMask, column - (int)block.greenMask - 1]);
        byte txHeight = LookupTables.GetByteTable19()[sizeIndex];
        return txHeight;
    }
    private bool IsBackwardReference(int refFrame) {
        // True only for references 5, 6 and 7.
        bool atLeastFive = refFrame >= 5;
        bool atMostSeven = refFrame <= 7;
        return atLeastFive && atMostSeven;
    }
}
