/*
 * Several unrelated internal helpers are grouped here. BaseCodec packs the coefficient array eqcg
 * into 13-bit fields, eight values per 13 bytes, unpacks them again, and builds a new coefficient
 * set from another polynomial using mod-3 weighted sums. ContextFrame gathers paragraphs and
 * tables into a chain of frames; on Flush it pushes the frame's inherited borders onto a
 * full-width table, a single paragraph, or a run of paragraphs whose borders line up.
 * TableGeometry keeps column widths so it can place a table and walk each row's cells, carrying
 * vertical merge counts from row to row. PayloadPackage runs a callback over a stream built from a
 * key taken from its wrapper, and the remaining classes are small value holders, a ulong
 * serializer and an options base.
 */
using System;

internal class BaseCodec : BitRotator
{
    internal BaseCodec(BlockLayoutInfo document) : base(document)
    {
    }

    /// <summary>
    /// Writes eight values into each 13-byte group, 13 bits per value (8 × 13 = 104 bits = 13
    /// bytes). bitCount is the length of the returned array, so it must cover every full group plus
    /// the tail bytes. The layout assumes each reduced value fits in 13 bits, because a wider value
    /// would spill into its neighbour's bits.
    /// </summary>
    public override byte[] PackToBytes(int bitCount)
    {
        byte[] result = new byte[bitCount];
        short[] values = new short[8];
        int i;

        for (i = 0; i < eqch.GetInnerCount() / 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // Each coefficient is masked to 16 bits and passed through BitRotator.eqci with
                // the table size before it is packed, so the bytes hold reduced values rather than
                // the raw eqcg entries.
                values[j] = (short)BitRotator.eqci(eqcg[8 * i + j] & 0xFFFFu, (uint)eqch.GetTableSize());
            }

            // Bit layout example: value 0 fills byte 0 and the low 5 bits of byte 1. Value 1
            // starts at bit 5 of byte 1, takes all of byte 2 and the low 2 bits of byte 3. The
            // pattern continues until value 7 ends exactly at bit 7 of byte 12.
            result[13 * i] = (byte)(values[0] & 0xFF);
            result[13 * i + 1] = (byte)((values[0] >> 8 & 0xFF) | (values[1] & 0x7) << 5);
            result[13 * i + 2] = (byte)(values[1] >> 3 & 0xFF);
            result[13 * i + 3] = (byte)((values[1] >> 11 & 0xFF) | (values[2] & 0x3F) << 2);
            result[13 * i + 4] = (byte)((values[2] >> 6 & 0xFF) | (values[3] & 0x1) << 7);
            result[13 * i + 5] = (byte)(values[3] >> 1 & 0xFF);
            result[13 * i + 6] = (byte)((values[3] >> 9 & 0xFF) | (values[4] & 0xF) << 4);
            result[13 * i + 7] = (byte)(values[4] >> 4 & 0xFF);
            result[13 * i + 8] = (byte)((values[4] >> 12 & 0xFF) | (values[5] & 0x7F) << 1);
            result[13 * i + 9] = (byte)((values[5] >> 7 & 0xFF) | (values[6] & 0x3) << 6);
            result[13 * i + 10] = (byte)(values[6] >> 2 & 0xFF);
            result[13 * i + 11] = (byte)((values[6] >> 10 & 0xFF) | (values[7] & 0x1F) << 3);
            result[13 * i + 12] = (byte)(values[7] >> 5 & 0xFF);
        }

        int tail;
        // The tail holds the InnerCount mod 8 leftover values, and the unused slots are zeroed.
        // The zeroing matters because the switch below ORs slots 2 and 4 into shared bytes, and
        // stale data from the last full group would otherwise leak into them.
        for (tail = 0; tail < eqch.GetInnerCount() - 8 * i; tail++)
        {
            values[tail] = (short)BitRotator.eqci(eqcg[8 * i + tail] & 0xFFFFu, (uint)eqch.GetTableSize());
        }
        for (; tail < 8; tail++)
        {
            values[tail] = 0;
        }

