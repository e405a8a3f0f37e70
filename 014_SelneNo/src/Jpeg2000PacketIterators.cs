/*
 * Computes tile and precinct geometry for JPEG 2000 packet iteration and walks packets in the five
 * progression orders. ComputeTileBounds intersects the grid cell of a tile number with the tile's
 * own extent. It then fills four values for each component and resolution: the precinct width and
 * height exponents, and the precinct counts across and down. pi_init_progressions sets each
 * iterator's layer, resolution, component and precinct ranges, either from progression order
 * changes or from whole-tile defaults. TryNextPacket dispatches on the order. Each pi_next_* walk
 * starts over from its range starts and returns the first packet whose GetCodes() entry is still
 * zero, setting that entry to one, so repeated calls yield successive packets until none is left.
 */
using System;
using SelneNo.FileFormats.Jpeg2000;

internal sealed class Jpeg2000PacketIterators
{
    /// <summary>
    ///     Computes the bounds of a tile, the smallest precinct steps over all components and resolution levels,
    ///     and the precinct exponents and counts of each component and resolution level.
    /// </summary>
    /// <param name="tile"> </param>
    /// <param name="header"> </param>
    /// <param name="tilenumber"> </param>
    public static void ComputeTileBounds(Jpeg2000Tile tile, Jpeg2000Header header, uint tilenumber, ref int tx0, ref int tx1, ref int ty0, ref int ty1, ref uint dxMin, ref uint dyMin, ref uint maxPrecincts, ref uint maxResolutions, ref uint[][] precinctInfo)
    {
        // Tiles are numbered row by row over a Tw by Th grid, so a number at or past Tw*Th has no
        // cell; the throw happens before any ref output is written.
        if (tilenumber >= header.Tw * header.Th)
        {
            throw new Jpeg2000CustomException(StringDecoder.DecodeString(312995881));
        }

        uint compno;
        int pos;
        uint levelno, pdx, pdy;
        // Coding parameters come from the entry for this tile number. tccps and comps need an
        // entry for every component counted by GetComponentCount().
        CodingParameters2[] tccps = header.TileCodingParameters[(int)tilenumber].TileComponentCodingParams;
        ImageRecord2[] comps = tile.GetComponents();
        uint resno;
        uint[] compInfo;
        // Grid column and row of the tile: with Tw = 3, tile 7 lies in column 1, row 2.
        uint p = tilenumber % (uint)header.Tw;
        uint q = tilenumber / (uint)header.Tw;
        // Each bound is the grid cell edge clipped to the tile's own extent. With Tx0 = 0 and Tdx
        // = 256, column 1 spans 256 to 512 before clipping.
        tx0 = Math.Max((int)(header.Tx0 + p * header.Tdx), (int)tile.GetOffsetX());
        tx1 = Math.Min((int)header.Tx0 + ((int)p + 1) * (int)header.Tdx, (int)tile.GetEndX());
        ty0 = Math.Max((int)(header.Ty0 + q * header.Tdy), (int)tile.GetOffsetY());
        ty1 = Math.Min((int)header.Ty0 + ((int)q + 1) * (int)header.Tdy, (int)tile.GetEndY());
        maxPrecincts = 0;
        maxResolutions = 0;
        // The minima start at int.MaxValue, so the first precinct size replaces them. On return
        // they hold the smallest precinct step in tile units over all components and resolutions.
        dxMin = int.MaxValue;
        dyMin = int.MaxValue;
        for (compno = 0; compno < tile.GetComponentCount(); compno++)
        {
            // precinctInfo[compno] receives four entries per resolution, in the order pdx, pdy,
            // precincts across, precincts down. It therefore needs at least 4 * NumResolutions
            // slots, and pos walks through them.
            compInfo = precinctInfo[(int)compno];
            pos = 0;
            int rx0, ry0, rx1, ry1;
            uint precinctsWide, precinctsHigh, precinctCount;
            // Component bounds are the tile bounds divided by the component's divisors, rounded
            // up; for example, tx0 = 101 with GetFirstValue() = 2 gives 51.
            int compX0 = BitMath2.CeilDivide(tx0, (int)comps[(int)compno].GetFirstValue());
            int compY0 = BitMath2.CeilDivide(ty0, (int)comps[(int)compno].GetSecondValue());
            int compX1 = BitMath2.CeilDivide(tx1, (int)comps[(int)compno].GetFirstValue());
            int compY1 = BitMath2.CeilDivide(ty1, (int)comps[(int)compno].GetSecondValue());
            if (tccps[(int)compno].NumResolutions > maxResolutions)
            {
                maxResolutions = tccps[(int)compno].NumResolutions;
            }

            // Resolution 0 sits at decomposition level NumResolutions - 1, and levelno drops by
            // one after each pass, so the last resolution is at level 0.
            levelno = tccps[(int)compno].NumResolutions - 1u;
            for (resno = 0; resno < tccps[(int)compno].NumResolutions; resno++)
            {
                // pdx and pdy are base-2 exponents: a precinct at this resolution covers 2^pdx by
                // 2^pdy samples of the resolution grid.
                pdx = tccps[(int)compno].PrecintWidth[(int)resno];
                pdy = tccps[(int)compno].PrecintHeight[(int)resno];
                compInfo[pos++] = pdx;
                compInfo[pos++] = pdy;
                // The precinct size is mapped back to tile units as divisor times 2^(pdx +
                // levelno); with divisor 1, pdx 7 and levelno 2 it is 512.
                uint precinctWidth = comps[(int)compno].GetFirstValue() * (1u << (int)(pdx + levelno));
                uint precinctHeight = comps[(int)compno].GetSecondValue() * (1u << (int)(pdy + levelno));
                dxMin = Math.Min(dxMin, precinctWidth);
                dyMin = Math.Min(dyMin, precinctHeight);
                // Resolution bounds are the component bounds divided by 2^levelno and rounded up.
                rx0 = BitMath2.CeilDivideByPowerOfTwo(compX0, (int)levelno);
                ry0 = BitMath2.CeilDivideByPowerOfTwo(compY0, (int)levelno);
                rx1 = BitMath2.CeilDivideByPowerOfTwo(compX1, (int)levelno);
                ry1 = BitMath2.CeilDivideByPowerOfTwo(compY1, (int)levelno);
                // The start is rounded down and the end rounded up to multiples of 2^pdx, so
                // partly covered precincts at both edges count. With pdx 6, rx0 100 and rx1 300
                // give 64 and 320, hence (320 - 64) >> 6 = 4 precincts across, while equal bounds
                // give zero rather than one.
                int precinctX0 = rx0 >> (int)pdx << (int)pdx;
                int precinctY0 = ry0 >> (int)pdy << (int)pdy;
                int precinctX1 = BitMath2.CeilDivideByPowerOfTwo(rx1, (int)pdx) << (int)pdx;
                int precinctY1 = BitMath2.CeilDivideByPowerOfTwo(ry1, (int)pdy) << (int)pdy;
                // equation B-16
                precinctsWide = (uint)(rx0 == rx1 ? 0 : (precinctX1 - precinctX0) >> (int)pdx);
                // equation B-17
                precinctsHigh = (uint)(ry0 == ry1 ? 0 : (precinctY1 - precinctY0) >> (int)pdy);
                compInfo[pos++] = precinctsWide;
                compInfo[pos++] = precinctsHigh;
                // If either direction is empty the product is zero. maxPrecincts keeps the largest
                // product found over all components and resolutions.
                precinctCount = precinctsWide * precinctsHigh;
                if (precinctCount > maxPrecincts)
                {
                    maxPrecincts = precinctCount;
                }

                levelno--;
            }
        }
    }

