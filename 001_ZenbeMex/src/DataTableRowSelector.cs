/*
 * Turns optional start and end record numbers into calls on RowIndexSet and returns the table that
 * set builds. int.MinValue marks a bound as not given, and each combination of given bounds goes
 * to its own helper. Negative numbers count back from GetRecordCount, and 16 splits the negative
 * cases into separate paths. RowIndexSet wraps the source table and keeps a list of selected
 * record ids.
 */
using System.Collections.Generic;

/// <summary>
/// Selects rows of a database field table by start and end record numbers.
/// </summary>
internal static partial class DataTableRowSelector
{
    internal static ZenbeMex.Fields.FieldDatabaseDataTable FilterRows(ZenbeMex.Fields.FieldDatabaseDataTable dataTable, int startRecord, int endRecord)
    {
        RowIndexSet collector = new RowIndexSet(dataTable);

        // If both bounds are missing, FetchRecords() is called; if only the end is given, it goes
        // to the one-argument ParseInvertedRecordRange; if only the start is given, it goes to
        // SelectFromStartRecord.
        if (startRecord == int.MinValue && endRecord == int.MinValue)
            collector.FetchRecords();
        else if (startRecord == int.MinValue)
            ParseInvertedRecordRange(collector, endRecord);
        else if (endRecord == int.MinValue)
            SelectFromStartRecord(collector, startRecord);
        else
            SelectRecordRange(collector, startRecord, endRecord);

        return collector.GetResultTable();
    }

    private static void SelectRecordRange(RowIndexSet rows, int startRecord, int endRecord)
    {
        // Both positive: the smaller bound goes first, so (7, 3) adds the range 3 to 7.
        if (startRecord > 0 && endRecord > 0)
        {
            if (startRecord < endRecord)
                rows.AddRecordRange(startRecord, endRecord);
            else
                rows.AddRecordRange(endRecord, startRecord);
            return;
        }

        // A zero start adds nothing, whatever the end is.
        if (startRecord == 0)
            return;

        if (endRecord == 0)
        {
            if (startRecord > 0)
            {
                rows.AddEmptyRecord();
                rows.FetchRecords(startRecord);
            }
            else if (startRecord == -1)
            {
                rows.AddRecord();
            }
            else
            {
                rows.AddEmptyRecord();
                rows.FetchRecords();
            }
            return;
        }

        // From here both bounds are non-zero and at least one is negative.
        if (startRecord > 0)
        {
            rows.AddRecordsFrom(startRecord);
        }
        else if (endRecord > 0)
        {
            if (startRecord == -1)
                rows.FetchRecords(endRecord);
            else
                rows.AddRecordsFrom(endRecord);
        }
        else
        {
            ParseInvertedRecordRange(rows, startRecord, endRecord);
        }
    }

    private static void ParseInvertedRecordRange(RowIndexSet rows, int startRecord, int endRecord)
    {
        startRecord = -startRecord;
        endRecord = -endRecord;
        if (startRecord == 1)
        {
            rows.FetchRecords();
            return;
        }

        // Example with 10 records and bounds -3 and -1: startRecord is 3 and count is 4, so
        // indexes 7 to 10 are added, each clamped to at least 1, before FetchRecords().
        if (startRecord < 16 && endRecord == 1)
        {
            for (int count = startRecord + 1, i = 0; i < count; i++)
            {
                int index = rows.GetRecordCount() - count + 1 + i;
                if (index < 1)
                    index = 1;
                rows.AddRecord(index);
            }

            rows.FetchRecords();
            return;
        }

        if (startRecord < 16 && endRecord < 16)
        {
            ParseMirroredRange(rows, startRecord, endRecord);
            return;
        }

        // The case where both are below 16 was handled above, so here one bound is exactly 16 and
        // the other at most 16; only an empty record is added.
        if (startRecord <= 16 && endRecord <= 16)
        {
            rows.AddEmptyRecord();
            return;
        }

        // At least one bound now exceeds 16; if only one does, the one-argument ParseMirroredRange
        // gets that bound.
        if (startRecord > 16 && endRecord > 16)
            ParseMirroredRange(rows, startRecord, endRecord);
        else if (startRecord > 16)
            ParseMirroredRange(rows, startRecord);
        else
            ParseMirroredRange(rows, endRecord);
    }

    private static void ParseMirroredRange(RowIndexSet rows, int startRecord, int endRecord)
    {
        int first, last;

        // Indexes run from count minus the larger bound to count minus the smaller one, so 20
        // records with bounds 5 and 2 add 15 to 18.
        if (startRecord < endRecord)
        {
            first = rows.GetRecordCount() - endRecord;
            last = rows.GetRecordCount() - startRecord;
        }
        else
        {
            first = rows.GetRecordCount() - startRecord;
            last = rows.GetRecordCount() - endRecord;
        }

        int count = last - first + 1;
        for (int i = 0; i < count; i++)
        {
            int index = first + i;
            if (index < 1)
                index = 1;
            rows.AddRecord(index);
        }
    }

    private static void SelectFromStartRecord(RowIndexSet rows, int startRecord)
    {
        // A zero start adds nothing.
        if (startRecord == -1)
            rows.FetchRecords();
        else if (startRecord < -1)
            ParseMirroredRange(rows, -startRecord);
        else if (startRecord > 0)
            rows.AddRecordsFrom(startRecord);
    }

    private static void ParseInvertedRecordRange(RowIndexSet rows, int endRecord)
    {
        // With only an end given, a negative end calls FetchRecords(), zero adds an empty record
        // and then AddRecord(), and a positive end adds 1 through that end.
        if (endRecord < 0)
        {
            rows.FetchRecords();
        }
        else if (endRecord == 0)
        {
            rows.AddEmptyRecord();
            rows.AddRecord();
        }
        else
        {
            rows.AddRecordRange(1, endRecord);
        }
    }

    private static void ParseMirroredRange(RowIndexSet rows, int startRecord)
    {
        // Adds startRecord - 16 indexes starting at GetRecordCount() - startRecord, so 30 records
        // and 20 add 10 to 13. A bound of 16 or less adds none, leaving only the empty record.
        for (int count = startRecord - 16, i = 0; i < count; i++)
        {
            int index = rows.GetRecordCount() - startRecord + i;
            if (index < 1)
                index = 1;
            rows.AddRecord(index);
        }

        rows.AddEmptyRecord();
    }

    private sealed partial class RowIndexSet
    {
        private readonly List<int> mSelectedRecordIds;
        private readonly ZenbeMex.Fields.FieldDatabaseDataTable mDataTable;

        internal RowIndexSet(ZenbeMex.Fields.FieldDatabaseDataTable dataTable)
        {
            mDataTable = dataTable;
            mSelectedRecordIds = new List<int>(mDataTable.Rows.Count);
        }
    }
}
