using System.IO;

/// <summary>
/// Reads a sized entry and checks the size that was read.
/// </summary>
internal sealed class GroupEntryReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader dataReader)
    {
        ReferenceRecord2 boundaries = new ReferenceRecord2();
        // The leading int32 is the declared byte size of the payload that follows.
        boundaries.SetIndex(dataReader.ReadInt32());

        long firstDataPosition = dataReader.BaseStream.Position;
        {
            boundaries.SetReference((LineCapRecord)(object)new CustomLineCapReader().ReadPayload(dataReader));
            // Measured from just after the size field, so the field itself is excluded. A mismatch
            // throws CorruptDataException.
            int readedSize = (int)(dataReader.BaseStream.Position - firstDataPosition);
            // check readed size
            if (boundaries.GetIndex() != readedSize)
                throw new CorruptDataException(ResourceStrings2.GetString(-923685958));
        }

        return boundaries;
    }
}
