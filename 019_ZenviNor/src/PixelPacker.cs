/*
 * Packs int pixels into bytes, taking red, green and blue from bits 16–23, 8–15 and 0–7 and
 * writing them in that order. Each pixel's slot is as wide as GetBgrTriple's component count.
 */
using System;

[StringValue]
internal class PixelPacker : IBlockEncoder
{
    internal static int[] CachedTable;

    public byte[] Encode(int[] pixels, int offset, int count)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923670288));
        }

        // offset + count must stay within pixels; for example, a 10-element array with offset 8
        // and count 3 throws.
        if (offset + count > pixels.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923670331));
        }

        byte[] result = new byte[count * ColorValue.GetBgrTriple().GetComponentCount()];
        int index = 0;
        while (index < count)
        {
            int position = index * ColorValue.GetBgrTriple().GetComponentCount();
            int pixel = pixels[offset + index];
            byte red = (byte)(pixel >> 16);
            byte green = (byte)(pixel >> 8);
            byte blue = (byte)pixel;
            result[position++] = red;
            result[position++] = green;
            result[position++] = blue;
            index++;
        }

        return result;
    }
}