        // Only remainders 2 and 4 write a partial group: 4 bytes for 26 bits and 7 bytes for 52
        // bits. Example: InnerCount 10 gives one full group in bytes 0–12, i = 1 and remainder 2,
        // so bytes 13–16 are written. Any other remainder writes no tail bytes.
        switch ((int)(eqch.GetInnerCount() - 8 * (eqch.GetInnerCount() / 8)))
        {
            case 2:
                result[13 * i] = (byte)(values[0] & 0xFF);
                result[13 * i + 1] = (byte)((values[0] >> 8 & 0xFF) | (values[1] & 0x7) << 5);
                result[13 * i + 2] = (byte)(values[1] >> 3 & 0xFF);
                result[13 * i + 3] = (byte)((values[1] >> 11 & 0xFF) | (values[2] & 0x3F) << 2);
                break;
            case 4:
                result[13 * i] = (byte)(values[0] & 0xFF);
                result[13 * i + 1] = (byte)((values[0] >> 8 & 0xFF) | (values[1] & 0x7) << 5);
                result[13 * i + 2] = (byte)(values[1] >> 3 & 0xFF);
                result[13 * i + 3] = (byte)((values[1] >> 11 & 0xFF) | (values[2] & 0x3F) << 2);
                result[13 * i + 4] = (byte)((values[2] >> 6 & 0xFF) | (values[3] & 0x1) << 7);
                result[13 * i + 5] = (byte)(values[3] >> 1 & 0xFF);
                result[13 * i + 6] = (byte)((values[3] >> 9 & 0xFF) | (values[4] & 0xF) << 4);
                break;
        }
        return result;
    }

    /// <summary>
    /// Reverses the 13-bit layout of PackToBytes and stores the raw fields into eqcg. It does not
    /// undo the eqci reduction. For example, byte 0 plus the low 5 bits of byte 1 rebuild entry 0.
    /// </summary>
    public override void UnpackFromBytes(byte[] bits)
    {
        int i;

        for (i = 0; i < eqch.GetInnerCount() / 8; i++)
        {
            eqcg[8 * i] = (ushort)(bits[13 * i] & 0xFF | (bits[13 * i + 1] & 0XFF & 0x1F) << 8);
            eqcg[8 * i + 1] = (ushort)((bits[13 * i + 1] & 0xFF) >> 5 | (bits[13 * i + 2] & 0xFF) << 3 | (bits[13 * i + 3] & 0xFF & 0x3) << 11);
            eqcg[8 * i + 2] = (ushort)((bits[13 * i + 3] & 0xFF) >> 2 | (bits[13 * i + 4] & 0xFF & 0x7F) << 6);
            eqcg[8 * i + 3] = (ushort)((bits[13 * i + 4] & 0xFF) >> 7 | (bits[13 * i + 5] & 0xFF) << 1 | (bits[13 * i + 6] & 0xFF & 0xF) << 9);
            eqcg[8 * i + 4] = (ushort)((bits[13 * i + 6] & 0xFF) >> 4 | (bits[13 * i + 7] & 0xFF) << 4 | (bits[13 * i + 8] & 0xFF & 0x1) << 12);
            eqcg[8 * i + 5] = (ushort)((bits[13 * i + 8] & 0xFF) >> 1 | (bits[13 * i + 9] & 0xFF & 0x3F) << 7);
            eqcg[8 * i + 6] = (ushort)((bits[13 * i + 9] & 0xFF) >> 6 | (bits[13 * i + 10] & 0xFF) << 2 | (bits[13 * i + 11] & 0xFF & 0x7) << 10);
            eqcg[8 * i + 7] = (ushort)((bits[13 * i + 11] & 0xFF) >> 3 | (bits[13 * i + 12] & 0xFF) << 5);
        }

        // InnerCount & 7 is the same remainder that PackToBytes computes, and again only 2 and 4
        // restore a partial group.
        switch (eqch.GetInnerCount() & 0x7)
        {
            case 2:
                eqcg[8 * i] = (ushort)(bits[13 * i] & 0xFF | (bits[13 * i + 1] & 0XFF & 0x1F) << 8);
                eqcg[8 * i + 1] = (ushort)((bits[13 * i + 1] & 0xFF) >> 5 | (bits[13 * i + 2] & 0xFF) << 3 | (bits[13 * i + 3] & 0xFF & 0x3) << 11);
                break;
            case 4:
                eqcg[8 * i] = (ushort)(bits[13 * i] & 0xFF | (bits[13 * i + 1] & 0XFF & 0x1F) << 8);
                eqcg[8 * i + 1] = (ushort)((bits[13 * i + 1] & 0xFF) >> 5 | (bits[13 * i + 2] & 0xFF) << 3 | (bits[13 * i + 3] & 0xFF & 0x3) << 11);
                eqcg[8 * i + 2] = (ushort)((bits[13 * i + 3] & 0xFF) >> 2 | (bits[13 * i + 4] & 0xFF & 0x7F) << 6);
                eqcg[8 * i + 3] = (ushort)((bits[13 * i + 4] & 0xFF) >> 7 | (bits[13 * i + 5] & 0xFF) << 1 | (bits[13 * i + 6] & 0xFF & 0xF) << 9);
                break;
        }

        // The last slot, indexed by GetCount rather than InnerCount, is always cleared after
        // unpacking, whatever the bytes held.
        eqcg[eqch.GetCount() - 1] = 0;
    }

    /// <summary>
    /// Builds quot from polynomial using weighted sums whose weights cycle modulo 3, then
    /// overwrites this instance's coefficients with (x − 1)·quot. Entry k becomes quot[k−1] −
    /// quot[k], entry 0 becomes −quot[0], and the x^length term is not kept. polynomial must have
    /// at least length coefficients, and length must be at least 3.
    /// </summary>
    public override void ApplyPolynomialTransform(BitRotator polynomial)
    {
        int length = eqcg.Length;
        // The cast requires eqch to be a DoubleSizeNode. Otherwise the language throws
        // InvalidCastException here, before any coefficient is touched.
        BaseCodec quot = new BaseCodec((DoubleSizeNode)eqch);
        // d depends on length mod 3: remainder 0 gives d = 3, remainder 1 gives 2, and remainder 2
        // gives 1. Example: length 10 gives d = 2, so the factor 2 − d is 0 and quot[0] starts as
        // 2·p[2] while quot[1] and quot[2] start at 0.
        int d = 3 - length % 3;
        quot.eqcg[0] = (ushort)(polynomial.eqcg[0] * (2 - d) + polynomial.eqcg[2] * d);
        quot.eqcg[1] = (ushort)(polynomial.eqcg[1] * (2 - d));
        quot.eqcg[2] = (ushort)(polynomial.eqcg[2] * (2 - d));
        ushort m2 = 0;
        // m2 steps by d modulo 3 on each coefficient, so each p[i] adds to quot[0..2] with the
        // weights m2 + 2d, m2 + d and m2. All arithmetic is truncated to ushort at every step.
        for (int i = 3; i < length; i++)
        {
            quot.eqcg[0] += (ushort)(polynomial.eqcg[i] * (m2 + 2 * d)); //mod 3
            quot.eqcg[1] += (ushort)(polynomial.eqcg[i] * (m2 + d)); //mod 3
            quot.eqcg[2] += (ushort)(polynomial.eqcg[i] * m2); //mod 3
            m2 = (ushort)((m2 + d) % 3);
        }
        // After the loop, p[0] and p[1] are added in with the final m2, so they are weighted as
        // though they came after the last coefficient.
        quot.eqcg[1] += (ushort)(polynomial.eqcg[0] * (m2 + d));
        quot.eqcg[2] += (ushort)(polynomial.eqcg[0] * m2);
        quot.eqcg[2] += (ushort)(polynomial.eqcg[1] * (m2 + d));

        for (int i = 3; i < length; i++)
        {
            // Each later quot entry is built from the one three places back plus twice the sum of
            // three consecutive input coefficients. This is why quot[0..2] must be complete before
            // this loop starts.
            quot.eqcg[i] = (ushort)(quot.eqcg[i - 3] + 2 * (polynomial.eqcg[i] + polynomial.eqcg[i - 1] + polynomial.eqcg[i - 2]));
        }

        quot.eqci();
        quot.eqck();
        eqcg[0] = (ushort)-quot.eqcg[0];
        for (int i = 0; i < length - 1; i++)
        {
            eqcg[i + 1] = (ushort)(quot.eqcg[i] - quot.eqcg[i + 1]);
        }
    }

    /// <summary>
    /// Each pass makes four fresh scratch codecs that share eqch and hands them, together with a,
    /// to the matching inherited routine. No scratch state carries over between calls.
    /// </summary>
    public override void RunFirstPass(BitRotator a)
    {
        BaseCodec quot = new BaseCodec((DoubleSizeNode)eqch), rem = new BaseCodec((DoubleSizeNode)eqch),
            b1 = new BaseCodec((DoubleSizeNode)eqch), b2 = new BaseCodec((DoubleSizeNode)eqch);
        eqci(a, quot, rem, b1, b2);
    }

    public override void RunSecondPass(BitRotator a)
    {
        BaseCodec quot = new BaseCodec((DoubleSizeNode)eqch), rem = new BaseCodec((DoubleSizeNode)eqch),
            b1 = new BaseCodec((DoubleSizeNode)eqch), b2 = new BaseCodec((DoubleSizeNode)eqch);
        eqcj(a, quot, rem, b1, b2);
    }

    public override void RunThirdPass(BitRotator a)
    {
        BaseCodec quot = new BaseCodec((DoubleSizeNode)eqch), rem = new BaseCodec((DoubleSizeNode)eqch),
            b1 = new BaseCodec((DoubleSizeNode)eqch), b2 = new BaseCodec((DoubleSizeNode)eqch);
        eqcl(a, quot, rem, b1, b2);
    }
}

