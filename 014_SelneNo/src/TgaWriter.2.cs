/*
 * Writes a TgaImage to a writable, seekable stream in a fixed order. First comes the header, then
 * the content: an optional leading block, the color map when HasColorMap is set, and the pixel
 * data, run-length encoded for image types 9 through 11. Only when a footer object exists do the
 * extension area, the developer area and the footer bytes follow. Every helper writes straight to
 * the stream in call order, so the byte layout is exactly the sequence of these calls.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Tga;

internal static class TgaWriter
{
    private const byte NoImageData = 0;

    private const byte FirstRunLengthType = 9;

    private const byte LastRunLengthType = 11;

    /// <summary>
    /// The save method of the tga image.
    /// </summary>
    /// <param name="image">The tga image.</param>
    /// <param name="stream">The stream to write to</param>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="stream"/> is null (Nothing in Visual Basic)
    /// </exception>
    /// <exception cref="System.NotSupportedException">
    /// <paramref name="stream"/> does not support seeking or writing.
    /// </exception>
    public static void WriteTga(TgaImage image, Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable.GetString(1522759239));
        // Both checks run before any byte is written, so an unsuitable stream receives nothing.
        if (!stream.CanWrite || !stream.CanSeek)
            throw new NotSupportedException(StringTable.GetString(1522759240));

        image.dnju();

        //header			
        byte[] header = image.dnjk().bbzf();
        stream.Write(header, 0, header.Length);

        //write content
        WriteContent(image, stream);

        //TGA footer
        if (image.dnjs() != null)
        {
            // These areas are written only when a footer exists, and always before it, so an image
            // without a footer ends right after its pixel data.
            WriteExtensionArea(image, stream);
            WriteDeveloperArea(image, stream);

            byte[] footer = image.dnjs().GetBinaryData();
            stream.Write(footer, 0, footer.Length);
        }
    }

    private static void WriteContent(TgaImage image, Stream stream)
    {
        if (image.dnjm().afix() != null)
        {
            // Writes afiz's bytes when afix is non-null.
            stream.Write(image.dnjm().afiz(), 0, image.dnjm().afiz().Length);
        }

        if (image.HasColorMap)
        {
            stream.Write(image.dnjm().afit(), 0, image.dnjm().afit().Length);
        }

        // Image type 0 writes no pixel data at all.
        if ((byte)image.dnjg() != NoImageData)
        {
            // The range is inclusive, so types 9, 10 and 11 pass through the encoder with the
            // image's width and height; any other nonzero type, such as 2, is written raw.
            if ((byte)image.dnjg() >= FirstRunLengthType && (byte)image.dnjg() <= LastRunLengthType)
            {
                //encode to rle stream
                byte[] compressedData = RepeatedBlockReader.aydu(image.dnjm().afiv(), image.Width, image.Height);
                stream.Write(compressedData, 0, compressedData.Length);
            }
            else
            {
                stream.Write(image.dnjm().afiv(), 0, image.dnjm().afiv().Length);
            }
        }
    }

    private static void WriteExtensionArea(TgaImage image, Stream stream)
    {
        //TGA extensions area is optional
        if (image.dnjq() != null)
        {
            int i;
            // Each entry's bytes are written first, then the entry count, then the three values
            // per entry.
            for (i = 0; i < image.dnjq().GetCount(); i++)
            {
                stream.Write(image.dnjq()[i].djfr(), 0, image.dnjq()[i].djfr().Length);
            }

            // The count is cast to ushort, so it occupies two bytes in the machine's byte order;
            // counts above 65535 would wrap.
            byte[] totalCount = BitConverter.GetBytes((ushort)image.dnjq().GetCount());
            stream.Write(totalCount, 0, totalCount.Length);

            // The per-entry values follow in the same entry order as the bytes written above; each
            // value's width depends on its type's BitConverter overload.
            for (int j = 0; j < image.dnjq().GetCount(); j++)
            {
                byte[] offset = BitConverter.GetBytes(image.dnjq()[j].djfn());
                stream.Write(offset, 0, offset.Length);

                offset = BitConverter.GetBytes(image.dnjq()[j].djfp());
                stream.Write(offset, 0, offset.Length);

                offset = BitConverter.GetBytes(image.dnjq()[j].djft());
                stream.Write(offset, 0, offset.Length);
            }
        }
    }

    private static void WriteDeveloperArea(TgaImage image, Stream stream)
    {
        //developer area is optional
        if (image.dnjo() != null)
        {
            //developer directory
            byte[] developertotalCount = image.dnjo().SerializeState();
            stream.Write(developertotalCount, 0, developertotalCount.Length);

            // A null offset list writes nothing; otherwise each offset goes out in the machine's
            // byte order.
            if (image.dnjo().GetOffsets() != null)
            {
                foreach (var t_offset in image.dnjo().GetOffsets())
                {
                    byte[] offset = BitConverter.GetBytes(t_offset);
                    stream.Write(offset, 0, offset.Length);
                }
            }

            //write content
            if (image.dnjo().GetTransform() != null)
            {
                byte[] content = image.dnjo().GetTransform().ToBytes();
                stream.Write(content, 0, content.Length);
            }

            // Tag ids come last, after the transform bytes, and each is converted like the offsets
            // above.
            if (image.dnjo().GetTagIds() != null)
            {
                foreach (var t_size in image.dnjo().GetTagIds())
                {
                    byte[] size = BitConverter.GetBytes(t_size);
                    stream.Write(size, 0, size.Length);
                }
            }
        }
    }
}
