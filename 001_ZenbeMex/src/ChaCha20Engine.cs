/*
 * Implements the ChaCha20 stream cipher on the 16-word state held by the base class. Words 0–3
 * hold constants, 4–11 the 256-bit key, 12 the block counter and 13–15 a 96-bit nonce. Each
 * 64-byte key-stream block comes from StreamCipherEngine.MixState and is XORed with the input,
 * after which the counter advances; a counter that wraps to zero is refused. TransformBytes
 * consumes input in 128-byte steps, then one 64-byte step, and finishes a shorter tail from one
 * further block. ProcessBlock and ProcessDoubleBlock check initialization and the base's limit
 * before delegating to ProcessSingleBlock.
 */
using System;

internal sealed class ChaCha20Engine : CipherBase3
{
    public override string GetAlgorithmName() { return StringTable2.Lookup(-2078004763); }

    protected override int GetCounterIndex() { return 12; }

    /// <summary>
    /// Word 12 is the only counter word, so wrapping to zero after 2^32 blocks throws rather than
    /// repeating a counter value.
    /// </summary>
    protected override void IncrementCounter() { ref uint i = ref State[12]; if (++i == 0x0) throw new InvalidOperationException(StringTable2.Lookup(-2078005228)); }

    protected override void ResetCounter() { State[12] = 0x0; }

    protected override void SetKeyAndNonce(byte[] key, byte[] initializationVector)
    {
        // A null key reloads only the nonce and keeps the constants and key already in the state.
        if (key != null)
        {
            if (key.Length != 32)
                throw new System.ArgumentException(GetAlgorithmName() + StringTable2.Lookup(-2078005209));
            WriteConstants(key.Length, State, 0);
            EndianBitConverter.ReadUInt32RangeLittleEndian(key, 0, State, 4, 8);
        }
        EndianBitConverter.ReadUInt32RangeLittleEndian(initializationVector, 0, State, 13, 3);
    }

    protected override void ComputeBlock(byte[] output)
    {
        StreamCipherEngine.MixState(Rounds, State, output);
    }

    internal void TransformBytes(byte[] input, int inOff, int len, byte[] output, int outOff)
    {
        if (!Initialized)
            throw new System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078004800));
        if (KeyStreamIndex != 0)
            throw new System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078005181));

        ArgumentChecks.CheckReadRange(input, inOff, len, StringTable2.Lookup(-2076846701));
        ArgumentChecks.CheckWriteRange(output, outOff, len, StringTable2.Lookup(-2076847580));

        // For 200 bytes this takes one 128-byte step and one 64-byte step, then XORs the 8-byte
        // tail with the first 8 bytes of a fourth block.
        while (len >= 128)
        {
            ProcessDoubleBlock(input, inOff, output, outOff);
            inOff += 128;
            len -= 128;
            outOff += 128;
        }

        if (len >= 64)
        {
            ProcessSingleBlock(input, inOff, output, outOff);
            inOff += 64;
            len -= 64;
            outOff += 64;
        }

        if (len > 0)
        {
            ComputeBlock(KeyStream);
            IncrementCounter();
            for (int i = 0; i < len; i++)
            {
                output[outOff + i] = (byte)(input[i + inOff] ^ KeyStream[i]);
            }
        }
        State[12] = 0x0;
    }

    internal void ProcessBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!Initialized)
            throw new System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078004800));
        if (IsLimitExceeded(64u))
            throw new ProcessingException6(StringTable2.Lookup(-2078005151));
        ProcessSingleBlock(input, inOff, output, outOff);
    }

    internal void ProcessDoubleBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (!Initialized)
            throw new System.InvalidOperationException(GetAlgorithmName() + StringTable2.Lookup(-2078004800));
        if (IsLimitExceeded(128u))
            throw new ProcessingException6(StringTable2.Lookup(-2078005151));
        ProcessSingleBlock(input, inOff, output, outOff);
        ProcessSingleBlock(input, inOff + 64, output, outOff + 64);
    }

    internal void ProcessSingleBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        // Callers do the initialization and limit checks; this only produces a block, advances the
        // counter and XORs all 64 bytes.
        StreamCipherEngine.MixState(Rounds, State, KeyStream);
        IncrementCounter();
        for (int i = 0; i < 64; i++)
            output[outOff + i] = (byte)(KeyStream[i] ^ input[inOff + i]);
    }
}
