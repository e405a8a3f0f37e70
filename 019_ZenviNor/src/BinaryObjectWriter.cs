/// <summary>
/// Casts the object to ValueKey, which throws if it is another type. It writes the shared header,
/// then the key's code, then its owner list.
/// </summary>
internal sealed class BinaryObjectWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey cadObject, System.IO.BinaryWriter binaryWriter)
    {
        BinaryPayloadWriter.WriteHeader(cadObject, binaryWriter);
        var key = (ValueKey)cadObject;
        binaryWriter.Write(key.GetCode());
        new ListWriter().Write(binaryWriter, key.GetOwner());
        return true;
    }
}
