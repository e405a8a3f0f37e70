/// <summary>
/// Casts to PageHeader2 and writes ixb as a 4-byte float only when WUfiFv() is positive; otherwise
/// nothing is written.
/// </summary>
internal sealed class HeaderWriter5 : ReaderBase

{

    public HeaderWriter5() { }



    internal override void Write(EmfPlusRecord record, System.IO.Stream stream)

    {

        PageHeader2 header = (PageHeader2)record;

        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

        if (header.WUfiFv() > 0)

        {

            writer.Write((float)header.ixb());

        }

    }

}
