/*
 * Implements the RC4 stream cipher. SetKey or SetKeyRange builds the 256-byte permutation and
 * zeroes both indices, and each Transform method XORs bytes with the keystream, so one call both
 * encrypts and decrypts. A key must be set first, and the indices persist between calls, so split
 * data gives the same bytes as one call.
 */
using System;

/// <summary>
/// RC4加密类
/// </summary>
sealed class Rc4Cipher
{
    private int x;

    private int y;

    private readonly Byte[] state = new Byte[256];

    public Rc4Cipher()
    {
    }
    public void Transform(byte[] data)
    {
        TransformInto(data, 0, data.Length, data, 0);
    }
    public void TransformTo(byte[] data, byte[] output)
    {
        TransformInto(data, 0, data.Length, output, 0);
    }
    public void TransformRange(byte[] data, int offset, int count)
    {
        TransformInto(data, offset, count, data, offset);
    }
    public void TransformInto(byte[] input, int offset, int count, byte[] output, int outputOffset)
    {
        // Output may be the input array at the same offset, since each byte is read before its
        // slot is written.
        for (int end = count + offset, i = offset; i < end; i++)
        {
            x = x + 1 & 255;
            y = state[x] + y & 255;
            byte temp = state[x];
            state[x] = state[y];
            state[y] = temp;
            output[i - offset + outputOffset] = (byte)(input[i] ^ state[state[x] + state[y] & 255]);
        }
    }
    public void SetKey(byte[] key)
    {
        SetKeyRange(key, 0, key.Length);
    }
    public void SetKeyRange(byte[] key, int offset, int length)
    {
        int keyIndex = 0;
        int j = 0;
        for (int i = 0; i < 256; i++)
        {
            state[i] = (byte)i;
        }
        x = 0;
        y = 0;
        for (int i = 0; i < 256; i++)
        {
            j = key[keyIndex + offset] + state[i] + j & 255;
            byte temp = state[i];
            state[i] = state[j];
            state[j] = temp;
            // The key repeats cyclically; for example, a 16-byte key is used 16 times over the 256
            // steps.
            keyIndex = (keyIndex + 1) % length;
        }
    }
}
