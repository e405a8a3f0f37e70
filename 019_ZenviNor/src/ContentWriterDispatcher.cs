using System;

/// <summary>
/// Reads and writes the bounds of reference nodes.
/// </summary>
internal sealed class ContentWriterDispatcher : ChunkWriterBase
{
    /// <summary>
    /// Reads the bounds of the element.
    /// </summary>
    /// <param name="element">The element to fill.</param>
    /// <param name="reader">The reader to read the bounds from.</param>
    /// <param name="record">The positioned record.</param>
    /// <exception cref="ArgumentException">Throws the ArgumentException if the element has wrong type.</exception>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        // Only ReferenceNode elements carry bounds; any other type throws.
        var node = element as ReferenceNode;

        if (node == null)
        {
            throw new ArgumentException(GetType().Name
                + ResourceStrings2.GetString(-923761864)
                + element.GetType().Name);
        }

        // Reads the edges in the order the stream holds them, which the write side reverses.
        node.SetBounds(reader.ReadRectangleEdges());
    }

    /// <summary>
    /// Writes the bounds of the element.
    /// </summary>
    /// <param name="element">Element to handle.</param>
    /// <param name="writer">The writer for the bounds.</param>
    /// <exception cref="ArgumentException">Throws the ArgumentException if the element has wrong type.</exception>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        var node = element as ReferenceNode;
        if (node == null)
        {
            throw new ArgumentException(GetType().Name
                + ResourceStrings2.GetString(-923761885)
                + element.GetType().Name);
        }

        // Writes in reversed edge order; reading back must use the matching order or the bounds
        // come out swapped.
        writer.WriteRectangleReversed(node.GetBounds());
    }
}