    /// <summary>
    /// Selects the walk for the iterator's progression order. UNDEFINED and any unlisted value
    /// return false, so the caller sees no further packet.
    /// </summary>
    public static bool TryNextPacket(ref MetafileHeader pi_iterator)
    {
        switch (pi_iterator.GetPalette().Progression)
        {
            case ScanMode.LRCP:
                return pi_next_lrcp(ref pi_iterator);
            case ScanMode.RLCP:
                return pi_next_rlcp(ref pi_iterator);
            case ScanMode.RPCL:
                return pi_next_rpcl(ref pi_iterator);
            case ScanMode.PCRL:
                return pi_next_pcrl(ref pi_iterator);
            case ScanMode.CPRL:
                return pi_next_cprl(ref pi_iterator);

            case ScanMode.UNDEFINED:
                return false;
        }

        return false;
    }

    /// <summary>
    /// Component-position-resolution-layer walk. Every call restarts at ComNumStart; earlier
    /// components yield nothing again only because their packets are already marked in GetCodes().
    /// For each component, the smallest precinct step over its own resolutions is found before its
    /// positions are scanned.
    /// </summary>
    private static bool pi_next_cprl(ref MetafileHeader pi)
    {
        ImageInfo3 comp = null;
        if (pi.GetFormat() == 0)
        {
            pi.SetFormat(0);
        }
        else
        {
            comp = pi.GetEntries()[(int)pi.GetRight()];
        }

        pi.SetRight(pi.GetPalette().ComNumStart);
        while (pi.GetRight() < pi.GetPalette().ComponentNumEnd)
        {
            comp = pi.GetEntries()[(int)pi.GetRight()];
            // Extent and Origin are reset for each component, and zero marks them as unset so that
            // the first resolution's size is taken as is.
            pi.SetExtent(0u);
            pi.SetOrigin(0u);
            PaletteEntry2 res = null;
            uint resno, precinctWidth, precinctHeight;
            for (resno = 0u; resno < comp.GetBitDepth(); resno++)
            {
                res = comp.GetPalette()[(int)resno];
                // For resolution resno the level is numres - 1 - resno, so the size is divisor
                // times 2^(pdx + level). With divisor 1, three resolutions and pdx 5 on each, the
                // sizes are 128, 64 and 32, leaving Extent at 32.
                precinctWidth = comp.GetWidth() * (1u << ((int)(res.GetRedMask() + comp.GetBitDepth()) - 1 - (int)resno));
                precinctHeight = comp.GetHeight() * (1u << ((int)(res.GetGreenMask() + comp.GetBitDepth()) - 1 - (int)resno));
                pi.SetExtent(pi.GetExtent() == 0u ? precinctWidth : Math.Min(pi.GetExtent(), precinctWidth));
                pi.SetOrigin(pi.GetOrigin() == 0u ? precinctHeight : Math.Min(pi.GetOrigin(), precinctHeight));
            }

            // When GetMode() is zero, the scanned window is refreshed from GetIndex(), GetCount(),
            // GetSize() and GetStart(), the same values the resolution bounds are computed from.
            // Otherwise the Tx0..Ty1 already in the progression entry stay.
            if (pi.GetMode() == 0)
            {
                pi.GetPalette().Ty0 = (uint)pi.GetCount();
                pi.GetPalette().Tx0 = (uint)pi.GetIndex();
                pi.GetPalette().Ty1 = (uint)pi.GetStart();
                pi.GetPalette().Tx1 = (uint)pi.GetSize();
            }

            // The component chosen here drives every resolution lookup and alignment test in the
            // scan.
            if (pi_iterate_cprl(pi, comp))
            {
                return true;
            }

            // No unmarked packet remained in this component, so the next one is tried; false comes
            // only after the component range is exhausted.
            pi.SetRight(pi.GetRight() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Scans y, then x, then resolution, then layer for a single component, returning true at the
    /// first packet not yet marked.
    /// </summary>
    private static bool pi_iterate_cprl(MetafileHeader pi, ImageInfo3 comp)
    {
        pi.SetStep((int)pi.GetPalette().Ty0);
        while (pi.GetStep() < pi.GetPalette().Ty1)
        {
            pi.SetEnd((int)pi.GetPalette().Tx0);
            while (pi.GetEnd() < pi.GetPalette().Tx1)
            {
                pi.SetBottom(pi.GetPalette().ResNumStart);
                // Resolutions stop at the smaller of the range end and the component's own count,
                // so a range wider than the component never indexes past its resolution list.
                while (pi.GetBottom() < Math.Min(pi.GetPalette().ResolutionNumEnd, comp.GetBitDepth()))
                {
                    PaletteEntry2 res = comp.GetPalette()[(int)pi.GetBottom()];
                    uint levelno = comp.GetBitDepth() - 1u - pi.GetBottom();
                    // Resolution bounds are the window bounds divided by the component's x or y
                    // divisor shifted left by levelno, rounded up.
                    int rx0 = BitMath2.CeilDivide(pi.GetIndex(), (int)comp.GetWidth() << (int)levelno);
                    int ry0 = BitMath2.CeilDivide(pi.GetCount(), (int)comp.GetHeight() << (int)levelno);
                    int rx1 = BitMath2.CeilDivide(pi.GetSize(), (int)comp.GetWidth() << (int)levelno);
                    int ry1 = BitMath2.CeilDivide(pi.GetStart(), (int)comp.GetHeight() << (int)levelno);
                    // rpx and rpy are precinct exponents on the component grid: the resolution's
                    // own exponent plus its level.
                    uint rpx = res.GetRedMask() + levelno;
                    uint rpy = res.GetGreenMask() + levelno;
                    int prci, prcj;
                    uint index;
                    // A row is used only where y starts a precinct of this resolution. That is
                    // either a multiple of the y divisor times 2^rpy, or the window's first row
                    // when the resolution's origin is not precinct-aligned, so a partial first
                    // precinct is still visited. The x test below follows the same rule.
                    if (pi.GetStep() % (int)(comp.GetHeight() << (int)rpy) == 0 || pi.GetStep() == pi.GetCount() && (ry0 << (int)levelno) % (1 << (int)rpy) != 0)
                    {
                        if (pi.GetEnd() % (int)(comp.GetWidth() << (int)rpx) == 0 || pi.GetEnd() == pi.GetIndex() && (rx0 << (int)levelno) % (1 << (int)rpx) != 0)
                        {
                            // Resolutions with no precincts, or with an empty extent in either
                            // direction, produce no packets.
                            if (res.GetBlueMask() != 0u && res.GetAlphaMask() != 0u && rx0 != rx1 && ry0 != ry1)
                            {
                                // prci and prcj are the precinct column and row relative to the
                                // resolution's first precinct. The precinct number is prci + prcj
                                // * precincts across; for example, column 1, row 2 with 4 across
                                // gives 9.
                                prci = (BitMath2.CeilDivide(pi.GetEnd(), (int)comp.GetWidth() << (int)levelno) >> (int)res.GetRedMask()) - BitMath2.ShiftRight(rx0, (int)res.GetRedMask());
                                prcj = (BitMath2.CeilDivide(pi.GetStep(), (int)comp.GetHeight() << (int)levelno) >> (int)res.GetGreenMask()) - BitMath2.ShiftRight(ry0, (int)res.GetGreenMask());
                                pi.SetStride((uint)prci + (uint)prcj * res.GetBlueMask());
                                pi.SetDepth(pi.GetPalette().LayerNumStart);
                                while (pi.GetDepth() < pi.GetPalette().LayerNumEnd)
                                {
                                    // The flat index weights layer, resolution, component and
                                    // precinct by four stride values held on the iterator; an
                                    // index past the end of GetCodes() ends the walk with false.
                                    index = pi.GetDepth() * pi.GetWidth() + pi.GetBottom() * pi.GetHeight() + pi.GetRight() * pi.GetLeft() + pi.GetStride() * pi.GetTop();
                                    if (index >= (uint)pi.GetCodes().Length)
                                    {
                                        return false;
                                    }
                                    // A zero entry marks a packet not yet returned. Setting it to
                                    // one is what lets the next call, which restarts from the
                                    // range starts, move on to the following packet.
                                    if (pi.GetCodes()[(int)index] == 0)
                                    {
                                        pi.GetCodes()[(int)index] = 1;
                                        return true;
                                    }

                                    pi.SetDepth(pi.GetDepth() + 1u);
                                }
                            }
                        }
                    }

                    pi.SetBottom(pi.GetBottom() + 1u);
                }

                // x jumps to the next multiple of Extent: with Extent 32, x = 10 goes to 32 and x
                // = 32 goes to 64. The modulo needs a nonzero Extent, which the setup only gives
                // when some precinct size was found.
                pi.SetEnd(pi.GetEnd() + (int)(pi.GetExtent() - pi.GetEnd() % (int)pi.GetExtent()));
            }

            // y advances the same way by Origin, so each precinct-aligned row of the window is
            // visited once.
            pi.SetStep(pi.GetStep() + (int)(pi.GetOrigin() - pi.GetStep() % (int)pi.GetOrigin()));
        }

        return false;
    }

    /// <summary>
    /// Position-component-resolution-layer walk. A nonzero GetFormat() marks the first call after
    /// setup; on that call the smallest precinct step over every component and resolution is
    /// computed into Extent and Origin. The flag is then cleared, so later calls reuse those steps.
    /// </summary>
    private static bool pi_next_pcrl(ref MetafileHeader pi)
    {
        ImageInfo3 comp = null;
        PaletteEntry2 res = null;
        if (pi.GetFormat() == 0)
        {
            comp = pi.GetEntries()[(int)pi.GetRight()];
        }
        else
        {
            pi.SetFormat(0);
            pi.SetExtent(0u);
            pi.SetOrigin(0u);
            // GetOffset() bounds this loop and is also the default component end set by
            // pi_init_progressions.
            for (uint compno = 0u; compno < pi.GetOffset(); compno++)
            {
                comp = pi.GetEntries()[(int)compno];
                for (uint resno = 0u; resno < comp.GetBitDepth(); resno++)
                {
                    res = comp.GetPalette()[(int)resno];
                    uint precinctWidth = comp.GetWidth() * (1u << ((int)(res.GetRedMask() + comp.GetBitDepth()) - 1 - (int)resno));
                    uint precinctHeight = comp.GetHeight() * (1u << ((int)(res.GetGreenMask() + comp.GetBitDepth()) - 1 - (int)resno));
                    pi.SetExtent(pi.GetExtent() == 0u ? precinctWidth : Math.Min(pi.GetExtent(), precinctWidth));
                    pi.SetOrigin(pi.GetOrigin() == 0u ? precinctHeight : Math.Min(pi.GetOrigin(), precinctHeight));
                }
            }
        }

        // Same window refresh as in the component-first walk.
        if (pi.GetMode() == 0)
        {
            pi.GetPalette().Ty0 = (uint)pi.GetCount();
            pi.GetPalette().Tx0 = (uint)pi.GetIndex();
            pi.GetPalette().Ty1 = (uint)pi.GetStart();
            pi.GetPalette().Tx1 = (uint)pi.GetSize();
        }

        if (pi_iterate_pcrl(pi))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scans y, x, component, resolution and layer in that order, with the same alignment tests,
    /// precinct numbering and marking as the component-first walk.
    /// </summary>
    private static bool pi_iterate_pcrl(MetafileHeader pi)
    {
        pi.SetStep((int)pi.GetPalette().Ty0);
        while (pi.GetStep() < pi.GetPalette().Ty1)
        {
            pi.SetEnd((int)pi.GetPalette().Tx0);
            while (pi.GetEnd() < pi.GetPalette().Tx1)
            {
                pi.SetRight(pi.GetPalette().ComNumStart);
                while (pi.GetRight() < pi.GetPalette().ComponentNumEnd)
                {
                    ImageInfo3 comp = pi.GetEntries()[(int)pi.GetRight()];
                    pi.SetBottom(pi.GetPalette().ResNumStart);
                    uint levelno;
                    PaletteEntry2 res;
                    while (pi.GetBottom() < Math.Min(pi.GetPalette().ResolutionNumEnd, comp.GetBitDepth()))
                    {
                        if (pi.GetBottom() < comp.GetBitDepth())
                        {
                            res = comp.GetPalette()[(int)pi.GetBottom()];
                            levelno = comp.GetBitDepth() - 1u - pi.GetBottom();
                            int rx0 = BitMath2.CeilDivide(pi.GetIndex(), (int)comp.GetWidth() << (int)levelno);
                            int ry0 = BitMath2.CeilDivide(pi.GetCount(), (int)comp.GetHeight() << (int)levelno);
                            uint rpx, rpy, index;
                            int rx1 = BitMath2.CeilDivide(pi.GetSize(), (int)comp.GetWidth() << (int)levelno);
                            int ry1 = BitMath2.CeilDivide(pi.GetStart(), (int)comp.GetHeight() << (int)levelno);
                            rpx = res.GetRedMask() + levelno;
                            rpy = res.GetGreenMask() + levelno;
                            if (pi.GetStep() % (int)(comp.GetHeight() << (int)rpy) == 0 || pi.GetStep() == pi.GetCount() && (ry0 << (int)levelno) % (1 << (int)rpy) != 0)
                            {
                                if (pi.GetEnd() % (int)(comp.GetWidth() << (int)rpx) == 0 || pi.GetEnd() == pi.GetIndex() && (rx0 << (int)levelno) % (1 << (int)rpx) != 0)
                                {
                                    if (res.GetBlueMask() != 0u && res.GetAlphaMask() != 0u && rx0 != rx1 && ry0 != ry1)
                                    {
                                        int prci = (BitMath2.CeilDivide(pi.GetEnd(), (int)comp.GetWidth() << (int)levelno) >> (int)res.GetRedMask()) - BitMath2.ShiftRight(rx0, (int)res.GetRedMask());
                                        int prcj = (BitMath2.CeilDivide(pi.GetStep(), (int)comp.GetHeight() << (int)levelno) >> (int)res.GetGreenMask()) - (ry0 >> (int)res.GetGreenMask());
                                        pi.SetStride((uint)prci + (uint)prcj * res.GetBlueMask());
                                        pi.SetDepth(pi.GetPalette().LayerNumStart);
                                        while (pi.GetDepth() < pi.GetPalette().LayerNumEnd)
                                        {
                                            index = pi.GetDepth() * pi.GetWidth() + pi.GetBottom() * pi.GetHeight() + pi.GetRight() * pi.GetLeft() + pi.GetStride() * pi.GetTop();
                                            if (index >= (uint)pi.GetCodes().Length)
                                            {
                                                return false;
                                            }
                                            if (pi.GetCodes()[(int)index] == 0)
                                            {
                                                pi.GetCodes()[(int)index] = 1;
                                                return true;
                                            }

                                            pi.SetDepth(pi.GetDepth() + 1u);
                                        }
                                    }
                                }
                            }
                        }

                        pi.SetBottom(pi.GetBottom() + 1u);
                    }

                    pi.SetRight(pi.GetRight() + 1u);
                }

                // The x and y steps are shared by all components, so positions advance by the
                // finest step of any of them. Positions that start no precinct in a given
                // component are filtered out by the alignment tests.
                pi.SetEnd(pi.GetEnd() + (int)(pi.GetExtent() - pi.GetEnd() % (int)pi.GetExtent()));
            }

            pi.SetStep(pi.GetStep() + (int)(pi.GetOrigin() - pi.GetStep() % (int)pi.GetOrigin()));
        }

        return false;
    }

    /// <summary>
    /// Resolution-position-component-layer walk. Its setup matches the position-first walk: global
    /// precinct steps are computed while GetFormat() is nonzero, and the window is refreshed when
    /// GetMode() is zero.
    /// </summary>
    private static bool pi_next_rpcl(ref MetafileHeader pi)
    {
        ImageInfo3 comp = null;
        PaletteEntry2 res = null;
        if (pi.GetFormat() != 0)
        {
            pi.SetFormat(0);
            pi.SetExtent(0u);
            pi.SetOrigin(0u);
            for (uint compno = 0u; compno < pi.GetOffset(); compno++)
            {
                comp = pi.GetEntries()[(int)compno];
                for (uint resno = 0u; resno < comp.GetBitDepth(); resno++)
                {
                    res = comp.GetPalette()[(int)resno];
                    uint precinctWidth = comp.GetWidth() * (1u << ((int)(res.GetRedMask() + comp.GetBitDepth()) - 1 - (int)resno));
                    uint precinctHeight = comp.GetHeight() * (1u << ((int)(res.GetGreenMask() + comp.GetBitDepth()) - 1 - (int)resno));
                    pi.SetExtent(pi.GetExtent() == 0u ? precinctWidth : Math.Min(pi.GetExtent(), precinctWidth));
                    pi.SetOrigin(pi.GetOrigin() == 0u ? precinctHeight : Math.Min(pi.GetOrigin(), precinctHeight));
                }
            }
        }

        if (pi.GetMode() == 0)
        {
            pi.GetPalette().Ty0 = (uint)pi.GetCount();
            pi.GetPalette().Tx0 = (uint)pi.GetIndex();
            pi.GetPalette().Ty1 = (uint)pi.GetStart();
            pi.GetPalette().Tx1 = (uint)pi.GetSize();
        }

        if (pi_iterate_rpcl(pi))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scans resolution, y, x, component and layer. The resolution loop is bounded by
    /// ResolutionNumEnd alone, so each component is checked against its own resolution count and
    /// skipped where it has fewer.
    /// </summary>
    private static bool pi_iterate_rpcl(MetafileHeader pi)
    {
        pi.SetBottom(pi.GetPalette().ResNumStart);
        while (pi.GetBottom() < pi.GetPalette().ResolutionNumEnd)
        {
            pi.SetStep((int)pi.GetPalette().Ty0);
            ImageInfo3 comp;
            uint levelno;
            PaletteEntry2 res;
            while (pi.GetStep() < pi.GetPalette().Ty1)
            {
                pi.SetEnd((int)pi.GetPalette().Tx0);
                while (pi.GetEnd() < pi.GetPalette().Tx1)
                {
                    pi.SetRight(pi.GetPalette().ComNumStart);
                    while (pi.GetRight() < pi.GetPalette().ComponentNumEnd)
                    {
                        comp = pi.GetEntries()[(int)pi.GetRight()];
                        if (pi.GetBottom() < comp.GetBitDepth())
                        {
                            res = comp.GetPalette()[(int)pi.GetBottom()];
                            levelno = comp.GetBitDepth() - 1u - pi.GetBottom();
                            int rx0 = BitMath2.CeilDivide(pi.GetIndex(), (int)comp.GetWidth() << (int)levelno);
                            int ry0 = BitMath2.CeilDivide(pi.GetCount(), (int)comp.GetHeight() << (int)levelno);
                            uint rpx, rpy, index;
                            int rx1 = BitMath2.CeilDivide(pi.GetSize(), (int)comp.GetWidth() << (int)levelno);
                            int ry1 = BitMath2.CeilDivide(pi.GetStart(), (int)comp.GetHeight() << (int)levelno);
                            rpx = res.GetRedMask() + levelno;
                            rpy = res.GetGreenMask() + levelno;
                            if (pi.GetStep() % (int)(comp.GetHeight() << (int)rpy) == 0 || pi.GetStep() == pi.GetCount() && (ry0 << (int)levelno) % (1 << (int)rpy) != 0)
                            {
                                if (pi.GetEnd() % (int)(comp.GetWidth() << (int)rpx) == 0 || pi.GetEnd() == pi.GetIndex() && (rx0 << (int)levelno) % (1 << (int)rpx) != 0)
                                {
                                    if (res.GetBlueMask() != 0u && res.GetAlphaMask() != 0u && rx0 != rx1 && ry0 != ry1)
                                    {
                                        int prci = (BitMath2.CeilDivide(pi.GetEnd(), (int)comp.GetWidth() << (int)levelno) >> (int)res.GetRedMask()) - (rx0 >> (int)res.GetRedMask());
                                        int prcj = (BitMath2.CeilDivide(pi.GetStep(), (int)comp.GetHeight() << (int)levelno) >> (int)res.GetGreenMask()) - (ry0 >> (int)res.GetGreenMask());
                                        pi.SetStride((uint)prci + (uint)prcj * res.GetBlueMask());
                                        pi.SetDepth(pi.GetPalette().LayerNumStart);
                                        while (pi.GetDepth() < pi.GetPalette().LayerNumEnd)
                                        {
                                            index = pi.GetDepth() * pi.GetWidth() + pi.GetBottom() * pi.GetHeight() + pi.GetRight() * pi.GetLeft() + pi.GetStride() * pi.GetTop();
                                            if (index >= (uint)pi.GetCodes().Length)
                                            {
                                                return false;
                                            }
                                            if (pi.GetCodes()[(int)index] == 0)
                                            {
                                                pi.GetCodes()[(int)index] = 1;
                                                return true;
                                            }

                                            pi.SetDepth(pi.GetDepth() + 1u);
                                        }
                                    }
                                }
                            }
                        }

                        pi.SetRight(pi.GetRight() + 1u);
                    }

                    pi.SetEnd(pi.GetEnd() + (int)(pi.GetExtent() - pi.GetEnd() % (int)pi.GetExtent()));
                }

                pi.SetStep(pi.GetStep() + (int)(pi.GetOrigin() - pi.GetStep() % (int)pi.GetOrigin()));
            }

            pi.SetBottom(pi.GetBottom() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Resolution-layer-component-precinct walk with no geometry: precincts are visited by number
    /// only, from PrecinctNumStart up to PrecinctNumEnd.
    /// </summary>
    private static bool pi_next_rlcp(ref MetafileHeader pi)
    {
        ImageInfo3 comp = null;
        PaletteEntry2 res = null;
        if (pi.GetFormat() == 0)
        {
            comp = pi.GetEntries()[(int)pi.GetRight()];
            res = comp.GetPalette()[(int)pi.GetBottom()];
        }
        else
        {
            pi.SetFormat(0);
        }

        pi.SetBottom(pi.GetPalette().ResNumStart);
        while (pi.GetBottom() < pi.GetPalette().ResolutionNumEnd)
        {
            pi.SetDepth(pi.GetPalette().LayerNumStart);
            uint index;
            while (pi.GetDepth() < pi.GetPalette().LayerNumEnd)
            {
                pi.SetRight(pi.GetPalette().ComNumStart);
                while (pi.GetRight() < pi.GetPalette().ComponentNumEnd)
                {
                    comp = pi.GetEntries()[(int)pi.GetRight()];
                    if (pi.GetBottom() < comp.GetBitDepth())
                    {
                        res = comp.GetPalette()[(int)pi.GetBottom()];
                        // When GetMode() is zero, the precinct end becomes this resolution's
                        // count, across times down; otherwise the end set during setup stays.
                        if (pi.GetMode() == 0)
                        {
                            pi.GetPalette().PrecinctNumEnd = res.GetBlueMask() * res.GetAlphaMask();
                        }

                        // pi_init_progressions sets PrecinctNumStart to zero, so after setup each
                        // resolution, layer and component scan begins at the first precinct.
                        pi.SetStride(pi.GetPalette().PrecinctNumStart);
                        while (pi.GetStride() < pi.GetPalette().PrecinctNumEnd)
                        {
                            index = pi.GetDepth() * pi.GetWidth() + pi.GetBottom() * pi.GetHeight() + pi.GetRight() * pi.GetLeft() + pi.GetStride() * pi.GetTop();
                            if (index >= (uint)pi.GetCodes().Length)
                            {
                                return false;
                            }

                            if (pi.GetCodes()[(int)index] == 0)
                            {
                                pi.GetCodes()[(int)index] = 1;
                                return true;
                            }

                            pi.SetStride(pi.GetStride() + 1u);
                        }
                    }

                    pi.SetRight(pi.GetRight() + 1u);
                }

                pi.SetDepth(pi.GetDepth() + 1u);
            }

            pi.SetBottom(pi.GetBottom() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Layer-resolution-component-precinct walk. It matches the resolution-first walk but with
    /// layers outermost, so every packet of one layer comes before any packet of the next.
    /// </summary>
    private static bool pi_next_lrcp(ref MetafileHeader pi)
    {
        ImageInfo3 comp = null;
        PaletteEntry2 res = null;
        if (pi.GetFormat() == 0)
        {
            comp = pi.GetEntries()[(int)pi.GetRight()];
            res = comp.GetPalette()[(int)pi.GetBottom()];
        }
        else
        {
            pi.SetFormat(0);
        }

        pi.SetDepth(pi.GetPalette().LayerNumStart);
        while (pi.GetDepth() < pi.GetPalette().LayerNumEnd)
        {
            pi.SetBottom(pi.GetPalette().ResNumStart);
            uint index;
            while (pi.GetBottom() < pi.GetPalette().ResolutionNumEnd)
            {
                pi.SetRight(pi.GetPalette().ComNumStart);
                while (pi.GetRight() < pi.GetPalette().ComponentNumEnd)
                {
                    comp = pi.GetEntries()[(int)pi.GetRight()];
                    // A component with fewer resolutions than the current index has no packet
                    // there and is skipped.
                    if (pi.GetBottom() < comp.GetBitDepth())
                    {
                        res = comp.GetPalette()[(int)pi.GetBottom()];
                        if (pi.GetMode() == 0)
                        {
                            pi.GetPalette().PrecinctNumEnd = res.GetBlueMask() * res.GetAlphaMask();
                        }

                        pi.SetStride(pi.GetPalette().PrecinctNumStart);
                        while (pi.GetStride() < pi.GetPalette().PrecinctNumEnd)
                        {
                            index = pi.GetDepth() * pi.GetWidth() + pi.GetBottom() * pi.GetHeight() + pi.GetRight() * pi.GetLeft() + pi.GetStride() * pi.GetTop();
                            if (index >= (uint)pi.GetCodes().Length)
                            {
                                return false;
                            }

                            if (pi.GetCodes()[(int)index] == 0)
                            {
                                pi.GetCodes()[(int)index] = 1;
                                return true;
                            }

                            pi.SetStride(pi.GetStride() + 1u);
                        }
                    }

                    pi.SetRight(pi.GetRight() + 1u);
                }

                pi.SetBottom(pi.GetBottom() + 1u);
            }

            pi.SetDepth(pi.GetDepth() + 1u);
        }

        return false;
    }

    /// <summary>
    /// Configures count = NumberProgressionOrderChanges + 1 iterators. With usePoc, each one takes
    /// its order and its resolution, component and layer ends from the matching change entry;
    /// without it, all use the tile's order over the full ranges. iterators needs at least count
    /// non-null entries, and with usePoc the change array needs at least count entries as well.
    /// </summary>
    private static void pi_init_progressions(MetafileHeader[] iterators, CodingParameters parameters, uint maxPrecincts, uint maxResolutions, bool usePoc)
    {
        int pino;
        TileProgressionInfo[] pocs;
        int i;
        uint count = parameters.NumberProgressionOrderChanges + 1u;
        pocs = parameters.ProgressionOrderChanges;
        // Null change entries are replaced with empty ones so that reading their fields below
        // cannot throw.
        for (i = 0; i < pocs.Length; i++)
        {
            if (pocs[i] == null)
            {
                pocs[i] = new TileProgressionInfo();
            }
        }

        for (pino = 0; pino < count; pino++)
        {
            // Missing progression entries are created on demand, but the iterator objects
            // themselves must already exist.
            if (iterators[pino].GetPalette() == null)
            {
                iterators[pino].SetPalette(new TileProgressionInfo());
            }

            iterators[pino].GetPalette().Progression = usePoc ? pocs[pino].Progression : parameters.ProgressionOrder;
            // A flag value of 1 makes the next position-first or resolution-position walk
            // recompute its precinct steps.
            iterators[pino].SetFormat(1);
            iterators[pino].GetPalette().ResNumStart = usePoc ? pocs[pino].ResNumStart : 0u;
            iterators[pino].GetPalette().ComNumStart = usePoc ? pocs[pino].ComNumStart : 0u;
            // Layer and precinct starts are always zero, and the precinct end is always
            // maxPrecincts whether or not changes are used.
            iterators[pino].GetPalette().LayerNumStart = 0u;
            iterators[pino].GetPalette().PrecinctNumStart = 0u;
            iterators[pino].GetPalette().ResolutionNumEnd = usePoc ? pocs[pino].ResolutionNumEnd : maxResolutions;
            // Without changes, the component end is GetOffset(), the same count the precinct-step
            // setup loops over.
            iterators[pino].GetPalette().ComponentNumEnd = usePoc ? pocs[pino].ComponentNumEnd : iterators[pino].GetOffset();
            iterators[pino].GetPalette().LayerNumEnd = usePoc ? pocs[pino].LayerNumEnd : parameters.NumberLayers;
            iterators[pino].GetPalette().PrecinctNumEnd = maxPrecincts;
        }
    }
}
