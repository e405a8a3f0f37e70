using System;
using ZenviNor.CadExceptions;

/// <summary>
/// Decodes prediction errors and run lengths of compressed image rows.
/// </summary>
internal sealed class EntropyCodec : ContextRowCodec
{
    /// <summary>
    /// Defines the code tables, one for each shift value.
    /// </summary>
    private static CodeTable[] codeTables = new CodeTable[]
{
            BuildCodeTable(0),
            BuildCodeTable(1),
            BuildCodeTable(2),
            BuildCodeTable(3),
            BuildCodeTable(4),
            BuildCodeTable(5),
            BuildCodeTable(6),
            BuildCodeTable(7),
            BuildCodeTable(8),
            BuildCodeTable(9),
            BuildCodeTable(10),
            BuildCodeTable(11),
            BuildCodeTable(12),
            BuildCodeTable(13),
            BuildCodeTable(14),
            BuildCodeTable(15),
};

    /// <summary>
    /// The Decode.
    /// </summary>
    /// <param name="compcode">The comp code.</param>
    /// <param name="length">The length.</param>
    /// <param name="cnt">The count.</param>
    /// <returns>The <see cref="int"/>.</returns>
    protected override int ResolveSymbol(int compcode, int length, int cnt)
    {
        int outcode;
        // Sign mask is all ones for a negative context and zero otherwise, so the XOR below folds
        // negative contexts onto their mirror.
        int sign = IntMath.GetSignMask(compcode);
        AdaptiveRiceModel pos = riceModels[ComputeXorDelta(compcode, sign)];

        int prediction = pos.ComputeShift();

        // The prediction is corrected with the context bias, flipped by the same sign so mirrored
        // contexts share statistics.
        int idx = GetCodingState().CorrectPrediction(cnt + ComputeXorDelta(pos.GetLevel(), sign));

        // A byte lookup resolves short codes in one step; a zero length means the code is longer
        // than eight bits and is read bit by bit.
        CodeEntry tagm = codeTables[prediction].Find(bitReader.PeekByte());
        if (tagm.GetLength() != 0)
        {
            bitReader.Consume(tagm.GetLength());
            outcode = tagm.GetCode();
        }
        else
        {
            outcode = UnmapError(DecodeValue(prediction, GetCodingState().GetLimit(), GetCodingState().GetQuantizedBits()));
            // Errors beyond the 16-bit range can only come from corrupt input and stop decoding.
            if (Math.Abs(outcode) > 65535)
            {
                throw new FrameworkException(ResourceStrings2.GetString(-923679544));
            }
        }

        if (prediction == 0)
        {
            outcode ^= pos.ComputeCode(GetCodingState().GetNear());
        }

        pos.Update(outcode, GetCodingState().GetNear(), GetCodingState().GetResetThreshold());

        // The error is flipped back to the real sign only after the model update, which works in
        // the folded domain.
        outcode = ComputeXorDelta(outcode, sign);
        return GetCodingState().ComputeReconstructed(idx, outcode);
    }

    /// <summary>
    /// Decodes a run in a single row.
    /// </summary>
    /// <param name="prediction">The prediction.</param>
    /// <param name="colorEntries">The colorEntries.</param>
    /// <param name="col">The col.</param>
    /// <returns>The <see cref="int"/>.</returns>
    protected override int DecodeRun(int prediction, byte[] colorEntries, int col)
    {
        byte jik = colorEntries[GetCurrRowOffset() + col - 1];
        // A run may not pass the end of the row, so its length is capped at the remaining columns.
        int cnt = DecodeRunLength(frameInfo.GetLineWidths()[prediction] - col);
        for (int i = 0; i < cnt; i++)
        {
            colorEntries[GetCurrRowOffset() + col + i] = jik;
        }

        int t = col + cnt;
        // A run reaching the row end has no interruption sample, so only the run itself is
        // counted.
        if (t == frameInfo.GetLineWidths()[prediction])
        {
            return t - col;
        }

        // The sample that breaks the run is predicted from the one above it in the previous row.
        byte pik = colorEntries[GetPrevRowOffset() + t];
        colorEntries[GetCurrRowOffset() + t] = DecodeRunInterruption(jik, pik);
        DecreaseLevel();

        // One is added for the interruption sample written after the run.
        return t - col + 1;
    }

