/*
 * Compresses a byte stream in the DEFLATE format, optionally wrapped in a zlib header and Adler-32
 * trailer, and holds several small unrelated helpers after it. Initialize runs once to allocate
 * the sliding window, hash chains and a shared pending buffer, and it calls Reset. Each Deflate
 * call then fills the window from the owning Deflater and finds matches with one of three block
 * routines chosen by level. Symbols are recorded with TallyMatch, and FlushBlock turns each
 * finished block into stored, static-Huffman or dynamic-Huffman output. Bits collect in a 16-bit
 * buffer and are appended to pendingBuffer, which the Deflater drains through CopyPending. The
 * remaining classes are a cubic resampling kernel, a media-type test, an element that writes
 * itself to an index table writer, jagged-array helpers, a gradient brush serializer and a record
 * that writes its children.
 */
using System;

internal sealed partial class DeflateEngine
{
    /// <summary>
    /// Number of live entries in heap; SiftDown treats heap as 1-based and stops at this index.
    /// </summary>
    internal int HeapLength;

    internal int HeapMax;

    /// <summary>
    /// Bit cost of the current block when coded with its dynamic trees, including the tree header
    /// that BuildBitLengthTree adds; FlushBlock compares it with StaticBitLength, and InitBlock
    /// zeroes both.
    /// </summary>
    internal int OptimalBitLength;

    internal int StaticBitLength;

    private readonly short[] dynamicDistanceTree;

    private readonly short[] dynamicLiteralTree;

    private Deflater deflater;

    /// <summary>
    /// Bits not yet written, filled from the least significant end; bitCount says how many of its
    /// 16 bits are valid, from 0 to 16.
    /// </summary>
    private short bitBuffer;

    private int bitCount;

    /// <summary>
    /// Window index where the current unflushed block begins; FillWindow lowers it by windowSize
    /// when the window slides, so it can go negative, and FlushBlockOnly then passes -1 to rule out
    /// a stored block.
    /// </summary>
    private int blockStart;

    private short[] bitLengthTree;

    private int distanceBufferOffset;

    private sbyte dataType;

    private int hashBits;

    private int hashMask;

    private int hashShift;

    private int hashSize;

    /// <summary>
    /// Most recent window position for each 3-byte hash; 0 means no entry, so a candidate at
    /// position 0 is never searched.
    /// </summary>
    private short[] hashHead;

    /// <summary>
    /// Rolling hash of the three bytes at stringStart; each update shifts in one byte, so after
    /// three updates the oldest byte has left the mask.
    /// </summary>
    private int insertHash;

    private int literalBufferOffset;

    /// <summary>
    /// Bit length of the last end-of-block code sent; AlignTrees uses it to decide whether a second
    /// empty block is needed.
    /// </summary>
    private int lastEobLength;

    private bool lastFlush;

    /// <summary>
    /// Number of symbols tallied in the current block, which is also the next free slot in both
    /// symbol regions of pendingBuffer.
    /// </summary>
    private int literalCount;

    private int literalBufferSize;

    /// <summary>
    /// Count of valid bytes in window starting at stringStart.
    /// </summary>
    private int lookahead;

    /// <summary>
    /// Nonzero in DeflateSlow while the byte before stringStart has not been emitted yet, so it can
    /// still become a literal or start a match.
    /// </summary>
    private int matchAvailable;

    private int matchLength;

    private int matchStart;

    private int matchCount;

    private byte[] pendingBuffer;

    private int pendingCount;

    private int streamStatus;

    /// <summary>
    /// Hash chain links indexed by position &amp; windowMask; each entry holds the earlier position
    /// that had the same hash, so LongestMatch can walk older candidates.
    /// </summary>
    private short[] previous;

    private int previousLength;

    private int previousMatch;

    /// <summary>
    /// Stream phase: 42 means the zlib header is still to be written, 113 means data is being
    /// compressed, and 666 is set once a finishing block result has occurred; End rejects any other
    /// value.
    /// </summary>
    private int status;

    /// <summary>
    /// Window index of the next byte to process.
    /// </summary>
    private int stringStart;

    private int windowBits;

    private int windowMask;

    private int windowSize;

    /// <summary>
    /// Twice windowSize long, so matches can reach back a full window while new input arrives in
    /// the upper half; FillWindow slides the upper half down when it fills.
    /// </summary>
    private byte[] window;

    private int windowLength;

    private bool trailerWritten;

    private int level;

    private int strategy;

    private CodecDescriptor codecDescriptor;

    private CodecDescriptor.CodecKind codecKind;

    /// <summary>
    /// Heap and depth arrays hold 573 slots, which is 2 × 286 + 1, enough for the 286
    /// literal/length leaves and the internal nodes merged above them.
    /// </summary>
    internal readonly sbyte[] nodeDepth = new sbyte[573];

    internal readonly int[] heap = new int[573];

    internal short[] bitLengthCount = new short[16];

    private readonly TreeDescriptor bitLengthDescriptor = new TreeDescriptor();

    private readonly TreeDescriptor distanceDescriptor = new TreeDescriptor();

    private readonly TreeDescriptor literalDescriptor = new TreeDescriptor();

    /// <summary>
    /// When true the stream gets the two-byte header and the Adler-32 trailer; when false Reset
    /// starts directly in the compressing phase and Deflate writes no trailer.
    /// </summary>
    private bool useZlibHeader = true;

    public DeflateEngine()
    {
        // Each tree stores pairs: the even slot is the frequency and later the code, the odd slot
        // is the bit length. 1146 = 2 × 573 covers the literal/length nodes, 122 = 2 × 61 the
        // nodes over 30 distance codes, and 78 = 2 × 39 the nodes over 19 bit-length codes.
        dynamicLiteralTree = new short[1146];
        dynamicDistanceTree = new short[122];
        bitLengthTree = new short[78];
    }

    public bool GetUseZlibHeader()
    {
        return useZlibHeader;
    }

    public void SetUseZlibHeader(bool value)
    {
        useZlibHeader = value;
    }

    public int GetPendingCount()
    {
        return pendingCount;
    }

    public void SetPendingCount(int value)
    {
        pendingCount = value;
    }

    public int GetStreamStatus()
    {
        return streamStatus;
    }

    public void SetStreamStatus(int value)
    {
        streamStatus = value;
    }

    public byte[] GetPendingBuffer()
    {
        return pendingBuffer;
    }

    /// <summary>
    /// Must run before Deflate: it links the engine and its Deflater both ways, sizes a 32768-byte
    /// window and a 32768-entry hash table, and resets all stream state. It always returns 0.
    /// </summary>
    public int Initialize(Deflater owner, int compressionLevel)
    {
        deflater = owner;
        deflater.Engine = this;
        windowBits = 15;
        windowSize = 1 << windowBits;
        windowMask = windowSize - 1;
        hashBits = 15;
        hashSize = 1 << hashBits;
        hashMask = hashSize - 1;
        // (15 + 3 - 1) / 3 = 5, so after three 5-bit shifts a byte has moved past the 15-bit
        // hashMask and only the last three bytes shape the hash.
        hashShift = (hashBits + 3 - 1) / 3;
        window = new byte[windowSize * 2];
        previous = new short[windowSize];
        hashHead = new short[hashSize];
        literalBufferSize = 16384;
        // pendingBuffer is 65536 bytes in three regions: from 0, output waiting for CopyPending;
        // from 16384, two bytes per symbol for match distances; from 49152, one byte per symbol
        // for a literal or a match length minus 3.
        pendingBuffer = new byte[literalBufferSize * 4];
        distanceBufferOffset = literalBufferSize;
        literalBufferOffset = 3 * literalBufferSize;
        // level picks the CodecDescriptor in LazyMatchInit; strategy 0 leaves matching
        // unrestricted.
        level = compressionLevel;
        strategy = 0;
        Reset();
        return 0;
    }

