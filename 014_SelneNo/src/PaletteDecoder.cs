/// <summary>
/// Decodes values from a plain or run-length encoded byte array.
/// </summary>
internal sealed class PaletteDecoder
{
    /// <summary>
    /// Source bytes; in mode 3 they are read as 3-byte records after two leading bytes.
    /// </summary>
    private byte[] encodedData;
    /// <summary>
    /// Selects how ReadValue reads the data: 0 reads plain bytes, 3 reads run-length records, and
    /// any other mode yields 0.
    /// </summary>
    private byte encodingMode;

    /// <summary>
    /// Last matched start
    /// </summary>
    public uint segmentStart = 0;
    /// <summary>
    /// Last matched length
    /// </summary>
    public uint segmentLength;
    /// <summary>
    /// Last match byte
    /// </summary>
    public byte segmentValue;

    private RenderContext2 sourceType;

    public PaletteDecoder()
    {
    }

    internal PaletteDecoder(RenderContext2 type)
    {
        this.sourceType = type;
    }

    public byte[] GetEncodedData()
    {
        return encodedData;
    }

    public void SetEncodedData(byte[] value)
    {
        this.encodedData = value;
    }

    public byte GetEncodingMode()
    {
        return encodingMode;
    }

    public void SetEncodingMode(byte value)
    {
        this.encodingMode = value;
    }

    internal RenderContext2 GetSource() { return sourceType; }

    /// <summary>
    /// returns the byte at the specified index
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public byte ReadValue(int index)
    {
        int at;
        byte episode = 0x0;
        at = 0x0;

        switch (encodingMode)
        {
            // Plain mode returns the byte at the index directly, and an out-of-range index throws.
            case 0x0:
                episode = encodedData[(int) index];
                break;
            case 0x3:
                // The unsigned subtraction makes an index below segmentStart wrap to a huge value
                // and miss the cache. For example, with start 10 and length 5, index 12 gives 2
                // and hits, while index 8 misses. Because segmentLength starts at 0, the first
                // call always misses.
                if ((uint)(index - (long)(ulong)segmentStart) < segmentLength)
                    episode = segmentValue; //use our cached value
                else
                {
                    var arrayLength = encodedData.Length;

                    byte run = 0x0;
                    uint start = 0;
                    uint length = 0;
                    
                    // The first two bytes are skipped. Each record after them is a value byte
                    // followed by a big-endian 16-bit exclusive end index.
                    at += 2;
                    do
                    {
                        // A negative index stops the scan at once and returns 0.
                        if (index < start)
                            break;

                        run = encodedData[at];
                        ++at;
                        // For example, the bytes 0x07 0x00 0x0A give run 7 with an end of 10.
                        length = (uint)(((ushort) (encodedData[at] << 8)) | encodedData[at + 1]);
                        at += 2;

                        // End indices are cumulative, so a run covers the indices from the
                        // previous end up to, but not including, its own end.
                        if (index < length)
                        {
                            episode = run;
                            // The matched segment is cached for the fast path above. An index
                            // covered by no record leaves the cache untouched and returns 0.
                            segmentStart = start;
                            segmentLength = length - start;
                            segmentValue = run;
                            break;
                        }

                        start = length;
                    } while (at < arrayLength);
                }
                break;
        }

        return episode;
    }
}
