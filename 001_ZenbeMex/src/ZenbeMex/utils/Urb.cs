/*
 * Stores a long as eight big-endian bytes under a fixed gsb value and reads it back.
 */
namespace ZenbeMex.utils;
internal sealed class Urb : Rrb
{
    public Urb(bool a, byte[] b) : base((gsb)16, a, b)
    {
    }

    public Urb(bool a, long b) : base((gsb)16, a, Urb.a(b))
    {
    }

    protected static byte[] a(long value)
    {
        // Most significant byte first: 0x0102030405060708 becomes {1, 2, 3, 4, 5, 6, 7, 8}.
        byte[] array = new byte[8];

        array[0] = (byte)(value >> 56);
        array[1] = (byte)(value >> 48);
        array[2] = (byte)(value >> 40);
        array[3] = (byte)(value >> 32);
        array[4] = (byte)(value >> 24);
        array[5] = (byte)(value >> 16);
        array[6] = (byte)(value >> 8);
        array[7] = (byte)value;

        return array;
    }


    public long b()
    {
        // Rebuilds the value from the first eight bytes of c, masking each to 0–255 before
        // shifting it into place.
        long num = ((long)this.c[0] & 255) << 56 | ((long)this.c[1] & 255) << 48 | ((long)this.c[2] & 255) << 40 | ((long)this.c[3] & 255) << 32 | ((long)this.c[4] & 255) << 24 | ((long)this.c[5] & 255) << 16 | ((long)this.c[6] & 255) << 8 | ((long)this.c[7] & 255);
        return num;
    }
}