    /// <summary>
    /// Restarts a stream on the same buffers. It clears counters and pending output, restores the
    /// initial checksum and phase, and reinitialises trees and match state. Window bytes stay, but
    /// hashHead is cleared, so no old position can be found as a match.
    /// </summary>
    public void Reset()
    {
        deflater.TotalIn = deflater.TotalOut = 0L;
        pendingCount = 0;
        trailerWritten = false;
        // Without a zlib header there is nothing to write first, so the stream starts in the
        // compressing phase.
        status = GetUseZlibHeader()
            ? 42
            : 113;
        deflater.SetChecksum(Adler32.Compute(0U, null, 0, 0));
        lastFlush = false;
        TreeInit();
        LazyMatchInit();
    }

    /// <summary>
    /// Runs one compression step on the Deflater's current input and output. It returns 0 while
    /// more calls are needed, and 1 once finish was requested and the final block, plus the trailer
    /// when a header is used, has been produced. Pending bytes from earlier calls are drained
    /// first, so one call's output can be spread over several calls.
    /// </summary>
    public int Deflate(bool finish)
    {
        // Throws when there is no output buffer, when input is claimed without an input buffer, or
        // when a non-finishing call arrives after the stream has finished.
        if (deflater.OutputBuffer == null || deflater.InputBuffer == null && deflater.InputRemaining != 0 || status == 666 && !finish)
        {
            throw new SelneNo.CoreExceptions.CompressorException(string.Empty);
        }

        if (deflater.OutputRemaining == 0)
        {
            throw new SelneNo.CoreExceptions.CompressorException(
                StringTable.GetString(1522895795));
        }

        // lastFlush records whether this call asks to finish; it is cleared whenever output runs
        // out, so the next call is not taken as a repeat.
        var previousFlush = lastFlush;
        lastFlush = finish;
        if (status == 42)
        {
            // Example for level 6: (8 + (7 << 4)) << 8 = 30720; levelFlags = 5 >> 1 = 2 adds 128
            // to give 30848; 30848 % 31 = 3, so 28 is added, giving 30876 (0x789C).
            var header = 8 + (windowBits - 8 << 4) << 8;
            // level - 1 & 255 turns level 0 into 255, so its flags clamp to 3, the same as levels
            // 7 and above.
            var levelFlags = (level - 1 & 255) >> 1;
            if (levelFlags > 3)
            {
                levelFlags = 3;
            }

            header |= levelFlags << 6;
            // A nonzero stringStart before compression means bytes are already in the window, so
            // flag bit 32 is set and the current checksum follows the header in two big-endian
            // halves.
            if (stringStart != 0)
            {
                header |= 32;
            }

            // Rounds the header up so the 16-bit value is a multiple of 31, as the zlib format
            // requires; a value already divisible gets 31 added and stays divisible.
            header += 31 - header % 31;
            status = 113;
            PutShortMsb(header);
            if (stringStart != 0)
            {
                PutShortMsb((int)((uint)deflater.GetChecksum() >> 16));
                PutShortMsb((int)(deflater.GetChecksum() & 65535L));
            }

            // The checksum restarts after the header, so the trailer covers only data compressed
            // from here on.
            deflater.SetChecksum(Adler32.Compute(0u, null, 0, 0));
        }

        BlockState state;
        // Output left from the previous call goes out before any new work; if the output buffer
        // fills, the call stops and lastFlush is cleared.
        if (pendingCount != 0)
        {
            deflater.CopyPending();
            if (deflater.OutputRemaining == 0)
            {
                lastFlush = false;
                return 0;
            }
        }
        else
        {
            // With no pending output and no input, a call that drops the previous call's finish
            // request has nothing to do.
            if (deflater.InputRemaining == 0 && finish != previousFlush && !finish)
            {
                return 0;
            }
        }

        // New input after a finishing block has started is an error.
        if (status == 666 && deflater.InputRemaining != 0)
        {
            throw new SelneNo.CoreExceptions.CompressorException(
                StringTable.GetString(1522895759));
        }

        // Block work runs when there is input, unprocessed lookahead, or a finish request on a
        // stream not yet finished.
        if (deflater.InputRemaining != 0 || lookahead != 0 || (finish && status != 666))
        {
            switch (codecKind)
            {
            case CodecDescriptor.CodecKind.Stored:
                state = DeflateStored(finish);
                break;
            case CodecDescriptor.CodecKind.Fast:
                state = DeflateFast(finish);
                break;
            default:
                state = DeflateSlow(finish);
                break;
            }

            // Any finishing result moves the stream to 666, so later calls only drain output and
            // write the trailer.
            if (state == BlockState.FinishStarted || state == BlockState.FinishDone)
            {
                status = 666;
            }

            // NeedMore and FinishStarted both mean the caller must call again with more input or
            // more output space.
            if (state == BlockState.NeedMore || state == BlockState.FinishStarted)
            {
                if (deflater.OutputRemaining == 0)
                {
                    lastFlush = false;
                }

                return 0;
            }

            // BlockDone means a non-final flush: an empty stored block is appended, which
            // byte-aligns the output so all data so far can be decoded.
            if (state == BlockState.BlockDone)
            {
                StoredBlock(0, 0, false);
                deflater.CopyPending();
                if (deflater.OutputRemaining == 0)
                {
                    lastFlush = false;
                    return 0;
                }
            }
        }

        if (!finish)
        {
            return 0;
        }

        // Raw DEFLATE streams end here; with a header, trailerWritten makes sure the trailer is
        // written only once.
        if (!GetUseZlibHeader() || trailerWritten)
        {
            return 1;
        }

        // The Adler-32 trailer is written most significant byte first.
        PutShortMsb((int)(deflater.GetChecksum() >> 16));
        PutShortMsb((int)(deflater.GetChecksum() & 65535L));
        deflater.CopyPending();
        trailerWritten = true;
        // If the trailer did not all fit, 0 is returned, and a later finishing call drains the
        // rest and then returns 1.
        return pendingCount == 0
            ? 1
            : 0;
    }

    /// <summary>
    /// Releases the window, hash tables and pending buffer. It returns -2 when status holds none of
    /// the three known phases, -3 when the stream was still mid-compression (113), and 0 otherwise.
    /// </summary>
    public int End()
    {
        if (status != 42 && status != 113 && status != 666)
        {
            return -2;
        }

        pendingBuffer = null;
        hashHead = null;
        previous = null;
        window = null;
        return status == 113
            ? -3
            : 0;
    }

    /// <summary>
    /// Restores the min-heap order from node downward in the 1-based heap: the children of i are 2i
    /// and 2i + 1, and the smaller child by IsSmaller is picked. The moving value stops above the
    /// first chosen child it is not larger than. Example: for node 1, if heap[3] beats heap[2] and
    /// is smaller than the value, heap[3] moves up to slot 1 and the search continues from 3.
    /// </summary>
    internal void SiftDown(short[] tree, int node)
    {
        var value = heap[node];
        int next;
        for (var i = node << 1; i <= HeapLength; i = next)
        {
            if (i < HeapLength)
            {
                var right = heap[i + 1];
                var left = heap[i];
                var depth = nodeDepth;
                if (IsSmaller(tree, right, left, depth))
                {
                    i++;
                }
            }

            if (IsSmaller(tree, value, heap[i], nodeDepth))
            {
                break;
            }

            heap[node] = heap[i];
            node = i;
            next = i << 1;
        }

        heap[node] = value;
    }

    /// <summary>
    /// Orders nodes by frequency, stored at tree[n * 2]; equal frequencies are ordered by the
    /// smaller or equal depth.
    /// </summary>
    private static bool IsSmaller(short[] tree, int first, int second, sbyte[] depth)
    {
        var firstFrequency = tree[first * 2];
        var secondFrequency = tree[second * 2];
        return firstFrequency < secondFrequency || (firstFrequency == secondFrequency && depth[first] <= depth[second]);
    }

