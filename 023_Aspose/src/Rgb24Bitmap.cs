/*
 * Stores pixels as 32-bit ints in a base-class array and moves them to and from packed three-byte
 * runs in unmanaged memory. WritePixels copies each int's low three bytes out, and ReadPixels
 * packs three bytes back into an int. Every int gets its top byte set, both when a constructor
 * receives an array and when bytes are read in.
 */
using System.Runtime.CompilerServices;
using System;

internal sealed class Rgb24Bitmap : BitmapSource2 
{
    public Rgb24Bitmap(int width, int height) : base(width, height, BitmapFormat.Rgb24) 
    {
    }

    /// <summary>
    /// MakeOpaque changes the passed array in place before the base receives it, so the caller's
    /// array is altered too.
    /// </summary>
    public Rgb24Bitmap(int width, int height, int[] pixels) : base(width, height, width, MakeOpaque(pixels), BitmapFormat.Rgb24) 
    {
    }

    public Rgb24Bitmap(int width, int height, int stride, int[] pixels) : base(width, height, stride, MakeOpaque(pixels), BitmapFormat.Rgb24) 
    {
    }

    public override PixelArray Create(int width, int height, int stride, int[] pixels) 
    {
        return new Rgb24Bitmap(width, height, stride, pixels);
    }

    public override void WritePixels(int x, int y, int count, IntPtr buffer, int offset) 
    {
        // x is checked against ImageSource2.d() and y against v(), and the run of count pixels
        // must not go past d().
        if (x >= ((ImageSource2)this).d() || x < 0) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596690100));
        }

        if (y >= ((ImageSource2)this).v() || y < 0) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596690108));
        }

        if (x + count > ((ImageSource2)this).d()) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596876237));
        }

        int h = eU2iFd(x, y);
        int br = 0;
        int dr = 0;
        while (br < count) 
        {
            // Each int gives three bytes, lowest first: 0xFF112233 is written as 0x33, 0x22, 0x11,
            // and its top byte is dropped.
            int er = oag()[h + br];
            System.Runtime.InteropServices.Marshal.WriteByte(buffer, offset + dr, (byte)er);
            System.Runtime.InteropServices.Marshal.WriteByte(buffer, offset + dr + 1, (byte)(er >> 8));
            System.Runtime.InteropServices.Marshal.WriteByte(buffer, offset + dr + 2, (byte)(er >> 16));
            br++;
            // dr advances by 3 per pixel, so the buffer needs count times 3 bytes from offset.
            dr += 3;
        }
    }

    public override void ReadPixels(int x, int y, int count, IntPtr buffer, int offset) 
    {
        if (x >= ((ImageSource2)this).d() || x < 0) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596690100));
        }

        if (y >= ((ImageSource2)this).v() || y < 0) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596690108));
        }

        if (x + count > ((ImageSource2)this).d()) 
        {
            throw new ArgumentException(ResourceCache.Lookup(596876237));
        }

        int h = eU2iFd(x, y);
        int br = 0;
        int dr = 0;
        while (br < count) 
        {
            byte jr = System.Runtime.InteropServices.Marshal.ReadByte(buffer, offset + dr);
            byte er = System.Runtime.InteropServices.Marshal.ReadByte(buffer, offset + dr + 1);
            byte gr = System.Runtime.InteropServices.Marshal.ReadByte(buffer, offset + dr + 2);
            // The bytes 0x33, 0x22 and 0x11 become 0xFF112233, because the OR with 4278190080
            // (0xFF000000) sets the top byte.
            int ir = (int)(jr | er << 8 | gr << 16 | 4278190080L);
            oag()[h + br] = ir;
            br++;
            dr += 3;
        }
    }

    private static int[] MakeOpaque(int[] pixels) 
    {
        for (int h = 0; h < pixels.Length; h++) 
        {
            pixels[h] = MakeOpaque(pixels[h]);
        }

        return pixels;
    }

    private static int MakeOpaque(int pixel) 
    {
        // The OR is done in long because 0xFF000000 is too large for int; the cast keeps the low
        // 32 bits, so 0x00123456 becomes 0xFF123456.
        return (int)(pixel | 4278190080L);
    }
}
