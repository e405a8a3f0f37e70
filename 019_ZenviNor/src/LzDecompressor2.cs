/// <summary>
/// Decompresses a byte stream from src into the caller-sized dest buffer, and TryDecompress returns
/// false as soon as a length, distance or header would run past either array. The stream alternates
/// literal runs with back-references. UnpackScanline copies a literal run from src with its bytes
/// reordered. ParseHeader decodes each back-reference into a distance and a length, and
/// DrawScanline copies that many bytes from output already written. The low three bits of the last
/// byte of each back-reference header give the length of the literal run that follows it. The read
/// and write positions are the only state the methods share, and GetOutputPosition exposes the
/// write position.
/// </summary>
internal sealed class LzDecompressor2
{
    private byte[] src;
    /// <summary>
    /// Never resized: its length caps the output, and a run that would pass its end makes
    /// TryDecompress fail rather than grow it.
    /// </summary>
    private byte[] dest;
    /// <summary>
    /// Next unread position in src, moved by GetByte and UnpackScanline; outIndex is the next write
    /// position in dest and so also the number of bytes produced.
    /// </summary>
    private int index;
    private int outIndex;

    public LzDecompressor2(byte[] src, byte[] dest)
    {
        index = 0;
        outIndex = 0;
        this.src = src;
        this.dest = dest;
    }

    /// <summary>
    /// After TryDecompress returns true this is the decompressed length; after false it tells how
    /// much output was written before the failure.
    /// </summary>
    public int GetOutputPosition()
    {
        return this.outIndex;
    }

    /// <summary>
    /// Returns true once src is used up with every run in bounds. Returns false on empty input, on
    /// an out-of-range size or distance, or on a truncated header; dest then holds partial output
    /// up to GetOutputPosition.
    /// </summary>
    public bool TryDecompress()
    {
        int size = 0;
        if (this.src.Length == 0)
        {
            return false;
        }
        int headerByte = this.GetByte();

        // A first header with high nibble 2 is a preamble: two bytes are skipped and the low three
        // bits of the third give the first literal length, which must be 1 to 7.
        if ((headerByte >> 4) == 2)
        {
            if (this.src.Length - this.index < 3)
            {
                return false;
            }
            this.index = this.index + 2;
            size = this.GetByte() & 7;
            if (size == 0)
            {
                return false;
            }
        }

        // Each pass copies one literal run and then decodes back-references until one ends with a
        // nonzero literal count, a header with high nibble 0, or the end of input.
        while (this.index < this.src.Length)
        {
            // Zero means the length comes from the header byte itself through GetUnpackSize. For
            // the very first header the whole byte counts, so 0x30 gives 56; later headers have
            // high nibble 0 and give 8 to 23 or more.
            if (size == 0)
            {
                size = this.GetUnpackSize(headerByte);
            }

            // A negative size is GetUnpackSize's signal of a truncated extension; the other two
            // limits let UnpackScanline index src and dest at fixed offsets without further
            // checks.
            if (size < 0 || size > this.dest.Length - this.outIndex || size > this.src.Length - this.index)
            {
                return false;
            }

            this.UnpackScanline(size);
            size = 0;

            // Input ending right after a literal run is the normal way to finish.
            if (this.index >= this.src.Length)
            {
                break;
            }

            // After a literal, the next byte is always a back-reference header whatever its high
            // nibble, so 0x0n here selects ParseHeader case 0 rather than another literal.
            headerByte = this.GetByte();

            int repeat;
            int format;

            // HeaderLength is checked first so the GetByte calls inside ParseHeader cannot read
            // past src.
            if (this.src.Length - this.index < this.HeaderLength(headerByte))
            {
                return false;
            }
            // ParseHeader leaves the distance in repeat, the length in format and, in headerByte,
            // the last byte it consumed.
            this.ParseHeader(ref headerByte, out repeat, out format);

            while (true)
            {
                // The distance must point into output already written (1 to outIndex) and the
                // length must fit in the rest of dest; a length of 0 passes and copies nothing.
                if (repeat <= 0 || repeat > this.outIndex || format < 0 || format > this.dest.Length - this.outIndex)
                {
                    return false;
                }

                // Length goes first and distance second, matching DrawScanline's parameter order.
                this.DrawScanline(format, repeat);
                // A nonzero count sends control back to the outer loop, which copies that many
                // literal bytes without calling GetUnpackSize.
                size = (headerByte & 7);

                if ((size != 0) || this.index >= this.src.Length)
                {
                    break;
                }

                headerByte = this.GetByte();
                // Right after a back-reference, high nibble 0 marks a literal run; breaking with
                // size still 0 makes the outer loop size that run through GetUnpackSize.
                if ((headerByte >> 4) == 0)
                {
                    break;
                }

                // Because 0x0n is taken as a literal here, 0xFn is how a case 0 back-reference
                // follows another back-reference: stripping the high nibble routes it to
                // ParseHeader case 0.
                if ((headerByte >> 4) == 15)
                {
                    headerByte = headerByte & 15;
                }

                if (this.src.Length - this.index < this.HeaderLength(headerByte))
                {
                    return false;
                }
                this.ParseHeader(ref headerByte, out repeat, out format);
            }
        }
        return true;
    }

