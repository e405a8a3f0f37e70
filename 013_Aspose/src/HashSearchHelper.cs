/*
 * Hashes the text with HashUtil.ComputeSha256 and works with the image through a BlockPacker over
 * a TileGrid. WriteHash stores the hash bytes in the image. FindBestHashMatch scores each byte
 * block the packer yields against the hash.
 */
using System;

internal static class HashSearchHelper
{
    internal static void WriteHash(RasterImageBase image, string text)
    {
        HashUtil.RequireMinLength(text, 0);
        byte[] bytes = HashUtil.ComputeSha256(text);
        new BlockPacker(new TileGrid(image)).d(bytes);
    }

    internal static int FindBestHashMatch(RasterImageBase image, string text, int threshold)
    {
        HashUtil.RequireMinLength(text, 0);
        byte[] bytes = HashUtil.ComputeSha256(text);
        BlockPacker packer = new BlockPacker(new TileGrid(image));
        int num1 = 0;
        try
        {
            foreach (byte[] align in packer.iia())
            {
                int num2 = HashUtil.MatchPercent(align, bytes);
                // The scan stops at the first score that reaches the threshold. For a threshold of
                // 80, scores 40 then 85 return 85 at once, while scores 40 and 60 return 60.
                if (num2 >= threshold)
                    return num2;
                num1 = Math.Max(num1, num2);
            }
        }
        catch (BitmapException ex)
        {
            // A BitmapException raised during enumeration is rethrown as a new BitmapException
            // with the original kept as its inner exception.
            throw new BitmapException(StringTable.d(2013416422), (Exception) ex);
        }
        return num1;
    }
}
