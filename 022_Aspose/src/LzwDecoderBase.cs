/// <summary>
/// Builds an LZW code table from input bytes and emits codes through the abstract EmitCode, keeping
/// the pending sequence between calls so input can arrive in chunks. The table is a flat int array
/// of entries, each taking entryStride ints. The first int holds the entry's code and the rest hold
/// relative links to child entries, one per possible next byte. InitializeCodes must run before
/// DecodeBytes, which emits a clear code on first use, and WriteCurrentCode emits the code still
/// pending at the end. When the bit stream is BitStream.UL and the tolerance is nonzero, palette
/// colors within tolerance may stand in for exact bytes when extending a match.
/// </summary>
internal abstract class LzwDecoderBase : LzwCodeTableBase
{
    /// <summary>
    /// Color tolerance times 10, so 0..10000; 0 turns off approximate matching.
    /// </summary>
    private readonly int tolerance;
    private readonly global::Aspose.PSD.IColorPalette palette;
    private int rootCount;
    /// <summary>
    /// Ints per entry: one code slot plus one link slot per root value, for example 257 for an
    /// 8-bit minimum code size.
    /// </summary>
    private int entryStride;
    private int[] table;
    private int nextEntry;
    private bool started;
    private int currentEntry;
    /// <summary>
    /// Palette index treated as transparent; -1 when there is none.
    /// </summary>
    private readonly int transparentIndex = -1;
    /// <summary>
    /// Stays -1 until ResetTable runs, which lets DecodeBytes detect a missing InitializeCodes
    /// call.
    /// </summary>
    private int addedCodes = -1;

    protected LzwDecoderBase(int codeSize, BitStream bitStream) : base(codeSize, bitStream)
    {
    }

    protected LzwDecoderBase(int codeSize, BitStream bitStream, int colorTolerance, global::Aspose.PSD.IColorPalette colorPalette, int transparentColorIndex) : base(codeSize, bitStream)
    {
        if (colorTolerance < 0 || colorTolerance > 1000)
        {
            throw new global::System.ArgumentException(StringTable.DecodeString(2109576204));
        }
        tolerance = colorTolerance * 10;
        palette = colorPalette;
        transparentIndex = transparentColorIndex;
    }

    public void InitializeCodes()
    {
        SetCurrentCodeSize(GetMinimumCodeSize() + 1);
        rootCount = 1 << GetMinimumCodeSize();
        entryStride = rootCount + 1;
        ResetTable();
        UpdateCodeLimit();
        started = false;
    }

    public virtual void WriteCurrentCode(int code)
    {
        // Emits the code of the entry where the last DecodeBytes call stopped, which flushes the
        // final sequence.
        EmitCode(table[currentEntry]);
    }

    protected abstract void EmitCode(int code);

