/// <summary>
/// Reads a block of parameters from a bit stream into one EncodedBlock that is created with the
/// RenderState at construction and returned by ReadParameters. ReadParameters reads fields in a
/// fixed order and calls private helpers for nested groups: palette flags, decoder model info,
/// per-entry page dimensions and finally an encoding state. The helpers read values already stored
/// in the shared block, such as bufm and bueb, so they must run after those fields are filled,
/// which the order inside ReadParameters ensures. Each call reuses and overwrites the same block
/// instance and advances the shared reader.
/// </summary>
internal sealed class ParameterParser
{
    private readonly BitStreamReader3 reader;
    private readonly EncodedBlock block;

    public ParameterParser(RenderState renderState, BitStreamReader3 bitReader)
    {
        reader = bitReader;
        block = new EncodedBlock(renderState);
    }

    public EncodedBlock ReadParameters()
    {
        // A 3-bit value from 0 to 7. ReadEncodingState later picks its branches by checking it for
        // 0, 1, 2 and "at most 2".
        block.bufm = checked((byte)reader.ReadBits(3));
        block.bufo = reader.ReadBits(1) != 0u;
        // When bufg is set, the short path below is taken: one entry, most flags forced false, and
        // only a 5-bit value read for that entry.
        block.bufg = reader.ReadBits(1) != 0u;

        int index;
        if (block.bufg)
        {
            block.isBuffered = false;
            block.buec = false;
            block.buew = false;
            block.channels = 0;
            // Every per-entry array has channels + 1 slots, so index 0 exists even when channels
            // is 0.
            block.levels = new short[checked(block.channels + 1)];
            block.bufl = new byte[checked(block.channels + 1)];
            block.enabledFlags = new bool[checked(block.channels + 1)];
            block.bued = new bool[checked(block.channels + 1)];
            block.bufa = new PageDimensions[checked(block.channels + 1)];
            block.buex = new System.Collections.BitArray(checked(block.channels + 1));
            block.buev = new byte[checked(block.channels + 1)];
            block.levels[0] = 0;
            // In the short path this 5-bit value is the only per-entry field read from the stream;
            // levels and the flags are fixed.
            block.bufl[0] = checked((byte)reader.ReadBits(5));
            block.enabledFlags[0] = false;
            block.bued[0] = false;
            block.buex[0] = false;
        }
        else
        {
            // isBuffered gates both the palette flags and the buec flag. buec in turn gates the
            // decoder model info, whose ozl sets the bit width used by ReadPageDimensions.
            block.isBuffered = reader.ReadBits(1) != 0u;
            if (block.isBuffered)
            {
                block.metadata = ReadPaletteFlags();
                block.buec = reader.ReadBits(1) != 0u;
                if (block.buec)
                {
                    block.bueb = ReadDecoderModelInfo();
                }
            }
            else
            {
                block.buec = false;
            }

            block.buew = reader.ReadBits(1) != 0u;
            // A 5-bit count from 0 to 31, and the loop below includes its end, so 1 to 32 entries
            // are read.
            block.channels = checked((byte)reader.ReadBits(5));
            block.levels = new short[checked(block.channels + 1)];
            block.bufl = new byte[checked(block.channels + 1)];
            block.enabledFlags = new bool[checked(block.channels + 1)];
            block.bued = new bool[checked(block.channels + 1)];
            block.bufa = new PageDimensions[checked(block.channels + 1)];
            block.buex = new System.Collections.BitArray(checked(block.channels + 1));
            block.buev = new byte[checked(block.channels + 1)];
            for (index = 0; index <= block.channels; index = checked(index + 1))
            {
                // 12 bits give at most 4095, which always fits the checked cast to short.
                block.levels[index] = checked((short)reader.ReadBits(12));
                block.bufl[index] = checked((byte)reader.ReadBits(5));
                // The extra flag bit exists only for values above 7. For example, 8 reads one more
                // bit, while 7 reads none and stores false.
                if (block.bufl[index] > 7)
                {
                    block.enabledFlags[index] = reader.ReadBits(1) != 0u;
                }
                else
                {
                    block.enabledFlags[index] = false;
                }

                if (block.buec)
                {
                    block.bued[index] = reader.ReadBits(1) != 0u;
                    if (block.bued[index])
                    {
                        // Safe to call here only because buec is true, which means
                        // ReadDecoderModelInfo has already set block.bueb.
                        block.bufa[index] = ReadPageDimensions();
                    }
                }
                else
                {
                    block.bued[index] = false;
                }

                // When buew is false, buex and buev keep the false and zero defaults of the
                // freshly allocated arrays.
                if (block.buew)
                {
                    block.buex[index] = reader.ReadBits(1) != 0u;
                    if (block.buex[index])
                    {
                        block.buev[index] = checked((byte)reader.ReadBits(4));
                    }
                }
            }
        }

        // ChooseOperatingPoint always returns 0, so bufd is always taken from entry 0's level.
        var operatingPoint = ChooseOperatingPoint();
        block.bufd = block.levels[operatingPoint];
        block.depth = checked((byte)reader.ReadBits(4));
        block.bues = checked((byte)reader.ReadBits(4));
        // The two 4-bit values give the bit widths of the next two fields as value + 1, from 1 to
        // 16 bits. For example, depth 10 reads 11 bits, up to 2047. With 16 bits, a value above
        // 32767 makes the checked cast to short throw OverflowException.
        var bitCount = checked(block.depth + 1);
        block.buez = checked((short)reader.ReadBits(bitCount));
        bitCount = checked(block.bues + 1);
        block.buey = checked((short)reader.ReadBits(bitCount));
        if (block.bufg)
        {
            block.buet = false;
        }
        else
        {
            block.buet = reader.ReadBits(1) != 0u;
        }

        // buee and mode are read only when buet is set, and buet is never set on the short path.
        if (block.buet)
        {
            block.buee = checked((byte)reader.ReadBits(4));
            block.mode = checked((byte)reader.ReadBits(3));
        }

        block.bufr = reader.ReadBits(1) != 0u;
        block.bueh = reader.ReadBits(1) != 0u;
        block.hasHeader = reader.ReadBits(1) != 0u;
        // The short path reads none of the following flags and fixes height and width at 2 and
        // buff at 0.
        if (block.bufg)
        {
            block.buei = false;
            block.buel = false;
            block.bueq = false;
            block.bueg = false;
            block.buem = false;
            block.buek = false;
            block.buen = false;
            block.height = 2;
            block.width = 2;
            block.buff = 0;
        }
        else
        {
            block.buei = reader.ReadBits(1) != 0u;
            block.buel = reader.ReadBits(1) != 0u;
            block.bueq = reader.ReadBits(1) != 0u;
            block.bueg = reader.ReadBits(1) != 0u;
            block.buem = reader.ReadBits(1) != 0u;
            if (block.buem)
            {
                // These two flags are present in the stream only when buem is set.
                block.buek = reader.ReadBits(1) != 0u;
                block.buen = reader.ReadBits(1) != 0u;
            }
            else
            {
                block.buek = false;
                block.buen = false;
            }

            block.bufi = reader.ReadBits(1) != 0u;
            // height ends up as 0, 1 or 2. bufi set gives 2 without reading; otherwise one bit
            // gives 0 or 1.
            if (block.bufi)
            {
                block.height = 2;
            }
            else
            {
                block.height = checked((byte)reader.ReadBits(1));
            }

            // width is read only when height is above 0, and height 0 forces width to 2. This
            // mirrors the height logic with isDirty in place of bufi.
            if (block.height > 0)
            {
                block.isDirty = reader.ReadBits(1) != 0u;
                if (block.isDirty)
                {
                    block.width = 2;
                }
                else
                {
                    block.width = checked((byte)reader.ReadBits(1));
                }
            }
            else
            {
                block.width = 2;
            }

            if (block.buem)
            {
                block.bufe = checked((byte)reader.ReadBits(3));
                // buff is bufe + 1, so 1 to 8 when buem is set and 0 otherwise.
                block.buff = checked((byte)(block.bufe + 1));
            }
            else
            {
                block.buff = 0;
            }
        }

        block.buep = reader.ReadBits(1) != 0u;
        block.buef = reader.ReadBits(1) != 0u;
        block.bueo = reader.ReadBits(1) != 0u;
        // Must come after bufm is read, because ReadEncodingState branches on it.
        block.buea = ReadEncodingState();
        block.buer = reader.ReadBits(1) != 0u;
        return block;
    }

