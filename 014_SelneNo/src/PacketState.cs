/// <summary>
/// Walks the packets of one tile in a progression order. BuildPacketStates creates one state per
/// tile entry, computes the tile bounds, per-level precinct data and the strides of a flat
/// packetIncluded array, and writes range limits into the tile's ExtendedHeader entries.
/// UpdateStateFromPath copies a range from those entries into a state's parameters. Each
/// AdvanceIterator call then marks and reports one packet not yet taken. Every state shares the
/// first state's packetIncluded array. Cursor slots Slot24–Slot29 on the tile entries persist
/// between UpdateStateFromPath calls.
/// </summary>
internal sealed class PacketState
{
    /// <summary>
    /// Set only on states[0], from the record header; the other states keep false. While false,
    /// each packet visit overwrites the Slot08 bound with the current level's precinct count.
    /// </summary>
    private bool tilePartsEnabled;

    /// <summary>
    /// Marks the packets which were already returned by the iterator.
    /// </summary>
    private short[] packetIncluded;

    /// <summary>
    /// Strides of the flat index precinct*precinctStride + layer*layerStride +
    /// component*componentStride + resolution*resolutionStride, set in BuildPacketStates.
    /// </summary>
    private uint precinctStride;
    private uint layerStride;
    private uint componentStride;
    private uint resolutionStride;
    /// <summary>
    /// Set true by UpdateStateFromPath and cleared at the start of every NextLrcp or NextRlcp call.
    /// </summary>
    private bool isFirstPacket;

    /// <summary>
    /// The decoder specifications for all components
    /// </summary>
    private PaletteData.PaletteBlock[] componentBlocks;

    /// <summary>
    /// Current packet parameters
    /// </summary>
    private ExtendedHeader parameters;

    /// <summary>
    /// Smallest step over all components and levels: the component factor times 2 to the power of
    /// the precinct exponent plus the remaining reduction.
    /// </summary>
    private uint minStepX;

    private uint minStepY;

    /// <summary>
    /// The left tile boundary.
    /// </summary>
    private int tileX0;

    /// <summary>
    /// The top tile boundary.
    /// </summary>
    private int tileY0;

    /// <summary>
    /// The right tile boundary.
    /// </summary>
    private int tileX1;

    /// <summary>
    /// The bottom tile boundary.
    /// </summary>
    private int tileY1;

    /// <summary>
    /// Loop cursors of NextLrcp and NextRlcp. CreatePacketStates also stores the component count
    /// here, and BuildPacketStates uses that stored count as its component loop limit.
    /// </summary>
    private uint currentComponent;

    private uint currentLayer;

    private uint currentResolution;

    private uint currentPrecinct;

    public PacketState()
    {
    }

    public uint GetComponent()
    {
        return this.currentComponent;
    }

    public void SetComponent(uint value)
    {
        this.currentComponent = value;
    }

    public uint GetLayer()
    {
        return this.currentLayer;
    }

    public void SetLayer(uint value)
    {
        this.currentLayer = value;
    }

    public uint GetResolution()
    {
        return this.currentResolution;
    }

    public void SetResolution(uint value)
    {
        this.currentResolution = value;
    }

    public uint GetPrecinct()
    {
        return this.currentPrecinct;
    }

    public void SetPrecinct(uint value)
    {
        this.currentPrecinct = value;
    }