    /// <summary>
    /// Greedy matching for the Fast codec kind: at each position it inserts the 3-byte hash, takes
    /// the longest match found at once, and emits either that match or one literal, with no lazy
    /// look-ahead. It returns NeedMore when input or output runs short, and BlockDone, FinishDone
    /// or FinishStarted after its last flush.
    /// </summary>
    private BlockState DeflateFast(bool flush)
    {
        var hashHeadValue = 0;
        while (true)
        {
            // At least 262 bytes of lookahead keep LongestMatch from reading unfilled window
            // bytes; with less, it waits for more input unless flushing.
            if (lookahead < 262)
            {
                FillWindow();
                if (lookahead < 262 && !flush)
                {
                    return BlockState.NeedMore;
                }

                if (lookahead == 0)
                {
                    break;
                }
            }

            // Puts stringStart at the head of its hash chain and keeps the old head as the match
            // candidate; fewer than 3 bytes cannot be hashed.
            if (lookahead >= 3)
            {
                insertHash = (insertHash << hashShift ^ window[stringStart + 2] & 255) & hashMask;
                hashHeadValue = (hashHead[insertHash] & 65535);
                previous[stringStart & windowMask] = hashHead[insertHash];
                hashHead[insertHash] = (short)stringStart;
            }

            // Candidates at position 0, or more than windowSize - 262 = 32506 bytes back, are
            // skipped, and strategy 2 turns the search off entirely.
            if (hashHeadValue != 0 && (stringStart - hashHeadValue & 65535) <= windowSize - 262 && strategy != 2)
            {
                matchLength = LongestMatch(hashHeadValue);
            }

            bool flag;
            if (matchLength >= 3)
            {
                // Matches are tallied as a distance and length - 3, so lengths 3 to 258 fit in one
                // byte.
                flag = TallyMatch(stringStart - matchStart, matchLength - 3);
                lookahead -= matchLength;
                // A short match (up to MaxLazy) with enough lookahead has every byte it covers
                // hashed, so later positions can find them. A longer match skips those bytes and
                // only reseeds the hash from the two bytes at the new position.
                if (matchLength <= codecDescriptor.MaxLazy && lookahead >= 3)
                {
                    // The first byte of the match was inserted above, so the loop inserts the
                    // remaining matchLength - 1 positions.
                    matchLength--;
                    do
                    {
                        stringStart++;
                        insertHash = (insertHash << hashShift ^ window[stringStart + 2] & 255) & hashMask;
                        hashHeadValue = (hashHead[insertHash] & 65535);
                        previous[stringStart & windowMask] = hashHead[insertHash];
                        hashHead[insertHash] = (short)stringStart;
                    }
                    while (--matchLength != 0);

                    stringStart++;
                }
                else
                {
                    stringStart += matchLength;
                    matchLength = 0;
                    insertHash = (window[stringStart] & 255);
                    insertHash = (insertHash << hashShift ^ (window[stringStart + 1] & 255)) & hashMask;
                }
            }
            else
            {
                flag = TallyMatch(0, window[stringStart] & 255);
                lookahead--;
                stringStart++;
            }

            // A true tally result asks for the symbols to be flushed; if the output buffer is then
            // full, the loop pauses with the block already emitted.
            if (flag)
            {
                FlushBlockOnly(false);
                if (deflater.OutputRemaining == 0)
                {
                    return BlockState.NeedMore;
                }
            }
        }

        // Input is exhausted: the remaining symbols form one block, which is final only when flush
        // is set.
        FlushBlockOnly(flush);
        if (deflater.OutputRemaining != 0)
        {
            if (!flush)
            {
                return BlockState.BlockDone;
            }

            return BlockState.FinishDone;
        }

        if (!flush)
        {
            return BlockState.NeedMore;
        }

        return BlockState.FinishStarted;
    }

    /// <summary>
    /// Copies input without compression: bytes are only counted into the window and emitted as
    /// stored blocks. Each block is capped at maxBlockSize and at windowSize - 262 bytes, so its
    /// bytes are still in the window when written.
    /// </summary>
    private BlockState DeflateStored(bool flush)
    {
        var maxBlockSize = 65535;
        // pendingBuffer holds 65536 bytes, so the cap becomes 65531, leaving room for the
        // stored-block header bytes.
        if (maxBlockSize > pendingBuffer.Length - 5)
        {
            maxBlockSize = pendingBuffer.Length - 5;
        }

        while (true)
        {
            // Refills only when at most one byte is waiting.
            if (lookahead <= 1)
            {
                FillWindow();
                if (lookahead == 0 && !flush)
                {
                    return BlockState.NeedMore;
                }

                if (lookahead == 0)
                {
                    break;
                }
            }

            stringStart += lookahead;
            lookahead = 0;
            var maxStart = blockStart + maxBlockSize;
            // Past the cap, the block is cut at maxStart and the bytes beyond it return to
            // lookahead for the next block. Example: blockStart 0 gives maxStart 65531, and a
            // stringStart of 65534 puts 3 bytes back.
            if (stringStart == 0 || stringStart >= maxStart)
            {
                lookahead = stringStart - maxStart;
                stringStart = maxStart;
                FlushBlockOnly(false);
                if (deflater.OutputRemaining == 0)
                {
                    return BlockState.NeedMore;
                }
            }

            // A block also ends once it spans windowSize - 262 bytes, before FillWindow can slide
            // its start out of the window.
            if (stringStart - blockStart < windowSize - 262)
            {
                continue;
            }

            FlushBlockOnly(false);
            if (deflater.OutputRemaining == 0)
            {
                return BlockState.NeedMore;
            }
        }

        FlushBlockOnly(flush);
        if (deflater.OutputRemaining != 0)
        {
            if (!flush)
            {
                return BlockState.BlockDone;
            }

            return BlockState.FinishDone;
        }

        if (!flush)
        {
            return BlockState.NeedMore;
        }

        return BlockState.FinishStarted;
    }

    /// <summary>
    /// Lazy matching: at each position it searches for a match but keeps the match found one byte
    /// earlier if that one is at least as long. Otherwise the earlier byte becomes a literal and
    /// the new match waits one step. Example: a 4-byte match at p followed by a 6-byte match at p +
    /// 1 emits the byte at p as a literal and keeps the 6-byte match pending.
    /// </summary>
    private BlockState DeflateSlow(bool flush)
    {
        var head = hashHead;
        var buffer = window;
        var hashHeadValue = 0;
        while (true)
        {
            if (lookahead < 262)
            {
                FillWindow();
                if (lookahead < 262 && !flush)
                {
                    return BlockState.NeedMore;
                }

                if (lookahead == 0)
                {
                    break;
                }
            }

            if (lookahead >= 3)
            {
                insertHash = (insertHash << hashShift ^ (buffer[stringStart + 2] & 255)) & hashMask;
                hashHeadValue = (head[insertHash] & 65535);
                previous[stringStart & windowMask] = head[insertHash];
                head[insertHash] = (short)stringStart;
            }

            // The match from the previous position becomes the one to beat; matchLength 2 means no
            // match yet.
            previousLength = matchLength;
            previousMatch = matchStart;
            matchLength = 2;
            // A search runs only when the previous match is shorter than MaxLazy, so a long enough
            // earlier match is taken without looking further.
            if (hashHeadValue != 0 && previousLength < codecDescriptor.MaxLazy &&
                (stringStart - hashHeadValue & 65535) <= windowSize - 262)
            {
                if (strategy != 2)
                {
                    matchLength = LongestMatch(hashHeadValue);
                }

                // Weak matches are dropped: under strategy 1 any match of 5 bytes or less, and
                // otherwise a 3-byte match more than 4096 bytes back.
                if (matchLength <= 5 && (strategy == 1 || (matchLength == 3 && stringStart - matchStart > 4096)))
                {
                    matchLength = 2;
                }
            }

            // The earlier match wins; its distance is measured from stringStart - 1, where it
            // began.
            if (previousLength >= 3 && matchLength <= previousLength)
            {
                // Positions within 3 bytes of the end of the lookahead are not hashed, because
                // their three bytes are not all present.
                var maxInsert = stringStart + lookahead - 3;
                var flushNeeded = TallyMatch(stringStart - 1 - previousMatch, previousLength - 3);
                // stringStart is one byte into the match, so lookahead drops by length - 1. The
                // loop hashes length - 2 more positions, and the final increment leaves
                // stringStart just past the match.
                lookahead -= previousLength - 1;
                previousLength -= 2;
                var hash = insertHash;
                do
                {
                    if (++stringStart <= maxInsert)
                    {
                        hash = ((hash << hashShift ^ (buffer[stringStart + 2] & 255)) & hashMask);
                        hashHeadValue = (head[hash] & 65535);
                        previous[stringStart & windowMask] = head[hash];
                        head[hash] = (short)stringStart;
                    }
                }
                while (--previousLength != 0);

                insertHash = hash;
                matchAvailable = 0;
                matchLength = 2;
                stringStart++;
                if (!flushNeeded)
                {
                    continue;
                }

                FlushBlockOnly(false);
                if (deflater.OutputRemaining != 0)
                {
                    continue;
                }

                return BlockState.NeedMore;
            }
            else
            {
                // No better match here and a byte is waiting, so that byte is emitted as a
                // literal.
                if (matchAvailable != 0)
                {
                    var flag = TallyMatch(0, buffer[stringStart - 1] & 255);
                    if (flag)
                    {
                        FlushBlockOnly(false);
                    }

                    stringStart++;
                    lookahead--;
                    if (deflater.OutputRemaining != 0)
                    {
                        continue;
                    }

                    return BlockState.NeedMore;
                }

                // No byte was waiting: keep this one and decide on the next round.
                matchAvailable = 1;
                stringStart++;
                lookahead--;
            }
        }

        // A byte still waiting when input ends is emitted before the last block.
        if (matchAvailable != 0)
        {
            TallyMatch(0, buffer[stringStart - 1] & 255);
            matchAvailable = 0;
        }

        FlushBlockOnly(flush);
        if (deflater.OutputRemaining != 0)
        {
            if (!flush)
            {
                return BlockState.BlockDone;
            }

            return BlockState.FinishDone;
        }

        if (!flush)
        {
            return BlockState.NeedMore;
        }

        return BlockState.FinishStarted;
    }