    private EncodingState ReadEncodingState()
    {
        var state = new EncodingState();
        state.SetCount(0);
        state.IsInterlaced = reader.ReadBits(1) != 0u;
        // Sets the count. When bufm is 2 and the state is interlaced, an extra bit selects 12 or
        // 10. Any other bufm of at most 2 gives 10 or 8 from the interlace bit, and bufm above 2
        // leaves 0. For example, bufm 0 with interlace gives 10.
        if (block.bufm == 2 && state.IsInterlaced)
        {
            state.IsSorted = reader.ReadBits(1) != 0u;
            state.SetCount(state.IsSorted ? 12 : 10);
        }
        else if (block.bufm <= 2)
        {
            state.SetCount(state.IsInterlaced ? 10 : 8);
        }

        // With bufm 1 the compressed bit is absent from the stream and compression is off.
        if (block.bufm == 1)
        {
            state.IsCompressed = false;
        }
        else
        {
            state.IsCompressed = reader.ReadBits(1) != 0u;
        }

        // Mode is 1 for compressed and 3 otherwise.
        state.Mode = checked((byte)(state.IsCompressed ? 1 : 3));
        state.aeay = reader.ReadBits(1) != 0u;
        // The three 8-bit codes are read only when aeay is set; otherwise all three are
        // Unspecified.
        if (state.aeay)
        {
            state.Palette = (Palette2)checked((int)reader.ReadBits(8));
            state.Compressor = (Compressor)checked((int)reader.ReadBits(8));
            state.Canvas = (Canvas2)checked((int)reader.ReadBits(8));
        }
        else
        {
            state.Palette = Palette2.Unspecified;
            state.Compressor = Compressor.Unspecified;
            state.Canvas = Canvas2.Unspecified;
        }

        // A compressed state reads only the transparency bit, fixes depth, flags and header, and
        // returns early without reading the final IsDirty bit.
        if (state.IsCompressed)
        {
            state.IsTransparent = reader.ReadBits(1) != 0u;
            state.ColorDepth = 1;
            state.Flags = 1;
            state.Header = Header2.Unknown;
            state.IsDirty = false;
            return state;
        }

        // This exact triple of codes fixes transparency to true and depth and flags to 0 without
        // reading bits for them.
        if (state.Palette == Palette2.Bt709 && state.Compressor == Compressor.Srgb && state.Canvas == Canvas2.Identity)
        {
            state.IsTransparent = true;
            state.ColorDepth = 0;
            state.Flags = 0;
        }
        else
        {
            state.IsTransparent = reader.ReadBits(1) != 0u;
            // The depth and flags pair is 1,1 for bufm 0 and 0,0 for bufm 1. When the count is 12
            // it comes from up to two bits. Otherwise it is 1,0.
            if (block.bufm == 0)
            {
                state.ColorDepth = 1;
                state.Flags = 1;
            }
            else if (block.bufm == 1)
            {
                state.ColorDepth = 0;
                state.Flags = 0;
            }
            else if (state.GetCount() == 12)
            {
                state.ColorDepth = checked((byte)reader.ReadBits(1));
                if (state.ColorDepth > 0)
                {
                    // The flags bit exists only when the depth bit read just before is 1.
                    state.Flags = checked((byte)reader.ReadBits(1));
                }
                else
                {
                    state.Flags = 0;
                }
            }
            else
            {
                state.ColorDepth = 1;
                state.Flags = 0;
            }

            // Header is read as 2 bits only when both values are above zero; otherwise this method
            // leaves it unassigned.
            if (state.ColorDepth > 0 && state.Flags > 0)
            {
                state.Header = checked((Header2)reader.ReadBits(2));
            }
        }

        // Both uncompressed branches end with this bit.
        state.IsDirty = reader.ReadBits(1) != 0u;
        return state;
    }

