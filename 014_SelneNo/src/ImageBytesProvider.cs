/*
 * Produces raw pixel bytes by copying the palette byte stream into memory, decoding it as a
 * System.Drawing bitmap and extracting its pixels. An exception whose message equals either of two
 * table strings becomes a false result with null data; any other exception is rethrown.
 */
using System;
using System.IO;

internal sealed class ImageBytesProvider : PixelDataSource
{
    public ImageBytesProvider()
    {
    }

    public override bool TryReadBytes(out byte[] data)
    {
        try
        {
            using (System.Drawing.Bitmap bitmap = LoadBitmap())
            {
                data = BitmapConverter.ExtractPixelBytes(bitmap);
                return true;
            }
        }
        catch (Exception ex)
        {
            if (IsUnexpectedError(ex))
            {
                throw;
            }

            data = null;
            return false;
        }
    }

    /// <summary>
    /// The stream position is rewound after writing before FromStream reads it.
    /// </summary>
    private System.Drawing.Bitmap LoadBitmap()
    {
        ChunkedMemoryStream stream = new ChunkedMemoryStream(32768);
        BinaryWriter writer = new BinaryWriter(stream);
        CopyBytes(GetPalette(), writer);
        stream.Position = 0;
        return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(stream);
    }

    /// <summary>
    /// Copies until ReadByte returns a negative value, then flushes so that every byte is in the
    /// stream before it is rewound.
    /// </summary>
    private static void CopyBytes(ByteStreamBase source, BinaryWriter writer)
    {
        int value;
        while ((value = source.ReadByte()) >= 0)
        {
            writer.Write((byte)value);
        }

        writer.Flush();
    }

    private static bool IsUnexpectedError(Exception ex)
    {
        return ex.Message != StringTable.GetString(1522694084) && ex.Message != StringTable.GetString(1522694060);
    }
}
