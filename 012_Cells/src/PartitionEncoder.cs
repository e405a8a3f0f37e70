/*
 * Splits a formula cell's range (taken from s.bnmh()) into a list of rectangles, then feeds the
 * formula's tokens to a BinaryReader2 and walks each rectangle with worksheet.aifk, using a
 * RectangleVisitor and/or a ContextCollector. Each static entry point builds its RectangleSet
 * (plus optional per-range flags) and then follows the same order: load tokens with rqh, let the
 * reader drive the overridden Write/Read callbacks through btxj, then call VisitRanges. The
 * callbacks record reader positions in the shared offsets list, and when a PartitionState with a
 * window is enabled they hand the reader to that window. ByteReader2 is a separate reader for the
 * Protocol Buffers wire format: varints, fixed 32/64-bit values, zigzag-signed values and
 * length-delimited fields, with a stack of nested read limits.
 */
using System;
using System.Diagnostics;
internal sealed partial class PartitionEncoder : StatusReaderBase
{
    /// <summary>
    /// Null for encoders made by the private constructor, which is why WriteLiteral and WriteCopy
    /// test hasState before reading state.enabled.
    /// </summary>
    private readonly PartitionState state;

    /// <summary>
    /// True only for the four-argument constructor, the one that gives PartitionState a window. The
    /// two-argument constructor leaves window null, so ReadLiteral and ReadCopy must test this flag
    /// before dereferencing state.window.
    /// </summary>
    private readonly bool hasState;

    [Tracked]
    private Worksheet2 worksheet;

    /// <summary>
    /// Reader positions recorded by the four callbacks. The same list instance is passed to each
    /// ContextCollector, and EncodeTile resets it before each cell.
    /// </summary>
    private readonly IntList offsets = new IntList(4);

    internal PartitionEncoder(BinaryReader2 u, Worksheet3 n, CellRange6 lc, bool jt, CellRange6[] w) 
		: base(u)
	{
        this.state = new PartitionState(n, lc, jt, w);
        this.hasState = true;
    }

    internal PartitionEncoder(BinaryReader2 u, CellRange6[] w) 
		: base(u)
	{
        this.state = new PartitionState(w);
        this.hasState = false;
    }

    /// <summary>
    /// Used only by the static entry points, which assign worksheet themselves right after
    /// construction.
    /// </summary>
    private PartitionEncoder(BinaryReader2 u)
		: base(u)
	{
        this.state = null;
        this.hasState = false;
    }

    /// <summary>
    /// Builds a RectangleSet from lc's four bounds with SubtractRectChecked and encodes it with no
    /// flags, so VisitRanges may send any range of bhmi() &gt;= 4 through RectangleVisitor.
    /// </summary>
    internal static void EncodeRegion(Worksheet2 e, FormulaCell4 s, BinaryReader2 u, CellRange6 lc)
    {
        RectangleSet q = new RectangleSet(4);
        q.SubtractRectChecked(lc.bhlw, lc.bhly, lc.bhlx, lc.bhlz, null);
        PartitionEncoder.Encode(e, s, u, q, null);
    }

    internal static void EncodeRoot(Worksheet2 e, FormulaCell4 s, BinaryReader2 u)
    {
        // Same sequence as Encode, but over the whole bnmh() range with its single flag set, so
        // VisitRanges skips RectangleVisitor and uses only ContextCollector.
        PartitionEncoder encoder = new PartitionEncoder(u);
        encoder.worksheet = e;
        u.rqh(s.GetTokens(), 0, -1);
        u.btxj(encoder);

        RectangleSet ranges = new RectangleSet(1);
        ranges.IndexOfSpan(s.bnmh());
        BitArrayBase flags = BitArrayBase.bglq(1);
        flags[0] = true;
        encoder.VisitRanges(s, ranges, flags);
    }