    private PaletteFlags ReadPaletteFlags()
    {
        var flags = new PaletteFlags();
        flags.ckyl = reader.ReadBits(32);
        flags.ckym = reader.ReadBits(32);
        flags.ckyj = reader.ReadBits(1) != 0u;
        if (flags.ckyj)
        {
            // The variable-length value is read only when the preceding flag bit is set; otherwise
            // ckyk is not assigned.
            flags.ckyk = reader.ReadExpGolomb();
        }

        return flags;
    }

    private je ReadDecoderModelInfo()
    {
        var info = new je();
        // Field widths are 5, 32, 5 and 5 bits. ozl later sets the width of each page dimension.
        info.ozl = checked((byte)reader.ReadBits(5));
        info.ozo = reader.ReadBits(32);
        info.ozm = checked((byte)reader.ReadBits(5));
        info.ozn = checked((byte)reader.ReadBits(5));
        return info;
    }

    private PageDimensions ReadPageDimensions()
    {
        var dimensions = new PageDimensions();
        // The width is ozl + 1, from 1 to 32 bits. For example, ozl 15 makes Width and Height 16
        // bits each.
        var length = checked(block.bueb.ozl + 1);
        dimensions.Width = reader.ReadBits(length);
        dimensions.Height = reader.ReadBits(length);
        dimensions.IsRotated = reader.ReadBits(1) != 0u;
        return dimensions;
    }

    private uint ChooseOperatingPoint()
    {
        // Always returns the first entry.
        return 0u;
    }
}
