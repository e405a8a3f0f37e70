/// <summary>
/// Two-byte record passed to the base together with BitConfig.Dimensions. The width/height
/// constructor keeps only the low byte of each value (300 becomes 44), and the getters return
/// afkk[0] and afkk[1] as values from 0 to 255.
/// </summary>
internal sealed class BytePairRecord : BinaryBlobBase
{
    public BytePairRecord(bool aOtv, bool iOtv, byte[] hOvcl) : base(BitConfig.Dimensions, aOtv, iOtv, hOvcl)
    {
    }

    public BytePairRecord(bool aOtv, int width, int height) : base(BitConfig.Dimensions, aOtv, false, CreateBytes(width, height))
    {
    }

    private static byte[] CreateBytes(int width, int ht)
    {
        return new byte[]
        {
            (byte)width,
            (byte)ht
        };
    }

    public int GetFirstByte()
    {
        return (this.afkk[0] & 255);
    }

    public int GetSecondByte()
    {
        return (int)(this.afkk[1] & 255);
    }
}
