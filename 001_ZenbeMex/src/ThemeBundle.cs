/// <summary>
/// Holds a list of theme part items and an optional trailing annotation and serializes them to a stream.
/// </summary>
internal sealed class ThemeBundle
{
    private readonly System.Collections.Generic.IList<ThemePartItem> parts;

    private readonly Annotation2 trailer;

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeBundle"/> class.
    /// </summary>
    /// <param name="parts">The part items.</param>
    /// <param name="trailer">The trailing annotation.</param>
    public ThemeBundle(System.Collections.Generic.IList<ThemePartItem> parts, Annotation2 trailer)
    {
        this.parts = parts;
        this.trailer = trailer;
    }

    /// <summary>
    /// Gets the part items.
    /// </summary>
    public System.Collections.Generic.IList<ThemePartItem> GetParts()
    {
        return parts;
    }

    /// <summary>
    /// Gets the trailing annotation.
    /// </summary>
    public Annotation2 GetTrailer()
    {
        return trailer;
    }

    /// <summary>
    /// Writes to stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public void WriteTo(System.IO.Stream stream)
    {
        // Layout: a 32-bit big-endian length, then that many bytes of part blocks, then a second
        // length and the trailer bytes. A null or empty list and a null trailer are both written
        // as length 0. ReadFrom therefore returns an empty list, never null, and a null trailer.
        if (parts == null || parts.Count < 1)
        {
            BigEndianWriter.WriteInt32(0, stream);
        }
        else
        {
            // Parts are buffered first because their total length has to be written ahead of them.
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            foreach (ThemePartItem part in parts)
            {
                byte[] bytes = part.ToByteArray(StringTable.Get(1246006018));
                BigEndianWriter.WriteBlock(bytes, buffer);
            }

            // The length is checked before it is narrowed to the 32-bit prefix.
            BigEndianWriter.CheckLength(buffer.Length);
            BigEndianWriter.WriteInt32(System.Convert.ToInt32(buffer.Length), stream);
            buffer.WriteTo(stream);
        }

        if (trailer == null)
        {
            BigEndianWriter.WriteInt32(0, stream);
        }
        else
        {
            byte[] bytes = trailer.ToByteArray(StringTable.Get(1246006018));
            BigEndianWriter.CheckLength(bytes.Length);
            BigEndianWriter.WriteInt32(bytes.Length, stream);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Reads from stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns></returns>
    public static ThemeBundle ReadFrom(System.IO.Stream stream)
    {
        System.Collections.Generic.List<ThemePartItem> parts = new System.Collections.Generic.List<ThemePartItem>();
        byte[] block = BigEndianWriter.ReadBlock(stream);
        if (block.Length > 0)
        {
            System.IO.MemoryStream buffer = new System.IO.MemoryStream(block, false);
            // A non-empty block always yields at least one part. Reading continues until the
            // buffer is fully consumed.
            do
            {
                byte[] chunk = BigEndianWriter.ReadChunk(buffer, 1);
                ThemePartItem part = ThemePartItem.Create(BigEndianWriter.ReadTypeKey(chunk));
                BigEndianWriter.Populate(part, chunk);
                parts.Add(part);
            }
            while (buffer.Position < buffer.Length);
        }

        Annotation2 trailer = null;
        block = BigEndianWriter.ReadBlock(stream);
        if (block.Length > 0)
        {
            Annotation2 annotation = Annotation2.Create(BigEndianWriter.ReadTypeKey(block));
            BigEndianWriter.Populate(annotation, block);
            trailer = annotation;
        }

        return new ThemeBundle(parts, trailer);
    }
}
