/*
 * Keeps the state used to walk a BlockEncoder image one block at a time and one row at a time.
 * That state includes edge arrays, a 72-byte left-predictor column, a 37-byte neighbour buffer, a
 * 3328-byte work buffer and one long record per block in axhg. The constructor fixes buffer
 * offsets and then runs Initialize, which starts row 0, sets the block counter to axgu × axgw and
 * clears the shared buffers. BuildPredictorEdges, LoadNextMode, PackBlockBits, EmitBlockPlanes and
 * SaveEdges all read the positions of the current block. AdvanceBlock moves those positions on and
 * calls StartRow at the end of each row, so work on a block has to finish before advancing.
 */
using System.Collections.Generic;

internal sealed class FrameCoder
{
    /// <summary>
    /// This is the floor of the ramp in ComputeLevel and its result once no blocks remain; it is
    /// taken from axhz.
    /// </summary>
    readonly int baseLevel;

    /// <summary>
    /// Destination line width for both chroma planes, taken from the second entry of
    /// axgq().GetOffsets(); the first entry becomes the luma width held in qIndex.
    /// </summary>
    readonly int chromaStride;

    /// <summary>
    /// Start of the V section of predictorLeft. With the default lumaStart of 16, luma occupies
    /// 16..31, U 48..55 and V 64..71, and each section has a corner byte just before it.
    /// </summary>
    readonly int pointerV;

    /// <summary>
    /// Blocks still to process; AdvanceBlock decrements it, and ComputeLevel compares it with
    /// total.
    /// </summary>
    int remaining;

    int total;

    /// <summary>
    /// Index of the current block within its row. StartRow resets it to 0, so records in axhg are
    /// addressed per row.
    /// </summary>
    int blockIndex;

    long[][] bitCounts;

    ArithmeticEncoder reference;

    bool ready;

    BlockEncoder image;

    int mode;

    /// <summary>
    /// Layout: 17 left-column bytes (reversed, with the corner last), then 16 bytes above the
    /// block, then 4 above-right.
    /// </summary>
    byte[] bitBuffer;

    int bitPos;

    int[] levels;

    long accumulator;

    int[] flags;

    int pointerU;

    long lastRecord;

    byte[] topEdge;

    int lumaRowPos;

    int lumaColPos;

    int mbRow;

    int lumaStart;

    int qIndex;

    byte[] leftEdge;

    int leftPos;

    int cursor;

    byte[] predictorLeft;

    /// <summary>
    /// From workOffsetU (512) the buffer is read as 32-byte rows: 16 luma bytes, then 8 U bytes at
    /// +16 and 8 V bytes at +24.
    /// </summary>
    byte[] workBuffer;

    int workOffsetY;

    int workOffsetU;

    int workOffsetV;

    int rowIndex;