    /// <summary>
    /// Decodes a run across the rows of all components.
    /// </summary>
    /// <param name="colorEntries">The colorEntries .</param>
    /// <param name="col">The col.</param>
    /// <returns>The <see cref="int"/>.</returns>
    protected override int DecodeRun(byte[][] colorEntries, int col)
    {
        int t;
        // One run length is shared by all components; each is filled with its own left neighbour.
        int cnt = DecodeRunLength(frameInfo.GetWidth() - col);
        for (int line = 0; line < frameInfo.GetComponentCount(); line++)
        {
            byte[] entryArray = colorEntries[line];
            byte jik = entryArray[GetCurrRowOffset() + col - 1];

            for (int i = 0; i < cnt; i++)
            {
                entryArray[GetCurrRowOffset() + col + i] = jik;
            }
        }

        t = col + cnt;
        if (t == frameInfo.GetWidth())
        {
            return t - col;
        }

        // Each component gets its own interruption sample, but the run level drops only once.
        for (int line = 0; line < frameInfo.GetComponentCount(); line++)
        {
            byte[] entryArray = colorEntries[line];
            byte jik = entryArray[GetCurrRowOffset() + col - 1];
            byte pik = entryArray[GetPrevRowOffset() + t];

            entryArray[GetCurrRowOffset() + t] = DecodeRunInterruption(jik, pik);
        }

        DecreaseLevel();

        return t - col + 1;
    }

    /// <summary>
    /// Maps a non-negative code back to a signed error value.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private static int UnmapError(int val)
    {
        // Even codes map to non-negative and odd to negative values: 0→0, 1→-1, 2→1, 3→-2.
        return ((val << 31) >> 31) ^ (val >> 1);
    }

    /// <summary>
    /// Builds the lookup table for the given shift.
    /// </summary>
    /// <param name="lb">The lb.</param>
    /// <returns>The <see cref="CodeTable"/>.</returns>
    private static CodeTable BuildCodeTable(int lb)
    {
        CodeTable tags = new CodeTable();
        short prefix;
        int shift, code;
        // Entries are added for 0, 1, 2, … until a code no longer fits in eight bits, then for -1,
        // -2, …; both loops end once the length exceeds eight.
        for (prefix = 0; ; ++prefix)
        {
            int k = ContextRowCodec.MixBits(prefix);
            ComputeGolombCode(lb, k, out shift, out code);

            if (shift > 8)
            {
                break;
            }

            CodeEntry tagm = new CodeEntry(prefix, shift);
            tags.Add((byte)code, tagm);
        }

        for (prefix = -1; ; --prefix)
        {
            int k = ContextRowCodec.MixBits(prefix);
            ComputeGolombCode(lb, k, out shift, out code);
            if (shift > 8)
            {
                break;
            }

            CodeEntry tagm = new CodeEntry(prefix, shift);
            tags.Add((byte)code, tagm);
        }

        return tags;
    }

    /// <summary>
    /// Computes the code and its bit length for a value.
    /// </summary>
    /// <param name="lb">The lb.</param>
    /// <param name="v">The v.</param>
    /// <param name="shift">The shift.</param>
    /// <param name="code">The code.</param>
    private static void ComputeGolombCode(int lb, int v, out int shift, out int code)
    {
        int m = v >> lb;

        // Unary part of m zeros plus a stop bit plus lb low bits. With lb 2 and v 5: m 1, length
        // 4, code 0b101.
        shift = m + lb + 1;
        code = (1 << lb) | (v & ((1 << lb) - 1));
    }

    /// <summary>
    /// Decodes the sample that ends a run.
    /// </summary>
    /// <param name="colorEntry">The colorEntry.</param>
    /// <param name="prediction">The prediction.</param>
    /// <returns>The <see cref="byte"/>.</returns>
    private byte DecodeRunInterruption(int colorEntry, int prediction)
    {
        int val;

        // In indexed mode, or when the neighbours differ by more than the near limit, the error is
        // taken relative to the upper sample, with its sign set by which neighbour is larger.
        if ((frameInfo.GetCodecMode() == CodecMode.Indexed) || (Math.Abs(colorEntry - prediction) > GetCodingState().GetNear()))
        {
            val = DecodeRunInterruptionError(runContexts[0]);

            return (byte)GetCodingState().ComputeReconstructed(prediction, val * IntMath.GetSignum(prediction - colorEntry));
        }
        else
        {
            val = DecodeRunInterruptionError(runContexts[1]);

            return (byte)GetCodingState().ComputeReconstructed(colorEntry, val);
        }
    }

