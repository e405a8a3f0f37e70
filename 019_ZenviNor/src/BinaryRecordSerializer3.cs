using System.IO;

/// <summary>
/// Reads and writes <see cref="RectangleCollection"/> data.
/// </summary>
internal static class BinaryRecordSerializer3
{
    /// <summary>
    /// Reads the count first, then that many rectangles, which is the order WriteHeader uses.
    /// </summary>
    public static RectangleCollection ReadHeader(BinaryReader reader)
    {
        RectangleCollection result = new RectangleCollection();
        result.SetIndex(reader.ReadInt32());
        result.SetRects(RectangleIO.ReadRects(result.GetIndex(), reader));
        return result;
    }

    /// <summary>
    /// Writes the rectangles to binary writer.
    /// </summary>
    /// <param name="collection">The rectangles.</param>
    /// <param name="writer">The writer.</param>
    public static void WriteHeader(RectangleCollection collection, System.IO.BinaryWriter writer)
    {
        // Writes the actual array length, not the stored index, so a reader sizes the array from
        // the data itself.
        writer.Write(collection.GetRects().Length);
        RectangleIO.WriteRects(writer, collection.GetRects());
    }
}
