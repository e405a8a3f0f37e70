/*
 * Decompresses a bzip2 stream one byte at a time, pulling bits from the wrapped stream only as
 * they are needed. The constructor checks the four-byte signature, sizes the block arrays from the
 * level digit and calls InitBlock. InitBlock reads a block's Huffman tables and symbols through
 * DecodeBlock into blockBytes, then builds transformVector to undo the block sort. ReadByte
 * returns the byte already prepared in currentByte and advances a state machine whose Setup
 * methods walk transformVector, expand runs and update the block CRC. When a block runs out,
 * EndBlock checks its CRC and InitBlock either starts the next block or checks the combined CRC
 * and ends the stream.
 */
using System;
using System.IO;

/// <summary>
/// Reads data compressed in the bzip2 format.
/// </summary>
internal class Bzip2DecompressStream : ByteStreamBase
{
    /// <summary>
    /// 48-bit markers read by InitBlock: the first starts a compressed block, the second ends the
    /// stream and is followed by the combined CRC.
    /// </summary>
    private const long BlockHeaderMagic = 0x314159265359L;
    private const long StreamEndMagic = 0x177245385090L;
    /// <summary>
    /// Selectors past this count are still read from the bit stream but are not stored.
    /// </summary>
    private const int MaxSelectors = 18002;
    /// <summary>
    /// Bounds every code length; limits and bases rows have 21 entries so index 20 is valid.
    /// </summary>
    private const int MaxCodeLength = 20;
    /// <summary>
    /// Number of symbols decoded with one selector's table before DecodeBlock moves to the next
    /// selector.
    /// </summary>
    private const int GroupSize = 50;

    /// <summary>
    /// Values of state, telling ReadByte which Setup method produces the byte after currentByte.
    /// State stays 0 only when the stream ends at once, and ReadByte then returns -1 without
    /// looking at it.
    /// </summary>
    private const int StateRandomPartB = 1;
    private const int StateRandomPartC = 2;
    private const int StateNoRandomPartB = 3;
    private const int StateNoRandomPartC = 4;

    /// <summary>
    /// Index of the last byte written to blockBytes, so the block holds lastIndex + 1 bytes; -1
    /// while the block is empty.
    /// </summary>
    private int lastIndex;
    private int originalPointer;
    private int blockSize100k;
    /// <summary>
    /// The low bitCount bits of bitBuffer are the unread bits, most significant first; higher bits
    /// are stale and masked off on every read.
    /// </summary>
    private int bitBuffer;
    private int bitCount;
    private int symbolsInUseCount;
    /// <summary>
    /// For each position in byte-sorted order of blockBytes (equal bytes kept in index order), the
    /// index of that byte in blockBytes; each output step follows one link.
    /// </summary>
    private int[] transformVector;
    private byte[] blockBytes;
    private Stream baseStream;
    private bool isStreamEnd;
    private int state;
    private int storedBlockCrc;
    private int storedCombinedCrc;
    private int computedCombinedCrc;
    /// <summary>
    /// Block bytes consumed by output, including each repeat-count byte; the block is exhausted
    /// once this passes lastIndex.
    /// </summary>
    private int outputCount;
    private int runCount;
    /// <summary>
    /// previousChar and currentChar compare consecutive output bytes; currentChar is reset to 256
    /// per block so the first byte never matches.
    /// </summary>
    private int previousChar;
    private int currentChar;
    /// <summary>
    /// Used only as the loop counter in InitBlock.
    /// </summary>
    private int loopIndex;
    private int transformPosition;
    /// <summary>
    /// randomToGo counts down to the next byte whose low bit is flipped; randomTablePosition cycles
    /// through 512 entries of RandomNumbers.
    /// </summary>
    private int randomToGo;
    private int randomTablePosition;
    /// <summary>
    /// repeatIndex counts the extra copies already emitted out of repeatCount after a run of four
    /// equal bytes.
    /// </summary>
    private int repeatIndex;
    private int repeatCount;
    private readonly Crc32Calculator2 crc = new Crc32Calculator2();
    private byte[] symbolMap = new byte[256];
    private byte[] selectors = new byte[MaxSelectors];
    private int[] charCounts = new int[256];
    /// <summary>
    /// Canonical Huffman decode tables, one row per coding table (at most 6); permutations rows
    /// hold 258 entries, enough for 256 byte symbols plus the two run symbols.
    /// </summary>
    private int[][] limits = CreateJaggedArray(6, 21);
    private int[][] bases = CreateJaggedArray(6, 21);
    private int[][] permutations = CreateJaggedArray(6, 258);
    private int[] minLengths = new int[6];
    /// <summary>
    /// Byte that the next ReadByte returns; -1 until the first block is set up.
    /// </summary>
    private int currentByte = -1;

