/*
 * Round-trips a CounterState2 as one 32-bit value. Read wraps the existing target and replaces it
 * with the new state, and Write emits the stored value.
 */
using System;
using System.IO;

internal sealed class IntegerSerializer : HeaderCodec
{
    public override System.Boolean Read(ref CadEntityFlags target, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        var counter = new CounterState2(target);
        counter.SetValue(reader.ReadInt32());
        target = counter;
        return true;
    }

    public override void Write(CadEntityFlags source, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        CounterState2 counter = default;
        if ((source is CounterState2 matched))
        {
            counter = matched;
        }

        writer.Write(counter.GetValue());
    }
}
