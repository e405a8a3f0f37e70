/*
 * Serializes table-row formatting as opcode records. Each record starts with this.a.f(opcode) and
 * continues with operand bytes, usually a cell range given as a start index and an end index one
 * past the last cell. The row of cells (field b) and the writer (field a) must be set through C
 * and D before any writing call. The uDa methods let shared code map a border or padding side to a
 * property key and then write a value for a range of cells. Widths, merges, shading and borders
 * are read from each cell by integer property keys.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class EDa : uDa
{
    public EDa()
    {
    }

    /// <summary>
    /// Output for every record: f(opcode) is called before each record's operands, which are
    /// appended through Write.
    /// </summary>
    private eDa a;

    /// <summary>
    /// Current row of cells, indexed by position, where d() gives the cell count. n replaces it
    /// only for the length of one call.
    /// </summary>
    private Acb b;

    /// <summary>
    /// Fallback shading for cells with no shading or whose shading reports o() true, so each cell
    /// still fills its slot in the record.
    /// </summary>
    private static readonly Shading c = new Shading();

    /// <summary>
    /// Fallback border for the per-cell border arrays when a cell has none or its border reports
    /// y() true.
    /// </summary>
    private static readonly Border d = new Border();

    /// <summary>
    /// Maps a property and a side flag to the cell key it is stored under. Only border and padding
    /// properties are handled; anything else throws.
    /// </summary>
    int uDa.uDa1RIa(bDa a, nDa b)
    {
        switch (a)
        {
            case bDa.TSetBrc:
                return w(b);
            case bDa.TCellPadding:
                return x(b);
            default:
                throw new InvalidOperationException(string.Format(iEb.i(-613378594), (int)a));
        }
    }

    /// <summary>
    /// Writes one record for property a over cells b up to but not including c, with the value
    /// taken from e. d carries side flags for border and padding records.
    /// </summary>
    void uDa.uDa1RIb(bDa a, int b, int c, nDa d, object e)
    {
        switch (a)
        {
            case bDa.TTextFlow:
                {
                        TextOrientation direction = (TextOrientation)e;
                        // Zero is not written, so only a non-default orientation produces a
                        // record.
                        if (direction != 0)
                        {
                            this.a.f(bDa.TTextFlow);
                            this.a.Write((byte)b);
                            this.a.Write((byte)c);
                            this.a.Write((ushort)direction);
                        }
                        break;
                }
            case bDa.TVertAlign:
                {
                        CellVerticalAlignment alignment = (CellVerticalAlignment)e;
                        if (alignment != 0)
                        {
                            this.a.f(bDa.TVertAlign);
                            // Length byte: three operand bytes follow (start, end, value).
                            this.a.Write((byte)3);
                            this.a.Write((byte)b);
                            this.a.Write((byte)c);
                            this.a.Write((byte)alignment);
                        }
                        break;
                }
            case bDa.TFitText:
                // Written only when true; unlike the hide-mark record below, this one has no
                // length byte.
                if ((bool)e)
                {
                    this.a.f(bDa.TFitText);
                    this.a.Write((byte)b);
                    this.a.Write((byte)c);
                    this.a.Write((byte)1);
                }
                break;
            case bDa.TCellHideMark:
                if ((bool)e)
                {
                    this.a.f(bDa.TCellHideMark);
                    this.a.Write((byte)3);
                    this.a.Write((byte)b);
                    this.a.Write((byte)c);
                    this.a.Write((byte)1);
                }
                break;
            case bDa.TFCellNoWrap:
                // Inverted test: a record with value 1 is written only when e is false.
                if (!(bool)e)
                {
                    this.a.f(bDa.TFCellNoWrap);
                    this.a.Write((byte)3);
                    this.a.Write((byte)b);
                    this.a.Write((byte)c);
                    this.a.Write((byte)1);
                }
                break;
            case bDa.TSetBrc:
                // Here d is the nDa side-flag parameter, which hides the default-border field of
                // the same name.
                v(b, c, (Border)e, d, bDa.TSetBrc);
                break;
            case bDa.TDxaCol:
                {
                        // Always written, even when zero, as a signed 16-bit value, so the width
                        // must fit in 16 bits.
                        int newWidth = (int)e;
                        this.a.f(bDa.TDxaCol);
                        this.a.Write((byte)b);
                        this.a.Write((byte)c);
                        this.a.Write((short)newWidth);
                        break;
                }
            case bDa.TCellPadding:
                k(bDa.TCellPadding, b, c, d, (int)e);
                break;
            case bDa.TCellWidth:
                // Ignores e and rereads the width type and value from the first cell of the range,
                // this.b[b].
                s(b, c, (int)this.b[b].A().Type, this.b[b].A().m());
                break;
            default:
                throw new InvalidOperationException(string.Format(iEb.i(-613378594), (int)a));
        }
    }

    /// <summary>
    /// When a is false, writes an insert record whose operand is the cell count shifted left by 8
    /// plus a fixed constant; for three cells that is 768 + 23592960. When a is true nothing is
    /// written.
    /// </summary>
    internal void l(bool a)
    {
        if (!a)
        {
            this.a.d(bDa.TInsert, (this.B().d() << 8) + 23592960);
        }
    }

    /// <summary>
    /// Writes one merge record per horizontal merge group. A group opens at a First cell and closes
    /// at the next First or None cell or at the row end; cells in between join it. For states
    /// First, Previous, Previous, None, First, Previous it writes t(0, 3) and then t(4, 6).
    /// </summary>
    internal void e()
    {
        int num = -1;
        for (int i = 0; i < this.b.d(); i++)
        {
            CellMerge cellMerge = this.b[i].B();
            if (cellMerge == CellMerge.First || cellMerge == CellMerge.None)
            {
                if (num >= 0)
                {
                    t(num, i);
                }

                num = ((cellMerge == CellMerge.First) ? i : (-1));
            }
        }

        if (num >= 0)
        {
            t(num, this.b.d());
        }
    }

    /// <summary>
    /// With a true, widths for key 3020 go through vDa.b, which is handed this object. Otherwise
    /// each cell with key 3020 set gets its own one-cell width record, with type 3 and the width
    /// from o().
    /// </summary>
    internal void m(bool a)
    {
        if (a)
        {
            vDa.b(this.b, 3020, bDa.TCellWidth, this);
            return;
        }
        for (int i = 0; i < this.b.d(); i++)
        {
            if (this.b[i].Df1RIA(3020))
            {
                s(i, i + 1, 3, this.b[i].o());
            }
        }
    }

    /// <summary>
    /// Writes a vertical-merge record for each cell whose C() state starts a merge (value 3) or
    /// continues one (value 1). Unmerged cells get no record.
    /// </summary>
    internal void f()
    {
        for (int i = 0; i < this.b.d(); i++)
        {
            if (this.b[i].C() == CellMerge.First)
            {
                u(i, 3);
            }
            else if (this.b[i].C() == CellMerge.Previous)
            {
                u(i, 1);
            }
        }
    }

    /// <summary>
    /// Writes shading for another row by swapping it into field b for the call to o and then
    /// restoring the previous row.
    /// </summary>
    internal void n(Acb a, bDa b)
    {
        Acb result = this.b;
        this.b = a;
        o(b);
        this.b = result;
    }

    /// <summary>
    /// Writes one shading record covering a block of up to 22 cells chosen by hza.i(a), or every
    /// cell for TDefTableShd80. With 30 cells and block index 1 it covers cells 22 to 29. Each cell
    /// takes ICa.f(flag) bytes, and a total above 220 throws before anything is written. p computes
    /// the same range and must stay in step with it.
    /// </summary>
    internal void o(bDa a)
    {
        if (!p(a))
        {
            return;
        }

        int num = hza.i(a);
        bool flag = a != bDa.TDefTableShd80;
        int num4;
        int num5;
        if (flag)
        {
            num4 = num * 22;
            if (num4 >= this.b.d())
            {
                // A block that starts past the last cell writes nothing.
                return;
            }

            num5 = Math.Min(this.b.d(), (num + 1) * 22);
        }
        else
        {
            num4 = 0;
            num5 = this.b.d();
        }

        int num6;
        int num7 = num5 - num4;
        num6 = num7 * ICa.f(flag);
        if (num6 > 220)
        {
            throw new InvalidOperationException(iEb.i(-613378763));
        }

        this.a.f(a);
        this.a.Write((byte)num6);
        for (int i = num4; i < num5; i++)
        {
            Shading shading = (Shading)this.b[i].e(3170);
            if (shading == null || shading.o())
            {
                // Cells without usable shading still take a slot, filled with the default, so each
                // cell keeps its position in the record.
                shading = c;
            }

            ICa.e(shading, this.a, flag);
        }
    }

    /// <summary>
    /// True if any cell in the range that o writes has key 3170 set. When it is false, o writes
    /// nothing at all.
    /// </summary>
    private bool p(bDa a)
    {
        int num = hza.i(a);
        bool all = a == bDa.TDefTableShd80;
        int num2 = all ? 0 : num * 22;
        int end = all ? this.b.d() : Math.Min(this.b.d(), (num + 1) * 22);
        for (int i = num2; i < end; i++)
        {
            if (this.b[i].Df1RIB(3170))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Writes the table-definition record: a 16-bit length, the cell count, count + 1 boundary
    /// positions, then y's descriptor for each cell, with the length formula allowing 20 bytes
    /// each. For 3 cells the length is 1 + 8 + 60 + 1 = 70. The first boundary is (a ? c : b) + d
    /// and each later one adds a cell's o(). With a false, b = 100, d = 10 and widths 500 and 600,
    /// the boundaries are 110, 610, 1210.
    /// </summary>
    internal void q(bool a, int b, int c, int d)
    {
        this.a.f(bDa.TDefTable);
        int val = 1 + (this.b.d() + 1) * 2 + this.b.d() * 20 + 1;
        this.a.Write((short)val);
        this.a.Write((byte)this.b.d());
        int num = ((a ? c : b) + d);
        this.a.Write((short)num);
        for (int i = 0; i < this.b.d(); i++)
        {
            num += this.b[i].o();
            this.a.Write((short)num);
        }

        for (int j = 0; j < this.b.d(); j++)
        {
            y(this.b[j]);
        }
    }

    /// <summary>
    /// Writes four border records, one per side (top, left, bottom, right), each listing every
    /// cell's border under keys 3110 to 3140.
    /// </summary>
    internal void g()
    {
        r(bDa.TBrcTopCv, 3110);
        r(bDa.TBrcLeftCv, 3120);
        r(bDa.TBrcBottomCv, 3130);
        r(bDa.TBrcRightCv, 3140);
    }

    /// <summary>
    /// Writes nothing if no row is set. Otherwise the length byte allows four bytes per cell, and
    /// every cell gets an entry, with d standing in for missing borders.
    /// </summary>
    private void r(bDa a, int b)
    {
        if (this.b == null)
        {
            return;
        }

        this.a.f(a);
        this.a.Write((byte)(this.b.d() * 4));
        for (int i = 0; i < this.b.d(); i++)
        {
            Border border = (Border)this.b[i].e(b);
            if (border == null || border.y())
            {
                border = d;
            }

            this.a.Write(Qua.h(border.E()));
        }
    }

    /// <summary>
    /// Cell-width record: length 5, then start, end, a width-type byte and a 16-bit width.
    /// </summary>
    private void s(int a, int b, int c, int d)
    {
        this.a.f(bDa.TCellWidth);
        this.a.Write((byte)5);
        this.a.Write((byte)a);
        this.a.Write((byte)b);
        this.a.Write((byte)c);
        this.a.Write((short)d);
    }

    /// <summary>
    /// Horizontal-merge record: start and end cell, with no length byte.
    /// </summary>
    private void t(int a, int b)
    {
        this.a.f(bDa.TMerge);
        this.a.Write((byte)a);
        this.a.Write((byte)b);
    }

    /// <summary>
    /// Vertical-merge record: length 2, then the cell index and the merge value.
    /// </summary>
    private void u(int a, int b)
    {
        this.a.f(bDa.TVertMerge);
        this.a.Write((byte)2);
        this.a.Write((byte)a);
        this.a.Write((byte)b);
    }

    /// <summary>
    /// For each cell, writes the borders under keys 3150 and 3160 with side flags 16 and 32, as w
    /// maps them. Each is written once in the TSetBrc80 form and once in the TSetBrc form; v skips
    /// null borders.
    /// </summary>
    internal void h()
    {
        if (this.b == null)
        {
            return;
        }

        for (int i = 0; i < this.b.d(); i++)
        {
            zcb cell = this.b[i];
            v(i, i + 1, (Border)cell[3150], (nDa)16, bDa.TSetBrc80);
            v(i, i + 1, (Border)cell[3150], (nDa)16, bDa.TSetBrc);
            v(i, i + 1, (Border)cell[3160], (nDa)32, bDa.TSetBrc80);
            v(i, i + 1, (Border)cell[3160], (nDa)32, bDa.TSetBrc);
        }
    }

    /// <summary>
    /// Border record over cells a to b: a length byte of 3 plus qya.i's size for the chosen form,
    /// then start, end, side flags and the border. The same flag picks the form in both qya calls,
    /// so the length matches the payload.
    /// </summary>
    private void v(int a, int b, Border c, nDa d, bDa e)
    {
        if (c == null)
        {
            return;
        }

        this.a.f(e);
        int val = 3 + qya.i(e == bDa.TSetBrc);
        this.a.Write((byte)val);
        this.a.Write((byte)a);
        this.a.Write((byte)b);
        this.a.Write((byte)(int)d);
        qya.h(c, this.a, false, e == bDa.TSetBrc);
    }

    /// <summary>
    /// Side flags 1, 2, 4 and 8 give keys 3110, 3120, 3130 and 3140, and 16 and 32 give 3150 and
    /// 3160; any other value throws.
    /// </summary>
    private static int w(nDa a)
    {
        return a switch
        {
            (nDa)2 => 3120,
            (nDa)8 => 3140,
            (nDa)1 => 3110,
            (nDa)4 => 3130,
            (nDa)32 => 3160,
            (nDa)16 => 3150,
            _ => throw new InvalidOperationException(),
        };
    }

    /// <summary>
    /// Side flags 1, 2, 4 and 8 give 3070, 3090, 3080 and 3100. Flags 16 and 32 have no padding key
    /// and yield 0.
    /// </summary>
    private static int x(nDa a)
    {
        return a switch
        {
            (nDa)2 => 3090,
            (nDa)8 => 3100,
            (nDa)1 => 3070,
            (nDa)4 => 3080,
            (nDa)16 => 0,
            (nDa)32 => 0,
            _ => throw new InvalidOperationException(),
        };
    }

    /// <summary>
    /// Packs a cell descriptor into 16 bits: bit 0 starts a horizontal merge, bit 1 continues one,
    /// G() from bit 2, bit 5 any vertical merge, bit 6 starts a vertical merge, H() from bit 7,
    /// width type from bit 9, l() at bit 12, and bit 13 when j() is false. A cell starting a
    /// horizontal merge, with every other value zero and j() true, gives 1. The width and four
    /// border entries follow.
    /// </summary>
    private void y(zcb a)
    {
        int num = 0;
        num |= ((a.B() == CellMerge.First) ? 1 : 0);
        num |= ((a.B() == CellMerge.Previous) ? 2 : 0);
        num |= (int)a.G() << 2;
        num |= ((a.C() != 0) ? 32 : 0);
        num |= ((a.C() == CellMerge.First) ? 64 : 0);
        num |= (int)a.H() << 7;
        num |= (int)a.A().Type << 9;
        num |= (a.l() ? 4096 : 0);
        num |= ((!a.j()) ? 8192 : 0);
        this.a.Write((short)num);
        this.a.Write((short)a.A().m());
        A(a, 3110);
        A(a, 3120);
        A(a, 3130);
        A(a, 3140);
    }

    /// <summary>
    /// Writes a padding-style record for a over the single range 0 to 1; a null value writes
    /// nothing.
    /// </summary>
    internal void z(bDa a, nDa b, object c)
    {
        k(a, 0, 1, b, c);
    }

    /// <summary>
    /// Layout: length 6, start, end, side flags, a fixed 3, then the value as 16 bits. e must be a
    /// boxed int, since it is unboxed before the short cast.
    /// </summary>
    private void k(bDa a, int b, int c, nDa d, object e)
    {
        if (e != null)
        {
            this.a.f(a);
            this.a.Write((byte)6);
            this.a.Write((byte)b);
            this.a.Write((byte)c);
            this.a.Write((byte)(int)d);
            this.a.Write((byte)3);
            short val = (short)(int)e;
            this.a.Write((short)val);
        }
    }

    /// <summary>
    /// One border entry of a cell descriptor: 0 for a missing or y() border, all bits set when the
    /// style is None and z() holds, otherwise the border written by qya.e.
    /// </summary>
    private void A(zcb a, int b)
    {
        Border border = (Border)a.e(b);
        if (border != null && !border.y())
        {
            if (border.LineStyle == LineStyle.None && border.z())
            {
                this.a.Write(uint.MaxValue);
            }
            else
            {
                qya.e(border, this.a, false);
            }
        }
        else
        {
            this.a.Write(0u);
        }
    }

    internal Acb B()
    {
        return this.b;
    }

    /// <summary>
    /// Must be called, along with D, before the writing methods; of these, only r and h allow a
    /// null row.
    /// </summary>
    internal void C(Acb a)
    {
        this.b = a;
    }

    internal void D(eDa a)
    {
        this.a = a;
    }
}
