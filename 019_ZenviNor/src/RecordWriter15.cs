/*
 * Writes the shared header, then the holder's key value through a new BrushWriter2, and always
 * returns true; a key that is not a KeyedHolder throws InvalidCastException.
 */
using System.IO;

internal sealed class RecordWriter15 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        KeyedHolder holder = (KeyedHolder)key;
        BrushWriter2 brushWriter = new BrushWriter2();
        brushWriter.WriteTo(writer, holder.GetKeyValue());
        return true;
    }
}