    int pixelIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameCoder"/> class.
    /// </summary>
    /// <param name="bitmap">The source image data.</param>
    /// <param name="predict">The initial luma start offset.</param>
    public FrameCoder(BlockEncoder bitmap, int predict)
    {
        this.SetImage(bitmap);

        // Fill declarations
        this.SetBitBuffer(new byte[37]);
        this.SetFlags(new int[9]);
        this.SetLevels(new int[9]);
        this.SetPredictorLeft(new byte[72]);
        this.SetWorkBuffer(new byte[3328]);
        this.SetBitCounts(new long[4][]);
        for (int i = 0; i < 4; i++)
        {
            this.GetBitCounts()[i] = new long[3];
        }
        this.SetQIndex(bitmap.axgq().GetOffsets()[0]);
        this.chromaStride = bitmap.axgq().GetOffsets()[1];

        // Set initial values
        this.SetCursor(0);
        // With a cursor of 0 the offsets come out as U 512, Y 1024 and V 1536.
        this.SetWorkOffsetU(this.GetCursor() + 512);
        this.SetWorkOffsetY(this.GetWorkOffsetU() + 512);
        this.SetWorkOffsetV(this.GetWorkOffsetY() + 512);

        this.baseLevel = bitmap.axhz();
        this.SetLumaStart(predict);
        this.SetPointerU(this.GetLumaStart() + 16 + 16);
        this.pointerV = this.GetPointerU() + 16;
        // Initialize must run last because StartRow and ResetEdges read the image, lumaStart,
        // pointerU and pointerV set above.
        this.Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameCoder"/> class.
    /// </summary>
    /// <param name="bitmap">The source image data.</param>
    public FrameCoder(BlockEncoder bitmap): this(bitmap, 16)
    {
    }

    public long[][] GetBitCounts()
    {
        return this.bitCounts;
    }

    public void SetBitCounts(long[][] value)
    {
        this.bitCounts = value;
    }

    public ArithmeticEncoder GetReference()
    {
        return this.reference;
    }

    public void SetReference(ArithmeticEncoder value)
    {
        this.reference = value;
    }

    public bool IsReady()
    {
        return this.ready;
    }

    public void SetReady(bool value)
    {
        this.ready = value;
    }

    public BlockEncoder GetImage()
    {
        return this.image;
    }

    public void SetImage(BlockEncoder value)
    {
        this.image = value;
    }

    public int GetMode()
    {
        return this.mode;
    }

    public void SetMode(int value)
    {
        this.mode = value;
    }

    public byte[] GetBitBuffer()
    {
        return this.bitBuffer;
    }

    public void SetBitBuffer(byte[] value)
    {
        this.bitBuffer = value;
    }

    public int GetBitPos()
    {
        return this.bitPos;
    }

    public void SetBitPos(int value)
    {
        this.bitPos = value;
    }

    public int[] GetLevels()
    {
        return this.levels;
    }

    public void SetLevels(int[] value)
    {
        this.levels = value;
    }

    public long GetAccumulator()
    {
        return this.accumulator;
    }

    public void SetAccumulator(long value)
    {
        this.accumulator = value;
    }

    public int[] GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int[] value)
    {
        this.flags = value;
    }

    public int GetPointerU()
    {
        return this.pointerU;
    }

    public void SetPointerU(int value)
    {
        this.pointerU = value;
    }

    public long GetLastRecord()
    {
        return this.lastRecord;
    }

    public void SetLastRecord(long value)
    {
        this.lastRecord = value;
    }

    public byte[] GetTopEdge()
    {
        return this.topEdge;
    }

    public void SetTopEdge(byte[] value)
    {
        this.topEdge = value;
    }

    public int GetLumaRowPos()
    {
        return this.lumaRowPos;
    }

    public void SetLumaRowPos(int value)
    {
        this.lumaRowPos = value;
    }

    public int GetLumaColPos()
    {
        return this.lumaColPos;
    }

    public void SetLumaColPos(int value)
    {
        this.lumaColPos = value;
    }

    public int GetMbRow()
    {
        return this.mbRow;
    }

    public void SetMbRow(int value)
    {
        this.mbRow = value;
    }

    public int GetLumaStart()
    {
        return this.lumaStart;
    }

    public void SetLumaStart(int value)
    {
        this.lumaStart = value;
    }

    public int GetQIndex()
    {
        return this.qIndex;
    }

    public void SetQIndex(int value)
    {
        this.qIndex = value;
    }

    public byte[] GetLeftEdge()
    {
        return this.leftEdge;
    }

    public void SetLeftEdge(byte[] value)
    {
        this.leftEdge = value;
    }

    public int GetLeftPos()
    {
        return this.leftPos;
    }

    public void SetLeftPos(int value)
    {
        this.leftPos = value;
    }

    public int GetCursor()
    {
        return this.cursor;
    }

    public void SetCursor(int value)
    {
        this.cursor = value;
    }

    public byte[] GetPredictorLeft()
    {
        return this.predictorLeft;
    }

    public void SetPredictorLeft(byte[] value)
    {
        this.predictorLeft = value;
    }

