using System;

/// <summary>
/// Reads and writes image header records.
/// </summary>
internal sealed class BrushRecordConverter : ChunkWriterBase
{
    /// <summary>
    /// Reads the record into the entity.
    /// </summary>
    /// <param name="entity">The entity</param>
    /// <param name="reader">The reader</param>
    /// <param name="record">The record</param>
    public override void WriteChunk(Element5 entity, BinaryStreamReader2 reader, PositionedRecord record)
    {
        BlockWriter4 writer;
        if (!(entity is DecodeContext2))
        {
            throw new ArgumentException(this.GetType().Name + "can only handle " + typeof(DecodeContext2).Name + " not " + entity.GetType().Name);
        }

        DecodeContext2 context = entity as DecodeContext2;

        // The header must be read before the provider is chosen, because it selects the block
        // format that follows.
        context.SetImageHeader((DataKind)reader.ReadInt16());
        // This call's result is discarded; the next line creates the provider that is used.
        InstanceFactory2.CreateProvider(context.GetImageHeader());
        BlockWriter4 provider = InstanceFactory2.CreateProvider(context.GetImageHeader());
        writer = provider;
        context.SetColorMap(writer.CreateBlock(reader, record));
    }

    /// <summary>
    /// Writes the entity.
    /// </summary>
    /// <param name="entity">The entity</param>
    /// <param name="writer">The writer</param>
    public override void WriteHeader(Element5 entity, BinaryRecordWriter7 writer)
    {
        DecodeContext2 context = entity as DecodeContext2;
        if (context == null)
        {
            throw new ArgumentException(this.GetType().Name + "can only handle " + typeof(DecodeContext2).Name + " not " + entity.GetType().Name);
        }

        BlockWriter4 handler = InstanceFactory2.CreateProvider(context.GetImageHeader());
        // The header is written as Int16 ahead of the block so that WriteChunk can read it back in
        // the same order.
        writer.WriteInt16(unchecked((short)context.GetImageHeader()));
        handler.WriteBlock(context.GetColorMap(), writer);
    }
}