    public Bzip2DecompressStream(Stream stream)
    {
        baseStream = stream;
        bitCount = 0;
        bitBuffer = 0;

        int signatureB = baseStream.ReadByte();
        int signatureZ = baseStream.ReadByte();
        int signatureH = baseStream.ReadByte();
        int level = baseStream.ReadByte();
        // Only the last read is checked for end of input; an earlier -1 fails the signature check
        // instead.
        if (level < 0)
        {
            throw new EndOfStreamException();
        }

        if (signatureB != 'B' || signatureZ != 'Z' || signatureH != 'h' || level < '1' || level > '9')
        {
            throw new IOException(StringTable2.Lookup(-2077849967));
        }

        // The level digit sets the block size: '9' gives a 900000-byte blockBytes and a
        // 900000-entry transformVector.
        blockSize100k = level - '0';
        int blockSize = 100000 * blockSize100k;
        blockBytes = new byte[blockSize];
        transformVector = new int[blockSize];
        computedCombinedCrc = 0;
        // Decodes the first block now, so corrupt or truncated input throws from the constructor
        // and the first ReadByte already has a byte ready.
        InitBlock();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Stops at stream end and returns the number of bytes copied, 0 once the stream is
        // exhausted.
        Guard.CheckBuffer(buffer, offset, count);
        int read = 0;
        while (read < count)
        {
            int value = ReadByte();
            if (value < 0)
            {
                break;
            }

            buffer[offset + read++] = (byte)value;
        }

        return read;
    }

    public override int ReadByte()
    {
        if (isStreamEnd)
        {
            return -1;
        }

        // Returns the byte prepared by the previous step, then advances. If the advance meets the
        // end marker, isStreamEnd makes the next call return -1.
        int result = currentByte;
        switch (state)
        {
            case StateRandomPartB:
                SetupRandomPartB();
                break;
            case StateRandomPartC:
                SetupRandomPartC();
                break;
            case StateNoRandomPartB:
                SetupNoRandomPartB();
                break;
            case StateNoRandomPartC:
                SetupNoRandomPartC();
                break;
            default:
                throw new InvalidOperationException();
        }

        return result;
    }

    private void InitBlock()
    {
        // The marker chooses the path: a block header decodes a block, the end marker checks the
        // combined CRC, and anything else is an error.
        long magic = ReadLong48();
        if (magic != BlockHeaderMagic)
        {
            if (magic != StreamEndMagic)
            {
                throw new IOException(StringTable2.Lookup(-2077849923));
            }

            storedCombinedCrc = ReadInt32();
            if (storedCombinedCrc != computedCombinedCrc)
            {
                throw new IOException(StringTable2.Lookup(-2077849948));
            }

            isStreamEnd = true;
            return;
        }

        storedBlockCrc = ReadInt32();
        // A set bit sends output through the random state chain.
        bool isRandomised = ReadBit() == 1;
        DecodeBlock();
        // Reset after decoding because the CRC covers the bytes the Setup methods emit, not the
        // stored symbols.
        crc.Reset();

        // cumulativeCounts[c] is the number of block bytes smaller than c. For the block "bab":
        // a=1 and b=2, so cumulative[a]=0 and cumulative[b]=1.
        int[] cumulativeCounts = new int[257];
        int sum = 0;
        cumulativeCounts[0] = 0;
        for (loopIndex = 0; loopIndex < 256; loopIndex++)
        {
            sum += charCounts[loopIndex];
            cumulativeCounts[loopIndex + 1] = sum;
        }

        if (sum != lastIndex + 1)
        {
            throw new InvalidOperationException();
        }

        // Stable counting sort. For "bab": index 0 (b) gives T[1]=0, index 1 (a) gives T[0]=1, and
        // index 2 (b) gives T[2]=2, so T=[1,0,2].
        for (loopIndex = 0; loopIndex <= lastIndex; loopIndex++)
        {
            byte value = blockBytes[loopIndex];
            transformVector[cumulativeCounts[value]++] = loopIndex;
        }

        transformPosition = transformVector[originalPointer];
        runCount = 0;
        outputCount = 0;
        // 256 cannot equal any byte value, so run counting starts fresh in each block.
        currentChar = 256;

        if (isRandomised)
        {
            randomToGo = 0;
            randomTablePosition = 0;
            SetupRandomPartA();
            return;
        }

        SetupNoRandomPartA();
    }

