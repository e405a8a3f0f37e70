/*
 * Returns twice a record's offset as a long, throwing for a null record.
 */
using System;

/// <internal/>
internal static class SizeCalculator4
{
    /// <internal/>
    public static long GetDoubleLength(PositionedRecord record)
    {
        if (record == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923761209));
        }

        return record.GetOffset() * 2L;
    }
}
