/*
 * Writes an e1 record: base fields through BinaryRecord.d, then its scalar fields, an optional
 * child, then its text.
 */
using System.IO;
using System.Text;

internal sealed class ElementBinaryWriter : BinaryRecord
{
    internal override bool WriteElement(Record2 obj, BinaryWriter writer)
    {
        BinaryRecord.d(obj, writer);
        e1 record = (e1)obj;
        writer.Write(record.d());
        writer.Write(record.v());
        writer.Write(record.lgj());
        writer.Write((uint)record.lgk());
        writer.Write((uint)record.lgl());
        writer.Write((float)record.lgm());
        writer.Write((float)record.lgq());
        // The child from lgn is written only when the ETO_NO_RECT bit is clear in lgk, so a reader
        // must test the same bit.
        if ((record.lgk() & yR.ETO_NO_RECT) == 0)
        {
            new ChildSerializer().LUFiFd(writer, record.lgn());
        }
        // UTF-16LE bytes are written with no length prefix or terminator.
        byte[] bytes = Encoding.Unicode.GetBytes(record.lgo());
        writer.Write(bytes);
        return true;
    }
}
