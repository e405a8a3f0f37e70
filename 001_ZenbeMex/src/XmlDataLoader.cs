using System;
using System.Data;
using System.IO;
using System.Xml;

/// <summary>
/// Loads XML data into a DataSet based data source.
/// </summary>
internal sealed class XmlDataLoader : ayw
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance that converts from an XML to a DataSet or any array type.
    /// </summary>
    public XmlDataLoader(string fileName, bld options)
        : this(fileName, null, null, null, options)
    {}

    /// <summary>
    /// Initializes a new instance that converts from an XML to a DataSet or any array type.
    /// </summary>
    public XmlDataLoader(Stream stream, bld options)
        : this(null, null, stream, null, options)
    {}

    /// <summary>
    /// Initializes a new instance that converts from an XML to a DataSet or any array type.
    /// </summary>
    public XmlDataLoader(string fileName, string fileNameSchema, bld options)
        : this(fileName, fileNameSchema, null, null, options)
    {}

    /// <summary>
    /// Initializes a new instance that converts from an XML to a DataSet or any array type.
    /// </summary>
    public XmlDataLoader(Stream stream, Stream streamSchema, bld options)
        : this(null, null, stream, streamSchema, options)
    {}

    private XmlDataLoader(string fileName, string fileNameSchema, Stream stream, Stream streamSchema, bld options)
    {
        result = Load(fileName, fileNameSchema, stream, streamSchema, options);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets a generated DataSet/Array object.
    /// </summary>
    public object GetResult()
    {
        return result;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Loads the data object.
    /// </summary>
    private static object Load(string fileName, string fileNameSchema, Stream stream, Stream streamSchema, bld options)
    {
        // A null options value falls back to bld.ajrx.
        if (options == null)
            options = bld.ajrx;

        Stream inStream = OpenStream(fileName, stream);
        try
        {
            // The start position is kept so the same XML can be read a second time; -1 marks a
            // stream that cannot seek.
            long startPosition = inStream.CanSeek ? inStream.Position : -1;

            XmlDocument d = null;
            DataSet dataSet;
            if (TextUtilities.HasContent(fileNameSchema) || streamSchema != null)
            {
                dataSet = ReadWithSchema(inStream, fileNameSchema, streamSchema);
            }
            else
            {
                // Without a schema the parsed document is kept and passed on, so no second read is
                // needed.
                d = XmlHelper.LoadXmlDocument(inStream, false);
                dataSet = hyf.bwed(d);
                ena.azpj(dataSet);
            }

            return CreateDataSource(dataSet, inStream, startPosition, d, options);
        }
        finally
        {
            // Only streams opened here from a file are closed; a caller's stream stays open.
            if (inStream != stream)
                inStream.Close();
        }
    }

    /// <summary>
    /// Generates object by raw data.
    /// </summary>
    private static object CreateDataSource(DataSet dataSet, Stream stream, long streamStartPosition, XmlDocument document, bld options)
    {
        // No tables gives an empty ArrayList.
        if (dataSet.Tables.Count == 0)
            return new System.Collections.ArrayList();

        // Unless ajry() is set, a first table with anything other than exactly one row is returned
        // as is.
        if (!options.ajry() && dataSet.Tables[0].Rows.Count != 1)
            return dataSet.Tables[0];

        // The schema path leaves document null, so the XML is read again from the start, which
        // needs a seekable stream.
        if (document == null)
        {
            SeekTo(stream, streamStartPosition);
            document = XmlHelper.LoadXmlDocument(stream, false);
        }

        return lls.cpbz(dataSet, document, options.ajry(), true);
    }

    /// <summary>
    /// Moves the stream back to the given position.
    /// </summary>
    private static void SeekTo(Stream stream, long pos)
    {
        if (stream == null)
            return;
        
        // Throws for a stream that cannot seek, including one whose start position was recorded as
        // -1.
        if (!stream.CanSeek)
            throw new InvalidOperationException(StringTable.cgza(1247182822));

        stream.Seek(pos, SeekOrigin.Begin);
    }

    /// <summary>
    /// Reads the data using the schema from the file or the stream.
    /// </summary>
    private static DataSet ReadWithSchema(Stream stream, string fileNameSchema, Stream streamSchema)
    {
        Stream schemaStream = OpenStream(fileNameSchema, streamSchema);

        try
        {
            DataSet dataSet = new DataSet();
            // The schema must be loaded before ReadXml so the data fills its tables.
            dataSet.ReadXmlSchema(schemaStream);
            dataSet.ReadXml(stream);
            dataSet.DataSetName = dataSet.DataSetName + StringTable.cgza(1247197209);
            return dataSet;
        }
        finally
        {
            if (schemaStream != streamSchema)
                schemaStream.Close();
        }
    }

    /// <summary>
    /// Opens a file if path is not empty or stream itself.
    /// </summary>
    private static Stream OpenStream(string fileName, Stream stream)
    {
        // A non-empty file name takes precedence over the stream.
        return string.IsNullOrEmpty(fileName) ? stream : File.OpenRead(fileName);
    }

    #endregion

    #region Fields

    private readonly object result;

    #endregion
}