    public byte[] GetWorkBuffer()
    {
        return this.workBuffer;
    }

    public void SetWorkBuffer(byte[] value)
    {
        this.workBuffer = value;
    }

    public int GetWorkOffsetY()
    {
        return this.workOffsetY;
    }

    public void SetWorkOffsetY(int value)
    {
        this.workOffsetY = value;
    }

    public int GetWorkOffsetU()
    {
        return this.workOffsetU;
    }

    public void SetWorkOffsetU(int value)
    {
        this.workOffsetU = value;
    }

    public int GetWorkOffsetV()
    {
        return this.workOffsetV;
    }

    public void SetWorkOffsetV(int value)
    {
        this.workOffsetV = value;
    }

    public int GetRowIndex()
    {
        return this.rowIndex;
    }

    public void SetRowIndex(int value)
    {
        this.rowIndex = value;
    }

    public int GetPixelIndex()
    {
        return this.pixelIndex;
    }

    public void SetPixelIndex(int value)
    {
        this.pixelIndex = value;
    }

    /// <summary>
    /// Packs the block's flag and level bits into the current block record.
    /// </summary>
    public void PackBlockBits()
    {
        // Flags 0..8 go to bits 12, 13, 14, 15, 18, 19, 22, 23 and 24, and levels 0, 1, 2, 4 and 6
        // go to bits 3, 7, 11, 17 and 21. The whole record is replaced, and every shift stays
        // below bit 25, so int arithmetic is enough.
        long result = 0;

        result |= this.GetFlags()[0] << 12 | this.GetFlags()[1] << 13;
        result |= this.GetFlags()[2] << 14 | this.GetFlags()[3] << 15;
        result |= this.GetFlags()[4] << 18 | this.GetFlags()[5] << 19;
        result |= this.GetFlags()[6] << 22 | this.GetFlags()[7] << 23;
        result |= this.GetFlags()[8] << 24;
        result |= this.GetLevels()[0] << 3 | this.GetLevels()[1] << 7;
        result |= this.GetLevels()[2] << 11;
        result |= this.GetLevels()[4] << 17 | this.GetLevels()[6] << 21;
        this.GetImage().axhg()[this.blockIndex] = result;
    }

    /// <summary>
    /// Copies the luma and chroma planes of the current block to the image buffers.
    /// </summary>
    /// <param name="canSkipAlignment">If set to <c>true</c> the planes are copied.</param>
    public void EmitBlockPlanes(bool canSkipAlignment)
    {
        if (canSkipAlignment)
        {
            int offsetY = this.GetWorkOffsetU();
            int offsetU = this.GetWorkOffsetU() + 16;
            int offsetV = this.GetWorkOffsetU() + 24;

            DecodingState bitmapSpan = this.GetImage().axgq();

            // Destination offsets lie mbRow × 16 lines (8 for chroma) down and one block width
            // across, with qIndex and chromaStride as the line widths.
            int ofsY = (this.GetMbRow() * this.GetQIndex() + this.GetLumaColPos()) * 16;
            int ofsU = (this.GetMbRow() * this.chromaStride + this.GetLumaColPos()) * 8;
            int ofsV = (this.GetMbRow() * this.chromaStride + this.GetLumaColPos()) * 8;

            // The remaining width and height are clipped to 16 for edge blocks. Chroma halves
            // them, rounding up, so 5 becomes 3.
            int lineCount = bitmapSpan.GetCurrentRow() - this.GetLumaColPos() * 16;
            int stripCount = bitmapSpan.GetCurrentColumn() - this.GetMbRow() * 16;
            if (lineCount > 16)
            {
                lineCount = 16;
            }

            if (stripCount > 16)
            {
                stripCount = 16;
            }

            this.CopyPlane(this.GetWorkBuffer(), offsetY, bitmapSpan.GetBuffers()[0], ofsY, this.GetQIndex(), lineCount, stripCount);

            lineCount = (lineCount + 1) >> 1;
            stripCount = (stripCount + 1) >> 1;

            this.CopyPlane(this.GetWorkBuffer(), offsetU, bitmapSpan.GetBuffers()[1], ofsU, this.chromaStride, lineCount, stripCount);
            this.CopyPlane(this.GetWorkBuffer(), offsetV, bitmapSpan.GetBuffers()[2], ofsV, this.chromaStride, lineCount, stripCount);
        }
    }