    /// <summary>
    /// Emits the symbols gathered since blockStart as one block, starts the next block at
    /// stringStart, and hands pending bytes to the Deflater. A negative blockStart means the
    /// block's first bytes have slid out of the window, so -1 is passed and FlushBlock will not
    /// choose a stored block.
    /// </summary>
    private void FlushBlockOnly(bool last)
    {
        FlushBlock(
            blockStart >= 0
                ? blockStart
                : -1, stringStart - blockStart, last);
        blockStart = stringStart;
        deflater.CopyPending();
    }

    /// <summary>
    /// Clears the frequencies of the 286 literal/length, 30 distance and 19 bit-length codes and
    /// resets the cost counters. Code 256 (index 512) starts at 1 because every block ends with one
    /// end-of-block code.
    /// </summary>
    private void InitBlock()
    {
        for (var i = 0; i < 286; i++)
        {
            dynamicLiteralTree[i * 2] = 0;
        }

        for (var j = 0; j < 30; j++)
        {
            dynamicDistanceTree[j * 2] = 0;
        }

        for (var k = 0; k < 19; k++)
        {
            bitLengthTree[k * 2] = 0;
        }

        dynamicLiteralTree[512] = 1;
        StaticBitLength = 0;
        OptimalBitLength = 0;
        matchCount = 0;
        literalCount = 0;
    }

    /// <summary>
    /// Emits an empty static-Huffman block (type bits 2, then the end-of-block code) and flushes
    /// whole bytes. If 1 + lastEobLength + 10 - bitCount is below 9, a second empty block follows.
    /// Example: lastEobLength 7 and bitCount 10 give 8, so the second block is sent.
    /// </summary>
    private void AlignTrees()
    {
        SendBits(2, 3);
        SendCode(256, StaticTrees.GetStaticLiteralTree());
        FlushBits();
        if (1 + lastEobLength + 10 - bitCount < 9)
        {
            SendBits(2, 3);
            SendCode(256, StaticTrees.GetStaticLiteralTree());
            FlushBits();
        }

        lastEobLength = 7;
    }

    /// <summary>
    /// Chooses the cheapest encoding for the block: stored, static trees or dynamic trees. Costs
    /// are in bytes including 3 header bits, so 1000 optimal bits give (1000 + 10) &gt;&gt; 3 =
    /// 126. A stored block costs length + 4 and needs start != -1 so its raw bytes are still in the
    /// window. At level 0 both costs are length + 5, so the stored form is chosen whenever it is
    /// allowed.
    /// </summary>
    private void FlushBlock(int start, int length, bool last)
    {
        var maxBitLengthIndex = 0;
        int optimalLength;
        int staticLength;
        // dataType 2 makes SetDataType classify the block from its literal counts.
        if (level > 0)
        {
            if (dataType == 2)
            {
                SetDataType();
            }

            literalDescriptor.BuildTree(this);
            distanceDescriptor.BuildTree(this);
            maxBitLengthIndex = BuildBitLengthTree();
            optimalLength = (int)((uint)(OptimalBitLength + 3 + 7) >> 3);
            staticLength = (int)((uint)(StaticBitLength + 3 + 7) >> 3);
            // Ties go to the static trees, which need no tree header.
            if (staticLength <= optimalLength)
            {
                optimalLength = staticLength;
            }
        }
        else
        {
            staticLength = length + 5;
            optimalLength = staticLength;
        }

        if (length + 4 <= optimalLength && start != -1)
        {
            StoredBlock(start, length, last);
        }
        else
        {
            // Header bits go least significant first: bit 0 is the final flag, so 2 or 3 selects
            // static codes and 4 or 5 dynamic codes.
            if (staticLength == optimalLength)
            {
                SendBits(2 + (last
                        ? 1
                        : 0), 3);
                CompressBlock(StaticTrees.GetStaticLiteralTree(), StaticTrees.GetStaticDistanceTree());
            }
            else
            {
                SendBits(4 + (last
                        ? 1
                        : 0), 3);
                // Sends only the codes in use: MaxCode + 1 for each tree and the last nonzero
                // bit-length index + 1.
                SendAllTrees(literalDescriptor.MaxCode + 1, distanceDescriptor.MaxCode + 1, maxBitLengthIndex + 1);
                CompressBlock(dynamicLiteralTree, dynamicDistanceTree);
            }
        }

        // Frequencies restart for the next block; after the final block the leftover bits are
        // padded to a whole byte.
        InitBlock();
        if (last)
        {
            WindupBits();
        }
    }

    /// <summary>
    /// Sends the 3-bit header with type 0, where only the final flag can be set, then the
    /// length-prefixed raw bytes.
    /// </summary>
    private void StoredBlock(int start, int length, bool last)
    {
        SendBits(last
            ? 1
            : 0, 3);
        CopyBlock(start, length, true);
    }

    /// <summary>
    /// Records one symbol in the pending buffer and counts it. Distance 0 means lengthOrLiteral is
    /// a literal byte; otherwise it is a match length minus 3, counted against codes from 257 up,
    /// and its distance is reduced by 1 before the code lookup. Returns true when the block should
    /// be flushed.
    /// </summary>
    private bool TallyMatch(int distance, int lengthOrLiteral)
    {
        pendingBuffer[distanceBufferOffset + literalCount * 2] = (byte)(distance >> 8 & 255);
        pendingBuffer[distanceBufferOffset + literalCount * 2 + 1] = (byte)(distance & 255);
        pendingBuffer[literalBufferOffset + literalCount] = (byte)(lengthOrLiteral & 255);
        literalCount++;
        if (distance == 0)
        {
            dynamicLiteralTree[lengthOrLiteral * 2]++;
        }
        else
        {
            matchCount++;
            distance--;
            dynamicLiteralTree[(TreeDescriptor.GetLengthCodes()[lengthOrLiteral] + 256 + 1) * 2]++;
            dynamicDistanceTree[TreeDescriptor.GetDistanceCode(distance) * 2]++;
        }

        bool result;
        // Every 8192 symbols at level 3 or above, the compressed size is estimated as 8 bits per
        // symbol plus 5 + extra bits per distance code use, then converted to bytes. If fewer than
        // half the symbols are matches and the estimate is under half the input bytes, the block
        // is cut early.
        if ((literalCount & 8191) == 0 && level > 2)
        {
            var outLength = literalCount * 8;
            var inLength = stringStart - blockStart;
            for (var i = 0; i < 30; i++)
            {
                outLength = ((int)(outLength + dynamicDistanceTree[i * 2] * (5L + TreeDescriptor.GetExtraDistanceBits()[i])));
            }

            outLength = (int)((uint)outLength >> 3);
            if (matchCount < literalCount / 2 && outLength < inLength / 2)
            {
                result = true;
                return result;
            }
        }

        // Otherwise a flush is requested when the symbol regions hold 16383 or 16384 entries.
        return literalCount == literalBufferSize - 1 || literalCount == literalBufferSize;
    }

