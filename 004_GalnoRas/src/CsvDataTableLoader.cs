/*
 * Reads CSV text from a file path or a caller's stream into one DataTable named "Table", kept
 * inside a DataSet so column types can be converted after loading. LoadTable opens the file when
 * no stream is given. LoadDataSet wraps the stream in a CsvReader. CreateTable adds string
 * columns, and FillTable copies every record. Parse errors surface as InvalidOperationException.
 */
using System;
using System.Data;
using System.IO;

internal sealed class CsvDataTableLoader : DataSourceHandle
{
    private readonly DataTable table;

    public CsvDataTableLoader(string path, CsvOptions options)
    {
        table = LoadTable(path, null, options);
    }

    public CsvDataTableLoader(Stream stream, CsvOptions options)
    {
        table = LoadTable(null, stream, options);
    }

    public object GetResult()
    {
        return this.table;
    }

    private static DataTable LoadTable(string path, Stream stream, CsvOptions options)
    {
        Stream source = stream;
        if (source == null)
        {
            source = File.OpenRead(path);
        }

        // leaveOpen is true only when the caller supplied the stream. A file opened here is
        // therefore closed through the StreamReader, while a caller's stream stays open.
        return LoadDataSet(source, source == stream, options).Tables[0];
    }

    private static DataSet LoadDataSet(Stream stream, bool leaveOpen, CsvOptions options)
    {
        CsvReader reader = null;
        DataSet dataSet = new DataSet();
        StreamReader streamReader = new StreamReader(stream);
        try
        {
            reader = new CsvReader(streamReader, options.ceoe(), options.ceof(), options.ceog(), options.ceog(), options.ceoh(), true);

            try
            {
                DataTable table = CreateTable(dataSet, reader);
                FillTable(reader, table);
            }
            catch (CsvParseException ex)
            {
                // Only CsvParseException is rewrapped, with its message appended to a fixed
                // prefix. Other exceptions pass through unchanged.
                throw new InvalidOperationException("There is an error on parsing the CSV data. " + ex.Message, ex);
            }
            finally
            {
                if (!leaveOpen)
                {
                    reader.Dispose();
                }
            }
        }
        finally
        {
            if (!leaveOpen)
            {
                streamReader.Close();
            }
        }

        // Conversion runs after the readers are released, on columns that are all still typed as
        // string.
        DataSetTypeConverter.ConvertColumnTypes(dataSet);
        return dataSet;
    }

    private static DataTable CreateTable(DataSet dataSet, CsvReader reader)
    {
        DataTable table = dataSet.Tables.Add("Table");
        // Header names are used only when reader.ydu() is true; otherwise every column gets a
        // generated name.
        string[] headers = reader.ydu() ? reader.yec() : null;
        // Counts only unnamed columns. Headers "", "Id", "" become Column1, Id, Column2.
        int unnamedIndex = 1;
        for (int i = 0; i < reader.yeb(); i++)
        {
            string name;
            if (headers != null && TextUtilities.HasText(headers[i]))
            {
                name = headers[i];
            }
            else
            {
                name = string.Format("Column{0}", unnamedIndex);
                unnamedIndex++;
            }

            DataColumn column = new DataColumn(name, typeof(string));
            table.Columns.Add(column);
        }

        return table;
    }

    private static void FillTable(CsvReader reader, DataTable table)
    {
        // Each record fills exactly as many cells as there are columns. Null or empty text is
        // stored as DBNull rather than as an empty string.
        while (reader.yeg())
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                string value = reader[i];
                if (!string.IsNullOrEmpty(value))
                {
                    row[i] = value;
                }
                else
                {
                    row[i] = DBNull.Value;
                }
            }

            table.Rows.Add(row);
        }
    }
}
