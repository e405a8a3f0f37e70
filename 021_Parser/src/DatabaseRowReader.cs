/*
 * Reads a list of database tables as text lines, one line per LoadNext call. For each table it
 * queues a blank separator line (except before the first table), the table name and the
 * space-joined column names, then one space-joined line per row. LoadNext always drains that queue
 * before reading another row or opening the next table. One command is created lazily and reused
 * for every table, and only one data reader is open at a time.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

internal sealed class DatabaseRowReader : LineTextReader
{
    private readonly List<string> tableNames;

    private readonly Queue<string> lines;

    private readonly IntRangeEnumerator tableRange;

    private readonly bool keepConnectionOpen;

    private DbConnection connection;

    private DbCommand command;

    private DbDataReader reader;

    public DatabaseRowReader(DbConnection connection, IList<string> tableNames, bool keepConnectionOpen)
    {
        this.connection = connection;
        // The names are copied, so later changes to the caller's list do not change which tables
        // are read.
        this.tableNames = new List<string>(tableNames);
        this.keepConnectionOpen = keepConnectionOpen;
        lines = new Queue<string>();
        tableRange = new IntRangeEnumerator(0, this.tableNames.Count - 1);
    }

    protected override void Dispose(bool disposing)
    {
        if (reader != null)
        {
            reader.Close();
            reader = null;
        }

        if (command != null)
        {
            command.Dispose();
            command = null;
        }

        // The connection is disposed only when the caller did not ask to keep it open; the field
        // is cleared either way.
        if (connection != null && !keepConnectionOpen)
        {
            connection.Dispose();
        }

        connection = null;
        base.Dispose(disposing);
    }

    protected override bool LoadNext()
    {
        if (DequeueLine())
        {
            return true;
        }

        // With no open reader, move to the next table index; once the last table is done, the
        // output ends.
        if (reader == null && !tableRange.MoveNext())
        {
            return false;
        }

        if (reader == null)
        {
            reader = OpenTableReader();
            EnqueueHeader();
        }

        // An exhausted reader is closed and the call recurses. The header was queued before Read,
        // so an empty table still yields its name and its column line.
        if (!reader.Read())
        {
            reader.Close();
            reader = null;
            return LoadNext();
        }

        EnqueueRow();
        return DequeueLine();
    }

    private DbDataReader OpenTableReader()
    {
        if (command == null)
        {
            command = connection.CreateCommand();
        }

        // The query text is a resource string followed directly by the table name.
        command.CommandText = ResourceStrings.GetString(844097920) + tableNames[tableRange.Current.Value];
        return command.ExecuteReader();
    }

    private bool DequeueLine()
    {
        if (lines.Count > 0)
        {
            Initialize(lines.Dequeue());
            return true;
        }

        return false;
    }

    private void EnqueueRow()
    {
        StringBuilder row = new StringBuilder();
        for (int field = 0; field < reader.FieldCount; field++)
        {
            if (field > 0)
            {
                row.Append(' ');
            }

            row.Append(Convert.ToString(reader.GetValue(field)));
        }

        lines.Enqueue(row.ToString());
    }

    private void EnqueueHeader()
    {
        if (tableRange.Current > tableRange.GetStart())
        {
            lines.Enqueue(string.Empty);
        }

        lines.Enqueue(tableNames[tableRange.Current.Value]);
        StringBuilder header = new StringBuilder();
        int field = 0;
        while (field < reader.FieldCount)
        {
            if (header.Length > 0)
            {
                header.Append(' ');
            }

            header.Append(reader.GetName(field));
            field++;
        }

        lines.Enqueue(header.ToString());
    }
}
