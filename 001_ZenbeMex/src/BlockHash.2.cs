/// <summary>
/// Buffers input into 16-byte blocks and XORs each full block into a 48-byte state along with a
/// padding bit. It then mixes the state with a 12-round permutation and finally produces a 32-byte
/// result. WriteByte and WriteChunk share the buffer, bufferLength and hasAbsorbed fields, so calls
/// to the two may be mixed. ReadInto absorbs any leftover bytes, writes 16 state bytes, flips a
/// bit, permutes again and writes 16 more. It then calls Flush, so the instance starts fresh for
/// the next input.
/// </summary>
internal sealed class BlockHash : IByteStream
{
    /// <summary>
    /// One value per round, XORed into the first lane on that round of Permute. The round loop
    /// there runs over exactly these twelve entries.
    /// </summary>
    private static readonly uint[] RoundConstants = new uint[]
  {
  88,
  56,
  960,
  208,
  288,
  20,
  96,
  44,
  896,
  240,
  416,
  18
  };
    /// <summary>
    /// Twelve 32-bit lanes stored little-endian. Permute treats bytes 0-15, 16-31 and 32-47 as
    /// three planes of four lanes each.
    /// </summary>
    private readonly byte[] state = new byte[48];
    /// <summary>
    /// Input bytes waiting to complete a 16-byte block. bufferLength counts them and stays below 16
    /// between calls.
    /// </summary>
    private readonly byte[] buffer = new byte[16];
    private int bufferLength;
    /// <summary>
    /// Set once any block has been absorbed. ReadInto checks it so that empty input still absorbs
    /// one padded block.
    /// </summary>
    private bool hasAbsorbed;

    public BlockHash() => Flush();

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText() => StringTable2.Lookup(-2078002653);

    public int GetPosition() => 32;

    public int GetCapacity() => 16;

    /// <summary>
    /// A full block is absorbed at once, so the buffer is never left full.
    /// </summary>
    public void WriteByte(byte value)
    {
        buffer[bufferLength] = value;
        if (++bufferLength == 16)
        {
            AbsorbBlock(buffer, 0, 16);
            Permute();
            hasAbsorbed = true;
            bufferLength = 0;
        }
    }

    public void WriteChunk(byte[] data, int offset, int count)
    {
        ArgumentChecks.CheckInputRange(data, offset, count, StringTable2.Lookup(-2076846701));
        if (count < 1)
            return;

        // Input that does not complete the block is only buffered. Otherwise the partial block is
        // topped up and absorbed, whole 16-byte blocks are absorbed straight from data, and the
        // tail is buffered. For example, bufferLength 10 with count 30 absorbs 10 buffered + 6 new
        // bytes, then one block from data, and leaves 8 bytes buffered.
        int available = 16 - bufferLength;
        if (count < available)
        {
            System.Array.Copy(data, offset, buffer, bufferLength, count);
            bufferLength += count;
            return;
        }

        int processed = 0;
        if (bufferLength > 0)
        {
            System.Array.Copy(data, offset, buffer, bufferLength, available);
            processed += available;
            AbsorbBlock(buffer, 0, 16);
            Permute();
            hasAbsorbed = true;
        }

        while (count - processed >= 16)
        {
            AbsorbBlock(data, offset + processed, 16);
            Permute();
            hasAbsorbed = true;
            processed += 16;
        }

        int remaining;
        System.Array.Copy(data, offset + processed, buffer, 0, remaining = (count - processed));
        bufferLength = remaining;
    }

    public int ReadInto(byte[] output, int offset)
    {
        ArgumentChecks.CheckOutputRange(output, offset, 32, StringTable2.Lookup(-2076847580));
        // Leftover bytes, or no input at all, are absorbed as a final padded block. When the input
        // length was a nonzero multiple of 16, its last block was already absorbed and no extra
        // block is added.
        if (bufferLength > 0 || !hasAbsorbed)
        {
            AbsorbBlock(buffer, 0, bufferLength);
            Permute();
        }

        System.Array.Copy(state, 0, output, offset, 16);
        // Changing the state between the two halves, then permuting again, is what makes the
        // second 16 bytes differ from the first.
        state[0] ^= 1;
        Permute();
        System.Array.Copy(state, 0, output, offset + 16, 16);
        // After this reset, a second ReadInto with no writes in between gives the result for empty
        // input.
        Flush();
        return 32;
    }

    public void Flush()
    {
        ByteArrayHelper.Fill(state, 0);
        ByteArrayHelper.Fill(buffer, 0);
        bufferLength = 0;
        hasAbsorbed = false;
        // This fixed bit in the last byte makes the starting state differ from all zeros.
        state[47] ^= 1;
    }

