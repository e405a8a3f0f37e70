using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;

/// <summary>
/// Reads rows of database tables as text lines that consist of the space-separated field values.
/// </summary>
internal class TableRowReader : LineTextReader
{
    /// <summary>
    /// Names of the tables to read
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> m_tableNames;

    /// <summary>
    /// Queue of text lines waiting to be returned
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Queue<string> m_lines;

    /// <summary>
    /// Enumerator over the table indexes
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntRangeEnumerator m_tableIndexes;

    /// <summary>
    /// Database connection
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DbConnection m_connection;

    /// <summary>
    /// Flag that keeps the connection open on dispose
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool m_leaveOpen;

    /// <summary>
    /// Reference to Database Command Object for Query Execution
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DbCommand m_command;

    /// <summary>
    /// Reference to the Data Reader for Fetching Rows
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DbDataReader m_reader;

    /// <summary>
    /// Initializes a new instance of the <see cref="TableRowReader" /> class.
    /// </summary>
    /// <param name="connection">The database connection.</param>
    /// <param name="tableNames">The argument of SELECT * FROM operator that selects rows from a single table.</param>
    /// <param name="leaveOpen">if set to <c>true</c> then connection is left open when the instance is disposed.</param>
    public TableRowReader(DbConnection connection, IList<string> tableNames, bool leaveOpen)
    {
        this.m_connection = connection;
        this.m_tableNames = new List<string>((IEnumerable<string>)tableNames);
        this.m_leaveOpen = leaveOpen;
        this.m_lines = new Queue<string>();
        this.m_tableIndexes = new IntRangeEnumerator(0, this.m_tableNames.Count - 1);
    }

    /// <summary>
    /// Disposes the instance and closes inner data reader.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (this.m_reader != null)
        {
            this.m_reader.Close();
            this.m_reader = null;
        }

        if (this.m_command != null)
        {
            this.m_command.Dispose();
            this.m_command = null;
        }

        if (this.m_connection != null && !this.m_leaveOpen)
        {
            this.m_connection.Dispose();
        }

        this.m_connection = null;

        base.Dispose(disposing);
    }

    /// <summary>
    /// Reads the next string row from the database.
    /// </summary>
    /// <returns><c>true</c> on success, <c>false</c> when there are no data anymore.</returns>
    protected override bool TryAdvance()
    {
        if (this.DequeueLine())
        {
            return true;
        }

        if (this.m_reader == null && !this.m_tableIndexes.MoveNext())
        {
            return false;
        }

        if (this.m_reader == null)
        {
            this.m_reader = this.OpenReader();
            this.EnqueueHeader();
        }

        if (this.m_reader.Read())
        {
            this.EnqueueRow();
            return this.DequeueLine();
        }

        else
        {
            this.m_reader.Close();
            this.m_reader = null;

            return this.TryAdvance();
        }
    }

    /// <summary>
    /// Selects all rows of the current table.
    /// </summary>
    private DbDataReader OpenReader()
    {
        if (this.m_command == null)
        {
            this.m_command = this.m_connection.CreateCommand();
        }

        this.m_command.CommandText = "select * from " + this.m_tableNames[this.m_tableIndexes.Current.Value];

        return this.m_command.ExecuteReader();
    }

    /// <summary>
    /// Sets the next queued line as the current text.
    /// </summary>
    private bool DequeueLine()
    {
        if (this.m_lines.Count > 0)
        {
            SetText(this.m_lines.Dequeue());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inserts the field values of the current row to the output queue.
    /// </summary>
    private void EnqueueRow()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < this.m_reader.FieldCount; i++)
        {
            if (i > 0)
            {
                sb.Append(' ');
            }

            sb.Append(Convert.ToString(this.m_reader.GetValue(i)));
        }

        this.m_lines.Enqueue(sb.ToString());
    }

    /// <summary>
    /// Inserts table structure (column names) to the output queue.
    /// </summary>
    private void EnqueueHeader()
    {
        if (this.m_tableIndexes.Current > this.m_tableIndexes.GetStart())
        {
            this.m_lines.Enqueue(string.Empty);
        }

        this.m_lines.Enqueue(this.m_tableNames[this.m_tableIndexes.Current.Value]);

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < this.m_reader.FieldCount; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }

            sb.Append(this.m_reader.GetName(i));
        }

        this.m_lines.Enqueue(sb.ToString());
    }
}