    private void EndBlock()
    {
        int computedBlockCrc = crc.GetFinalCrc();
        if (storedBlockCrc != computedBlockCrc)
        {
            throw new IOException(StringTable2.Lookup(-2077849907));
        }

        // The running value is rotated left one bit before each block CRC is mixed in, so block
        // order affects the result.
        computedCombinedCrc = BitOperations.RotateLeft(computedCombinedCrc, 1) ^ computedBlockCrc;
    }

    /// <summary>
    /// Drops the reference to the wrapped stream without disposing it, unlike Dispose, which
    /// disposes it first.
    /// </summary>
    protected void ReleaseStream(bool disposing)
    {
        if (disposing)
        {
            CloseStream(false);
        }

        base.Dispose(disposing);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            CloseStream(true);
        }

        base.Dispose(disposing);
    }

    private void CloseStream(bool disposeStream)
    {
        if (baseStream != null)
        {
            if (disposeStream)
            {
                baseStream.Dispose();
            }

            baseStream = null;
        }
    }

    private int ReadBit()
    {
        // An empty buffer is replaced by a whole new byte; its top bit is returned and seven bits
        // are left.
        if (bitCount == 0)
        {
            bitBuffer = ReadStreamByte();
            bitCount = 7;
            return bitBuffer >> 7;
        }

        bitCount--;
        return (bitBuffer >> bitCount) & 1;
    }

    private int ReadBits(int count)
    {
        // Between calls bitCount is at most 7, so a 24-bit read keeps at most 31 meaningful bits
        // in the int buffer.
        while (bitCount < count)
        {
            bitBuffer = (bitBuffer << 8) | ReadStreamByte();
            bitCount += 8;
        }

        bitCount -= count;
        return (bitBuffer >> bitCount) & ((1 << count) - 1);
    }

    private int ReadSmallBits(int count)
    {
        // One refill is enough because bitCount is at most 7 on entry and callers ask for 2, 3 or
        // 5 bits.
        if (bitCount < count)
        {
            bitBuffer = (bitBuffer << 8) | ReadStreamByte();
            bitCount += 8;
        }

        bitCount -= count;
        return (bitBuffer >> bitCount) & ((1 << count) - 1);
    }

    private int ReadInt32()
    {
        // ReadBits cannot return 32 bits: in C#, 1 << 32 is 1, so the mask would be 0.
        return (ReadBits(16) << 16) | ReadBits(16);
    }

    private long ReadLong48()
    {
        // Cast to long before shifting so the high 24 bits are kept.
        return ((long)ReadBits(24) << 24) | ReadBits(24);
    }

    /// <summary>
    /// Codes are assigned by length, then by symbol number. A len-bit code minus baseTable[len]
    /// gives the symbol's rank in permutation, and limit[len] is the first len-bit code past that
    /// length. Example: lengths A=1, B=2, C=2 give permutation [A,B,C], base[1]=0, limit[1]=1,
    /// base[2]=1, limit[2]=4. Code 0 is A, 10 (2) is rank 1 (B), and 11 (3) is rank 2 (C).
    /// </summary>
    private void CreateDecodeTables(int[] limit, int[] baseTable, int[] permutation, byte[] lengths, int minLength, int maxLength, int alphabetSize)
    {
        // Clearing leaves limit 0 above maxLength, so an invalid code keeps extending until
        // DecodeSymbol throws past MaxCodeLength.
        Array.Clear(baseTable, 0, baseTable.Length);
        Array.Clear(limit, 0, limit.Length);

        int symbolCount = 0;
        int firstCode = 0;
        for (int length = minLength; length <= maxLength; length++)
        {
            for (int symbol = 0; symbol < alphabetSize; symbol++)
            {
                if (lengths[symbol] == length)
                {
                    permutation[symbolCount++] = symbol;
                }
            }

            baseTable[length] = firstCode;
            limit[length] = firstCode + symbolCount;
            // The next base is 2*firstCode plus the running symbol total, which is the next
            // length's first code minus the symbols already ranked.
            firstCode += firstCode + symbolCount;
        }
    }

    private int ReadTables()
    {
        symbolsInUseCount = 0;

        // A 16-bit mask of 16-byte groups, then a 16-bit mask for each present group, most
        // significant bit first. Group 6 with inner bit 1 yields byte 97.
        int inUseGroups = ReadBits(16);
        for (int group = 0; group < 16; group++)
        {
            if ((inUseGroups & (0x8000 >> group)) != 0)
            {
                int inUse = ReadBits(16);
                int groupStart = group * 16;
                for (int bit = 0; bit < 16; bit++)
                {
                    if ((inUse & (0x8000 >> bit)) != 0)
                    {
                        symbolMap[symbolsInUseCount++] = (byte)(groupStart + bit);
                    }
                }
            }
        }

        if (symbolsInUseCount < 1)
        {
            throw new InvalidOperationException();
        }

        // Symbols 0 and 1 are run symbols, 2..used select move-to-front positions 1..used-1, and
        // used+1 ends the block.
        int alphabetSize = symbolsInUseCount + 2;
        int tableCount = ReadSmallBits(3);
        if (tableCount < 2 || tableCount > 6)
        {
            throw new InvalidOperationException();
        }

        int selectorCount = ReadBits(15);
        if (selectorCount < 1)
        {
            throw new InvalidOperationException();
        }

        // Move-to-front list of the table numbers, one per nibble.
        uint moveToFront = 0x543210u;
        // Each selector is unary: the count of 1 bits before a 0 is a move-to-front position,
        // which must be below tableCount. Position 2 on 0x543210 gives 0x543102 and selects table
        // 2.
        for (int i = 0; i < selectorCount; i++)
        {
            int position = 0;
            while (ReadBit() == 1)
            {
                if (++position >= tableCount)
                {
                    throw new InvalidOperationException();
                }
            }

            if (i < MaxSelectors)
            {
                switch (position)
                {
                    case 0:
                        break;
                    case 1:
                        // Each case moves nibble n to the low nibble, shifts the n lower nibbles
                        // up by one and keeps the higher ones.
                        moveToFront = ((moveToFront >> 4) & 0xFu) | ((moveToFront << 4) & 0xF0u) | (moveToFront & 0xFFFF00u);
                        break;
                    case 2:
                        moveToFront = ((moveToFront >> 8) & 0xFu) | ((moveToFront << 4) & 0xFF0u) | (moveToFront & 0xFFF000u);
                        break;
                    case 3:
                        moveToFront = ((moveToFront >> 12) & 0xFu) | ((moveToFront << 4) & 0xFFF0u) | (moveToFront & 0xFF0000u);
                        break;
                    case 4:
                        moveToFront = ((moveToFront >> 16) & 0xFu) | ((moveToFront << 4) & 0xFFFF0u) | (moveToFront & 0xF00000u);
                        break;
                    case 5:
                        moveToFront = ((moveToFront >> 20) & 0xFu) | ((moveToFront << 4) & 0xFFFFF0u);
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                selectors[i] = (byte)(moveToFront & 0xFu);
            }
        }

        // Reused for every table; every entry is rewritten. Lengths are delta-coded from a 5-bit
        // start. Each 2-bit pair's first bit means -1 if set, +1 if clear, and its second bit says
        // whether another pair follows. Pairs 01 then 10 leave the length unchanged.
        byte[] lengths = new byte[alphabetSize];
        for (int table = 0; table < tableCount; table++)
        {
            int maxLength = 0;
            int minLength = 32;
            int currentLength = ReadSmallBits(5);
            if (currentLength < 1 || currentLength > MaxCodeLength)
            {
                throw new InvalidOperationException();
            }

            for (int symbol = 0; symbol < alphabetSize; symbol++)
            {
                int hasChange = ReadBit();
                while (hasChange != 0)
                {
                    int change = ReadSmallBits(2);
                    currentLength += 1 - (change & 2);
                    if (currentLength < 1 || currentLength > MaxCodeLength)
                    {
                        throw new InvalidOperationException();
                    }

                    hasChange = change & 1;
                }

                lengths[symbol] = (byte)currentLength;
                maxLength = Math.Max(maxLength, currentLength);
                minLength = Math.Min(minLength, currentLength);
            }

            CreateDecodeTables(limits[table], bases[table], permutations[table], lengths, minLength, maxLength, alphabetSize);
            minLengths[table] = minLength;
        }

        return selectorCount;
    }

    private int DecodeSymbol(int[] limit, int[] baseTable, int[] permutation, int minLength, int alphabetSize)
    {
        int length = minLength;
        // Starts with minLength bits, then appends one bit while the code is at or past that
        // length's limit.
        int code = ReadBits(minLength);
        for (; code >= limit[length]; code = (code << 1) | ReadBit())
        {
            if (++length > MaxCodeLength)
            {
                throw new InvalidOperationException();
            }
        }

        int index = code - baseTable[length];
        if (index >= alphabetSize)
        {
            throw new InvalidOperationException();
        }

        return permutation[index];
    }

    private void DecodeBlock()
    {
        int maxBlockLength = 100000 * blockSize100k;
        originalPointer = ReadBits(24);
        // A loose bound here; after decoding, the pointer must also fall within the decoded bytes.
        if (originalPointer > 10 + maxBlockLength)
        {
            throw new InvalidOperationException();
        }

        int selectorCount = ReadTables();
        int alphabetSize = symbolsInUseCount + 2;
        int endOfBlock = symbolsInUseCount + 1;
        Array.Clear(charCounts, 0, charCounts.Length);

        // The move-to-front list starts as the in-use byte values in ascending order.
        byte[] moveToFront = new byte[symbolsInUseCount];
        for (int i = 0; i < symbolsInUseCount; i++)
        {
            moveToFront[i] = symbolMap[i];
        }

        lastIndex = -1;
        int groupIndex = 0;
        // Starts one lower because the first symbol is decoded before the loop; the table changes
        // every 50 symbols.
        int groupRemaining = GroupSize - 1;
        int table = selectors[groupIndex];
        int minLength = minLengths[table];
        int[] limit = limits[table];
        int[] permutation = permutations[table];
        int[] baseTable = bases[table];

        int symbol = DecodeSymbol(limit, baseTable, permutation, minLength, alphabetSize);
        while (symbol != endOfBlock)
        {
            // Runs are bijective base 2: symbol 0 adds weight, symbol 1 adds twice the weight, and
            // weight doubles each time. Sequence 0,1 gives 1+4=5, and 1 alone gives 2. The run
            // repeats the front byte and leaves the list unchanged.
            if (symbol <= 1)
            {
                int weight = 1;
                int runLength = 0;
                do
                {
                    // Caps the run before its length can overflow.
                    if (weight > 1048576)
                    {
                        throw new InvalidOperationException();
                    }

                    runLength += weight << symbol;
                    weight <<= 1;

                    if (groupRemaining == 0)
                    {
                        if (++groupIndex >= selectorCount)
                        {
                            throw new InvalidOperationException();
                        }

                        groupRemaining = GroupSize;
                        table = selectors[groupIndex];
                        minLength = minLengths[table];
                        limit = limits[table];
                        permutation = permutations[table];
                        baseTable = bases[table];
                    }

                    groupRemaining--;
                    symbol = DecodeSymbol(limit, baseTable, permutation, minLength, alphabetSize);
                }
                while (symbol <= 1);

                byte value = moveToFront[0];
                charCounts[value] += runLength;
                // Rejects a run that would write at or past maxBlockLength.
                if (lastIndex >= maxBlockLength - runLength)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2077849865));
                }

                while (--runLength >= 0)
                {
                    blockBytes[++lastIndex] = value;
                }
            }
            else
            {
                // Symbol s takes list entry s-1 and moves it to the front: [a,b,c] with symbol 3
                // yields c and becomes [c,a,b].
                if (++lastIndex >= maxBlockLength)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2077849865));
                }

                byte value = moveToFront[symbol - 1];
                charCounts[value]++;
                blockBytes[lastIndex] = value;

                // Both branches shift entries 0..s-2 up by one; Array.Copy handles the overlapping
                // ranges.
                if (symbol <= 16)
                {
                    for (int i = symbol - 1; i > 0; i--)
                    {
                        moveToFront[i] = moveToFront[i - 1];
                    }
                }
                else
                {
                    Array.Copy(moveToFront, 0, moveToFront, 1, symbol - 1);
                }

                moveToFront[0] = value;

                if (groupRemaining == 0)
                {
                    if (++groupIndex >= selectorCount)
                    {
                        throw new InvalidOperationException();
                    }

                    groupRemaining = GroupSize;
                    table = selectors[groupIndex];
                    minLength = minLengths[table];
                    limit = limits[table];
                    permutation = permutations[table];
                    baseTable = bases[table];
                }

                groupRemaining--;
                symbol = DecodeSymbol(limit, baseTable, permutation, minLength, alphabetSize);
            }
        }

        if (originalPointer > lastIndex)
        {
            throw new InvalidOperationException();
        }

        int blockLength = lastIndex + 1;
        // The sign bit ends up set if any count is negative or exceeds the block length.
        int check = 0;
        for (int i = 0; i <= 255; i++)
        {
            int count = charCounts[i];
            check |= count;
            check |= blockLength - count;
        }

        if (check < 0)
        {
            throw new InvalidOperationException();
        }
    }

    private int ReadStreamByte()
    {
        // Truncated input throws instead of yielding a partial block.
        int value = baseStream.ReadByte();
        if (value < 0)
        {
            throw new EndOfStreamException();
        }

        return value & 0xFF;
    }

    private void SetupRandomPartA()
    {
        if (outputCount <= lastIndex)
        {
            previousChar = currentChar;
            // Emits the next byte of the unsorted block by following one transformVector link.
            currentChar = blockBytes[transformPosition];
            transformPosition = transformVector[transformPosition];
            if (randomToGo == 0)
            {
                randomToGo = StreamWrapperBase2.RandomNumbers[randomTablePosition++];
                randomTablePosition &= 511;
            }

            randomToGo--;
            // Flips the low bit when the countdown reaches 1.
            currentChar ^= randomToGo == 1 ? 1 : 0;
            outputCount++;
            currentByte = currentChar;
            state = StateRandomPartB;
            crc.Update((byte)currentChar);
            return;
        }

        // The block is used up: its CRC is checked before the next block or the stream end is
        // read.
        EndBlock();
        InitBlock();
    }

    private void SetupNoRandomPartA()
    {
        if (outputCount <= lastIndex)
        {
            previousChar = currentChar;
            currentChar = blockBytes[transformPosition];
            transformPosition = transformVector[transformPosition];
            outputCount++;
            currentByte = currentChar;
            state = StateNoRandomPartB;
            crc.Update((byte)currentChar);
            return;
        }

        EndBlock();
        InitBlock();
    }

    private void SetupRandomPartB()
    {
        // Counts equal bytes. Example: "aaaa" followed by count byte 3 yields seven a's; four come
        // through PartA and three through PartC.
        if (currentChar != previousChar)
        {
            runCount = 1;
            SetupRandomPartA();
            return;
        }

        if (++runCount < 4)
        {
            SetupRandomPartA();
            return;
        }

        // After four equal bytes, the next block byte is a repeat count from 0 to 255, not data;
        // PartC counts it in outputCount.
        repeatCount = blockBytes[transformPosition];
        transformPosition = transformVector[transformPosition];
        if (randomToGo == 0)
        {
            randomToGo = StreamWrapperBase2.RandomNumbers[randomTablePosition++];
            randomTablePosition &= 511;
        }

        randomToGo--;
        repeatCount ^= randomToGo == 1 ? 1 : 0;
        repeatIndex = 0;
        state = StateRandomPartC;
        SetupRandomPartC();
    }

    private void SetupNoRandomPartB()
    {
        if (currentChar != previousChar)
        {
            runCount = 1;
            SetupNoRandomPartA();
            return;
        }

        if (++runCount < 4)
        {
            SetupNoRandomPartA();
            return;
        }

        repeatCount = blockBytes[transformPosition];
        transformPosition = transformVector[transformPosition];
        state = StateNoRandomPartC;
        repeatIndex = 0;
        SetupNoRandomPartC();
    }

    private void SetupRandomPartC()
    {
        // Emits one extra copy per call; a count of 0 goes straight back to PartA.
        if (repeatIndex < repeatCount)
        {
            currentByte = currentChar;
            crc.Update((byte)currentChar);
            repeatIndex++;
            return;
        }

        // Accounts for the count byte, and resets runCount so the next byte starts a new run.
        outputCount++;
        runCount = 0;
        SetupRandomPartA();
    }

    private void SetupNoRandomPartC()
    {
        if (repeatIndex < repeatCount)
        {
            currentByte = currentChar;
            crc.Update((byte)currentChar);
            repeatIndex++;
            return;
        }

        outputCount++;
        runCount = 0;
        SetupNoRandomPartA();
    }

    internal static int[][] CreateJaggedArray(int rows, int columns)
    {
        int[][] result = new int[rows][];
        for (int i = 0; i < rows; i++)
        {
            result[i] = new int[columns];
        }

        return result;
    }
}