    /// <summary>
    /// Writes out complete bytes: a full 16-bit buffer goes out as two bytes, and 8 to 15 bits go
    /// out as one byte, with the rest kept.
    /// </summary>
    private void FlushBits()
    {
        if (bitCount == 16)
        {
            PutShort(bitBuffer);
            bitBuffer = 0;
            bitCount = 0;
        }
        else
        {
            if (bitCount >= 8)
            {
                PutByte((byte)bitBuffer);
                bitBuffer = (short)((uint)bitBuffer >> 8);
                bitCount -= 8;
            }
        }
    }

    /// <summary>
    /// Writes all remaining bits with the last byte zero-padded, leaving the output byte-aligned.
    /// </summary>
    private void WindupBits()
    {
        if (bitCount > 8)
        {
            PutShort(bitBuffer);
        }
        else
        {
            if (bitCount > 0)
            {
                PutByte((byte)bitBuffer);
            }
        }

        bitBuffer = 0;
        bitCount = 0;
    }

    /// <summary>
    /// Counts how the literal and distance code lengths will be run-length coded, builds the
    /// bit-length tree from those counts, and returns the last index in transmission order with a
    /// nonzero length, never below 3, so at least 4 lengths are sent. The header cost added is 3
    /// bits per sent length plus 5 + 5 + 4. Example: maxIndex 10 adds 3 × 11 + 14 = 47 bits.
    /// </summary>
    private int BuildBitLengthTree()
    {
        ScanTree(dynamicLiteralTree, literalDescriptor.MaxCode);
        ScanTree(dynamicDistanceTree, distanceDescriptor.MaxCode);
        bitLengthDescriptor.BuildTree(this);
        var maxIndex = 18;
        while (maxIndex >= 3 && bitLengthTree[TreeDescriptor.GetBitLengthOrder()[maxIndex] * 2 + 1] == 0)
        {
            maxIndex--;
        }

        OptimalBitLength += 3 * (maxIndex + 1) + 5 + 5 + 4;
        return maxIndex;
    }

    /// <summary>
    /// Byte-aligns the output, then writes the length and its ones' complement as 16-bit
    /// little-endian values, followed by the raw window bytes. Example: length 5 writes 05 00 FA
    /// FF.
    /// </summary>
    private void CopyBlock(int start, int length, bool header)
    {
        WindupBits();
        lastEobLength = 8;
        if (header)
        {
            PutShort((short)length);
        }

        PutShort((short)(~length & 65535));
        PutBytes(window, start, length);
    }

    /// <summary>
    /// Walks the hash chain from currentMatch and returns the longest match at stringStart, clipped
    /// to lookahead, setting matchStart to its position; a candidate must beat previousLength. The
    /// chain length comes from secondaryBits and is cut to a quarter when the previous match
    /// already reaches GoodLength. The walk stops at NiceLength or at a position at or below limit,
    /// which is more than windowSize - 262 back.
    /// </summary>
    private int LongestMatch(int currentMatch)
    {
        var chainLength = codecDescriptor.secondaryBits;
        var scan = stringStart;
        var bestLength = previousLength;
        var limit = stringStart > windowSize - 262
            ? stringStart - (windowSize - 262)
            : 0;
        var niceLength = codecDescriptor.NiceLength;
        var mask = windowMask;
        var buffer = window;
        var scanLimit = stringStart + 258;
        // Checking the bytes at the current best length first rejects most candidates that cannot
        // be longer.
        var scanEnd1 = buffer[scan + bestLength - 1];
        var scanEnd = buffer[scan + bestLength];
        if (previousLength >= codecDescriptor.GoodLength)
        {
            chainLength >>= 2;
        }

        if (niceLength > lookahead)
        {
            niceLength = lookahead;
        }

        do
        {
            var match = currentMatch;
            if (buffer[match + bestLength] == scanEnd && buffer[match + bestLength - 1] == scanEnd1 &&
                buffer[match] == buffer[scan])
            {
                match++;
                if (buffer[match] == buffer[scan + 1])
                {
                    scan += 2;
                    match++;
                    var matching = true;
                    // Bytes are compared eight at a time until a mismatch or until scanLimit, 258
                    // bytes past the start.
                    var step = 8;
                    do
                    {
                        if (scan >= scanLimit)
                        {
                            matching = false;
                        }

                        if (matching)
                        {
                            for (var i = 0; i < step; i++)
                            {
                                if (buffer[++scan] != buffer[++match])
                                {
                                    matching = false;
                                    break;
                                }
                            }
                        }
                    }
                    while (matching);

                    // The length is scan - stringStart, the bytes matched before scan stopped;
                    // scan is then put back at stringStart for the next candidate.
                    var length = 258 - (scanLimit - scan);
                    scan = scanLimit - 258;
                    if (length > bestLength)
                    {
                        matchStart = currentMatch;
                        bestLength = length;
                        if (length >= niceLength)
                        {
                            break;
                        }

                        scanEnd1 = buffer[scan + bestLength - 1];
                        scanEnd = buffer[scan + bestLength];
                    }
                }
            }

            // Moves to the older position with the same hash; reaching limit, or 0 when limit is
            // 0, ends the search.
            if ((currentMatch = (previous[currentMatch & mask] & 65535)) <= limit)
            {
                break;
            }
        }
        while (--chainLength != 0);

        // A match can extend into bytes that are not yet valid, so it is clipped to lookahead.
        if (bestLength > lookahead)
        {
            return lookahead;
        }

        return bestLength;
    }

    /// <summary>
    /// Big-endian, used for the zlib header and the Adler-32 values.
    /// </summary>
    private void PutShortMsb(int value)
    {
        PutByte((byte)(value >> 8));
        PutByte((byte)value);
    }

    /// <summary>
    /// Little-endian, as used for the bit buffer and stored-block lengths.
    /// </summary>
    private void PutShort(int value)
    {
        PutByte((byte)value);
        PutByte((byte)(value >> 8));
    }

    /// <summary>
    /// Counts in bitLengthTree how SendTree will encode this tree's code lengths. Runs of zeros use
    /// code 17 (3 to 10) or 18 (11 to 138); repeats of a nonzero length use code 16 (3 to 6 after
    /// the length is sent once); short runs send each length itself. Slots 32, 34 and 36 are the
    /// frequencies of codes 16, 17 and 18.
    /// </summary>
    private void ScanTree(short[] tree, int maxCode)
    {
        var lastLength = -1;
        var nextLength = tree[1];
        var count = 0;
        var maxCount = 7;
        var minCount = 4;
        if (nextLength == 0)
        {
            maxCount = 138;
            minCount = 3;
        }

        // A guard length past maxCode ends the last run, since it differs from any real length.
        tree[(maxCode + 1) * 2 + 1] = short.MaxValue;
        for (var i = 0; i <= maxCode; i++)
        {
            var currentLength = nextLength;
            nextLength = tree[(i + 1) * 2 + 1];
            // Example: lengths 5,5,5,5,5 then 3 end a run of 5 with count 5. Since count is at
            // least 4 and 5 differs from lastLength, length 5 is counted once and code 16 once,
            // matching SendTree's 5 followed by code 16 with repeat 4.
            if (++count < maxCount && currentLength == nextLength)
            {
                continue;
            }

            if (count < minCount)
            {
                bitLengthTree[currentLength * 2] = (short)(bitLengthTree[currentLength * 2] + count);
            }
            else
            {
                if (currentLength != 0)
                {
                    if (currentLength != lastLength)
                    {
                        bitLengthTree[currentLength * 2]++;
                    }

                    bitLengthTree[32]++;
                }
                else
                {
                    if (count <= 10)
                    {
                        bitLengthTree[34]++;
                    }
                    else
                    {
                        bitLengthTree[36]++;
                    }
                }
            }

            count = 0;
            lastLength = currentLength;
            // When the run was cut at its cap and the same length continues, the next run can be
            // all code 16, so its limits become 6 and 3; zero runs allow up to 138.
            if (nextLength == 0)
            {
                maxCount = 138;
                minCount = 3;
            }
            else
            {
                if (currentLength == nextLength)
                {
                    maxCount = 6;
                    minCount = 3;
                }
                else
                {
                    maxCount = 7;
                    minCount = 4;
                }
            }
        }
    }

