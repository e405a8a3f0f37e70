/// <summary>
/// Implements the RC4 stream cipher: KeySchedule builds a 256-byte permutation from the key and
/// resets both indices, and Transform XORs each input byte with the next keystream byte. XOR undoes
/// itself, so the same call encrypts and decrypts, but the state advances with every byte, so the
/// other side must start from a fresh schedule with the same key.
/// </summary>
internal sealed class StreamCipher
{
    private int indexI;
    private int indexJ;
    private byte[] state = new byte[256];

    internal StreamCipher()
    {
    }

    internal StreamCipher(byte[] key)
    {
        this.KeySchedule(key);
    }

    internal void KeySchedule(byte[] key)
    {
        this.indexI = 0;
        while (this.indexI < 256)
        {
            this.state[this.indexI] = (byte)this.indexI;
            ++this.indexI;
        }
        this.indexJ = 0;
        this.indexI = 0;
        while (this.indexI < 256)
        {
            // A zero-length key makes this modulo throw DivideByZeroException; shorter keys repeat
            // cyclically over the 256 steps.
            this.indexJ = (this.indexJ + this.state[this.indexI] + key[this.indexI % key.Length]) % 256;
            StreamCipher.Swap(this.state, this.indexI, this.indexJ);
            ++this.indexI;
        }
        this.indexI = this.indexJ = 0;
    }

    internal byte[] Transform(byte[] data)
    {
        byte[] output = new byte[data.Length];
        for (int index = 0; index < data.Length; ++index)
            output[index] = (byte)(data[index] ^ this.NextByte());
        return output;
    }

    private static void Swap(byte[] values, int first, int second)
    {
        byte temp = values[first];
        values[first] = values[second];
        values[second] = temp;
    }

    private byte NextByte()
    {
        this.indexI = (this.indexI + 1) % 256;
        this.indexJ = (this.indexJ + this.state[this.indexI]) % 256;
        StreamCipher.Swap(this.state, this.indexI, this.indexJ);
        return this.state[(this.state[this.indexI] + this.state[this.indexJ]) % 256];
    }
}
