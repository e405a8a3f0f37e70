using System;

/// <summary>
/// Reads variable-width code values from a buffered input source.
/// </summary>
internal sealed partial class LzwDecoder : LzDecoderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LzwDecoder"/> class.
    /// </summary>
    /// <param name="i">
    ///     Input to read from
    /// </param>
    /// <exception cref="ArgumentNullException">if <paramref name="i" /> is null</exception>
    public LzwDecoder(IBufferFactory i, int nrOfContexts)
        : base(nrOfContexts, EncoderKind.Lzw)
    {
        // A null input source is rejected at construction.
        if (i == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312531184));
        }
        source = i;
        // 8 means no bits are pending, so the first read must fetch bytes.
        bitCount = 8;
        inputBuffer = new byte[6144];
    }

    protected override int GetCodeWidth(int code)
    {
        // One bit narrower than the width the base class gives.
        int width = base.GetCodeWidth(code) - 1;
        return width;
    }

    protected override ResultInfo ReadCodeValue()
    {
        // bitCount grows by the bits this code needs. Each byte shifted in covers 8 of them, until
        // at most 8 remain.
        bitCount += bOffset();
        ResultInfo decodedInfo;
        decodedInfo = default(ResultInfo);
        decodedInfo.IsValid = true;

        while (bitCount > 8)
        {
            if (inputPosition < inputLength)
            {
                bitBuffer = bitBuffer << 8 | (inputBuffer[inputPosition++] & 0xFF);
                bitCount -= 8;
            }
            else
            {
                var result = source.CreateFromBytes(inputBuffer, 0, inputBuffer.Length);
                // A nonzero Owner counts as a failed refill. The code is still taken from the bits
                // on hand but is marked invalid with the error.
                if (result.Owner != 0)
                {
                    decodedInfo.IsValid = false;
                    decodedInfo.Error = result.Error;
                    break;
                }
                inputBuffer = result.Buffer;
                inputLength = result.Length;
                inputPosition = 0;
            }
        }
        // Parses as (bitBuffer >> (8 - bitCount)) & mask. If bitCount reached 17, two bytes were
        // added and it dropped to 1, so the code is the buffer shifted right by 7. Bits shifted
        // out of the top of bitBuffer are lost; only the masked low bits matter.
        decodedInfo.Code = bitBuffer >> 8 - bitCount & GetValueMask();

        return decodedInfo;
    }
}