    /// <summary>
    /// Small ranges (bhmi() &lt;= 4) stay as one range; at exactly 4 that range is flagged so it
    /// goes only to ContextCollector. Larger ranges become two entries: the range with one edge
    /// trimmed, and the formula cell alone.
    /// </summary>
    internal static void EncodeSplitRoot(Worksheet2 e, FormulaCell4 s, BinaryReader2 u)
    {
        CellRange6 lc = s.bnmh();
        RectangleSet ranges;
        if (lc.bhmi() <= 4)
        {
            ranges = new RectangleSet(1);
            ranges.IndexOfSpan(lc); 
            if (lc.bhmi() == 4)
            {
                BitArrayBase flags = BitArrayBase.bglq(1);
                flags[0] = true;
                PartitionEncoder.Encode(e, s, u, ranges, flags);
                return;
            }
        }
        else
        {
            ranges = new RectangleSet(2);
            if (lc.bhmc())
            {
                // When an edge of the range lies on the formula cell's column (or, in the bhmf()
                // branch, its row), that edge moves inward by one so the cell is left out of the
                // first range. For example, columns 2..9 with the cell at column 2 become columns
                // 3..9. If the cell is on neither edge, the range is kept whole and the cell is
                // also listed separately.
                if (lc.bhly == s.auqn)
                {
                    lc.bhly++;
                }
                else if (lc.bhlz == s.auqn)
                {
                    lc.bhlz--;
                }
            }
            else if (lc.bhmf())
            {
                if (lc.bhlw == s.auqm)
                {
                    lc.bhlw++;
                }
                else if (lc.bhlx == s.auqm)
                {
                    lc.bhlx--;
                }
            }
            ranges.IndexOfSpan(lc);

            // The formula cell as a one-cell range at (auqm, auqn), encoded after the trimmed
            // range.
            ranges.IndexOfSpan(CellRange6.bhmb(s.auqm, s.auqn)); 
        }
        PartitionEncoder.Encode(e, s, u, ranges, null);
    }

