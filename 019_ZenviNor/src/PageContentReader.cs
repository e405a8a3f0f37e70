/*
 * Reads a text-output record from a binary stream and replaces the caller's key with it. The
 * record holds a reference point, a character count stored through SetMask, options, a graphics
 * mode and two scales. A bounding box follows only when the options lack ETO_NO_RECT, then the
 * text as UTF-16 code units, two bytes per counted character.
 */
using System.Text;
using System.IO;

internal sealed class PageContentReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        LayoutNode node;
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        node = new LayoutNode(key);
        node.SetReferenceX(reader.ReadInt32());
        node.SetReferenceY(reader.ReadInt32());
        node.SetMask(reader.ReadUInt32());
        TextOutOptions options = (TextOutOptions)reader.ReadUInt32();
        node.SetOptions(options);
        node.SetGraphicsMode((GraphicsMode)reader.ReadUInt32());
        node.SetScaleX(reader.ReadSingle());
        node.SetScaleY(reader.ReadSingle());

        // When ETO_NO_RECT is clear, a rectangle sits in the stream ahead of the text and must be
        // read for the text to line up.
        if ((options & TextOutOptions.ETO_NO_RECT) == 0)
        {
            node.SetBounds((GridBox)new QuadIntReader().ReadEntity(reader));
        }

        string text;
        // The count is widened before the shift so large counts cannot overflow; a count of 5
        // reads 10 bytes.
        byte[] bytes = ReadAvailableBytes(reader, (long)node.Mask() << 1);
        text = System.Text.Encoding.Unicode.GetString(bytes);
        node.SetText(text);
        // The stored bytes are re-encoded from the decoded string, so they can differ from the raw
        // bytes if decoding replaced an odd trailing byte or an unpaired surrogate.
        node.SetTextBytes(System.Text.Encoding.Unicode.GetBytes(text));
        key = node;

        return true;
    }

    /// <summary>
    /// Reads at most count bytes in 81,920-byte chunks and returns fewer if the stream ends first.
    /// </summary>
    private static byte[] ReadAvailableBytes(System.IO.BinaryReader reader, long count)
    {
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            byte[] chunk = new byte[81920];

            while (count > 0)
            {
                int read = reader.Read(chunk, 0, (int)System.Math.Min(chunk.Length, count));

                if (read == 0)
                {
                    break;
                }

                buffer.Write(chunk, 0, read);
                count -= read;
            }

            return buffer.ToArray();
        }
    }
}
