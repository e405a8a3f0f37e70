/*
 * Writes a color table record as its version value followed by its entries through
 * ArrayWriters.WriteGgoArray, and always reports success; the record must be a ColorTableRecord or
 * the cast throws.
 */
using System.Security.Policy;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class PaletteWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        var table = (ColorTableRecord)record;
        var writer = new BinaryWriter(stream);
        writer.Write(table.GetVersion());
        var entries = table.GetRecords();
        ArrayWriters.WriteGgoArray(writer, entries);

        return true;
    }
}
