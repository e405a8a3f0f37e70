/// <summary>
/// Encrypts and decrypts 16-byte blocks as four big-endian 32-bit words, using the three round
/// functions inherited from Cast5Engine. SetKey must run first: it derives 48 masks and 48
/// rotations, four per round for 12 rounds, which EncryptBlock and DecryptBlock read through
/// Encipher and Decipher. Encipher applies six forward rounds and then six reversed ones. Decipher
/// runs the same steps with the rounds in opposite order, so each XOR step is undone by the same
/// step with the same key. Instances hold key state, and Reset changes nothing.
/// </summary>
internal sealed class Cast6Cipher : Cast5Engine
{
    /// <summary>
    /// Per-round rotation amounts, each kept to 0..31 by the mask in SetKey; index round*4+k
    /// matches the same index in keyMasks.
    /// </summary>
    private int[] keyRotations = new int[48];

    private uint[] keyMasks = new uint[48];

    /// <summary>
    /// These fixed 24x8 tables are used only to stir the working key in SetKey; they do not depend
    /// on the key but are rebuilt on every call.
    /// </summary>
    private int[] tableRotations = new int[192];

    private uint[] tableMasks = new uint[192];

    /// <summary>
    /// Eight 32-bit words of key material, overwritten from the supplied key on each SetKey call.
    /// </summary>
    private uint[] workingKey = new uint[8];

    public override string Algorithm
    {
        get
        {
            return "CAST6";
        }
    }

    public Cast6Cipher()
    {
    }

    public override void Reset()
    {
    }

    public override int BlockSize()
    {
        return 16;
    }

    internal override void SetKey(byte[] key)
    {
        // The masks form an arithmetic progression that wraps on int overflow; rotations start at
        // 19 and step by 17 modulo 32, e.g. 19, 4, 21, 6.
        int mask = 1518500249;
        int rotation;
        int rotationStep;
        int group;
        for (rotation = 19, rotationStep = 17, group = 0; group < 24; group++)
        {
            for (int i = 0; i < 8; i++)
            {
                tableMasks[group * 8 + i] = (uint)mask;
                mask += 1859775393;
                tableRotations[group * 8 + i] = rotation;
                rotation = (rotation + rotationStep) & 31;
            }
        }

        // The key is zero-padded and only its first 32 bytes are read, so a shorter key acts as if
        // followed by zeros; a key over 64 bytes makes CopyTo throw.
        byte[] paddedKey = new byte[64];
        key.CopyTo(paddedKey, 0);
        for (int j = 0; j < 8; j++)
        {
            workingKey[j] = ByteOrderConverter.ReadUInt32BigEndian(paddedKey, j * 4);
        }

        // Each of the 12 passes runs two eight-step rounds over the working key using table groups
        // 2i and 2i+1, then takes four rotations and four masks for round i.
        for (int i = 0; i < 12; i++)
        {
            int index = i * 2 * 8;
            workingKey[6] ^= Cast5Engine.RoundF1(workingKey[7], tableMasks[index], tableRotations[index]);
            workingKey[5] ^= Cast5Engine.RoundF2(workingKey[6], tableMasks[index + 1], tableRotations[index + 1]);
            workingKey[4] ^= Cast5Engine.RoundF3(workingKey[5], tableMasks[index + 2], tableRotations[index + 2]);
            workingKey[3] ^= Cast5Engine.RoundF1(workingKey[4], tableMasks[index + 3], tableRotations[index + 3]);
            workingKey[2] ^= Cast5Engine.RoundF2(workingKey[3], tableMasks[index + 4], tableRotations[index + 4]);
            workingKey[1] ^= Cast5Engine.RoundF3(workingKey[2], tableMasks[index + 5], tableRotations[index + 5]);
            workingKey[0] ^= Cast5Engine.RoundF1(workingKey[1], tableMasks[index + 6], tableRotations[index + 6]);
            workingKey[7] ^= Cast5Engine.RoundF2(workingKey[0], tableMasks[index + 7], tableRotations[index + 7]);
            index = (i * 2 + 1) * 8;
            workingKey[6] ^= Cast5Engine.RoundF1(workingKey[7], tableMasks[index], tableRotations[index]);
            workingKey[5] ^= Cast5Engine.RoundF2(workingKey[6], tableMasks[index + 1], tableRotations[index + 1]);
            workingKey[4] ^= Cast5Engine.RoundF3(workingKey[5], tableMasks[index + 2], tableRotations[index + 2]);
            workingKey[3] ^= Cast5Engine.RoundF1(workingKey[4], tableMasks[index + 3], tableRotations[index + 3]);
            workingKey[2] ^= Cast5Engine.RoundF2(workingKey[3], tableMasks[index + 4], tableRotations[index + 4]);
            workingKey[1] ^= Cast5Engine.RoundF3(workingKey[2], tableMasks[index + 5], tableRotations[index + 5]);
            workingKey[0] ^= Cast5Engine.RoundF1(workingKey[1], tableMasks[index + 6], tableRotations[index + 6]);
            workingKey[7] ^= Cast5Engine.RoundF2(workingKey[0], tableMasks[index + 7], tableRotations[index + 7]);
            // Rotations come from the low five bits of words 0, 2, 4 and 6, and masks from words
            // 7, 5, 3 and 1, in that order.
            keyRotations[i * 4] = (int)workingKey[0] & 0x1F;
            keyRotations[i * 4 + 1] = (int)workingKey[2] & 0x1F;
            keyRotations[i * 4 + 2] = (int)workingKey[4] & 0x1F;
            keyRotations[i * 4 + 3] = (int)workingKey[6] & 0x1F;
            keyMasks[i * 4] = workingKey[7];
            keyMasks[i * 4 + 1] = workingKey[5];
            keyMasks[i * 4 + 2] = workingKey[3];
            keyMasks[i * 4 + 3] = workingKey[1];
        }
    }

