/*
 * Reads TIFF-variant LZW codes from bytes that an IBufferSource supplies in chunks, taking bits
 * most significant first.
 */
using System;

internal sealed partial class LzwDecoder : LzwDecoderBase
{
    public LzwDecoder(IBufferSource advancedBufferProcessor, int width) : base(width, LzwVariant.Tiff)
    {

        if (advancedBufferProcessor == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1713827274));
        }

        bufferSource = advancedBufferProcessor;

        // bitCount is eight minus the number of unread bits at the low end of bitAccumulator, so
        // starting at 8 means none are held.
        bitCount = 8;

        codeBuffer = new byte[6144];
    }

    protected override int ReadCodeValue(int currentTablePosition)
    {
        int nextTablePosition = base.ReadCodeValue(currentTablePosition) - 1;
        return nextTablePosition;
    }

    protected override ReadResult ReadNextCode()
    {
        // With bitCount 8 and 9-bit codes, bitCount becomes 17. Two bytes are shifted in, leaving
        // 1, and the code is the top nine of sixteen bits (acc >> 7), with seven bits kept for the
        // next code.
        bitCount += CodeLength();
        ReadResult output;

        ReadResult result = new ReadResult { Success = true };

        while (bitCount > 8)
        {
            if (codeBufferPosition < codeBufferLength)
            {
                // read byte from buffer into shift register.
                bitAccumulator = (bitAccumulator << 8) | codeBuffer[codeBufferPosition++];
                bitCount -= 8;
            }
            else
            {
                BufferReadResult readResult = bufferSource.ReadBuffer(codeBuffer, 0, codeBuffer.Length);

                // On a failed refill the loop stops and Value is still computed from the bits
                // already held, so only Success tells the caller the code is incomplete.
                if (readResult.Status != BufferReadStatus.Success)
                {
                    result.Success = false;
                    result.ErrorId = readResult.ErrorId;

                    break;
                }

                codeBuffer = readResult.Buffer;
                codeBufferLength = readResult.Length;

                // reset buffer pointer after fill.
                codeBufferPosition = 0;
            }
        }

        result.Value = (bitAccumulator >> (8 - bitCount)) & CodeMask();

        output = result;
        return output;
    }
}
