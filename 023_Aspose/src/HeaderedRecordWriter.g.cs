using System.IO;

internal sealed class HeaderedRecordWriter : EntryWriterBase
{
    public HeaderedRecordWriter()
    { }

    internal override bool WriteHeadered(ReadContext context, BinaryWriter writer)
    {
        EntryWriterBase.d(context, writer);
        new HeaderWriter4().Write(writer, ((SourceWrapper2)((object)context)).d());

        return true;
    }
}
