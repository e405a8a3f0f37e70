/*
 * Tracks a cursor over a frame's 16x16 macroblocks, row by row, and moves pixels and edge samples
 * between the frame's planes and small scratch buffers. The constructor sizes the scratch arrays
 * and splits the reference buffer into 512-byte regions of 32-byte rows, with luma in columns 0-15
 * and the two chroma planes in 16-23 and 24-31. It then calls Reset to start at row 0 with cleared
 * frame arrays. ReconstructMacroblock loads the current block and its edges from the planes,
 * LoadPredictionEdges gathers edges into the prediction buffer, and TryNextCode steps through
 * sixteen 4x4 sub-blocks. PredictBlock and CopyEdgePixels write results back and hand edges on to
 * neighbouring blocks. AdvanceMacroblock moves every per-block index together, and packed
 * per-block bits in faap() carry flags from one macroblock to the next.
 */
using System;
using System.Collections.Generic;

internal sealed class EncoderContext
{
    /// <summary>
    /// Base value from the frame's fabi(); ComputeQuantStep adds a progress-scaled share of a level
    /// to it.
    /// </summary>
    private readonly int _baseQuant;
    /// <summary>
    /// Row stride taken from the second plane and also used to address the third plane.
    /// </summary>
    private readonly int _chromaPitch;
    /// <summary>
    /// Start of the third plane's 8 left-edge slots in the output buffer, 16 past the second
    /// plane's; for example, aboveOffset 8 puts the three left-edge runs at 8, 40 and 56.
    /// </summary>
    private readonly int _vEdgeOffset;
    /// <summary>
    /// Macroblocks still to visit; AdvanceMacroblock decrements it, and ComputeQuantStep uses total
    /// minus remaining as progress.
    /// </summary>
    private int _remainingCount;
    private int _totalCount;
    /// <summary>
    /// Index into faap() for the current macroblock; StartRow resets it to 0, so it counts within
    /// the row rather than across the frame.
    /// </summary>
    private int _macroblockIndex;
    private long[][] _coefficientRows;
    private ArithmeticEncoder2 _entropyCoder;
    private bool _isReady;
    private ImageData _currentFrame;
    private int _codeIndex;
    /// <summary>
    /// 37 bytes filled by LoadPredictionEdges: slots 0-16 hold the luma left edge from bottom to
    /// top, ending with the top-left corner, slots 17-32 the row above, and 33-36 the four samples
    /// above and to the right.
    /// </summary>
    private byte[] _predictionBuffer;
    private int _bufferOffset;
    /// <summary>
    /// Nine flags: entries 0-7 are read from the previous macroblock's packed bits, and entry 8 is
    /// cleared by ResetEdges and ClearLevelFlag.
    /// </summary>
    private int[] _blockFlags;
    private long _lastBits;
    /// <summary>
    /// Nine bits of the current macroblock, kept in its faap() entry at bits 12-15, 18-19 and
    /// 22-24.
    /// </summary>
    private int[] _levelValues;
    /// <summary>
    /// Start of the second plane's 8 left-edge slots in the output buffer, 32 past aboveOffset.
    /// </summary>
    private int _lumaEdge;
    private long _lastCode;
    /// <summary>
    /// Rolling buffer, faat() during row walks, holding 16 bytes per macroblock: the bottom row of
    /// the second plane followed by that of the third.
    /// </summary>
    private byte[] _leftColumn;
    private int _leftOffset;
    private int _mbColumn;
    private int _mbRow;
    /// <summary>
    /// Start of the 16 luma left-edge slots in the output buffer; the slot before it holds the
    /// corner, and offsets up to 16 keep all three runs within the 72-byte buffer.
    /// </summary>
    private int _aboveOffset;
    private int _lumaPitch;
    /// <summary>
    /// Rolling buffer, faar() during row walks, holding at aboveIndex the bottom 16 luma samples of
    /// each macroblock in the row above.
    /// </summary>
    private byte[] _aboveBuffer;
    private int _aboveIndex;
    private int _rowOffset;
    /// <summary>
    /// 72 bytes of left-edge samples for the three planes, each run preceded by a corner slot.
    /// </summary>
    private byte[] _outputBuffer;
    /// <summary>
    /// 3328 bytes of 512-byte macroblock regions; ReconstructMacroblock fills the region at
    /// rowOffset, while PredictBlock and CopyEdgePixels read the one at planeOffsetU.
    /// </summary>
    private byte[] _referenceBuffer;
    private int _coeffOffset;
    private int _planeOffsetU;
    private int _planeOffsetV;
    /// <summary>
    /// Index of the current macroblock's DecoderState in faal(): row times faad() plus column.
    /// </summary>
    private int _bitPosition;
    /// <summary>
    /// Position of the current macroblock's 4x4 area in faan(); StartRow shows how it is derived.
    /// </summary>
    private int _bitCount;