internal sealed class Figure : BaseFormat
{
    public Figure()
    {
    }

    public override BlendMode GetKind()
    {
        return BlendMode.Difference;
    }

    protected override AdjusterBase CloneFunction()
    {
        return new Figure();
    }

    /// <summary>
    /// Only exponent 1 is scaled, by cbnz(). Every other e returns d unchanged.
    /// </summary>
    protected override double ScaleValue(double d, int e)
    {
        if (e != 1)
        {
            return d;
        }

        return d * cbnz();
    }

    /// <summary>
    /// Passes a looked-up label, the value d, cbnz() and the context on to AdjusterBase.cbny.
    /// </summary>
    public override void WriteLog(string d, IDocumentContext2 e)
    {
        AdjusterBase.cbny(StringTable2.Lookup(-2076800201), d, cbnz(), e);
    }
}

/// <summary>
/// Frames form a chain through parentFrame. A frame holds either paragraph entries or a first
/// table, plus the borders it would pass down, and Flush decides which of these receives them.
/// </summary>
internal sealed class ContextFrame
{
    private readonly ContextFrame parentFrame;
    private readonly CellBorders3 inheritedBorders;
    private readonly System.Collections.Generic.List<ParagraphEntry> entries;

    private ZenbeMex.Tables.Table firstTable;
    private CellBorders3 firstTableBorders;
    /// <summary>
    /// Once set, this stays true. It disables the table path in Flush and, in AddTable, stops any
    /// further comparisons.
    /// </summary>
    private bool hasMixedTables;

