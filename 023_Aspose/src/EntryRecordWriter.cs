/// <summary>
/// Runs a base-class helper, writes one value from the EntryDetails cast, returns true.
/// </summary>
internal sealed class EntryRecordWriter : EntryWriterBase
{
public EntryRecordWriter()
{
}

internal override bool WriteEntry(ReadContext ch, System.IO.BinaryWriter stream)
{
EntryWriterBase.d(ch,stream);
EntryDetails details=(EntryDetails)ch;
stream.Write(details.d()); 
return true;
}
}
