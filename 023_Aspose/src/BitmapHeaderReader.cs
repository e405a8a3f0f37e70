/*
 * Parses a bitmap header from the stream into a BitmapHeader2 built from the incoming state.
 * Fields are read in a fixed little-endian order, and the caller's state is replaced only when the
 * leading operation code is recognized.
 */
using System.IO;

internal sealed class BitmapHeaderReader : HeaderReaderBase
{
    public BitmapHeaderReader()
    {
    }

    internal override bool ReadHeader(ref ParentState state, Stream stream)
    {
        BitmapHeader2 header = new BitmapHeader2(state);
        BinaryReader br = new BinaryReader(stream);
        uint num = br.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        if (RasterOperationMap.TryGetOperation(ref operation, num))
        {
            ((IRectangleBase)header).d(operation);
        }
        else
        {
            // An unknown code returns here, leaving state untouched but the stream four bytes
            // further on.
            return false;
        }

        header.d(br.ReadInt16());
        header.v(br.ReadInt16());
        ((IRectangleBase)header).d(br.ReadInt16());
        ((IRectangleBase)header).v(br.ReadInt16());
        // ktx() decides both whether this extra Int16 is read and whether trailing image data
        // follows.
        if (!header.ktx())
        {
            header.c(br.ReadInt16());
        }

        header.t(br.ReadInt16());
        header.n(br.ReadInt16());
        ((IRectangleBase)header).c(br.ReadInt16());
        ((IRectangleBase)header).t(br.ReadInt16());
        if (header.ktx())
        {
            header.d((ExtraData2)new ExtraDataReader().ReadImage(br));
        }

        state = header;
        return true;
    }
}
