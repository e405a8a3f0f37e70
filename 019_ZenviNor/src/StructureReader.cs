using System.IO;

internal sealed class StructureReader : RecordReaderBase
{
    /// <summary> Loads object data from the stream. </summary>
    /// <param name="value">Target object</param>
    /// <param name="source">Stream containing data</param>
    /// <returns>True if object is loaded successfully, otherwise false.</returns>
    internal override bool ReadFrom(ref ShapeRecord5 value, Stream source)
    {
        // The holder is built from the incoming record, and the result replaces it through the ref
        // parameter.
        ContextHolder11 holder = new ContextHolder11(value);
        BinaryReader binaryReader = new BinaryReader(source);
        // The context is read at the stream's current position, and the cast throws if the entity
        // is of another type.
        holder.SetContext((ShapeLayout)(object)new BinaryRecordReader().ReadEntity(binaryReader));
        value = holder;
        return true;
    }
}
