/*
 * Builds resource records for one tag pair: CheckTag matches two fixed integers, CreateRecord
 * makes raw data chunks only in FirstMode, and the group methods wrap record arrays in an
 * ItemCollection11.
 */
using System;

[StringValue]
internal sealed class RecordFactory2 : PsdStructureReader
{
  internal override bool CheckTag(int first, int second)
  {
    return first == 943868237 && 1819175730 == second;
  }

  internal override ResourceBlock2 CreateRecord(OutputMode mode, int id, Guid guid, string first, string second, string third)
  {
    // Any other mode throws FormatException before a record is made.
    if (mode != OutputMode.FirstMode)
      throw new FormatException(ResourceStrings2.GetString(-923785543));
    return (ResourceBlock2) new RawDataChunk(id, guid, first, second, third);
  }

  internal override ResourceList CreateEmptyGroup()
  {
    return (ResourceList) new ItemCollection11((ResourceBlock2[]) null);
  }

  internal override ResourceList CreateGroup(ResourceBlock2[] lines)
  {
    return (ResourceList) new ItemCollection11(lines);
  }
}