    public EncoderContext(ImageData frame, int aboveOffset)
    {
        SetCurrentFrame(frame);
        SetPredictionBuffer(new byte[37]);
        SetLevelValues(new int[9]);
        SetBlockFlags(new int[9]);
        SetOutputBuffer(new byte[72]);
        SetReferenceBuffer(new byte[3328]);
        SetCoefficientRows(new long[4][]);
        for (int row = 0; row < 4; row++)
        {
            GetCoefficientRows()[row] = new long[3];
        }
        // Strides of planes 0 and 1 become the luma and chroma pitches.
        SetLumaPitch(frame.ezzz().GetStrides()[0]);
        _chromaPitch = frame.ezzz().GetStrides()[1];
        SetRowOffset(0);
        // Regions sit 512 bytes apart at 0, 512, 1024 and 1536, each holding 16 rows of 32 bytes.
        SetPlaneOffsetU(GetRowOffset() + 512);
        SetCoeffOffset(GetPlaneOffsetU() + 512);
        SetPlaneOffsetV(GetCoeffOffset() + 512);
        _baseQuant = frame.fabi();
        SetAboveOffset(aboveOffset);
        SetLumaEdge(GetAboveOffset() + 16 + 16);
        _vEdgeOffset = GetLumaEdge() + 16;
        // Reset calls StartRow and reads faad() and faaf(), so the frame and every offset must be
        // set before it runs.
        Reset();
    }

    public long[][] GetCoefficientRows()
    {
        return _coefficientRows;
    }

    public void SetCoefficientRows(long[][] value)
    {
        _coefficientRows = value;
    }

    public ArithmeticEncoder2 GetEntropyCoder()
    {
        return _entropyCoder;
    }

    public void SetEntropyCoder(ArithmeticEncoder2 value)
    {
        _entropyCoder = value;
    }

    public bool GetIsReady()
    {
        return _isReady;
    }

    public void SetIsReady(bool value)
    {
        _isReady = value;
    }

    public ImageData GetCurrentFrame()
    {
        return _currentFrame;
    }

    public void SetCurrentFrame(ImageData value)
    {
        _currentFrame = value;
    }

    public int GetCodeIndex()
    {
        return _codeIndex;
    }

    public void SetCodeIndex(int value)
    {
        _codeIndex = value;
    }

    public byte[] GetPredictionBuffer()
    {
        return _predictionBuffer;
    }

    public void SetPredictionBuffer(byte[] value)
    {
        _predictionBuffer = value;
    }

    public int GetBufferOffset()
    {
        return _bufferOffset;
    }

    public void SetBufferOffset(int value)
    {
        _bufferOffset = value;
    }

    public int[] GetBlockFlags()
    {
        return _blockFlags;
    }

    public void SetBlockFlags(int[] value)
    {
        _blockFlags = value;
    }

    public long GetLastBits()
    {
        return _lastBits;
    }

    public void SetLastBits(long value)
    {
        _lastBits = value;
    }

    public int[] GetLevelValues()
    {
        return _levelValues;
    }

    public void SetLevelValues(int[] value)
    {
        _levelValues = value;
    }

    public int GetLumaEdge()
    {
        return _lumaEdge;
    }

    public void SetLumaEdge(int value)
    {
        _lumaEdge = value;
    }

    public long GetLastCode()
    {
        return _lastCode;
    }

    public void SetLastCode(long value)
    {
        _lastCode = value;
    }

    public byte[] GetLeftColumn()
    {
        return _leftColumn;
    }

    public void SetLeftColumn(byte[] value)
    {
        _leftColumn = value;
    }

    public int GetLeftOffset()
    {
        return _leftOffset;
    }

    public void SetLeftOffset(int value)
    {
        _leftOffset = value;
    }

    public int GetMbColumn()
    {
        return _mbColumn;
    }

    public void SetMbColumn(int value)
    {
        _mbColumn = value;
    }

    public int GetMbRow()
    {
        return _mbRow;
    }

    public void SetMbRow(int value)
    {
        _mbRow = value;
    }

    public int GetAboveOffset()
    {
        return _aboveOffset;
    }

