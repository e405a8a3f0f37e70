/// <summary>
/// Writes the HeaderData2 fields through HeaderWriter3 first, then appends kbr directly after them.
/// </summary>
internal sealed class EntrySerializer2 : PixelWriterBase

{

    public EntrySerializer2() { }



    internal override void Write(System.IO.BinaryWriter writer, Record4 record)

    {

        HeaderData2 header = (HeaderData2)record;

        new HeaderWriter3().Write(writer, header);

        writer.Write(header.kbr());

    }

}