    internal override int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        uint a = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset);
        uint b = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 4);
        uint c = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 8);
        uint d = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 12);
        // Encipher writes into this array; the words are then stored back big-endian at the output
        // offset, and 16 is returned as the number of bytes processed.
        uint[] result = new uint[4];
        Encipher(a, b, c, d, result);
        ByteOrderConverter.WriteUInt32BigEndian(result[0], output, outputOffset);
        ByteOrderConverter.WriteUInt32BigEndian(result[1], output, outputOffset + 4);
        ByteOrderConverter.WriteUInt32BigEndian(result[2], output, outputOffset + 8);
        ByteOrderConverter.WriteUInt32BigEndian(result[3], output, outputOffset + 12);
        return 16;
    }

    internal override int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        uint a = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset);
        uint b = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 4);
        uint c = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 8);
        uint d = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset + 12);
        uint[] result = new uint[4];
        Decipher(a, b, c, d, result);
        ByteOrderConverter.WriteUInt32BigEndian(result[0], output, outputOffset);
        ByteOrderConverter.WriteUInt32BigEndian(result[1], output, outputOffset + 4);
        ByteOrderConverter.WriteUInt32BigEndian(result[2], output, outputOffset + 8);
        ByteOrderConverter.WriteUInt32BigEndian(result[3], output, outputOffset + 12);
        return 16;
    }

    private void Encipher(uint a, uint b, uint c, uint d, uint[] result)
    {
        for (int i = 0; i < 6; i++)
        {
            int index = i * 4;
            c ^= Cast5Engine.RoundF1(d, keyMasks[index], keyRotations[index]);
            b ^= Cast5Engine.RoundF2(c, keyMasks[index + 1], keyRotations[index + 1]);
            a ^= Cast5Engine.RoundF3(b, keyMasks[index + 2], keyRotations[index + 2]);
            d ^= Cast5Engine.RoundF1(a, keyMasks[index + 3], keyRotations[index + 3]);
        }

        // The second half reverses the step order within each round, which undoes a forward round
        // keyed the same way.
        for (int j = 6; j < 12; j++)
        {
            int index = j * 4;
            d ^= Cast5Engine.RoundF1(a, keyMasks[index + 3], keyRotations[index + 3]);
            a ^= Cast5Engine.RoundF3(b, keyMasks[index + 2], keyRotations[index + 2]);
            b ^= Cast5Engine.RoundF2(c, keyMasks[index + 1], keyRotations[index + 1]);
            c ^= Cast5Engine.RoundF1(d, keyMasks[index], keyRotations[index]);
        }

        result[0] = a;
        result[1] = b;
        result[2] = c;
        result[3] = d;
    }

    private void Decipher(uint a, uint b, uint c, uint d, uint[] result)
    {
        // Round keys are taken from 11 down to 6 in forward step order, undoing the reversed
        // rounds of Encipher; the second loop then uses 5 down to 0 in reversed order to undo the
        // forward rounds.
        for (int i = 0; i < 6; i++)
        {
            int index = (11 - i) * 4;
            c ^= Cast5Engine.RoundF1(d, keyMasks[index], keyRotations[index]);
            b ^= Cast5Engine.RoundF2(c, keyMasks[index + 1], keyRotations[index + 1]);
            a ^= Cast5Engine.RoundF3(b, keyMasks[index + 2], keyRotations[index + 2]);
            d ^= Cast5Engine.RoundF1(a, keyMasks[index + 3], keyRotations[index + 3]);
        }

        for (int j = 6; j < 12; j++)
        {
            int index = (11 - j) * 4;
            d ^= Cast5Engine.RoundF1(a, keyMasks[index + 3], keyRotations[index + 3]);
            a ^= Cast5Engine.RoundF3(b, keyMasks[index + 2], keyRotations[index + 2]);
            b ^= Cast5Engine.RoundF2(c, keyMasks[index + 1], keyRotations[index + 1]);
            c ^= Cast5Engine.RoundF1(d, keyMasks[index], keyRotations[index]);
        }

        result[0] = a;
        result[1] = b;
        result[2] = c;
        result[3] = d;
    }
}
