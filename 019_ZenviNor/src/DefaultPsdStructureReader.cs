/*
 * Supplies the concrete hooks PsdStructureReader needs: it accepts one fixed signature/key pair,
 * builds records only for the FirstMode kind as RawDataChunk, and wraps record arrays (or null,
 * for an empty section) in PrimaryTagProvider groups.
 */
using System;

[StringValue]
internal sealed class DefaultPsdStructureReader : PsdStructureReader
{
    internal override bool CheckTag(int signature, int key)
    {
      int num = signature;
      // Both header words must equal their fixed constants, or Probe reports false.
      if (num != 943868237 || 1819175731 != key)
        return false;
      return true;
    }

    internal override ResourceBlock2 CreateRecord(
      OutputMode kind,
      int version,
      Guid id,
      string name,
      string type,
      string creator)
    {
      // Any other kind throws here, during ReadRecordHeader, before ReadRecord reaches its
      // kind-specific branches.
      if (kind != OutputMode.FirstMode)
        throw new FormatException(ResourceStrings2.GetString(-923785601));
      return new RawDataChunk(version, id, name, type, creator);
    }

    internal override ResourceList CreateEmptyGroup() => new PrimaryTagProvider((ResourceBlock2[]) null);

    internal override ResourceList CreateGroup(ResourceBlock2[] records)
    {
      return new PrimaryTagProvider(records);
    }
}
