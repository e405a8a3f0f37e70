using System.Collections.Generic;
using System.IO;

internal sealed class RecordStreamReader3
{
    private readonly DecoderTables3 tables;
    private readonly Stream stream;
    private readonly BinaryReader reader;

    public RecordStreamReader3(DecoderTables3 tables, BinaryReader reader)
    {
        this.tables = tables;
        this.stream = reader.BaseStream;
        this.reader = reader;
    }

    public CadEntityFlags[] ReadRecords(int size)
    {
        // Minimum subshape size is 12 bytes
        if (size < 12)
        {
            return null;
        }

        CadEntityFlags subShape;
        int remainingBytes;
        var subShapes = new List<CadEntityFlags>();

        remainingBytes = size;
        do
        {
            subShape = new CadEntityFlags();
            long startPosition = stream.Position;
            HeaderCodec.ReadHeader(subShape, this.reader);

            if (HandlerRegistry5.GetHandler(subShape.GetLayerInfo()).Read(ref subShape, this.reader, this.tables))
            {
                subShapes.Add(subShape);
            }

            int consumed = (int)(stream.Position - startPosition);
            int remainder = subShape.GetCount() - consumed;
            if (remainder > 0)
            {
                stream.Seek(remainder, SeekOrigin.Current);
            }
            else if (remainder < 0)
            {
                throw new BlockFormatException(ResourceStrings2.GetString(-923685909));
            }

            remainingBytes -= subShape.GetCount();
        }
        while (remainingBytes >= 12);
        return subShapes.ToArray();
    }
}