    internal ContextFrame(ContextFrame parent, CellBorders3 defaultBorders)
    {
        parentFrame = parent;
        inheritedBorders = defaultBorders;
        entries = new System.Collections.Generic.List<ParagraphEntry>();
    }

    /// <summary>
    /// Routes the node to the nearest frame, starting with this one, whose inheritedBorders report
    /// changes. If no frame in the chain has changes, the node is dropped. Node types other than
    /// paragraphs and tables are ignored.
    /// </summary>
    internal void Collect(ZenbeMex.CompositeNode node, CellBorders3 formattingBorders)
    {
        ContextFrame n = this;
        while (n != null && !n.inheritedBorders.HasChanges())
        {
            n = n.parentFrame;
        }

        if (n != null)
        {
            ZenbeMex.Paragraph para = node as ZenbeMex.Paragraph;
            if (para != null)
            {
                n.AddParagraph(para, formattingBorders);
                return;
            }

            ZenbeMex.Tables.Table table = node as ZenbeMex.Tables.Table;
            if (table != null)
                n.AddTable(table, formattingBorders);
        }
    }

    /// <summary>
    /// Checks run in a fixed order: a consistent table wins first, then a lone paragraph, then a
    /// merge of several paragraphs. With mixed tables and no paragraphs, nothing is applied.
    /// </summary>
    internal void Flush()
    {
        if (!inheritedBorders.HasChanges())
        {
            return;
        }

        if (firstTable == null && entries.Count == 0)
        {
            // No borders found to inherit.
            return;
        }

        // "When borders with the same style and color are specified on paragraphs in a table, Microsoft Office Word renders the borders as a single table border."
        // http://support.microsoft.com/kb/82162/en-us
        if (firstTable != null && !hasMixedTables)
        {
            ApplyTableBorders();
            return;
        }

        // This case also runs when tables were found but were mixed, because AddParagraph stops
        // collecting paragraphs only after the first table arrives.
        if (entries.Count == 1)
        {
            ApplySingleParagraph();
            return;
        }

        if (entries.Count == 0)
        {
            return;
        }

        // Reached only with two or more entries, which MergeParagraphBorders relies on when it
        // reads the first and last entries separately.
        MergeParagraphBorders();
    }

    /// <summary>
    /// Paragraphs are no longer collected once any table has been seen. Entries added before that
    /// point stay in the list.
    /// </summary>
    private void AddParagraph(ZenbeMex.Paragraph para, CellBorders3 formattingBorders)
    {
        // If there were tables found, there should be no need to try to render the borders from paragraphs.
        if (firstTable != null)
            return;

        ParagraphEntry item = new ParagraphEntry(para, formattingBorders);

        int i;
        // Duplicates are matched by reference on Anchor. A repeated paragraph is removed and
        // appended again, so the list stays free of duplicates and ordered by each paragraph's
        // latest arrival.
        for (i = 0; i < entries.Count; i++)
        {
            if (entries[i].Anchor == item.Anchor)
            {
                break;
            }
        }

        if (i < entries.Count)
        {
            entries.RemoveAt(i);
        }

        entries.Add(item);
    }

    private void AddTable(ZenbeMex.Tables.Table table, CellBorders3 formattingBorders)
    {
        if (firstTable == null)
        {
            firstTable = table;
            firstTableBorders = formattingBorders;
            return;
        }

        // Every later table is compared with the first through fgzg. A single mismatch marks the
        // frame as mixed.
        if (!hasMixedTables && !table.fgzg(firstTable))
        {
            hasMixedTables = true;
        }
    }

    /// <summary>
    /// Applies only if all of these hold: the inherited borders are non-empty, the first table's
    /// preferred width equals exactly 100 percent, the first entry's fhfw() is null, and the
    /// table's own formatting borders are empty.
    /// </summary>
    private void ApplyTableBorders()
    {
        if (!inheritedBorders.HasBorders())
        {
            return;
        }

        if (!firstTable.PreferredWidth.Equals(ZenbeMex.Tables.PreferredWidth.FromPercent(100.0)))
        {
            return;
        }

        if (GetEntryCount() > 0 && GetParagraph(0).fhfw() != null)
        {
            return;
        }

        if (!firstTableBorders.HasBorders())
        {
            // Every row's Borders object is handed to inheritedBorders.Load, so all rows get the
            // same treatment and no single row is singled out.
            for (int i = 0; i < firstTable.Rows.Count; i++)
            {
                inheritedBorders.Load(firstTable.Rows[i].RowFormat.Borders);
            }
        }
    }

    private void ApplySingleParagraph()
    {
        ZenbeMex.Paragraph para = GetParagraph(0);

        if (!GetBorders(0).HasBorders())
        {
            // The borders are applied only when the paragraph's own formatting has no borders, and
            // when the paragraph either has child nodes or the frame saw no mixed tables. Load and
            // Save are both called with the paragraph's own Borders object.
            if (para.GetChildNodes(ZenbeMex.NodeType.Any, false).Count > 0 || !hasMixedTables)
            {
                inheritedBorders.Load(para.ParagraphFormat.Borders);
                inheritedBorders.Save(para.ParagraphFormat.Borders);
            }
        }

        // The paragraph is always forwarded to the parent chain, with this frame's inherited
        // borders acting as its formatting borders, so an outer frame can also collect it.
        if (parentFrame != null)
        {
            parentFrame.Collect(para, inheritedBorders);
        }
    }