    public void SetAboveOffset(int value)
    {
        _aboveOffset = value;
    }

    public int GetLumaPitch()
    {
        return _lumaPitch;
    }

    public void SetLumaPitch(int value)
    {
        _lumaPitch = value;
    }

    public byte[] GetAboveBuffer()
    {
        return _aboveBuffer;
    }

    public void SetAboveBuffer(byte[] value)
    {
        _aboveBuffer = value;
    }

    public int GetAboveIndex()
    {
        return _aboveIndex;
    }

    public void SetAboveIndex(int value)
    {
        _aboveIndex = value;
    }

    public int GetRowOffset()
    {
        return _rowOffset;
    }

    public void SetRowOffset(int value)
    {
        _rowOffset = value;
    }

    public byte[] GetOutputBuffer()
    {
        return _outputBuffer;
    }

    public void SetOutputBuffer(byte[] value)
    {
        _outputBuffer = value;
    }

    public byte[] GetReferenceBuffer()
    {
        return _referenceBuffer;
    }

    public void SetReferenceBuffer(byte[] value)
    {
        _referenceBuffer = value;
    }

    public int GetCoeffOffset()
    {
        return _coeffOffset;
    }

    public void SetCoeffOffset(int value)
    {
        _coeffOffset = value;
    }

    public int GetPlaneOffsetU()
    {
        return _planeOffsetU;
    }

    public void SetPlaneOffsetU(int value)
    {
        _planeOffsetU = value;
    }

    public int GetPlaneOffsetV()
    {
        return _planeOffsetV;
    }

    public void SetPlaneOffsetV(int value)
    {
        _planeOffsetV = value;
    }

    public int GetBitPosition()
    {
        return _bitPosition;
    }

    public void SetBitPosition(int value)
    {
        _bitPosition = value;
    }

    public int GetBitCount()
    {
        return _bitCount;
    }

    public void SetBitCount(int value)
    {
        _bitCount = value;
    }

    /// <summary>
    /// Stores the current levels and some block flags as single bits in this macroblock's faap()
    /// entry, replacing its old value; UnpackCoefficientBits reads the level positions back. Shifts
    /// run on int before widening, so values of 0 or 1 each land as one bit below 32.
    /// </summary>
    public void PackCoefficientBits()
    {
        long bits = 0L;
        bits |= GetLevelValues()[0] << 12 | GetLevelValues()[1] << 13;
        bits |= GetLevelValues()[2] << 14 | GetLevelValues()[3] << 15;
        bits |= GetLevelValues()[4] << 18 | GetLevelValues()[5] << 19;
        bits |= GetLevelValues()[6] << 22 | GetLevelValues()[7] << 23;
        bits |= GetLevelValues()[8] << 24;
        // Only flags 0, 1, 2, 4 and 6 are stored, at bits 3, 7, 11, 17 and 21.
        bits |= GetBlockFlags()[0] << 3 | GetBlockFlags()[1] << 7;
        bits |= GetBlockFlags()[2] << 11;
        bits |= GetBlockFlags()[4] << 17 | GetBlockFlags()[6] << 21;
        GetCurrentFrame().faap()[_macroblockIndex] = bits;
    }

    /// <summary>
    /// When write is true, copies the finished block from the region at planeOffsetU back into the
    /// three planes, clipped at the right and bottom image borders; when false it does nothing.
    /// </summary>
    public void PredictBlock(bool write)
    {
        if (write)
        {
            ScanContext scan;
            int width, height, chromaWidth, chromaHeight;
            int lumaOffset = GetPlaneOffsetU();
            int uOffset = GetPlaneOffsetU() + 16;
            int vOffset = GetPlaneOffsetU() + 24;
            scan = GetCurrentFrame().ezzz();
            int lumaPos = (GetMbRow() * GetLumaPitch() + GetMbColumn()) * 16;
            int uPos = (GetMbRow() * _chromaPitch + GetMbColumn()) * 8;
            int vPos = (GetMbRow() * _chromaPitch + GetMbColumn()) * 8;
            // Example: an image width of 100 at column 6 leaves 100 - 96 = 4 columns, and the
            // chroma planes get (4 + 1) >> 1 = 2.
            width = scan.GetWidth() - GetMbColumn() * 16;
            height = scan.GetHeight() - GetMbRow() * 16;
            if (width > 16)
            {
                width = 16;
            }
            if (height > 16)
            {
                height = 16;
            }
            CopyBlockToPlane(GetReferenceBuffer(), lumaOffset, scan.GetPlanes()[0], lumaPos, GetLumaPitch(), width, height);
            chromaWidth = width + 1 >> 1;
            chromaHeight = height + 1 >> 1;
            CopyBlockToPlane(GetReferenceBuffer(), uOffset, scan.GetPlanes()[1], uPos, _chromaPitch, chromaWidth, chromaHeight);
            CopyBlockToPlane(GetReferenceBuffer(), vOffset, scan.GetPlanes()[2], vPos, _chromaPitch, chromaWidth, chromaHeight);
        }
    }