    /// <summary>
    /// Writes the dynamic block header: literalCodes - 257 and distanceCodes - 1 in 5 bits each and
    /// bitLengthCodes - 4 in 4 bits. Then come the 3-bit bit-length code lengths in
    /// GetBitLengthOrder order, and then both trees coded with bitLengthTree.
    /// </summary>
    private void SendAllTrees(int literalCodes, int distanceCodes, int bitLengthCodes)
    {
        SendBits(literalCodes - 257, 5);
        SendBits(distanceCodes - 1, 5);
        SendBits(bitLengthCodes - 4, 4);
        for (var i = 0; i < bitLengthCodes; i++)
        {
            SendBits(bitLengthTree[TreeDescriptor.GetBitLengthOrder()[i] * 2 + 1], 3);
        }

        SendTree(dynamicLiteralTree, literalCodes - 1);
        SendTree(dynamicDistanceTree, distanceCodes - 1);
    }

    /// <summary>
    /// Appends the low length bits of value to bitBuffer, least significant first; value must have
    /// no bits set above length. When the bits do not fit, the part that fits completes the buffer,
    /// the buffer is written as a little-endian short, and the rest starts the new buffer. Example:
    /// bitCount 14 and length 5 put 2 bits in, then 3 remain, so bitCount becomes 14 + 5 - 16 = 3.
    /// </summary>
    private void SendBits(int value, int length)
    {
        var bits = length;
        if (bitCount > 16 - bits)
        {
            var pending = value;
            bitBuffer = (short)(bitBuffer | pending << bitCount & 65535);
            PutShort(bitBuffer);
            bitBuffer = (short)((uint)pending >> 16 - bitCount);
            bitCount += bits - 16;
        }
        else
        {
            bitBuffer = (short)(bitBuffer | value << bitCount & 65535);
            bitCount += bits;
        }
    }

    /// <summary>
    /// Reads the code from the even slot and its bit length from the odd slot for code in tree.
    /// </summary>
    private void SendCode(int code, short[] tree)
    {
        var index = code * 2;
        SendBits(tree[index] & 65535, tree[index + 1] & 65535);
    }

    /// <summary>
    /// Replays the tallied symbols in order. A literal sends its code. A match sends its length
    /// code (257 and up) with extra bits above the base length, then the code for distance - 1 with
    /// extra bits above the base distance. The block ends with the end-of-block code, whose length,
    /// stored in literalTree[513], goes into lastEobLength.
    /// </summary>
    private void CompressBlock(short[] literalTree, short[] distanceTree)
    {
        var index = 0;
        if (literalCount != 0)
        {
            var buffer = GetPendingBuffer();
            var distanceOffset = distanceBufferOffset;
            var literalOffset = literalBufferOffset;
            do
            {
                var distance = buffer[distanceOffset + index * 2] << 8 & 65280 |
                               buffer[distanceOffset + index * 2 + 1] & 255;
                var literal = buffer[literalOffset + index] & 255;
                index++;
                if (distance == 0)
                {
                    SendCode(literal, literalTree);
                }
                else
                {
                    var code = TreeDescriptor.GetLengthCodes()[literal];
                    SendCode(code + 256 + 1, literalTree);
                    var extra = TreeDescriptor.GetExtraLengthBits()[code];
                    if (extra != 0)
                    {
                        literal -= TreeDescriptor.GetBaseLengths()[code];
                        SendBits(literal, extra);
                    }

                    distance--;
                    code = TreeDescriptor.GetDistanceCode(distance);
                    SendCode(code, distanceTree);
                    extra = TreeDescriptor.GetExtraDistanceBits()[code];
                    if (extra != 0)
                    {
                        distance -= TreeDescriptor.GetBaseDistances()[code];
                        SendBits(distance, extra);
                    }
                }
            } while (index < literalCount);
        }

        SendCode(256, literalTree);
        lastEobLength = literalTree[513];
    }

    /// <summary>
    /// Writes code lengths with the same run rules as ScanTree, so the frequencies ScanTree counted
    /// match what is sent. Repeat counts go out as extra bits: code 16 with count - 3 in 2 bits,
    /// code 17 with count - 3 in 3 bits, code 18 with count - 11 in 7 bits. Example: 20 zeros send
    /// code 18 and then 9.
    /// </summary>
    private void SendTree(short[] tree, int maxCode)
    {
        var lastLength = -1;
        var nextLength = tree[1];
        var count = 0;
        var maxCount = 7;
        var minCount = 4;
        if (nextLength == 0)
        {
            maxCount = 138;
            minCount = 3;
        }

        for (var i = 0; i <= maxCode; i++)
        {
            var currentLength = nextLength;
            nextLength = tree[(i + 1) * 2 + 1];
            if (++count < maxCount && currentLength == nextLength)
            {
                continue;
            }

            if (count < minCount)
            {
                do
                {
                    SendCode(currentLength, bitLengthTree);
                }
                while (--count != 0);
            }
            else
            {
                if (currentLength != 0)
                {
                    // A new nonzero length is sent once before its repeat code, so the repeat
                    // covers one fewer.
                    if (currentLength != lastLength)
                    {
                        SendCode(currentLength, bitLengthTree);
                        count--;
                    }

                    SendCode(16, bitLengthTree);
                    SendBits(count - 3, 2);
                }
                else
                {
                    if (count <= 10)
                    {
                        SendCode(17, bitLengthTree);
                        SendBits(count - 3, 3);
                    }
                    else
                    {
                        SendCode(18, bitLengthTree);
                        SendBits(count - 11, 7);
                    }
                }
            }

            count = 0;
            lastLength = currentLength;
            if (nextLength == 0)
            {
                maxCount = 138;
                minCount = 3;
            }
            else
            {
                if (currentLength == nextLength)
                {
                    maxCount = 6;
                    minCount = 3;
                }
                else
                {
                    maxCount = 7;
                    minCount = 4;
                }
            }
        }
    }

    /// <summary>
    /// Classifies the block from its literal counts: bytes 0–6 and 128–255 count as binary and
    /// bytes 7–127 as text. dataType becomes 1 when the binary count is at most a quarter of the
    /// text count, and 0 otherwise. Example: 400 text and 100 binary give 100 ≤ 100, so 1.
    /// </summary>
    private void SetDataType()
    {
        var i = 0;
        var asciiFrequency = 0;
        var binaryFrequency = 0;
        while (i < 7)
        {
            binaryFrequency += dynamicLiteralTree[i * 2];
            i++;
        }

        while (i < 128)
        {
            asciiFrequency += dynamicLiteralTree[i * 2];
            i++;
        }

        while (i < 256)
        {
            binaryFrequency += dynamicLiteralTree[i * 2];
            i++;
        }

        dataType = (sbyte)((binaryFrequency <= asciiFrequency >> 2)
            ? 1
            : 0);
    }

    /// <summary>
    /// Resets match state for a new stream: it clears the hash heads so no old position matches,
    /// loads the codec settings for level, and starts at window position 0 with no pending match,
    /// using length 2, which is below the 3-byte minimum.
    /// </summary>
    private void LazyMatchInit()
    {
        windowLength = 2 * windowSize;
        for (var i = 0; i < hashSize; i++)
        {
            hashHead[i] = 0;
        }

        codecDescriptor = CodecDescriptor.GetByIndex(level);
        codecKind = codecDescriptor.Kind;
        stringStart = 0;
        blockStart = 0;
        lookahead = 0;
        previousLength = 2;
        matchLength = previousLength;
        matchAvailable = 0;
        insertHash = 0;
    }

