using System.IO;

internal sealed class WrappedStreamReader : FrameReader
{
    /// <summary> Loads object data from the stream. </summary>
    /// <param name="value">Target object</param>
    /// <param name="source">Stream containing data</param>
    /// <returns>True if object is loaded successfully, otherwise false.</returns>
    internal override bool TryReadFrame(ref FileCacheKey value, Stream source)
    {
        // The new reference wraps the incoming key, and the result replaces it through the ref
        // parameter.
        StyleReference reference = new StyleReference(value);
        BinaryReader binaryReader = new BinaryReader(source);
        // The colour is read at the stream's current position, and the cast throws if the entity
        // is not a PackedColor5.
        reference.SetColor((PackedColor5)(object)new RecordReader4().ReadEntity(binaryReader));
        value = reference;
        return true;
    }
}