    /// <summary>
    /// Literal length from a header byte: the byte plus 8. A byte of 15 (giving 23) is extended by
    /// the next byte, and a 255 there by 16-bit little-endian chunks until one is not 0xFFFF. For
    /// example 0x03 gives 11, 0x0F then 0x05 gives 28, and 0x0F, 0xFF, 0x34, 0x12 gives 23 + 255 +
    /// 4660 = 4938.
    /// </summary>
    private int GetUnpackSize(int headerByte)
    {
        int size = headerByte + 8;

        if (size == 23)
        {
            int temp = this.GetByte();
            size = size + temp;
            if (temp == 0xFF)
            {
                do
                {
                    // Returns -1 when a chunk would be cut short, which the caller's size < 0
                    // check turns into failure.
                    if (this.src.Length - this.index < 2)
                    {
                        return -1;
                    }
                    temp = this.GetByte();
                    temp += this.GetByte() << 8;
                    size += temp;
                }
                while(temp == 0xFFFF);
            }
        }

        return size;
    }

    /// <summary>
    /// Copies exactly size bytes from src to dest and advances both positions by size, but not in
    /// their stored order; the caller has already checked that size bytes remain in each array.
    /// </summary>
    private void UnpackScanline(int size)
    {
        int y;
        // Each full 32-byte block is written as its four 8-byte groups in reverse order,
        // src[24..31] first and src[0..7] last, with the bytes inside a group kept in order.
        for (; size > 31; size -= 32)
        {
            for (y = 24; y < 32; ++y)
            {
                this.dest[this.outIndex++] = this.src[this.index + y];
            }

            for (y = 16; y < 24; ++y)
            {
                this.dest[this.outIndex++] = this.src[this.index + y];
            }

            for (y = 8; y < 16; ++y)
            {
                this.dest[this.outIndex++] = this.src[this.index + y];
            }

            for (y = 0; y < 8; ++y)
            {
                this.dest[this.outIndex++] = this.src[index + y];
            }

            this.index += 32;
        }

        // The remaining 0 to 31 bytes each have their own fixed order. Every case writes exactly
        // as many bytes as its label and moves index by the same amount, and 0 falls to default.
        // For a 35-byte run the block loop takes 32 bytes, and case 3 then writes the last three
        // reversed: offsets 34, 33, 32.
        switch (size)
        {
            default:
                break;
            case 1:
                {
                    this.dest[this.outIndex++] = this.src[this.index++];
                    break;
                }
            case 2:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 1];
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 2;
                    break;
                }
            case 3:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 2];
                    this.dest[this.outIndex++] = this.src[this.index + 1];
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 3;
                    break;
                }
            case 4:
                {
                    for (int i = 0; i < 4; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 4;
                    break;
                }
            // For example, five bytes come out as byte 4 followed by bytes 0 to 3.
            case 5:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 4];
                    for (int i = 0; i < 4; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 5;
                    break;
                }
            case 6:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 5];
                    for (int i = 1; i < 5; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 6;
                    break;
                }
            case 7:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 6];
                    this.dest[this.outIndex++] = this.src[this.index + 5];
                    for (int i = 1; i < 5; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 7;
                    break;
                }
            case 8:
                {
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 8;
                    break;
                }
            case 9:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 8];
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 9;
                    break;
                }
            case 10:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 9];
                    for (int i = 1; i < 9; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 10;
                    break;
                }
            case 11:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 10];
                    this.dest[this.outIndex++] = this.src[this.index + 9];
                    for (int i = 1; i < 9; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 11;
                    break;
                }
            case 12:
                {
                    for (int i = 8; i < 12; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 12;
                    break;
                }
            case 13:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 12];
                    for (int i = 8; i < 12; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 13;
                    break;
                }
            case 14:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 13];
                    for (int i = 9; i < 13; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 1; i < 9; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 14;
                    break;
                }
            case 15:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 14];
                    this.dest[this.outIndex++] = this.src[this.index + 13];
                    for (int i = 9; i < 13; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 1; i < 9; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 15;
                    break;
                }
            case 16:
                {
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 16;
                    break;
                }
            case 17:
                {
                    for (int i = 9; i < 17; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    this.dest[this.outIndex++] = this.src[this.index + 8];
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 17;
                    break;
                }
            case 18:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 17];
                    for (int i = 9; i < 17; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 1; i < 9; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index];
                    this.index += 18;
                    break;
                }
            case 19:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 18];
                    this.dest[this.outIndex++] = this.src[this.index + 17];
                    this.dest[this.outIndex++] = this.src[this.index + 16];
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 19;
                    break;
                }
            case 20:
                {
                    for (int i = 16; i < 20; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 20;
                    break;
                }
            case 21:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 20];
                    for (int i = 16; i < 20; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 21;
                    break;
                }
            case 22:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 21];
                    this.dest[this.outIndex++] = this.src[this.index + 20];
                    for (int i = 16; i < 20; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 22;
                    break;
                }
            case 23:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 22];
                    this.dest[this.outIndex++] = this.src[this.index + 21];
                    this.dest[this.outIndex++] = this.src[this.index + 20];
                    for (int i = 16; i < 20; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 23;
                    break;
                }
            case 24:
                {
                    for (int i = 16; i < 24; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 24;
                    break;
                }
            case 25:
                {
                    for (int i = 17; i < 25; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index + 16];
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 25;
                    break;
                }
            case 26:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 25];
                    for (int i = 17; i < 25; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index + 16];
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 26;
                    break;
                }
            case 27:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 26];
                    this.dest[this.outIndex++] = this.src[this.index + 25];
                    for (int i = 17; i < 25; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.dest[this.outIndex++] = this.src[this.index + 16];
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 27;
                    break;
                }
            case 28:
                {
                    for (int i = 24; i < 28; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 16; i < 24; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 28;
                    break;
                }
            case 29:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 28];
                    for (int i = 24; i < 28; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 16; i < 24; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 29;
                    break;
                }
            case 30:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 29];
                    this.dest[this.outIndex++] = this.src[this.index + 28];
                    for (int i = 24; i < 28; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 16; i < 24; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 8; i < 16; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    this.index += 30;
                    break;
                }
            case 31:
                {
                    this.dest[this.outIndex++] = this.src[this.index + 30];
                    for (int i = 26; i < 30; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }
                    for (int i = 18; i < 26; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 10; i < 18; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    for (int i = 2; i < 10; i++)
                    {
                        this.dest[this.outIndex++] = this.src[this.index + i];
                    }

                    this.dest[this.outIndex++] = this.src[this.index + 1];
                    this.dest[this.outIndex++] = this.src[this.index];

                    this.index += 31;

                    break;
                }
        }
    }

    /// <summary>
    /// Copies srcIndex bytes into dest starting at outIndex, each taken from count bytes earlier,
    /// then moves outIndex past them; TryDecompress passes the length as srcIndex and the distance
    /// as count. Reading moves forward in step with writing, so when the length exceeds the
    /// distance, bytes written earlier in this call are read again. With output ending in A B,
    /// distance 2 and length 5 append A B A B A.
    /// </summary>
    private void DrawScanline(int srcIndex, int count)
    {
        int index = this.outIndex - count;
        int outIdx = this.outIndex; 
        for (int i = 0; i < srcIndex; i++)
        {
            byte tempValue;
                if (index < outIdx)
                {
                    tempValue = this.dest[index++];
                }
                else
                {
                    index = outIdx - count;
                    tempValue = this.dest[index++];
                }

            // Written one byte at a time so an overlapping copy sees its own earlier output.
            this.dest[outIdx++] = tempValue;
        }
        this.outIndex = outIdx;
    }

    /// <summary>
    /// Decodes a back-reference header, chosen by the high nibble of headerByte, into count (the
    /// distance) and format (the length), reading the extra bytes HeaderLength reports. Each case
    /// leaves in headerByte the last byte read, whose low three bits TryDecompress uses as the next
    /// literal length.
    /// </summary>
    private void ParseHeader(ref int headerByte, out int count, out int format)
    {
        switch (headerByte >> 4)
        {
            // Length is 19 to 50: the low nibble plus 19, plus 16 when bit 7 of the second byte is
            // set. Distance is 1 to 4096: the first byte plus 1 plus bits 3 to 6 of the second.
            // For 0x05, 0x10, 0x88 this gives length 24 + 16 = 40 and distance 256 + 1 + 16 = 273,
            // with no literal after it.
            case 0:{
                    format = (headerByte & 15) + 19;
                    count = this.GetByte();
                    headerByte = this.GetByte();
                    format = ((headerByte >> 3) & 16) + format;
                    count = ((headerByte & 120) << 5) + 1 + count;
                    break;
                }
            // Length is 3 to 18, from the low nibble; distance is 1 to 8192, from the first byte
            // plus 1 and the top five bits of the second. For 0x1A, 0x04, 0x0B this gives length
            // 13, distance 256 + 1 + 4 = 261, then a 3-byte literal.
            case 1:{
                    format = (headerByte & 15) + 3;
                    count = this.GetByte();
                    headerByte = this.GetByte();
                    count = ((headerByte & 248) << 5) + 1 + count;
                    break;
                }
            // The distance is a 16-bit little-endian value from the next two bytes. With bit 3 of
            // the header clear, the length is 0 to 255, built from a third byte's top five bits
            // and the header's low three bits. The distance gets no extra 1 in this form, so a
            // zero distance reaches the caller's check and fails. 0x25, 0x34, 0x12, 0x41 gives
            // distance 4660, length 64 + 5 = 69, then a 1-byte literal.
            case 2:{
                    count = this.GetByte();
                    count = ((this.GetByte() << 8) & 65280) | count;
                    format = headerByte & 7;
                    if ((headerByte & 8) == 0)
                    {
                        headerByte = this.GetByte();
                        format = (headerByte & 248) + format;
                    }
                    else
                    {
                        // With bit 3 set the distance is the 16-bit value plus 1. The length adds
                        // the header's low three bits, the whole third byte shifted by 3, the
                        // fourth byte's top five bits shifted by 8, and 256. So 0x2A, 0x00, 0x01,
                        // 0x03, 0x10 gives distance 257 and length 4096 + 24 + 2 + 256 = 4378.
                        count = count + 1;
                        format = (this.GetByte() << 3) + format;
                        headerByte = this.GetByte();
                        format = ((headerByte & 248) << 8) + format + 256;
                    }
                    break;
                }
            // High nibbles 3 to 15 give the length directly (3 to 15). The distance is the low
            // nibble plus 1 plus the next byte's top five bits doubled, from 1 to 512. So 0x47,
            // 0x29 gives length 4, distance 80 + 7 + 1 = 88, then a 1-byte literal.
            default:{
                    format = headerByte >> 4;
                    count = headerByte & 15;
                    headerByte = this.GetByte();
                    count = ((headerByte & 248) << 1) + count + 1;
                    break;
                }
        }
    }

    /// <summary>
    /// Number of extra bytes ParseHeader reads for the given header.
    /// </summary>
    private int HeaderLength(int headerByte)
    {
        // These counts must stay in step with the GetByte calls in ParseHeader, since
        // TryDecompress relies on this check alone to keep those reads inside src.
        switch (headerByte >> 4)
        {
            case 0:
            case 1:
                return 2;
            case 2:
                return (headerByte & 8) == 0 ? 3 : 4;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Has no bounds check of its own, and reading past the end of src throws
    /// IndexOutOfRangeException; every call in this class follows a check that the byte exists.
    /// </summary>
    private byte GetByte()
    {
        return this.src[this.index++];
    }
}
