/*
 * Encodes bytes with TIFF-variant LZW and packs the codes most significant bit first into an
 * 8192-byte buffer, which is handed to the buffer processor whenever it fills. ProcessBuffer may
 * be called repeatedly, and the current prefix carries over between calls. FinishEncoding must
 * come last: it emits the pending prefix and the end code, pads the final byte, flushes, and
 * finishes the rows. The string table is a trie of child and sibling links held in 4096 entries.
 */
using SelneNo;
using System;

internal sealed partial class LzwEncoder : CodecBase
{
    public LzwEncoder(IAdvancedBufferProcessor advancedBufferProcessor, int bitWidth = 8) : base(bitWidth, LzwVariant.Tiff)
    {
        table = new TableEntry[4096];

        if (advancedBufferProcessor == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1713827287));
        }

        bufferProcessor = advancedBufferProcessor;
        codeBuffer = new byte[8192];
        codeBufferLength = codeBuffer.Length;
    }

    public override int IndexShift
    {
        get
        {
            return 1;
        }
    }

    public override void ProcessBuffer(byte[] buffer, int length)
    {
        if (length == 0)
        {
            return;
        }

        int offset = 0;

        // -1 marks a fresh stream, which opens with a clear code and takes the first byte as the
        // prefix, since a one-byte string's code equals its byte value.
        if (currentPrefix == -1)
        {
            EmitCode(ClearCode);
            currentPrefix = buffer[0];

            offset++;
        }

        for (int i = offset; i < length; i++)
        {
            byte c = buffer[i];

            AddCode(c);
        }
    }

    public override void FinishEncoding(int rowCount)
    {
        if (currentPrefix >= 0)
        {
            EmitCode(currentPrefix);
        }

        EmitCode(EoiCode);

        if (bitCount > 0)
        {
            // Emitting a zero code pads the partly filled last byte with zero bits; any bits left
            // below a whole byte are not written.
            EmitCode(0);
        }

        FlushBuffer(0);
        bufferProcessor.FinishRows(rowCount);

        EndEncoding();
    }

    protected override void ResetTable()
    {
        ArrayHelper.ZeroRange(table, 0, nextCode);
        nextCode = EoiCode + 1;
    }

    protected override void WriteCode(int code)
    {
        EmitCode(code);
    }

    private void EmitCode(int code)
    {
        int codeLength = CodeLength();
        // With bitCount 0 and 9-bit codes, code 256 leaves nine bits pending. One byte (nextBits
        // >> 1) is written and bitCount becomes 1.
        int nextBits = bitAccumulator << codeLength | code;
        bitCount += codeLength;

        while (bitCount >= 8)
        {
            int shift = bitCount - 8;
            codeBuffer[codeBufferPosition++] = (byte)(nextBits >> shift);

            if (codeBufferPosition == codeBufferLength)
            {
                FlushBuffer(0);
            }

            bitCount = shift;
        }

        bitAccumulator = nextBits;
    }

    private void FlushBuffer(int threshold)
    {
        if (codeBufferPosition > threshold)
        {
            bufferProcessor.ProcessBuffer(codeBuffer, codeBufferPosition);

            codeBufferPosition = 0;
        }
    }

    private void AddCode(byte c)
    {
        TableEntry[] codes = table;
        int prefix = currentPrefix;
        int index = nextCode;

        TableEntry prefixEntry = codes[prefix];
        int childIndex = prefixEntry.Child;
        // 0 indicates end of chain (no child)
        if (childIndex == 0)
        {
            prefixEntry.Child = (ushort)index;
            codes[prefix] = prefixEntry;

            codes[index] = new TableEntry { Suffix = c };
        }
        else
        {
            int lastChildIndex = 0;
            while (childIndex != 0)
            {
                TableEntry child = codes[childIndex];
                if (child.Suffix == c)
                {
                    // A match only extends the current string, so nothing is emitted yet.
                    currentPrefix = childIndex;
                    return;
                }

                lastChildIndex = childIndex;
                childIndex = child.Sibling;
            }

            TableEntry lastChild = codes[lastChildIndex];
            lastChild.Sibling = (ushort)index;
            codes[lastChildIndex] = lastChild;

            codes[index] = new TableEntry { Suffix = c };
        }

        // With no match, the new entry records prefix plus c, the prefix's code is emitted, and c
        // starts the next string.
        EmitCode(prefix);

        currentPrefix = c;
        nextCode++;

        CheckCodeLength();
    }

    private void CheckCodeLength()
    {
        if (nextCode > CodeLimit())
        {
            // At 12 bits the 4096-entry table is full, so a clear code is sent before the table
            // restarts.
            if (CodeLength() == 12)
            {
                EmitCode(ClearCode);

                RestartCoding();
            }
            else
            {
                IncreaseCodeLength();
            }
        }
    }
}
