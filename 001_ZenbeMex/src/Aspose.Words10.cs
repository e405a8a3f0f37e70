/// <summary>
/// Packs coefficients as 11-bit values, eight to each 11-byte block, and unpacks them back into
/// Coefficients. PackBytes first reduces each coefficient modulo Parameters.GetModulus(). It then
/// lays the bits out from the low end upward, so coefficient k of a block starts at bit 11*k, and
/// UnpackBytes reads the same layout back. A trailing partial block is written and read only for a
/// remainder of 2 or 4 coefficients. Split, Merge and Combine each create four packers that share
/// Parameters and pass them, with the source, to inherited helpers.
/// </summary>
internal class ElevenBitPacker : Codec {
    internal ElevenBitPacker(RasterCodecBase parameters) : base(parameters) {
    }

    /// <summary>
    /// The size comes from the caller and must cover 11 bytes for each full block plus the tail
    /// bytes. For example, length 20 gives two blocks (22 bytes) and a remainder of 4 (6 bytes), 28
    /// bytes in all.
    /// </summary>
    public override byte[] PackBytes(int size) {
        byte[] output = new byte[size];
        short[] group = new short[8];
        int block = 0;
        int i;
        for (; block < Parameters.GetLength() / 8; block++) {
            for (i = 0; i < 8; i++) {
                // The mask keeps the low 16 bits before reduction, so each stored value is a
                // residue below the modulus and fits the 11 bits written below when the modulus is
                // at most 2048.
                group[i] = (short)Codec.ReduceModulo(Coefficients[8 * block + i] & 0xFFFFu, (uint)Parameters.GetModulus());
            }
            int offset = 11 * block;
            // Bits run from low to high across the bytes. Byte 0 holds bits 0–7 of group[0], and
            // byte 1 holds its bits 8–10 plus bits 0–4 of group[1] shifted up by 3. The pattern
            // continues until byte 10 holds the top 8 bits of group[7].
            output[offset] = (byte)group[0];
            output[offset + 1] = (byte)(group[0] >> 8 | (group[1] & 31) << 3);
            output[offset + 2] = (byte)(group[1] >> 5 | (group[2] & 3) << 6);
            output[offset + 3] = (byte)(group[2] >> 2);
            output[offset + 4] = (byte)(group[2] >> 10 | (group[3] & 127) << 1);
            output[offset + 5] = (byte)(group[3] >> 7 | (group[4] & 15) << 4);
            output[offset + 6] = (byte)(group[4] >> 4 | (group[5] & 1) << 7);
            output[offset + 7] = (byte)(group[5] >> 1);
            output[offset + 8] = (byte)(group[5] >> 9 | (group[6] & 63) << 2);
            output[offset + 9] = (byte)(group[6] >> 6 | (group[7] & 7) << 5);
            output[offset + 10] = (byte)(group[7] >> 3);
        }
        // Loads the leftover coefficients and zero-fills the rest of group, so the tail cases read
        // defined values. With a remainder of 2, group[2] is 0, so only zero bits land in the top
        // of byte 2.
        for (i = 0; i < Parameters.GetLength() - 8 * block; i++) {
            group[i] = (short)Codec.ReduceModulo(Coefficients[8 * block + i] & 0xFFFFu, (uint)Parameters.GetModulus());
        }
        for (; i < 8; i++) {
            group[i] = 0;
        }
        int tail = 11 * block;
        // A remainder of 2 needs 22 bits, written as 3 bytes. A remainder of 4 needs 44 bits,
        // written as 6 bytes, and the top 4 bits of byte 5 come from the zeroed group[4]. Any
        // other remainder writes no tail.
        switch (Parameters.GetLength() & 7) {
            case 2:
                output[tail] = (byte)group[0];
                output[tail + 1] = (byte)(group[0] >> 8 | (group[1] & 31) << 3);
                output[tail + 2] = (byte)(group[1] >> 5 | (group[2] & 3) << 6);
                break;
            case 4:
                output[tail] = (byte)group[0];
                output[tail + 1] = (byte)(group[0] >> 8 | (group[1] & 31) << 3);
                output[tail + 2] = (byte)(group[1] >> 5 | (group[2] & 3) << 6);
                output[tail + 3] = (byte)(group[2] >> 2);
                output[tail + 4] = (byte)(group[2] >> 10 | (group[3] & 127) << 1);
                output[tail + 5] = (byte)(group[3] >> 7 | (group[4] & 15) << 4);
                break;
        }
        return output;
    }

