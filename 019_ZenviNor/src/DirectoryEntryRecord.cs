using System.Collections.Generic;

internal sealed class DirectoryEntryRecord : RecordBase4
{
    private ElementHolder2 streamEntry;

    public override IList<IBinaryRecord> AsList()
    {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(94);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(streamEntry, writer);
        writer.WriteByte(94);
    }

    protected internal override void WriteValue(ElementHolder2 element)
    {
        if (element.GetPayload() == PrintCommand.StreamName)
        {
            streamEntry = element;
        }
    }

    public ElementHolder2 GetStreamEntry()
    {
        return streamEntry;
    }

    public void SetStreamEntry(ElementHolder2 value)
    {
        streamEntry = value;
    }
}
