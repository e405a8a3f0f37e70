/*
 * Serialises an ImageState2 as a fixed sequence: key, flags, source, two bounds blocks, index,
 * offset, then a tertiary block whose writer is configured with the key.
 */
using System;
using System.IO;

internal sealed class ObjectRecordWriter4:BinaryWritableBase {
    internal override void WriteTo(KindedBase item,System.IO.BinaryWriter writer) {
        ImageState2 state=(ImageState2)item;
        // Key and flags are written as 32-bit unsigned values, and a reader must consume the
        // fields in exactly this order.
        writer.Write((System.UInt32)state.GetKey());
        writer.Write((System.UInt32)state.GetFlags());
        new Vector4Serializer().WriteTo(state.GetSource(),writer);
        new BoundsWriter2().WriteTo(state.GetExtra(),writer);
        new BoundsWriter2().WriteTo(state.GetSecondary(),writer);
        writer.Write(state.GetIndex());
        writer.Write(state.GetOffset());
        new FlagsRecordWriter(state.GetKey()).WriteTo(state.GetTertiary(),writer);
    }
}
