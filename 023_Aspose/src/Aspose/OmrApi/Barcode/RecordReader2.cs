// ReSharper disable once IdentifierTypo

using System.IO;

// ReSharper disable once IdentifierTypo
namespace Aspose.OmrApi.Barcode;

internal sealed class RecordReader2 : ReaderBase2
{
    public RecordReader2()
    {
    }

    /// <summary>
    /// Reads four consecutive 32-bit integers, so the stream advances 16 bytes, and passes them in
    /// stream order to d, v, c, then t on a new BoundingRect, which is returned as the Record4.
    /// </summary>
    internal override Record4 Read(BinaryReader d)
    {
        BoundingRect data = new BoundingRect();
        data.d(d.ReadInt32());
        data.v(d.ReadInt32());
        data.c(d.ReadInt32());
        data.t(d.ReadInt32());
        return data;
    }
}