    /// <summary>
    /// Loads the current macroblock from the planes into the region at rowOffset, padding a partial
    /// block by repeating its last column and row. When topRow is given, it then rebuilds the left
    /// edges and corners in the output buffer, and the row above in topRow, straight from the
    /// planes instead of from earlier macroblocks' rolling buffers.
    /// </summary>
    public void ReconstructMacroblock(byte[] topRow)
    {
        ScanContext scan = GetCurrentFrame().ezzz();
        int lumaPos = (GetMbRow() * GetLumaPitch() + GetMbColumn()) * 16;
        int uPos = (GetMbRow() * _chromaPitch + GetMbColumn()) * 8;
        int vPos = (GetMbRow() * _chromaPitch + GetMbColumn()) * 8;
        int width = Math.Min(scan.GetWidth() - GetMbColumn() * 16, 16);
        int height = Math.Min(scan.GetHeight() - GetMbRow() * 16, 16);
        int chromaWidth = width + 1 >> 1;
        int chromaHeight = height + 1 >> 1;
        CopyPlaneToBlock(scan.GetPlanes()[0], lumaPos, GetLumaPitch(), GetReferenceBuffer(), GetRowOffset(), width, height, 16);
        CopyPlaneToBlock(scan.GetPlanes()[1], uPos, _chromaPitch, GetReferenceBuffer(), GetRowOffset() + 16, chromaWidth, chromaHeight, 8);
        CopyPlaneToBlock(scan.GetPlanes()[2], vPos, _chromaPitch, GetReferenceBuffer(), GetRowOffset() + 24, chromaWidth, chromaHeight, 8);
        // Without topRow only the pixel load happens, and the edges keep their previous values.
        if (topRow == null)
        {
            return;
        }
        // Column 0 has no left neighbour, so ResetEdges puts the constant edge values in place.
        if (GetMbColumn() == 0)
        {
            ResetEdges();
        }
        else
        {
            // On row 0 the corners take 127, the value also used for a missing row above; on lower
            // rows they copy the sample diagonally above-left from each plane.
            if (GetMbRow() == 0)
            {
                GetOutputBuffer()[GetLumaEdge() - 1] = 127;
                GetOutputBuffer()[_vEdgeOffset - 1] = 127;
                if (GetAboveOffset() != 0)
                {
                    GetOutputBuffer()[GetAboveOffset() - 1] = 127;
                }
            }
            else if (GetAboveOffset() != 0)
            {
                GetOutputBuffer()[GetAboveOffset() - 1] = scan.GetPlanes()[0][lumaPos - 1 - GetLumaPitch()];
                GetOutputBuffer()[GetLumaEdge() - 1] = scan.GetPlanes()[1][uPos - 1 - _chromaPitch];
                GetOutputBuffer()[_vEdgeOffset - 1] = scan.GetPlanes()[2][vPos - 1 - _chromaPitch];
            }
            // Left edges come from the column just left of the block, one sample per row; slots
            // beyond the block's height repeat the last sample.
            CopyEdgeSamples(scan.GetPlanes()[0], lumaPos - 1, GetLumaPitch(), GetOutputBuffer(), GetAboveOffset(), height, 16);
            CopyEdgeSamples(scan.GetPlanes()[1], uPos - 1, _chromaPitch, GetOutputBuffer(), GetLumaEdge(), chromaHeight, 8);
            CopyEdgeSamples(scan.GetPlanes()[2], vPos - 1, _chromaPitch, GetOutputBuffer(), _vEdgeOffset, chromaHeight, 8);
        }
        // topRow serves as both the above and the left buffer: bytes 0-15 hold the luma row above
        // and bytes 16-31 the chroma rows, and leftOffset 16 points CopyEdgePixels at those chroma
        // bytes.
        SetAboveBuffer(topRow);
        SetLeftColumn(topRow);
        SetAboveIndex(0);
        SetLeftOffset(16);
        if (GetMbRow() == 0)
        {
            // Row 0 has no row above, so topRow is filled with 127.
            MathUtil3.FillArray<byte>(topRow, 127);
            return;
        }
        CopyEdgeSamples(scan.GetPlanes()[0], lumaPos - GetLumaPitch(), 1, topRow, 0, width, 16);
        CopyEdgeSamples(scan.GetPlanes()[1], uPos - _chromaPitch, 1, topRow, 16, chromaWidth, 8);
        CopyEdgeSamples(scan.GetPlanes()[2], vPos - _chromaPitch, 1, topRow, 24, chromaWidth, 8);
    }

