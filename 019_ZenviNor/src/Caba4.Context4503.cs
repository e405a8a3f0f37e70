/*
 * Unpacks 32-bit pixels that have alpha in the top byte into four bytes per pixel, in red, green,
 * blue, alpha order.
 */
using System;

[StringValue]
internal class ArgbPixelConverter : IBlockEncoder
{
    internal static int[] ChannelMap;

    public byte[] Encode(int[] pixels, int offset, int count)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923674863));
        }
        // Null input and a range past the end of the array are rejected before any byte is
        // written.
        if (offset + count > pixels.Length)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923670298));
        }
        byte[] result = new byte[count * ChannelMap.Length];
        int i = 0;
        while (i < count)
        {
            int index = i * ColorValue.GetCmykDefault().GetComponentCount();
            int pixel = pixels[offset + i];
            // The byte casts keep the low 8 bits, so 0x80FF4020 gives red 0xFF, green 0x40, blue
            // 0x20 and alpha 0x80.
            byte red = (byte)(pixel >> 16);
            byte green = (byte)(pixel >> 8);
            byte blue = (byte)pixel;
            byte alpha = (byte)(pixel >> 24);
            result[index++] = red;
            result[index++] = green;
            result[index++] = blue;
            result[index++] = alpha;
            i++;
        }
        return result;
    }
}
