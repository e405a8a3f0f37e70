/*
 * Loads delimited text from a file path or a caller's stream into a DataTable of string columns,
 * which Value returns. LoadTable opens the file when no stream is given. LoadDataSet wraps the
 * stream in a bwh reader configured from the options, names the columns from the header row or
 * with numbered defaults, then fills the rows, storing empty cells as DBNull. A stream the caller
 * supplies is left open, while a file stream opened here is closed. Reader errors of type mig are
 * rethrown as InvalidOperationException.
 */
using System.Data;

internal sealed class CsvTableSource : IValueProvider
{
	private readonly DataTable table;

	public CsvTableSource(string path, xdi options)
	{
		table = LoadTable(path, null, options);
	}

	public CsvTableSource(System.IO.Stream stream, xdi options)
	{
		table = LoadTable(null, stream, options);
	}

	public object Value()
	{
		return table;
	}

	private static DataTable LoadTable(string path, System.IO.Stream source, xdi options)
	{
		System.IO.Stream stream = source ?? System.IO.File.OpenRead(path);
		// stream == source is true only for a caller's stream, so leaveOpen keeps the caller's
		// stream open and closes a file opened here; Tables[0] is the single table that
		// CreateTable adds.
		return LoadDataSet(stream, stream == source, options).Tables[0];
	}

	private static DataSet LoadDataSet(System.IO.Stream stream, bool leaveOpen, xdi options)
	{
		DataSet dataSet = new DataSet();
		bwh reader;
		System.IO.StreamReader streamReader = new System.IO.StreamReader(stream);
		try
		{
			reader = new bwh(streamReader, options.eypl(), options.eypm(), options.eypn(), options.eypn(), options.eypo(), true);
			try
			{
				DataTable dataTable = CreateTable(dataSet, reader);
				FillRows(reader, dataTable);
			}
			catch (mig ex)
			{
				// The mig message is appended to a fixed prefix, and the original is kept as the
				// inner exception.
				throw new System.InvalidOperationException(StringTable.cgza(1247197341) + ex.Message, ex);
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
		ena.azpj(dataSet);
		return dataSet;
	}

	private static DataTable CreateTable(DataSet dataSet, bwh reader)
	{
		DataTable dataTable = dataSet.Tables.Add(StringTable.cgza(1247197283));
		// Header names are taken from the reader only when amun reports a header row; otherwise
		// every column gets a generated name.
		string[] headers = (reader.amun() ? reader.amuw() : null);
		int number = 1;
		for (int i = 0; i < reader.amuu(); i++)
		{
			string text;
			// When headers is null or dwlf rejects a header, a formatted name with its own counter
			// is used, so headers "A", "", "C" give the second column number 1, provided dwlf
			// rejects the empty one.
			if (headers != null && StringHelper.dwlf(headers[i]))
			{
				text = headers[i];
			}
			else
			{
				text = string.Format(StringTable.cgza(1247197279), number);
				number++;
			}
			DataColumn column = new DataColumn(text, typeof(string));
			dataTable.Columns.Add(column);
		}
		return dataTable;
	}

	private static void FillRows(bwh reader, DataTable dataTable)
	{
		while (reader.amvb())
		{
			DataRow dataRow = dataTable.NewRow();
			for (int i = 0; i < dataTable.Columns.Count; i++)
			{
				// Cells are read by column index up to the table's column count; null or empty
				// text is stored as DBNull rather than as an empty string.
				string text = reader[i];
				if (!string.IsNullOrEmpty(text))
				{
					dataRow[i] = text;
				}
				else
				{
					dataRow[i] = System.DBNull.Value;
				}
			}
			dataTable.Rows.Add(dataRow);
		}
	}
}
