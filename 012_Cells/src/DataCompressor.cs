/*
 * Compresses bytes into zlib format at best compression, and inflates zlib picture data into an
 * array that can leave room for a header in front. Both methods return null when any exception is
 * thrown. When asked, PatchBitmapHeader fills a 22-byte header itself: a four-byte marker, a
 * scaled width and height, the dpi and an XOR checksum. It skips this when the inflated data
 * already starts with that marker.
 */
using System;
using System.IO;

/// <summary>
/// This class provides internal methods to compress and uncompress bytes with zlib algorithm.
/// </summary>
internal sealed class DataCompressor
{
    [Toggle(false)]
    public static byte[] Compress(byte[] buffer)
    {
        try
        {
            System.IO.MemoryStream memoryStream = new MemoryStream();
            ZlibStream zlibStream = new ZlibStream(memoryStream, ZlibMode.Compress, ByteValue2.BestCompression, ZlibFormat.Zlib, true);
            zlibStream.Write(buffer, 0, buffer.Length);
            zlibStream.Close();
            byte[] result = memoryStream.ToArray();
            memoryStream.Close();
            return result;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Inflates picture data and, when asked, prefixes it with a placeable metafile header
    /// or reserves room for a 512 byte picture header.
    /// </summary>
    [Toggle(false)]
    public static byte[] PatchBitmapHeader(bool addPlaceableHeader, bool reservePictHeader, int width, int height, int dpi, byte[] buffer, int length)
    {
        try
        {
            ZlibStream zlibStream = new ZlibStream(new System.IO.MemoryStream(buffer), ZlibMode.Decompress, ByteValue2.Default, ZlibFormat.Zlib, false);
            // num first holds the header size, then serves as the write offset.
            int num = 0;
            if (addPlaceableHeader)
            {
                num = 22;
            }
            else if (reservePictHeader)
            {
                num = 512;
            }
            // length is the expected inflated size; the array never grows, so data beyond length
            // is not kept.
            byte[] array = new byte[num + length];
            int remaining = length;
            while (true)
            {
                int num2 = zlibStream.Read(array, num, remaining);
                // Stops when the stream has no more data or the array is full.
                if (num2 <= 0 || num + num2 >= array.Length)
                {
                    break;
                }
                num += num2;
                remaining -= num2;
            }
            if (addPlaceableHeader)
            {
                num = 22;
                // When the inflated data already begins with the marker, it is returned without
                // the reserved 22 bytes.
                if (BitConverter.ToUInt32(array, num) == 2596720087U)
                {
                    byte[] array2 = new byte[array.Length - num];
                    Buffer.BlockCopy(array, num, array2, 0, array2.Length);
                    return array2;
                }
                BitConverter.GetBytes(2596720087U).CopyTo(array, 0);
                ushort checksum = 22289;
                num = 10;
                // For example, width 960 at dpi 192 gives 960 * 192 / 96 + 0.5 = 1920.5, and 1920
                // is written at offset 10.
                ushort value = (ushort)(width * dpi / 96f + 0.5);
                BitConverter.GetBytes(value).CopyTo(array, num);
                checksum = (ushort)(checksum ^ value);
                value = (ushort)(height * dpi / 96f + 0.5);
                BitConverter.GetBytes(value).CopyTo(array, num + 2);
                checksum = (ushort)(checksum ^ value);
                num = num + 4;
                value = (ushort)dpi;
                BitConverter.GetBytes(value).CopyTo(array, num);
                checksum = (ushort)(checksum ^ value);
                num = num + 2;
                num = num + 4;
                // The checksum is the seed XORed with each written value, stored at offset 20;
                // bytes 4–9 and 16–19 stay zero.
                BitConverter.GetBytes(checksum).CopyTo(array, num);
            }
            return array;
        }
        catch
        {
        }
        return null;
    }
}
