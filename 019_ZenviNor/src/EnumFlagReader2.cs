/// <summary>
/// Reads one 16-bit code and replaces the record with a ValueHolder11 that carries the code as an
/// EntityCodeKind.
/// </summary>
internal sealed class EnumFlagReader2 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, global::System.IO.BinaryReader reader)
    {
        ValueHolder11 holder = new ValueHolder11(record);
        ushort code = reader.ReadUInt16();
        // Undefined codes return false before record is reassigned, so the caller keeps its
        // original record.
        if (global::System.Enum.IsDefined(typeof(EntityCodeKind), code))
            holder.SetValue((EntityCodeKind)code);
        else
            return false;
        record = holder;
        return true;
    }
}
