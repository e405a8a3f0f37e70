/// <summary>
/// Packs arrays of small integer values into tight byte runs and unpacks them again, with bit
/// widths and sizes read from a BitLayoutSource when constructed. Every block layout fills whole
/// bytes: 8 three-bit values in 3 bytes, 2 four-bit values in 1 byte, 4 six-bit values in 3 bytes,
/// 8 thirteen-bit or 2 twelve-bit values in 13 or 3 bytes, and 4 ten-bit values in 5 bytes. Bits go
/// least significant first, a value spilling into the next byte. The group methods repeat one
/// layout for one vector per group at a fixed byte stride.
/// </summary>
internal sealed class BitPacker
{
    /// <summary>
    /// Number of values per vector the block methods cover; values after the last full block are
    /// not touched, so with 20 and blocks of 8 only 16 values are handled.
    /// </summary>
    private readonly int mWidth;
    private readonly int mColumnCount;
    /// <summary>
    /// Picks the branch in PackBlock and UnpackBlock; only 3, 4 and 6 do anything.
    /// </summary>
    private readonly int mBitsPerColumn;
    private readonly int mBytesPerColumn;
    private readonly int mBytesPerGlyph;
    /// <summary>
    /// Number of bytes ExpandBits and CollapseBits walk, each matching 8 vector entries.
    /// </summary>
    private readonly int mBitsPerRow;
    /// <summary>
    /// Picks the 12-bit layout (true) or the 13-bit layout (false) in the layout A methods.
    /// </summary>
    private readonly bool mIsVertical;

    internal BitPacker(BitLayoutSource glyphParameters)
    {
        mWidth = glyphParameters.GetWidth();
        mColumnCount = glyphParameters.GetColumnCount();
        mBitsPerColumn = glyphParameters.GetBitsPerColumn();
        mBytesPerColumn = glyphParameters.GetBytesPerColumn();
        mBytesPerGlyph = glyphParameters.GetBytesPerGlyph();
        mBitsPerRow = glyphParameters.GetBitsPerRow();
        mIsVertical = glyphParameters.IsColumnMajor();
    }

    /// <summary>
    /// Writes mWidth values from vector into buffer at offset, keeping only the low mBitsPerColumn
    /// bits of each; with any other width the buffer is left untouched. With 3 bits, values 5, 3, 6
    /// give byte 0 = 5 | 3&lt;&lt;3 | (6&amp;3)&lt;&lt;6 = 157, and the top bit of 6 becomes bit 0
    /// of byte 1.
    /// </summary>
    public void PackBlock(byte[] buffer, int offset, short[] vector)
    {
        switch (mBitsPerColumn)
        {
            case 3:
                for (short i = 0; i < (mWidth / 8); i++)
                {
                    var idx = (short)(3 * i);
                    var idy = (short)(8 * i);

                    buffer[offset + idx] = (byte)((vector[idy] & 0x7) | ((vector[idy + 1] & 0x7) << 3) | ((vector[idy + 2] & 0x3) << 6));
                    buffer[offset + idx + 1] = (byte)(((vector[idy + 2] >> 2) & 0x1) | ((vector[idy + 3] & 0x7) << 1) | ((vector[idy + 4] & 0x7) << 4) | ((vector[idy + 5] & 0x1) << 7));
                    buffer[offset + idx + 2] = (byte)(((vector[idy + 5] >> 1) & 0x3) | ((vector[idy + 6] & 0x7) << 2) | ((vector[idy + 7] & 0x7) << 5));
                }
                break;
            case 4:
                for (short i = 0; i < (mWidth / 2); i++)
                {
                    var idx = (i);
                    var idy = (short)(2 * i);

                    // The even value takes the low nibble and the odd value the high one, so 3 and
                    // 10 pack to 0xA3.
                    buffer[offset + idx] = (byte)((vector[idy] & 0xF) | ((vector[idy + 1] & 0xF) << 4));
                }
                break;
            case 6:
                for (short i = 0; i < (mWidth / 4); i++)
                {
                    var idx = (short)(3 * i);
                    var idy = (short)(4 * i);

                    // Value 1 spans two bytes: its low 2 bits finish byte 0 and its next 4 bits
                    // start byte 1.
                    buffer[offset + idx] = (byte)((vector[idy] & 0x3F) | ((vector[idy + 1] & 0x3) << 6));
                    buffer[offset + idx + 1] = (byte)(((vector[idy + 1] >> 2) & 0xF) | ((vector[idy + 2] & 0xF) << 4));
                    buffer[offset + idx + 2] = (byte)(((vector[idy + 2] >> 4) & 0x3) | ((vector[idy + 3] & 0x3F) << 2));
                }
                break;
        }
    }

