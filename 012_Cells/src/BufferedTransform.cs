/*
 * Collects bytes into a buffer whose length is a multiple of the transform's GetHashSize and
 * passes ComputeBlock only full buffers or whole multiples of the buffer length. Position counts
 * the bytes held between calls. Each Write returns how many output bytes ComputeBlock wrote at the
 * caller's offset.
 */
using System;

internal sealed class BufferedTransform
{
    internal byte[] Buffer;

    internal int Position;

    internal IHashSource Transform;

    public BufferedTransform(IHashSource A_0, int A_1)
    {
        this.Transform = A_0;
        if (A_1 % A_0.GetHashSize() != 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188456283));
        }
        this.Buffer = new byte[A_1];
    }

    public int Write(byte A_0, byte[] A_1, int A_2)
    {
        int num = 0;
        this.Buffer[this.Position++] = A_0;
        if (this.Position == this.Buffer.Length)
        {
            num = this.Transform.ComputeBlock(this.Buffer, 0, this.Buffer.Length, A_1, A_2);
            this.Position = 0;
        }
        return num;
    }

    public int Write(byte[] A_0, int A_1, int A_2, byte[] A_3, int A_4)
    {
        if (A_2 < 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188389398));
        }
        int num = 0;
        int num2 = this.Buffer.Length - this.Position;
        // Input that exactly fills the free space is only copied. The full buffer is processed by
        // the next array call that brings more data.
        if (A_2 > num2)
        {
            Array.Copy(A_0, A_1, this.Buffer, this.Position, num2);
            num += this.Transform.ComputeBlock(this.Buffer, 0, this.Buffer.Length, A_3, A_4);
            this.Position = 0;
            A_2 -= num2;
            A_1 += num2;
            // Moves the output offset past the bytes that the first block wrote.
            A_4 += num;
            // Trace with a 64-byte buffer, Position 10 and 200 input bytes: 54 bytes fill the
            // buffer, 128 go straight to ComputeBlock, and 18 stay buffered.
            int num3 = A_2 - (A_2 % this.Buffer.Length);
            num += this.Transform.ComputeBlock(A_0, A_1, num3, A_3, A_4);
            A_2 -= num3;
            A_1 += num3;
        }
        if (A_2 != 0)
        {
            Array.Copy(A_0, A_1, this.Buffer, this.Position, A_2);
            this.Position += A_2;
        }
        return num;
    }
}