    /// <summary>
    /// allParasHaveSameList acts as the single "can merge" flag for all the checks below. Any
    /// failed check returns before any paragraph is modified.
    /// </summary>
    private void MergeParagraphBorders()
    {
        if (!inheritedBorders.HasBorders())
        {
            // Paragraphs do not inherit top/bottom borders from a style anyway, so ignore it.
            return;
        }

        double topBorderWidth;
        double bottomBorderWidth;
        double edgeElementWidth;
        ZenbeMex.Paragraph firstPara = GetParagraph(0);

        CellBorders3 bordersFirstParagraph = GetBorders(0);
        CellBorders3 bordersLastParagraph = GetBorders(GetEntryCount() - 1);
        // The widths come from the first entry's dekg and deki and the last entry's deki. Example:
        // with visible inner borders, a first dekg width of 1 and a first deki width of 3 give
        // edgeElementWidth 2.
        bool hasInternalBorders = bordersFirstParagraph.deki.HasVisibleBorder();
        topBorderWidth = bordersFirstParagraph.dekg.GetWidth();
        bottomBorderWidth = bordersLastParagraph.deki.GetWidth();
        if (hasInternalBorders)
            edgeElementWidth = bordersFirstParagraph.deki.GetWidth() - topBorderWidth;
        else
            edgeElementWidth = bordersFirstParagraph.deki.GetWidth();
        BorderSpec internalElement = hasInternalBorders ? bordersFirstParagraph.deki : null;

        bool allParasHaveSameList = true;
        for (int i = 0; i < GetEntryCount(); i++)
        {
            // Each entry's fgzh() must return the next entry's paragraph by reference. Any break
            // in that chain aborts the merge immediately.
            if (i != GetEntryCount() - 1 && GetParagraph(i).fgzh() != GetParagraph(i + 1))
            {
                allParasHaveSameList = false;
                break;
            }
        }
        if (!allParasHaveSameList)
        {
            return;
        }

        //Check if all paragraphs in the same list having the same list level.
        for (int i = 1; i < GetEntryCount(); i++)
        {
            // A mismatch in fgeg or fgeb here only breaks this loop. It takes effect at the check
            // after the following loop.
            ZenbeMex.Paragraph paragraph = GetParagraph(i);
            if (paragraph.ListFormat.fgeg() != firstPara.ListFormat.fgeg() ||
                paragraph.ListFormat.fgeb() != firstPara.ListFormat.fgeb())
            {
                allParasHaveSameList = false;
                break;
            }
        }

        //Check if borders are suitable to be merged.
        double innerElemHeight = 0.0;
        for (int i = 0; i < GetEntryCount(); i++)
        {
            CellBorders3 current = GetBorders(i);
            // Any entry, including the first, with a visible dekg, right or left border blocks the
            // merge.
            if (current.dekg.HasVisibleBorder() || current.RightBorder.HasVisibleBorder() || current.LeftBorder.HasVisibleBorder())
            {
                allParasHaveSameList = false;
                break;
            }
            if (i != 0)
            {
                // Middle entries need a visible deki with the same line style as the first
                // entry's, but only when the first entry has visible inner borders.
                if (i != GetEntryCount() - 1 && hasInternalBorders)
                {
                    //check if the widths of each inner border is the same and the style the as the one of the top edge border
                    if (!current.deki.HasVisibleBorder() || internalElement.GetLineStyle() != current.deki.GetLineStyle())
                    {
                        allParasHaveSameList = false;
                        break;
                    }
                }
                double topBorderPWidth = current.dekg.GetWidth();
                innerElemHeight = current.deki.GetWidth();
                // Last entry: its dekg width must equal the top width when inner borders exist,
                // and its deki width is compared with bottomBorderWidth, which was read from that
                // same entry.
                if (i == GetEntryCount() - 1) // Borders of last paragraph
                {
                    if (hasInternalBorders)
                    {
                        if (!MathUtil.efpg(topBorderPWidth, topBorderWidth))
                        {
                            allParasHaveSameList = false;
                        }
                    }
                    if (!MathUtil.efpg(innerElemHeight, bottomBorderWidth))
                    {
                        allParasHaveSameList = false;
                    }
                }
                else
                {
                    // Middle entries: without inner borders, deki must match edgeElementWidth.
                    // With inner borders, dekg must match the top width and deki must match edge +
                    // top. With the earlier example that means dekg 1 and deki 3.
                    if (!hasInternalBorders)
                    {
                        if (!MathUtil.efpg(innerElemHeight, edgeElementWidth))
                        {
                            allParasHaveSameList = false;
                        }
                    }
                    else
                    {
                        if (!MathUtil.efpg(topBorderPWidth, topBorderWidth))
                        {
                            allParasHaveSameList = false;
                        }
                        if (!MathUtil.efpg(innerElemHeight, edgeElementWidth + topBorderWidth))
                        {
                            allParasHaveSameList = false;
                        }
                    }
                }
                if (!allParasHaveSameList)
                {
                    break;
                }
            }
        }

        if (!allParasHaveSameList)
        {
            return;
        }

        // Every entry receives the same treatment: when inner borders exist, the Horizontal border
        // gets the first entry's style and the top width, then Load is called, and then Top and
        // Bottom widths are set.
        for (int i = 0; i < GetEntryCount(); i++)
        {
            ZenbeMex.ParagraphFormat pf = GetParagraph(i).ParagraphFormat;

            if (hasInternalBorders)
            {
                internalElement.ApplyStyleTo(pf.Borders.Horizontal);
                pf.Borders.Horizontal.fcjp(topBorderWidth);
            }

            inheritedBorders.Load(pf.Borders);

            // set the dimensions for the first and last elements of borders
            pf.Borders.Top.fcjp(topBorderWidth);
            // Top and Bottom widths are written after Load, so they are the last values set on
            // this path.
            pf.Borders.Bottom.fcjp(bottomBorderWidth);
        }
    }

