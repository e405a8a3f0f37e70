using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Special kind of reader that reads rows and columns from a table stored inside container.
    /// This class gives you a way to filter data by columns.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class DbTableReader : IDisposable
	{
		private readonly bool _evaluate;
		private int _recordNo;
		private DbCommand _command;
		private DbDataReader _reader;
		private IList<string> _columns;
		private IList<string> _columnsFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="DbTableReader"/> class.
		/// </summary>
		/// <param name="connection">The <see cref="DbConnection"/> instance.</param>
		/// <param name="tableName">Name of the table to read.</param>
		public DbTableReader(DbConnection connection, string tableName)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			if (string.IsNullOrEmpty(tableName))
				throw new ArgumentException("Null or empty text");
			if (connection.State == System.Data.ConnectionState.Closed)
				connection.Open();
			_command = connection.CreateCommand();
			// The table name is quoted for the provider where possible to allow spaces or reserved
			// words.
			_command.CommandText = "SELECT * FROM " + QuoteTableName(connection, tableName);
			_evaluate = TrialHelper.CheckForTrial();
		}

		/// <summary>
		/// Gets list of all column names in this table or empty list if column names can't be read.
		/// </summary>
		public IList<string> Columns
		{
			get
			{
				EnsureReader();
				return _columns;
			}
		}
	
		/// <summary>
		/// Gets or sets the filter for columns those should be returned by values of this
		/// table.
		/// </summary>
		/// <value>The columns filter.</value>
		public IList<string> ColumnsFilter
		{
			get { return _columnsFilter; }
			set
			{
				if (value == null)
				{
					_columnsFilter = null;
					return;
				}
				// The filter is copied and upper-cased to match Columns, which are stored
				// upper-cased; null names become empty.
				string[] filter = new string[value.Count];
				for (int i = 0; i < filter.Length; i++)
				{
					filter[i] = value[i] == null ? string.Empty : value[i].ToUpperInvariant();
				}
				_columnsFilter = new ReadOnlyCollection<string>(filter);
			}
		}

		/// <summary>
		/// Returns list of values for current row in reader.
		/// </summary>
		public string[] Read()
		{
			EnsureReader();
			// Counts every call, including the one that hits the end of the data.
			_recordNo++;
			if (!_reader.Read()) return null;
			int colCount = _reader.FieldCount;
			bool hasFilter = ColumnsFilter != null;
			string[] values = new string[hasFilter ? ColumnsFilter.Count : colCount];
			// Past row 20 in limited mode, row 21 is filled with the limit notice and later rows
			// come back as the end of data.
			if (UseTrialLimits(values))
			{
				return values[0] == null ? null : values;
			}
			for (int i = 0; i < values.Length; i++)
			{
				// A filtered name not in the table gives -1, and that cell becomes null.
				int c = hasFilter ? Columns.IndexOf(ColumnsFilter[i]) : i;
				values[i] = GetItemText(c);
			}
			return values;
		}
  
		/// <summary>
		/// Reads single record from table text - all values are joint with tabulations and returned as a single line.
		/// </summary>
		/// <returns><see cref="String"/> with line read or null if it is the end of table reached.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Evaluation restrictions")]
		public string ReadLine()
		{
			EnsureReader();
			// From row 21 in limited mode, only the first value, the notice, is returned as the
			// line.
			if (!_evaluate && _recordNo >= 20)
			{
				string[] values = Read();
				return values == null ? null : values[0];
			}
			return GetReadedLine(Read());
		}

		/// <summary>
		/// Quotes the table name with the provider's identifier quoting when it is available.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>Table name to use in the command text.</returns>
		private static string QuoteTableName(DbConnection connection, string tableName)
		{
			try
			{
				// Any of these failures falls back to the raw table name.
				DbProviderFactory factory = DbProviderFactories.GetFactory(connection);
				DbCommandBuilder builder = factory == null ? null : factory.CreateCommandBuilder();
				if (builder != null)
				{
					using (builder)
					{
						return builder.QuoteIdentifier(tableName);
					}
				}
			}
			catch (NotSupportedException)
			{
			}
			catch (InvalidOperationException)
			{
			}
			catch (ArgumentException)
			{
			}
			return tableName;
		}

		/// <summary>
		/// Gets the readed line from single line representation.
		/// </summary>
		/// <param name="values">The code.</param>
		/// <returns></returns>
		private static string GetReadedLine(string[] values)
		{
			return values == null ? null : string.Join("\t", values);
		}
		/// <summary>
		/// Gets the item text.
		/// </summary>
		/// <param name="colNumber">The col number.</param>
		/// <returns></returns>
		private string GetItemText(int colNumber)
		{
			// -1 marks a filter column that is missing from the table.
			if (colNumber == -1)
			{
				return null;
			}
			string text = Convert.ToString(_reader.GetValue(colNumber));
			// Quotes are doubled and a value holding a tab, a quote or a line break is wrapped in
			// quotes, so "a\tb" becomes "\"a\tb\"" and stays one field.
			bool quote = text.IndexOfAny(new[] { '"', '\t', '\r', '\n' }) >= 0;
			if (text.Contains("\""))
			{
				text = text.Replace("\"", "\"\"");
			}
			if (quote)
			{
				return "\"" + text + "\"";
			}
			return text;
		}

		/// <summary>
		/// Esures the data reader is ready for reading.
		/// </summary>
		private void EnsureReader()
		{
			if (_command == null)
				throw new GalnoRasParserException("Object is disposed");
			if (_reader == null)
			{
				_recordNo = 0;
				// The query runs on the first read or Columns access, not in the constructor.
				_reader = _command.ExecuteReader();
				List<string> columns = new List<string>();
				for (int i = 0; i < _reader.FieldCount; i++)
				{
					columns.Add(_reader.GetName(i).ToUpperInvariant());
				}
				_columns = new ReadOnlyCollection<string>(columns);
				return;
			}
		}
		/// <summary>
		/// Checks whether trial limits required.
		/// </summary>
		/// <param name="values">Values readed.</param>
		/// <returns><c>true</c> if evaluation mode and trial restrictions apply.</returns>
		private bool UseTrialLimits(string[] values)
		{
			if (!_evaluate && _recordNo > 20)
			{
				// Only row 21 gets the notice; values for later rows stay null, which Read treats
				// as the end.
				if (_recordNo == 21)
				{
					for (int i = 0; i < values.Length;i++)
						values[i] = TextHelper.TRIAL_DESCRIPTION;
				}
				return true;
			}
			return false;
		}
		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			if (_reader != null)
			{
				_reader.Close();
				_reader = null;
			}
			if (_command != null)
			{
				_command.Dispose();
				_command = null;
			}
		}
		#endregion
	}
}
