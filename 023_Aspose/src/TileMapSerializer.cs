/// <summary>
/// Casts the record to TableHeader and writes d, v, iqu, c, t and n in that fixed order. It then
/// writes iqv through PixelRecordWriter and each iqw entry in array order through CellSerializer.
/// </summary>
internal sealed class TileMapSerializer : WriterBase

{

    public TileMapSerializer() { }



    internal override void Write(System.IO.BinaryWriter writer, Record record)

    {

        TableHeader header = (TableHeader)record;

        writer.Write(header.d());

        writer.Write(header.v());

        writer.Write(header.iqu());

        writer.Write(header.c());

        writer.Write(header.t());

        writer.Write(header.n());

        new PixelRecordWriter().WriteRecord(writer, header.iqv());

        for (int i = 0; i < header.iqw().Length; i++)

        {

            new CellSerializer().Write(writer, header.iqw()[i]);

        }

    }

}
