/*
 * Implements RC5 over 16-byte blocks held as two 64-bit words, which AlgorithmName and the "RC564"
 * message both name. Initialize must run before ProcessBlock: it sets the direction and the round
 * count, then builds the subkey schedule that both block methods read. Encryption and decryption
 * walk that schedule in opposite orders, so each Initialize call fixes one direction for the
 * instance.
 */
using System;

internal sealed class BlockCipherEngine : BlockCipher
{
    private int rounds;
    private long[] schedule;
    private bool forEncryption;

    public BlockCipherEngine()
    {
        // This is only a default: Initialize replaces it with the value from the parameters before
        // the schedule is built.
        rounds = 12;
    }

    private static readonly long MagicP = -5196783011329398165L;
    private static readonly long MagicQ = unchecked((long) 0x9e3779b97f4a7c15L);

    public string AlgorithmName()
    {
        return "RC5";
    }

    public int BlockSize()
    {
        return 16;
    }

    public void Initialize(bool forEncryption, BinaryItemBase parameters)
    {
        EngineParameters engineParameters = parameters as EngineParameters;
        if (engineParameters == null)
            throw new ArgumentException("invalid parameter passed to RC564 init - " +
                                        TypeNamer.bsgm(parameters));

        this.forEncryption = forEncryption;
        // The round count has to be set before SetKey runs, because the schedule size 2*(rounds +
        // 1) depends on it.
        rounds = engineParameters.bxor();
        SetKey(engineParameters.eiav());
    }

    public int ProcessBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!forEncryption)
            return DecryptBlock(input, inOff, output, outOff);
        else
            return EncryptBlock(input, inOff, output, outOff);
    }

    /**
     * Re-key the cipher.
     *
     * @param keyBytes the key to be used
     */
    private void SetKey(byte[] keyBytes)
    {
        // Key bytes are packed little-endian into 64-bit words, and the last word is zero-padded.
        // For example, 10 key bytes give (10 + 7) / 8 = 2 words, and bytes 8 and 9 fill the low 16
        // bits of key[1]. An empty key gives a zero-length array, so key[jj] in the mixing loop
        // throws.
        long[] key = new long[(keyBytes.Length + 7) / 8];

        for (int i = 0; i != keyBytes.Length; i++)
            key[i/8] += (long) (keyBytes[i] & 0xff) << (8*(i%8));

        schedule = new long[2*(rounds + 1)];
        schedule[0] = MagicP;

        // Each entry is the previous one plus MagicQ, wrapping in 64-bit arithmetic.
        for (int i = 1; i < schedule.Length; i++)
            schedule[i] = schedule[i - 1] + MagicQ;

        // Mix in the key material
        int iters, ii, jj;
        long A, B;
        // Mixing makes three passes over the longer of the two arrays, and ii and jj wrap
        // independently. With 12 rounds and a 2-word key, iters = 3 * 26 = 78.
        if (key.Length > schedule.Length)
        {
            iters = 3*key.Length;
        }
        else
        {
            iters = 3*schedule.Length;
        }

        A = B = 0;
        ii = jj = 0;
        for (int i = 0; i < iters; i++)
        {
            schedule[ii] = BitUtilities.RotateLeft(schedule[ii] + A + B, 3);
            A = schedule[ii];
            key[jj] = BitUtilities.RotateLeft(key[jj] + A + B, (int) (A + B));
            B = key[jj];
            ii = (ii + 1)%schedule.Length;
            jj = (jj + 1)%key.Length;
        }
    }

    private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        long A = (long) ByteConverter.bxnr(input, inOff) + schedule[0];
        long B = (long) ByteConverter.bxnr(input, inOff + 8) + schedule[1];

        // Round i reads schedule entries 2i and 2i+1. With 12 rounds the last pair read is 24 and
        // 25, which is the end of the schedule.
        for (int i = 1; i <= rounds; i++)
        {
            A = BitUtilities.RotateLeft(A ^ B, (int) B) + schedule[2*i];
            B = BitUtilities.RotateLeft(B ^ A, (int) A) + schedule[2*i + 1];
        }

        ByteConverter.bxnj((ulong) A, output, outOff);
        ByteConverter.bxnj((ulong) B, output, outOff + 8);
        return 16;
    }

    private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        long A = (long) ByteConverter.bxnr(input, inOff);
        long B = (long) ByteConverter.bxnr(input, inOff + 8);

        // Rounds undo encryption in reverse order: B before A, and subtraction before right
        // rotation and XOR. The first two entries are subtracted only after the loop.
        for (int i = rounds; i >= 1; i--)
        {
            B = BitUtilities.RotateRight(B - schedule[2*i + 1], (int) A) ^ A;
            A = BitUtilities.RotateRight(A - schedule[2*i], (int) B) ^ B;
        }

        ByteConverter.bxnj((ulong) (A - schedule[0]), output, outOff);
        ByteConverter.bxnj((ulong) (B - schedule[1]), output, outOff + 8);
        return 16;
    }
}