    private void Permute()
    {
        uint a00 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 0);
        uint a01 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 4);
        uint a02 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 8);
        uint a03 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 12);
        uint a10 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 16);
        uint a11 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 20);
        uint a12 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 24);
        uint a13 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 28);
        uint a20 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 32);
        uint a21 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 36);
        uint a22 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 40);
        uint a23 = EndianBitConverter.ReadUInt32LittleEndianAt(state, 44);
        // Each round does the following in order: XOR into every lane two rotations of the
        // neighbouring column's parity; shift plane 1 by one lane and rotate plane 2 by 11; add
        // the round value; apply the ~x & y step down each column; then rotate plane 1 by 1 and
        // plane 2 by 8 while swapping its lane pairs.
        for (int round = 0; round < 12; ++round)
        {
            uint p0 = a00 ^ a10 ^ a20;
            uint p1 = a01 ^ a11 ^ a21;
            uint p2 = a02 ^ a12 ^ a22;
            uint p3 = a03 ^ a13 ^ a23;
            uint e0 = BitOperations.RotateLeft(p3, 5) ^ BitOperations.RotateLeft(p3, 14);
            uint e1 = BitOperations.RotateLeft(p0, 5) ^ BitOperations.RotateLeft(p0, 14);
            uint e2 = BitOperations.RotateLeft(p1, 5) ^ BitOperations.RotateLeft(p1, 14);
            uint e3 = BitOperations.RotateLeft(p2, 5) ^ BitOperations.RotateLeft(p2, 14);
            a00 ^= e0;
            a10 ^= e0;
            a20 ^= e0;
            a01 ^= e1;
            a11 ^= e1;
            a21 ^= e1;
            a02 ^= e2;
            a12 ^= e2;
            a22 ^= e2;
            a03 ^= e3;
            a13 ^= e3;
            a23 ^= e3;
            uint b00 = a00;
            uint b01 = a01;
            uint b02 = a02;
            uint b03 = a03;
            uint b10 = a13;
            uint b11 = a10;
            uint b12 = a11;
            uint b13 = a12;
            b00 ^= RoundConstants[round];
            uint b20 = BitOperations.RotateLeft(a20, 11);
            uint b21 = BitOperations.RotateLeft(a21, 11);
            uint b22 = BitOperations.RotateLeft(a22, 11);
            uint b23 = BitOperations.RotateLeft(a23, 11);
            a00 = b00 ^ (~b10 & b20);
            a01 = b01 ^ (~b11 & b21);
            a02 = b02 ^ (~b12 & b22);
            a03 = b03 ^ (~b13 & b23);
            a10 = b10 ^ (~b20 & b00);
            a11 = b11 ^ (~b21 & b01);
            a12 = b12 ^ (~b22 & b02);
            a13 = b13 ^ (~b23 & b03);
            // These lines read b00..b13, which the assignments above read but did not change, so
            // all three planes are updated from the same input values.
            b20 ^= ~b00 & b10;
            b21 ^= ~b01 & b11;
            b22 ^= ~b02 & b12;
            b23 ^= ~b03 & b13;
            a10 = BitOperations.RotateLeft(a10, 1);
            a11 = BitOperations.RotateLeft(a11, 1);
            a12 = BitOperations.RotateLeft(a12, 1);
            a13 = BitOperations.RotateLeft(a13, 1);
            a20 = BitOperations.RotateLeft(b22, 8);
            a21 = BitOperations.RotateLeft(b23, 8);
            a22 = BitOperations.RotateLeft(b20, 8);
            a23 = BitOperations.RotateLeft(b21, 8);
        }

        EndianBitConverter.WriteUInt32LittleEndianAt(a00, state, 0);
        EndianBitConverter.WriteUInt32LittleEndianAt(a01, state, 4);
        EndianBitConverter.WriteUInt32LittleEndianAt(a02, state, 8);
        EndianBitConverter.WriteUInt32LittleEndianAt(a03, state, 12);
        EndianBitConverter.WriteUInt32LittleEndianAt(a10, state, 16);
        EndianBitConverter.WriteUInt32LittleEndianAt(a11, state, 20);
        EndianBitConverter.WriteUInt32LittleEndianAt(a12, state, 24);
        EndianBitConverter.WriteUInt32LittleEndianAt(a13, state, 28);
        EndianBitConverter.WriteUInt32LittleEndianAt(a20, state, 32);
        EndianBitConverter.WriteUInt32LittleEndianAt(a21, state, 36);
        EndianBitConverter.WriteUInt32LittleEndianAt(a22, state, 40);
        EndianBitConverter.WriteUInt32LittleEndianAt(a23, state, 44);
    }

    /// <summary>
    /// XORs count bytes into the front of the state, then a 1 just after them as padding. For
    /// example, 5 bytes change state[0..4] and flip bit 0 of state[5]; an empty block flips only
    /// state[0].
    /// </summary>
    private void AbsorbBlock(byte[] data, int offset, int count)
    {
        for (int i = 0; i < count; ++i)
            state[i] ^= data[offset++];

        state[count] ^= 1;
    }
}
