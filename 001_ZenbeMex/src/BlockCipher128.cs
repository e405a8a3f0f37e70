/// <summary>
/// 128-bit block cipher with a 128-bit key, 16 rounds and one final key mixing. Decryption uses a
/// transformed key and runs the rounds in reverse.
/// </summary>
internal sealed class BlockCipher128 : IHashSource
{
    private readonly uint[] workingKey;

    private bool initialized;

    private bool forEncryption;

    /// <summary>
    /// One constant per round plus the final mixing: indices 0..16, 17 entries in total.
    /// </summary>
    private static readonly byte[] roundConstants = new byte[17]
    {
        128, 27, 54, 108, 216, 171, 77, 154, 47, 94,
        188, 99, 198, 151, 53, 106, 212
    };

    public BlockCipher128()
    {
        workingKey = new uint[4];
        initialized = false;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetAlgorithmName()
    {
        return StringTable2.Lookup(-2078006163);
    }

    public int GetHashSize()
    {
        return 16;
    }

    public void Initialize(bool encrypting, ICipherParameters parameters)
    {
        if (!(parameters is KeyParameter))
        {
            throw new global::System.ArgumentException(StringTable2.Lookup(-2078006113) + TypeNameFormatter2.akeo(parameters), StringTable2.Lookup(-2078006100));
        }
        byte[] keyBytes = ((KeyParameter)parameters).crcf();
        // Only 16-byte keys are accepted; any other length throws before the state changes.
        if (keyBytes.Length != 16)
        {
            throw new global::System.ArgumentException(StringTable2.Lookup(-2078006055));
        }
        EndianBitConverter.ReadUInt32RangeBigEndian(keyBytes, 0, workingKey, 0, 4);
        // The decryption key is passed through the same linear mixing step the rounds use. This
        // lets DecryptBlock reuse the identical round code in reverse order.
        if (!encrypting)
        {
            uint k0 = workingKey[0];
            uint k1 = workingKey[1];
            uint k2 = workingKey[2];
            uint k3 = workingKey[3];
            uint t0 = k0 ^ k2;
            t0 ^= (BitOperations.RotateLeft(t0, 8) ^ BitOperations.RotateLeft(t0, 24));
            uint t1 = k1 ^ k3;
            t1 ^= (BitOperations.RotateLeft(t1, 8) ^ BitOperations.RotateLeft(t1, 24));
            k0 ^= t1;
            k1 ^= t0;
            k2 ^= t1;
            k3 ^= t0;
            workingKey[0] = k0;
            workingKey[1] = k1;
            workingKey[2] = k2;
            workingKey[3] = k3;
        }
        // Set last so a failed Initialize leaves the cipher in its previous state.
        forEncryption = encrypting;
        initialized = true;
    }

    /// <summary>
    /// Processes exactly one 16-byte block, big-endian words, and returns 16. Throws if called
    /// before Initialize.
    /// </summary>
    public int Transform(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!initialized)
        {
            throw new global::System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078004800));
        }
        ArgumentChecks.daag(input, inOff, 16, StringTable2.Lookup(-2076846701));
        ArgumentChecks.daah(output, outOff, 16, StringTable2.Lookup(-2076847580));
        if (!forEncryption)
        {
            return DecryptBlock(input, inOff, output, outOff);
        }
        return EncryptBlock(input, inOff, output, outOff);
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        uint a0 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff);
        uint a1 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 4);
        uint a2 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 8);
        uint a3 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 12);
        uint k0 = workingKey[0];
        uint k1 = workingKey[1];
        uint k2 = workingKey[2];
        uint k3 = workingKey[3];
        int round = 0;
        while (true)
        {
            // The round constant enters before mixing here; in DecryptBlock it enters after
            // mixing. That ordering is what makes the two routines mirror each other.
            a0 ^= roundConstants[round];
            uint t0 = a0 ^ a2;
            t0 ^= (BitOperations.RotateLeft(t0, 8) ^ BitOperations.RotateLeft(t0, 24));
            a0 ^= k0;
            a1 ^= k1;
            a2 ^= k2;
            a3 ^= k3;
            uint t1 = a1 ^ a3;
            t1 ^= (BitOperations.RotateLeft(t1, 8) ^ BitOperations.RotateLeft(t1, 24));
            a0 ^= t1;
            a1 ^= t0;
            a2 ^= t1;
            a3 ^= t0;
            round++;
            // Rounds 0..15 apply the nonlinear step. The 17th pass (round 16) does only key mixing
            // and then exits.
            if (round <= 16)
            {
                a1 = BitOperations.RotateLeft(a1, 1);
                a2 = BitOperations.RotateLeft(a2, 5);
                a3 = BitOperations.RotateLeft(a3, 2);
                // a3 must be saved before it is overwritten, because both a2 and a0 use its old
                // value.
                uint saved = a3;
                a1 ^= (a3 | a2);
                a3 = (a0 ^ (a2 & ~a1));
                a2 = (saved ^ ~a1 ^ a2 ^ a3);
                a1 ^= (a3 | a2);
                a0 = (saved ^ (a2 & a1));
                // These rotations undo the ones at the start of the step (1+31, 5+27, 2+30 are
                // each 32).
                a1 = BitOperations.RotateLeft(a1, 31);
                a2 = BitOperations.RotateLeft(a2, 27);
                a3 = BitOperations.RotateLeft(a3, 30);
                continue;
            }
            break;
        }
        EndianBitConverter.WriteUInt32BigEndianAt(a0, output, outOff);
        EndianBitConverter.WriteUInt32BigEndianAt(a1, output, outOff + 4);
        EndianBitConverter.WriteUInt32BigEndianAt(a2, output, outOff + 8);
        EndianBitConverter.WriteUInt32BigEndianAt(a3, output, outOff + 12);
        return 16;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        uint a0 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff);
        uint a1 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 4);
        uint a2 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 8);
        uint a3 = EndianBitConverter.ReadUInt32BigEndianAt(input, inOff + 12);
        uint k0 = workingKey[0];
        uint k1 = workingKey[1];
        uint k2 = workingKey[2];
        uint k3 = workingKey[3];
        // Counts down from 16 so the constants are used in the reverse order of EncryptBlock.
        int round = 16;
        while (true)
        {
            uint t0 = a0 ^ a2;
            t0 ^= (BitOperations.RotateLeft(t0, 8) ^ BitOperations.RotateLeft(t0, 24));
            a0 ^= k0;
            a1 ^= k1;
            a2 ^= k2;
            a3 ^= k3;
            uint t1 = a1 ^ a3;
            t1 ^= (BitOperations.RotateLeft(t1, 8) ^ BitOperations.RotateLeft(t1, 24));
            a0 ^= t1;
            a1 ^= t0;
            a2 ^= t1;
            a3 ^= t0;
            a0 ^= roundConstants[round];
            round--;
            if (round < 0)
            {
                break;
            }
            a1 = BitOperations.RotateLeft(a1, 1);
            a2 = BitOperations.RotateLeft(a2, 5);
            a3 = BitOperations.RotateLeft(a3, 2);
            uint saved = a3;
            a1 ^= (a3 | a2);
            a3 = (a0 ^ (a2 & ~a1));
            a2 = (saved ^ ~a1 ^ a2 ^ a3);
            a1 ^= (a3 | a2);
            a0 = (saved ^ (a2 & a1));
            a1 = BitOperations.RotateLeft(a1, 31);
            a2 = BitOperations.RotateLeft(a2, 27);
            a3 = BitOperations.RotateLeft(a3, 30);
        }
        EndianBitConverter.WriteUInt32BigEndianAt(a0, output, outOff);
        EndianBitConverter.WriteUInt32BigEndianAt(a1, output, outOff + 4);
        EndianBitConverter.WriteUInt32BigEndianAt(a2, output, outOff + 8);
        EndianBitConverter.WriteUInt32BigEndianAt(a3, output, outOff + 12);
        return 16;
    }
}
