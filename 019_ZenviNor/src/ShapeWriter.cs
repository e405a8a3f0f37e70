/// <summary>
/// Writes the key header, then the key's code and source, then the tag's dimensions.
/// </summary>
internal sealed class ShapeWriter : BinaryPayloadWriter
{

    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        CompositeKey3 composite = (CompositeKey3)key;
        writer.Write(composite.GetCode());
        writer.Write((uint)composite.GetSource());
        DimensionWriter2 dimensionWriter = new DimensionWriter2();
        // A code of zero or less writes no dimension data, so the record ends after the code and
        // source.
        if (composite.GetCode() > 0)
        {
            dimensionWriter.WriteBinary(writer, composite.GetTag());
        }

        return true;
    }
}