    /// <summary>
    /// Binds each descriptor to its dynamic tree and static counterpart, empties the bit buffer and
    /// starts the first block; lastEobLength begins at 8, the value CopyBlock also sets.
    /// </summary>
    private void TreeInit()
    {
        literalDescriptor.DynamicTree = dynamicLiteralTree;
        literalDescriptor.StaticDescriptor = StaticTrees.StaticLiteralDescriptor;
        distanceDescriptor.DynamicTree = dynamicDistanceTree;
        distanceDescriptor.StaticDescriptor = StaticTrees.StaticDistanceDescriptor;
        bitLengthDescriptor.DynamicTree = bitLengthTree;
        bitLengthDescriptor.StaticDescriptor = StaticTrees.StaticBitLengthDescriptor;
        bitBuffer = 0;
        bitCount = 0;
        lastEobLength = 8;
        InitBlock();
    }

    /// <summary>
    /// Reads input into the window after the lookahead until at least 262 bytes are available or
    /// input runs out. When stringStart nears the end of the double-size window, the upper half
    /// slides down by windowSize and every stored position is rebased.
    /// </summary>
    private void FillWindow()
    {
        var head = hashHead;
        var prev = previous;
        for (;;)
        {
            // more is the free space after the valid bytes; a window with everything at zero is
            // treated as having windowSize free.
            var more = windowLength - lookahead - stringStart;
            if (more == 0 && stringStart == 0 && lookahead == 0)
            {
                more = windowSize;
            }
            else
            {
                if (more == -1)
                {
                    more--;
                }
                else
                {
                    // Example: with windowSize 32768 the slide happens once stringStart reaches
                    // 65274, which then becomes 32506. Hash and chain entries below 32768 become
                    // 0, which means no candidate.
                    if (stringStart >= windowSize + windowSize - 262)
                    {
                        Array.Copy(window, windowSize, window, 0, windowSize);
                        matchStart -= windowSize;
                        stringStart -= windowSize;
                        blockStart -= windowSize;
                        var i = hashSize;
                        var index = i;
                        while (i != 0)
                        {
                            var value = head[--index] & 65535;
                            head[index] = (short)(
                                value >= windowSize
                                    ? (value - windowSize)
                                    : 0);
                            i--;
                        }

                        i = windowSize;
                        index = i;
                        while (i != 0)
                        {
                            var value = prev[--index] & 65535;
                            prev[index] = (short)(
                                value >= windowSize
                                    ? (value - windowSize)
                                    : 0);
                            i--;
                        }

                        more += windowSize;
                    }
                }
            }

            if (deflater.InputRemaining == 0)
            {
                break;
            }

            // After reading, the hash is reseeded from the two bytes at stringStart, so the next
            // insertion continues from the right state.
            var read = deflater.ReadOutput(window, stringStart + lookahead, more);
            lookahead += read;
            if (lookahead >= 3)
            {
                insertHash = (window[stringStart] & 255);
                insertHash = (insertHash << hashShift ^ (window[stringStart + 1] & 255)) & hashMask;
            }

            if (lookahead >= 262 || deflater.InputRemaining == 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Appends count bytes from source after the pending output.
    /// </summary>
    private void PutBytes(byte[] source, int offset, int count)
    {
        Array.Copy(source, offset, pendingBuffer, pendingCount, count);
        pendingCount += count;
    }

    private void PutByte(byte value)
    {
        var buffer = pendingBuffer;
        var index = pendingCount;
        pendingCount = index + 1;
        buffer[index] = value;
    }
}

/// <summary>
/// Resampling kernel with support 3, a symmetric piecewise cubic that is 1 at 0 and 0 at 1, 2 and
/// 3, so samples at whole-pixel offsets keep their value.
/// </summary>
internal sealed class CubicFilter : ResizeKernel
{
    public CubicFilter()
    {
        SetSupport(3d);
    }
    /// <summary>
    /// Uses |x| and one cubic per unit interval. Example: x = 1 gives about 1.333 − 2.333 + 1 = 0
    /// in the first piece, and −0.583 + 3 − 4.917 + 2.5 = 0 in the second, so the pieces join. Past
    /// 3 the weight is 0.
    /// </summary>
    public override double Weight(double x)
    {
        double result;
        if (x < 0d)
        {
            x = -x;
        }

        var square = x * x;
        if (x <= 1d)
        {
            result = 1.3333333730697632 * square * x - 2.3333332538604736 * square + 1d;
            return result;
        }

        if (x <= 2d)
        {
            result = -0.5833333134651184 * square * x + 3d * square -
                     4.916666507720947 * x + 2.5;
            return result;
        }

        if (x <= 3d)
        {
            result = 0.0833333358168602 * square * x -
                     0.6666666865348816 * square + 1.75 * x - 1.5;
            return result;
        }

        result = 0d;
        return result;
    }
}

internal sealed class MediaTypeQuery : ChainableNodeBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetId()
    {
        return id;
    }

    /// <summary>
    /// No media type never matches, type value 1 matches any context, and any other type must equal
    /// the context's media type. The &amp; operators do not short-circuit, so GetValueOrDefault
    /// keeps the left side defined when HasValue is false.
    /// </summary>
    public override bool Matches(MediaQueryContext context)
    {
        if (!mediaType.HasValue)
        {
            return false;
        }

        var universalMediaType = 1;
        var value = mediaType;
        if (universalMediaType == (int)value.GetValueOrDefault() & value.HasValue)
        {
            return true;
        }

        var contextMediaType = context.GetMediaType();
        value = mediaType;
        return contextMediaType == value.GetValueOrDefault() & value.HasValue;
    }

    private System.Nullable<Aspose.Css.Model.Type.MediaType> mediaType;

    private string id;
}

internal sealed class PlacedElement : ContentBlock, IDictionaryWriter
{
    internal PlacedElement(RenderContext3 context, System.Drawing.RectangleF bounds, JumpAction action) : base(context)
    {
        this.bounds = bounds;
        this.action = action;
    }

    /// <summary>
    /// Writes one element: the entry, the start tag, fixed attributes, a numeric attribute of 28
    /// only when the context flag is set, the bounds, and one more attribute when the context
    /// option is off. The action then adds its part before the closing tag and footer, so its
    /// output ends up inside the element.
    /// </summary>
    public override void Draw(IndexTableWriter writer)
    {
        writer.WriteEntry(this);
        writer.WriteStartElement();
        writer.WriteAttribute(StringTable.GetString(1522540900),
            StringTable.GetString(1522540645));
        writer.WriteAttribute(
            StringTable.GetString(1522540648),
            StringTable.GetString(1522541463));
        if (Context.IsFlagSet())
        {
            writer.WriteAttribute(StringTable.GetString(1522540600), 28);
        }

        writer.WriteAttribute(StringTable.GetString(1522540579), bounds);
        if (!Context.GetOptions().IsEnabled())
        {
            writer.WriteAttribute(StringTable.GetString(1522541467),
                StringTable.GetString(1522541453));
        }

        if (action != null)
        {
            action.Apply(writer);
        }

        writer.WriteEndElement();
        writer.WriteFooter();
    }

    /// <summary>
    /// Before drawing, the action receives the lookup tables it needs: a KeyedSlot gets keys and a
    /// NamedImageLoader gets names. Both checks run, so an action of both kinds gets both.
    /// </summary>
    void IDictionaryWriter.Draw(IndexTableWriter writer, System.Collections.IDictionary names, System.Collections.IDictionary keys)
    {
        if (action != null)
        {
            if ((object)action is KeyedSlot keyedSlot)
            {
                keyedSlot.WriteAttributes(keys);
            }

            if ((object)action is NamedImageLoader namedImageLoader)
            {
                namedImageLoader.WriteAttributes(names);
            }
        }

        Draw(writer);
    }

    internal System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    internal JumpAction GetImage()
    {
        return action;
    }

    private readonly JumpAction action;

    private readonly System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
}

internal sealed class BlockAllocator
{
    public BlockAllocator()
    {
    }

    /// <summary>
    /// Allocates only the first two levels: each of the outerCount arrays holds innerCount null
    /// slots for the caller to fill.
    /// </summary>
    public static short[][][] CreateJagged3D(int outerCount, int innerCount)
    {
        var array = new short[outerCount][][];
        for (var i = 0; i < outerCount; i++)
        {
            array[i] = new short[innerCount][];
        }

        return array;
    }

    /// <summary>
    /// Same layout as CreateJagged3D, plus one BitArray of innerCount bits, all false, for each
    /// outer entry.
    /// </summary>
    public static void CreateJaggedWithBits(int outerCount, int innerCount, out short[][][] blocks, out System.Collections.BitArray[] flags)
    {
        blocks = new short[outerCount][][];
        flags = new System.Collections.BitArray[outerCount];
        for (var i = 0; i < outerCount; i++)
        {
            blocks[i] = new short[innerCount][];
            flags[i] = new System.Collections.BitArray(innerCount);
        }
    }

    /// <summary>
    /// Builds a square jagged array of side floor(sqrt(length)), reading the flat array column by
    /// column so that result[i][j] = source[j * size + i], which transposes row-major data.
    /// Example: {0, 1, 2, 3} gives rows {0, 2} and {1, 3}; a length of 10 gives side 3, and the
    /// last element is ignored.
    /// </summary>
    public static T[][] ToJaggedSquare<T>(T[] source)
    {
        var size = (int)Math.Sqrt(source.Length);
        var result = new T[size][];
        for (var i = 0; i < size; i++)
        {
            result[i] = new T[size];
            for (var j = 0; j < size; j++)
            {
                result[i][j] = source[j * size + i];
            }
        }

        return result;
    }

    /// <summary>
    /// Copies length values from index blockIndex * 8 in each of the first rowCount rows of every
    /// non-null block into new arrays; null blocks stay null. Example: blockIndex 2 copies from
    /// index 16.
    /// </summary>
    public static short[][][] CopyColumns(short[][][] source, int blockIndex, int length, int rowCount)
    {
        var array = new short[source.Length][][];
        for (var i = 0; i < source.Length; i++)
        {
            if (source[i] != null)
            {
                array[i] = new short[rowCount][];
                for (var j = 0; j < rowCount; j++)
                {
                    array[i][j] = new short[length];
                    Array.Copy(source[i][j], blockIndex * 8, array[i][j], 0, length);
                }
            }
        }

        return array;
    }

    /// <summary>
    /// Writes source into target with its top-left at (row, column); target must already have the
    /// covered rows and columns, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public static void CopyIntoGrid<T>(ref T[][] target, T[][] source, int row, int column)
    {
        for (var i = 0; i < source.Length; i++)
        {
            for (var j = 0; j < source[i].Length; j++)
            {
                target[row + i][column + j] = source[i][j];
            }
        }
    }
}

internal sealed class PathSerializer2 : ISerializer
{
    public PathSerializer2()
    {
    }

    /// <summary>
    /// Writes a presence flag, then the brush fields in a fixed order through serializers looked up
    /// by type; nothing marks field boundaries, so Deserialize must read in exactly this order.
    /// Factors and positions share the float[] serializer.
    /// </summary>
    public void Serialize(object value, System.IO.BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        var brush = (PathGradientBrush2)value;
        var sageAbstractSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
        var sageAbstractSerializer2 = SerializerRegistry2.ResolveSerializer(typeof(System.Drawing.Drawing2D.WrapMode));
        var sageAbstractSerializer3 = SerializerRegistry2.ResolveSerializer(typeof(ColorStop[]));
        var sageAbstractSerializer4 = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        var sageAbstractSerializer5 = SerializerRegistry2.ResolveSerializer(typeof(System.Drawing.PointF));
        var sageAbstractSerializer6 = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
        var sageAbstractSerializer7 = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor[]));
        var sageAbstractSerializer8 = SerializerRegistry2.ResolveSerializer(typeof(Aspose.Rendering.GarmenixPath));
        sageAbstractSerializer.Serialize(brush.GetTransform(), writer);
        sageAbstractSerializer2.Serialize(brush.GetWrapMode(), writer);
        sageAbstractSerializer3.Serialize(brush.GetColors(), writer);
        sageAbstractSerializer4.Serialize(brush.GetFactors(), writer);
        sageAbstractSerializer4.Serialize(brush.GetPositions(), writer);
        sageAbstractSerializer8.Serialize(brush.Path, writer);
        sageAbstractSerializer6.Serialize(brush.CenterColor, writer);
        sageAbstractSerializer7.Serialize(brush.SurroundColors, writer);
        sageAbstractSerializer5.Serialize(brush.CenterPoint, writer);
        sageAbstractSerializer5.Serialize(brush.FocusPoint, writer);
    }

