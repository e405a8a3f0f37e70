using System;

/// <summary>
/// Reads and writes blob elements
/// </summary>
internal sealed class BlobSerializer3 : ChunkWriterBase
{
    /// <summary>
    /// Reads the blob element.
    /// </summary>
    /// <param name="child">The element.</param>
    /// <param name="binaryReader">Stream reader</param>
    /// <param name="ctx">The record context.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public override void WriteChunk(Element5 child, BinaryStreamReader2 binaryReader, PositionedRecord ctx)
    {
        BlobModel pathPoint = child as BlobModel;
        if (pathPoint == null)
            throw new ArgumentException(this.GetType().Name + "." + child.GetType().Name);
        // The length field decides how many bytes the fixed string read takes.
        pathPoint.SetLength(binaryReader.ReadInt16());
        // The decoded text and its terminator data are stored separately.
        var editflag = binaryReader.ReadFixedString(pathPoint.GetLength(), out var data);
        pathPoint.SetText(editflag);
        pathPoint.SetTerminator(data);
        pathPoint.SetPosition(binaryReader.ReadPoint());
    }

    /// <summary>
    /// Writes the blob element.
    /// </summary>
    /// <param name="hatchChildObject">The element.</param>
    /// <param name="w">The writer.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public override void WriteHeader(Element5 hatchChildObject, BinaryRecordWriter7 w)
    {
        BlobModel pathPoint = hatchChildObject as BlobModel;
        if (pathPoint == null)
            throw new ArgumentException(this.GetType().Name + "." + hatchChildObject.GetType().Name);
        // The stored length goes out as it is and does not come from the text.
        w.WriteInt16((short)pathPoint.GetLength());
        w.WriteNullTerminatedString(pathPoint.GetText());
        var editflag = pathPoint.GetPosition();
        // The position is written in Y then X order.
        w.WritePointYX(editflag);
    }
}
