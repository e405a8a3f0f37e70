internal sealed class DocumentSerializer2 : EntityWriter4
{
    /// <summary>
    /// Writes the data to the specified stream.
    /// </summary>
    /// <param name="record">The structure</param>
    /// <param name="stream">The stream.</param>
    /// <returns></returns>
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        ShapeData shape = (ShapeData)record;
        // The writer is not disposed, so the caller's stream stays open. Any buffered data depends
        // on the BinaryWriter flushing directly to the stream.
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        // The fields are written in a fixed order: flags, then indices, then segments. A reader
        // has to consume them in the same order.
        writer.Write(shape.GetFlags15());
        BinaryArrayHelper.WriteUInt16Array(shape.GetIndices(), writer);
        ArrayWriters.WriteGgoArray(writer, shape.GetSegments());
        return true;
    }
}
