/*
 * Abstract reader and writer for a record type T that implements ISizedObject and has a
 * parameterless constructor.
 */
using System.IO;

internal abstract class EmfPlusRecordBase<T> where T : ISizedObject, new()
{
    public abstract bool TryRead(ref T record, BinaryReader reader, EmfPlusObjectState state);

    public abstract void Write(T record, BinaryWriter writer, RecordWriteContext context);

    protected EmfPlusRecordBase()
    {
    }
}
