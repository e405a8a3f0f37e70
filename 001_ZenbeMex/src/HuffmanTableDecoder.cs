/*
 * Checks a ChunkSettings object and builds the decoder's tables from it, keeping a reference to
 * that same settings object. The max-code table is always allocated. A code table is sized by the
 * threshold when one is set. A prefix table is added in optimized mode. Problems are passed to the
 * settings' ReportError rather than thrown here.
 */
using System;
using System.Diagnostics;

internal sealed partial class HuffmanTableDecoder : IConfigurable
{
    #region Fields

    private DecoderMode mode;
    private bool enabled;
    private ChunkSettings settings;
    private byte[][] codes;
    private int codeCount;
    private ushort[][] maxCodes;
    private bool maxCodesSet;
    private short[] prefixes;
    private bool prefixesAllocated;
    private int[] registers;
    #endregion

    public HuffmanTableDecoder(ChunkSettings core)
    {
        settings = core;
        // A level other than 3 is reported. If ReportError returns, construction goes on with the
        // same setup.
        if (core.Level != 3)
        {
            core.ReportError(ErrorCode4.UnsupportedLevel);
        }

        // This table is always 32 rows of 2048 entries, 65,536 ushorts in all, and maxCodesSet
        // then marks it as present.
        maxCodes = new ushort[32][];
        for (int i = 0; i < 32; ++i)
        {
            maxCodes[i] = new ushort[2048];
        }

        maxCodesSet = true;

        if (core.HasThreshold)
        {
            int f = core.Threshold;
            // A threshold outside 8 to 256 is reported with the bound it broke. The code table is
            // still built with the value as given.
            if (f < 8)
            {
                core.ReportError(ErrorCode4.ThresholdTooSmall, 8);
            }

            if (f > 256)
            {
                core.ReportError(ErrorCode4.ThresholdTooLarge, 256);
            }

            codes = ContextBase5.CreateTable(f, 3);
            codeCount = f;
        }

        // Any mode other than None becomes Optimized, and the change is written into the caller's
        // settings object. So the next check passes for every starting mode except None.
        if (core.Mode != StreamMode2.None)
        {
            core.Mode = StreamMode2.Optimized;
        }

        if (core.Mode == StreamMode2.Optimized)
        {
            // Three shorts per entry for TableSize plus two, so TableSize 10 gives 36. The array
            // exists before InitializePrefixes is called.
            prefixes = new short[(core.TableSize + 2) * 3];
            this.InitializePrefixes();
        }
    }

    #region Nested types

    private struct DecoderState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Index;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Length;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Offset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Bits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Mask;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Shift;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Extra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public long Total;
    }

    #endregion
}
