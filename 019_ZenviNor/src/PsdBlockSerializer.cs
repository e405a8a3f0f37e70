/*
 * Reads and writes the fixed fields of a ScriptState's context as one binary block, followed by a
 * null-terminated string and optional trailing bytes. WriteChunk lets the base class read first,
 * then consumes the fields in a fixed order and sizes the string and the tail from the record's
 * block length. WriteHeader emits the same fields in the same widths and order. Both methods
 * reject any element that is not a ScriptState.
 */
using System;

internal sealed class PsdBlockSerializer : ShapeStyleLoader
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ScriptState state;
        
        // A failed cast throws ArgumentException whose message joins this serializer's type name
        // and the element's runtime type name.
        if ((state = element as ScriptState) == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        // The base read runs first, so the fields below are read only after whatever the base
        // class consumes.
        base.WriteChunk(element, reader, record);
        state.GetContext().btiz(reader.ReadInt16());
        state.GetContext().btjb(reader.ReadInt16());
        state.GetContext().btjd(reader.ReadInt16());
        state.GetContext().btjf(reader.ReadInt16());
        state.GetContext().btjh((ImageKind)reader.ReadInt16());
        state.GetContext().btjj(reader.ReadByte());
        state.GetContext().btjl(reader.ReadByte());
        state.GetContext().btjn(reader.ReadByte());
        state.GetContext().btjp((FontCharset2)reader.ReadByte());
        state.GetContext().btjr((Compression3)reader.ReadByte());
        state.GetContext().btjt((MetadataSet2)reader.ReadByte());
        state.GetContext().btjv((Interpolation)reader.ReadByte());
        state.GetContext().btjx(new NibblePair(reader.ReadByte())); 
        
        // Both remaining-length computations measure bytes consumed as the reader position minus
        // its marker, and subtract that from this block length.
        long blockLength = pxf.GetDoubleLength(record);
        // The string may take whatever the block has left after the fixed fields; with a block
        // length of 40 and 18 bytes consumed since the marker, up to 22 bytes are read.
        int stringLength = (int)(blockLength - (reader.GetPosition() - reader.GetMarker()));
        state.GetContext().btjz(reader.ReadNullTerminatedString(stringLength)); 

        int remainedLength = (int)(blockLength - (reader.GetPosition() - reader.GetMarker()));
        // Only a tail longer than two bytes is kept as data; with 2 or fewer bytes left, nothing
        // is read here and the data is left as it was.
        if (remainedLength > 2)
        {
            state.SetData(reader.ReadBytes(remainedLength)); 
        }
    }
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ScriptState state;
        
        if ((state = element as ScriptState) == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteInt16((short)state.GetContext().btiy());
        writer.WriteInt16((short)state.GetContext().btja());
        writer.WriteInt16((short)state.GetContext().btjc());
        writer.WriteInt16((short)state.GetContext().btje());
        writer.WriteInt16((short)state.GetContext().btjg());
        writer.WriteByte(state.GetContext().btji());
        writer.WriteByte(state.GetContext().btjk());
        writer.WriteByte(state.GetContext().btjm());
        writer.WriteByte((byte)state.GetContext().btjo());
        writer.WriteByte((byte)state.GetContext().btjq());
        writer.WriteByte((byte)state.GetContext().btjs());
        writer.WriteByte((byte)state.GetContext().btju());
        writer.WriteByte(state.GetContext().btjw().GetPackedValue());
        writer.WriteNullTerminatedString(state.GetContext().btjy()); 
        // The data is written raw with no length prefix; on reading, its size comes from the
        // record's block length instead.
        if (state.GetData() != null)
        {
            writer.WriteBytes(state.GetData());
        }
    }
}