    private ZenbeMex.Paragraph GetParagraph(int index)
    {
        return entries[index].Anchor;
    }

    private CellBorders3 GetBorders(int index)
    {
        return entries[index].Options;
    }

    private int GetEntryCount()
    {
        return entries.Count;
    }
}

/// <summary>
/// Wraps a ContentPart together with an encoder derived from it. Both read operations go through
/// Process, which opens a stream from a key and maps IO failures to MailMergeException.
/// </summary>
internal sealed class PayloadPackage
{
    private readonly ContentPart source;
    private readonly PayloadEncoder wrapper;

    public PayloadPackage(byte[] data)
        : this(DocumentConversionHelpers.LoadFromBytes(data))
    {
    }

    public PayloadPackage(System.IO.Stream stream)
        : this(DocumentConversionHelpers.LoadFromStream(stream))
    {
    }

    /// <summary>
    /// The wrapper is built from the part once, at construction, and every later Process call
    /// derives its key from it.
    /// </summary>
    public PayloadPackage(ContentPart fontData)
    {
        source = fontData;
        wrapper = PayloadEncoder.eeuq(fontData.aeig());
    }

    public byte[] ReadAll()
    {
        return Process(
            delegate(System.IO.Stream bufferStream)
            {
                // The buffer is sized from the stream's Length, so the stream returned by
                // CompressionStreamFactory must support Length.
                byte[] buffer = new byte[bufferStream.Length];
                bufferStream.Read(buffer, 0, buffer.Length);
                return buffer;
            });
    }

    public byte[] ReadSized(int obfuscationCount)
    {
        return Process(
            delegate(System.IO.Stream bufferStream)
            {
                // Flips the high bit of each of the first count bytes in place. Each byte is read,
                // the stream steps back one position, the new byte is written, and the stream
                // steps back again, so every byte is touched exactly once. Example: 0x41 becomes
                // 0xC1. The stream must be seekable and writable.
                for (int j = 0; j < obfuscationCount; j++)
                {
                    byte byteRead = (byte)bufferStream.ReadByte();
                    bufferStream.Position -= 1;
                    bufferStream.WriteByte((byte)(byteRead ^ 0x80));
                    bufferStream.Position -= 1;
                }

                // The returned array is always empty, so the effect of this method lies only in
                // the bytes written to the stream.
                return new byte[0];
            });
    }

    public PayloadEncoder GetWrapper()
    {
        return wrapper;
    }

    public ContentPart GetSource()
    {
        return source;
    }

    public byte[] GetBytes()
    {
        return source.bjqy();
    }

    private byte[] Process(Func<System.IO.Stream, byte[]> processStream)
    {
        // A new key is derived from the wrapper on every call, and the stream is opened with false
        // as its second argument.
        ByteSource2 key = ByteSource2.cqyu(GetWrapper().eeus().aeig());

        try
        {
            // The using block disposes the stream after the callback returns or throws.
            using (System.IO.Stream bufferStream = CompressionStreamFactory.CreateStream(key.aocr(), false))
            {
                return processStream(bufferStream);
            }
        }
        catch (System.IO.IOException ex)
        {
            // Only IOException is wrapped here, with the original kept as the inner exception.
            // Other exceptions, such as a failed cast, pass through unchanged.
            throw new MailMergeException("Failed to obfuscate or de-obfuscate font bytes.", ex);
        }
    }
}

/// <summary>
/// Forwards value and type queries to an IDataNode. Reading the value is the only operation whose
/// failures are wrapped.
/// </summary>
internal class ErrorWrappingValue : ITypedValue, ITypeInfo
{
    private readonly IDataNode valueSource;
    private readonly string errorKey;

    internal ErrorWrappingValue(IDataNode getMethodInvoker, string errorCultureKey)
    {
        valueSource = getMethodInvoker;
        errorKey = errorCultureKey;
    }

    public virtual object GetValue()
    {
        try
        {
            return valueSource.aezr();
        }
        catch (Exception ex)
        {
            throw WrapError(ex);
        }
    }

    protected InvalidOperationException WrapError(Exception exception)
    {
        // The message is built from a looked-up format string filled with errorKey and the
        // original message. The original exception is kept as the inner exception.
        return new InvalidOperationException(string.Format(StringTable2.Lookup(-2076734619),
            errorKey, exception.Message), exception);
    }

