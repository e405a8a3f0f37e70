using System;
using System.IO;

internal sealed class RleDecoder
{
    public static byte[] ReadRleBytes(Stream stream, int length, int bytesPerPixel)
    {
        byte[] array = new byte[1];
        byte[] array2 = new byte[bytesPerPixel];
        byte[] array3 = new byte[length];
        int num = 0;
        do
        {
            if (stream.Read(array, 0, 1) == 0)
            {
                break;
            }
            byte[] array4 = new byte[((array[0] & 0x7F) + 1) * bytesPerPixel];
            if (array[0] >= 128)
            {
                stream.Read(array2, 0, bytesPerPixel);
                for (int i = 0; i < array4.Length; i++)
                {
                    array4[i] = array2[i % bytesPerPixel];
                }
            }
            else
            {
                stream.Read(array4, 0, array4.Length);
            }
            int count = Math.Min(array4.Length, length - num);
            Buffer.BlockCopy(array4, 0, array3, num, count);
            num += count;
        }
        while (num < length);
        return array3;
    }
}