    /// <summary>
    /// Gets a value indicating whether no blocks are left.
    /// </summary>
    public bool IsExhausted()
    {
        return this.remaining <= 0;
    }

    /// <summary>
    /// Switches the coder to the next block.
    /// </summary>
    /// <returns>True, if target block isn't last</returns>
    public bool AdvanceBlock()
    {
        // Moving one block on advances pixelIndex by 4 bytes and leftPos and lumaRowPos by 16.
        this.SetPixelIndex(this.GetPixelIndex() + 4);
        this.SetRowIndex(this.GetRowIndex() + 1);
        this.blockIndex++;

        this.SetLeftPos(this.GetLeftPos() + 16);
        this.SetLumaRowPos(this.GetLumaRowPos() + 16);
        this.SetLumaColPos(this.GetLumaColPos() + 1);

        if (this.GetLumaColPos() == this.GetImage().axgu())
        {
            int nextLine = this.GetMbRow() + 1;
            this.SetMbRow(nextLine);
            this.StartRow(nextLine);
        }

        // For 2 × 2 blocks, remaining starts at 4, so successive calls return true, true, true and
        // then false.
        return 0 < --this.remaining;
    }

    /// <summary>
    /// Restores the flag bits of the current block and the level bits of the previous block.
    /// </summary>
    public void UnpackBlockBits()
    {
        int currentBlock = (int)this.GetImage().axhg()[this.blockIndex];
        int lastBlock = 0;
        // The first block of a row has no predecessor, so lastBlock stays 0 and every level reads
        // 0.
        if (this.blockIndex > 0)
        {
            lastBlock = (int)this.GetImage().axhg()[this.blockIndex - 1];
        }

        this.GetFlags()[0] = BinaryHelpers2.GetBit(currentBlock, 12);
        this.GetFlags()[1] = BinaryHelpers2.GetBit(currentBlock, 13);
        this.GetFlags()[2] = BinaryHelpers2.GetBit(currentBlock, 14);
        this.GetFlags()[3] = BinaryHelpers2.GetBit(currentBlock, 15);
        this.GetFlags()[4] = BinaryHelpers2.GetBit(currentBlock, 18);
        this.GetFlags()[5] = BinaryHelpers2.GetBit(currentBlock, 19);
        this.GetFlags()[6] = BinaryHelpers2.GetBit(currentBlock, 22);
        this.GetFlags()[7] = BinaryHelpers2.GetBit(currentBlock, 23);
        this.GetFlags()[8] = BinaryHelpers2.GetBit(currentBlock, 24);

        // Levels come from bits 3, 7, 11, 15, 17, 19, 21 and 23 of the previous record. Bits 15,
        // 19 and 23 are where PackBlockBits stores flags[3], flags[5] and flags[7].
        this.GetLevels()[0] = BinaryHelpers2.GetBit(lastBlock, 3);
        this.GetLevels()[1] = BinaryHelpers2.GetBit(lastBlock, 7);
        this.GetLevels()[2] = BinaryHelpers2.GetBit(lastBlock, 11);
        this.GetLevels()[3] = BinaryHelpers2.GetBit(lastBlock, 15);
        this.GetLevels()[4] = BinaryHelpers2.GetBit(lastBlock, 17);
        this.GetLevels()[5] = BinaryHelpers2.GetBit(lastBlock, 19);
        this.GetLevels()[6] = BinaryHelpers2.GetBit(lastBlock, 21);
        this.GetLevels()[7] = BinaryHelpers2.GetBit(lastBlock, 23);
    }

