/*
 * Holds a table of signed 16-bit values: ReadBody keeps the raw chunk bytes and splits them into
 * shorts, the accessors load the table lazily through Load, and writing a new table emits the raw
 * bytes.
 */
using System;

using SelneNo;

internal sealed class ControlValueTable : ResourceSerializer {
    internal byte[] rawData;
    private short[] values;
    public static string GetTableTag() {
        return StringDecoder.DecodeString(312477137);
    }
    public short[] GetValues() {
        Load();
        return values;
    }
    internal override void WriteBody(BinaryStreamReader reader) {
        base.WriteBody(reader);
    }
    /// <summary>
    /// Seeks to GetByteCount(), reads GetChunkSize() bytes into rawData, then reads one short per
    /// two bytes; an odd trailing byte is skipped, so 7 bytes give 3 values.
    /// </summary>
    internal override void ReadBody(BinaryStreamReader reader) {
        base.ReadBody(reader);
        reader.Seek(GetByteCount());
        rawData = reader.ReadBytes((int)GetChunkSize());
        BinaryStreamReader valueReader = new BinaryStreamReader(new ByteArrayStream2(rawData));
        try {
            values = new short[rawData.Length / 2];
            int index = 0;
            while (valueReader.GetPosition() < rawData.Length - 1) {
                values[index++] = valueReader.ReadShort();
            }
        } finally {
            ((System.IDisposable)valueReader).Dispose();
        }
    }
    /// <summary>
    /// An index at or past the end returns 0 instead of throwing, and SetValueAt ignores such an
    /// index the same way.
    /// </summary>
    internal short GetValueAt(int index) {
        if (index < GetValues().Length) {
            return GetValues()[index];
        }
        return 0;
    }
    internal void SetValueAt(int index, short value) {
        if (index < GetValues().Length) {
            GetValues()[index] = value;
        }
    }
    internal override void SerializeAndChecksum(out byte[] data, out uint checksum, out uint length) {
        BinaryStreamWriter2 writer = default(BinaryStreamWriter2);
        // A new table writes rawData, or nothing when it is null, before padding; an existing
        // table defers to the base.
        if (IsNew()) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try {
                writer = new BinaryStreamWriter2(stream, true);
                try {
                    if (rawData != null) {
                        writer.WriteBytes(rawData);
                    }
                    this.PadAndFinish(writer, stream, out data, out checksum, out length);
                } finally {
                    ((System.IDisposable)writer).Dispose();
                }
            } finally {
                stream.Dispose();
            }
        } else {
            base.SerializeAndChecksum(out data, out checksum, out length);
        }
    }
}