    /// <summary>
    /// Cuts the formula's range around (row, column) so that the line through that cell becomes its
    /// own flagged pieces, which skip RectangleVisitor. The branch order matters: bhmc()/bhmf()
    /// ranges go through SplitRow/SplitColumn first, then ranges with bhmh() or bhmg() of at most
    /// 4, then the cases where row or column lies on an edge. Only then comes the general
    /// five-piece split.
    /// </summary>
    internal static void EncodeSubdivided(Worksheet2 e, FormulaCell4 s, BinaryReader2 u, int row, int column)
    {
        CellRange6 lc = s.bnmh();
        RectangleSet ranges = null; 
        BitArrayBase flags = null;
        if (lc.bhmi() <= 4)
        {
            ranges = new RectangleSet(1);
            ranges.IndexOfSpan(lc); 
        }
        else if (lc.bhmc())
        {
            ranges = new RectangleSet(3);
            flags = BitArrayBase.bglq(3);
            PartitionEncoder.SplitRow(lc, column, ranges, flags);
        }
        else if (lc.bhmf())
        {
            ranges = new RectangleSet(3);
            flags = BitArrayBase.bglq(3);
            PartitionEncoder.SplitColumn(lc, row, ranges, flags);
        }
        else if (lc.bhmh() <= 4)
        {
            ranges = new RectangleSet(3);
            flags = BitArrayBase.bglq(3);
            // For example, rows 3..8 with row=5 give rows 3..4, row 5 (flagged at index 1), and
            // rows 6..8. With row=3 the first part is skipped, so the flag lands on index 0.
            if (lc.bhlw < row)
            {
                ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, lc.bhly, row - 1, lc.bhlz));
            }
            // The flag index is taken from Size() before the add, so it marks exactly the range
            // appended on the next line.
            flags[ranges.Size()] = true;
            ranges.IndexOfSpan(CellRange6.bhma(row, lc.bhly, row, lc.bhlz));
            if (lc.bhlx > row)
            {
                ranges.IndexOfSpan(CellRange6.bhma(row + 1, lc.bhly, lc.bhlx, lc.bhlz));
            }
        }
        else if (lc.bhmg() <= 4)
        {
            ranges = new RectangleSet(3);
            flags = BitArrayBase.bglq(3);
            if (lc.bhly < column)
            {
                ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, lc.bhly, lc.bhlx, column - 1));
            }
            flags[ranges.Size()] = true;
            ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, column, lc.bhlx, column));
            if (lc.bhlz > column)
            {
                ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, column + 1, lc.bhlx, lc.bhlz));
            }
        }
        else if (lc.bhlw == row)
        {
            // The cell is on the first row: that row is cut by SplitRow into up to three
            // flagged/unflagged pieces, and the remaining rows follow as one block.
            ranges = new RectangleSet(4);
            flags = BitArrayBase.bglq(4);
            PartitionEncoder.SplitRow(CellRange6.bhma(row, lc.bhly, row, lc.bhlz), column, ranges, flags);
            ranges.IndexOfSpan(CellRange6.bhma(row + 1, lc.bhly, lc.bhlx, lc.bhlz));
        }
        else if (lc.bhlx == row)
        {
            ranges = new RectangleSet(4);
            flags = BitArrayBase.bglq(4);
            ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, lc.bhly, row - 1, lc.bhlz));
            PartitionEncoder.SplitRow(CellRange6.bhma(row, lc.bhly, row, lc.bhlz), column, ranges, flags);
        }
        else if (lc.bhly == column)
        {
            ranges = new RectangleSet(4);
            flags = BitArrayBase.bglq(4);
            PartitionEncoder.SplitColumn(CellRange6.bhma(lc.bhlw, column, lc.bhlx, column), row, ranges, flags);
            ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, column + 1, lc.bhlx, lc.bhlz));
        }
        else if (lc.bhlz == column)
        {
            ranges = new RectangleSet(4);
            flags = BitArrayBase.bglq(4);
            ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, lc.bhly, lc.bhlx, column - 1));
            PartitionEncoder.SplitColumn(CellRange6.bhma(lc.bhlw, column, lc.bhlx, column), row, ranges, flags);
        }
        else
        {
            // The cell is strictly inside the range: rows above, the cell's row split by SplitRow,
            // then rows below. That makes at most five entries, matching the capacity of 5.
            ranges = new RectangleSet(5);
            flags = BitArrayBase.bglq(5);
            ranges.IndexOfSpan(CellRange6.bhma(lc.bhlw, lc.bhly, row - 1, lc.bhlz));
            PartitionEncoder.SplitRow(CellRange6.bhma(row, lc.bhly, row, lc.bhlz), column, ranges, flags);
            ranges.IndexOfSpan(CellRange6.bhma(row + 1, lc.bhly, lc.bhlx, lc.bhlz));
        }
        PartitionEncoder.Encode(e, s, u, ranges, flags);
    }

    internal void SetSource(Worksheet3 gc, bool jt)
    {
        this.worksheet = gc.opj();
        this.state.enabled = jt;
    }

    /// <summary>
    /// Per-cell path for encoders built with a PartitionState. bjau seeds state from the cell's
    /// position and range before the tokens are read.
    /// </summary>
    internal void EncodeTile(FormulaCell4 s)
    {
        this.offsets.Reset();
        this.state.bjau(s.auqm, s.auqn, CellRange6.bhmg(s.bnmh()));
        this.awes.rqh(s.GetTokens(), 0, -1);
        this.awes.btxj(this);
        // When state holds only one range, no rectangle walk is done; the callbacks run by btxj
        // are the whole work.
        if (this.state.Size() > 1)
        {
            this.VisitRanges(s, this.state, null);
        }
    }
    
    /// <summary>
    /// Token loading and the btxj callback pass run before VisitRanges. The callbacks fill offsets,
    /// which ContextCollector receives afterwards.
    /// </summary>
    private static void Encode(Worksheet2 e, FormulaCell4 s, BinaryReader2 u, RectangleSet p, BitArrayBase fl)
    {
        PartitionEncoder encoder = new PartitionEncoder(u);
        encoder.worksheet = e;
        u.rqh(s.GetTokens(), 0, -1);
        u.btxj(encoder);
        encoder.VisitRanges(s, p, fl);
    }
    
    /// <summary>
    /// Walks ranges from last to first. A range with bhmi() &gt;= 4 that is unflagged (or when fl
    /// is null) is first walked with one shared RectangleVisitor, reset per range by bjbg(range).
    /// If the visitor's result after the walk is 4 or more, that range is done. Otherwise, and for
    /// every flagged or smaller range, the range is walked again with one shared ContextCollector.
    /// Both helpers are created on first need only.
    /// </summary>
    private void VisitRanges(FormulaCell4 s, RectangleSet p, BitArrayBase fl)
    {
        CellRange6 range;
        RectangleVisitor visitor;
        int i;
        ContextCollector collector = null;
        visitor = null;
        bool f = fl == null;
        for (i = p.Size() - 1; i > -1; i--)
        {
            range = p[i];
            if (range.bhmi() >= 4 && (f || !fl[i]))
            {
                if (visitor == null)
                {
                    visitor = new RectangleVisitor(this.awes, this.worksheet, s);
                }
                visitor.bjbg(range);
                this.worksheet.aifk(range, range.bhlw, range.bhly, visitor, false, false);
                if (visitor.bjbg() >= 4)
                {
                    continue;
                }
            }
            if (collector == null)
            {
                collector = new ContextCollector(this.worksheet, this.awes, this.offsets, s);
            }
            this.worksheet.aifk(range, range.bhlw, range.bhly, collector, false, false);
        }
    }
    
    /// <summary>
    /// Records the position before handling the token. When state is enabled, it advances one byte,
    /// then either skips rqi() bytes, if neither bit of mask 192 (0xC0) is set in rqn(), or lets
    /// the window process the reader. Without enabled state it calls lwr(). The return value is
    /// false on every path.
    /// </summary>
    public override bool WriteLiteral()
    {
        this.offsets.Add(this.awes.btxr());
        if (this.hasState && this.state.enabled)
        {
            this.awes.btxu(1);
            if ((this.awes.rqn() & 192) == 0)
            {
                this.awes.btxu(this.awes.rqi());
                return false;
            }
            this.state.window.bjbq(this.awes);
        }
        else
        {
            this.awes.lwr();
        }
        return false;
    }
    
    /// <summary>
    /// Counterpart of WriteLiteral using rqo()/rqp() and rqj(). The window path is skipped only
    /// when neither value has a bit of mask 192 set.
    /// </summary>
    public override bool WriteCopy()
    {
        this.offsets.Add(this.awes.btxr());
        if (this.hasState && this.state.enabled)
        {
            this.awes.btxu(1);
            if ((this.awes.rqo() & 192) == 0 && (this.awes.rqp() & 192) == 0)
            {
                this.awes.btxu(this.awes.rqj());
                return false;
            }
            this.state.window.bjbr(this.awes);
        }
        else
        {
            this.awes.lws();
        }
        return false;
    }
    
    /// <summary>
    /// Advances 3 bytes, then handles the token only if rqn() has a bit of mask 192 set. Otherwise
    /// it skips rqi() bytes and records nothing.
    /// </summary>
    public override bool ReadLiteral()
    {
        this.awes.btxu(3);
        if ((this.awes.rqn() & 192) != 0)
        {
            // Subtracting 3 records the position where this token began, before the 3-byte advance
            // above.
            this.offsets.Add(this.awes.btxr() - 3);
            // Compares the window's cacheKey with the 16-bit value in the two bytes just before
            // the current position. hasState is tested first because window is null for the other
            // constructors.
            if (this.hasState && this.state.window.cacheKey == BitConverter.ToUInt16(this.awes.btxz(), this.awes.btxr() - 2))
            {
                this.state.window.bjbq(this.awes);
            }
            else
            {
                this.awes.btxu(this.awes.rqi());
            }
            return false;
        }
        this.awes.btxu(this.awes.rqi());
        return false;
    }
    
    /// <summary>
    /// Same shape as ReadLiteral, but a token qualifies when either rqo() or rqp() has a bit of
    /// mask 192 set, and skips use rqj().
    /// </summary>
    public override bool ReadCopy()
    {
        this.awes.btxu(3);
        if ((this.awes.rqo() & 192) != 0 || (this.awes.rqp() & 192) != 0)
        {
            this.offsets.Add(this.awes.btxr() - 3);
            if (this.hasState && this.state.window.cacheKey == BitConverter.ToUInt16(this.awes.btxz(), this.awes.btxr() - 2))
            {
                this.state.window.bjbr(this.awes);
            }
            else
            {
                this.awes.btxu(this.awes.rqj());
            }
            return false;
        }
        this.awes.btxu(this.awes.rqj());
        return false;
    }
    
    /// <summary>
    /// Splits a one-row range q at column i, appending to p and flagging at most one piece. For q =
    /// row 5, columns 0..20: i=2 gives columns 0..2 (flagged) and 3..20; i=18 gives 0..17 and
    /// 18..20 (flagged); i=10 gives 0..9, the single cell 10, and 11..20, with none flagged. When i
    /// is within 4 of both ends, q is added whole and flagged.
    /// </summary>
    private static void SplitRow(CellRange6 q, int i, RectangleSet p, BitArrayBase fl)
    {
        int j;
        if (i - q.bhly < 4)
        {
            fl[p.Size()] = true;
            if (q.bhlz - i < 4)
            {
                p.IndexOfSpan(q);
                return;
            }
            j = q.bhlw;
            p.IndexOfSpan(CellRange6.bhma(j, q.bhly, j, i));
            p.IndexOfSpan(CellRange6.bhma(j, i + 1, j, q.bhlz));
            return;
        }
        int j2;
        if (q.bhlz - i < 4)
        {
            j2 = q.bhlw;
            p.IndexOfSpan(CellRange6.bhma(j2, q.bhly, j2, i - 1));
            fl[p.Size()] = true;
            p.IndexOfSpan(CellRange6.bhma(j2, i, j2, q.bhlz));
            return;
        }
        int k = q.bhlw;
        p.IndexOfSpan(CellRange6.bhma(k, q.bhly, k, i - 1));
        p.IndexOfSpan(CellRange6.bhmb(k, i));
        p.IndexOfSpan(CellRange6.bhma(k, i + 1, k, q.bhlz));
    }
    
    /// <summary>
    /// Column-wise mirror of SplitRow: q is one column and i is a row, compared against q's first
    /// and last rows.
    /// </summary>
    private static void SplitColumn(CellRange6 q, int i, RectangleSet p, BitArrayBase fl)
    {
        int j;
        if (i - q.bhlw < 4)
        {
            fl[p.Size()] = true;
            if (q.bhlx - i < 4)
            {
                p.IndexOfSpan(q);
                return;
            }
            j = q.bhly;
            p.IndexOfSpan(CellRange6.bhma(q.bhlw, j, i, j));
            p.IndexOfSpan(CellRange6.bhma(i + 1, j, q.bhlx, j));
            return;
        }
        int j2;
        if (q.bhlx - i < 4)
        {
            j2 = q.bhly;
            p.IndexOfSpan(CellRange6.bhma(q.bhlw, j2, i - 1, j2));
            fl[p.Size()] = true;
            p.IndexOfSpan(CellRange6.bhma(i, j2, q.bhlx, j2));
            return;
        }
        int k = q.bhly;
        p.IndexOfSpan(CellRange6.bhma(q.bhlw, k, i - 1, k));
        p.IndexOfSpan(CellRange6.bhmb(i, k));
        p.IndexOfSpan(CellRange6.bhma(i + 1, k, q.bhlx, k));
    }
    
    private sealed partial class PartitionState : RectangleSet
    {
        internal PartitionState(CellRange6[] w)
            : base(4)
        {
            this.sourceRanges = w;
            this.window = null;
        }
        
        /// <summary>
        /// Builds the window with row and column bounds of 1048575 and 16383 when
        /// sheet.oph().apos() holds, otherwise 65535 and 255. This state set is passed to the
        /// window as its owner.
        /// </summary>
        internal PartitionState(Worksheet3 sheet, CellRange6 hf, bool jt, CellRange6[] w)
            : base(4)
        {
            this.sourceRanges = w;
            if (sheet.oph().apos())
            {
                this.window = new PartitionWindow(sheet, hf, jt, this, 1048575, 16383);
                return;
            }
            this.window = new PartitionWindow(sheet, hf, jt, this, 65535, 255);
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool enabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PartitionWindow window;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CellRange6[] sourceRanges;
    }

    private sealed partial class ContextCollector : IMatchTest
    {
        /// <summary>
        /// Keeps references to the encoder's worksheet, reader and offsets list rather than copies,
        /// so it sees the positions recorded during the callback pass.
        /// </summary>
        internal ContextCollector(Worksheet2 i, BinaryReader2 ins, IntList hi, FormulaCell4 s)
        {
            this.worksheet = i;
            this.reader = ins;
            this.offsets = hi;
            this.cell = s;
        }
        
        [Tracked]
        private readonly Worksheet2 worksheet;
        
        [Tracked]
        private readonly BinaryReader2 reader;
        
        [Tracked]
        private readonly IntList offsets;
        
        [Tracked]
        private readonly FormulaCell4 cell;
    }

    private sealed partial class RectangleVisitor : IMatchTest
    {
        /// <summary>
        /// Takes its own copy of s.auqj, so the visitor works on a separate byte array from the
        /// cell's.
        /// </summary>
        internal RectangleVisitor(BinaryReader2 u, Worksheet2 f, FormulaCell4 s)
        {
            this.reader = u;
            this.cells = f.aier;
            this.cell = s;
            this.tokens = new byte[s.auqj.Length];
            Array.Copy(s.auqj, 0, this.tokens, 0, this.tokens.Length);
        }
        
        private readonly BinaryReader2 reader;
        
        private readonly CellCollection3 cells;
        
        private readonly FormulaCell4 cell;
        
        private readonly byte[] tokens;
        
        private CellRange6 range;
        
        private int count;
        
        private bool first = true;
    }

    private sealed partial class PartitionWindow : SpanClipper
    {
        /// <summary>
        /// cacheKey comes from the sheet's workbook at construction and is fixed from then on.
        /// ReadLiteral and ReadCopy compare it with two bytes in the token stream.
        /// </summary>
        internal PartitionWindow(Worksheet3 sheet, CellRange6 area, bool flag, RectangleSet owner, int maxRow, int maxColumn)
            : base(maxRow, maxColumn)
        {
            this.cacheKey = sheet.workbook.bcwl().bzou(sheet.workbook.bcwr(), sheet.orp());
            this.bounds = area;
            this.flag = flag;
            this.ranges = owner;
        }

        internal readonly int cacheKey;
        
        internal readonly CellRange6 bounds;
        
        private readonly bool flag;
        
        [Tracked]
        private readonly RectangleSet ranges;
        
        private SortedLongList keys = new SortedLongList(4);
        
        private eoh entries = new eoh(4);
        
        private int lastIndex;
        
        private int lastOffset;
        
        private CellRange6 current;
    }
}
/// <summary>
/// Reads one byte array sequentially, keeping a current position plus an end limit that nested
/// length-delimited fields can narrow and restore.
/// </summary>
internal sealed class ByteReader2
{
    /// <summary>
    /// The limit starts at the full buffer length. When array is null, a new packed-value holder is
    /// created, so packedValues is never null afterwards.
    /// </summary>
    internal ByteReader2(byte[] bytes, ivm array)
    {
        this.buffer = bytes;
        this.limit = bytes.Length;
        this.limitStack = new IntList();
        this.token = new ReadToken();
        this.packedValues = array;
        if (this.packedValues == null)
        {
            this.packedValues = new ivm();
        }
    }