    public bool IsRowsExhausted()
    {
        return _remainingCount <= 0;
    }

    /// <summary>
    /// Moves every per-macroblock index one block right: bitCount by 4 bytes, bitPosition by one
    /// state, and aboveIndex and leftOffset by 16. At the row end, StartRow resets them for the
    /// next row. Returns whether macroblocks remain; with a total of 6 it returns true five times
    /// and false on the sixth call.
    /// </summary>
    public bool AdvanceMacroblock()
    {
        SetBitCount(GetBitCount() + 4);
        SetBitPosition(GetBitPosition() + 1);
        _macroblockIndex++;
        SetAboveIndex(GetAboveIndex() + 16);
        SetLeftOffset(GetLeftOffset() + 16);
        SetMbColumn(GetMbColumn() + 1);
        int row;
        if (GetMbColumn() == GetCurrentFrame().faad())
        {
            row = GetMbRow() + 1;
            SetMbRow(row);
            StartRow(row);
        }
        _remainingCount = _remainingCount - 1;
        return 0 < _remainingCount;
    }

    /// <summary>
    /// Reads the nine level bits from this macroblock's faap() entry and block flags 0-7 from the
    /// previous entry, or zeros at index 0, which StartRow makes the first block of each row. Flags
    /// 3, 5 and 7 come from bits 15, 19 and 23, where PackCoefficientBits stores level values 3, 5
    /// and 7.
    /// </summary>
    public void UnpackCoefficientBits()
    {
        int current = (int)GetCurrentFrame().faap()[_macroblockIndex];
        int previous = 0;
        if (_macroblockIndex > 0)
        {
            previous = (int)GetCurrentFrame().faap()[_macroblockIndex - 1];
        }
        GetLevelValues()[0] = EndianBitConverter.TestBit(current, 12);
        GetLevelValues()[1] = EndianBitConverter.TestBit(current, 13);
        GetLevelValues()[2] = EndianBitConverter.TestBit(current, 14);
        GetLevelValues()[3] = EndianBitConverter.TestBit(current, 15);
        GetLevelValues()[4] = EndianBitConverter.TestBit(current, 18);
        GetLevelValues()[5] = EndianBitConverter.TestBit(current, 19);
        GetLevelValues()[6] = EndianBitConverter.TestBit(current, 22);
        GetLevelValues()[7] = EndianBitConverter.TestBit(current, 23);
        GetLevelValues()[8] = EndianBitConverter.TestBit(current, 24);
        GetBlockFlags()[0] = EndianBitConverter.TestBit(previous, 3);
        GetBlockFlags()[1] = EndianBitConverter.TestBit(previous, 7);
        GetBlockFlags()[2] = EndianBitConverter.TestBit(previous, 11);
        GetBlockFlags()[3] = EndianBitConverter.TestBit(previous, 15);
        GetBlockFlags()[4] = EndianBitConverter.TestBit(previous, 17);
        GetBlockFlags()[5] = EndianBitConverter.TestBit(previous, 19);
        GetBlockFlags()[6] = EndianBitConverter.TestBit(previous, 21);
        GetBlockFlags()[7] = EndianBitConverter.TestBit(previous, 23);
    }

    /// <summary>
    /// Returns 0 for level 0; otherwise adds to the base a share of level that grows with progress,
    /// using integer division. Example: base 20, level 8, total 100 and 75 remaining give 20 + 8 *
    /// 25 / 100 = 22. Once nothing remains, the base alone is returned.
    /// </summary>
    public int ComputeQuantStep(int level)
    {
        if (level != 0)
        {
            int processed = _totalCount - _remainingCount;
            if (_remainingCount > 0)
            {
                return _baseQuant + level * processed / _totalCount;
            }
            return _baseQuant;
        }
        return 0;
    }