    /// <summary>
    ///     Gets the level for the current position.
    /// </summary>
    /// <param name="value">The level range.</param>
    /// <returns>The computed level.</returns>
    public int ComputeLevel(int value)
    {
        // A zero value returns 0 rather than baseLevel.
        if (value == 0)
        {
            return 0;
        }

        int actual = this.total - this.remaining;
        if (this.remaining > 0)
        {
            // The level ramps linearly with integer division. For example, with total 100,
            // remaining 75 and value 8, the result is base + 8 × 25 / 100 = base + 2.
            return this.baseLevel + value * actual / this.total;
        }
        else
        {
            return this.baseLevel;
        }
    }

    /// <summary>
    /// Clears the block record, or keeps only its top bit.
    /// </summary>
    public void ResetBlockFlags()
    {
        if (this.GetImage().axhc()[this.GetRowIndex()].pud() == 1)
        {
            this.GetImage().axhg()[this.blockIndex] = 0L;
            this.GetLevels()[8] = 0;
        }
        else
        {
            // The mask keeps only bit 24, which is the position of flags[8].
            this.GetImage().axhg()[this.blockIndex] &= 0x1000000;
        }
    }

    public bool LoadNextMode(int dc)
    {
        int tableIndex = this.GetCursor() + dc + ArithmeticTables.bksz[this.GetMode()];

        for (int i = 0; i <= 3; i++)
        {
            // The four bytes 96 past tableIndex (three 32-byte rows down) fill the four slots just
            // before bitPos.
            this.GetBitBuffer()[this.GetBitPos() - 4 + i] = this.GetWorkBuffer()[tableIndex + i + 96];
        }

        if ((this.GetMode() & 3) != 3)
        {
            for (int i = 0; i <= 2; i++)
            {
                // Three bytes from column tableIndex + 3 are taken from rows 2, 1 and 0, in that
                // order.
                this.GetBitBuffer()[this.GetBitPos() + i] = this.GetWorkBuffer()[tableIndex + 3 + (2 - i) * 32];
            }
        }
        else
        {
            for (int i = 0; i <= 3; i++)
            {
                this.GetBitBuffer()[this.GetBitPos() + i] = this.GetBitBuffer()[this.GetBitPos() + i + 4];
            }
        }

        int nextMode = this.GetMode() + 1;
        this.SetMode(nextMode);

        // There are 16 modes, 0 to 15. After mode 15 the method returns false and bitPos is left
        // unchanged.
        if (this.GetMode() == 16)
        {
            return false;
        }

        this.SetBitPos(ArithmeticTables.bktm[this.GetMode()]);

        return true;
    }

    /// <summary>
    /// Saves the edges of the current block for the next one.
    /// </summary>
    public void SaveEdges()
    {
        int aboveFormalPos = this.GetWorkOffsetU();
        int aboveOffsetPos = this.GetWorkOffsetU() + 16;

        // Save the right column of the block, to form a column extended at left
        if (this.GetLumaColPos() < this.GetImage().axgu() - 1)
        {
            // The right column is saved only when another block follows in the same row.
            for (int i = 0; i < 16; i++)
            {
                // Takes luma column 15 of each of the 16 rows.
                this.GetPredictorLeft()[this.GetLumaStart() + i] = this.GetWorkBuffer()[aboveFormalPos + 15 + i * 32];
            }

            for (int i = 0; i < 8; i++)
            {
                // Takes U from column 23 (16 + 7) and V from column 31 (16 + 15) of the 8 chroma
                // rows.
                this.GetPredictorLeft()[this.GetPointerU() + i] = this.GetWorkBuffer()[aboveOffsetPos + 7 + i * 32];
                this.GetPredictorLeft()[this.pointerV + i] = this.GetWorkBuffer()[aboveOffsetPos + 15 + i * 32];
            }

            // The corners are read before the Array.Copy below overwrites those positions, so they
            // still hold the values saved from the row above.
            this.GetPredictorLeft()[this.GetLumaStart() - 1] = this.GetLeftEdge()[this.GetLeftPos() + 15];
            this.GetPredictorLeft()[this.GetPointerU() - 1] = this.GetTopEdge()[this.GetLumaRowPos() + 7];
            this.GetPredictorLeft()[this.pointerV - 1] = this.GetTopEdge()[this.GetLumaRowPos() + 8 + 7];
        }

        if (this.GetMbRow() < this.GetImage().axgw() - 1)
        {
            // Copy the bottom rows of the block
            System.Array.Copy(this.GetWorkBuffer(), aboveFormalPos + 480, this.GetLeftEdge(), this.GetLeftPos(), 16);
            System.Array.Copy(this.GetWorkBuffer(), aboveOffsetPos + 224, this.GetTopEdge(), this.GetLumaRowPos(), 16);
        }
    }

