/// <summary>
/// Twelve-round cipher on 16-byte blocks held as four words. SetupKey fills 192-entry mask and
/// rotation schedules, with masks stepping by 0x6ED9EBA1 and rotations by 17 modulo 32. It
/// zero-pads the key to 64 bytes, so a longer key makes CopyTo throw, and loads the first 32 bytes
/// as eight words. Each round mixes the words twice, cycling RoundF1/F2/F3, then keeps the low five
/// bits of words 0, 2, 4 and 6 as rotations and words 7, 5, 3 and 1 as masks. EncryptBlock applies
/// six forward quads, then six inverse quads. DecryptBlock uses the same sequence with round keys
/// reversed.
/// </summary>
internal sealed class WordCipher : BlockCipherBase
{
    private const int RoundCount = 12;

    private int[] rotationKeys = new int[48];
    private uint[] maskingKeys = new uint[48];
    private int[] rotationSchedule = new int[192];
    private uint[] maskingSchedule = new uint[192];
    private uint[] workingKey = new uint[8];

    public override string GetAlgorithmName()
    {
        return StringTable.GetString(1246036646);
    }

    public override int GetBlockSize()
    {
        return 16;
    }

    internal override void SetupKey(byte[] key)
    {
        uint mask = 0x5A827999u;
        int rotation = 19;
        for (int i = 0; i < 24; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                maskingSchedule[i * 8 + j] = mask;
                mask += 0x6ED9EBA1u;
                rotationSchedule[i * 8 + j] = rotation;
                rotation = (rotation + 17) & 31;
            }
        }

        byte[] paddedKey = new byte[64];
        key.CopyTo(paddedKey, 0);
        for (int i = 0; i < 8; i++)
            workingKey[i] = ByteConverter.ReadUInt32(paddedKey, i * 4);

        for (int round = 0; round < RoundCount; round++)
        {
            MixWorkingKey(round * 2 * 8);
            MixWorkingKey((round * 2 + 1) * 8);

            rotationKeys[round * 4] = (int)(workingKey[0] & 31);
            rotationKeys[round * 4 + 1] = (int)(workingKey[2] & 31);
            rotationKeys[round * 4 + 2] = (int)(workingKey[4] & 31);
            rotationKeys[round * 4 + 3] = (int)(workingKey[6] & 31);

            maskingKeys[round * 4] = workingKey[7];
            maskingKeys[round * 4 + 1] = workingKey[5];
            maskingKeys[round * 4 + 2] = workingKey[3];
            maskingKeys[round * 4 + 3] = workingKey[1];
        }
    }

    internal override int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        uint[] block = ReadBlock(input, inputOffset);

        for (int round = 0; round < RoundCount / 2; round++)
            ForwardQuad(block, round * 4);
        for (int round = RoundCount / 2; round < RoundCount; round++)
            InverseQuad(block, round * 4);

        WriteBlock(block, output, outputOffset);
        return 16;
    }

    internal override int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        uint[] block = ReadBlock(input, inputOffset);

        for (int round = 0; round < RoundCount / 2; round++)
            ForwardQuad(block, (RoundCount - 1 - round) * 4);
        for (int round = RoundCount / 2; round < RoundCount; round++)
            InverseQuad(block, (RoundCount - 1 - round) * 4);

        WriteBlock(block, output, outputOffset);
        return 16;
    }

    private void MixWorkingKey(int offset)
    {
        // Updates words 6, 5, 4, 3, 2, 1, 0, 7 in turn, each from its successor.
        for (int step = 0; step < 8; step++)
        {
            int target = (14 - step) % 8;
            uint source = workingKey[(target + 1) % 8];
            uint mask = maskingSchedule[offset + step];
            int rotation = rotationSchedule[offset + step];

            switch (step % 3)
            {
                case 0:
                    workingKey[target] ^= RoundF1(source, mask, rotation);
                    break;
                case 1:
                    workingKey[target] ^= RoundF2(source, mask, rotation);
                    break;
                default:
                    workingKey[target] ^= RoundF3(source, mask, rotation);
                    break;
            }
        }
    }

    private void ForwardQuad(uint[] block, int keyIndex)
    {
        block[2] ^= RoundF1(block[3], maskingKeys[keyIndex], rotationKeys[keyIndex]);
        block[1] ^= RoundF2(block[2], maskingKeys[keyIndex + 1], rotationKeys[keyIndex + 1]);
        block[0] ^= RoundF3(block[1], maskingKeys[keyIndex + 2], rotationKeys[keyIndex + 2]);
        block[3] ^= RoundF1(block[0], maskingKeys[keyIndex + 3], rotationKeys[keyIndex + 3]);
    }

    private void InverseQuad(uint[] block, int keyIndex)
    {
        block[3] ^= RoundF1(block[0], maskingKeys[keyIndex + 3], rotationKeys[keyIndex + 3]);
        block[0] ^= RoundF3(block[1], maskingKeys[keyIndex + 2], rotationKeys[keyIndex + 2]);
        block[1] ^= RoundF2(block[2], maskingKeys[keyIndex + 1], rotationKeys[keyIndex + 1]);
        block[2] ^= RoundF1(block[3], maskingKeys[keyIndex], rotationKeys[keyIndex]);
    }

    private static uint[] ReadBlock(byte[] input, int offset)
    {
        uint[] block = new uint[4];
        for (int i = 0; i < 4; i++)
            block[i] = ByteConverter.ReadUInt32(input, offset + i * 4);
        return block;
    }

    private static void WriteBlock(uint[] block, byte[] output, int offset)
    {
        for (int i = 0; i < 4; i++)
            ByteConverter.WriteUInt32(block[i], output, offset + i * 4);
    }
}
