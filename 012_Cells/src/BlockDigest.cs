/*
 * Computes a fixed-size digest from a byte stream using a compression step built from two
 * permutations, P and Q. The constructor picks 8 columns and 10 rounds for 256-bit output, or 16
 * columns and 14 rounds for 384 and 512 bits. WriteByte and WriteBytes collect bytes in buf and
 * fold each full block into state through ProcessBlock. CopyTo pads the tail, appends the bit
 * count, applies a final P-based transform and writes the last hashSize bytes of state. It then
 * calls Flush so the instance can start a new message, while GetNext and SetNext snapshot and
 * restore the running state through CopyState.
 */
using System;

internal sealed class BlockDigest : BlockCipher, IChainable
{
    /// <summary>
    /// Output size in bytes: 32, 48 or 64.
    /// </summary>
    private int hashSize;
    /// <summary>
    /// Bytes per input block, which is columns * 8: 64 for 8 columns and 128 for 16.
    /// </summary>
    private int blockSize;
    private int columns;
    private int rounds;
    /// <summary>
    /// Chaining value, one 64-bit word per column; it carries across blocks and Flush resets it.
    /// </summary>
    private ulong[] state;
    /// <summary>
    /// tempState1 and tempState2 are scratch arrays, so ProcessBlock and CopyTo allocate nothing;
    /// their content never carries from one call to the next.
    /// </summary>
    private ulong[] tempState1;
    private ulong[] tempState2;
    /// <summary>
    /// Count of full blocks compressed so far; CopyTo uses it only to build the length field.
    /// </summary>
    private ulong inputBlocks;
    /// <summary>
    /// Number of pending bytes in buf; it stays below blockSize between calls because WriteByte
    /// compresses and resets as soon as it reaches blockSize.
    /// </summary>
    private int bufOff;
    private byte[] buf;
    /// <summary>
    /// Byte substitution tables used by SubBytes, one for each byte position within each 32-bit
    /// half of a column.
    /// </summary>
    private static readonly byte[] S0;
    private static readonly byte[] S1;
    private static readonly byte[] S2;
    private static readonly byte[] S3;

    /// <summary>
    /// columns is still 0 at this point, so CopyState takes its branch that allocates arrays sized
    /// from other.
    /// </summary>
    public BlockDigest(BlockDigest other)
    {
        CopyState(other);
    }

    public BlockDigest(int hashBits)
    {
        // Only these three sizes are accepted; any other value throws before any array is
        // allocated.
        if (hashBits != 256 && hashBits != 384 && hashBits != 512)
        {
            throw new ArgumentException(StringPool.Lookup(-188384466));
        }
        hashSize = hashBits / 8;
        // 384 shares the 16-column, 14-round layout with 512 and differs only in how many columns
        // CopyTo emits.
        if (hashBits > 256)
        {
            columns = 16;
            rounds = 14;
        }
        else
        {
            columns = 8;
            rounds = 10;
        }
        blockSize = columns << 3;
        state = new ulong[columns];
        // The initial chaining value is all zero except the first word, which holds the block size
        // in bytes (64 or 128); Flush restores the same value.
        state[0] = (ulong)blockSize;
        tempState1 = new ulong[columns];
        tempState2 = new ulong[columns];
        buf = new byte[blockSize];
    }

    /// <summary>
    /// When the column counts already match, the existing arrays are reused, so SetNext can restore
    /// a snapshot without allocating. Otherwise the method takes over the other column count,
    /// rebuilds state and buf from the other arrays and allocates fresh scratch arrays.
    /// </summary>
    private void CopyState(BlockDigest other)
    {
        hashSize = other.hashSize;
        blockSize = other.blockSize;
        rounds = other.rounds;
        if (columns > 0 && columns == other.columns)
        {
            Array.Copy(other.state, 0, state, 0, columns);
            Array.Copy(other.buf, 0, buf, 0, blockSize);
        }
        else
        {
            columns = other.columns;
            state = ByteUtil.mhb(other.state);
            tempState1 = new ulong[columns];
            tempState2 = new ulong[columns];
            buf = ByteUtil.mhb(other.buf);
        }
        inputBlocks = other.inputBlocks;
        bufOff = other.bufOff;
    }