    /// <summary>
    /// If the block's DecoderState offset is 1, as FillBlockBytes sets it, the whole faap() entry
    /// and block flag 8 are cleared; otherwise every bit except bit 24 (16777216), where level 8 is
    /// stored, is cleared.
    /// </summary>
    public void ClearLevelFlag()
    {
        IList<DecoderState> states = GetCurrentFrame().faal();
        if (states[GetBitPosition()].GetOffset() == 1)
        {
            GetCurrentFrame().faap()[_macroblockIndex] = 0L;
            GetBlockFlags()[8] = 0;
            return;
        }
        GetCurrentFrame().faap()[_macroblockIndex] &= 16777216L;
    }

    /// <summary>
    /// Copies a finished 4x4 sub-block's edges into the prediction buffer for the sub-blocks after
    /// it, then advances codeIndex and returns false once all sixteen are done. The source position
    /// is the sub-block's place in the region at rowOffset plus offset, found through Table30.
    /// </summary>
    public bool TryNextCode(int offset)
    {
        int source = GetRowOffset() + offset + CodecTables.Table30[GetCodeIndex()];
        int index = 0;
        for (; index <= 3; index++)
        {
            // Row 3 of the sub-block (96 = 3 * 32) goes into the four slots just before
            // bufferOffset.
            GetPredictionBuffer()[GetBufferOffset() - 4 + index] = GetReferenceBuffer()[source + index + 96];
        }
        // Sub-blocks 3, 7, 11 and 15 end a row of four. The others copy their right column, rows 2
        // down to 0, after bufferOffset, matching the bottom-to-top edge order, while these four
        // shift the next four prediction bytes down instead.
        if ((GetCodeIndex() & 3) != 3)
        {
            index = 0;
            for (; index <= 2; index++)
            {
                GetPredictionBuffer()[GetBufferOffset() + index] = GetReferenceBuffer()[source + 3 + (2 - index) * 32];
            }
        }
        else
        {
            index = 0;
            for (; index <= 3; index++)
            {
                GetPredictionBuffer()[GetBufferOffset() + index] = GetPredictionBuffer()[GetBufferOffset() + index + 4];
            }
        }
        int next = GetCodeIndex() + 1;
        SetCodeIndex(next);
        // Sixteen 4x4 sub-blocks cover the 16x16 luma block, so index 16 ends the walk before
        // Table43 is read.
        if (GetCodeIndex() == 16)
        {
            return false;
        }
        SetBufferOffset(CodecTables.Table43[GetCodeIndex()]);
        return true;
    }

    /// <summary>
    /// Passes the finished block's edges from the region at planeOffsetU to its neighbours. Its
    /// right columns and the corners go to the output buffer for the block to the right, and its
    /// bottom rows go into the rolling above and left buffers for the row below.
    /// </summary>
    public void CopyEdgePixels()
    {
        int lumaOffset = GetPlaneOffsetU();
        int chromaOffset = GetPlaneOffsetU() + 16;
        if (GetMbColumn() < GetCurrentFrame().faad() - 1)
        {
            int index = 0;
            for (; index < 16; index++)
            {
                GetOutputBuffer()[GetAboveOffset() + index] = GetReferenceBuffer()[lumaOffset + 15 + index * 32];
            }
            index = 0;
            for (; index < 8; index++)
            {
                GetOutputBuffer()[GetLumaEdge() + index] = GetReferenceBuffer()[chromaOffset + 7 + index * 32];
                GetOutputBuffer()[_vEdgeOffset + index] = GetReferenceBuffer()[chromaOffset + 15 + index * 32];
            }
            // Corners are read before the Array.Copy calls below overwrite this column's entries,
            // so they still hold the row above's bottom samples, which form the next block's
            // top-left diagonal.
            GetOutputBuffer()[GetAboveOffset() - 1] = GetAboveBuffer()[GetAboveIndex() + 15];
            GetOutputBuffer()[GetLumaEdge() - 1] = GetLeftColumn()[GetLeftOffset() + 7];
            GetOutputBuffer()[_vEdgeOffset - 1] = GetLeftColumn()[GetLeftOffset() + 8 + 7];
        }
        // The last row skips this copy because no row below reads it, just as the last column
        // skips the edge pass above.
        if (GetMbRow() < GetCurrentFrame().faaf() - 1)
        {
            // Offset 480 = 15 * 32 is the last luma row, and chroma offset 224 = 7 * 32 is the
            // last chroma row, whose 16 bytes cover both chroma planes side by side.
            Array.Copy(GetReferenceBuffer(), lumaOffset + 480, GetAboveBuffer(), GetAboveIndex(), 16);
            Array.Copy(GetReferenceBuffer(), chromaOffset + 224, GetLeftColumn(), GetLeftOffset(), 16);
        }
    }