    /// <summary>
    /// Reverses PackBlock for the same bit width, giving each value in the range 0 to 2^bits − 1;
    /// with other widths the vector is left untouched.
    /// </summary>
    public void UnpackBlock(byte[] buffer, int offset, short[] vector)
    {
        switch (mBitsPerColumn)
        {
            case 3:
                for (short i = 0; i < (mWidth / 8); i++)
                {
                    var idx = (short)(3 * i);
                    var idy = (short)(8 * i);


                    vector[idy] = (short)((buffer[offset + idx]) & 0x7);
                    vector[idy + 1] = (short)((buffer[offset + idx] >> 3) & 0x7);
                    vector[idy + 2] = (short)((buffer[offset + idx] >> 6) | ((buffer[offset + idx + 1] & 0x1) << 2));
                    vector[idy + 3] = (short)((buffer[offset + idx + 1] >> 1) & 0x7);
                    vector[idy + 4] = (short)((buffer[offset + idx + 1] >> 4) & 0x7);
                    vector[idy + 5] = (short)((buffer[offset + idx + 1] >> 7) | ((buffer[offset + idx + 2] & 0x3) << 1));
                    vector[idy + 6] = (short)((buffer[offset + idx + 2] >> 2) & 0x7);
                    vector[idy + 7] = (short)((buffer[offset + idx + 2] >> 5) & 0x7);
                }
                break;
            case 4:
                for (short i = 0; i < (mWidth / 2); i++)
                {
                    var idx = (i);
                    var idy = (short)(2 * i);

                    vector[idy] = (short)((buffer[offset + idx]) & 0xF);
                    vector[idy + 1] = (short)((buffer[offset + idx] >> 4) & 0xF);
                }
                break;
            case 6:
                for (short i = 0; i < (mWidth / 4); i++)
                {
                    var idx = (short)(3 * i);
                    var idy = (short)(4 * i);

                    vector[idy] = (short)((buffer[offset + idx]) & 0x3F);
                    vector[idy + 1] = (short)((buffer[offset + idx] >> 6) | ((buffer[offset + idx + 1] & 0xF) << 2));
                    vector[idy + 2] = (short)((((uint)buffer[offset + idx + 1] & 0xFF) >> 4) | ((buffer[offset + idx + 2] & 0x3) << 4));
                    vector[idy + 3] = (short)(((uint)buffer[offset + idx + 2] & 0xFF) >> 2);
                }
                break;
        }
    }

    /// <summary>
    /// Drops any bits above 13 (row layout) or 12 (column layout) of each value.
    /// </summary>
    private void PackBlockLayoutA(byte[] buffer, int offset, short[] vector)
    {
        if (!mIsVertical)
        {
            for (short i = 0; i < (mWidth / 8); i++)
            {
                var idx = (short)(13 * i);
                var idy = (short)(8 * i);


                // The byte cast keeps bits 0–7; the next line places bits 8–12 below the low 3
                // bits of the following value.
                buffer[offset + idx] = (byte)(vector[idy]);
                buffer[offset + idx + 1] = (byte)(((vector[idy] >> 8) & 0x1F) | ((vector[idy + 1] & 0x7) << 5));
                buffer[offset + idx + 2] = (byte)((vector[idy + 1]) >> 3);
                buffer[offset + idx + 3] = (byte)(((vector[idy + 1] >> 11) & 0x3) | ((vector[idy + 2] & 0x3F) << 2));
                buffer[offset + idx + 4] = (byte)(((vector[idy + 2] >> 6) & 0x7F) | ((vector[idy + 3] & 0x1) << 7));
                buffer[offset + idx + 5] = (byte)((vector[idy + 3]) >> 1);
                buffer[offset + idx + 6] = (byte)(((vector[idy + 3] >> 9) & 0xF) | ((vector[idy + 4] & 0xF) << 4));
                buffer[offset + idx + 7] = (byte)((vector[idy + 4]) >> 4);
                buffer[offset + idx + 8] = (byte)(((vector[idy + 4] >> 12) & 0x1) | ((vector[idy + 5] & 0x7F) << 1));
                buffer[offset + idx + 9] = (byte)(((vector[idy + 5] >> 7) & 0x3F) | ((vector[idy + 6] & 0x3) << 6));
                buffer[offset + idx + 10] = (byte)((vector[idy + 6]) >> 2);
                buffer[offset + idx + 11] = (byte)(((vector[idy + 6] >> 10) & 0x7) | ((vector[idy + 7] & 0x1f) << 3));
                buffer[offset + idx + 12] = (byte)((vector[idy + 7]) >> 5);
            }
        }
        else
        {
            for (short i = 0; i < (mWidth / 2); i++)
            {
                var idx = (short)(3 * i);
                var idy = (short)(2 * i);

                // Example: 0xABC and 0x123 give the bytes 0xBC, 0x3A, 0x12.
                buffer[offset + idx] = (byte)(vector[idy]);
                buffer[offset + idx + 1] = (byte)(((vector[idy] >> 8) & 0xF) | ((vector[idy + 1] & 0xF) << 4));
                buffer[offset + idx + 2] = (byte)(vector[idy + 1] >> 4);
            }
        }
    }

