/*
 * Walks a grid of 16x16 blocks, cpfx() across and cpfz() rows down, keeping the edge bytes each
 * block needs from its neighbours and copying finished blocks out to three planes. ctxC is a
 * scratch area with 32-byte rows that holds a 16-wide block at midOffset and two 8-wide blocks at
 * midOffset+16 and +24. For each block, PrepareContext gathers the left column (ctxB) and the row
 * above (ctxA) into output. DecodeRow then steps state from 0 to 16, CopyEdges saves this block's
 * edges, and AdvanceBlock moves on, wrapping through InitBlock at each row's end. Per-block bit
 * flags live in the source's cpgj() words.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockDecoder
{
    private readonly int offsetBase;

    private readonly int chromaWidth;

    private readonly int altBaseIndex;

    /// <summary>
    /// Blocks left to process; SetTotal sets it together with total, AdvanceBlock decrements it,
    /// and IsExhausted and ComputeOffset compare it with zero.
    /// </summary>
    private int remaining;

    private int total;

    /// <summary>
    /// Position of the current block within its row, used to address cpgj(); InitBlock resets it to
    /// 0 and AdvanceBlock adds one.
    /// </summary>
    private int blockIndex;

    private long[][] buffers;

    private jia context;

    private bool dirty;

    private ByteSource source;

    /// <summary>
    /// Runs from 0 to 16 within one block; DecodeRow uses it to index CodecTables.IndexMap and
    /// MaskTable, and stops at 16.
    /// </summary>
    private int state;

    /// <summary>
    /// 37 bytes filled by PrepareContext: 16 left-column bytes, one corner byte, 16 bytes from the
    /// row above and 4 more to the upper right.
    /// </summary>
    private byte[] output;

    private int outputPos;

    private int[] counts;

    private long bits;

    private int[] coeffs;

    private int baseIndex;

    private long mask;

    private byte[] auxBuffer;

    private int rowIndex;

    private int colIndex;

    private int blockX;

    private int blockY;

    private int width;

    /// <summary>
    /// Holds the bottom row of each block in the row above, 16 bytes per column starting at ctxPos;
    /// InitBlock points it at the source's cpgl() array.
    /// </summary>
    private byte[] ctxA;

    private int ctxPos;

    private int lineOffset;

    /// <summary>
    /// Holds the right column of the block to the left: 16 bytes at blockY, 8 at baseIndex and 8 at
    /// altBaseIndex, each with a corner byte just before it.
    /// </summary>
    private byte[] ctxB;

    private byte[] ctxC;

    private int topOffset;

    private int midOffset;

    private int botOffset;

    private int auxPos;

    private int auxLen;

    /// <summary>
    /// Allocates the fixed working arrays and lays ctxC out in four 512-byte areas (lineOffset 0,
    /// midOffset 512, topOffset 1024, botOffset 1536). It then resets all position state through
    /// Initialize, which needs the source and these offsets set first.
    /// </summary>
    public BlockDecoder(ByteSource source, int blockY)
    {
        SetSource(source);
        SetOutput(new byte[37]);
        SetCoeffs(new int[9]);
        SetCounts(new int[9]);
        SetCtxB(new byte[72]);
        SetCtxC(new byte[3328]);
        SetBuffers(new long[4][]);
        for (int i = 0; i < 4; i++)
        {
            GetBuffers()[i] = new long[3];
        }

        SetWidth(source.cpft().GetQuantTables()[0]);
        chromaWidth = source.cpft().GetQuantTables()[1];
        SetLineOffset(0);
        SetMidOffset(GetLineOffset() + 512);
        SetTopOffset(GetMidOffset() + 512);
        SetBotOffset(GetTopOffset() + 512);
        offsetBase = source.cphc();
        SetBlockY(blockY);
        // With the default blockY of 16, baseIndex is 48 and altBaseIndex 64, so the eight bytes
        // ResetEdges fills from altBaseIndex end exactly at ctxB's length of 72.
        SetBaseIndex(GetBlockY() + 16 + 16);
        altBaseIndex = GetBaseIndex() + 16;
        Initialize();
    }

    public BlockDecoder(ByteSource source)
    : this(source, 16)
    {
    }

    public long[][] GetBuffers()
    {
        BlockDecoder self = this;
        return self.buffers;
    }

    public void SetBuffers(long[][] value)
    {
        buffers = value;
    }

    public jia GetContext()
    {
        BlockDecoder self = this;
        return self.context;
    }

    public void SetContext(jia value)
    {
        context = value;
    }

    public bool GetDirty()
    {
        BlockDecoder self = this;
        return self.dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    public ByteSource GetSource()
    {
        BlockDecoder self = this;
        return self.source;
    }

    public void SetSource(ByteSource value)
    {
        source = value;
    }

    public int GetState()
    {
        BlockDecoder self = this;
        return self.state;
    }

    public void SetState(int value)
    {
        state = value;
    }

    public byte[] GetOutput()
    {
        BlockDecoder self = this;
        return self.output;
    }

    public void SetOutput(byte[] value)
    {
        output = value;
    }

    public int GetOutputPos()
    {
        BlockDecoder self = this;
        return self.outputPos;
    }

    public void SetOutputPos(int value)
    {
        outputPos = value;
    }

    public int[] GetCounts()
    {
        BlockDecoder self = this;
        return self.counts;
    }

    public void SetCounts(int[] value)
    {
        counts = value;
    }

    public long GetBits()
    {
        BlockDecoder self = this;
        return self.bits;
    }

    public void SetBits(long value)
    {
        bits = value;
    }

    public int[] GetCoeffs()
    {
        BlockDecoder self = this;
        return self.coeffs;
    }

    public void SetCoeffs(int[] value)
    {
        coeffs = value;
    }

    public int GetBaseIndex()
    {
        BlockDecoder self = this;
        return self.baseIndex;
    }

    public void SetBaseIndex(int value)
    {
        baseIndex = value;
    }

    public long GetMask()
    {
        BlockDecoder self = this;
        return self.mask;
    }

    public void SetMask(long value)
    {
        mask = value;
    }

    public byte[] GetAuxBuffer()
    {
        BlockDecoder self = this;
        return self.auxBuffer;
    }

    public void SetAuxBuffer(byte[] value)
    {
        auxBuffer = value;
    }

    public int GetRowIndex()
    {
        BlockDecoder self = this;
        return self.rowIndex;
    }

    public void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    public int GetColIndex()
    {
        BlockDecoder self = this;
        return self.colIndex;
    }

    public void SetColIndex(int value)
    {
        colIndex = value;
    }

    public int GetBlockX()
    {
        BlockDecoder self = this;
        return self.blockX;
    }

    public void SetBlockX(int value)
    {
        blockX = value;
    }

    public int GetBlockY()
    {
        BlockDecoder self = this;
        return self.blockY;
    }

    public void SetBlockY(int value)
    {
        blockY = value;
    }

    public int GetWidth()
    {
        BlockDecoder self = this;
        return self.width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public byte[] GetCtxA()
    {
        BlockDecoder self = this;
        return self.ctxA;
    }

    public void SetCtxA(byte[] value)
    {
        ctxA = value;
    }

    public int GetCtxPos()
    {
        BlockDecoder self = this;
        return self.ctxPos;
    }

    public void SetCtxPos(int value)
    {
        ctxPos = value;
    }

    public int GetLineOffset()
    {
        BlockDecoder self = this;
        return self.lineOffset;
    }

    public void SetLineOffset(int value)
    {
        lineOffset = value;
    }

    public byte[] GetCtxB()
    {
        BlockDecoder self = this;
        return self.ctxB;
    }

    public void SetCtxB(byte[] value)
    {
        ctxB = value;
    }

    public byte[] GetCtxC()
    {
        BlockDecoder self = this;
        return self.ctxC;
    }

    public void SetCtxC(byte[] value)
    {
        ctxC = value;
    }

    public int GetTopOffset()
    {
        BlockDecoder self = this;
        return self.topOffset;
    }

    public void SetTopOffset(int value)
    {
        topOffset = value;
    }

    public int GetMidOffset()
    {
        BlockDecoder self = this;
        return self.midOffset;
    }

    public void SetMidOffset(int value)
    {
        midOffset = value;
    }

    public int GetBotOffset()
    {
        BlockDecoder self = this;
        return self.botOffset;
    }

    public void SetBotOffset(int value)
    {
        botOffset = value;
    }

    public int GetAuxPos()
    {
        BlockDecoder self = this;
        return self.auxPos;
    }

    public void SetAuxPos(int value)
    {
        auxPos = value;
    }

    public int GetAuxLen()
    {
        BlockDecoder self = this;
        return self.auxLen;
    }

    public void SetAuxLen(int value)
    {
        auxLen = value;
    }

    /// <summary>
    /// Stores coeffs[0..8] at bits 12-15, 18-19 and 22-24, and counts[0], [1], [2], [4] and [6] at
    /// bits 3, 7, 11, 17 and 21. The result overwrites the current block's cpgj() word;
    /// LoadCoefficients reads the same positions back.
    /// </summary>
    public void PackCoefficients()
    {
        long data = 0;
        data |= (long)(GetCoeffs()[0] << 12);
        data |= (long)(GetCoeffs()[1] << 13);
        data |= (long)(GetCoeffs()[2] << 14);
        data |= (long)(GetCoeffs()[3] << 15);
        data |= (long)(GetCoeffs()[4] << 18);
        data |= (long)(GetCoeffs()[5] << 19);
        data |= (long)(GetCoeffs()[6] << 22);
        data |= (long)(GetCoeffs()[7] << 23);
        data |= (long)(GetCoeffs()[8] << 24);
        data |= (long)(GetCounts()[0] << 3);
        data |= (long)(GetCounts()[1] << 7);
        data |= (long)(GetCounts()[2] << 11);
        data |= (long)(GetCounts()[4] << 17);
        data |= (long)(GetCounts()[6] << 21);
        GetSource().cpgj()[blockIndex] = data;
    }

    /// <summary>
    /// Does nothing unless flag is true; otherwise it copies the blocks in ctxC into the three
    /// GetDcTables() planes, clipped at the right and bottom edges.
    /// </summary>
    public void EmitBlockData(bool flag)
    {
        if (flag)
        {
            int o0;
            int o1;
            int o2;
            int r;
            ByteSource djvuJb2Encoder = GetSource();
            JpegEncoderState membitmap = djvuJb2Encoder.cpft();
            int wb0 = GetMidOffset();
            int wb1 = GetMidOffset() + 16;
            int wb2 = GetMidOffset() + 24;
            // Destination of the block's top-left byte in a plane with row stride width: block row
            // blockX spans 16 rows and column colIndex spans 16 bytes. The 8-wide planes use
            // chromaWidth and 8 in the same way.
            int row = (GetBlockX() * GetWidth() + GetColIndex()) * 16;
            int row2 = (GetBlockX() * chromaWidth + GetColIndex()) * 8;
            int col = row2;

            // Bytes and rows still inside the extent from this block's edge, capped at 16; for
            // example, an extent of 37 at colIndex 2 gives r = 37 - 32 = 5.
            r = membitmap.GetRestartInterval() - GetColIndex() * 16;
            o0 = membitmap.GetSampleMode() - (GetBlockX() * 16);
            if (r > 16)
            {
                r = 16;
            }
            if (o0 > 16)
            {
                o0 = 16;
            }

            WriteBlockRows(GetCtxC(), wb0, membitmap.GetDcTables()[0], row, GetWidth(), r, o0);

            // The 8-wide planes take half of each count, rounded up, so r = 5 gives o1 = 3.
            o1 = (r + 1) >> 1;
            o2 = (o0 + 1) >> 1;
            WriteBlockRows(GetCtxC(), wb1, membitmap.GetDcTables()[1], col, chromaWidth, o1, o2);
            WriteBlockRows(GetCtxC(), wb2, membitmap.GetDcTables()[2], col, chromaWidth, o1, o2);
        }
    }

    public bool IsExhausted()
    {
        bool flag = remaining <= 0;
        return flag;
    }

    /// <summary>
    /// Moves every per-block position one block right: 4 bytes in cpgh(), 16 bytes in ctxA and
    /// auxBuffer, and one cpgf() entry. It returns true while blocks remain; with total 6, the
    /// sixth call leaves remaining at 0 and returns false.
    /// </summary>
    public bool AdvanceBlock()
    {
        SetAuxLen(GetAuxLen() + 4);
        SetAuxPos(GetAuxPos() + 1);
        blockIndex++;
        SetCtxPos(GetCtxPos() + 16);
        SetRowIndex(GetRowIndex() + 16);
        SetColIndex(GetColIndex() + 1);
        // At the end of a block row, InitBlock starts the next row and resets the column,
        // blockIndex and edge state.
        if (GetColIndex() == GetSource().cpfx())
        {
            int wjvb0 = GetBlockX() + 1;
            SetBlockX(wjvb0);
            InitBlock(wjvb0);
        }

        int result = 0;

        return (result < (remaining = remaining - 1));
    }

    /// <summary>
    /// Reads back the bits PackCoefficients stored. coeffs come from the current block's word and
    /// counts from the word of the block to its left, or from 0 for the first block in a row.
    /// counts[3], [5] and [7] come from bits 15, 19 and 23, where the left block's coeffs[3], [5]
    /// and [7] were packed.
    /// </summary>
    public void LoadCoefficients()
    {
        int pjm0 = (int)GetSource().cpgj()[blockIndex];
        int pjm1 = 0;
        if (blockIndex > 0)
        {
            pjm1 = (int)GetSource().cpgj()[blockIndex - 1];
        }

        GetCoeffs()[0] = ByteOrderConverter2.TestBit(pjm0, 12);
        GetCoeffs()[1] = ByteOrderConverter2.TestBit(pjm0, 13);
        GetCoeffs()[2] = ByteOrderConverter2.TestBit(pjm0, 14);
        GetCoeffs()[3] = ByteOrderConverter2.TestBit(pjm0, 15);
        GetCoeffs()[4] = ByteOrderConverter2.TestBit(pjm0, 18);
        GetCoeffs()[5] = ByteOrderConverter2.TestBit(pjm0, 19);
        GetCoeffs()[6] = ByteOrderConverter2.TestBit(pjm0, 22);
        GetCoeffs()[7] = ByteOrderConverter2.TestBit(pjm0, 23);
        GetCoeffs()[8] = ByteOrderConverter2.TestBit(pjm0, 24);
        GetCounts()[0] = ByteOrderConverter2.TestBit(pjm1, 3);
        GetCounts()[1] = ByteOrderConverter2.TestBit(pjm1, 7);
        GetCounts()[2] = ByteOrderConverter2.TestBit(pjm1, 11);
        GetCounts()[3] = ByteOrderConverter2.TestBit(pjm1, 15);
        GetCounts()[4] = ByteOrderConverter2.TestBit(pjm1, 17);
        GetCounts()[5] = ByteOrderConverter2.TestBit(pjm1, 19);
        GetCounts()[6] = ByteOrderConverter2.TestBit(pjm1, 21);
        GetCounts()[7] = ByteOrderConverter2.TestBit(pjm1, 23);
    }

    /// <summary>
    /// Returns 0 when delay is 0. Otherwise it returns offsetBase plus delay scaled by the share of
    /// blocks already done, and plain offsetBase once none remain. For example, total 100,
    /// remaining 75 and delay 40 give offsetBase + 40*25/100 = offsetBase + 10. When total is 0,
    /// remaining is also 0, so the division is never reached.
    /// </summary>
    public int ComputeOffset(int delay)
    {
        if (delay != 0)
        {
            int tx0 = total - remaining;
            if (remaining > 0)
            {
                return offsetBase + ((delay * tx0) / total);
            }

            return offsetBase;
        }

        return 0;
    }

    /// <summary>
    /// If the current block's cpgf() entry reports 1, the block's cpgj() word and counts[8] are
    /// both cleared.
    /// </summary>
    public void ClearFlags()
    {
        if (GetSource().cpgf()[GetAuxPos()].__n29a3940551500a5470d83f72() == 1)
        {
            GetSource().cpgj()[blockIndex] = (long)(0);
            GetCounts()[8] = 0;
            return;
        }

        // Otherwise only bit 24 is kept (16777216 is 1 << 24), the bit where PackCoefficients
        // stores coeffs[8].
        GetSource().cpgj()[blockIndex] &= 16777216L;
        return;
    }

    /// <summary>
    /// Handles one step of a 16-step walk over the block and returns false after the last step,
    /// when state reaches 16. PrepareContext must run first so that state and outputPos start at 0
    /// and MaskTable[0].
    /// </summary>
    public bool DecodeRow(int elt)
    {
        int ux0 = GetLineOffset() + elt + CodecTables.IndexMap[GetState()];
        for (int n = 0; n <= 3; n++)
        {
            // The four bytes before outputPos get row 3 (offset 96 = 3 * 32) of the 4-byte group
            // at ux0 in ctxC's 32-byte-stride layout.
            GetOutput()[GetOutputPos() - 4 + n] = GetCtxC()[ux0 + n + 96];
        }

        // On states where state & 3 is not 3, the next three bytes get column 3 of rows 2, 1 and 0
        // of that group. On every fourth state, the four bytes after outputPos are moved down onto
        // it instead.
        if ((GetState() & 3) != 3)
        {
            for (int n = 0; n <= 2; n++)
            {
                GetOutput()[GetOutputPos() + n] = GetCtxC()[ux0 + 3 + (2 - n) * 32];
            }
        }
        else
        {
            for (int n = 0; n <= 3; n++)
            {
                GetOutput()[GetOutputPos() + n] = GetOutput()[GetOutputPos() + n + 4];
            }
        }

        // MaskTable gives the output position for the next step; it is only read for states below
        // 16.
        int newElt = GetState() + 1;
        SetState(newElt);
        if (GetState() == 16)
        {
            return false;
        }

        SetOutputPos(CodecTables.MaskTable[GetState()]);
        return true;
    }

    /// <summary>
    /// Saves this block's edges for its neighbours. The right column goes into ctxB for the next
    /// block in the row, which is skipped on the last column. The bottom row goes into ctxA and
    /// auxBuffer for the block below, which is skipped on the last block row.
    /// </summary>
    public void CopyEdges()
    {
        int wk0 = GetMidOffset();
        int wk1 = GetMidOffset() + 16;
        if (GetColIndex() < GetSource().cpfx() - 1)
        {
            for (int i = 0; i < 16; i++)
            {
                // Takes column 15 of the 16-wide block and column 7 of each 8-wide block, one byte
                // per 32-byte row.
                GetCtxB()[GetBlockY() + i] = GetCtxC()[wk0 + 15 + (i * 32)];
            }

            for (int i = 0; i < 8; i++)
            {
                GetCtxB()[GetBaseIndex() + i] = GetCtxC()[wk1 + 7 + (i * 32)];
                GetCtxB()[altBaseIndex + i] = GetCtxC()[wk1 + 15 + (i * 32)];
            }

            // The corner bytes take the old row-above values before the copies below replace them
            // with this block's bottom row, so this order matters.
            GetCtxB()[GetBlockY() - 1] = GetCtxA()[GetCtxPos() + 15];
            GetCtxB()[GetBaseIndex() - 1] = GetAuxBuffer()[GetRowIndex() + 7];
            GetCtxB()[altBaseIndex - 1] = GetAuxBuffer()[GetRowIndex() + 8 + 7];
        }

        if (GetBlockX() < GetSource().cpfz() - 1)
        {
            // Row 15 starts at offset 480 (15 * 32) of the 16-wide block and row 7 at 224 (7 *
            // 32); the 16 bytes copied from wk1 cover both 8-wide blocks.
            Array.Copy(GetCtxC(), wk0 + 480, GetCtxA(), GetCtxPos(), 16);
            Array.Copy(GetCtxC(), wk1 + 224, GetAuxBuffer(), GetRowIndex(), 16);
        }
    }

    public void SetTotal(int totalblocks)
    {
        total = totalblocks;
        remaining = totalblocks;
    }

    /// <summary>
    /// Writes letr into a 4x4 area of cpgh() starting at auxLen, advancing by the row stride cpgb()
    /// per row, then marks the block's cpgf() entry with 1.
    /// </summary>
    public void FillBlock(byte letr)
    {
        int bbw0 = GetAuxLen();
        for (int i = 0; i < 4; i++)
        {
            MathUtil.Fill(GetSource().cpgh(), letr, false, bbw0, 4);
            bbw0 += GetSource().cpgb();
        }

        GetSource().cpgf()[GetAuxPos()].__ne5b67a3c0e802cedbc61fbb2(1);
    }

    /// <summary>
    /// Moves four bytes per row between cpgh() at auxLen (stride cpgb()) and letr at offsets 0, 4,
    /// 8 and 12, then marks the block's cpgf() entry with 0.
    /// </summary>
    public void ReadBlock(byte[] letr)
    {
        int bbb0 = 0;
        int bbb1 = GetAuxLen();
        for (int i = 4; i > 0; i--)
        {
            ByteOrderConverter2.CopyFourBytes(GetSource().cpgh(), letr, bbb1, bbb0);
            bbb1 += GetSource().cpgb();
            bbb0 += 4;
        }

        GetSource().cpgf()[GetAuxPos()].__ne5b67a3c0e802cedbc61fbb2(0);
    }

    public void SetBlockValue(int shared)
    {
        GetSource().cpgf()[GetAuxPos()].__n6e5c948ef7ab6c1b613607c9(shared);
    }

    /// <summary>
    /// Starts block row groupno: resets the column counters, points ctxA and auxBuffer at the
    /// source's shared row arrays and resets the left edges.
    /// </summary>
    public void InitBlock(int groupno)
    {
        SetColIndex(0);
        SetBlockX(groupno);
        // Subtraction binds tighter than &, so this is groupno & (cpgd() - 1), which wraps groupno
        // when cpgd() is a power of two; with cpgd() of 4, row 5 uses entry 1.
        SetContext(GetSource().cpha()[groupno & GetSource().cpgd() - 1]);

        // Each block row covers four rows of stride cpgb(), and the extra cpgb() + 1 starts the
        // area one row down and one byte in. For example, row 2 with stride 100 starts at 2*4*100
        // + 1 + 100 = 901.
        SetAuxLen(groupno * 4 * GetSource().cpgb() + 1 + GetSource().cpgb());
        blockIndex = 0;
        // cpgf() has one entry per block, so each row starts cpfx() entries after the previous
        // one.
        SetAuxPos(groupno * GetSource().cpfx());
        SetCtxA(GetSource().cpgl());
        SetAuxBuffer(GetSource().cpgn());
        SetCtxPos(0);
        SetRowIndex(0);
        ResetEdges();
    }

    public void SetDirtyFlag(bool defer)
    {
        GetSource().cpgf()[GetAuxPos()].__n9b8004f1c41c84ac3211b20a(defer);
    }

    /// <summary>
    /// Builds the 37-byte output for the current block and loads its flag bits. It must run before
    /// the DecodeRow loop, since it resets state and outputPos.
    /// </summary>
    public void PrepareContext()
    {
        SetState(0);
        SetOutputPos(CodecTables.MaskTable[0]);

        for (int n = 0; n < 17; n++)
        {
            // Copies the left column bottom to top: n = 0 reads row 15, and n = 16 reads the
            // corner byte at blockY - 1 into output[16].
            GetOutput()[n] = GetCtxB()[GetBlockY() + 15 - n];
        }

        for (int n = 0; n < 16; n++)
        {
            GetOutput()[17 + n] = GetCtxA()[GetCtxPos() + n];
        }

        // The four bytes past the top row come from the next column's entry in ctxA. The last
        // column has none, so output[32], the last top byte, is repeated.
        if (GetColIndex() < GetSource().cpfx() - 1)
        {
            for (int n = 16; n < 20; n++)
            {
                GetOutput()[17 + n] = GetCtxA()[GetCtxPos() + n];
            }
        }
        else
        {
            for (int n = 16; n < 20; n++)
            {
                GetOutput()[17 + n] = GetOutput()[32];
            }
        }

        LoadCoefficients();
    }

    /// <summary>
    /// Copies ty rows of tx bytes from data, whose rows are 32 bytes apart, into row, whose rows
    /// are len apart; a zero or negative ty copies nothing.
    /// </summary>
    private void WriteBlockRows(byte[] data, int rrp0, IList<byte> row, int dli0, int len, int tx, int ty)
    {
        while (ty-- > 0)
        {
            ArrayUtils.CopyElements(data, rrp0, row, dli0, tx);
            dli0 += len;
            rrp0 += 0x20;
        }
    }

    /// <summary>
    /// Each of the first tx rows takes len bytes from row (stride dwi0) into data (stride 32); when
    /// len &lt; s, the row's last byte is repeated up to s. Rows tx to s-1 then copy the row above.
    /// For example, with len 5, s 8 and tx 3, bytes 5-7 repeat byte 4 and rows 3-7 repeat row 2.
    /// </summary>
    private void ReadBlockRows(IList<byte> row, int rrp0, int dwi0, byte[] data, int dli0, int len, int tx, int s)
    {
        int y = 0;
        for (; y < tx; y++)
        {
            ArrayUtils.CopyElements(row, rrp0, data, dli0, len);
            if (len < s)
            {
                FillRange(data, dli0 + len, data[dli0 + len - 1], s - len);
            }

            dli0 += 0x20;
            rrp0 += dwi0;
        }

        y = tx;
        for (; y < s; y++)
        {
            Array.Copy(data, dli0 - 0x20, data, dli0, s);
            dli0 += 0x20;
        }
    }

    private void FillRange(IList<byte> w, int idx, byte val, int len)
    {
        for (int i = 0; i < len; i++)
        {
            w[idx + i] = val;
        }
    }

    /// <summary>
    /// Gathers dY bytes from row, one every dwi0 positions, into h from dli0, then repeats the last
    /// gathered byte up to s entries.
    /// </summary>
    private void ReadColumn(IList<byte> row, int rrp0, int dwi0, byte[] h, int dli0, int dY, int s)
    {
        int x = 0;
        for (; x < dY; x++)
        {
            h[dli0 + x] = row[rrp0];
            rrp0 += dwi0;
        }

        for (; x < s; x++)
        {
            h[dli0 + x] = h[dli0 + dY - 1];
        }

        return;
    }

    /// <summary>
    /// Resets the left-edge context for a block row: all left columns become 129, and the corner
    /// bytes become 0x7F on the first block row or 0x81 on later ones.
    /// </summary>
    private void ResetEdges()
    {
        byte s = GetBlockX() <= 0 ? (byte)0x7F : (byte)0x81;
        GetCtxB()[altBaseIndex - 1] = s;
        GetCtxB()[GetBaseIndex() - 1] = s;
        // A blockY of 0 would put this corner at index -1, so it is only written when blockY is
        // positive.
        if (GetBlockY() > 0)
        {
            GetCtxB()[GetBlockY() - 1] = s;
        }

        MathUtil.Fill<byte>(GetCtxB(), 129, false, GetBlockY(), 16);
        MathUtil.Fill<byte>(GetCtxB(), 129, false, GetBaseIndex(), 8);
        MathUtil.Fill<byte>(GetCtxB(), 129, false, altBaseIndex, 8);
        GetCounts()[8] = 0;
    }

    /// <summary>
    /// Sets the first 2 * cpfx() * 16 bytes of cpgl() to 0x7F and zeroes every cpgj() word.
    /// </summary>
    private void ClearRowState()
    {
        int ibaThread = GetSource().cpfx() * 16;
        MathUtil.Fill<byte>(GetSource().cpgl(), 0x7F, false, 0, 2 * ibaThread);
        MathUtil.Fill(GetSource().cpgj(), 0);
    }

    /// <summary>
    /// InitBlock runs first so that the per-row positions are set. ClearRowState then resets the
    /// shared arrays, total becomes cpfx() * cpfz() blocks, and the four long buffers are zeroed.
    /// </summary>
    private void Initialize()
    {
        InitBlock(0);
        SetTotal(GetSource().cpfx() * GetSource().cpfz());
        ClearRowState();
        ResetEdges();
        for (int n = 0; n < 4; n++)
        {
            MathUtil.Fill(GetBuffers()[n], 0);
        }

        SetDirty(false);
    }
}
