/// <summary>
/// TrimLeadingZeros drops leading zero bytes but keeps the last byte, so [0,0,5] becomes [5] and
/// [0,0,0] becomes [0]. PadLeadingZeros copies the input right-aligned into a zeroed array of the
/// given length. Transform passes the data through the cipher.
/// </summary>
internal sealed class ByteArrayHelper
{
    public ByteArrayHelper()
    { }
    public static byte[] TrimLeadingZeros(byte[] p)
    {
        int i = 0;

        while ((p[i++] == 0x00) && (i < p.Length)) ;

        i--;
        if (i > 0)
        {
            byte[] n = new byte[p.Length - i];
            System.Buffer.BlockCopy(p, i, n, 0, n.Length);
            return n;
        }
        else
        {
            return p;
        }
    }
    public static byte[] PadLeadingZeros(byte[] b, int a)
    {
        byte[] c = new byte[a];
        System.Buffer.BlockCopy(b, 0, c, c.Length - b.Length, b.Length);
        return c;
    }
    public static byte[] Transform(DualCipher p, byte[] b)
    {
        return p.Transform(b);
    }
}