    /// <summary>
    /// Decodes the error of a run interruption sample.
    /// </summary>
    /// <param name="alg">The alg.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private int DecodeRunInterruptionError(ContextModel alg)
    {
        int prefix = alg.ComputeShift();

        // The escape limit is reduced by the current run order plus one, which was already spent
        // on the run bits.
        int num = DecodeValue(prefix, GetCodingState().GetLimit() - runOrders[GetLevelIndex()] - 1, GetCodingState().GetQuantizedBits());

        int val = alg.ResolveSign(num + alg.GetStep(), prefix);

        alg.Update(val, num);

        return val;
    }

    /// <summary>
    /// Reads a coded value.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="clen">The clen.</param>
    /// <param name="blen">The blen.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private int DecodeValue(int prefix, int clen, int blen)
    {
        int v;

        v = bitReader.ReadLength();

        // A prefix this long is an escape: the value follows as a fixed-width field, plus one
        // since zero cannot occur there.
        if (v >= (clen - (blen + 1)))
        {
            return bitReader.ReadBits(blen) + 1;
        }
        else
        {
            if (prefix == 0)
            {
                return v;
            }
            else
            {
                return (v << prefix) + bitReader.ReadBits(prefix);
            }
        }
    }

    /// <summary>
    /// Reads the length of a run.
    /// </summary>
    /// <param name="num">The number.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private int DecodeRunLength(int num)
    {
        int i = 0;
        // Each set bit adds a full block of 2^order samples, capped at what is left of the row; a
        // full block raises the order.
        while (bitReader.ReadBit())
        {
            int currentyield = Math.Min(1 << runOrders[GetLevelIndex()], num - i);
            i += currentyield;

            if (currentyield == (1 << runOrders[GetLevelIndex()]))
            {
                IncreaseLevel();
            }

            if (i == num)
            {
                break;
            }
        }

        // A run ending before the row end is followed by a zero bit and the remainder in order
        // bits.
        if (i != num)
        {
            i += runOrders[GetLevelIndex()] > 0 ? bitReader.ReadBits(runOrders[GetLevelIndex()]) : 0;
        }

        // A remainder beyond the row end can only come from corrupt data.
        if (i > num)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923679544));
        }

        return i;
    }

    /// <summary>
    /// Defines the <see cref="CodeEntry" />.
    /// </summary>
    internal struct CodeEntry
    {
        /// <summary>
        /// Defines the code.
        /// </summary>
        private int code;

        /// <summary>
        /// Defines the length.
        /// </summary>
        private int length;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeEntry"/> struct.
        /// </summary>
        /// <param name="tc">The tc.</param>
        /// <param name="tl">The tl.</param>
        public CodeEntry(int tc, int tl)
        {
            code = tc;
            length = tl;
        }

        /// <summary>
        /// The code.
        /// </summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetCode() { return code; }

        /// <summary>
        /// The len.
        /// </summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetLength() { return length; }
    }

    /// <summary>
    /// Defines the <see cref="CodeTable" />.
    /// </summary>
    internal sealed class CodeTable
    {
        /// <summary>
        /// Defines the entries.
        /// </summary>
        private readonly CodeEntry[] entries;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeTable"/> class.
        /// </summary>
        public CodeTable()
        {
            entries = new CodeEntry[256];
        }

        /// <summary>
        /// Adds an entry for all bytes that start with the given code.
        /// </summary>
        /// <param name="v">The v.</param>
        /// <param name="m">The m.</param>
        public void Add(byte v, CodeEntry m)
        {
            // The code fills the top bits of the byte, so every byte with that prefix
            // (2^(8-length) of them) maps to the same entry.
            for (int i = 0; i < (1 << (8 - m.GetLength())); i++)
            {
                int j = (v << (8 - m.GetLength())) + i;

                entries[j] = m;
            }
        }

        /// <summary>
        /// Finds the entry for a byte.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns>The <see cref="CodeEntry"/>.</returns>
        public CodeEntry Find(int prefix)
        {
            return entries[prefix];
        }
    }
}
