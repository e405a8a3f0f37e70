/*
 * Writes a MatrixData2 record as nine values: the d, v and c values of each of its d(), v() and
 * c() parts, in that order. Readers must consume them in this order.
 */
using System.IO;
using Aspose.Drawing.Metafiles;

namespace Aspose.Drawing.Internal.Msf;
internal sealed class MatrixWriter : WriterBase
{
    public MatrixWriter()
    {
    }
    internal override void LUFiFd(System.IO.BinaryWriter writer, Record record)
    {
        MatrixData2 h = (MatrixData2) record ;
        writer.Write(h.d().d());
        writer.Write(h.d().v());
        writer.Write(h.d().c());
        writer.Write(h.v().d());
        writer.Write(h.v().v());
        writer.Write(h.v().c());
        writer.Write(h.c().d());
        writer.Write(h.c().v());
        writer.Write(h.c().c());
    }
}