    public string Description
    {
        get { return StringPool.Lookup(-188384286); }
    }

    public int Length()
    {
        return hashSize;
    }

    /// <summary>
    /// Returns the block size in bytes, not the number of bytes written.
    /// </summary>
    public int Position()
    {
        return blockSize;
    }

    public void WriteByte(byte input)
    {
        buf[bufOff++] = input;
        if (bufOff == blockSize)
        {
            ProcessBlock(buf, 0);
            bufOff = 0;
            inputBlocks++;
        }
    }

    /// <summary>
    /// Works in three phases: it feeds single bytes until buf is empty, compresses whole blocks
    /// straight from input without copying them into buf, then buffers the tail. Example with
    /// 64-byte blocks, bufOff 60 and 200 input bytes: 4 bytes complete the pending block, 192 bytes
    /// go through three direct ProcessBlock calls, and 4 bytes stay in buf.
    /// </summary>
    public void WriteBytes(byte[] input, int offset, int length)
    {
        while (bufOff != 0 && length > 0)
        {
            WriteByte(input[offset++]);
            length--;
        }
        if (length > 0)
        {
            while (length >= blockSize)
            {
                ProcessBlock(input, offset);
                offset += blockSize;
                length -= blockSize;
                inputBlocks++;
            }
            while (length > 0)
            {
                WriteByte(input[offset++]);
                length--;
            }
        }
    }

    public int CopyTo(byte[] output, int offset)
    {
        // Number of message bytes in the unfinished block, captured before the marker byte 128 is
        // appended.
        int inputBytes = bufOff;
        buf[bufOff++] = 128;
        // The last 12 bytes of the final block are reserved for the length field.
        int lengthPos = blockSize - 12;
        // If the marker leaves no room for those 12 bytes, the block is zero-filled and
        // compressed, and the length goes into an extra block. Example with 64-byte blocks: 55
        // pending bytes put the marker at 55 and bufOff becomes 56, which is past 52, so one extra
        // block is compressed. That extra block does not increment inputBlocks, so the count still
        // reflects only message bytes.
        if (bufOff > lengthPos)
        {
            while (bufOff < blockSize)
            {
                buf[bufOff++] = 0;
            }
            bufOff = 0;
            ProcessBlock(buf, 0);
        }
        while (bufOff < lengthPos)
        {
            buf[bufOff++] = 0;
        }

        // Message length in bits, taken from the low 32 bits of the block count: two full 64-byte
        // blocks plus 10 pending bytes give (2*64+10)*8 = 1104.
        long bitCount = (((long)inputBlocks & 4294967295L) * blockSize + (uint)inputBytes) << 3;
        ArrayUtil.bgrb((uint)bitCount, buf, bufOff);
        // The low 32 bits of the count take 4 bytes. The next write puts the remaining high bits,
        // including the part from the upper half of inputBlocks, into the last 8 reserved bytes.
        bufOff += 4;
        ArrayUtil.bgrb(((ulong)bitCount >> 32) + (((inputBlocks >> 32) * (ulong)blockSize) << 3), buf, bufOff);
        ProcessBlock(buf, 0);

        // Output transform: state becomes P(state) XOR state, with P computed on a copy in
        // tempState1 so that state still holds its input for the XOR.
        Array.Copy(state, 0, tempState1, 0, columns);
        PermutationP(tempState1);
        for (int col = 0; col < columns; col++)
        {
            state[col] ^= tempState1[col];
        }

        // Only the trailing columns are emitted, 8 bytes each: the last 4 of 8 for 256 bits, the
        // last 6 of 16 for 384 and the last 8 of 16 for 512. The output array must have hashSize
        // bytes free from offset.
        int neededColumns = hashSize / 8;
        for (int col = columns - neededColumns; col < columns; col++)
        {
            ArrayUtil.bgrb(state[col], output, offset);
            offset += 8;
        }

        Flush();
        return hashSize;
    }

