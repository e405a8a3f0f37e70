/*
 * Encodes byte streams of palette indices with LZW and keeps the dictionary in one int array of
 * fixed-width node blocks. A node's first slot holds its output code, and the slots after it hold
 * offsets to its children, one per index value. ProcessBuffer walks this tree byte by byte. When a
 * byte has no child, it adds a node, emits the prefix's code and restarts from that byte's root,
 * carrying the unfinished prefix across calls in prefixCode. In lossy mode a recursive search may
 * instead follow children whose palette colors are close enough.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.Compressors;
using SelneNo.Multithreading;

/// <summary>
/// Base class for LZW writing.
/// </summary>
internal abstract partial class LzwEncoderBase : LzwCodecBase, IPostProcessor, IAdvancedBufferProcessor, IBufferProcessor
{
    /// <summary>
    /// Result of a dictionary path search.
    /// </summary>
    internal struct MatchResult
    {
        /// <summary>
        /// Node prefix code reached.
        /// </summary>
        public int Code;

        /// <summary>
        /// Buffer position reached.
        /// </summary>
        public int Position;

        /// <summary>
        /// Accumulated color difference.
        /// </summary>
        public ulong Cost;
    }

    /// <summary>
    /// Carried color channel offsets.
    /// </summary>
    internal struct ColorOffset
    {
        /// <summary>
        /// Red channel offset.
        /// </summary>
        public short RedOffset;
        /// <summary>
        /// Green channel offset.
        /// </summary>
        public short GreenOffset;
        /// <summary>
        /// Blue channel offset.
        /// </summary>
        public short BlueOffset;
    }

    #region Private Fields

    /// <summary>
    /// Holds the caller's level times ten, so 0 to 1000 becomes a threshold of 0 to 10000 for the
    /// color differences in FindPath; zero turns the lossy search off.
    /// </summary>
    private readonly int compression;
    private readonly IColorPalette palette;
    /// <summary>
    /// When the dictionary count reaches this value, ProcessBuffer emits a clear code and resets
    /// the table.
    /// </summary>
    private readonly int dictionaryCleanupNodeCount;
    private readonly int colorCodesCount;
    /// <summary>
    /// Width of one node block: a code slot plus one child slot per index value. With 8 bits per
    /// pixel a block spans 257 ints, so the root of index 5 sits at 5 * 257 = 1285.
    /// </summary>
    private readonly int maxCodesWarp;
    /// <summary>
    /// The default -1 matches no byte value, so no index counts as transparent unless the
    /// five-argument constructor sets one.
    /// </summary>
    private readonly int indexedColorTransparentKeyValue = -1;

    private int[] nodes;
    /// <summary>
    /// -1 marks a table that is not yet initialized, and ProcessBuffer throws until the value
    /// changes.
    /// </summary>
    private int dictCodesCount = -1;

    #endregion

    #region Protected Fields
    /// <summary>
    /// Next free node position.
    /// </summary>
    protected int nextCode;
    /// <summary>
    /// Current prefix node position.
    /// </summary>
    protected int prefixCode = -1;

    #endregion

    /// <summary>
    /// Writes a single code.
    /// </summary>
    /// <param name="code">The code.</param>
    protected abstract void EmitCode(int code);

    /// <summary>
    /// LZW constructor for compression mode.
    /// </summary>
    /// <param name="maxDifference">Max difference between 2 colors.</param>
    /// <param name="bitOrder">Compression mode.</param>
    protected LzwEncoderBase(int maxDifference, BitOrder bitOrder) : base(maxDifference, bitOrder)
    {
        this.colorCodesCount = 1 << this.GetBitsPerPixel();
        this.maxCodesWarp = this.colorCodesCount + 1;
        this.dictionaryCleanupNodeCount = this.GetCodeLimit(12);
    }

    /// <summary>
    /// LZW constructor for compression mode.
    /// </summary>
    /// <param name="maxDifference">Max difference between 2 colors.</param>
    /// <param name="bitOrder">Compression mode.</param>
    /// <param name="compression">Compression level.</param>
    /// <param name="palette">Color palette.</param>
    /// <param name="indexedColorTransparentKeyValue">Transparent color index.</param>
    protected LzwEncoderBase(int maxDifference, BitOrder bitOrder, int compression, IColorPalette palette, int indexedColorTransparentKeyValue) : this(maxDifference, bitOrder)
    {
        // Levels outside 0 to 1000 are rejected before this constructor sets its own fields.
        if (compression < 0 || compression > 1000) { throw new ArgumentException("Compression value must be between 0 and 1000."); }
        this.compression = compression * 10;
        this.palette = palette;
        this.indexedColorTransparentKeyValue = indexedColorTransparentKeyValue;
    }

    /// <summary>
    /// Flushes output cache.
    /// </summary>
    public virtual void Process()
    {
        // Resets the dictionary and flushes output without writing the pending prefix; in this
        // class only SetPass emits that code, so it must run first for the last match to reach the
        // output.
        this.ResetTable();
        this.FlushOutput();

        // With prefixCode back at -1, the next ProcessBuffer starts with a clear code.
        this.prefixCode = -1;
    }

    /// <summary>
    /// Ignores the pass number and emits the code of the node where the last buffer stopped, which
    /// needs prefixCode to be a node position rather than -1.
    /// </summary>
    public virtual void SetPass(int pass)
    {
        this.EmitCode(this.nodes[this.prefixCode]);
    }

    public void EmitBuffer(byte[] buffer, int length)
    {
        this.ProcessBuffer(buffer, length);
    }

    /// <summary>
    /// Processes input data buffer.
    /// </summary>
    /// <param name="buffer">Input buffer.</param>
    /// <param name="length">Bytes count to process.</param>
    public virtual void ProcessBuffer(byte[] buffer, int length)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        if (this.dictCodesCount == -1)
            throw new LzwCompressorException("Tesseract C++ not initialized!");

        // A zero or negative length returns before any clear code is written or prefixCode
        // changes.
        if (length <= 0)
        {
            return;
        }

        int pos = 0;
        // This is the first data since construction or Process: emit a clear code, start at the
        // root of the first byte and skip that byte.
        if (this.prefixCode == -1)
        {
            this.EmitCode(this.GetClearCode());
            this.prefixCode = buffer[0] * this.maxCodesWarp;
            pos = 1;
        }

        IInterruptMonitor interruptMonitor = InterruptMonitor.ThreadLocalInstance;
        var nodes = this.nodes;
        var prefix = this.prefixCode;

        #region Conditional compression

        // The color-tolerant search runs only in lossy mode with a nonzero level; otherwise the
        // exact loop below is used.
        if (this.GetMode() == BitOrder.Lossy && this.compression > 0)
        {
            MatchResult match;
            var offsets = new ColorOffset() { RedOffset = 0, GreenOffset = 0, BlueOffset = 0 };
            // Starting one before pos makes the first search begin at pos. Later searches start
            // one past the byte that ended the previous match, because that byte is already the
            // new prefix's root.
            int position = pos - 1;
            while (true)
            {
                match = this.FindPath(buffer, length, position + 1, prefix, 0, offsets);
                position = match.Position;
                // The search reached the end of the buffer, so the matched node stays pending for
                // the next call.
                if (position >= length)
                    break;

                // The byte at the stop position had no acceptable child, so it gets a new child
                // node under the match and then becomes the next root.
                var formerPrefix = buffer[position];
                var checkPrefix = match.Code + formerPrefix + 1;
                var formerNodePos = this.nextCode - checkPrefix;
                nodes[checkPrefix] = formerNodePos;
                nodes[this.nextCode] = this.GetFirstDictionaryCode() + this.dictCodesCount++;
                this.nextCode = (this.colorCodesCount + this.dictCodesCount) * this.maxCodesWarp;

                this.EmitCode(nodes[match.Code]);

                if (this.dictCodesCount > this.GetMaxDictionaryCode())
                {
                    this.HandleFullDictionary();
                }
                else if (this.dictCodesCount == this.dictionaryCleanupNodeCount)
                {
                    this.EmitCode(this.GetClearCode());
                    this.ResetTable();
                }

                prefix = formerPrefix * this.maxCodesWarp;
            }
            prefix = match.Code;
        }
        #endregion
        else
        {
            int next;
            int checkPrefix;
            int node;
            int formerNodePos;

            for (int i = pos; i < length; ++i)
            {
                if (interruptMonitor != null && interruptMonitor.IsInterrupted)
                    throw new OperationInterruptedException(StringTable.GetString(1523010674));

                next = buffer[i];

                // The child slot for byte value next is prefix + next + 1, because slot 0 of each
                // block holds the node's code.
                checkPrefix = prefix + next + 1;
                node = nodes[checkPrefix];

                // A nonzero slot is an offset, and adding it to the slot's position gives the
                // child node's position.
                if (node != 0)
                {
                    prefix = checkPrefix + node;
                    continue;
                }

                // Stores the offset so that checkPrefix + nodes[checkPrefix] equals nextCode. With
                // nextCode 65792 and checkPrefix 1293 (root of 5, plus byte 7, plus 1), the slot
                // gets 64499; nextCode then moves to the block for the next dictionary code.
                formerNodePos = this.nextCode - checkPrefix;
                nodes[checkPrefix] = formerNodePos;
                nodes[this.nextCode] = this.GetFirstDictionaryCode() + this.dictCodesCount++;
                this.nextCode = (this.colorCodesCount + this.dictCodesCount) * this.maxCodesWarp;

                this.EmitCode(nodes[prefix]);

                // If the compression dictionary is full, start over
                if (this.dictCodesCount > this.GetMaxDictionaryCode())
                {
                    this.HandleFullDictionary();
                }
                else if (this.dictCodesCount == this.dictionaryCleanupNodeCount)
                {
                    // Periodically clear the dictionary
                    this.EmitCode(this.GetClearCode());
                    this.ResetTable();
                }

                // The unmatched byte becomes the new prefix at its root node.
                prefix = next * this.maxCodesWarp;
            }
        }

        this.prefixCode = prefix;
    }

    /// <summary>
    /// Finish the row.
    /// </summary>
    public virtual void FinishRow()
    {
        // FinishRow and FinishRows both throw, so this encoder does no row-based finishing.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Finish multiple rows.
    /// </summary>
    /// <param name="count">Row count.</param>
    public virtual void FinishRows(int count)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Resets the compression dictionary.
    /// </summary>
    protected override void ResetTable()
    {
        base.ResetTable();
        this.InitializeNodes();
    }

    #region Private Methods

    #region Compression algortihm methods

    /// <summary>
    /// Calculates pixels difference.
    /// </summary>
    /// <param name="argb1">Base pixel.</param>
    /// <param name="argb2">Compared to base.</param>
    private static uint CalculatePixelsDiffs(int argb1, int argb2, bool argb1IsDuplicate, bool argb2IsDuplicate, ColorOffset sums)
    {
        // Exactly one transparent pixel gives 33554432, which is above the largest threshold of
        // 10000, so that pairing is never accepted; two transparent pixels count as equal.
        if (argb1IsDuplicate != argb2IsDuplicate)
            return 33554432;

        if (argb1IsDuplicate)
            return 0;

        // Channels come from bits 16, 8 and 0 of each ARGB value, and the top byte is ignored.
        var a1 = (argb1 >> 16) & 0xff;
        var b1 = (argb1 >> 8) & 0xff;
        var g1 = (argb1) & 0xff;

        var a2 = (argb2 >> 16) & 0xff;
        var b2 = (argb2 >> 8) & 0xff;
        var g2 = (argb2) & 0xff;

        // The carried offsets are added in full and at half strength, and the smaller squared
        // distance is returned. For example, values 100 and 90 with a carried offset of 4 give 14²
        // = 196 and 12² = 144, so the result is 144.
        var da1 = a1 - a2 + sums.RedOffset;
        var db1 = b1 - b2 + sums.GreenOffset;
        var dg1 = g1 - g2 + sums.BlueOffset;

        var da2 = a1 - a2 + sums.RedOffset / 2;
        var db2 = b1 - b2 + sums.GreenOffset / 2;
        var dg2 = g1 - g2 + sums.BlueOffset / 2;

        uint x1 = (uint)(da1 * da1 + db1 * db1 + dg1 * dg1);

        uint x2 = (uint)(da2 * da2 + db2 * db2 + dg2 * dg2);

        if (x1 >= x2) return x2;
        return x1;
    }

    private static ColorOffset CalculatePixelDiffsSum(int argb1, int argb2, bool argb1IsDuplicate, bool argb2IsDuplicate, ColorOffset sums)
    {
        if (argb1IsDuplicate | argb2IsDuplicate)
            return new ColorOffset() { RedOffset = 0, GreenOffset = 0, BlueOffset = 0 };

        var a1 = (argb1 >> 16) & 0xff;
        var b1 = (argb1 >> 8) & 0xff;
        var g1 = (argb1) & 0xff;

        var a2 = (argb2 >> 16) & 0xff;
        var b2 = (argb2 >> 8) & 0xff;
        var g2 = (argb2) & 0xff;

        // Each new offset is this pixel's difference plus three quarters of the old offset, using
        // integer division; a difference of 10 with a carried 4 gives 10 + 3 = 13.
        return new ColorOffset()
        {
            RedOffset = (short)(a1 - a2 + sums.RedOffset * 3 / 4), GreenOffset = (short)(b1 - b2 + sums.GreenOffset * 3 / 4), BlueOffset = (short)(g1 - g2 + sums.BlueOffset * 3 / 4)
        };
    }

    /// <summary>
    /// Finds the longest dictionary path whose colors stay within the allowed difference.
    /// </summary>
    /// <param name="buffer">Input buffer.</param>
    /// <param name="length">Bytes count to process.</param>
    /// <param name="pos">Current buffer position.</param>
    /// <param name="prefix">Current prefix node position.</param>
    /// <param name="diff">Accumulated difference.</param>
    /// <param name="prevPixelDiffs">Carried channel offsets.</param>
    /// <returns>The best path found.</returns>
    private MatchResult FindPath(byte[] buffer, int length, int pos, int prefix, ulong diff, ColorOffset prevPixelDiffs)
    {
        // Staying at the current node is the fallback, so a search that extends nothing still
        // returns this position and cost.
        var winner = new MatchResult() { Code = prefix, Position = pos, Cost = diff };
        if (pos > length - 1)
            return winner;

        int call = buffer[pos];
        var callArgb = this.palette.GetArgb32Color(call);

        // Every child of the node is tried, not only the exact byte, and j - 1 is the palette
        // index of the child in slot j.
        for (int j = 1; j < this.maxCodesWarp; j++)
        {
            int branch = this.nodes[prefix + j];

            if (branch != 0)
            {
                var next = j - 1;
                var argb = this.palette.GetArgb32Color(next);
                int newPrefix = prefix + j + branch;
                var difference = call == next ? 0 : CalculatePixelsDiffs(callArgb, argb, call == indexedColorTransparentKeyValue, next == indexedColorTransparentKeyValue, prevPixelDiffs);
                if (difference <= this.compression)
                {
                    var pixelDifs = CalculatePixelDiffsSum(callArgb, argb, call == indexedColorTransparentKeyValue, next == indexedColorTransparentKeyValue, prevPixelDiffs);
                    var t = FindPath(buffer, length, pos + 1, newPrefix, diff + difference, pixelDifs);
                    // The deeper match wins by furthest position, and a tie goes to the lower
                    // accumulated cost; when the costs are also equal, the match found first is
                    // kept.
                    if (t.Position > winner.Position || (t.Position == winner.Position && t.Cost < winner.Cost))
                    {
                        winner = t;
                    }
                }
            }
        }

        return winner;
    }

    #endregion

    #endregion
}