    /// <summary>
    /// Also restarts the remaining count, so progress in ComputeQuantStep starts again at 0.
    /// </summary>
    public void SetTotalCount(int count)
    {
        _totalCount = count;
        _remainingCount = count;
    }

    /// <summary>
    /// Writes value into the macroblock's 4x4 area of faan(), stepping rows by the stride faah(),
    /// and marks its DecoderState offset 1, which ClearLevelFlag tests.
    /// </summary>
    public void FillBlockBytes(byte value)
    {
        int position = GetBitCount();
        int row = 0;
        while (row < 4)
        {
            MathUtil3.FillArray<byte>(GetCurrentFrame().faan(), value, false, position, 4);
            position += GetCurrentFrame().faah();
            row++;
        }
        GetCurrentFrame().faal()[GetBitPosition()].SetOffset(1);
    }

    /// <summary>
    /// Copies 16 bytes of source, four per row, into the same 4x4 area and marks offset 0.
    /// </summary>
    public void CopyBlockBytes(byte[] source)
    {
        int sourceOffset = 0;
        int position = GetBitCount();
        for (int row = 4; row > 0; row--)
        {
            EndianBitConverter.CopyFourBytes(GetCurrentFrame().faan(), source, position, sourceOffset);
            position += GetCurrentFrame().faah();
            sourceOffset += 4;
        }
        GetCurrentFrame().faal()[GetBitPosition()].SetOffset(0);
    }

    /// <summary>
    /// Stores level as the length of the current macroblock's DecoderState.
    /// </summary>
    public void SetTokenLevel(int level)
    {
        IList<DecoderState> states = GetCurrentFrame().faal();
        DecoderState state = states[GetBitPosition()];
        state.SetLength(level);
    }

    /// <summary>
    /// Points every cursor at column 0 of row. It picks an entropy coder from fabg() by masking the
    /// row with faaj() - 1, which cycles when faaj() is a power of two; for example, faaj() 4 and
    /// row 5 give coder 1. It then rebinds the rolling above and left buffers to faar() and faat()
    /// and resets the edges.
    /// </summary>
    public void StartRow(int row)
    {
        SetMbColumn(0);
        SetMbRow(row);
        SetEntropyCoder(GetCurrentFrame().fabg()[row & GetCurrentFrame().faaj() - 1]);
        // The area starts one row and one byte into faan(), whose stride is faah(), and each
        // macroblock row spans four of its rows; for example, faah() 10 and row 2 give 80 + 1 + 10
        // = 91.
        SetBitCount(row * 4 * GetCurrentFrame().faah() + 1 + GetCurrentFrame().faah());
        _macroblockIndex = 0;
        SetBitPosition(row * GetCurrentFrame().faad());
        SetAboveBuffer(GetCurrentFrame().faar());
        SetLeftColumn(GetCurrentFrame().faat());
        SetAboveIndex(0);
        SetLeftOffset(0);
        ResetEdges();
    }

    /// <summary>
    /// Stores skip in the HasExtension flag of the current macroblock's DecoderState.
    /// </summary>
    public void SetSkipFlag(bool skip)
    {
        IList<DecoderState> states = GetCurrentFrame().faal();
        DecoderState state = states[GetBitPosition()];
        state.SetHasExtension(skip);
    }

    /// <summary>
    /// Resets the sub-block walk, builds the prediction buffer from the output buffer's left edges
    /// and the above samples, then unpacks this block's bits. It must run before TryNextCode, whose
    /// index and offset it resets.
    /// </summary>
    public void LoadPredictionEdges()
    {
        SetCodeIndex(0);
        SetBufferOffset(CodecTables.Table43[0]);
        int index = 0;
        for (; index < 17; index++)
        {
            // Reads from aboveOffset + 15 down to aboveOffset - 1, so the left edge lands bottom
            // to top with the corner at slot 16.
            GetPredictionBuffer()[index] = GetOutputBuffer()[GetAboveOffset() + 15 - index];
        }
        index = 0;
        for (; index < 16; index++)
        {
            GetPredictionBuffer()[17 + index] = GetAboveBuffer()[GetAboveIndex() + index];
        }
        // The last column has no block above-right, so its four slots repeat the final above
        // sample at slot 32.
        if (GetMbColumn() < GetCurrentFrame().faad() - 1)
        {
            index = 16;
            for (; index < 20; index++)
            {
                GetPredictionBuffer()[17 + index] = GetAboveBuffer()[GetAboveIndex() + index];
            }
        }
        else
        {
            index = 16;
            for (; index < 20; index++)
            {
                GetPredictionBuffer()[17 + index] = GetPredictionBuffer()[32];
            }
        }
        UnpackCoefficientBits();
    }

