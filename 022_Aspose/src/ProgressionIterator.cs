/*
 * Computes JPEG 2000 tile, resolution and precinct geometry and steps through the packets of a
 * tile in the five progression orders. ComputeCodeBlockBounds clips a tile grid cell to the image,
 * fills the caller's per-component arrays with precinct exponents and counts, and reports the
 * smallest sampling steps and the largest resolution and precinct counts. IteratePackets picks one
 * Next method by the step's progression order; each restarts its nested loops from the step's
 * start values and returns at the first layer, resolution, component and precinct combination
 * whose include flag is still zero. The include array in the shared state is therefore what moves
 * iteration forward between calls, and false means no unreturned packet is left.
 */
using System;
using Aspose.PSD.FileFormats.Jpeg2000;
using Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg;

/// <summary>
/// Computes code-block bounds of a tile and iterates packets in the progression orders.
/// </summary>
internal sealed class ProgressionIterator
{
    /// <summary>
    /// Computes the tile bounds, the minimal component steps and the precinct sizes of every resolution.
    /// </summary>
    /// <param name="image">The image state.</param>
    /// <param name="codingParameters">The coding parameters.</param>
    /// <param name="tileIndex">Index of the tile.</param>
    /// <param name="tileX0">The tile start X.</param>
    /// <param name="tileX1">The tile end X.</param>
    /// <param name="tileY0">The tile start Y.</param>
    /// <param name="tileY1">The tile end Y.</param>
    /// <param name="minDx">The minimal horizontal step.</param>
    /// <param name="minDy">The minimal vertical step.</param>
    /// <param name="maxPrecincts">The maximal precinct count.</param>
    /// <param name="maxResolutions">The maximal resolution count.</param>
    /// <param name="resolutions">The per-component resolution values.</param>
    public static void ComputeCodeBlockBounds(ChunkState image, TiffDirectory2 codingParameters, uint tileIndex, ref int tileX0, ref int tileX1, ref int tileY0, ref int tileY1, ref uint minDx, ref uint minDy, ref uint maxPrecincts, ref uint maxResolutions, ref uint[][] resolutions)
    {
        // Tiles are numbered row by row over a ResolutionUnit by Predictor grid; an index at or
        // past their product is rejected before any array access.
        if (tileIndex >= codingParameters.ResolutionUnit * codingParameters.Predictor)
        {
            throw new Jpeg2000CustomException(StringTable.DecodeString(2109618721));
        }

        Jpeg2000CodingParameters tileParameters = codingParameters.Entries[tileIndex];
        FileInfoBlock[] bands = tileParameters.GetBands();
        ComponentInfo[] components = image.GetComponents();
        // Column and row of the tile: with ResolutionUnit 4, tileIndex 6 gives column 2 and row 1.
        uint tileX = tileIndex % (uint)codingParameters.ResolutionUnit;
        uint tileY = tileIndex / (uint)codingParameters.ResolutionUnit;

        // Each bound is the grid origin plus the cell offset, clipped to the image area. Example:
        // Width 0, RowsPerStrip 256 and column 2 give 512 to 768; with image X1 at 700 the end
        // becomes 700.
        tileX0 = Math.Max((int)(codingParameters.Width + tileX * codingParameters.RowsPerStrip), (int)image.GetX0());
        tileX1 = Math.Min((int)codingParameters.Width + ((int)tileX + 1) * (int)codingParameters.RowsPerStrip, (int)image.GetX1());
        tileY0 = Math.Max((int)(codingParameters.Height + tileY * codingParameters.StripCount), (int)image.GetY0());
        tileY1 = Math.Min((int)codingParameters.Height + ((int)tileY + 1) * (int)codingParameters.StripCount, (int)image.GetY1());

        // Outputs are reset so the loop can take maxima and minima; the step minimums start at
        // int.MaxValue so the first computed step replaces them.
        maxPrecincts = 0u;
        maxResolutions = 0u;
        minDx = 2147483647u;
        minDy = 2147483647u;

        for (uint compno = 0u; compno < image.GetComponentCount(); compno++)
        {
            // Each component's array receives four values per resolution in order: the two
            // precinct exponents, then the precinct counts across and down, so resolution r fills
            // entries 4r to 4r+3 and the array must hold at least 4 times Offset2 entries.
            uint[] componentResolutions = resolutions[compno];
            int index = 0;
            // Tile bounds in the component's own sample grid, divided by its sampling steps with
            // CeilDivide.
            int tcx0 = IntMath.CeilDivide(tileX0, (int)components[compno].GetDx());
            int tcy0 = IntMath.CeilDivide(tileY0, (int)components[compno].GetDy());
            int tcx1 = IntMath.CeilDivide(tileX1, (int)components[compno].GetDx());
            int tcy1 = IntMath.CeilDivide(tileY1, (int)components[compno].GetDy());

            // maxResolutions becomes the largest Offset2 over all components.
            if (bands[compno].Offset2 > maxResolutions)
            {
                maxResolutions = bands[compno].Offset2;
            }

            // Resolution 0 is paired with the highest level, Offset2 - 1, and levelNo drops by one
            // per resolution, reaching 0 at the last. If Offset2 is 0 the loop does not run, so
            // the wrapped unsigned value is never used.
            uint levelNo = bands[compno].Offset2 - 1u;
            for (uint resno = 0u; resno < bands[compno].Offset2; resno++)
            {
                uint pdx = bands[compno].Values[resno];
                uint pdy = bands[compno].Weights[resno];
                componentResolutions[index++] = pdx;
                componentResolutions[index++] = pdy;

                // Reference-grid step of one precinct at this resolution: component step times 2
                // to the power of exponent plus level. With step 1, pdx 15 and levelNo 2 this is 1
                // << 17.
                uint dx = components[compno].GetDx() * (1u << (int)(pdx + levelNo));
                uint dy = components[compno].GetDy() * (1u << (int)(pdy + levelNo));
                minDx = Math.Min(minDx, dx);
                minDy = Math.Min(minDy, dy);

                // Resolution bounds come from the component bounds shifted by levelNo with
                // ShiftRoundUp.
                int rx0 = IntMath.ShiftRoundUp(tcx0, (int)levelNo);
                int ry0 = IntMath.ShiftRoundUp(tcy0, (int)levelNo);
                int rx1 = IntMath.ShiftRoundUp(tcx1, (int)levelNo);
                int ry1 = IntMath.ShiftRoundUp(tcy1, (int)levelNo);

                // The start is rounded down to a multiple of 2^pdx by shifting right then left:
                // rx0 37 with pdx 4 gives 32. The end is raised with ShiftRoundUp before shifting
                // back.
                int px0 = rx0 >> (int)pdx << (int)pdx;
                int py0 = ry0 >> (int)pdy << (int)pdy;
                int px1 = IntMath.ShiftRoundUp(rx1, (int)pdx) << (int)pdx;
                int py1 = IntMath.ShiftRoundUp(ry1, (int)pdy) << (int)pdy;

                // Precinct counts across and down; an empty resolution, with equal start and end,
                // gets 0 instead of a partial precinct. Example: px0 32, px1 96 and pdx 4 give 4
                // across.
                uint pw = (uint)(rx0 == rx1 ? 0 : (px1 - px0) >> (int)pdx);
                uint ph = (uint)(ry0 == ry1 ? 0 : (py1 - py0) >> (int)pdy);
                componentResolutions[index++] = pw;
                componentResolutions[index++] = ph;

                // maxPrecincts holds the largest precinct total of any resolution of any
                // component.
                uint product = pw * ph;
                if (product > maxPrecincts)
                {
                    maxPrecincts = product;
                }

                levelNo--;
            }
        }
    }

