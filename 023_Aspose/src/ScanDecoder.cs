/// <summary>
/// Decodes lossless JPEG regular-mode samples and run-mode runs from the bit reader in dtk. Regular
/// mode first tries the 256-entry table for parameter l, which resolves codes of up to eight bits
/// in one step, and otherwise falls back to ReadGolomb. The value is zig-zag decoded before it is
/// passed to dziFd. Run mode copies the left sample along the run, then decodes one interruption
/// sample unless the run reached the end of the row.
/// </summary>
internal sealed class ScanDecoder : BlockDecoder {
    public ScanDecoder(ColumnInfo decompressedData, EncoderState shape, IByteSource octetOffset) : base(decompressedData, shape, octetOffset) {}

    /// <summary>
    /// There is one table per parameter from 0 to 15, built once; l must stay within that range or
    /// the index throws.
    /// </summary>
    private static CodeTable[] codeTables = {
        CreateCodeTable(0),
        CreateCodeTable(1),
        CreateCodeTable(2),
        CreateCodeTable(3),
        CreateCodeTable(4),
        CreateCodeTable(5),
        CreateCodeTable(6),
        CreateCodeTable(7),
        CreateCodeTable(8),
        CreateCodeTable(9),
        CreateCodeTable(10),
        CreateCodeTable(11),
        CreateCodeTable(12),
        CreateCodeTable(13),
        CreateCodeTable(14),
        CreateCodeTable(15),
    };

    protected override int DecodeMatch(int quad, int y, int idx) {
        var currentClass = BitMath3.d(quad);
        oB qd = dtm[BlockDecoder.d(quad, currentClass)];
        var l = qd.v();
        var outputOffset = d().dziFc(idx + BlockDecoder.d(qd.d(), currentClass));
        CodeEntry ds;
        int color;
        
        // A table entry of length 0 means the code is longer than eight bits, so ReadGolomb reads
        // it instead.
        if (((ds = codeTables[l].Lookup(((ReadCounter)dtk).v()))).Length() == 0) {
            color = ZigZagDecode(ReadGolomb(l, this.d().B(), this.d().t()));
            // Magnitudes above 0xFFFF are rejected with DocumentStateException.
            if (System.Math.Abs(color) > 0xFFFF) {
                throw new DocumentStateException(ResourceCache.Lookup(596829485));
            }
        }
        else {
            ((ReadCounter)dtk).kre(ds.Length());
            color = ds.Symbol();
        }

        if (l == 0) {
            color ^= qd.d(this.d().c());
        }

        qd.d(color, this.d().c(), this.d().b());
        color = BlockDecoder.d(color, currentClass);
        
        return d().dziFd(outputOffset, color);
    }

    protected override int DecodeRunLength(int quad, IRowBuffer line, int idx) {
        var prev = line[c() + idx - 1];
        var l = ReadRunLength(dtl.GetLumaSamples()[quad] - idx);
        int i;
        
        for (i = 0; i < l; i++) {
            line[c() + idx + i] = prev;
        }

        var n = idx + l;
        // A run that reaches the end of the row has no interruption sample. With idx 10 and an end
        // of 16, a run of 6 returns 6, while a run of 3 writes 10 to 12, decodes 13 and returns 4.
        if (n == dtl.GetLumaSamples()[quad]) {
            return n - idx;
        }

        var up = line[v() + n];
        line[c() + n] = DecodeRunInterruption(prev, up);
        t();
        return n - idx + 1;
    }

    protected override int DecodeRows(byte[][] lines, int idx) {
        int i, j, m, n;
        // All components share one run length, and each component line repeats its own left
        // sample.
        var len = ReadRunLength(dtl.GetWidth() - idx);

        for (i = 0; i < dtl.GetComponentCount(); i++) {
            var line = lines[i];
            var prev = line[c() + idx - 1];
            for (j = 0; j < len; j++) {
                line[c() + idx + j] = prev;
            }
        }

        m = idx + len;
        if (m == dtl.GetWidth()) {
            return m - idx;
        }

        for (n = 0; n < dtl.GetComponentCount(); n++) {
            var line = lines[n];
            var left = line[c() + idx - 1];
            var up = line[v() + m];
                
            line[c() + m] = (byte)DecodeRunInterruption(left, up);
        }

        t();
        return m - idx + 1;
    }