    public void ResetCounter(int counter)
    {
        this.total = counter;
        this.remaining = counter;
    }

    /// <summary>
    /// Fills the current 4x4 block with a single value.
    /// </summary>
    public void FillBlock(byte a)
    {
        int ofs = this.GetPixelIndex();

        for (int i = 0; i < 4; ++i)
        {
            // Fills four rows of four bytes each, stepping by axgy between rows.
            MathUtils.FillArray<byte>(this.GetImage().axhe(), a, false, ofs, 4);
            ofs += this.GetImage().axgy();
        }

        this.GetImage().axhc()[this.GetRowIndex()].qmt(1);
    }

    /// <summary>
    /// Copies a 4x4 block of values into the current block.
    /// </summary>
    public void CopyBlockFrom(byte[] bytes)
    {
        int ofsSource = 0;
        int ofsDest = this.GetPixelIndex();

        for (int i = 4; i > 0;)
        {
            BinaryHelpers2.CopyFourBytes(this.GetImage().axhe(), bytes, ofsDest, ofsSource);
            ofsDest += this.GetImage().axgy();
            ofsSource += 4;
            i--;
        }

        this.GetImage().axhc()[this.GetRowIndex()].qmt(0);
    }

    public void AddDelta(int value)
    {
        this.GetImage().axhc()[this.GetRowIndex()].ajru(value);
    }

    /// <summary>
    /// Switches to the specified row.
    /// </summary>
    /// <param name="index">The index of row.</param>
    public void StartRow(int index)
    {
        this.SetLumaColPos(0);
        this.SetMbRow(index);
        // Subtraction binds tighter than &, so this is index & (axha() - 1). For axha 4, row 5
        // selects entry 1.
        this.SetReference(this.GetImage().axhx()[index & this.GetImage().axha() - 1]);

        // Starts at row index × 4 and is shifted one line and one byte in. For example, axgy 10
        // and index 2 give 80 + 1 + 10 = 91.
        this.SetPixelIndex(index * 4 * this.GetImage().axgy() + 1 + this.GetImage().axgy());

        this.blockIndex = 0;

        // rowIndex counts blocks from the start of the image and grows by one for each block in
        // AdvanceBlock.
        this.SetRowIndex(index * this.GetImage().axgu());
        this.SetLeftEdge(this.GetImage().axhi());
        this.SetTopEdge(this.GetImage().axhk());

        this.SetLeftPos(0);
        this.SetLumaRowPos(0);
        this.ResetEdges();
    }

    public void SetSkipFlag(bool a)
    {
        this.GetImage().axhc()[this.GetRowIndex()].ajrd(a);
    }

