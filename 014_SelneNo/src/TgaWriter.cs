/*
 * Writes a TgaImage to a writable, seekable stream in this order: the header bytes, the image data
 * block, and then, only when cvpa is non-null, the developer area, the extension area and cvpa's
 * own bytes. Every part is taken from the image's members and written as raw bytes, with counts
 * and numeric fields converted by BitConverter.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Tga;

internal static class TgaWriter
{
    public static void Write(SelneNo.FileFormats.Tga.TgaImage image, System.IO.Stream stream)
    {
        // Both checks run before cvpc or any write, so a rejected stream receives no bytes.
        if (stream == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312878369));
        if (!stream.CanWrite || !stream.CanSeek)
            throw new NotSupportedException(StringDecoder.DecodeString(312878388));

        image.cvpc();

        byte[] header = image.cvos().abpo();
        stream.Write(header, 0, header.Length);

        WriteImageData(image, stream);

        if (image.cvpa() != null)
        {
            WriteDeveloperArea(image, stream);
            WriteExtensionArea(image, stream);
            byte[] footer = image.cvpa().ToByteArray();
            stream.Write(footer, 0, footer.Length);
        }
    }

    private static void WriteImageData(SelneNo.FileFormats.Tga.TgaImage image, System.IO.Stream stream)
    {
        if (image.cvou().aavn() != null)
            stream.Write(image.cvou().aavp(), 0, image.cvou().aavp().Length);
        if (image.HasColorMap)
            stream.Write(image.cvou().aavj(), 0, image.cvou().aavj().Length);
        // Image type 0 writes no pixel bytes. Types 9 to 11 pass the pixel array through
        // RleDecoder.bcdk with the width and height, and any other type writes it as is.
        if ((byte)image.cvoo() != 0)
        {
            if ((byte)image.cvoo() >= 9 && (byte)image.cvoo() <= 11)
            {
                byte[] rle = RleDecoder.bcdk(image.cvou().aavl(), image.Width, image.Height);
                stream.Write(rle, 0, rle.Length);
            }
            else
            {
                byte[] raw = image.cvou().aavl();
                stream.Write(raw, 0, raw.Length);
            }
        }
    }

    private static void WriteDeveloperArea(SelneNo.FileFormats.Tga.TgaImage image, System.IO.Stream stream)
    {
        // Field data blocks come first, then a ushort field count, then a tag, offset and size for
        // each field in the same order. With two fields of 4 and 6 bytes, 10 data bytes come
        // before the count.
        if (image.cvoy() != null)
        {
            for (int i = 0; i < image.cvoy().GetFieldCount(); i++)
                stream.Write(image.cvoy()[i].Data, 0, image.cvoy()[i].Data.Length);
            byte[] bytes = System.BitConverter.GetBytes((ushort)image.cvoy().GetFieldCount());
            stream.Write(bytes, 0, bytes.Length);
            for (int i = 0; i < image.cvoy().GetFieldCount(); i++)
            {
                bytes = System.BitConverter.GetBytes(image.cvoy()[i].Tag);
                stream.Write(bytes, 0, bytes.Length);
                bytes = System.BitConverter.GetBytes(image.cvoy()[i].Offset);
                stream.Write(bytes, 0, bytes.Length);
                bytes = System.BitConverter.GetBytes(image.cvoy()[i].FieldSize);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    private static void WriteExtensionArea(SelneNo.FileFormats.Tga.TgaImage image, System.IO.Stream stream)
    {
        // The baay bytes are written first; baam, baag and azzi are each skipped when null, and
        // array elements are written one at a time through BitConverter.
        if (image.cvow() != null)
        {
            byte[] bytes = image.cvow().baay();
            stream.Write(bytes, 0, bytes.Length);
            if (image.cvow().baam() != null)
                for (int i = 0; i < image.cvow().baam().Length; i++)
                {
                    bytes = System.BitConverter.GetBytes(image.cvow().baam()[i]);
                    stream.Write(bytes, 0, bytes.Length);
                }
            if (image.cvow().baag() != null)
            {
                bytes = image.cvow().baag().ToBytes();
                stream.Write(bytes, 0, bytes.Length);
            }
            if (image.cvow().azzi() != null)
                for (int i = 0; i < image.cvow().azzi().Length; i++)
                {
                    bytes = System.BitConverter.GetBytes(image.cvow().azzi()[i]);
                    stream.Write(bytes, 0, bytes.Length);
                }
        }
    }
}
