/// <summary>
/// Pads a block with random bytes from start up to the last byte, which receives the pad length,
/// and reads that length back, rejecting one larger than the buffer. Write must set the random
/// source before WriteBytes.
/// </summary>
internal sealed class RandomPadding : IStringWriter
{
    private RandomSource3 random;

    public void Write(RandomSource3 source)
    {
        if (source == null)
        {
            source = new RandomSource3();
        }
        this.random = source;
    }

    public string ReadText()
    {
        return "byte";
    }

    public int WriteBytes(byte[] buffer, int start)
    {
        // For example, a 16-byte buffer with start 11 gets random bytes 11 to 14 and the value 5
        // in byte 15.
        byte num = (byte) (buffer.Length - start);
        while (start < (buffer.Length - 1))
        {
            buffer[start] = (byte) this.random.ageg();
            start++;
        }
        buffer[start] = num;
        return num;
    }

    public int ReadBytes(byte[] buffer)
    {
        int num = buffer[buffer.Length - 1] & 0xff;
        if (num > buffer.Length)
        {
            throw new CryptoException2("Error decrypting data, size incorrect!");
        }
        return num;
    }
}