    System.Type ITypeInfo.GetType()
    {
        return valueSource.bllp();
    }

    System.Type ITypeInfo.GetBaseType()
    {
        return valueSource.bllq();
    }

    object ITypeInfo.GetDefault()
    {
        return valueSource.aezt();
    }

    object ITypeInfo.GetBoxed()
    {
        return valueSource.aezu();
    }

    bool ITypeInfo.IsNullable()
    {
        return valueSource.atzx();
    }

    bool ITypedValue.HasValue()
    {
        return valueSource.azcy();
    }

    internal IDataNode GetInner()
    {
        return valueSource;
    }
}

internal sealed class HandlerInfo
{
    /// <summary>
    /// Plain holder for two providers. Both start as null until their setters are called.
    /// </summary>
    private ValueProvider<int> intValues;
    private ValueProvider<object> objectValues;

    internal ValueProvider<int> GetIntValues()
    {
        return intValues;
    }

    internal void SetIntValues(ValueProvider<int> value)
    {
        intValues = value;
    }

    internal ValueProvider<object> GetObjectValues()
    {
        return objectValues;
    }

    internal void SetObjectValues(ValueProvider<object> value)
    {
        objectValues = value;
    }
}

internal sealed class UInt64Serializer : SerializerBase<ulong>
{
    public UInt64Serializer()
    {
        // Calls the inherited acyi with true once, at construction.
        acyi(true);
    }

    public override ulong ReadValue11(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        return reader.dval();
    }

    public override void WriteValue(ValueWriter writer, ulong value, SerializationContext context)
    {
        writer.enjk(value);
    }

    internal override ulong ReadCompact(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        return reader.dvam();
    }

    internal override void WriteCompact(ValueWriter writer, ulong value, SerializationContext context, bool isKey)
    {
        writer.enje(value);
    }

    internal override ulong ReadWithFormat(ref Reader2 reader, SchemaContext format, SerializationContext context)
    {
        // Bit 1 of the format allows reading with dvam, but only when the current token kind is
        // String. Every other case uses dval, the same reader as ReadValue11.
        if (reader.duyf() == ValueKind2.String && (1 & (int)format) != 0)
        {
            return reader.dvam();
        }

        return reader.dval();
    }

    internal override void WriteWithFormat(ValueWriter writer, ulong value, SchemaContext format)
    {
        // Writing checks bit 2, not bit 1. Without that bit the value goes through enjk, the same
        // path as WriteValue.
        if ((2 & (int)format) != 0)
        {
            writer.enjo(value);
            return;
        }

        writer.enjk(value);
    }

    internal override ConfigNode CreateWireType(SchemaContext format)
    {
        // The wire type is always Integer, with false passed to BuildNode.
        return SerializerBase<ulong>.BuildNode(SchemaType.Integer, format, false);
    }
}


internal sealed class LinkRecord
{
    private string name;

    internal LinkRecord()
    {
    }

    /// <summary>
    /// A null name is rejected here and in SetName. The parameterless constructor leaves name null,
    /// so GetName can return null.
    /// </summary>
    internal LinkRecord(string name)
    {
        ArgumentGuard.Require((object)name, "name");
        this.name = name;
    }

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        ArgumentGuard.Require((object)value, "value");
        name = value;
    }
}


internal sealed class ShapeEntry<T0> : ObservableDocumentBase where T0 : new()
{
    /// <summary>
    /// In C#, field initializers run before the base constructor, so Instance already exists while
    /// ObservableDocumentBase is being constructed.
    /// </summary>
    internal T0 Instance = new T0();

    internal ShapeEntry(int width, int height, int clipHeight)
        : base(width, height, clipHeight)
    {
    }
}


/// <summary>
/// Column widths and margins are added once per table. After that, each row calls Reset and then
/// NextCellMerge once per cell, while pendingMerges carries vertical merge counts from one row to
/// the next.
/// </summary>
internal sealed class TableGeometry
{
    private readonly bool isFixedLayout;
    private readonly int fixedOffset;
    private readonly int alignment;
    private readonly System.Collections.Generic.List<ColumnInfo> columns = new System.Collections.Generic.List<ColumnInfo>();
    private readonly System.Collections.Generic.List<int> pendingMerges = new System.Collections.Generic.List<int>();

    private int origin;
    private int spanStart;
    private int spanEnd;

    internal TableGeometry(int exportAlignment, int offset, int width)
    {
        // Export alignment 4 means fixed layout, which ignores the alignment code below and places
        // the table at the given offset.
        isFixedLayout = exportAlignment == 4;
        fixedOffset = offset;
        // The width argument is stored as the alignment code: 1 means right, 2 means centre, and
        // any other value means left.
        alignment = width;
    }

    internal void AddColumn(int cellSpacing, int leftMargin, int rightMargin)
    {
        columns.Add(new ColumnInfo(cellSpacing, leftMargin, rightMargin));
        pendingMerges.Add(0);
    }

    internal bool IsFixedLayout()
    {
        return isFixedLayout;
    }

    internal int GetOrigin()
    {
        return origin;
    }