    public void BuildPredictorEdges()
    {
        this.SetMode(0);
        this.SetBitPos(ArithmeticTables.bktm[0]);

        for (int i = 0; i < 17; i++)
        {
            // When i is 16 this reads lumaStart - 1, so bitBuffer[16] holds the corner.
            this.GetBitBuffer()[i] = this.GetPredictorLeft()[this.GetLumaStart() + 15 - i];
        }

        for (int i = 0; i < 16; i++)
        {
            this.GetBitBuffer()[17 + i] = this.GetLeftEdge()[this.GetLeftPos() + i];
        }

        // If the block is not in the last column, the four above-right bytes come from LeftEdge.
        // In the last column, bitBuffer[32], the last byte above the block, is repeated instead.
        if (this.GetLumaColPos() < this.GetImage().axgu() - 1)
        {
            for (int i = 16; i < 20; i++)
            {
                this.GetBitBuffer()[17 + i] = this.GetLeftEdge()[this.GetLeftPos() + i];
            }
        }
        else
        {
            for (int i = 16; i < 20; i++)
            {
                this.GetBitBuffer()[17 + i] = this.GetBitBuffer()[32];
            }
        }

        this.UnpackBlockBits();
    }

    /// <summary>
    /// Copies a plane of the work buffer to the destination.
    /// </summary>
    /// <param name="sourceFirst">A source bytes array to copy from.</param>
    /// <param name="firstOffset">An offset in the source array to start with.</param>
    /// <param name="source">Destination list.</param>
    /// <param name="destOfs">Start offset in the destination.</param>
    /// <param name="destLineWidth">Destination line's width.</param>
    /// <param name="lineCount">Number of bytes per line.</param>
    /// <param name="source2Step">Number of lines.</param>
    private void CopyPlane(byte[] sourceFirst, int firstOffset,
        IList<byte> source, int destOfs, int destLineWidth,
        int lineCount, int source2Step)
    {
        for (; source2Step-- > 0;)
        {
            // The source advances 32 bytes per line, matching the row width of the work buffer.
            ArrayCopier.CopyList<byte>(sourceFirst, firstOffset, source, destOfs, lineCount);
            destOfs += destLineWidth;
            firstOffset += 32;
        }
    }

    /// <summary>
    /// Resets the left edge values.
    /// </summary>
    private void ResetEdges()
    {
        // The corner bytes become 127 on the first row and 129 on later rows, and the left columns
        // are filled with 129.
        var valueFromLastRow = (byte)(this.GetMbRow() > 0 ? 129 : 127);

        this.GetPredictorLeft()[this.pointerV - 1] = valueFromLastRow;
        this.GetPredictorLeft()[this.GetPointerU() - 1] = valueFromLastRow;
        if (this.GetLumaStart() > 0)
        {
            this.GetPredictorLeft()[this.GetLumaStart() - 1] = valueFromLastRow;
        }

        MathUtils.FillArray<byte>(this.GetPredictorLeft(), 129, false, this.GetLumaStart(), 16);
        MathUtils.FillArray<byte>(this.GetPredictorLeft(), 129, false, this.GetPointerU(), 8);
        MathUtils.FillArray<byte>(this.GetPredictorLeft(), 129, false, this.pointerV, 8);
        this.GetLevels()[8] = 0;
    }

    /// <summary>
    /// Sets up values for resets.
    /// </summary>
    private void ResetBuffers()
    {
        int pixelLength = this.GetImage().axgu() * 16;
        // Fills 2 × axgu × 16 bytes of axhi, which is the array that StartRow assigns to leftEdge.
        MathUtils.FillArray<byte>(this.GetImage().axhi(), 127, false, 0, 2 * pixelLength);

        MathUtils.FillArray<long>(this.GetImage().axhg(), 0L);
    }

    /// <summary>
    /// Initializes all context variables needed for coding.
    /// </summary>
    private void Initialize()
    {
        // StartRow(0) sets positions and edge references first; ResetBuffers then fills the arrays
        // those references point into.
        this.StartRow(0);
        this.ResetCounter(this.GetImage().axgu() * this.GetImage().axgw());

        this.ResetBuffers();
        this.ResetEdges();
        for (int i = 0; i < 4; i++)
        {
            MathUtils.FillArray<long>(this.GetBitCounts()[i], 0L);
        }
        this.SetReady(false);
    }
}