    private static int ZigZagDecode(int value)
    {
        // Even values map to non-negative numbers and odd values to negative ones: 0, 1, 2, 3 give
        // 0, -1, 1, -2.
        return ((value << 31) >> 31) ^ (value >> 1);
    }

    private static CodeTable CreateCodeTable(int k)
    {
        var a = new CodeTable();
        var positive = 0;
        while (true)
        {
            var s2 = BlockDecoder.kiq(positive);
            // Entries are added for 0, 1, 2 and so on, then for -1, -2 and so on; each direction
            // stops at its first code longer than eight bits.
            ComputeCode(k, s2, out int n, out int n2);
            if (n > 8)
            {
                break;
            }

            var ds = new CodeEntry(positive, n);
            a.Add((byte)n2, ds);
            positive++;
        }

        var negative = -1;
        while (true)
        {
            var s2 = BlockDecoder.kiq(negative);
            ComputeCode(k, s2, out int n, out int n2);
            if (n > 8)
            {
                break;
            }

            var ds = new CodeEntry(negative, n);
            a.Add((byte)n2, ds);
            negative--;
        }

        return a;
    }

    private static void ComputeCode(int k, int value, out int length, out int code)
    {
        // The code is value >> k zeros, then a one, then the low k bits; for k 2 and value 5 the
        // length is 4 and the code is 0101.
        int num = (value >> k);
        length = num + k + 1;
        code = (1 << k) | (value & ((1 << k) - 1));
    }

    private int DecodeRunInterruption(int left, int above)
    {
        if (dtl.GetTable() == (HuffmanTable2)2 || System.Math.Abs(left - above) > this.d().c()) {
            var n = this.DecodeInterruptionError(dtn[0]);
            return this.d().dziFd(above, n * BitMath3.v(above - left));
        }

        var n2 = this.DecodeInterruptionError(dtn[1]);
        return this.d().dziFd(left, n2);
    }

    private int DecodeInterruptionError(SymbolSource context)
    {
        var n = context.v();
        var n2 = this.ReadGolomb(n, this.d().B() - dtj[kim()] - 1, this.d().t());
        var n3 = context.iwl(n2 + context.d(), n);
        context.d(n3, n2);
        return n3;
    }

    private int ReadGolomb(int k, int limit, int bits)
    {
        var num = ((ReadCounter)dtk).c();
        // At or above the escape threshold, bits raw bits plus one are returned; with limit 32 and
        // bits 8, the escape starts at 23.
        if (num >= limit - (bits + 1)) {
            return ((ReadCounter)dtk).d(bits) + 1;
        }

        if (k == 0) {
            return num;
        }

        // The prefix gives the high part and k raw bits give the low part, so a prefix of 1 with k
        // 2 and bits 01 gives 5.
        return (num << k) + ((ReadCounter)dtk).d(k);
    }

    private int ReadRunLength(int remaining)
    {
        var n = 0;
        while (((ReadCounter)dtk).krc())
        {
            // While krc() returns true, each step adds 1 << dtj[kim()] samples, clipped to what
            // remains of the row; only a full step calls kip().
            var i = (System.Math.Min(1 << dtj[kim()], remaining - n));
            n += i;
            if (i == 1 << dtj[kim()]) {
                kip();
            }

            if (n == remaining) {
                break;
            }
        }

        // If the row is not complete, dtj[kim()] further bits give the rest of the run.
        if (n != remaining) {
            n += (dtj[kim()] > 0) ? ((ReadCounter)dtk).d(dtj[kim()]) : 0;
        }

        if (n > remaining) {
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        }
        
        return n;
    }

    internal sealed class CodeTable
    {
        private readonly CodeEntry[] entries;

        public CodeTable()
        {
            entries = new CodeEntry[256];
        }

        public void Add(byte code, CodeEntry entry)
        {
            // Every 8-bit index that starts with code is filled, so a 4-bit code 5 fills indices
            // 80 to 95.
            for (int i = 0; i < (1 << (8 - entry.Length())); i++)
            {
                int num = (code << (8 - entry.Length())) + i;
                entries[num] = entry;
            }
        }

        public CodeEntry Lookup(int index) => entries[index];
    }

    internal struct CodeEntry {
        private int symbol;
        private int length;

        public CodeEntry(int symbol, int length) {
            this.symbol = symbol;
            this.length = length;
        }

        public int Symbol() => symbol;
        public int Length() => length;
    }
}
