/// <summary>
/// Reads either one entity record or an array of them from a binary stream, creating each entity
/// through SerializerFactory. RecordContext holds index, type and length values shared with every
/// serializer that the reader creates. Here, only the record index is set, from the value of a
/// single Primary record. ReadEntities decodes a 16-bit header: the low byte gives the type, and
/// bits 0x1000 and 0x2000 mark an array or an extended record. A second 16-bit word is then
/// skipped.
/// </summary>
internal sealed class RecordContext
{
    private int recordIndex;

    private RecordTypeCode recordType;

    private uint recordLength;

    [global::System.Runtime.CompilerServices.SpecialName]
    public int GetRecordIndex()
    {
        return recordIndex;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetRecordIndex(int value)
    {
        recordIndex = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public RecordTypeCode GetRecordType()
    {
        return recordType;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetRecordType(RecordTypeCode value)
    {
        recordType = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public uint GetRecordLength()
    {
        return recordLength;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetRecordLength(uint value)
    {
        recordLength = value;
    }
}
/// <summary>
/// A single context instance is reused across calls, so a record index set by one ReadEntities call
/// is visible to serializers created by later calls.
/// </summary>
internal sealed class RecordListReader
{
    private readonly SerializerFactory serializerFactory;

    private readonly RecordContext context = new RecordContext();

    public RecordListReader()
    {
        serializerFactory = new SerializerFactory();
    }

    public global::System.Collections.Generic.List<IConfigurableEntity> ReadEntities(LabelKind kind, System.IO.BinaryReader reader)
    {
        global::System.Collections.Generic.List<IConfigurableEntity> list = new global::System.Collections.Generic.List<IConfigurableEntity>();
        RecordFlag2 flag = RecordFlag2.None;
        ushort header = reader.ReadUInt16();
        OwnerRef2 entityType = (OwnerRef2)(header & 255);
        // 0x1000 is checked first, so it wins when both bits are set; for example, header 0x100C
        // gives type 12 as an array.
        if ((header & 4096) != 0)
        {
            flag = RecordFlag2.Array;
        }
        else if ((header & 8192) != 0)
        {
            flag = RecordFlag2.Extended;
        }

        // With type 12, each array item carries its own 16-bit type word. Its low byte is the item
        // type, and the following word is skipped.
        bool hasItemTypes = (header & 255) == 12;
        reader.ReadUInt16();
        if (flag == RecordFlag2.Array)
        {
            IConfigurableEntity arrayHeader = serializerFactory.CreateSerializer(OwnerRef2.ArrayHeader, context);
            arrayHeader.__n58bdc1ade8140a15f907e032(reader);
            // The item count is the array header's value cast to uint; a count of zero yields an
            // empty list.
            uint count = (uint)arrayHeader.__n0eedc3885a238fdf3f77b451();
            for (int i = 0; i < count; i++)
            {
                OwnerRef2 itemType;
                if (hasItemTypes)
                {
                    itemType = (OwnerRef2)(reader.ReadUInt16() & 255);
                    reader.ReadUInt16();
                }
                else
                {
                    itemType = entityType;
                }

                IConfigurableEntity item = serializerFactory.CreateSerializer(itemType, context);
                item.__n58bdc1ade8140a15f907e032(reader);
                list.Add(item);
            }
        }
        else
        {
            IConfigurableEntity entity = serializerFactory.CreateSerializer(entityType, context);
            entity.__n58bdc1ade8140a15f907e032(reader);
            if (kind == LabelKind.Primary)
            {
                // For Primary records, the entity's value is truncated to 16 bits and
                // sign-extended to become the shared record index; for example, 65535 becomes -1.
                context.SetRecordIndex((short)entity.__n0eedc3885a238fdf3f77b451());
            }

            list.Add(entity);
        }

        return list;
    }
}