    /// <summary>
    /// Tests against the buffer length, not the current limit, so it does not report the end of a
    /// nested field.
    /// </summary>
    internal bool IsAtEnd()
    {
        return this.position >= this.buffer.Length;
    }

    /// <summary>
    /// At the current limit, it restores the previous limit (if any) and returns field number 0 as
    /// the end marker. The same ReadToken object is returned on each call, so callers must read it
    /// before calling again.
    /// </summary>
    internal ReadToken ReadTagWire()
    {
        if (this.position >= this.limit)
        {
            if (this.limitStack.GetCount() > 0)
            {
                int size = this.limitStack.GetCount() - 1;
                this.limit = this.limitStack[size];
                this.limitStack.RemoveAt(size);
            }
            this.token.fieldNumber = 0;
            return this.token;
        }
        int num = this.ReadRawVarint32();
        // The tag varint packs the field number above three wire-type bits; for example, 18 (0x12)
        // gives field 2 with wire type 2.
        this.token.fieldNumber = num >> 3;
        this.token.wireType = num & 7;
        return this.token;
    }

    internal void Skip(int num)
    {
        this.position += num;
    }

    /// <summary>
    /// Skips by wire type: 0 is a varint, 1 is 8 bytes, 2 is a varint length plus that many bytes,
    /// and 5 is 4 bytes. Any other type (such as 3 or 4) throws.
    /// </summary>
    internal void SkipField(int num)
    {
        switch (num)
        {
            case 0:
                this.SkipRawVarint();
                return;
            case 1:
                this.position += this.fixed64Size;
                return;
            case 2:
                num = this.ReadRawVarint32();
                this.position += num;
                return;
            default:
                if (num == 5)
                {
                    this.position += this.fixed32Size;
                    return;
                }
                break;
        }
        throw ZigZagCodec.bfta;
    }

