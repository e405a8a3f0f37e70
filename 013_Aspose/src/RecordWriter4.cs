/*
 * Writes a StringFormatHandle as binary: the descriptor header first, then the handle's fields in
 * a fixed order and width, then a nested body through RecordBodyWriter. A reader must consume the
 * data in the same order.
 */
using System.IO;

internal sealed class RecordWriter4 : ComponentSerializer
{
    public RecordWriter4()
    {
    }

    internal override void WriteHeader(RecordBase record, BinaryWriter writer)
    {
        StringFormatHandle handle = (StringFormatHandle)record;
        HeaderWriter2.d(((Descriptor)handle).d(), writer);
        writer.Write((uint)handle.kny());
        // Short values are sign-extended and written as 4-byte ints.
        writer.Write((int)(short)handle.v());
        writer.Write((int)(uint)handle.kod());
        writer.Write((uint)handle.knv());
        writer.Write((uint)handle.kns());
        writer.Write((int)(short)handle.d());
        writer.Write((float)handle.knt());
        writer.Write((int)handle.knu());
        writer.Write((float)handle.koc());
        writer.Write((float)handle.t());
        writer.Write((float)handle.c());
        writer.Write((int)handle.knz());
        writer.Write(handle.koe());
        writer.Write(handle.knw());
        new RecordBodyWriter().WriteHeader(handle.knx(), writer);
    }
}
