/*
 * Builds a HeaderFields record from four single bytes read one after another, so a successful read
 * consumes exactly four bytes.
 */
using System.IO;


internal sealed class HeaderFieldsReader : ReaderBase2
{
    internal override Record4 Read(BinaryReader reader)
    {
        HeaderFields fields = new HeaderFields();
        fields.d(reader.ReadByte());
        fields.v(reader.ReadByte());
        fields.c(reader.ReadByte());
        fields.t(reader.ReadByte());
        return fields;
    }
}