    /// <summary>
    /// Consumes bytes until one is below 128. It throws if none of the first 10 bytes ends the
    /// varint.
    /// </summary>
    private void SkipRawVarint()
    {
        for (int i = 0; i < this.maxVarintBytes; i++)
        {
            if (this.buffer[this.position++] < 128)
            {
                return;
            }
        }
        throw ZigZagCodec.bfta;
    }

    /// <summary>
    /// Uses BitConverter, so the 8 bytes are read in the machine's byte order. No limit check is
    /// done here.
    /// </summary>
    public double ReadDouble()
    {
        double result = BitConverter.ToDouble(this.buffer, this.position);
        this.position += this.fixed64Size;
        return result;
    }

    public float ReadFloat()
    {
        float result = BitConverter.ToSingle(this.buffer, this.position);
        this.position += this.fixed32Size;
        return result;
    }

    public ulong ReadVarUInt64()
    {
        long num = this.ReadRawVarint64();
        return (ulong)num;
    }

    public long ReadVarInt64()
    {
        return this.ReadRawVarint64();
    }

    public int ReadVarInt32()
    {
        return this.ReadRawVarint32();
    }

    public long ReadFixed64()
    {
        long result = BitConverter.ToInt64(this.buffer, this.position);
        this.position += this.fixed64Size;
        return result;
    }