    /// <summary>
    /// Reverses PackBytes: each full 11-byte block yields 8 coefficients, and a remainder of 2 or 4
    /// is read from the tail bytes. The values are not reduced again.
    /// </summary>
    public override void UnpackBytes(byte[] input) {
        int count = Coefficients.Length;
        int block = 0;
        int offset;
        for (; block < Parameters.GetLength() / 8; block++) {
            offset = 11 * block;
            Coefficients[8 * block] = (ushort)(input[offset] | (input[offset + 1] & 7) << 8);
            Coefficients[8 * block + 1] = (ushort)(input[offset + 1] >> 3 | (input[offset + 2] & 63) << 5);
            // Coefficient 2 straddles three bytes: the top 2 bits of byte 2, all of byte 3 shifted
            // up by 2, and bit 0 of byte 4 moved to bit 10.
            Coefficients[8 * block + 2] = (ushort)(input[offset + 2] >> 6 | input[offset + 3] << 2 | (input[offset + 4] & 1) << 10);
            Coefficients[8 * block + 3] = (ushort)(input[offset + 4] >> 1 | (input[offset + 5] & 15) << 7);
            Coefficients[8 * block + 4] = (ushort)(input[offset + 5] >> 4 | (input[offset + 6] & 127) << 4);
            Coefficients[8 * block + 5] = (ushort)(input[offset + 6] >> 7 | input[offset + 7] << 1 | (input[offset + 8] & 3) << 9);
            Coefficients[8 * block + 6] = (ushort)(input[offset + 8] >> 2 | (input[offset + 9] & 31) << 6);
            Coefficients[8 * block + 7] = (ushort)(input[offset + 9] >> 5 | input[offset + 10] << 3);
        }
        offset = 11 * block;
        switch (Parameters.GetLength() & 7) {
            case 2:
                Coefficients[8 * block] = (ushort)(input[offset] | (input[offset + 1] & 7) << 8);
                Coefficients[8 * block + 1] = (ushort)(input[offset + 1] >> 3 | (input[offset + 2] & 63) << 5);
                break;
            case 4:
                Coefficients[8 * block] = (ushort)(input[offset] | (input[offset + 1] & 7) << 8);
                Coefficients[8 * block + 1] = (ushort)(input[offset + 1] >> 3 | (input[offset + 2] & 63) << 5);
                Coefficients[8 * block + 2] = (ushort)(input[offset + 2] >> 6 | input[offset + 3] << 2 | (input[offset + 4] & 1) << 10);
                Coefficients[8 * block + 3] = (ushort)(input[offset + 4] >> 1 | (input[offset + 5] & 15) << 7);
                break;
        }
        // The last entry of Coefficients is cleared after decoding, which overwrites anything the
        // loops stored there.
        Coefficients[count - 1] = 0;
    }

    /// <summary>
    /// Copies exactly this object's Coefficients.Length entries from source, then calls the
    /// inherited Refresh.
    /// </summary>
    public override void CopyFrom(Codec source) {
        int count = Coefficients.Length;
        System.Array.Copy(source.Coefficients, 0, Coefficients, 0, count);
        Refresh();
    }

    /// <summary>
    /// Four new packers with the same Parameters are passed to SplitInto along with source. Merge
    /// and Combine below follow the same pattern with MergeInto and CombineInto.
    /// </summary>
    public override void Split(Codec source) {
        ElevenBitPacker first = new ElevenBitPacker(Parameters);
        ElevenBitPacker second = new ElevenBitPacker(Parameters);
        ElevenBitPacker third = new ElevenBitPacker(Parameters);
        ElevenBitPacker fourth = new ElevenBitPacker(Parameters);
        SplitInto(source, first, second, third, fourth);
    }

    public override void Merge(Codec source) {
        ElevenBitPacker first = new ElevenBitPacker(Parameters);
        ElevenBitPacker second = new ElevenBitPacker(Parameters);
        ElevenBitPacker third = new ElevenBitPacker(Parameters);
        ElevenBitPacker fourth = new ElevenBitPacker(Parameters);
        MergeInto(source, first, second, third, fourth);
    }

    public override void Combine(Codec source) {
        ElevenBitPacker first = new ElevenBitPacker(Parameters);
        ElevenBitPacker second = new ElevenBitPacker(Parameters);
        ElevenBitPacker third = new ElevenBitPacker(Parameters);
        ElevenBitPacker fourth = new ElevenBitPacker(Parameters);
        CombineInto(source, first, second, third, fourth);
    }
}
