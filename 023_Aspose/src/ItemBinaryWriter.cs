/*
 * Writes a record as a header, then a 192-byte block holding two UTF-16 strings, then the
 * remaining fields in a fixed order.
 */
using System.IO;
using System.Text;

internal sealed class ItemBinaryWriter : PixelWriterBase
{
    public ItemBinaryWriter()
        : base()
    {
    }

    internal override void WriteTo(BinaryWriter bw, Record4 block)
    {
        IRecord edge = (IRecord)block;
        new HeaderWriter3().WriteTo(bw, edge);

        // The second string starts at byte 128. Encoding past the end of the 192-byte buffer
        // throws.
        byte[] chars2b = new byte[64 * 3];
        Encoding.Unicode.GetBytes(edge.d(), 0, edge.d().Length, chars2b, 0);
        Encoding.Unicode.GetBytes(edge.v(), 0, edge.v().Length, chars2b, 128);
        bw.Write(chars2b);
        bw.Write(edge.iuj());
        bw.Write(edge.ium());
        bw.Write(edge.c());
        bw.Write(edge.t());
        bw.Write(edge.n());
        bw.Write(edge.B());
        new RecordWriter10().WriteTo(bw, edge.iuk());
        bw.Write(edge.iul());
    }
}