    public uint ReadFixed32()
    {
        uint result = BitConverter.ToUInt32(this.buffer, this.position);
        this.position += this.fixed32Size;
        return result;
    }

    /// <summary>
    /// Any nonzero varint, including multi-byte ones, reads as true.
    /// </summary>
    public bool ReadBool()
    {
        return this.ReadRawVarint64() != 0L;
    }

    /// <summary>
    /// Reads a varint byte count, then decodes that many bytes as UTF-8.
    /// </summary>
    public string ReadString()
    {
        int bytes = this.ReadRawVarint32();
        string result = System.Text.Encoding.UTF8.GetString(this.buffer, this.position, bytes);
        this.position += bytes;
        return result;
    }

    /// <summary>
    /// CheckAvailable rejects a negative or oversized length before allocating, so a bad prefix
    /// throws rather than creating a huge array.
    /// </summary>
    internal byte[] ReadByteArray()
    {
        int num = this.ReadRawVarint32();
        this.CheckAvailable(num);
        byte[] array = new byte[num];
        System.Buffer.BlockCopy(this.buffer, this.position, array, 0, array.Length);
        this.position += num;
        return array;
    }

	internal byte[] ReadRawBytes(int num)
	{
		this.CheckAvailable(num);
		byte[] array = new byte[num];
		System.Buffer.BlockCopy(this.buffer, this.position, array, 0, array.Length);
		this.position += num;
		return array;
	}

