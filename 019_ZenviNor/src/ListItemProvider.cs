/*
 * Record for marker byte 178: it expands to a single ClosePathOp, names itself by the hex form of
 * that marker, writes only the marker byte and has no value payload.
 */
using System.Collections.Generic;

/// <summary>
/// Record that yields a single close-path operation.
/// </summary>
internal sealed class ListItemProvider : RecordBase4
{
    public override IList<IBinaryRecord> AsList()
    {
        List<IBinaryRecord> records = new List<IBinaryRecord>();
        records.Add(new ClosePathOp());
        return records;
    }

    public override string GetName()
    {
        return ToHexString(178);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(178);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }
}