    /// <summary>
    /// Restores the initial chaining value and clears the counters. buf keeps stale bytes, but
    /// later writes overwrite them before they are used.
    /// </summary>
    public void Flush()
    {
        Array.Clear(state, 0, state.Length);
        state[0] = (ulong)blockSize;
        inputBlocks = 0ul;
        bufOff = 0;
    }

    /// <summary>
    /// Compression step: for message block m and chaining value h, h becomes h XOR P(h XOR m) XOR
    /// Q(m). It needs blockSize readable bytes from offset, which WriteBytes relies on when it
    /// compresses directly from the caller's array.
    /// </summary>
    protected void ProcessBlock(byte[] input, int offset)
    {
        int pos = offset;
        for (int col = 0; col < columns; col++)
        {
            // Each column is read as one 64-bit word from 8 consecutive bytes.
            ulong word = ArrayUtil.bgrd(input, pos);
            pos += 8;
            tempState1[col] = state[col] ^ word;
            tempState2[col] = word;
        }
        PermutationP(tempState1);
        PermutationQ(tempState2);
        for (int col = 0; col < columns; col++)
        {
            state[col] ^= tempState1[col] ^ tempState2[col];
        }
    }

    /// <summary>
    /// Each round adds a column-dependent constant, then applies ShiftRows, SubBytes and MixColumns
    /// in that order.
    /// </summary>
    private void PermutationP(ulong[] s)
    {
        for (int round = 0; round < rounds; round++)
        {
            // Column col receives round + 16 * col in its low bits; for example, round 3 XORs 3,
            // 19 and 35 into columns 0, 1 and 2.
            ulong roundConstant = (ulong)round;
            for (int col = 0; col < columns; col++)
            {
                s[col] ^= roundConstant;
                roundConstant += 16ul;
            }
            ShiftRows(s);
            SubBytes(s);
            MixColumns(s);
        }
    }

    private void PermutationQ(ulong[] s)
    {
        for (int round = 0; round < rounds; round++)
        {
            // The top byte starts at ((columns - 1) << 4) XOR round. Because round stays below 16,
            // subtracting 2^60 after each column lowers only the high nibble by one. That nibble
            // runs from columns - 1 in column 0 down to 0 in the last column.
            ulong roundConstant = (ulong)(((columns - 1) << 4) ^ round) << 56 | 67818912035696883ul;
            for (int col = 0; col < columns; col++)
            {
                s[col] += roundConstant;
                roundConstant -= 1152921504606846976ul;
            }
            ShiftRows(s);
            SubBytes(s);
            MixColumns(s);
        }
    }

    private static ulong MixColumn(ulong c)
    {
        // x1 doubles every byte on its own: the low seven bits of each byte shift left by one, and
        // each byte whose top bit was set gets 29 XORed in, so no bit crosses into the next byte.
        ulong x1 = (c & 9187201950435737471ul) << 1 ^ ((c & 9259542123273814144ul) >> 7) * 29ul;
        ulong u = Rotate(8, c) ^ c;
        u ^= Rotate(16, u);
        u ^= Rotate(48, c);
        ulong x2 = u ^ c ^ x1;
        // Shifts each byte of x2 left by two and folds back the two bits pushed out of each byte:
        // bit 7 contributes 58 and bit 6 contributes 29, still within the same byte.
        x2 = (x2 & 4557430888798830399ul) << 2 ^ ((x2 & 9259542123273814144ul) >> 6) * 29ul ^ ((x2 & 4629771061636907072ul) >> 6) * 29ul;
        // The result is built only from rotations and XORs of this one word, so each column is
        // mixed independently of the others.
        return u ^ Rotate(32, x2) ^ Rotate(40, x1) ^ Rotate(48, x1);
    }

    private void MixColumns(ulong[] s)
    {
        for (int col = 0; col < columns; col++)
        {
            s[col] = MixColumn(s[col]);
        }
    }

    /// <summary>
    /// Right rotation. C# masks a ulong shift count to its low 6 bits, so -bits acts as 64 - bits;
    /// for example, bits 8 gives a left shift of 56.
    /// </summary>
    private static ulong Rotate(int bits, ulong value)
    {
        return value >> bits | value << -bits;
    }