    /// <summary>
    /// Bounds are checked against the whole buffer, not the current limit.
    /// </summary>
    private void CheckAvailable(int num)
    {
        if (num < 0 || num > this.buffer.Length - this.position)
        {
            throw ZigZagCodec.bfta;
        }
    }

    public uint ReadVarUInt32()
    {
        int num = this.ReadRawVarint32();
        return (uint)num;
    }

    /// <summary>
    /// Reads a length, then decodes varints until that many bytes are consumed. It returns the
    /// shared packedValues instance, so a later packed read works on the same object.
    /// </summary>
    internal ivm ReadPackedInt32()
    {
        int bytes = this.ReadRawVarint32();
        this.packedValues.btyp();
        int num = this.position + bytes;
        while (this.position < num)
        {
            this.packedValues.btyp(this.ReadVarInt32());
        }
        return this.packedValues;
    }

    internal ivm ReadPackedInt64()
    {
        int bytes = this.ReadRawVarint32();
        this.packedValues.btyp();
        int num = this.position + bytes;
        while (this.position < num)
        {
            this.packedValues.btyp(this.ReadVarInt64());
        }
        return this.packedValues;
    }

    public int ReadEnum()
    {
        return this.ReadRawVarint32();
    }

    public int ReadSFixed32()
    {
        int result = BitConverter.ToInt32(this.buffer, this.position);
        this.position += this.fixed32Size;
        return result;
    }

    public long ReadSFixed64()
    {
        long result = BitConverter.ToInt64(this.buffer, this.position);
        this.position += this.fixed64Size;
        return result;
    }

    /// <summary>
    /// Zigzag decoding maps unsigned values back to signed ones: 0→0, 1→-1, 2→1, 3→-2.
    /// </summary>
    public int ReadSVarInt32()
    {
        int num = this.ReadRawVarint32();
        return ZigZagCodec.ZigZagDecode(num);
    }

    public long ReadSVarInt64()
    {
        long num = this.ReadRawVarint64();
        return ZigZagCodec.ZigZagDecode(num);
    }

