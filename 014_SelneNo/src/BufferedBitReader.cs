internal sealed partial class BufferedBitReader : BitDecoderBase {
    /// <summary>
    /// bitPosition starts at 8, which counts every bit of the still-empty current byte as used, so
    /// the first ReadCode loads fresh bytes into the 6144-byte buffer.
    /// </summary>
    public BufferedBitReader(ChunkSource source, int codeLength) : base(codeLength, BitOrder.MostSignificantFirst) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(37571525));
        }
        this.source = source;
        bitPosition = 8;
        buffer = new byte[6144];
    }
    protected override int GetCodeLength(int code) {
        int length = base.GetCodeLength(code) - 1;
        return length;
    }
    /// <summary>
    /// Adds the code length to bitPosition, then shifts whole bytes into bitBuffer until at most 8
    /// bits of the newest byte are used. Starting from 8, a 9-bit code reaches 17, loads two bytes
    /// and ends at 1.
    /// </summary>
    protected override DecodeResult ReadCode() {
        bitPosition += GetCurrentCodeLength();
        DecodeResult result = new DecodeResult(){Success = true};
        while (bitPosition > 8) {
            if (bufferPosition < bufferLength) {
                bitBuffer = bitBuffer << 8 | buffer[bufferPosition++];
                bitPosition -= 8;
            } else {
                // When the buffer is drained it is refilled, and the chunk's returned buffer
                // replaces the current one. A nonzero status stops the read with failure and the
                // chunk's error.
                ChunkReadResult chunk = source.ReadChunk(buffer, 0, buffer.Length);
                if (chunk.Status != 0) {
                    result.Success = false;
                    result.Error = chunk.Error;
                    break;
                }
                buffer = chunk.Buffer;
                bufferLength = chunk.Length;
                bufferPosition = 0;
            }
        }
        // Shifts off the 8 - bitPosition unread low bits and masks out the code, so bits are taken
        // most significant first.
        result.Code = bitBuffer >> 8 - bitPosition & GetCodeMask();
        return result;
    }
}
