/*
 * Writes a RecordState to a binary stream as a fixed sequence: code, level and item count, then
 * byte slots 01 through 20 in order, then offsets A, B and C.
 */
using System.IO;

internal sealed class MatrixSerializer : CollectionWriterBase
{
    #region Methods
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 value)
    {
        // Any other RecordBase7 fails this cast with InvalidCastException.
        RecordState val = (RecordState)value;

        writer.Write(val.GetCode());
        writer.Write(val.GetLevel());
        writer.Write(val.GetItemCount());

        // The order of these writes is the stored layout, so reordering them changes the bytes
        // every reader of this record sees.
        writer.Write(val.GetByteSlot01());
        writer.Write(val.GetByteSlot02());
        writer.Write(val.GetByteSlot03());
        writer.Write(val.GetByteSlot04());
        writer.Write(val.GetByteSlot05());
        writer.Write(val.GetByteSlot06());
        writer.Write(val.GetByteSlot07());
        writer.Write(val.GetByteSlot08());
        writer.Write(val.GetByteSlot09());
        writer.Write(val.GetByteSlot10());
        writer.Write(val.GetByteSlot11());
        writer.Write(val.GetByteSlot12());
        writer.Write(val.GetByteSlot13());
        writer.Write(val.GetByteSlot14());
        writer.Write(val.GetByteSlot15());
        writer.Write(val.GetByteSlot16());
        writer.Write(val.GetByteSlot17());
        writer.Write(val.GetByteSlot18());
        writer.Write(val.GetByteSlot19());
        writer.Write(val.GetByteSlot20());

        writer.Write(val.GetOffsetA());
        writer.Write(val.GetOffsetB());
        writer.Write(val.GetOffsetC());
    }
    #endregion
}
