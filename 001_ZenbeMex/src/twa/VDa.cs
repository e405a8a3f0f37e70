/*
 * Serializes table and row formatting into property byte streams. j handles one row: it attaches
 * per-cell formatting lists, and revision lists, to the row formatting, then calls k twice. k
 * stores the row, the table context and a first-cell flag in fields, and NDa1RIn uses that flag to
 * choose whether WriteRowProperties or WriteTableProperties writes through bau. j copies the row
 * block into the caller's BinaryWriter and then builds a pointer to it. l(TableStyle) is a
 * separate path that writes a style's properties. The private writers read formatting from bat
 * through Formatting(), and l(TableStyle) sets bat directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Tables;

namespace twa
{
    internal sealed class VDa : NDa, uDa
    {
        #region Variables

        /// <summary>
        /// Set by k. True makes NDa1RIn run WriteRowProperties, and false makes it run
        /// WriteTableProperties.
        /// </summary>
        private bool isFirstCell;
        /// <summary>
        /// Row formatting passed to k. WriteRowProperties hands its Pa() list to each shading write
        /// of cellWriter.n.
        /// </summary>
        private cdb rowFormatting;
        /// <summary>
        /// Context passed to k. Its f() decides whether the B() variant of the formatting is used,
        /// and its d() feeds the TDxaLeft value.
        /// </summary>
        private tDa tableContext;

        /// <summary>
        /// Receives bau through D() in both k and l(TableStyle) before any per-cell padding,
        /// shading or cell-list run is written through it.
        /// </summary>
        private readonly EDa cellWriter;
        /// <summary>
        /// Placeholder added for each cell without an r() entry, so that the revision list keeps
        /// one entry per cell, aligned by index.
        /// </summary>
        private readonly zcb emptyShading = new zcb();

        #endregion

        #region Construction

        internal VDa(HDa dc) : base(dc)
        {
            cellWriter = new EDa();
        }

        /// <summary>
        /// Orders the per-cell border runs that vDa.f writes in WriteRowProperties.
        /// </summary>
        private static readonly IComparer<pDa> borderComparer = new qDa();

        /// <summary>
        /// Orders the default padding that vDa.d writes for a table style in l(TableStyle).
        /// </summary>
        private static readonly IComparer<pDa> paddingComparer = new sDa();

        #endregion

        #region uDa Members

        /// <summary>
        /// Maps each of the four single sides to its own key and any other side to 0. The bDa
        /// argument is not read.
        /// </summary>
        int uDa.uDa1RIa(bDa bDa, nDa nDa)
        {
            switch (nDa)
            {
                case nDa.Left:
                    return 4020;
                case nDa.Right:
                    return 4320;
                case nDa.Top:
                    return 4300;
                case nDa.Bottom:
                    return 4310;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Forwards the side and value to the cell writer under TCellPaddingDefault, whatever bDa
        /// is passed. The indices i and j are not used.
        /// </summary>
        void uDa.uDa1RIb(bDa bDa, int i, int j, nDa nDa, Object obj)
        {
            cellWriter.z(bDa.TCellPaddingDefault, nDa, obj);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Attaches the cell formattings and revision formattings to the row formatting, builds the
        /// first-cell properties through k, and writes them into binaryWriter after a 16-bit size.
        /// It returns a GBa chained from a pointer to that block, the passed gBa, and the table
        /// properties built by a second call to k.
        /// </summary>
        internal GBa j(Row row, GBa gBa, BinaryWriter binaryWriter, tDa tDa)
        {
            var cellCollection = row.Cells;
            var xRow = row.l();
            SetCellFormattings(cellCollection, xRow, false);
            SetRevisionCellFormattings(cellCollection, xRow);
            // When tDa.f() is false, the B() variant of the row formatting gets its own cell
            // lists, built from each cell's B() formatting. This is the variant that k picks for
            // the first-cell pass in that case.
            if (!tDa.f())
            {
                xRow = (cdb)((bwa)row.l()).B();
                SetCellFormattings(cellCollection, xRow, true);
                SetRevisionCellFormattings(cellCollection, xRow);
            }

            var rowProps = this.k(row.l(), true, tDa);
            // The position is taken before the size is written, so the pointer addresses the size
            // prefix. Example: at position 1000 with a 10-byte gBa and 40 bytes of row properties,
            // the ushort 50 goes at 1000 and the data ends at 1052.
            var pos = (int)binaryWriter.BaseStream.Position;
            var size = rowProps.d().Length + ((tya)gBa).d().Length;
            binaryWriter.Write((ushort)size);
            binaryWriter.Write(((tya)gBa).d());
            binaryWriter.Write(rowProps.d());

            // Runs after rowProps has been written to binaryWriter, because WriteTablePropsPointer
            // rewinds bau to position 0 before writing.
            var xtyp = WriteTablePropsPointer(pos);

            var gba1 = new GBa(0, xtyp.d());
            var gba2 = gba1.f(gBa);

            // Second pass with isFirstCell false, so NDa1RIn runs WriteTableProperties for the
            // same row.
            var tya2 = this.k(row.l(), false, tDa);
            var gba3 = gba2.f(tya2);

            row.l().e();
            return gba3;
        }

        /// <summary>
        /// Stores the pass flag, the context and the row in fields read by NDa1RIn and the writers,
        /// points cellWriter at bau, and wraps the result of this.l in a tya.
        /// </summary>
        internal tya k(cdb row, bool isFirstCell, tDa insideTable)
        {
            this.isFirstCell = isFirstCell;
            tableContext = insideTable;
            this.cellWriter.D(bau);
            this.rowFormatting = row;
            // Only the first-cell pass with f() false uses the B() variant. The table pass always
            // uses the row as given.
            var xRow = isFirstCell && !insideTable.f() ? (cdb)((bwa)row).B() : row;
            return new tya(this.l(xRow));
        }

        /// <summary>
        /// Writes a style's properties from the start of bau: style index, borders, widths, default
        /// padding and indent. Then, for each conditional style with P() set, it writes that
        /// style's cell properties between M and N. Bands, spacing, shading and the split setting
        /// follow, and the bytes are returned as kDa.
        /// </summary>
        internal kDa l(TableStyle tableStyle)
        {
            bau.BaseStream.Position = 0L;
            this.bat = tableStyle.p();
            this.cellWriter.D(bau);
            // The style index is written only for values of 15 or more.
            if (tableStyle.ja() >= 15)
            {
                bau.b(bDa.TIstd, tableStyle.ja());
            }

            WriteTableBorders(true);
            WriteTwips(bDa.TWidthBefore, 4250);
            vDa.d(Formatting(), bDa.TCellPaddingDefault, this, paddingComparer);
            WriteTwips(bDa.TLeftIndent, 4340);

            foreach (ConditionalStyle conditionalStyle in tableStyle.ConditionalStyles.j())
            {
                if (conditionalStyle.P())
                {
                    var xceb = conditionalStyle.X();
                    // The value returned by M is passed to N only after this conditional style's
                    // cell properties are written.
                    var conditional = M(bDa.TCnf, conditionalStyle.I());

                    if (xceb.Df1RIA(3060))
                    {
                        bau.a(bDa.TCellVertAlignStyle, (byte)(int)xceb.H());
                    }

                    J(bDa.TCellBrcTopStyle, xceb.K());
                    J(bDa.TCellBrcBottomStyle, xceb.L());
                    J(bDa.TCellBrcLeftStyle, xceb.M());
                    J(bDa.TCellBrcRightStyle, xceb.N());
                    J(bDa.TCellBrcInsideHStyle, xceb.Q());
                    J(bDa.TCellBrcInsideVStyle, xceb.R());
                    J(bDa.TCellBrcTL2BRStyle, xceb.P());
                    J(bDa.TCellBrcTR2BLStyle, xceb.O());
                    L(bDa.TCellShdStyle, xceb[3170]);

                    if (conditionalStyle.O())
                    {
                        B(bDa.TTableHeader, conditionalStyle.U()[4040]);
                    }

                    N(conditional);
                }
            }

            if (bat.Df1RIA(4500)) bau.a(bDa.TCHorzBands, (int)bat[4500]);
            if (bat.Df1RIA(4510)) bau.a(bDa.TCVertBands, (int)bat[4510]);

            if (bat.Df1RIA(4290)) WriteCellSpacing(bDa.TCellSpacingDefault, nDa.All, (PreferredWidth)bat[4290]);

            L(bDa.TCellShdStyle, tableStyle.A()[3170]);
            // TFCantSplit gets the negation of the stored 4360 value. Nothing is written when q()
            // or that value is null.
            if (tableStyle.q() != null && tableStyle.q()[4360] != null) B(bDa.TFCantSplit, !(bool)tableStyle.q()[4360]);

            return new kDa(m());
        }

        #endregion

        #region NDa Implementation

        protected override void NDa1RIn()
        {
            // The isFirstCell flag set by k picks the writer.
            if (isFirstCell) WriteRowProperties(); else WriteTableProperties();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the table-level sequence for the second pass of j. WriteAlignment(false) and
        /// WriteTableBorders(false) emit the TJc90 and TTableBorders80 forms. The new-format
        /// borders come later in the sequence, and each cellWriter.o call writes one shading
        /// variant at a fixed place in the order.
        /// </summary>
        private void WriteTableProperties()
        {
            this.cellWriter.C(CellFormattings());
            WriteAlignment(false);

            if (Formatting().Df1RIB(4020) && !V())
            {
                // Half the sum with integer division: n() 100 and o() 141 give 120. It is written
                // only when Df1RIB(4020) holds and V() is false.
                bau.b(bDa.TDxaGapHalf, (Formatting().n() + Formatting().o()) / 2);
            }

            WriteCantSplit90();
            p(bDa.TTableHeader, 4040);

            WriteTableBorders(false);

            WriteRowHeight();
            this.cellWriter.q(V(), tableContext.d(), tableContext.e(), Formatting().A());

            this.cellWriter.o(bDa.TDefTableShd80);

            WriteTableLook();

            s(bDa.TFBiDi, 4380);
            T(bDa.TPositionCode, 4150, 4160);
            P(bDa.TFrameLeft, 4170, 4180, true);
            Q(bDa.TFrameTop, 4190, 4200, true);
            s(bDa.TFromTextLeft, 4210);
            s(bDa.TFromTextTop, 4220);
            this.cellWriter.o(bDa.TDefTableShd3rd);
            this.cellWriter.o(bDa.TDefTableShd);

            WriteTableBorders(true);

            WritePreferredWidth(bDa.TTableWidth, 4230);
            p(bDa.TFAllowAutoFit, 4240);
            this.cellWriter.o(bDa.TDefTableShd2nd);
            WriteTwips(bDa.TWidthBefore, 4250);
            WriteTwips(bDa.TWidthAfter, 4260);
            this.cellWriter.g();
            s(bDa.TFromTextRight, 4270);
            s(bDa.TFromTextBottom, 4280);

            vDa.e(CellFormattings(), bDa.TCellPadding, this.cellWriter);
            this.WriteCellSpacing(bDa.TCellSpacingDefault, nDa.All, (PreferredWidth)Formatting()[4290]);
            // Default padding here depends on V(), whereas WriteRowProperties always writes it.
            if (!V()) vDa.c(Formatting(), bDa.TCellPaddingDefault, this);

            this.cellWriter.h();
            A(bDa.TSetShdTable, 4330);
            WriteTwips(bDa.TLeftIndent, 4340);

            q(bDa.TFCantOverlap, 4350);
            q(bDa.TFCantSplit, 4360);

            this.cellWriter.o(bDa.TDefTableShdRaw);
            this.cellWriter.o(bDa.TDefTableShdRaw2nd);
            this.cellWriter.o(bDa.TDefTableShdRaw3rd);

            u(bDa.TRsidTr, 4400);
            s(bDa.TJc, 4010);
            u(bDa.TIpgp, 5015);

            this.O(bDa.TPropRMark, bDa.TWall);
        }

        /// <summary>
        /// Writes the first-cell sequence: left position, per-cell runs from CellFormattings()
        /// through vDa.b with keys 3010, 3050, 3060, 3190, 3180 and 3220, and border runs sorted by
        /// borderComparer, interleaved with the row-level properties.
        /// </summary>
        private void WriteRowProperties()
        {
            this.cellWriter.C(this.CellFormattings());
            // TDxaLeft sums the context's d(), the average gap and A(). With d() 0, n() and o()
            // both 108, and A() -108, the gap is 108 and the result is 0.
            var gap = (this.Formatting().n() + this.Formatting().o()) / 2;
            bau.b(bDa.TDxaLeft, this.tableContext.d() + gap + this.Formatting().A());

            // cellWriter.m stays false until the call before the TFitText run sets it back to
            // true.
            this.cellWriter.l(this.V());
            this.cellWriter.m(false);

            vDa.b(CellFormattings(), 3010, bDa.TDxaCol, this.cellWriter);

            if (this.ShouldWriteStyle())
            {
                bau.b(bDa.TIstd, this.Formatting().i());
            }

            // Skipped when the gap is 0 or V() holds.
            if (!this.V() && gap != 0)
            {
                bau.b(bDa.TDxaGapHalf, gap);
            }

            this.WriteCantSplit90();

            this.p(bDa.TTableHeader, 4040);

            this.WriteRowHeight();

            this.cellWriter.n(this.rowFormatting.Pa(), bDa.TDefTableShd80);
            this.s(bDa.TFBiDi, 4380);

            this.WriteTableLook();

            this.T(bDa.TPositionCode, 4150, 4160);
            this.P(bDa.TFrameLeft, 4170, 4180, true);
            this.Q(bDa.TFrameTop, 4190, 4200, true);
            this.s(bDa.TFromTextLeft, 4210);
            this.s(bDa.TFromTextTop, 4220);
            this.cellWriter.n(this.rowFormatting.Pa(), bDa.TDefTableShd3rd);
            this.cellWriter.n(this.rowFormatting.Pa(), bDa.TDefTableShd);
            this.cellWriter.e();

            this.WriteTableBorders(true);

            this.WritePreferredWidth(bDa.TTableWidth, 4230);

            this.p(bDa.TFAllowAutoFit, 4240);
            this.cellWriter.n(this.rowFormatting.Pa(), bDa.TDefTableShd2nd);
            this.WriteTwips(bDa.TWidthBefore, 4250);
            this.WriteTwips(bDa.TWidthAfter, 4260);

            vDa.b(CellFormattings(), 3050, bDa.TTextFlow, this.cellWriter);
            vDa.b(CellFormattings(), 3060, bDa.TVertAlign, this.cellWriter);

            this.s(bDa.TFromTextRight, 4270);
            this.s(bDa.TFromTextBottom, 4280);

            this.cellWriter.f();
            this.cellWriter.m(true);
            vDa.b(CellFormattings(), 3190, bDa.TFitText, this.cellWriter);
            vDa.b(CellFormattings(), 3180, bDa.TFCellNoWrap, this.cellWriter);
            vDa.f(CellFormattings(), bDa.TSetBrc, this.cellWriter, borderComparer);
            vDa.b(CellFormattings(), 3220, bDa.TCellHideMark, this.cellWriter);

            this.cellWriter.h();

            this.q(bDa.TFCantOverlap, 4350);

            vDa.e(CellFormattings(), bDa.TCellPadding, this.cellWriter);

            this.WriteCellSpacing(bDa.TCellSpacingDefault, nDa.All, (PreferredWidth)this.Formatting()[4290]);
            this.A(bDa.TSetShdTable, 4330);

            vDa.c(Formatting(), bDa.TCellPaddingDefault, this);

            this.q(bDa.TFCantSplit, 4360);

            this.cellWriter.o(bDa.TDefTableShdRaw);
            this.cellWriter.o(bDa.TDefTableShdRaw2nd);
            this.cellWriter.o(bDa.TDefTableShdRaw3rd);

            this.WriteTwips(bDa.TLeftIndent, 4340);

            this.u(bDa.TRsidTr, 4400);

            this.WriteAlignment(true);

            this.u(bDa.TIpgp, 5015);
            this.O(bDa.TPropRMark, bDa.TWall);
        }

        /// <summary>
        /// True when any cell formatting has a nonzero B() or C(). An empty list gives false.
        /// </summary>
        private bool HasMergedCells()
        {
            for (var i = 0; i < CellFormattings().d(); i++)
            {
                if (CellFormattings()[i].B() != 0 || CellFormattings()[i].C() != 0) return true;
            }

            return false;
        }

        /// <summary>
        /// If that holds, TFCantSplit90 is forced true and the stored 4360 value is not consulted.
        /// </summary>
        private void WriteCantSplit90()
        {
            if (HasMergedCells())
            {
                bau.e(bDa.TFCantSplit90, true);
                return;
            }

            this.q(bDa.TFCantSplit90, 4360);
        }

        /// <summary>
        /// Equivalent to !V(). TIstd is written only in that case.
        /// </summary>
        private bool ShouldWriteStyle()
        {
            var flag = true;
            flag &= !V();
            return flag;
        }

        /// <summary>
        /// Stores a new list under key 5100 of the formatting before filling it. It then adds each
        /// cell's formatting, or its B() variant, in cell order, so list entry i belongs to cell i.
        /// </summary>
        private static void SetCellFormattings(CellCollection cellCollection, cdb yetAnother, bool useFirstCells)
        {
            var xacb = new Acb();
            ((qY)yetAnother).h(5100, xacb);
            foreach (Cell cell in cellCollection)
            {
                xacb.b(useFirstCells ? ((bwa)cell.i()).B() : cell.i());
            }
        }

        /// <summary>
        /// Returns at once unless the row's l() or the cells' a() holds. If the row has no r()
        /// entry, one is built from the first cell that has one, using that cell's c() and e() with
        /// a new cdb, and stored on the row through s.
        /// </summary>
        private void SetRevisionCellFormattings(CellCollection cellCollection, cdb yetAnother)
        {
            if (!((bwa)yetAnother).l() && !cellCollection.a()) return;
            var xShdDefinition = ((bwa)yetAnother).r();
            if (xShdDefinition == null)
            {
                foreach (Cell cell in cellCollection)
                {
                    if (((bwa)cell.i()).r() != null)
                    {
                        var xShdDefinition2 = ((bwa)cell.i()).r();
                        xShdDefinition = new Vab(new cdb(), ((Rab)xShdDefinition2).c(), xShdDefinition2.e());
                        yetAnother.s(xShdDefinition);
                        break;
                    }
                }
            }

            {
                var revisionFormatting = (cdb)xShdDefinition.c();
                // Each cell adds either its own r().c() or emptyShading, so the list under key
                // 5100 has exactly one entry per cell.
                var revisionCells = new Acb();
                ((qY)revisionFormatting).h(5100, revisionCells);
                foreach (Cell cell in cellCollection)
                {
                    var xShdDefinition2 = ((bwa)cell.i()).r();
                    revisionCells.b(xShdDefinition2 != null ? xShdDefinition2.c() : this.emptyShading);
                }
            }
        }

        /// <summary>
        /// Rewinds bau and writes only the PTableProps entry with foTablePos.
        /// </summary>
        private tya WriteTablePropsPointer(int foTablePos)
        {
            bau.BaseStream.Position = 0L;
            bau.d(bDa.PTableProps, foTablePos);
            return new tya(m());
        }

        #endregion

        #region Private methods : Formatter

        /// <summary>
        /// With before true it writes TJc from the raw value. With false it writes TJc90,
        /// converting the value through cdb.P first when U() holds. Nothing is written when key
        /// 4010 is unset.
        /// </summary>
        private void WriteAlignment(bool before)
        {
            var o = Formatting().e(4010);

            if (o != null)
            {
                if (Formatting().U() && !before) o = cdb.P((TableAlignment)o);
                bau.b(before ? bDa.TJc : bDa.TJc90, (int)o);
            }
        }

        /// <summary>
        /// Skipped unless S() holds. After the opcode comes one byte equal to six times qya.i for
        /// the chosen format, then six borders from ga() through la() in that order.
        /// </summary>
        private void WriteTableBorders(bool useNewFormat)
        {
            if (!Formatting().S()) return;

            this.bau.f(useNewFormat ? bDa.TTableBorders : bDa.TTableBorders80);
            this.bau.Write((byte)(qya.i(useNewFormat) * 6));

            qya.h(Formatting().ga(), bau, false, useNewFormat);
            qya.h(Formatting().ha(), bau, false, useNewFormat);
            qya.h(Formatting().ia(), bau, false, useNewFormat);
            qya.h(Formatting().ja(), bau, false, useNewFormat);
            qya.h(Formatting().ka(), bau, false, useNewFormat);
            qya.h(Formatting().la(), bau, false, useNewFormat);
        }

        /// <summary>
        /// Exact heights are stored negated: rule Exactly with e() 300 writes -300, and any other
        /// rule writes 300.
        /// </summary>
        private void WriteRowHeight()
        {
            var o = (ika)Formatting()[4120];
            if (o != null)
            {
                bau.b(bDa.TDyaRowHeight, o.c() == ZenbeMex.HeightRule.Exactly ? -o.e() : o.e());
            }
        }

        /// <summary>
        /// Nothing is written when V() holds or the options equal Default2003. Otherwise a zero
        /// short precedes the converted options.
        /// </summary>
        private void WriteTableLook()
        {
            if (V()) return;
            if (Formatting().oa() != TableStyleOptions.Default2003)
            {
                bau.f(bDa.TTlp);
                bau.Write((short)0);
                bau.Write((short)(int)cdb.Q(Formatting().oa()));
            }
        }

        #endregion

        #region Private methods : Paragraph-like cell and row attributes

        /// <summary>
        /// Auto widths always write 0 as the value, whatever m() holds.
        /// </summary>
        private void WritePreferredWidth(bDa tprop, int templateInfoKey)
        {
            var value = this.Formatting().e(templateInfoKey);

            if (value != null)
            {
                this.bau.f(tprop);
                var prefW = (PreferredWidth)value;
                this.bau.Write((byte)(int)prefW.Type);
                this.bau.Write((short)(prefW.Type == ZenbeMex.Tables.PreferredWidthType.Auto ? 0 : prefW.m()));
            }
        }

        /// <summary>
        /// Writes a fixed type byte of 3, then the value truncated to 16 bits.
        /// </summary>
        private void WriteTwips(bDa tprop, int templateInfoKey)
        {
            var value = this.Formatting().e(templateInfoKey);

            if (value != null)
            {
                this.bau.f(tprop);
                this.bau.Write((byte)3);
                var intValue = (int)value;
                this.bau.Write((short)intValue);
            }
        }

        /// <summary>
        /// Writes nothing for a null width. Otherwise it writes fixed bytes 6, 0 and 1, then the
        /// side, the width type and the 16-bit value.
        /// </summary>
        private void WriteCellSpacing(bDa tprop, nDa width, PreferredWidth prefWidth)
        {
            if (prefWidth != null)
            {
                this.bau.f(tprop);
                this.bau.Write((byte)6);
                this.bau.Write((byte)0);
                this.bau.Write((byte)1);
                this.bau.Write((byte)width);
                this.bau.Write((byte)prefWidth.Type);
                this.bau.Write((short)prefWidth.m());
            }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Casts bat, so bat must hold a cdb whenever a writer runs.
        /// </summary>
        private cdb Formatting()
        {
            return (cdb)this.bat;
        }

        /// <summary>
        /// Every per-cell write in this class reads this Pa() list.
        /// </summary>
        private Acb CellFormattings()
        {
            return Formatting().Pa();
        }

        #endregion
    }
}
