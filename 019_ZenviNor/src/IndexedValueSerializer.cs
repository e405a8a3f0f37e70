/*
 * Reads and writes a component as an IndexedValue2 that carries only an Int32 ID.
 */
using System.IO;

internal sealed class IndexedValueSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags component, BinaryReader reader, DecoderTables3 context)
    {
        var indexedValue = new IndexedValue2(component);
        indexedValue.SetID(reader.ReadInt32());
        // Read returns the wrapper through ref and always reports success.
        component = indexedValue;
        return true;
    }

    public override void Write(CadEntityFlags component, BinaryWriter writer, ResourceHolder7 resources)
    {
        IndexedValue2 indexedValue = component as IndexedValue2;

        writer.Write(indexedValue.GetID());
    }
}