    /// <summary>
    /// Copies rows of width bytes from a block with a 32-byte stride into the plane at its stride.
    /// </summary>
    private void CopyBlockToPlane(byte[] source, int sourceOffset, IList<byte> plane, int planeOffset, int stride, int width, int rows)
    {
        while (rows-- > 0)
        {
            MemoryUtility.CopyList<byte>(source, sourceOffset, plane, planeOffset, width);
            planeOffset += stride;
            sourceOffset += 32;
        }
    }

    /// <summary>
    /// Copies a width-by-rows area into the 32-byte-stride block and pads it to size by size: each
    /// short row repeats its last byte, then each missing row copies the row above it.
    /// </summary>
    private void CopyPlaneToBlock(IList<byte> plane, int planeOffset, int stride, byte[] target, int targetOffset, int width, int rows, int size)
    {
        int row = 0;
        for (; row < rows; row++)
        {
            MemoryUtility.CopyList<byte>(plane, planeOffset, target, targetOffset, width);
            if (width < size)
            {
                MathUtil3.FillArray<byte>(target, target[targetOffset + width - 1], false, targetOffset + width, size - width);
            }
            targetOffset += 32;
            planeOffset += stride;
        }
        row = rows;
        for (; row < size; row++)
        {
            Array.Copy(target, targetOffset - 32, target, targetOffset, size);
            targetOffset += 32;
        }
    }

    /// <summary>
    /// Gathers count samples spaced step apart, with step 1 for a row or the pitch for a column,
    /// and fills the rest up to size with the last sample gathered.
    /// </summary>
    private void CopyEdgeSamples(IList<byte> plane, int planeOffset, int step, byte[] target, int targetOffset, int count, int size)
    {
        int index = 0;
        for (; index < count; planeOffset += step)
        {
            target[targetOffset + index] = plane[planeOffset];
            index++;
        }
        for (; index < size; index++)
        {
            target[targetOffset + index] = target[targetOffset + count - 1];
        }
    }

    /// <summary>
    /// Sets the left edges of all three planes to 129 and their corners to 127 on row 0 or 129
    /// below it; the luma corner is written only when aboveOffset is positive.
    /// </summary>
    private void ResetEdges()
    {
        byte edge = (byte)(GetMbRow() > 0 ? 129 : 127);
        GetOutputBuffer()[_vEdgeOffset - 1] = edge;
        GetOutputBuffer()[GetLumaEdge() - 1] = edge;
        if (GetAboveOffset() > 0)
        {
            GetOutputBuffer()[GetAboveOffset() - 1] = edge;
        }
        MathUtil3.FillArray<byte>(GetOutputBuffer(), 129, false, GetAboveOffset(), 16);
        MathUtil3.FillArray<byte>(GetOutputBuffer(), 129, false, GetLumaEdge(), 8);
        MathUtil3.FillArray<byte>(GetOutputBuffer(), 129, false, _vEdgeOffset, 8);
        GetBlockFlags()[8] = 0;
    }

    /// <summary>
    /// Fills 2 * faad() * 16 bytes of faar() with 127 and zeroes all of faap().
    /// </summary>
    private void ClearRowBuffers()
    {
        int width = GetCurrentFrame().faad() * 16;
        MathUtil3.FillArray<byte>(GetCurrentFrame().faar(), 127, false, 0, 2 * width);
        MathUtil3.FillArray<long>(GetCurrentFrame().faap(), 0L);
    }

    /// <summary>
    /// Leaves the context at row 0 with zero progress, cleared frame arrays and coefficient rows,
    /// and isReady false.
    /// </summary>
    private void Reset()
    {
        StartRow(0);
        SetTotalCount(GetCurrentFrame().faad() * GetCurrentFrame().faaf());
        ClearRowBuffers();
        ResetEdges();
        for (int row = 0; row < 4; row++)
        {
            MathUtil3.FillArray<long>(GetCoefficientRows()[row], 0L);
        }
        SetIsReady(false);
    }
}
