/*
 * Encrypts and decrypts single 8-byte blocks with a 64-bit Feistel cipher keyed by a byte array.
 * Initialize stores the direction and the key, and SetKey expands the key through the S-box tables
 * into sixteen masking words and sixteen 5-bit rotation amounts, which are kept in instance
 * arrays. Process checks the buffers and passes each block to EncryptBlock or DecryptBlock. Those
 * split the block into two 32-bit halves and run the rounds, and each round picks one of three
 * mixing functions by its round number. Initialize must run before Process, because workingKey
 * stays null until then.
 */
using System;

/// <summary>
/// CAST5 block cipher working on 64-bit blocks.
/// </summary>
internal class Cast5Engine : ICipher
{
    internal static readonly uint[] SBox1;
    internal static readonly uint[] SBox2;
    internal static readonly uint[] SBox3;
    internal static readonly uint[] SBox4;
    internal static readonly uint[] SBox5;
    internal static readonly uint[] SBox6;
    internal static readonly uint[] SBox7;
    internal static readonly uint[] SBox8;
    internal static readonly int FullRoundCount;
    internal static readonly int ShortRoundCount;

    private bool encrypting;
    private byte[] workingKey;
    /// <summary>
    /// Slot 0 of this array and of maskingKeys is never read, because rounds index them from 1;
    /// rotation values stay in the range 0 to 31.
    /// </summary>
    private int[] rotationKeys = new int[17];
    private uint[] maskingKeys = new uint[17];
    /// <summary>
    /// SetKey overwrites this from the key length, so the initial value only holds until Initialize
    /// runs.
    /// </summary>
    private int rounds = FullRoundCount;

    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        if (!(parameters is KeyParameter))
        {
            throw new ArgumentException("Invalid parameter passed to " + Algorithm + " init - " + parameters.GetType().ToString());
        }
        encrypting = forEncryption;
        // Process treats a non-null workingKey as the sign that the engine has been initialised.
        workingKey = ((KeyParameter)parameters).GetKeyCopy();
        SetKey(workingKey);
    }

    public virtual string Algorithm
    {
        get { return "CAST5"; }
    }

    public virtual bool IsReusable
    {
        get { return false; }
    }

    public virtual int Process(byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
        int blockSize = BlockSize();
        if (workingKey == null)
        {
            throw new InvalidOperationException(Algorithm + " not initialised");
        }
        // Only whole 8-byte blocks are handled; for example, inputOffset 10 on a 16-byte input
        // fails because 10 + 8 > 16.
        if (inputOffset + blockSize > input.Length)
        {
            throw new DataLengthException("Input buffer too short");
        }
        if (outputOffset + blockSize > output.Length)
        {
            throw new DataLengthException("Output buffer too short");
        }
        if (encrypting)
        {
            return EncryptBlock(input, inputOffset, output, outputOffset);
        }
        return DecryptBlock(input, inputOffset, output, outputOffset);
    }

    /// <summary>
    /// There is nothing to clear: the key schedule is kept until the next Initialize, and round
    /// state lives only in local variables during each call.
    /// </summary>
    public virtual void Reset()
    {
    }

    public virtual int BlockSize()
    {
        return 8;
    }

    internal virtual void SetKey(byte[] key)
    {
        // Keys of 10 bytes or fewer get ShortRoundCount rounds, and keys of 11 bytes or more get
        // FullRoundCount.
        if (key.Length < 11)
        {
            rounds = ShortRoundCount;
        }
        else
        {
            rounds = FullRoundCount;
        }
        // x holds the key bytes zero-padded to 16 entries, so a 5-byte key leaves x[5] to x[15] at
        // 0; z is the scratch array for the expansion.
        int[] z = new int[16];
        int[] x = new int[16];
        for (int i = 0; i < key.Length; i++)
        {
            x[i] = key[i] & 255;
        }

        GenerateSubkeys(x, z, maskingKeys);

        // The second pass continues from the x and z that the first pass left behind, so it yields
        // a different set of sixteen words. Only their low 5 bits are kept as rotation counts,
        // from 0 to 31.
        uint[] rotations = new uint[17];
        GenerateSubkeys(x, z, rotations);
        for (int i = 1; i <= 16; i++)
        {
            rotationKeys[i] = (int)rotations[i] & 31;
        }
    }

    /// <summary>
    /// Expands x into z and z back into x, alternating four times, and after each expansion derives
    /// four output words from bytes of the fresh array, filling output[1] to output[16]. Both
    /// arrays are left changed, and SetKey's second call depends on that.
    /// </summary>
    private static void GenerateSubkeys(int[] x, int[] z, uint[] output)
    {
        ExpandFromX(x, z);
        output[1] = Mix(z[8], z[9], z[7], z[6]) ^ SBox5[z[2]];
        output[2] = Mix(z[10], z[11], z[5], z[4]) ^ SBox6[z[6]];
        output[3] = Mix(z[12], z[13], z[3], z[2]) ^ SBox7[z[9]];
        output[4] = Mix(z[14], z[15], z[1], z[0]) ^ SBox8[z[12]];

        ExpandFromZ(z, x);
        output[5] = Mix(x[3], x[2], x[12], x[13]) ^ SBox5[x[8]];
        output[6] = Mix(x[1], x[0], x[14], x[15]) ^ SBox6[x[13]];
        output[7] = Mix(x[7], x[6], x[8], x[9]) ^ SBox7[x[3]];
        output[8] = Mix(x[5], x[4], x[10], x[11]) ^ SBox8[x[7]];

        ExpandFromX(x, z);
        output[9] = Mix(z[3], z[2], z[12], z[13]) ^ SBox5[z[9]];
        output[10] = Mix(z[1], z[0], z[14], z[15]) ^ SBox6[z[12]];
        output[11] = Mix(z[7], z[6], z[8], z[9]) ^ SBox7[z[2]];
        output[12] = Mix(z[5], z[4], z[10], z[11]) ^ SBox8[z[6]];

        ExpandFromZ(z, x);
        output[13] = Mix(x[8], x[9], x[7], x[6]) ^ SBox5[x[3]];
        output[14] = Mix(x[10], x[11], x[5], x[4]) ^ SBox6[x[7]];
        output[15] = Mix(x[12], x[13], x[3], x[2]) ^ SBox7[x[8]];
        output[16] = Mix(x[14], x[15], x[1], x[0]) ^ SBox8[x[13]];
    }

    /// <summary>
    /// XORs one entry from each of SBox5 to SBox8; the arguments are byte values from 0 to 255 used
    /// as indexes.
    /// </summary>
    private static uint Mix(int first, int second, int third, int fourth)
    {
        return SBox5[first] ^ SBox6[second] ^ SBox7[third] ^ SBox8[fourth];
    }

    /// <summary>
    /// Each z word XORs a big-endian x word with S-box entries. Every write after the first reads z
    /// bytes set by the one before (the second write uses z[0] to z[3] from the first), so the four
    /// writes must stay in this order.
    /// </summary>
    private static void ExpandFromX(int[] x, int[] z)
    {
        uint x03 = ReadWordBE(x, 0);
        uint x47 = ReadWordBE(x, 4);
        uint x8B = ReadWordBE(x, 8);
        uint xCF = ReadWordBE(x, 12);
        WriteWordBE(x03 ^ Mix(x[13], x[15], x[12], x[14]) ^ SBox7[x[8]], z, 0);
        WriteWordBE(x8B ^ Mix(z[0], z[2], z[1], z[3]) ^ SBox8[x[10]], z, 4);
        WriteWordBE(xCF ^ Mix(z[7], z[6], z[5], z[4]) ^ SBox5[x[9]], z, 8);
        WriteWordBE(x47 ^ Mix(z[10], z[9], z[11], z[8]) ^ SBox6[x[11]], z, 12);
    }

    /// <summary>
    /// Mirrors ExpandFromX but writes x from z; again each later write reads x bytes set by the
    /// write before it, so the order matters.
    /// </summary>
    private static void ExpandFromZ(int[] z, int[] x)
    {
        uint z03 = ReadWordBE(z, 0);
        uint z47 = ReadWordBE(z, 4);
        uint z8B = ReadWordBE(z, 8);
        uint zCF = ReadWordBE(z, 12);
        WriteWordBE(z8B ^ Mix(z[5], z[7], z[4], z[6]) ^ SBox7[z[0]], x, 0);
        WriteWordBE(z03 ^ Mix(x[0], x[2], x[1], x[3]) ^ SBox8[z[2]], x, 4);
        WriteWordBE(z47 ^ Mix(x[7], x[6], x[5], x[4]) ^ SBox5[z[1]], x, 8);
        WriteWordBE(zCF ^ Mix(x[10], x[9], x[11], x[8]) ^ SBox6[z[3]], x, 12);
    }

    internal virtual int EncryptBlock(byte[] source, int sourceIndex, byte[] destination, int destinationIndex)
    {
        // The block is taken as two 32-bit halves: left from bytes 0 to 3 and right from bytes 4
        // to 7.
        uint left = ByteOrderConverter.ReadUInt32BigEndian(source, sourceIndex);
        uint right = ByteOrderConverter.ReadUInt32BigEndian(source, sourceIndex + 4);
        uint[] result = new uint[2];
        EncryptRounds(left, right, result);
        ByteOrderConverter.WriteUInt32BigEndian(result[0], destination, destinationIndex);
        ByteOrderConverter.WriteUInt32BigEndian(result[1], destination, destinationIndex + 4);
        return 8;
    }

    internal virtual int DecryptBlock(byte[] source, int sourceIndex, byte[] destination, int destinationIndex)
    {
        uint left = ByteOrderConverter.ReadUInt32BigEndian(source, sourceIndex);
        uint right = ByteOrderConverter.ReadUInt32BigEndian(source, sourceIndex + 4);
        uint[] result = new uint[2];
        DecryptRounds(left, right, result);
        ByteOrderConverter.WriteUInt32BigEndian(result[0], destination, destinationIndex);
        ByteOrderConverter.WriteUInt32BigEndian(result[1], destination, destinationIndex + 4);
        return 8;
    }

    /// <summary>
    /// Round type 1 adds the masking key and rotates left by the rotation key, then combines the
    /// four byte-indexed S-box lookups with XOR, subtraction and addition, all wrapping modulo
    /// 2^32. With rotation 0, C# masks the shift by 32 down to 0, so the result is value | value
    /// and the value comes back unchanged.
    /// </summary>
    internal static uint RoundF1(uint data, uint masking, int rotation)
    {
        uint value = masking + data;
        value = value << rotation | value >> 32 - rotation;
        return ((SBox1[(value >> 24) & 255u] ^ SBox2[(value >> 16) & 255u]) - SBox3[(value >> 8) & 255u]) + SBox4[value & 255u];
    }

    /// <summary>
    /// Round type 2 XORs the data with the masking key, then combines the lookups with subtraction,
    /// addition and XOR in that order.
    /// </summary>
    internal static uint RoundF2(uint data, uint masking, int rotation)
    {
        uint value = masking ^ data;
        value = value << rotation | value >> 32 - rotation;
        return (SBox1[(value >> 24) & 255u] - SBox2[(value >> 16) & 255u] + SBox3[(value >> 8) & 255u]) ^ SBox4[value & 255u];
    }

    /// <summary>
    /// Round type 3 subtracts the data from the masking key, then combines the lookups with
    /// addition, XOR and subtraction.
    /// </summary>
    internal static uint RoundF3(uint data, uint masking, int rotation)
    {
        uint value = masking - data;
        value = value << rotation | value >> 32 - rotation;
        return ((SBox1[(value >> 24) & 255u] + SBox2[(value >> 16) & 255u]) ^ SBox3[(value >> 8) & 255u]) - SBox4[value & 255u];
    }

    /// <summary>
    /// Each round moves the old right half to the left and XORs the old left with the round
    /// function of the old right. The halves are stored swapped at the end, so DecryptRounds can
    /// run the same step with the round numbers reversed.
    /// </summary>
    internal void EncryptRounds(uint left0, uint right0, uint[] result)
    {
        uint left = left0;
        uint right = right0;
        for (int round = 1; round <= rounds; round++)
        {
            uint previousLeft = left;
            uint previousRight = right;
            left = previousRight;
            right = previousLeft ^ ApplyRound(round, previousRight);
        }
        result[0] = right;
        result[1] = left;
    }

    /// <summary>
    /// Runs the same step as EncryptRounds, from the last round down to 1. Because encryption
    /// swapped its output, each step undoes one encryption round, and the final swap restores the
    /// original order of the halves.
    /// </summary>
    internal void DecryptRounds(uint left0, uint right0, uint[] result)
    {
        uint left = left0;
        uint right = right0;
        for (int round = rounds; round > 0; round--)
        {
            uint previousLeft = left;
            uint previousRight = right;
            left = previousRight;
            right = previousLeft ^ ApplyRound(round, previousRight);
        }
        result[0] = right;
        result[1] = left;
    }

    private uint ApplyRound(int round, uint data)
    {
        // Rounds 1, 4, 7 and so on use RoundF1, and rounds 2, 5, 8 use RoundF2. Multiples of 3
        // fall to RoundF3; for example, round 6 gives 6 % 3 = 0.
        switch (round % 3)
        {
            case 1:
                return RoundF1(data, maskingKeys[round], rotationKeys[round]);
            case 2:
                return RoundF2(data, maskingKeys[round], rotationKeys[round]);
            default:
                return RoundF3(data, maskingKeys[round], rotationKeys[round]);
        }
    }

    /// <summary>
    /// Stores a word as four bytes, high byte first: 0x11223344 becomes 0x11, 0x22, 0x33, 0x44
    /// starting at offset.
    /// </summary>
    internal static void WriteWordBE(uint word, int[] buffer, int offset)
    {
        buffer[offset + 3] = (int)(word & 255);
        buffer[offset + 2] = (int)((word >> 8) & 255);
        buffer[offset + 1] = (int)((word >> 16) & 255);
        buffer[offset] = (int)((word >> 24) & 255);
    }

    internal static uint ReadWordBE(int[] buffer, int offset)
    {
        // This is the inverse of WriteWordBE; masking each entry with 255 keeps only its low byte.
        return (uint)((buffer[offset] & 255) << 24 | (buffer[offset + 1] & 255) << 16 | (buffer[offset + 2] & 255) << 8 | buffer[offset + 3] & 255);
    }
}