    public void DecodeBytes(byte[] data, int length)
    {
        if (data == null)
        {
            throw new global::System.ArgumentNullException(StringTable.DecodeString(2109576257));
        }
        if (addedCodes == -1)
        {
            throw new global::Aspose.PSD.CoreExceptions.Compressors.LzwCompressorException(StringTable.DecodeString(2109576268));
        }
        if (length > 0)
        {
            int current;
            int[] entries;
            int index = 0;
            if (!started)
            {
                EmitCode(GetClearCode());
                // The first byte only selects its root entry; nothing is emitted for it until the
                // sequence can no longer be extended.
                currentEntry = data[0] * entryStride;
                index = 1;
                started = true;
            }
            global::Aspose.PSD.Multithreading.InterruptMonitor monitor = global::Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
            entries = table;
            current = currentEntry;
            if (GetBitStream() == BitStream.UL && tolerance > 0)
            {
                ColorError error = new ColorError() { Red = 0, Green = 0, Blue = 0 };
                int position = index - 1;
                PathNode match = FindLongestMatch(data, length, position + 1, current, 0, error);
                position = match.Position;
                while (position < length)
                {
                    int value = data[position];
                    // Adds a child under the matched entry for the byte that broke the match,
                    // storing its offset relative to the slot.
                    int slot = match.Entry + value + 1;
                    entries[slot] = nextEntry - slot;
                    // The new entry gets the next free code, and nextEntry moves to the block
                    // after it.
                    entries[nextEntry] = GetFirstFreeCode() + addedCodes++;
                    nextEntry = (rootCount + addedCodes) * entryStride;
                    EmitCode(entries[match.Entry]);
                    // The code width grows once the added count passes the current limit; at 12
                    // bits with the limit reached, a clear code restarts the table.
                    if (addedCodes > GetCodeLimit())
                    {
                        IncreaseCodeSize();
                    }
                    if (GetCurrentCodeSize() == 12 && addedCodes == GetCodeLimit())
                    {
                        EmitCode(GetClearCode());
                        ResetCodeSize();
                        ResetTable();
                    }
                    // Matching restarts at the root of the byte that failed, and each search
                    // starts with zero accumulated error.
                    current = value * entryStride;
                    match = FindLongestMatch(data, length, position + 1, current, 0, error);
                    position = match.Position;
                }
                // The deepest matched entry stays pending for the next call or for
                // WriteCurrentCode.
                current = match.Entry;
            }
            else
            {
                while (index < length)
                {
                    // Only the exact path checks for interruption.
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new global::Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
                    }
                    int value = data[index];
                    int slot = current + value + 1;
                    int link = entries[slot];
                    // A nonzero link means the sequence plus this byte is already known, so
                    // matching goes deeper without any output.
                    if (link != 0)
                    {
                        current = slot + link;
                    }
                    else
                    {
                        // Otherwise the new entry is recorded first, and then the known prefix's
                        // code is emitted.
                        entries[slot] = nextEntry - slot;
                        entries[nextEntry] = GetFirstFreeCode() + addedCodes++;
                        nextEntry = (rootCount + addedCodes) * entryStride;
                        EmitCode(entries[current]);
                        if (addedCodes > GetCodeLimit())
                        {
                            IncreaseCodeSize();
                        }
                        if (GetCurrentCodeSize() == 12 && addedCodes == GetCodeLimit())
                        {
                            EmitCode(GetClearCode());
                            ResetCodeSize();
                            ResetTable();
                        }
                        current = value * entryStride;
                    }
                    index++;
                }
            }
            currentEntry = current;
        }
    }

    private static uint ColorDistance(int first, int second, bool firstTransparent, bool secondTransparent, ColorError error)
    {
        if (firstTransparent != secondTransparent)
        {
            // Transparent against opaque gives 33554432, which is above the largest possible
            // tolerance of 10000, so such a pair never matches.
            return 0x02000000;
        }
        if (firstTransparent)
        {
            return 0;
        }
        int firstRed = (first >> 16) & 0xFF;
        int firstGreen = (first >> 8) & 0xFF;
        int firstBlue = first & 0xFF;
        int secondRed = (second >> 16) & 0xFF;
        int secondGreen = (second >> 8) & 0xFF;
        int secondBlue = second & 0xFF;
        int fullRed = firstRed - secondRed + error.Red;
        int fullGreen = firstGreen - secondGreen + error.Green;
        int fullBlue = firstBlue - secondBlue + error.Blue;
        int halfRed = firstRed - secondRed + error.Red / 2;
        int halfGreen = firstGreen - secondGreen + error.Green / 2;
        int halfBlue = firstBlue - secondBlue + error.Blue / 2;
        uint fullDistance = (uint)(fullRed * fullRed + fullGreen * fullGreen + fullBlue * fullBlue);
        uint halfDistance = (uint)(halfRed * halfRed + halfGreen * halfGreen + halfBlue * halfBlue);
        // Returns the smaller of two squared distances, with the carried error added in full or
        // halved. For reds 100 and 90 with error 8, full gives 18 squared = 324 and half gives 14
        // squared = 196, so the result is 196.
        if (fullDistance >= halfDistance)
        {
            return halfDistance;
        }
        return fullDistance;
    }

    private static ColorError ComputeError(int first, int second, bool firstTransparent, bool secondTransparent, ColorError error)
    {
        if (firstTransparent || secondTransparent)
        {
            return new ColorError() { Red = 0, Green = 0, Blue = 0 };
        }
        int firstRed = (first >> 16) & 0xFF;
        int firstGreen = (first >> 8) & 0xFF;
        int firstBlue = first & 0xFF;
        int secondRed = (second >> 16) & 0xFF;
        int secondGreen = (second >> 8) & 0xFF;
        int secondBlue = second & 0xFF;
        // The new error is this difference plus three quarters of the old error, truncated; a
        // difference of 10 with an old error of 8 gives 16.
        return new ColorError() { Red = (short)(firstRed - secondRed + error.Red * 3 / 4), Green = (short)(firstGreen - secondGreen + error.Green * 3 / 4), Blue = (short)(firstBlue - secondBlue + error.Blue * 3 / 4) };
    }

    internal struct ColorError
    {
        public short Red;
        public short Green;
        public short Blue;
    }

    private void ResetTable()
    {
        if (table == null)
        {
            // Allocated once with room for 4095 entries; later resets clear it in place.
            table = new int[4095 * entryStride];
        }
        else
        {
            global::System.Array.Clear(table, 0, table.Length);
        }
        for (int root = 0; root < rootCount; root++)
        {
            // Each root entry's code equals its byte value.
            table[entryStride * root] = root;
        }
        addedCodes = 0;
        nextEntry = rootCount * entryStride;
    }

    /// <summary>
    /// Result of a match search: the table entry reached, the index of the first unmatched byte,
    /// and the summed color distance along the way.
    /// </summary>
    internal struct PathNode
    {
        public int Entry;
        public int Position;
        public ulong Cost;
    }

    private PathNode FindLongestMatch(byte[] data, int length, int position, int entry, ulong cost, ColorError error)
    {
        PathNode best = new PathNode();
        best.Entry = entry;
        best.Position = position;
        best.Cost = cost;
        // Past the end of the input, the current entry is returned as it is.
        if (position > length - 1)
        {
            return best;
        }
        int index = data[position];
        int color = palette.GetArgb32Color(index);
        // Tries every existing child; offset minus one is the byte value that the child stands
        // for.
        for (int offset = 1; offset < entryStride; offset++)
        {
            int link = table[entry + offset];
            if (link != 0)
            {
                int nextEntryIndex = entry + offset + link;
                int candidate = offset - 1;
                int candidateColor = palette.GetArgb32Color(candidate);
                // An exact byte match costs 0; other candidates are compared by their palette
                // colors.
                uint distance = index == candidate ? 0 : ColorDistance(color, candidateColor, index == transparentIndex, candidate == transparentIndex, error);
                if (distance <= tolerance)
                {
                    ColorError nextError = ComputeError(color, candidateColor, index == transparentIndex, candidate == transparentIndex, error);
                    PathNode next = FindLongestMatch(data, length, position + 1, nextEntryIndex, cost + distance, nextError);
                    // Prefers the path that consumes more input, and on a tie the lower total
                    // cost.
                    if (next.Position > best.Position || (next.Position == best.Position && next.Cost < best.Cost))
                    {
                        best = next;
                    }
                }
            }
        }
        return best;
    }
}