    /// <summary>
    /// Recomputes the tile bounds and limits, then refills the tile's ExtendedHeader entries. For a
    /// tile whose GetIsReady is true, the ranges come from each entry's own slots; otherwise they
    /// are full ranges starting at zero.
    /// </summary>
    public static void InitializeCodeBlocks(ContainerHeader header, EntityRecord record, uint tileIndex)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        int x0;
        int x1;
        int y0;
        int y1;
        uint minStepX;
        uint minStepY;
        uint maxPrecincts;
        uint maxResolutions;
        PacketState.ComputeBandBounds(header, record, tileIndex, out x0, out x1, out y0, out y1, out minStepX, out minStepY, out maxPrecincts, out maxResolutions);
        if (tile.GetIsReady())
        {
            PacketState.FillPacketHeadersDifferential(record, tileIndex, x0, x1, y0, y1, maxPrecincts, maxResolutions, minStepX, minStepY);
        }
        else
        {
            PacketState.FillPacketHeaders(record, header.GetCount(), tileIndex, x0, x1, y0, y1, maxPrecincts, maxResolutions, minStepX, minStepY);
        }
    }

    /// <summary>
    /// Resets every tile entry to full ranges with all lower bounds at 0. The upper bounds are
    /// Slot14 = GetWidthHint (the 'L' letter), Slot15 = maxResolutions ('R'), Slot16 =
    /// componentCount ('C') and Slot17 = maxPrecincts ('P'). Slot18–Slot21 hold the tile rectangle,
    /// Slot22–Slot23 the minimum steps, and ObjectA the tile palette value.
    /// </summary>
    public static void FillPacketHeaders(EntityRecord record, uint componentCount, uint tileIndex, int x0, int x1, int y0, int y1, uint maxPrecincts, uint maxResolutions, uint minStepX, uint minStepY)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        // GetChannels()+1 entries, the same count as the states that CreatePacketStates allocates.
        uint count = tile.GetChannels() + 1u;
        for (int index = 0; index < count; index++)
        {
            ExtendedHeader entry = tile.GetTiles()[index];
            entry.SetSlot12(0u);
            entry.SetSlot16(componentCount);
            entry.SetSlot11(0u);
            entry.SetSlot15(maxResolutions);
            entry.SetSlot10(0u);
            entry.SetSlot14(tile.GetWidthHint());
            entry.SetSlotObjectA(tile.GetPalette());
            entry.SetSlot13(0u);
            entry.SetSlot17(maxPrecincts);
            entry.SetSlot18((uint)x0);
            entry.SetSlot19((uint)x1);
            entry.SetSlot20((uint)y0);
            entry.SetSlot21((uint)y1);
            entry.SetSlot22(minStepX);
            entry.SetSlot23(minStepY);
        }
    }

    /// <summary>
    /// Like FillPacketHeaders, but each entry takes its 'R', 'C' and 'L' bounds from its own
    /// Slot01–Slot05 and its order from ObjectB. The 'P' count range always starts at 0, and the
    /// tile rectangle, precinct limit and steps are refreshed from the arguments.
    /// </summary>
    public static void FillPacketHeadersDifferential(EntityRecord record, uint tileIndex, int x0, int x1, int y0, int y1, uint maxPrecincts, uint maxResolutions, uint minStepX, uint minStepY)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        uint count = tile.GetChannels() + 1u;
        for (int index = 0; index < count; index++)
        {
            ExtendedHeader entry = tile.GetTiles()[index];
            entry.SetSlot12(entry.GetSlot02());
            entry.SetSlot16(entry.GetSlot05());
            entry.SetSlot11(entry.GetSlot01());
            entry.SetSlot15(entry.GetSlot04());
            entry.SetSlot14(entry.GetSlot03());
            entry.SetSlotObjectA(entry.GetSlotObjectB());
            entry.SetSlot13(0u);
            // The first entry has no predecessor to compare with, so its 'L' range starts at 0.
            if (index == 0)
            {
                entry.SetSlot10(0u);
                entry.SetSlotObjectA(entry.GetSlotObjectB());
                entry.SetSlot13(0u);
            }
            else
            {
                ExtendedHeader previous = tile.GetTiles()[index - 1];
                // A later entry's 'L' lower bound is its own upper bound when that exceeds the
                // previous entry's, otherwise 0. For example, upper bounds 3 then 5 give the
                // second entry 5; upper bounds 5 then 3 give it 0.
                entry.SetSlot10(entry.GetSlot14() > previous.GetSlot14() ? entry.GetSlot14() : 0u);
            }
            entry.SetSlot17(maxPrecincts);
            entry.SetSlot18((uint)x0);
            entry.SetSlot19((uint)x1);
            entry.SetSlot20((uint)y0);
            entry.SetSlot21((uint)y1);
            entry.SetSlot22(minStepX);
            entry.SetSlot23(minStepY);
        }
    }

    /// <summary>
    /// Computes, as out values, the tile rectangle and, over all components and levels, the largest
    /// level count, the largest precinct count and the smallest steps. Unlike
    /// ComputeResolutionInfo, it stores no per-level table.
    /// </summary>
    public static void ComputeBandBounds(ContainerHeader header, EntityRecord record, uint tileIndex, out int x0, out int x1, out int y0, out int y1, out uint minStepX, out uint minStepY, out uint maxPrecincts, out uint maxResolutions)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        ObjectHeaderState[] components = header.GetEntries();
        HashTable[] segments = tile.GetSegments();
        // The tile grid is GetIndex() tiles wide, so with GetIndex 4, tile 6 is column 2, row 1.
        uint column = tileIndex % record.GetIndex();
        uint row = tileIndex / record.GetIndex();
        // Each edge is the grid line GetHandle plus column times GetOffset, clamped to the
        // header's image bounds. For example, handle 0, offset 256 and column 2 give 512 to 768,
        // and a header GetOffset of 700 cuts x1 to 700.
        x0 = IntMath.Max((int)(record.GetHandle() + column * record.GetOffset()), (int)header.GetIdentifier());
        x1 = IntMath.Min((int)record.GetHandle() + ((int)column + 1) * (int)record.GetOffset(), (int)header.GetOffset());
        y0 = IntMath.Max((int)(record.GetSize() + row * record.GetLength()), (int)header.GetFlags());
        y1 = IntMath.Min((int)record.GetSize() + ((int)row + 1) * (int)record.GetLength(), (int)header.GetLength());
        maxPrecincts = 0u;
        maxResolutions = 0u;
        // Starts at 2147483647, so any real step replaces it.
        minStepX = 2147483647u;
        minStepY = 2147483647u;
        for (int componentIndex = 0; componentIndex < header.GetCount(); componentIndex++)
        {
            ObjectHeaderState component = components[componentIndex];
            HashTable segment = segments[componentIndex];
            int componentX0 = IntMath.DivideRoundUp(x0, (int)component.GetFirstOffset());
            int componentY0 = IntMath.DivideRoundUp(y0, (int)component.GetSecondOffset());
            int componentX1 = IntMath.DivideRoundUp(x1, (int)component.GetFirstOffset());
            int componentY1 = IntMath.DivideRoundUp(y1, (int)component.GetSecondOffset());
            if (segment.GetHigh() > maxResolutions)
            {
                maxResolutions = segment.GetHigh();
            }
            // The reduction for each level is GetHigh()-1-level. With 3 levels and factor 1, level
            // 0 with exponent 15 has step 1 << 17 = 131072.
            for (uint level = 0u; level < segment.GetHigh(); level++)
            {
                uint precinctWidthExponent = segment.GetWeights()[(int)level];
                uint precinctHeightExponent = segment.GetFrequencies()[(int)level];
                uint stepX = component.GetFirstOffset() * (1u << (int)(precinctWidthExponent + segment.GetHigh() - 1u - level));
                uint stepY = component.GetSecondOffset() * (1u << (int)(precinctHeightExponent + segment.GetHigh() - 1u - level));
                minStepX = IntMath.MinUnsigned(minStepX, stepX);
                minStepY = IntMath.MinUnsigned(minStepY, stepY);
                uint reduction = segment.GetHigh() - 1u - level;
                int resolutionX0 = IntMath.ShiftRoundUp(componentX0, (int)reduction);
                int resolutionY0 = IntMath.ShiftRoundUp(componentY0, (int)reduction);
                int resolutionX1 = IntMath.ShiftRoundUp(componentX1, (int)reduction);
                int resolutionY1 = IntMath.ShiftRoundUp(componentY1, (int)reduction);
                // Start and end are snapped to whole precincts of 1 << exponent, so the span
                // divides evenly; e.g. 320 minus 64 with exponent 6 gives 4 precincts.
                int precinctX0 = IntMath.ShiftRight(resolutionX0, (int)precinctWidthExponent) << (int)precinctWidthExponent;
                int precinctY0 = IntMath.ShiftRight(resolutionY0, (int)precinctHeightExponent) << (int)precinctHeightExponent;
                int precinctX1 = IntMath.ShiftRoundUp(resolutionX1, (int)precinctWidthExponent) << (int)precinctWidthExponent;
                int precinctY1 = IntMath.ShiftRoundUp(resolutionY1, (int)precinctHeightExponent) << (int)precinctHeightExponent;
                // If the level has zero extent in a direction, that direction counts 0 precincts
                // rather than one snapped precinct.
                int precinctsWide = (resolutionX0 == resolutionX1) ? 0 : ((precinctX1 - precinctX0) >> (int)precinctWidthExponent);
                uint precinctsHigh = (uint)((resolutionY0 == resolutionY1) ? 0 : ((precinctY1 - precinctY0) >> (int)precinctHeightExponent));
                // The total is the product, so 3 wide by 2 high counts 6, and a zero in either
                // direction gives 0.
                uint precinctCount = (uint)precinctsWide * precinctsHigh;
                if (precinctCount > maxPrecincts)
                {
                    maxPrecincts = precinctCount;
                }
            }
        }
    }

    /// <summary>
    /// Must run before UpdateStateFromPath, which reads the tile entry ranges this method writes at
    /// its end.
    /// </summary>
    public static PacketState[] BuildPacketStates(ContainerHeader header, EntityRecord record, uint tileIndex, TierTwoMode mode)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        uint stateCount = tile.GetChannels() + 1u;
        // Each component gets 132 slots, four per level, which leaves room for 33 levels.
        int stride = 132;
        uint[][] resolutionInfo = new uint[(int)header.GetCount()][];
        PacketState[] states = PacketState.CreatePacketStates(header, record, tileIndex);
        for (int componentIndex = 0; componentIndex < header.GetCount(); componentIndex++)
        {
            resolutionInfo[componentIndex] = new uint[stride];
        }
        int x0;
        int x1;
        int y0;
        int y1;
        uint minStepX;
        uint minStepY;
        uint maxPrecincts;
        uint maxResolutions;
        PacketState.ComputeResolutionInfo(header, record, tileIndex, out x0, out x1, out y0, out y1, out minStepX, out minStepY, out maxPrecincts, out maxResolutions, resolutionInfo);
        // Resolution varies fastest in the flat index. For example, maxPrecincts 4, 3 components
        // and maxResolutions 5 give strides 1, 4, 12 and 60. checked makes an overflowing product
        // throw OverflowException.
        uint resolutionStride = 1u;
        uint componentStride = checked(maxPrecincts * resolutionStride);
        uint layerStride = checked(header.GetCount() * componentStride);
        uint precinctStride = checked(maxResolutions * layerStride);
        states[0].tilePartsEnabled = record.GetHeader().IsTilePartEnabled();
        // precinctStride is multiplied by the Slot06–Slot03 cursor, whose full upper bound is
        // GetWidthHint, so the array holds GetWidthHint times precinctStride marks.
        states[0].packetIncluded = new short[checked((int)(tile.GetWidthHint() * precinctStride))];
        PaletteData.PaletteBlock[] blocks = states[0].componentBlocks;
        ObjectHeaderState[] components = header.GetEntries();
        states[0].tileX0 = x0;
        states[0].tileY0 = y0;
        states[0].tileX1 = x1;
        states[0].tileY1 = y1;
        states[0].minStepX = minStepX;
        states[0].minStepY = minStepY;
        states[0].resolutionStride = resolutionStride;
        states[0].componentStride = componentStride;
        states[0].layerStride = layerStride;
        states[0].precinctStride = precinctStride;
        // The loop limit is the component count that CreatePacketStates stored in the component
        // cursor.
        for (int componentIndex = 0; componentIndex < states[0].GetComponent(); componentIndex++)
        {
            PaletteData.PaletteEntry[] entries = blocks[componentIndex].Entries;
            uint[] info = resolutionInfo[componentIndex];
            int position = 0;
            // Id and Flags take the component's two factors.
            blocks[componentIndex].Id = components[componentIndex].GetFirstOffset();
            blocks[componentIndex].Flags = components[componentIndex].GetSecondOffset();
            // Each level reads four consecutive values: the width and height exponents into Left
            // and Top, and the precinct counts wide and high into Right and Bottom.
            for (int level = 0; level < blocks[componentIndex].Size; level++)
            {
                entries[level].Left = info[position++];
                entries[level].Top = info[position++];
                entries[level].Right = info[position++];
                entries[level].Bottom = info[position++];
            }
        }
        // Every later state gets the same bounds, strides and level tables as the first.
        for (int stateIndex = 1; stateIndex < stateCount; stateIndex++)
        {
            PacketState state = states[stateIndex];
            blocks = state.componentBlocks;
            components = header.GetEntries();
            state.tileX0 = x0;
            state.tileY0 = y0;
            state.tileX1 = x1;
            state.tileY1 = y1;
            state.minStepX = minStepX;
            state.minStepY = minStepY;
            state.resolutionStride = resolutionStride;
            state.componentStride = componentStride;
            state.layerStride = layerStride;
            state.precinctStride = precinctStride;
            for (int componentIndex = 0; componentIndex < state.GetComponent(); componentIndex++)
            {
                PaletteData.PaletteEntry[] entries = blocks[componentIndex].Entries;
                uint[] info = resolutionInfo[componentIndex];
                int position = 0;
                blocks[componentIndex].Id = components[componentIndex].GetFirstOffset();
                blocks[componentIndex].Flags = components[componentIndex].GetSecondOffset();
                for (int level = 0; level < blocks[componentIndex].Size; level++)
                {
                    entries[level].Left = info[position++];
                    entries[level].Top = info[position++];
                    entries[level].Right = info[position++];
                    entries[level].Bottom = info[position++];
                }
            }
            // Takes the previous state's array, which traces back to states[0], so a packet marked
            // by any state is skipped by all the others.
            state.packetIncluded = states[stateIndex - 1].packetIncluded;
        }
        // Differential ranges are used only for a ready tile whose record type is 3 to 6, or in
        // FinalPass mode; otherwise full ranges from zero are used.
        if (tile.GetIsReady() && ((record.GetRecordType() >= 3u && record.GetRecordType() <= 6u) || mode == TierTwoMode.FinalPass))
        {
            PacketState.FillPacketHeadersDifferential(record, tileIndex, x0, x1, y0, y1, maxPrecincts, maxResolutions, minStepX, minStepY);
        }
        else
        {
            PacketState.FillPacketHeaders(record, header.GetCount(), tileIndex, x0, x1, y0, y1, maxPrecincts, maxResolutions, minStepX, minStepY);
        }
        return states;
    }

    /// <summary>
    /// Sets states[stateIndex].parameters to the next range for AdvanceIterator. The range comes
    /// from the tile entry's slots and from the four-letter progression spelled by ObjectA's enum
    /// name. Letters after position get their full range. Letters up to position get a one-step
    /// range, driven by cursor slots kept on the tile entry.
    /// </summary>
    public static void UpdateStateFromPath(PacketState[] states, EntityRecord record, int tileIndex, uint tilePartNumber, int stateIndex, int position, TierTwoMode mode)
    {
        ExtendedHeader tile;
        uint carry = 1u;
        int index;
        string progression;
        ProgressionOrder2 order;
        bool resetX = false;
        // Cursors are written back to this tile entry, so they carry over to the next call and the
        // next tile part.
        tile = record.GetEntries()[tileIndex].GetTiles()[stateIndex];
        order = tile.GetSlotObjectA();
        // Indexed by letter up to index 3, so the order's name must be four letters of R, C, L and
        // P.
        progression = order.ToString();
        states[stateIndex].isFirstPacket = true;
        ExtendedHeader target = states[stateIndex].parameters;
        // ObjectA is copied first because AdvanceIterator picks its loop order from it.
        target.SetSlotObjectA(tile.GetSlotObjectA());
        // Without tile parts, or when the record type is not a cinema profile outside FinalPass,
        // the full ranges are copied and no cursor moves.
        if (!record.GetHeader().IsTilePartEnabled() || (!Codec2.IsCinemaProfile(record.GetRecordType()) && mode != TierTwoMode.FinalPass))
        {
            target.SetSlot01(tile.GetSlot11());
            target.SetSlot04(tile.GetSlot15());
            target.SetSlot02(tile.GetSlot12());
            target.SetSlot05(tile.GetSlot16());
            target.SetSlot06(tile.GetSlot10());
            target.SetSlot03(tile.GetSlot14());
            target.SetSlot07(tile.GetSlot13());
            target.SetSlot08(tile.GetSlot17());
            target.SetSlotSigned1((int)tile.GetSlot18());
            target.SetSlotSigned3((int)tile.GetSlot20());
            target.SetSlotSigned2((int)tile.GetSlot19());
            target.SetSlotSigned4((int)tile.GetSlot21());
            return;
        }
        for (int next = position + 1; next < 4; next++)
        {
            switch (progression[next])
            {
                case 'R':
                    target.SetSlot01(tile.GetSlot11());
                    target.SetSlot04(tile.GetSlot15());
                    continue;
                case 'C':
                    target.SetSlot02(tile.GetSlot12());
                    target.SetSlot05(tile.GetSlot16());
                    continue;
                case 'L':
                    target.SetSlot06(tile.GetSlot10());
                    target.SetSlot03(tile.GetSlot14());
                    continue;
                case 'P':
                    {
                        order = tile.GetSlotObjectA();
                        // For LRCP and RLCP the 'P' letter is a counted range in Slot07–Slot08;
                        // for other orders it is the rectangle Slot18–Slot21 in the signed slots.
                        if (order == ProgressionOrder2.LRCP || order == ProgressionOrder2.RLCP)
                        {
                            target.SetSlot07(tile.GetSlot13());
                            target.SetSlot08(tile.GetSlot17());
                        }
                        else
                        {
                            target.SetSlotSigned1((int)tile.GetSlot18());
                            target.SetSlotSigned3((int)tile.GetSlot20());
                            target.SetSlotSigned2((int)tile.GetSlot19());
                            target.SetSlotSigned4((int)tile.GetSlot21());
                        }
                        continue;
                    }
            }
        }
        // On tile part 0, each letter up to position starts its cursor at the lower bound and gets
        // a one-value range, leaving the cursor one past it. For example, 'R' with Slot11 = 2 gets
        // range 2 to 3, and Slot25 becomes 3.
        if (tilePartNumber == 0u)
        {
            for (index = position; index >= 0; index--)
            {
                switch (progression[index])
                {
                    case 'C':
                        tile.SetSlot26(tile.GetSlot12());
                        target.SetSlot02(tile.GetSlot26());
                        target.SetSlot05(tile.GetSlot26() + 1u);
                        tile.SetSlot26(tile.GetSlot26() + 1u);
                        continue;
                    case 'R':
                        tile.SetSlot25(tile.GetSlot11());
                        target.SetSlot01(tile.GetSlot25());
                        target.SetSlot04(tile.GetSlot25() + 1u);
                        tile.SetSlot25(tile.GetSlot25() + 1u);
                        continue;
                    case 'L':
                        tile.SetSlot24(tile.GetSlot10());
                        target.SetSlot06(tile.GetSlot24());
                        target.SetSlot03(tile.GetSlot24() + 1u);
                        tile.SetSlot24(tile.GetSlot24() + 1u);
                        continue;
                    case 'P':
                        {
                            order = tile.GetSlotObjectA();
                            if (order == ProgressionOrder2.LRCP || order == ProgressionOrder2.RLCP)
                            {
                                tile.SetSlot27(tile.GetSlot13());
                                target.SetSlot07(tile.GetSlot27());
                                target.SetSlot08(tile.GetSlot27() + 1u);
                                tile.SetSlot27(tile.GetSlot27() + 1u);
                            }
                            else
                            {
                                // Slot28 and Slot29 are the x and y cursors of the rectangle,
                                // starting at its left and top edges.
                                tile.SetSlot28(tile.GetSlot18());
                                tile.SetSlot29(tile.GetSlot20());
                                target.SetSlotSigned1((int)tile.GetSlot28());
                                // The span runs from the cursor to its next multiple of the step.
                                // For example, x 100 with step 64 gives 100 to 128, and the cursor
                                // moves to 128.
                                target.SetSlotSigned2((int)(tile.GetSlot28() + tile.GetSlot22() - tile.GetSlot28() % tile.GetSlot22()));
                                target.SetSlotSigned3((int)tile.GetSlot29());
                                target.SetSlotSigned4((int)(tile.GetSlot29() + tile.GetSlot23() - tile.GetSlot29() % tile.GetSlot23()));
                                tile.SetSlot28((uint)target.GetSlotSigned2());
                                tile.SetSlot29((uint)target.GetSlotSigned4());
                            }
                            continue;
                        }
                }
            }
            return;
        }
        // A later tile part first rebuilds each range from the cursor as it stands. It then
        // advances the cursors like an odometer, innermost letter first, with carry staying 1 only
        // while a letter wraps.
        for (index = position; index >= 0; index--)
        {
            switch (progression[index])
            {
                case 'C':
                    {
                        // The cursor sits one past the value last handed out, so Slot26 = 3
                        // rebuilds the range 2 to 3.
                        target.SetSlot02(tile.GetSlot26() - 1u);
                        target.SetSlot05(tile.GetSlot26());
                        break;
                    }
                case 'R':
                    {
                        target.SetSlot01(tile.GetSlot25() - 1u);
                        target.SetSlot04(tile.GetSlot25());
                        break;
                    }
                case 'L':
                    {
                        target.SetSlot06(tile.GetSlot24() - 1u);
                        target.SetSlot03(tile.GetSlot24());
                        break;
                    }
                case 'P':
                    {
                        order = tile.GetSlotObjectA();
                        if (order == ProgressionOrder2.LRCP || order == ProgressionOrder2.RLCP)
                        {
                            target.SetSlot07(tile.GetSlot27() - 1u);
                            target.SetSlot08(tile.GetSlot27());
                        }
                        else
                        {
                            // This steps back one step from the x cursor; for example, cursor 128
                            // with step 64 gives 64 to 128.
                            target.SetSlotSigned1((int)(tile.GetSlot28() - tile.GetSlot22() - tile.GetSlot28() % tile.GetSlot22()));
                            target.SetSlotSigned2((int)tile.GetSlot28());
                            target.SetSlotSigned3((int)(tile.GetSlot29() - tile.GetSlot23() - tile.GetSlot29() % tile.GetSlot23()));
                            target.SetSlotSigned4((int)tile.GetSlot29());
                        }
                        break;
                    }
            }
            // After one letter advances without wrapping, the outer letters only get their ranges
            // rebuilt.
            if (carry != 1u)
            {
                continue;
            }
            switch (progression[index])
            {
                case 'R':
                    // At its upper bound a letter wraps to its lower bound only if CanAdvance
                    // finds an outer letter that can still move; that outer letter then advances
                    // through the carry. If none can, carry drops and the cursor stays at its end.
                    // Example with "LRCP", position 1, 'R' at its end and Slot24 = 1 of 3: 'R'
                    // wraps to its first value, and 'L' moves to range 1 to 2.
                    if (tile.GetSlot25() == tile.GetSlot15())
                    {
                        if (PacketState.CanAdvance(index - 1, record, tileIndex, stateIndex, progression))
                        {
                            tile.SetSlot25(tile.GetSlot11());
                            target.SetSlot01(tile.GetSlot25());
                            target.SetSlot04(tile.GetSlot25() + 1u);
                            tile.SetSlot25(tile.GetSlot25() + 1u);
                            carry = 1u;
                            continue;
                        }
                        carry = 0u;
                        continue;
                    }
                    else
                    {
                        target.SetSlot01(tile.GetSlot25());
                        target.SetSlot04(tile.GetSlot25() + 1u);
                        tile.SetSlot25(tile.GetSlot25() + 1u);
                        carry = 0u;
                        continue;
                    }
                case 'C':
                    if (tile.GetSlot26() == tile.GetSlot16())
                    {
                        if (PacketState.CanAdvance(index - 1, record, tileIndex, stateIndex, progression))
                        {
                            tile.SetSlot26(tile.GetSlot12());
                            target.SetSlot02(tile.GetSlot26());
                            target.SetSlot05(tile.GetSlot26() + 1u);
                            tile.SetSlot26(tile.GetSlot26() + 1u);
                            carry = 1u;
                            continue;
                        }
                        carry = 0u;
                        continue;
                    }
                    else
                    {
                        target.SetSlot02(tile.GetSlot26());
                        target.SetSlot05(tile.GetSlot26() + 1u);
                        tile.SetSlot26(tile.GetSlot26() + 1u);
                        carry = 0u;
                        continue;
                    }
                case 'L':
                    if (tile.GetSlot24() == tile.GetSlot14())
                    {
                        if (PacketState.CanAdvance(index - 1, record, tileIndex, stateIndex, progression))
                        {
                            tile.SetSlot24(tile.GetSlot10());
                            target.SetSlot06(tile.GetSlot24());
                            target.SetSlot03(tile.GetSlot24() + 1u);
                            tile.SetSlot24(tile.GetSlot24() + 1u);
                            carry = 1u;
                            continue;
                        }
                        carry = 0u;
                        continue;
                    }
                    else
                    {
                        target.SetSlot06(tile.GetSlot24());
                        target.SetSlot03(tile.GetSlot24() + 1u);
                        tile.SetSlot24(tile.GetSlot24() + 1u);
                        carry = 0u;
                        continue;
                    }
                case 'P':
                    {
                        order = tile.GetSlotObjectA();
                        if (order == ProgressionOrder2.LRCP || order == ProgressionOrder2.RLCP)
                        {
                            // A counted 'P' wraps or advances like 'R', 'C' and 'L', using Slot27
                            // against Slot17.
                            if (tile.GetSlot27() == tile.GetSlot17())
                            {
                                if (PacketState.CanAdvance(index - 1, record, tileIndex, stateIndex, progression))
                                {
                                    tile.SetSlot27(tile.GetSlot13());
                                    target.SetSlot07(tile.GetSlot27());
                                    target.SetSlot08(tile.GetSlot27() + 1u);
                                    tile.SetSlot27(tile.GetSlot27() + 1u);
                                    carry = 1u;
                                }
                                else
                                {
                                    carry = 0u;
                                }
                            }
                            else
                            {
                                target.SetSlot07(tile.GetSlot27());
                                target.SetSlot08(tile.GetSlot27() + 1u);
                                tile.SetSlot27(tile.GetSlot27() + 1u);
                                carry = 0u;
                            }
                        }
                        else if (tile.GetSlot28() >= tile.GetSlot19())
                        {
                            if (tile.GetSlot29() >= tile.GetSlot21())
                            {
                                if (PacketState.CanAdvance(index - 1, record, tileIndex, stateIndex, progression))
                                {
                                    // Wrapping y starts it over at the top edge and rebuilds its
                                    // span; resetX then restarts x as well.
                                    tile.SetSlot29(tile.GetSlot20());
                                    target.SetSlotSigned3((int)tile.GetSlot29());
                                    target.SetSlotSigned4((int)(tile.GetSlot29() + tile.GetSlot23() - tile.GetSlot29() % tile.GetSlot23()));
                                    tile.SetSlot29((uint)target.GetSlotSigned4());
                                    carry = 1u;
                                    resetX = true;
                                }
                                else
                                {
                                    carry = 0u;
                                    resetX = false;
                                }
                            }
                            else
                            {
                                target.SetSlotSigned3((int)tile.GetSlot29());
                                target.SetSlotSigned4((int)(tile.GetSlot29() + tile.GetSlot23() - tile.GetSlot29() % tile.GetSlot23()));
                                tile.SetSlot29((uint)target.GetSlotSigned4());
                                carry = 0u;
                                resetX = true;
                            }
                            if (resetX)
                            {
                                // Restarts x at the left edge. For example, Slot18 = 0 with step
                                // 64 gives 0 to 64, and the cursor becomes 64.
                                tile.SetSlot28(tile.GetSlot18());
                                target.SetSlotSigned1((int)tile.GetSlot28());
                                target.SetSlotSigned2((int)(tile.GetSlot28() + tile.GetSlot22() - tile.GetSlot28() % tile.GetSlot22()));
                                tile.SetSlot28((uint)target.GetSlotSigned2());
                            }
                        }
                        else
                        {
                            // If x has not reached its end, only x moves, and y keeps the range
                            // rebuilt above.
                            target.SetSlotSigned1((int)tile.GetSlot28());
                            target.SetSlotSigned2((int)(tile.GetSlot28() + tile.GetSlot22() - tile.GetSlot28() % tile.GetSlot22()));
                            tile.SetSlot28((uint)target.GetSlotSigned2());
                            carry = 0u;
                        }
                        continue;
                    }
            }
        }
    }

    /// <summary>
    /// Returns true after marking the next packet inside the state's ranges that packetIncluded
    /// shows as free. Returns false when the ranges hold no free packet or the order is neither
    /// LRCP nor RLCP.
    /// </summary>
    public static bool AdvanceIterator(PacketState state)
    {
        switch (state.parameters.GetSlotObjectA())
        {
            case ProgressionOrder2.LRCP:
                {
                    return PacketState.NextLrcp(state);
                }
            case ProgressionOrder2.RLCP:
                {
                    return PacketState.NextRlcp(state);
                }
            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Produces the same bounds and limits as ComputeBandBounds, and also writes four values per
    /// level into resolutionInfo[component] for BuildPacketStates to copy into the level tables.
    /// </summary>
    private static void ComputeResolutionInfo(ContainerHeader header, EntityRecord record, uint tileIndex, out int x0, out int x1, out int y0, out int y1, out uint minStepX, out uint minStepY, out uint maxPrecincts, out uint maxResolutions, uint[][] resolutionInfo)
    {
        HashTable[] segments = record.GetEntries()[(int)tileIndex].GetSegments();
        ObjectHeaderState[] components = header.GetEntries();
        uint column = tileIndex % record.GetIndex();
        uint row = tileIndex / record.GetIndex();
        x0 = IntMath.Max((int)(record.GetHandle() + column * record.GetOffset()), (int)header.GetIdentifier());
        x1 = IntMath.Min((int)record.GetHandle() + ((int)column + 1) * (int)record.GetOffset(), (int)header.GetOffset());
        y0 = IntMath.Max((int)(record.GetSize() + row * record.GetLength()), (int)header.GetFlags());
        y1 = IntMath.Min((int)record.GetSize() + ((int)row + 1) * (int)record.GetLength(), (int)header.GetLength());
        maxPrecincts = 0u;
        maxResolutions = 0u;
        minStepX = 2147483647u;
        minStepY = 2147483647u;
        for (int componentIndex = 0; componentIndex < header.GetCount(); componentIndex++)
        {
            int position = 0;
            uint[] info = resolutionInfo[componentIndex];
            ObjectHeaderState component = components[componentIndex];
            HashTable segment = segments[componentIndex];
            int componentX0 = IntMath.DivideRoundUp(x0, (int)component.GetFirstOffset());
            int componentY0 = IntMath.DivideRoundUp(y0, (int)component.GetSecondOffset());
            int componentX1 = IntMath.DivideRoundUp(x1, (int)component.GetFirstOffset());
            int componentY1 = IntMath.DivideRoundUp(y1, (int)component.GetSecondOffset());
            if (segment.GetHigh() > maxResolutions)
            {
                maxResolutions = segment.GetHigh();
            }
            // Starts at GetHigh()-1 and drops by one per level, so 3 levels give 2, 1, 0. With
            // GetHigh() 0 the value wraps, but the loop body never runs.
            uint reduction = segment.GetHigh() - 1u;
            for (int level = 0; level < segment.GetHigh(); level++)
            {
                uint precinctWidthExponent = segment.GetWeights()[level];
                uint precinctHeightExponent = segment.GetFrequencies()[level];
                // The order per level is width exponent, height exponent, count wide, count high,
                // which is the order BuildPacketStates reads back.
                info[position++] = precinctWidthExponent;
                info[position++] = precinctHeightExponent;
                uint stepX = component.GetFirstOffset() * (1u << (int)(precinctWidthExponent + reduction));
                uint stepY = component.GetSecondOffset() * (1u << (int)(precinctHeightExponent + reduction));
                minStepX = (uint)IntMath.Min((int)minStepX, (int)stepX);
                minStepY = (uint)IntMath.Min((int)minStepY, (int)stepY);
                int resolutionX0 = IntMath.ShiftRoundUp(componentX0, (int)reduction);
                int resolutionY0 = IntMath.ShiftRoundUp(componentY0, (int)reduction);
                int resolutionX1 = IntMath.ShiftRoundUp(componentX1, (int)reduction);
                int resolutionY1 = IntMath.ShiftRoundUp(componentY1, (int)reduction);
                int precinctX0 = IntMath.ShiftRight(resolutionX0, (int)precinctWidthExponent) << (int)precinctWidthExponent;
                int precinctY0 = IntMath.ShiftRight(resolutionY0, (int)precinctHeightExponent) << (int)precinctHeightExponent;
                int precinctX1 = IntMath.ShiftRoundUp(resolutionX1, (int)precinctWidthExponent) << (int)precinctWidthExponent;
                int precinctY1 = IntMath.ShiftRoundUp(resolutionY1, (int)precinctHeightExponent) << (int)precinctHeightExponent;
                uint precinctsWide = (uint)((resolutionX0 == resolutionX1) ? 0 : ((precinctX1 - precinctX0) >> (int)precinctWidthExponent));
                uint precinctsHigh = (uint)((resolutionY0 == resolutionY1) ? 0 : ((precinctY1 - precinctY0) >> (int)precinctHeightExponent));
                info[position++] = precinctsWide;
                info[position++] = precinctsHigh;
                uint precinctCount = precinctsWide * precinctsHigh;
                if (precinctCount > maxPrecincts)
                {
                    maxPrecincts = precinctCount;
                }
                reduction--;
            }
        }
    }

    /// <summary>
    /// Allocates GetChannels()+1 states. Each gets a new parameters header and one PaletteBlock per
    /// component, with Entries and Size set from that component's GetHigh() level count.
    /// </summary>
    private static PacketState[] CreatePacketStates(ContainerHeader header, EntityRecord record, uint tileIndex)
    {
        DecoderState3 tile = record.GetEntries()[(int)tileIndex];
        uint stateCount = tile.GetChannels() + 1u;
        PacketState[] states = new PacketState[(int)stateCount];
        for (int index = 0; index < states.Length; index++)
        {
            states[index] = new PacketState();
            states[index].parameters = new ExtendedHeader();
        }
        for (int index = 0; index < stateCount; index++)
        {
            PacketState state = states[index];
            state.componentBlocks = new PaletteData.PaletteBlock[(int)header.GetCount()];
            state.SetComponent(header.GetCount());
            for (int componentIndex = 0; componentIndex < header.GetCount(); componentIndex++)
            {
                state.componentBlocks[componentIndex].Entries = new PaletteData.PaletteEntry[(int)tile.GetSegments()[componentIndex].GetHigh()];
                state.componentBlocks[componentIndex].Size = tile.GetSegments()[componentIndex].GetHigh();
            }
        }
        return states;
    }

    /// <summary>
    /// Reports whether any letter at or before position can still move. The letter at position
    /// decides: true if its cursor is below its upper bound, otherwise the same question for the
    /// letter before it. Position -1 gives false. For example, "LRCP" at position 1 with 'R'
    /// exhausted asks about 'L'.
    /// </summary>
    private static bool CanAdvance(int position, EntityRecord record, int tileIndex, int stateIndex, string progression)
    {
        ExtendedHeader tile = record.GetEntries()[tileIndex].GetTiles()[stateIndex];
        if (position >= 0)
        {
            for (int backtrackIndex = position; backtrackIndex >= 0; backtrackIndex--)
            {
                char step = progression[backtrackIndex];
                switch (step)
                {
                    case 'R':
                        return tile.GetSlot25() != tile.GetSlot15() || PacketState.CanAdvance(position - 1, record, tileIndex, stateIndex, progression);
                    case 'C':
                        return tile.GetSlot26() != tile.GetSlot16() || PacketState.CanAdvance(position - 1, record, tileIndex, stateIndex, progression);
                    case 'L':
                        return tile.GetSlot24() != tile.GetSlot14() || PacketState.CanAdvance(position - 1, record, tileIndex, stateIndex, progression);
                    case 'P':
                        {
                            ProgressionOrder2 order = tile.GetSlotObjectA();
                            if (order == ProgressionOrder2.LRCP || order == ProgressionOrder2.RLCP)
                            {
                                return tile.GetSlot27() != tile.GetSlot17() || PacketState.CanAdvance(backtrackIndex - 1, record, tileIndex, stateIndex, progression);
                            }
                            // A rectangle letter is exhausted only when both the x and the y
                            // cursor equal their upper bounds, Slot19 and Slot21.
                            return tile.GetSlot28() != tile.GetSlot19() || (tile.GetSlot29() != tile.GetSlot21() || PacketState.CanAdvance(backtrackIndex - 1, record, tileIndex, stateIndex, progression));
                        }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The loops nest from outermost as: Slot01–Slot04 in the layer cursor, Slot06–Slot03 in the
    /// precinct cursor, Slot02–Slot05 in the component cursor, and Slot07–Slot08 in the resolution
    /// cursor.
    /// </summary>
    private static bool NextRlcp(PacketState state)
    {
        PaletteData.PaletteBlock block;
        PaletteData.PaletteEntry entry;
        state.isFirstPacket = false;
        // Every call restarts all cursors at their lower bounds; packets already returned are
        // skipped only through packetIncluded.
        state.SetLayer(state.parameters.GetSlot01());
        while (state.GetLayer() < state.parameters.GetSlot04())
        {
            state.SetPrecinct(state.parameters.GetSlot06());
            while (state.GetPrecinct() < state.parameters.GetSlot03())
            {
                state.SetComponent(state.parameters.GetSlot02());
                while (state.GetComponent() < state.parameters.GetSlot05())
                {
                    block = state.componentBlocks[(int)state.GetComponent()];
                    // A component has no entry for a layer value at or beyond its level count, so
                    // it is skipped for that layer.
                    if (state.GetLayer() < block.Size)
                    {
                        entry = block.Entries[(int)state.GetLayer()];
                        if (!state.tilePartsEnabled)
                        {
                            // Here the innermost bound becomes the level's precinct count, Right
                            // times Bottom, so 3 by 2 gives 6. This replaces the Slot08 set by
                            // UpdateStateFromPath.
                            state.parameters.SetSlot08(entry.Right * entry.Bottom);
                        }
                        state.SetResolution(state.parameters.GetSlot07());
                        while (state.GetResolution() < state.parameters.GetSlot08())
                        {
                            uint index = state.GetPrecinct() * state.precinctStride + state.GetLayer() * state.layerStride + state.GetComponent() * state.componentStride + state.GetResolution() * state.resolutionStride;
                            // A value of 0 or below means not yet taken. Marking it 1 before
                            // returning makes the next restarted walk pass over it.
                            if (state.packetIncluded[(int)index] <= 0)
                            {
                                state.packetIncluded[(int)index] = 1;
                                return true;
                            }
                            state.SetResolution(state.GetResolution() + 1u);
                        }
                    }
                    state.SetComponent(state.GetComponent() + 1u);
                }
                state.SetPrecinct(state.GetPrecinct() + 1u);
            }
            state.SetLayer(state.GetLayer() + 1u);
        }
        return false;
    }

    /// <summary>
    /// Same as NextRlcp with the two outer loops swapped, so the Slot06–Slot03 precinct cursor is
    /// outermost and the Slot01–Slot04 layer cursor second.
    /// </summary>
    private static bool NextLrcp(PacketState state)
    {
        PaletteData.PaletteBlock block;
        PaletteData.PaletteEntry entry;
        state.isFirstPacket = false;
        state.SetPrecinct(state.parameters.GetSlot06());
        while (state.GetPrecinct() < state.parameters.GetSlot03())
        {
            state.SetLayer(state.parameters.GetSlot01());
            while (state.GetLayer() < state.parameters.GetSlot04())
            {
                state.SetComponent(state.parameters.GetSlot02());
                while (state.GetComponent() < state.parameters.GetSlot05())
                {
                    block = state.componentBlocks[(int)state.GetComponent()];
                    if (state.GetLayer() < block.Size)
                    {
                        entry = block.Entries[(int)state.GetLayer()];
                        if (!state.tilePartsEnabled)
                        {
                            state.parameters.SetSlot08(entry.Right * entry.Bottom);
                        }
                        state.SetResolution(state.parameters.GetSlot07());
                        while (state.GetResolution() < state.parameters.GetSlot08())
                        {
                            // With strides 60, 12, 4 and 1, precinct 1, layer 2, component 0 and
                            // resolution 3 give 60 + 24 + 0 + 3 = 87.
                            uint index = state.GetPrecinct() * state.precinctStride + state.GetLayer() * state.layerStride + state.GetComponent() * state.componentStride + state.GetResolution() * state.resolutionStride;
                            if (state.packetIncluded[(int)index] <= 0)
                            {
                                state.packetIncluded[(int)index] = 1;
                                return true;
                            }
                            state.SetResolution(state.GetResolution() + 1u);
                        }
                    }
                    state.SetComponent(state.GetComponent() + 1u);
                }
                state.SetLayer(state.GetLayer() + 1u);
            }
            state.SetPrecinct(state.GetPrecinct() + 1u);
        }
        return false;
    }
}
