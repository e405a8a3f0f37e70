/// <summary>
/// Fills a RecordEntry2 by reading six consecutive UInt16 values from the context's active writer
/// into fields one to six, in that order. WriteWithHeader reads only when fragment is 1 and ignores
/// index. WriteWithTag reads nothing and stores the record in the buffer's entry table under the
/// code.
/// </summary>
internal sealed class FieldRecordReader : CmxRecordReader2, IRecordWriter<RecordEntry2>
{
  public void Write(NestedStreamContext criteria, RecordEntry2 source)
  {
    ReadFields(criteria, source);
  }

  public void WriteWithHeader(NestedStreamContext criteria, RecordEntry2 source, byte fragment, int index)
  {
    if (fragment != 1)
      return;
    ReadFields(criteria, source);
  }

  public void WriteWithTag(NestedStreamContext criteria, RecordEntry2 source, ushort code)
  {
    criteria.GetBuffer().GetEntries()[code] = source;
  }

  private void ReadFields(NestedStreamContext context, RecordEntry2 record)
  {
    record.SetField1(context.GetActiveWriter().ReadUInt16());
    record.SetField2(context.GetActiveWriter().ReadUInt16());
    record.SetField3(context.GetActiveWriter().ReadUInt16());
    record.SetField4(context.GetActiveWriter().ReadUInt16());
    record.SetField5(context.GetActiveWriter().ReadUInt16());
    record.SetField6(context.GetActiveWriter().ReadUInt16());
  }
}
