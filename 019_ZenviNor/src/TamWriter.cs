/*
 * Writes a StyleRecord3 in a fixed order. It writes two values, two values cast to uint, a
 * transform through TransformWriter, three more values and finally an optional ASCII string.
 */
using System.IO;
using System.Text;

internal sealed class TamWriter : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter binaryWriter, ShallowCloneable value)
    {
        StyleRecord3 record = (StyleRecord3)value;
        binaryWriter.Write(record.dsrt());
        binaryWriter.Write(record.dsrv());
        binaryWriter.Write((uint)record.dsrz());
        binaryWriter.Write((uint)record.dssb());
        new TransformWriter().WriteTo(binaryWriter, record.dssd());
        binaryWriter.Write(record.dssf());
        binaryWriter.Write(record.dssh());
        binaryWriter.Write(record.dssj());
        // The string's bytes are written with no length or terminator, so a null or empty string
        // adds nothing to the output. Under Encoding.ASCII, any non-ASCII character is written as
        // a question mark.
        if (!string.IsNullOrEmpty(record.dssl()))
        {
            binaryWriter.Write(Encoding.ASCII.GetBytes(record.dssl()));
        }
    }
}
