/*
 * Classifies short codes and turns item sequences into record lists. ConvertAll encodes each item
 * in order with RecordCodec.Encode, and ExcludeDataCodes keeps, in order, only the records whose
 * Code() is not a data code.
 */
#nullable disable
#pragma warning disable

using System;
using System.Collections.Generic;

internal static class CodeFilters
{
    public static bool IsDataCode(short code)
    {
        // Data codes are 2000 through 2997 plus 2999, so 2998 and 1999 both return false.
        return (code >= 2000 && code <= 2997) || code == 2999;
    }

    public static bool IsTerminatorCode(short marker)
    {
        return marker == 2999;
    }

    public static List<EncodedRecord> ConvertAll(IEnumerable<ContentItem> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852230));
        }

        List<EncodedRecord> result = new List<EncodedRecord>();
        foreach (ContentItem item in items)
        {
            result.Add(RecordCodec.Encode(item));
        }

        return result;
    }

    public static List<EncodedRecord> ExcludeDataCodes(IEnumerable<EncodedRecord> records)
    {
        if (records == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852223));
        }

        List<EncodedRecord> series = new List<EncodedRecord>();

        foreach (EncodedRecord record in records)
        {
            // Since 2999 is also the terminator code, terminator records are dropped here too.
            if (!CodeFilters.IsDataCode(record.Code()))
            {
                series.Add(record);
            }
        }

        return series;
    }
}