    /// <summary>
    /// Example: maxTabPos 100, columnCellSpace 500 and total width 300 give an origin of 300 for
    /// right alignment, 200 for centre and 100 for left. In fixed layout the total is computed but
    /// not used.
    /// </summary>
    internal void ComputeOrigin(int maxTabPos, int columnCellSpace)
    {
        int totalWidth = 0;
        foreach (ColumnInfo cell in columns)
        {
            totalWidth += cell.Width;
        }

        if (isFixedLayout)
        {
            origin = fixedOffset;
            return;
        }

        switch (alignment)
        {
            case 1:
                origin = maxTabPos + columnCellSpace - totalWidth;
                break;
            case 2:
                origin = maxTabPos + (columnCellSpace - totalWidth) / 2;
                break;
            default:
                origin = maxTabPos;
                break;
        }
    }

    internal ZenbeMex.Tables.CellMerge NextCellMerge(int cellsCount, int cellMerge)
    {
        // The span window moves forward from where the last call ended and covers at least one
        // column, capped at the column count. Example: with 3 columns, counts 1 then 2 give
        // windows [0,1) and [1,3).
        spanStart = spanEnd;
        spanEnd = System.Math.Min(spanStart + System.Math.Max(cellsCount, 1), columns.Count);

        if (spanStart >= columns.Count)
        {
            return ZenbeMex.Tables.CellMerge.None;
        }

        // A pending count on the window's first column is checked before cellMerge, so the cell's
        // own merge request is ignored while an earlier merge is still running.
        if (pendingMerges[spanStart] > 0)
        {
            pendingMerges[spanStart]--;
            return ZenbeMex.Tables.CellMerge.Previous;
        }

        if (cellMerge <= 1)
        {
            return ZenbeMex.Tables.CellMerge.None;
        }

        // After this one, n more cells are marked for merging with this as the first.
        pendingMerges[spanStart] = cellMerge - 1;
        // Example: cellMerge 3 in a row returns First and leaves 2 pending. The next two rows
        // return Previous at that column, and the row after them reads cellMerge again.
        return ZenbeMex.Tables.CellMerge.First;
    }

    /// <summary>
    /// Must be called at the start of each row. Otherwise the window keeps advancing past the end
    /// of the columns, and NextCellMerge returns None from then on.
    /// </summary>
    internal void Reset()
    {
        spanStart = 0;
        spanEnd = 0;
    }

    internal bool HasColumns()
    {
        return columns.Count > 0;
    }

    /// <summary>
    /// Sums the widths in the current window only. The result is 0 once the window is past the last
    /// column.
    /// </summary>
    internal int GetSpanWidth()
    {
        int totalWidth = 0;

        for (int cellIndex = spanStart; cellIndex < spanEnd; cellIndex++)
        {
            totalWidth += columns[cellIndex].Width;
        }

        return totalWidth;
    }

    /// <summary>
    /// The offset is the origin plus the widths of all earlier columns, plus the Start margin of
    /// the window's first column. Past the last column, no margin is added.
    /// </summary>
    internal int GetCellOffset()
    {
        int x = origin;

        for (int cellIndex = 0; cellIndex < spanStart; cellIndex++)
        {
            x += columns[cellIndex].Width;
        }

        if (spanStart >= columns.Count)
        {
            return x;
        }

        return x + columns[spanStart].Start;
    }

    /// <summary>
    /// Uses only the first column's margins and returns their midpoint. Without columns, it returns
    /// 0.
    /// </summary>
    internal int GetCenterOffset()
    {
        if (!HasColumns())
        {
            return 0;
        }

        return (columns[0].Start + columns[0].End) / 2;
    }

    /// <summary>
    /// Fixed layout always reports Left, whatever the alignment code is.
    /// </summary>
    internal ZenbeMex.Tables.TableAlignment GetAlignment()
    {
        if (isFixedLayout)
        {
            return ZenbeMex.Tables.TableAlignment.Left;
        }

        switch (alignment)
        {
            case 1:
                return ZenbeMex.Tables.TableAlignment.Right;
            case 2:
                return ZenbeMex.Tables.TableAlignment.Center;
            default:
                return ZenbeMex.Tables.TableAlignment.Left;
        }
    }

    private sealed class ColumnInfo
    {
        internal readonly int Width;
        internal readonly int Start;
        internal readonly int End;

        internal ColumnInfo(int cellSpacing, int leftMargin, int rightMargin)
        {
            Width = cellSpacing;
            Start = leftMargin;
            End = rightMargin;
        }
    }
}

internal sealed class BitsRectRegion : OwnerHolder
{
    private System.Drawing.RectangleF bounds;

    internal System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }
}

internal abstract class OptionsBase2
{
    public abstract void SetEnabled(bool p0);
    public abstract bool IsEnabled();
    public abstract System.Collections.Generic.ISet<string> GetTags();
    public abstract void SetTags(ContentItem2 p0, System.Collections.Generic.ISet<string> p1);

    protected OptionsBase2()
    {
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so reference-type fields of derived classes, such as
    /// tag sets, are shared with the clone.
    /// </summary>
    public virtual object Clone()
    {
        return MemberwiseClone();
    }
}