    /// <summary>
    /// Rebuilds what PackBlockLayoutA wrote under the same mIsVertical setting; results stay at
    /// most 8191, so the short casts never turn negative.
    /// </summary>
    private void UnpackBlockLayoutA(byte[] buffer, int offset, short[] vector)
    {
        if (!mIsVertical)
        {
            for (short i = 0; i < (mWidth / 8); i++)
            {
                var idx = (short)(13 * i);
                var idy = (short)(8 * i);


                vector[idy] = (short)(((buffer[offset + idx])) | ((buffer[offset + idx + 1] & 0x1F) << 8));
                vector[idy + 1] = (short)(((buffer[offset + idx + 1] >> 5) & 0x7)
                    | ((buffer[offset + idx + 2] & 0xFF) << 3) | ((buffer[offset + idx + 3] & 0x3) << 11));
                vector[idy + 2] = (short)(((buffer[offset + idx + 3] >> 2) & 0x3F) | ((buffer[offset + idx + 4] & 0x7F) << 6));
                vector[idy + 3] = (short)(((buffer[offset + idx + 4] >> 7) & 0x1) | ((buffer[offset + idx + 5] & 0xFF) << 1)
                    | ((buffer[offset + idx + 6] & 0xF) << 9));
                vector[idy + 4] = (short)(((buffer[offset + idx + 6] >> 4) & 0xF) | ((buffer[offset + idx + 7] & 0xFF) << 4)
                    | ((buffer[offset + idx + 8] & 0x1) << 12));
                vector[idy + 5] = (short)(((buffer[offset + idx + 8] >> 1) & 0x7F) | ((buffer[offset + idx + 9] & 0x3F) << 7));
                vector[idy + 6] = (short)(((buffer[offset + idx + 9] >> 6) & 0x3) | ((buffer[offset + idx + 10] & 0xFF) << 2)
                    | ((buffer[offset + idx + 11] & 0x7) << 10));
                vector[idy + 7] = (short)(((buffer[offset + idx + 11] >> 3) & 0x1f) | ((buffer[offset + idx + 12] & 0xFF) << 5));
            }
        }
        else
        {
            for (short i = 0; i < (mWidth / 2); i++)
            {
                var idx = (short)(3 * i);
                var idy = (short)(2 * i);


                vector[idy] = (short)((buffer[offset + idx]) | ((buffer[offset + idx + 1] & 0xF) << 8));
                vector[idy + 1] = (short)(((buffer[offset + idx + 1] >> 4) & 0xF) | ((buffer[offset + idx + 2] & 0xFF) << 4));
            }
        }
    }

    /// <summary>
    /// Keeps the low 10 bits of each value; 0x3FF alone fills byte 0 and the low 2 bits of byte 1.
    /// </summary>
    private void PackBlockLayoutB(byte[] buffer, int offset, short[] vector)
    {
        for (short C = 0; C < (mWidth / 4); C++)
        {
            var idx = (short)(5 * C);
            var idy = (short)(4 * C);


            buffer[offset + idx] = (byte)(vector[idy]);
            buffer[offset + idx + 1] = (byte)(((vector[idy] >> 8) & 0x3) | ((vector[idy + 1] & 0x3F) << 2));
            buffer[offset + idx + 2] = (byte)(((vector[idy + 1] >> 6) & 0xF) | ((vector[idy + 2] & 0xF) << 4));
            buffer[offset + idx + 3] = (byte)(((vector[idy + 2] >> 4) & 0x3F) | ((vector[idy + 3] & 0x3) << 6));
            buffer[offset + idx + 4] = (byte)((vector[idy + 3] >> 2) & 0xFF);
        }
    }

