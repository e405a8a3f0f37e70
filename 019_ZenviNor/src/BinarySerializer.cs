/*
 * Abstract pair of operations that read a T from a BinaryReader into a ref argument and write one
 * to a BinaryWriter.
 */
using System.IO;

abstract class BinarySerializer<T>
    where T: ICountable, new()
{
    public abstract bool Read(ref T value, BinaryReader reader, DecoderTables3 tables);

    public abstract void Write(T value, BinaryWriter writer, ResourceHolder7 resources);
}
