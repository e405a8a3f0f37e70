/// <summary>
/// Writes a SectionRecord: the common header, then d() and v(), then an optional payload at an
/// offset, then StreamUtil.d with 4, and finally c().
/// </summary>
internal sealed class SectionWriter : MetaWriterBase
{
    public SectionWriter() { }

    internal override bool WriteRecord(FileHeader3 header, System.IO.BinaryWriter writer)
    {
        // The start position is kept because v() is added to it to find where the payload goes.
        long start = writer.BaseStream.Position;
        MetaWriterBase.d(header, writer);

        SectionRecord section = (SectionRecord)header;
        writer.Write(section.d());
        writer.Write(section.v());
        // The payload is written only when d() is positive.
        if (section.d() > 0)
        {
            writer.BaseStream.Seek(start + section.v(), System.IO.SeekOrigin.Begin);
            PayloadWriter.d(writer, section.iik());
        }
        StreamUtil.d(writer.BaseStream, 4);
        writer.Write(section.c());
        return true;
    }
}