    /// <summary>
    /// Reads the fields back in Serialize's order, builds the brush from its path and center point,
    /// then applies the rest; a false flag returns null without reading further.
    /// </summary>
    public object Deserialize(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        var sageAbstractSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
        var sageAbstractSerializer2 = SerializerRegistry2.ResolveSerializer(typeof(System.Drawing.Drawing2D.WrapMode));
        var sageAbstractSerializer3 = SerializerRegistry2.ResolveSerializer(typeof(ColorStop[]));
        var sageAbstractSerializer4 = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        var sageAbstractSerializer5 = SerializerRegistry2.ResolveSerializer(typeof(System.Drawing.PointF));
        var sageAbstractSerializer6 = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
        var sageAbstractSerializer7 = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor[]));
        var sageAbstractSerializer8 = SerializerRegistry2.ResolveSerializer(typeof(Aspose.Rendering.GarmenixPath));
        var transform = (Transform2D)sageAbstractSerializer.Deserialize(reader);
        var wrapMode = (System.Drawing.Drawing2D.WrapMode)sageAbstractSerializer2.Deserialize(reader);
        var array = (ColorStop[])sageAbstractSerializer3.Deserialize(reader);
        var array2 = (float[])sageAbstractSerializer4.Deserialize(reader);
        var array3 = (float[])sageAbstractSerializer4.Deserialize(reader);
        var garmenixPath = (Aspose.Rendering.GarmenixPath)sageAbstractSerializer8.Deserialize(reader);
        var centerColor = (ArgbColor)sageAbstractSerializer6.Deserialize(reader);
        var surroundColors = (ArgbColor[])sageAbstractSerializer7.Deserialize(reader);
        var pointF = (System.Drawing.PointF)sageAbstractSerializer5.Deserialize(reader);
        var pointF2 = (System.Drawing.PointF)sageAbstractSerializer5.Deserialize(reader);
        var brush = new PathGradientBrush2(garmenixPath, pointF)
        {
            CenterColor = centerColor, SurroundColors = surroundColors, FocusPoint = pointF2
        };
        brush.SetColors(array);
        brush.SetFactors(array2);
        brush.SetPositions(array3);
        brush.SetTransform(transform);
        brush.SetWrapMode(wrapMode);
        return brush;
    }
}

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class GroupRecord : WmfObjectBase
{
    /// <summary>
    /// Stored as a list: Children copies it out on get and replaces its contents on set, so
    /// changing the returned array does not change the record.
    /// </summary>
    private readonly System.Collections.Generic.List<WmfObjectBase> children = new System.Collections.Generic.List<WmfObjectBase>();
    [DefaultConstructor]
    private protected GroupRecord()
    {
    }

    public GroupRecord(PrefixedValue prefix) : base(prefix)
    {
    }
    /// <summary>
    /// The same constant that ReadPayload writes first.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        return 1868720672;
    }

    [Serialized]
    public WmfObjectBase[] Children
    {
        get
        {
            return children.ToArray();
        }
        set
        {
            children.Clear();
            if (value != null)
            {
                children.AddRange(value);
            }
        }
    }

    /// <summary>
    /// Adds the group's handler size, 4 bytes for the leading constant and 4 for the child count,
    /// plus each child's minimum size less its handler size, since only the children's payloads are
    /// written.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinPayloadSize()
    {
        var size = 0;
        size += GetHandler().GetSize();
        size += 4;
        size += 4;
        foreach (var child in children)
        {
            size += child.GetMinPayloadSize() - child.GetHandler().GetSize();
        }

        return size;
    }

    /// <summary>
    /// Writes the constant as a big-endian Int32, then the child count and each child's payload in
    /// list order; when Children is null, four zero bytes are written as the count.
    /// </summary>
    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1868720672));
        if (Children != null)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Children.Length));
            foreach (var child in Children)
            {
                child.WritePayload(stream);
            }
        }
        else
        {
            stream.Write(new byte[4]);
        }
    }
}
