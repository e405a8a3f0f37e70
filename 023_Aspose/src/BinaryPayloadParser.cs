using System;
using System.IO;

internal sealed class BinaryPayloadParser : HeaderReaderBase
{
    public BinaryPayloadParser()
    {
    }
    internal override bool TryParse(ref ParentState state, Stream stream)
    {
        HeaderState header = new HeaderState(state);
        BinaryReader reader = new BinaryReader(stream);
        ushort operation = reader.ReadUInt16();
        // An unknown operation code rejects the record without changing state.
        if (Enum.IsDefined(typeof(RasterOperation2), operation))
        {
            header.d((RasterOperation2)operation);
        }
        else
        {
            return false;
        }
        // The extra 16-bit value is read only when GetSize() exceeds 4; otherwise the stream is left
        // after the code.
        if (header.GetSize() > 4u)
        {
            header.d(reader.ReadInt16());
        }
        // state is replaced only on success.
        state = header;
        return true;
    }
}