    /// <summary>
    /// Moves bytes between columns with masked swaps: d = (a ^ b) &amp; mask followed by a ^= d and
    /// b ^= d exchanges exactly the masked bits of a and b. Stages pair columns at distances 4, 2
    /// and 1, with a distance-8 stage first for 16 columns, and together they compose the row
    /// shifts without a temporary array.
    /// </summary>
    private void ShiftRows(ulong[] s)
    {
        ulong d;
        switch (columns)
        {
            case 8:
            {
                ulong c0 = s[0], c1 = s[1], c2 = s[2], c3 = s[3];
                ulong c4 = s[4], c5 = s[5], c6 = s[6], c7 = s[7];

                d = (c0 ^ c4) & 18446744069414584320ul; c0 ^= d; c4 ^= d;
                d = (c1 ^ c5) & 72057594021150720ul; c1 ^= d; c5 ^= d;
                d = (c2 ^ c6) & 281474976645120ul; c2 ^= d; c6 ^= d;
                d = (c3 ^ c7) & 1099511627520ul; c3 ^= d; c7 ^= d;

                d = (c0 ^ c2) & 18446462603027742720ul; c0 ^= d; c2 ^= d;
                d = (c1 ^ c3) & 72056494543077120ul; c1 ^= d; c3 ^= d;
                d = (c4 ^ c6) & 18446462603027742720ul; c4 ^= d; c6 ^= d;
                d = (c5 ^ c7) & 72056494543077120ul; c5 ^= d; c7 ^= d;

                d = (c0 ^ c1) & 18374966859414961920ul; c0 ^= d; c1 ^= d;
                d = (c2 ^ c3) & 18374966859414961920ul; c2 ^= d; c3 ^= d;
                d = (c4 ^ c5) & 18374966859414961920ul; c4 ^= d; c5 ^= d;
                d = (c6 ^ c7) & 18374966859414961920ul; c6 ^= d; c7 ^= d;

                s[0] = c0; s[1] = c1; s[2] = c2; s[3] = c3;
                s[4] = c4; s[5] = c5; s[6] = c6; s[7] = c7;
                return;
            }
            case 16:
            {
                ulong c00 = s[0], c01 = s[1], c02 = s[2], c03 = s[3];
                ulong c04 = s[4], c05 = s[5], c06 = s[6], c07 = s[7];
                ulong c08 = s[8], c09 = s[9], c10 = s[10], c11 = s[11];
                ulong c12 = s[12], c13 = s[13], c14 = s[14], c15 = s[15];

                d = (c00 ^ c08) & 18374686479671623680ul; c00 ^= d; c08 ^= d;
                d = (c01 ^ c09) & 18374686479671623680ul; c01 ^= d; c09 ^= d;
                d = (c02 ^ c10) & 18446462598732840960ul; c02 ^= d; c10 ^= d;
                d = (c03 ^ c11) & 18446742974197923840ul; c03 ^= d; c11 ^= d;
                d = (c04 ^ c12) & 18446744069414584320ul; c04 ^= d; c12 ^= d;
                d = (c05 ^ c13) & 72057594021150720ul; c05 ^= d; c13 ^= d;
                d = (c06 ^ c14) & 72057594037862400ul; c06 ^= d; c14 ^= d;
                d = (c07 ^ c15) & 72057594037927680ul; c07 ^= d; c15 ^= d;

                d = (c00 ^ c04) & 72057589742960640ul; c00 ^= d; c04 ^= d;
                d = (c01 ^ c05) & 18446744073692774400ul; c01 ^= d; c05 ^= d;
                d = (c02 ^ c06) & 18374967954648268800ul; c02 ^= d; c06 ^= d;
                d = (c03 ^ c07) & 18374687579183251200ul; c03 ^= d; c07 ^= d;
                d = (c08 ^ c12) & 72057589742960640ul; c08 ^= d; c12 ^= d;
                d = (c09 ^ c13) & 18446744073692774400ul; c09 ^= d; c13 ^= d;
                d = (c10 ^ c14) & 18374967954648268800ul; c10 ^= d; c14 ^= d;
                d = (c11 ^ c15) & 18374687579183251200ul; c11 ^= d; c15 ^= d;

                d = (c00 ^ c02) & 18446462603027742720ul; c00 ^= d; c02 ^= d;
                d = (c01 ^ c03) & 72056494543077120ul; c01 ^= d; c03 ^= d;
                d = (c04 ^ c06) & 18446462603027742720ul; c04 ^= d; c06 ^= d;
                d = (c05 ^ c07) & 72056494543077120ul; c05 ^= d; c07 ^= d;
                d = (c08 ^ c10) & 18446462603027742720ul; c08 ^= d; c10 ^= d;
                d = (c09 ^ c11) & 72056494543077120ul; c09 ^= d; c11 ^= d;
                d = (c12 ^ c14) & 18446462603027742720ul; c12 ^= d; c14 ^= d;
                d = (c13 ^ c15) & 72056494543077120ul; c13 ^= d; c15 ^= d;

                d = (c00 ^ c01) & 18374966859414961920ul; c00 ^= d; c01 ^= d;
                d = (c02 ^ c03) & 18374966859414961920ul; c02 ^= d; c03 ^= d;
                d = (c04 ^ c05) & 18374966859414961920ul; c04 ^= d; c05 ^= d;
                d = (c06 ^ c07) & 18374966859414961920ul; c06 ^= d; c07 ^= d;
                d = (c08 ^ c09) & 18374966859414961920ul; c08 ^= d; c09 ^= d;
                d = (c10 ^ c11) & 18374966859414961920ul; c10 ^= d; c11 ^= d;
                d = (c12 ^ c13) & 18374966859414961920ul; c12 ^= d; c13 ^= d;
                d = (c14 ^ c15) & 18374966859414961920ul; c14 ^= d; c15 ^= d;

                s[0] = c00; s[1] = c01; s[2] = c02; s[3] = c03;
                s[4] = c04; s[5] = c05; s[6] = c06; s[7] = c07;
                s[8] = c08; s[9] = c09; s[10] = c10; s[11] = c11;
                s[12] = c12; s[13] = c13; s[14] = c14; s[15] = c15;
                return;
            }
            // Unreachable through the constructor, which sets columns to 8 or 16; CopyState only
            // copies one of those values.
            default:
                throw new InvalidOperationException(StringPool.Lookup(-188384269));
        }
    }

