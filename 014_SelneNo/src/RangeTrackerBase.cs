/// <summary>
/// Record base that sets its size from a span and checks each item's major number against a count.
/// </summary>
internal abstract class RangeTrackerBase : RecordBase {
    internal RangeTrackerBase() : base(0L)
    {
    }

    internal void AssignSpan(long offset, long length, BigEndianReader5 reader)
    {
        if (length == 0L)
        {
            throw new PipelineException(StringTable.GetString(1522870468));
        }

        // An offset of 100 and length of 20 give a size of 120; the sum is cast to uint before
        // ReadBody runs.
        size = (uint)(offset + length);
        ReadBody(reader);
    }

    internal static void ValidateItems(System.Collections.Generic.List<VersionInfo> items, int count)
    {
        foreach (VersionInfo item in items)
        {
            // Each major must be below count, so count 3 allows 0 to 2; an empty list passes.
            if (item.GetMajor() > count - 1)
            {
                throw new PipelineException(StringTable.GetString(1522870058));
            }
        }
    }
}
