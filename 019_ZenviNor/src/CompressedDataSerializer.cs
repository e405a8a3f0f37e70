/*
 * Reads and writes a record made of a revision value, an owner handle and a rectangle list. Read
 * takes two 32-bit integers, then reads the rectangles with the revision as an argument, and
 * replaces the caller's image with the new holder. Write serializes the rectangles into a
 * temporary buffer first, so the revision field can be set to the buffer's byte length before it
 * is written.
 */
using System.IO;

internal sealed class CompressedDataSerializer : RecordSerializer4
{
    /// <summary>
    /// Reads the record.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="stream">The stream.</param>
    /// <returns>True if success</returns>
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 stream)
    {
        var eldeTix = new ResourceHolder6(image);

        eldeTix.SetRevision(reader.ReadInt32());
        eldeTix.SetOwner((ClipHandle)reader.ReadInt32());
        eldeTix.SetSource(RectangleListSerializer.ReadRectangles(reader, eldeTix.GetRevision()));
        image = eldeTix;

        return true;
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">The stream.</param>
    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 stream)
    {
        ResourceHolder6 eldeTix = image as ResourceHolder6;
        
        byte[] paletteData = null;
        if (eldeTix.GetSource() != null && eldeTix.GetSource().GetBounds() != null && eldeTix.GetSource().GetBounds().Length > 0)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter tmpWriter = new BinaryWriter(ms))
            {
                RectangleListSerializer.WriteRectangles(tmpWriter, eldeTix.GetSource());
                tmpWriter.Flush();
                paletteData = ms.ToArray();
            }

            // The revision therefore holds the byte length of the rectangle data; with no
            // rectangles, the stored revision is written unchanged and no data follows it.
            eldeTix.SetRevision(paletteData.Length);
        }

        writer.Write(eldeTix.GetRevision());
        writer.Write((int)eldeTix.GetOwner());
        
        if (paletteData != null)
        {
            writer.Write(paletteData, 0, paletteData.Length);
        }
    }
}