    /// <summary>
    /// Substitutes every byte of each column and chooses S0 to S3 by the byte's position within its
    /// 32-bit half, so bytes 0 and 4 both use S0 and bytes 3 and 7 both use S3.
    /// </summary>
    private void SubBytes(ulong[] s)
    {
        for (int col = 0; col < columns; col++)
        {
            ulong word = s[col];
            uint low = (uint)word;
            uint high = (uint)(word >> 32);

            byte low0 = S0[low & 255];
            byte low1 = S1[(low >> 8) & 255];
            byte low2 = S2[(low >> 16) & 255];
            // low >> 24 is already below 256, so no mask is needed.
            byte low3 = S3[low >> 24];
            low = low0 | (uint)low1 << 8 | (uint)low2 << 16 | (uint)low3 << 24;

            byte high0 = S0[high & 255];
            byte high1 = S1[(high >> 8) & 255];
            byte high2 = S2[(high >> 16) & 255];
            byte high3 = S3[high >> 24];
            high = high0 | (uint)high1 << 8 | (uint)high2 << 16 | (uint)high3 << 24;

            s[col] = low | (ulong)high << 32;
        }
    }

    /// <summary>
    /// Snapshot of the running digest, built through the copy constructor.
    /// </summary>
    public IChainable GetNext()
    {
        return new BlockDigest(this);
    }

    public void SetNext(IChainable other)
    {
        // The cast throws InvalidCastException when other is not a BlockDigest; a snapshot of the
        // same size is restored into the existing arrays.
        BlockDigest digest = (BlockDigest)other;
        CopyState(digest);
    }
}
