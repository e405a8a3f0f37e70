/// <summary>
/// Reads a length-prefixed record of tagged fields into three unsigned indexes, two flags and a
/// nested ProtocolHeader. ReadFrom loops over tags: field numbers 1 to 6 fill the matching member,
/// field number 0 ends the record and returns the block, and any other number is skipped by its
/// wire type. A repeated field keeps its last value, and fields never seen stay zero, false or
/// null.
/// </summary>
internal sealed class PropertyBlock
{
    internal uint FirstIndex;

    internal uint SecondIndex;

    internal uint ThirdIndex;

    internal bool IsActive;

    internal bool IsLocked;

    internal ProtocolHeader Header;

    internal static PropertyBlock ReadFrom(ByteReader2 reader)
    {
        PropertyBlock block = new PropertyBlock();
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                case 0:
                    return block;
                case 1:
                    block.FirstIndex = reader.ReadVarUInt32();
                    break;
                case 2:
                    block.SecondIndex = reader.ReadVarUInt32();
                    break;
                case 3:
                    block.ThirdIndex = reader.ReadVarUInt32();
                    break;
                case 4:
                    block.IsActive = reader.ReadBool();
                    break;
                case 5:
                    block.IsLocked = reader.ReadBool();
                    break;
                case 6:
                    block.Header = ProtocolHeader.Read(reader);
                    break;
                default:
                    reader.SkipField(token.wireType);
                    break;
            }
        }
    }
}
