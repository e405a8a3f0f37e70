/// <summary>
///             Iptc app 14 data block.
/// </summary>
internal sealed class StateSerializer : RecordSerializer4
{
    /// <summary>
    ///             Read data of resource block.
    ///             Reads Index and Value properties of  <see cref="ValueHolder17"/> class.
    /// </summary>
    /// <param name="block">Resource block.</param>
    /// <param name="reader">BinaryReader object.</param>
    /// <param name="tables">Document.</param>
    /// <returns>True if success.</returns>
    public override bool Read(ref ImageWrapper2 block, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        // Reads a 4-byte little-endian index, then the value in the RecordSerializer14 format.
        // Write must keep the same order.
        var holder = new ValueHolder17(block);
        holder.SetIndex(reader.ReadInt32());
        holder.SetValue(RecordSerializer14.Read(reader));
        // Replaces the caller's block with the new holder that wraps it.
        block = holder;
        return true;
    }

    /// <summary>
    ///             Writes data with specified BinaryWriter.
    /// </summary>
    /// <param name="block">Resource block.</param>
    /// <param name="writer">BinaryWriter object</param>
    /// <param name="resources">Document.</param>
    public override void Write(ImageWrapper2 block, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        // A block that is not a ValueHolder17 becomes null, and the next line then throws
        // NullReferenceException.
        var holder = block as ValueHolder17;
        writer.Write(holder.GetIndex());
        RecordSerializer14.Write(writer, holder.GetValue());
    }
}
