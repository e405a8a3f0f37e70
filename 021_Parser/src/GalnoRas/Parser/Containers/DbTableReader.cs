using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Provides API to read data from database table.
    /// </summary>
    public sealed class DbTableReader : IDisposable
    {
        private readonly bool fullAccess;
        /// <summary>
        /// Counts calls to Read since the table was opened; the evaluation limit depends on it.
        /// </summary>
        private int lineCount;
        private DbCommand command;
        private DbDataReader reader;
        private IList<string> columns;
        private IList<string> filter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DbTableReader"/> class.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="tableName">Database table name.</param>
        public DbTableReader(DbConnection connection, string tableName) {
            if (connection == null) {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(tableName)) {
                throw new ArgumentException("Table can't be empty.");
            }

            if (connection.State == System.Data.ConnectionState.Closed) {
                connection.Open();
            }
            // The name must match a schema table, ignoring case, before it is put into the SQL
            // text.
            if (!IsKnownTable(connection, tableName)) {
                throw new ArgumentException("Table is not found.");
            }
            this.command = connection.CreateCommand();
            this.command.CommandText = "SELECT * FROM " + tableName;

            fullAccess = License.Validate();
        }

        /// <summary>
        /// Gets list of column names in the currenct table.
        /// </summary>
        /// <value>Table column names.</value>
        public IList<string> Columns {
            get {
                OpenTable();
                return columns;
            }
        }

        /// <summary>
        /// Gets or sets column names used to filter output.
        /// </summary>
        /// <value>Column filter.</value>
        public IList<string> ColumnsFilter {
            get => filter;
            set {
                if (value == null) {
                    filter = null;
                }
                else {
                    string[] list = new string[value.Count];
                    for (int i = 0; i < list.Length; i++) {
                        // Filter names are upper-cased to match Columns; a null entry becomes
                        // empty and so matches no column.
                        list[i] = (value[i] == null ? string.Empty : value[i].ToUpperInvariant());
                    }
                    filter = new ReadOnlyCollection<string>(list);
                }
            }
        }

        /// <summary>
        /// Reads current row and move cursor to the next row.
        /// </summary>
        /// <returns>Current row or null if there are no more rows.</returns>
        public string[] Read() {
            OpenTable();
            // Counted before the row is read, so the first row is number 1.
            ++lineCount;
            if (reader.Read()) {
                int count = reader.FieldCount;
                bool useFilter = ColumnsFilter != null;
                string[] result = new string[useFilter ? ColumnsFilter.Count : count];

                // Past row 20 without a license, row 21 becomes a notice in every field and later
                // rows come back as null.
                if (CheckLimitation(result)) {
                    return result[0] == null ? null : result;
                }

                for (int i = 0; i < result.Length; i++) {
                    // A filter name that is not found gives index -1, which GetString turns into a
                    // null field.
                    int index = useFilter ? Columns.IndexOf(ColumnsFilter[i]) : i;
                    result[i] = GetString(index);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads current row and move cursor to the next row.
        /// </summary>
        /// <returns>Current row or null if there are no more rows.</returns>
        public string ReadLine() {
            OpenTable();
            // From the 21st call on, an unlicensed reader returns only the first field, which is
            // the notice line once and null after that.
            if (!fullAccess && lineCount >= 20) {
                string[] line = Read();
                if (line != null) {
                    return line[0];
                }
                return null;
            }
            return Convert(Read());
        }

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose() {
            if (reader != null) {
                reader.Close();
                reader = null;
            }
            if (command != null) {
                command.Dispose();
                command = null;
            }
        }

        private static string Convert(string[] columns) {
            if (columns == null) {
                return null;
            }
            return string.Join(",", columns);
        }

        private static bool IsKnownTable(DbConnection connection, string tableName) {
            System.Data.DataTable schema = connection.GetSchema("Tables");
            foreach (System.Data.DataRow row in schema.Rows) {
                if (string.Equals(System.Convert.ToString(row["TABLE_NAME"]), tableName, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        private string GetString(int index) {
            if (index == -1) {
                return null;
            }
            string result = GetOriginalString(index);
            // CSV escaping: quotes are doubled, and the field is wrapped in quotes only when it
            // has a comma, a quote or a line break; e.g. a"b,c becomes "a""b,c".
            bool quote = result.IndexOfAny(new[] { '"', ',', '\r', '\n' }) >= 0;
            if (result.Contains("\"")) {
                result = result.Replace("\"", "\"\"");
            }
            if (quote) {
                return "\"" + result + "\"";
            }
            return result;
        }

        private bool CheckLimitation(string[] fields) {
            if (!fullAccess && lineCount > 20) {
                // Only row 21 gets the notice text; later rows stay all null, which Read reports
                // as the end of data.
                bool first = lineCount == 21;
                if (first) {
                    for (int i = 0; i < fields.Length; i++) {
                        fields[i] = "Result is not available in evaluation mode.";
                    }
                }
                return true;
            }
            return false;
        }

        private string GetOriginalString(int index) {
            return System.Convert.ToString(reader.GetValue(index));
        }

        private void OpenTable() {
            if (command == null) {
                throw new GalnoRasParserException("DB command is not defined.");
            }

            if (reader == null) {
                // Opening the reader resets the row count and caches the upper-cased column names.
                lineCount = 0;
                reader = command.ExecuteReader();
                List<string> list = new List<string>();
                for (int i = 0; i < reader.FieldCount; i++) {
                    list.Add(reader.GetName(i).ToUpperInvariant());
                }
                columns = new ReadOnlyCollection<string>(list);
            }
        }
    }
}
