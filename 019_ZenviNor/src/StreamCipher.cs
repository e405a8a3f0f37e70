internal sealed partial class StreamCipher
{
    /// <summary>
    /// Rolling 16-bit key; each processed byte advances it.
    /// </summary>
    private int key;

    /// <summary>
    /// Seeds the key by kind; any other kind leaves it at 0.
    /// </summary>
    public StreamCipher(KeyKind kind)
    {
        switch (kind)
        {
            case KeyKind.Eexec:
                this.key = 55665;
                return;
            case KeyKind.CharString:
                this.key = 4330;
                return;
        }
    }

    public byte Decrypt(byte value)
    {
        byte mask = (byte)(this.key >> 8);
        byte result = (byte)(value ^ mask);
        // The next key comes from the cipher byte, which is the input here. & binds after + and *,
        // so it keeps the low 16 bits.
        this.key = (value + this.key) * 52845 + 22719 & 65535;
        return result;
    }

    public byte Encrypt(byte value)
    {
        byte mask = (byte)(this.key >> 8);
        byte result = (byte)(value ^ mask);
        // Feeds the output cipher byte into the key, so a Decrypt started from the same seed stays
        // in step.
        this.key = (result + this.key) * 52845 + 22719 & 65535;
        return result;
    }
}
