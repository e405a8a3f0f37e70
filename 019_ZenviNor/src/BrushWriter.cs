/*
 * Writes a CAD object record in a fixed order: the shared header, the handle, the owner (through
 * SekBinarySerializer), the reactor handle, the XDictionary handle and the extended data. It
 * always reports success.
 */
using System.IO;

internal sealed class BrushWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey element, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(element, writer);
        CadObjectRecord record = (CadObjectRecord)element;
        writer.Write(record.GetHandle());
        new SekBinarySerializer().WriteTo(writer, record.GetOwner());
        writer.Write(record.GetReactorHandle());
        writer.Write(record.GetXDictionaryHandle());
        writer.Write(record.GetExtendedData());
        return true;
    }
}
