/// <summary>
/// Implements the RC4 stream cipher: SetKey builds the 256-byte permutation from the key and resets
/// both indices, and each Process call XORs input bytes with the next keystream bytes, so
/// encrypting and decrypting are the same call. SetKey must come first. The state carries over
/// between Process calls, so splitting data across several calls gives the same output as one call.
/// </summary>
internal sealed class Rc4Cipher
{
    private int indexI;
    private int indexJ;
    private readonly byte[] state = new byte[0x100];

    public Rc4Cipher()
    {
    }

    public void Process(byte[] a)
    {
        Process(a, 0, a.Length, a, 0);
    }

    public void Process(byte[] a, byte[] b)
    {
        Process(a, 0, a.Length, b, 0);
    }

    public void Process(byte[] a, int b, int c)
    {
        Process(a, b, c, a, b);
    }

    public void Process(byte[] a, int b, int c, byte[] g, int l)
    {
        int n = c + b;
        for (int o = b; o < n; o++)
        {
            // One keystream step: advance i, add S[i] into j, swap S[i] and S[j], then XOR the
            // input byte with S[(S[i] + S[j]) mod 256]. Input and output may be the same array at
            // the same offset, as the shorter overloads pass, because each byte is read before it
            // is written.
            this.indexI = this.indexI + 1 & 0xFF;
            this.indexJ = (byte)(this.state[this.indexI] + this.indexJ & 0xFF);
            byte s = this.state[this.indexI];
            this.state[this.indexI] = this.state[this.indexJ];
            this.state[this.indexJ] = s;
            g[o - b + l] = (byte)(a[o] ^ this.state[this.state[this.indexI] + this.state[this.indexJ] & 0xFF]);
        }
    }

    public void SetKey(byte[] a)
    {
        SetKey(a, 0, a.Length);
    }

    public void SetKey(byte[] a, int b, int c)
    {
        int g = 0;
        int l = 0;

        for (int n = 0; n < 256; n++)
        {
            this.state[n] = (byte)(n & 0xFF);
        }

        this.indexI = 0;
        this.indexJ = 0;

        for (int o = 0; o < 256; o++)
        {
            // The key bytes from offset b are used in a cycle, with g wrapping by % c, so a key
            // length c of 0 throws DivideByZeroException.
            l = a[g + b] + this.state[o] + l & 0xFF;
            byte s = this.state[o];
            this.state[o] = this.state[l];
            this.state[l] = s;
            g = (g + 1) % c;
        }
    }
}