    /// <summary>
    /// Reverses PackBlockLayoutB, giving each value in the range 0 to 1023.
    /// </summary>
    public void UnpackBlockLayoutB(byte[] buffer, int offset, short[] vector)
    {
        for (short idx = 0; idx < (mWidth / 4); idx++)
        {
            var idy = (short)(5 * idx);
            var idz = (short)(4 * idx);


            vector[idz] = (short)((buffer[offset + idy]) | ((buffer[offset + idy + 1] & 0x3) << 8));
            vector[idz + 1] = (short)(((buffer[offset + idy + 1] >> 2) & 0x3F) | ((buffer[offset + idy + 2] & 0xF) << 6));
            vector[idz + 2] = (short)(((buffer[offset + idy + 2] >> 4) & 0xF) | ((buffer[offset + idy + 3] & 0x3F) << 4));
            vector[idz + 3] = (short)(((buffer[offset + idy + 3] >> 6) & 0x3) | ((buffer[offset + idy + 4] & 0xFF) << 2));
        }
    }

    /// <summary>
    /// Group g is packed with layout A at g * mBytesPerColumn; the counter is a byte, so the loop
    /// ends only while mColumnCount is at most 255.
    /// </summary>
    public void PackGroups(byte[] buffer, short[][] vectors)
    {
        for (byte g = 0; g < mColumnCount; g++)
        {
            PackBlockLayoutA(buffer, g * mBytesPerColumn, vectors[g]);
        }
    }

    /// <summary>
    /// Fills vectors from buffer, unpacking layout A groups that start at offset, with the same
    /// stride as PackGroups.
    /// </summary>
    public void PackGroupsAt(byte[] buffer, int offset, short[][] vectors)
    {
        for (byte g = 0; g < mColumnCount; g++)
        {
            UnpackBlockLayoutA(buffer, offset + g * mBytesPerColumn, vectors[g]);
        }
    }

    /// <summary>
    /// Writes into buffer with layout B at a stride of mBytesPerGlyph * mWidth / 8, multiplied
    /// before dividing, so 5 and 12 give 60 / 8 = 7 bytes.
    /// </summary>
    public void UnpackGroups(byte[] buffer, short[][] vectors)
    {
        for (byte g = 0; g < mColumnCount; g++)
        {
            PackBlockLayoutB(buffer, g * (mBytesPerGlyph * mWidth / 8), vectors[g]);
        }
    }

    /// <summary>
    /// Reads layout B groups back into vectors with the same stride as UnpackGroups.
    /// </summary>
    public void UnpackGroupsB(byte[] buffer, short[][] vectors)
    {
        for (byte g = 0; g < mColumnCount; g++)
        {
            UnpackBlockLayoutB(buffer, g * (mBytesPerGlyph * mWidth / 8), vectors[g]);
        }
    }

    /// <summary>
    /// Spreads each byte into 8 entries of 0 or 1, lowest bit first, so vector needs mBitsPerRow *
    /// 8 slots; 0x05 gives 1, 0, 1, 0, 0, 0, 0, 0.
    /// </summary>
    public void ExpandBits(byte[] glyphBuffer, short[] vector)
    {
        for (short column = 0; column < mBitsPerRow; column++)
        {
            for (short i = 0; i < 8; i++)
            {
                vector[column * 8 + i] = (short)((glyphBuffer[column] >> i) & 0x01);
            }
        }
    }

    /// <summary>
    /// Uses only bit 0 of each entry and ORs it into glyphBuffer without clearing the buffer first,
    /// so bits already set there stay set.
    /// </summary>
    public void CollapseBits(byte[] glyphBuffer, short[] vector)
    {
        for (short column = 0; column < mBitsPerRow; column++)
        {
            for (short i = 0; i < 8; i++)
            {
                glyphBuffer[column] |= (byte)((vector[column * 8 + i] & 0x01) << i);
            }
        }
    }
}
