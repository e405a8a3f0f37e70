/// <summary>
/// Byte cipher with a rolling 16-bit key.
/// </summary>
internal sealed partial class PngCompressor
{
    /// <summary>
    /// The key advances after every byte, so bytes must be processed in stream order. A kind other
    /// than the two listed leaves the key at 0.
    /// </summary>
    private int key;

    public PngCompressor(CipherKind kind)
    {
        switch (kind)
        {
            case CipherKind.Eexec:
                // 55665 >> 8 gives 217, the mask for the first byte.
                key = 55665;
                return;
            case CipherKind.Charstring:
                key = 4330;
                return;
        }
    }

    public byte Encode(byte value)
    {
        byte mask = (byte)(key >> 8);
        byte result = (byte)(value ^ mask);
        // The plain byte feeds the key. The & applies to the whole sum, so the key stays within 16
        // bits. Any int overflow wraps without touching those low 16 bits.
        key = (value + key) * 52845 + 22719 & 65535;
        return result;
    }

    public byte Decode(byte value)
    {
        byte mask = (byte)(key >> 8);
        byte result = (byte)(value ^ mask);
        // Decode feeds the plain result back into the key, just as Encode does, so the two stay in
        // step.
        key = (result + key) * 52845 + 22719 & 65535;
        return result;
    }
}
