using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using DbTextReader = System.IO.TextReader;

/// <summary>
/// Reads the table of contents and the text of a database.
/// </summary>
internal sealed class DbTocSource : DocumentParserBase
{
    /// <summary>
    /// Holds the connection string with the provider key already removed, so it can be handed
    /// straight to a connection made by the factory.
    /// </summary>
    private readonly string connectionString;
    private readonly DbProviderFactory factory;
    private readonly DbConnection connection;
    private List<TocItem> tables;
    /// <summary>
    /// Caches the table count after the first GetPageCount call; it is never reset.
    /// </summary>
    private int? count;

    /// <summary>
    /// Initializes a new instance of the DbTocSource class.
    /// </summary>
    public DbTocSource(DbConnection connection, ContainerContext containerContext)
        : base(null, new ParserContext(null, containerContext, null, null))
    {
        if (connection == null) throw new ArgumentNullException("connection");

        this.connection = connection;
        this.tables = null;
        connectionString = connection.ConnectionString;
        factory = null;
    }
    /// <summary>
    /// Initializes a new instance of the DbTocSource class.
    /// </summary>
    public DbTocSource(string connectionString, ContainerContext containerContext)
        : base(null, new ParserContext(null, containerContext, null, null))
    {
        if (connectionString == null) throw new ArgumentNullException("connectionString");

        this.tables = null;
        connection = null;
        DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
        builder.ConnectionString = connectionString;
        // Without a provider key there is no way to choose a factory, so such a string is
        // rejected.
        if (!builder.ContainsKey("provider"))
        {
            throw new ArgumentException("connectionString");
        }
        // The provider key picks the factory. Assigning null then removes the key, so the stored
        // string keeps only the keys meant for the connection.
        factory = DbProviderFactories.GetFactory(builder["provider"].ToString());
        builder["provider"] = null;
        this.connectionString = builder.ToString();
    }
    /// <summary>
    /// Gets a value indicating whether the connection is created by a provider factory.
    /// </summary>
    public bool HasProviderFactory()
    {
        return factory != null;
    }
    /// <summary>
    /// Gets a value indicating whether the specified feature is supported.
    /// </summary>
    /// <param name="dataType">Name of the feature</param>
    public override bool SupportsFeature(string dataType)
    {
        return dataType == "Text" || dataType == "TextPage" || dataType == "Toc";
    }
    /// <summary>
    /// Returns the count of pages in document
    /// </summary>
    public override int GetPageCount()
    {
        if (!count.HasValue)
        {
            int value = 0;
            // Enumerating the contents loads the table list if needed; the page count is the
            // number of tables.
            foreach (TocItem item in GetTableOfContents())
            {
                value++;
            }
            count = value;
        }
        return count.Value;
    }
    /// <summary>
    /// Gets the toc items enumerator.
    /// </summary>
    /// <returns>Toc items enumerator</returns>
    public override IEnumerable<TocItem> GetTableOfContents()
    {
        if (tables == null)
        {
            List<TocItem> loaded = new List<TocItem>();
            DbConnection conn = OpenConnection();
            try
            {
                foreach (DataRow row in conn.GetSchema("tables").Rows)
                {
                    string title = Convert.ToString(row["table_name"]);
                    // Each table gets its list position as page index, so page i is the i-th row
                    // returned by the "tables" schema.
                    loaded.Add(new DatabaseTocItem(this, 0, title, loaded.Count));
                }
            }
            finally
            {
                // Only a connection opened here is closed. A caller's connection stays open, as
                // OpenConnection handed it back.
                if (this.connection == null)
                {
                    conn.Close();
                }
            }
            tables = loaded;
        }
        return tables;
    }
    /// <summary>
    /// Gets a text reader.
    /// </summary>
    /// <param name="pageIndex">Index of page</param>
    /// <param name="options">Text options</param>
    /// <returns>Text reader instance</returns>
    public override DbTextReader GetText(int? pageIndex, TextOptions options)
    {
        IList<string> selectedItems = GetSelectedItems(pageIndex);
        DbConnection conn = OpenConnection();
        // The last argument is true only when the caller supplied the connection.
        return new TableRowReader(conn, selectedItems, !HasProviderFactory());
    }
    /// <summary>
    /// Open DbConnection if it was opened by GalnoRas.Parser, leave connection opened if it was opened by user
    /// </summary>
    /// <returns></returns>
    public DbConnection OpenConnection()
    {
        if (this.connection != null) // connection is set by user, let user open/close their connection
        {
            // A caller's connection is opened only when it is not already open, and it is never
            // closed here.
            if (this.connection.State != ConnectionState.Open)
            {
                this.connection.Open();
            }
            return this.connection;
        }
        else
        {
            // Create new connection and Open
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
            return conn;
        }
    }
    private IList<string> GetSelectedItems(int? pageIndex)
    {
        List<string> tablesNameList = new List<string>();
        foreach (TocItem item in GetTableOfContents())
        {
            // A null index selects every table. Any other index selects only the matching table,
            // so an index out of range gives an empty list.
            if (pageIndex == null || pageIndex == item.PageIndex)
            {
                tablesNameList.Add(item.Text);
            }
        }
        return tablesNameList;
    }
}