    /// <summary>
    /// Reads the field length and narrows the limit to it; ReadTagWire or PopLimit later restores
    /// the outer limit.
    /// </summary>
    internal int ReadLengthPrefix()
    {
        int num = this.ReadRawVarint32();
        this.PushLimit(num);
        return num;
    }
    
    /// <summary>
    /// The new limit is absolute: current position plus num. The old limit is kept on the stack.
    /// </summary>
    internal void PushLimit(int num)
    {
        this.limitStack.Add(this.limit);
        this.limit = this.position + num;
    }
    
    /// <summary>
    /// Does nothing when no limit was pushed.
    /// </summary>
    internal void PopLimit()
    {
        if (this.limitStack.GetCount() > 0)
        {
            int size = this.limitStack.GetCount() - 1;
            this.limit = this.limitStack[size];
            this.limitStack.RemoveAt(size);
        }
    }

    /// <summary>
    /// Each byte adds 7 low bits, least significant group first, and a byte below 128 ends the
    /// value. For example, bytes 0xAC 0x02 give 44 | (2 &lt;&lt; 7) = 300. After the shift reaches
    /// 64, it returns what it has without throwing.
    /// </summary>
    internal long ReadRawVarint64()
    {
        int num = this.position;
        long num2 = (long)((ulong)this.buffer[num++]);
        if (num2 < 128L)
        {
            this.position = num;
            return num2;
        }
        num2 &= 127L;
        int num3 = 7;
        do
        {
            byte b = this.buffer[num++];
            num2 |= (long)(b & 127) << num3;
            if (b < 128)
            {
                this.position = num;
                return num2;
            }
            num3 += 7;
        }
        while (num3 < 64);
        this.position = num;
        return num2;
    }

    /// <summary>
    /// Unrolled form of the same decoding for up to 5 bytes; bytes 0xAC 0x02 again give 300. A
    /// single byte below 128 returns at once.
    /// </summary>
    internal int ReadRawVarint32()
    {
        int num = this.position;
        int num2 = (int)this.buffer[num++];
        if (num2 >= 128)
        {
            int num3 = num2 & 127;
            int num4 = (int)this.buffer[num++];
            if (num4 < 128)
            {
                num3 |= num4 << 7;
            }
            else
            {
                num3 |= (num4 & 127) << 7;
                num4 = (int)this.buffer[num++];
                if (num4 < 128)
                {
                    num3 |= num4 << 14;
                }
                else
                {
                    num3 |= (num4 & 127) << 14;
                    num4 = (int)this.buffer[num++];
                    if (num4 < 128)
                    {
                        num3 |= num4 << 21;
                    }
                    else
                    {
                        num3 |= (num4 & 127) << 21;
                        int num5 = num3;
                        num4 = (int)this.buffer[num++];
                        num3 = (num5 | (num4 & 127) << 28);
                        if (num4 >= 128)
                        {
                            // Up to five more bytes are accepted, as written for negative 32-bit
                            // values sign-extended to 64 bits. Their shifted bits lie at or above
                            // bit 35, so the cast to int leaves them out of the result. If none of
                            // them ends the varint, it throws.
                            for (int i = 0; i < 5; i++)
                            {
                                num4 = (int)this.buffer[num++];
                                num3 |= (int)((long)(num4 & 127) << (i * 7 + 35));
                                if (num4 < 128)
                                {
                                    this.position = num;
                                    return num3;
                                }
                            }
                            throw ZigZagCodec.bfta;
                        }
                    }
                }
            }
            num2 = num3;
        }
        this.position = num;
        return num2;
    }
    
    private readonly int fixed32Size = 4;

    private readonly int fixed64Size = 8;

    private readonly int maxVarint32Bytes = 5;

    private readonly int maxVarint64Bytes = 10;

    /// <summary>
    /// Upper bound on bytes consumed by SkipRawVarint.
    /// </summary>
    private readonly int maxVarintBytes = 10;

    private byte[] buffer;

    /// <summary>
    /// Absolute index into buffer; the read methods advance it themselves.
    /// </summary>
    internal int position;

    private ReadToken token;

    /// <summary>
    /// End index for the current nested field; it equals the buffer length until PushLimit narrows
    /// it.
    /// </summary>
    internal int limit;

    internal IntList limitStack;

    private ivm packedValues;
}
