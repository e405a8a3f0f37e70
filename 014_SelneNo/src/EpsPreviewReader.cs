/*
 * Reads a hex-encoded preview block from EPS text. If the block holds a resource with id 1033 or
 * 1036, the JFIF data from the first such resource goes to the image. A mismatch between the
 * declared byte count and the hex lines throws ArgumentException.
 */
using System;
using SelneNo.FileFormats.Eps;
using System.IO;

internal sealed class EpsPreviewReader
{
    public static void LoadEmbeddedPreview(string line, StreamReader reader, EpsImage image)
    {
        const string header = "%%BeginPreview: ";
        if (!line.StartsWith(header))
        {
            return;
        }

        line = line.Replace(header, string.Empty).Trim();
        var hexs = int.Parse(line);
        // Each byte takes two hex characters, so a declared count above half the stream length
        // cannot fit.
        if (hexs < 0 || (reader.BaseStream.CanSeek && hexs > reader.BaseStream.Length / 2))
        {
            throw new ArgumentException("Bad preview section");
        }

        var buffer = new byte[hexs];

        var index = 0;
        while ((line = reader.ReadLine()) != null && line != "%%EndPreview")
        {
            // '%' signs are stripped before decoding. A line with an odd number of characters, or
            // more bytes than were declared, is rejected.
            line = line.Replace("%", string.Empty).Trim();

            for (int i = 0; i < line.Length; i += 2)
            {
                if (index >= hexs || i + 2 > line.Length)
                {
                    throw new ArgumentException("Bad preview section");
                }

                buffer[index++] = Convert.ToByte(line.Substring(i, 2), 16);
            }
        }

        // Fewer bytes than declared is rejected as well.
        if (index != hexs)
        {
            throw new ArgumentException("Bad preview section");
        }

        foreach (ResourceBlock resource in RecordSerializer2.Deserialize(buffer))
        {
            if (resource.GetResourceId() == 1033 || resource.GetResourceId() == 1036)
            {
                var picture = JfifImage.FromBytes(resource.GetPayload());
                image.cvbi(picture.JfifData);
                return;
            }
        }
    }
}