    /// <summary>
    /// Moves to the next packet in the current progression order.
    /// </summary>
    /// <param name="state">The iteration state.</param>
    /// <returns><c>true</c> if a packet was found; otherwise <c>false</c>.</returns>
    public static bool IteratePackets(ref PacketIterationState state)
    {
        // Unknown and any unlisted value both end iteration with false, as if no packets remained.
        switch (state.GetStep().GetProgressionOrder())
        {
            case ProgressionOrder.Lrcp:
                return NextLrcp(ref state);
            case ProgressionOrder.Rlcp:
                return NextRlcp(ref state);
            case ProgressionOrder.Rpcl:
                return NextRpcl(ref state);
            case ProgressionOrder.Pcrl:
                return NextPcrl(ref state);
            case ProgressionOrder.Cprl:
                return NextCprl(ref state);
            case ProgressionOrder.Unknown:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Marks the current packet as included if it was not included yet.
    /// </summary>
    /// <param name="state">The iteration state.</param>
    /// <returns><c>true</c> if the packet was not included before.</returns>
    private static bool TryInclude(PacketIterationState state)
    {
        // Flat index into the include array from the four packet coordinates and their strides.
        // With strides 60, 20, 5 and 1, layer 1, resolution 2, component 0 and precinct 3 give 60
        // + 40 + 0 + 3 = 103.
        uint index = state.GetLayerIndex() * state.GetLayerStep()
            + state.GetResolutionIndex() * state.GetResolutionStep()
            + state.GetComponentIndex() * state.GetComponentStep()
            + state.GetPrecinctIndex() * state.GetPrecinctStep();
        // A zero slot means the packet has not been returned yet; setting it to 1 makes later
        // calls, which restart their loops from the beginning, skip it and stop at the next
        // unreturned packet.
        if (state.GetInclude()[index] == 0)
        {
            state.GetInclude()[index] = 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Component, position, resolution, layer order: the component loop is outermost and restarts
    /// from ComponentStart on each call, relying on TryInclude to pass packets already returned.
    /// </summary>
    private static bool NextCprl(ref PacketIterationState state)
    {
        ImageInfo component = null;
        // The start flag only decides whether First is cleared; the component read in the other
        // branch is replaced inside the loop before it is used.
        if (state.GetStartFlag() == 0)
        {
            state.SetFirst(0);
        }
        else
        {
            component = state.GetComponents()[state.GetComponentIndex()];
        }

        state.SetComponentIndex(state.GetStep().GetComponentStart());
        while (state.GetComponentIndex() < state.GetStep().GetComponentEnd())
        {
            component = state.GetComponents()[state.GetComponentIndex()];
            // Here the x and y steps are computed per component from its own resolutions only.
            // Zero marks a step not yet set, so the first computed step is taken as is.
            state.SetDx(0u);
            state.SetDy(0u);
            ChannelStore resolution = null;
            for (uint resno = 0u; resno < component.GetDepth(); resno++)
            {
                resolution = component.GetEntries()[resno];
                // Step for resolution resno: component width times 2^(FirstValue + depth - 1 -
                // resno). With width 1, depth 3 and FirstValue 2, resno 0 gives 16 and resno 2
                // gives 4, so Dx ends at 4.
                uint dx = component.GetWidth() * (1u << ((int)(resolution.FirstValue + component.GetDepth()) - 1 - (int)resno));
                uint dy = component.GetHeight() * (1u << ((int)(resolution.SecondValue + component.GetDepth()) - 1 - (int)resno));
                state.SetDx(state.GetDx() == 0u ? dx : Math.Min(state.GetDx(), dx));
                state.SetDy(state.GetDy() == 0u ? dy : Math.Min(state.GetDy(), dy));
            }

            // When First is zero the step's tile bounds are copied from the state's tile bounds,
            // which the position loops then read.
            if (state.GetFirst() == 0)
            {
                state.GetStep().SetTileY0((uint)state.GetTileY0());
                state.GetStep().SetTileX0((uint)state.GetTileX0());
                state.GetStep().SetTileY1((uint)state.GetTileY1());
                state.GetStep().SetTileX1((uint)state.GetTileX1());
            }

            // A true result leaves the state's indices on the found packet; otherwise the next
            // component is tried.
            if (IterateCprlPositions(state, component))
            {
                return true;
            }

            state.SetComponentIndex(state.GetComponentIndex() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Walks the tile in Dy rows and Dx columns on the reference grid; at each position only
    /// resolutions whose precinct boundary falls there can yield packets.
    /// </summary>
    private static bool IterateCprlPositions(PacketIterationState state, ImageInfo component)
    {
        state.SetY((int)state.GetStep().GetTileY0());
        while (state.GetY() < state.GetStep().GetTileY1())
        {
            state.SetX((int)state.GetStep().GetTileX0());
            while (state.GetX() < state.GetStep().GetTileX1())
            {
                state.SetResolutionIndex(state.GetStep().GetResolutionStart());
                while (state.GetResolutionIndex() < Math.Min(state.GetStep().GetResolutionEnd(), component.GetDepth()))
                {
                    ChannelStore resolution = component.GetEntries()[state.GetResolutionIndex()];
                    // Level numbering counts down: with depth 3, resolution 0 uses levelNo 2 and
                    // resolution 2 uses 0.
                    uint levelNo = component.GetDepth() - 1u - state.GetResolutionIndex();
                    // Tile bounds mapped into this resolution by dividing by the component step
                    // scaled by 2^levelNo.
                    int trx0 = IntMath.CeilDivide(state.GetTileX0(), (int)component.GetWidth() << (int)levelNo);
                    int try0 = IntMath.CeilDivide(state.GetTileY0(), (int)component.GetHeight() << (int)levelNo);
                    int trx1 = IntMath.CeilDivide(state.GetTileX1(), (int)component.GetWidth() << (int)levelNo);
                    int try1 = IntMath.CeilDivide(state.GetTileY1(), (int)component.GetHeight() << (int)levelNo);
                    uint rpx = resolution.FirstValue + levelNo;
                    uint rpy = resolution.SecondValue + levelNo;
                    // Y must lie on a precinct boundary of this resolution, a multiple of height
                    // << rpy, or be the tile's first row when the tile start itself is not aligned
                    // to that boundary, so an unaligned first precinct is still tested. The X test
                    // below works the same way.
                    if (state.GetY() % (int)(component.GetHeight() << (int)rpy) == 0 || (state.GetY() == state.GetTileY0() && (try0 << (int)levelNo) % (1 << (int)rpy) != 0))
                    {
                        if (state.GetX() % (int)(component.GetWidth() << (int)rpx) == 0 || (state.GetX() == state.GetTileX0() && (trx0 << (int)levelNo) % (1 << (int)rpx) != 0))
                        {
                            // Resolutions with a zero precinct count or an empty extent yield no
                            // packets.
                            if (resolution.ThirdValue != 0u && resolution.FourthValue != 0u && trx0 != trx1 && try0 != try1)
                            {
                                // Precinct column and row relative to the tile's first precinct,
                                // flattened row by row with ThirdValue precincts per row: column 2
                                // and row 1 with ThirdValue 3 give 2 + 1 * 3 = 5.
                                int prci = (IntMath.CeilDivide(state.GetX(), (int)component.GetWidth() << (int)levelNo) >> (int)resolution.FirstValue) - IntMath.ShiftRight(trx0, (int)resolution.FirstValue);
                                int prcj = (IntMath.CeilDivide(state.GetY(), (int)component.GetHeight() << (int)levelNo) >> (int)resolution.SecondValue) - IntMath.ShiftRight(try0, (int)resolution.SecondValue);
                                state.SetPrecinctIndex((uint)prci + (uint)prcj * resolution.ThirdValue);
                                // Layers are innermost, so all layers of one precinct are tried
                                // before the next resolution.
                                state.SetLayerIndex(state.GetStep().GetLayerStart());
                                while (state.GetLayerIndex() < state.GetStep().GetLayerEnd())
                                {
                                    if (TryInclude(state))
                                    {
                                        return true;
                                    }

                                    state.SetLayerIndex(state.GetLayerIndex() + 1u);
                                }
                            }
                        }
                    }

                    state.SetResolutionIndex(state.GetResolutionIndex() + 1u);
                }

                // Advances X to the next multiple of Dx: X 5 with Dx 4 becomes 8, and X 8 becomes
                // 12. Dx must be nonzero here.
                state.SetX(state.GetX() + (int)(state.GetDx() - state.GetX() % (int)state.GetDx()));
            }

            // Y advances the same way to the next multiple of Dy once the whole row is done.
            state.SetY(state.GetY() + (int)(state.GetDy() - state.GetY() % (int)state.GetDy()));
        }

        return false;
    }

    /// <summary>
    /// Position, component, resolution, layer order. A nonzero start flag clears First and sets Dx
    /// and Dy to the smallest steps over every resolution of every component; with the flag zero
    /// the steps already in the state are reused.
    /// </summary>
    private static bool NextPcrl(ref PacketIterationState state)
    {
        ImageInfo component = null;
        ChannelStore resolution = null;
        if (state.GetStartFlag() == 0)
        {
            component = state.GetComponents()[state.GetComponentIndex()];
        }
        else
        {
            state.SetFirst(0);
            state.SetDx(0u);
            state.SetDy(0u);
            for (uint compno = 0u; compno < state.GetComponentCount(); compno++)
            {
                component = state.GetComponents()[compno];
                for (uint resno = 0u; resno < component.GetDepth(); resno++)
                {
                    resolution = component.GetEntries()[resno];
                    uint dx = component.GetWidth() * (1u << ((int)(resolution.FirstValue + component.GetDepth()) - 1 - (int)resno));
                    uint dy = component.GetHeight() * (1u << ((int)(resolution.SecondValue + component.GetDepth()) - 1 - (int)resno));
                    state.SetDx(state.GetDx() == 0u ? dx : Math.Min(state.GetDx(), dx));
                    state.SetDy(state.GetDy() == 0u ? dy : Math.Min(state.GetDy(), dy));
                }
            }
        }

        // The step's tile bounds are refreshed from the state only while First is zero.
        if (state.GetFirst() == 0)
        {
            state.GetStep().SetTileY0((uint)state.GetTileY0());
            state.GetStep().SetTileX0((uint)state.GetTileX0());
            state.GetStep().SetTileY1((uint)state.GetTileY1());
            state.GetStep().SetTileX1((uint)state.GetTileX1());
        }

        if (IteratePcrlPositions(state))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Outer loops are Y then X; at each position every component in the step's range and each of
    /// its resolutions below the step's end and the component's depth is tested.
    /// </summary>
    private static bool IteratePcrlPositions(PacketIterationState state)
    {
        state.SetY((int)state.GetStep().GetTileY0());
        while (state.GetY() < state.GetStep().GetTileY1())
        {
            state.SetX((int)state.GetStep().GetTileX0());
            while (state.GetX() < state.GetStep().GetTileX1())
            {
                state.SetComponentIndex(state.GetStep().GetComponentStart());
                while (state.GetComponentIndex() < state.GetStep().GetComponentEnd())
                {
                    ImageInfo component = state.GetComponents()[state.GetComponentIndex()];
                    state.SetResolutionIndex(state.GetStep().GetResolutionStart());
                    while (state.GetResolutionIndex() < Math.Min(state.GetStep().GetResolutionEnd(), component.GetDepth()))
                    {
                        if (state.GetResolutionIndex() < component.GetDepth())
                        {
                            ChannelStore resolution = component.GetEntries()[state.GetResolutionIndex()];
                            uint levelNo = component.GetDepth() - 1u - state.GetResolutionIndex();
                            int trx0 = IntMath.CeilDivide(state.GetTileX0(), (int)component.GetWidth() << (int)levelNo);
                            int try0 = IntMath.CeilDivide(state.GetTileY0(), (int)component.GetHeight() << (int)levelNo);
                            int trx1 = IntMath.CeilDivide(state.GetTileX1(), (int)component.GetWidth() << (int)levelNo);
                            int try1 = IntMath.CeilDivide(state.GetTileY1(), (int)component.GetHeight() << (int)levelNo);
                            uint rpx = resolution.FirstValue + levelNo;
                            uint rpy = resolution.SecondValue + levelNo;
                            if (state.GetY() % (int)(component.GetHeight() << (int)rpy) == 0 || (state.GetY() == state.GetTileY0() && (try0 << (int)levelNo) % (1 << (int)rpy) != 0))
                            {
                                if (state.GetX() % (int)(component.GetWidth() << (int)rpx) == 0 || (state.GetX() == state.GetTileX0() && (trx0 << (int)levelNo) % (1 << (int)rpx) != 0))
                                {
                                    if (resolution.ThirdValue != 0u && resolution.FourthValue != 0u && trx0 != trx1 && try0 != try1)
                                    {
                                        // Same precinct indexing as in the component-first path,
                                        // with ThirdValue as the row length.
                                        int prci = (IntMath.CeilDivide(state.GetX(), (int)component.GetWidth() << (int)levelNo) >> (int)resolution.FirstValue) - IntMath.ShiftRight(trx0, (int)resolution.FirstValue);
                                        int prcj = (IntMath.CeilDivide(state.GetY(), (int)component.GetHeight() << (int)levelNo) >> (int)resolution.SecondValue) - (try0 >> (int)resolution.SecondValue);
                                        state.SetPrecinctIndex((uint)prci + (uint)prcj * resolution.ThirdValue);
                                        state.SetLayerIndex(state.GetStep().GetLayerStart());
                                        while (state.GetLayerIndex() < state.GetStep().GetLayerEnd())
                                        {
                                            if (TryInclude(state))
                                            {
                                                return true;
                                            }

                                            state.SetLayerIndex(state.GetLayerIndex() + 1u);
                                        }
                                    }
                                }
                            }
                        }

                        state.SetResolutionIndex(state.GetResolutionIndex() + 1u);
                    }

                    state.SetComponentIndex(state.GetComponentIndex() + 1u);
                }

                // After all components at this position, X moves to the next multiple of Dx.
                state.SetX(state.GetX() + (int)(state.GetDx() - state.GetX() % (int)state.GetDx()));
            }

            state.SetY(state.GetY() + (int)(state.GetDy() - state.GetY() % (int)state.GetDy()));
        }

        return false;
    }

    /// <summary>
    /// Resolution, position, component, layer order. Dx and Dy are recomputed over all components
    /// only when the start flag is nonzero, as in the position-first path.
    /// </summary>
    private static bool NextRpcl(ref PacketIterationState state)
    {
        ImageInfo component = null;
        ChannelStore resolution = null;
        if (state.GetStartFlag() != 0)
        {
            state.SetFirst(0);
            state.SetDx(0u);
            state.SetDy(0u);
            for (uint compno = 0u; compno < state.GetComponentCount(); compno++)
            {
                component = state.GetComponents()[compno];
                for (uint resno = 0u; resno < component.GetDepth(); resno++)
                {
                    resolution = component.GetEntries()[resno];
                    uint dx = component.GetWidth() * (1u << ((int)(resolution.FirstValue + component.GetDepth()) - 1 - (int)resno));
                    uint dy = component.GetHeight() * (1u << ((int)(resolution.SecondValue + component.GetDepth()) - 1 - (int)resno));
                    state.SetDx(state.GetDx() == 0u ? dx : Math.Min(state.GetDx(), dx));
                    state.SetDy(state.GetDy() == 0u ? dy : Math.Min(state.GetDy(), dy));
                }
            }
        }

        if (state.GetFirst() == 0)
        {
            state.GetStep().SetTileY0((uint)state.GetTileY0());
            state.GetStep().SetTileX0((uint)state.GetTileX0());
            state.GetStep().SetTileY1((uint)state.GetTileY1());
            state.GetStep().SetTileX1((uint)state.GetTileX1());
        }

        if (IterateRpclPositions(state))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolution is the outermost loop, so the whole tile is scanned once per resolution between
    /// ResolutionStart and ResolutionEnd.
    /// </summary>
    private static bool IterateRpclPositions(PacketIterationState state)
    {
        state.SetResolutionIndex(state.GetStep().GetResolutionStart());
        while (state.GetResolutionIndex() < state.GetStep().GetResolutionEnd())
        {
            state.SetY((int)state.GetStep().GetTileY0());
            while (state.GetY() < state.GetStep().GetTileY1())
            {
                state.SetX((int)state.GetStep().GetTileX0());
                while (state.GetX() < state.GetStep().GetTileX1())
                {
                    state.SetComponentIndex(state.GetStep().GetComponentStart());
                    while (state.GetComponentIndex() < state.GetStep().GetComponentEnd())
                    {
                        ImageInfo component = state.GetComponents()[state.GetComponentIndex()];
                        // Components can have different resolution counts; this guard keeps
                        // GetEntries from being indexed at or past a component's depth.
                        if (state.GetResolutionIndex() < component.GetDepth())
                        {
                            ChannelStore resolution = component.GetEntries()[state.GetResolutionIndex()];
                            uint levelNo = component.GetDepth() - 1u - state.GetResolutionIndex();
                            int trx0 = IntMath.CeilDivide(state.GetTileX0(), (int)component.GetWidth() << (int)levelNo);
                            int try0 = IntMath.CeilDivide(state.GetTileY0(), (int)component.GetHeight() << (int)levelNo);
                            int trx1 = IntMath.CeilDivide(state.GetTileX1(), (int)component.GetWidth() << (int)levelNo);
                            int try1 = IntMath.CeilDivide(state.GetTileY1(), (int)component.GetHeight() << (int)levelNo);
                            uint rpx = resolution.FirstValue + levelNo;
                            uint rpy = resolution.SecondValue + levelNo;
                            if (state.GetY() % (int)(component.GetHeight() << (int)rpy) == 0 || (state.GetY() == state.GetTileY0() && (try0 << (int)levelNo) % (1 << (int)rpy) != 0))
                            {
                                if (state.GetX() % (int)(component.GetWidth() << (int)rpx) == 0 || (state.GetX() == state.GetTileX0() && (trx0 << (int)levelNo) % (1 << (int)rpx) != 0))
                                {
                                    if (resolution.ThirdValue != 0u && resolution.FourthValue != 0u && trx0 != trx1 && try0 != try1)
                                    {
                                        int prci = (IntMath.CeilDivide(state.GetX(), (int)component.GetWidth() << (int)levelNo) >> (int)resolution.FirstValue) - (trx0 >> (int)resolution.FirstValue);
                                        int prcj = (IntMath.CeilDivide(state.GetY(), (int)component.GetHeight() << (int)levelNo) >> (int)resolution.SecondValue) - (try0 >> (int)resolution.SecondValue);
                                        state.SetPrecinctIndex((uint)prci + (uint)prcj * resolution.ThirdValue);
                                        state.SetLayerIndex(state.GetStep().GetLayerStart());
                                        while (state.GetLayerIndex() < state.GetStep().GetLayerEnd())
                                        {
                                            if (TryInclude(state))
                                            {
                                                return true;
                                            }

                                            state.SetLayerIndex(state.GetLayerIndex() + 1u);
                                        }
                                    }
                                }
                            }
                        }

                        state.SetComponentIndex(state.GetComponentIndex() + 1u);
                    }

                    state.SetX(state.GetX() + (int)(state.GetDx() - state.GetX() % (int)state.GetDx()));
                }

                state.SetY(state.GetY() + (int)(state.GetDy() - state.GetY() % (int)state.GetDy()));
            }

            state.SetResolutionIndex(state.GetResolutionIndex() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Resolution, layer, component, precinct order with no position scan: precincts are counted
    /// directly from PrecinctStart up to PrecinctEnd.
    /// </summary>
    private static bool NextRlcp(ref PacketIterationState state)
    {
        ImageInfo component = null;
        ChannelStore resolution = null;
        // The component and resolution read here are replaced inside the loops before use; only
        // the First reset in the other branch carries over.
        if (state.GetStartFlag() == 0)
        {
            component = state.GetComponents()[state.GetComponentIndex()];
            resolution = component.GetEntries()[state.GetResolutionIndex()];
        }
        else
        {
            state.SetFirst(0);
        }

        state.SetResolutionIndex(state.GetStep().GetResolutionStart());
        while (state.GetResolutionIndex() < state.GetStep().GetResolutionEnd())
        {
            state.SetLayerIndex(state.GetStep().GetLayerStart());
            while (state.GetLayerIndex() < state.GetStep().GetLayerEnd())
            {
                state.SetComponentIndex(state.GetStep().GetComponentStart());
                while (state.GetComponentIndex() < state.GetStep().GetComponentEnd())
                {
                    component = state.GetComponents()[state.GetComponentIndex()];
                    if (state.GetResolutionIndex() < component.GetDepth())
                    {
                        resolution = component.GetEntries()[state.GetResolutionIndex()];
                        // While First is zero, PrecinctEnd is reset for each component and
                        // resolution to ThirdValue times FourthValue, e.g. 3 by 2 gives 6, so the
                        // precinct loop covers that resolution's whole grid.
                        if (state.GetFirst() == 0)
                        {
                            state.GetStep().SetPrecinctEnd(resolution.ThirdValue * resolution.FourthValue);
                        }

                        // A packet is returned at the first precinct whose include flag is still
                        // zero.
                        state.SetPrecinctIndex(state.GetStep().GetPrecinctStart());
                        while (state.GetPrecinctIndex() < state.GetStep().GetPrecinctEnd())
                        {
                            if (TryInclude(state))
                            {
                                return true;
                            }

                            state.SetPrecinctIndex(state.GetPrecinctIndex() + 1u);
                        }
                    }

                    state.SetComponentIndex(state.GetComponentIndex() + 1u);
                }

                state.SetLayerIndex(state.GetLayerIndex() + 1u);
            }

            state.SetResolutionIndex(state.GetResolutionIndex() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Layer, resolution, component, precinct order; it differs from the resolution-first path only
    /// in having layer as the outermost loop, so every packet of layer 0 comes before any of layer
    /// 1.
    /// </summary>
    private static bool NextLrcp(ref PacketIterationState state)
    {
        ImageInfo component = null;
        ChannelStore resolution = null;
        if (state.GetStartFlag() == 0)
        {
            component = state.GetComponents()[state.GetComponentIndex()];
            resolution = component.GetEntries()[state.GetResolutionIndex()];
        }
        else
        {
            state.SetFirst(0);
        }

        state.SetLayerIndex(state.GetStep().GetLayerStart());
        while (state.GetLayerIndex() < state.GetStep().GetLayerEnd())
        {
            state.SetResolutionIndex(state.GetStep().GetResolutionStart());
            while (state.GetResolutionIndex() < state.GetStep().GetResolutionEnd())
            {
                state.SetComponentIndex(state.GetStep().GetComponentStart());
                while (state.GetComponentIndex() < state.GetStep().GetComponentEnd())
                {
                    component = state.GetComponents()[state.GetComponentIndex()];
                    // Resolutions beyond a component's depth are skipped for that component only.
                    if (state.GetResolutionIndex() < component.GetDepth())
                    {
                        resolution = component.GetEntries()[state.GetResolutionIndex()];
                        if (state.GetFirst() == 0)
                        {
                            // PrecinctEnd is reset per component and resolution while First is
                            // zero, as in the resolution-first path.
                            state.GetStep().SetPrecinctEnd(resolution.ThirdValue * resolution.FourthValue);
                        }

                        state.SetPrecinctIndex(state.GetStep().GetPrecinctStart());
                        while (state.GetPrecinctIndex() < state.GetStep().GetPrecinctEnd())
                        {
                            if (TryInclude(state))
                            {
                                return true;
                            }

                            state.SetPrecinctIndex(state.GetPrecinctIndex() + 1u);
                        }
                    }

                    state.SetComponentIndex(state.GetComponentIndex() + 1u);
                }

                state.SetResolutionIndex(state.GetResolutionIndex() + 1u);
            }

            state.SetLayerIndex(state.GetLayerIndex() + 1u);
        }

        // False once every combination in the step's ranges has already been included.
        return false;
    }
}
