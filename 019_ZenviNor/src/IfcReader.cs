/*
 * Reads an IFC text file into an IfcImage in two passes over one StreamReader. ReadHeader consumes
 * header statements until a terminator line and builds the description, name and schema items; the
 * schema name then selects the IfcEntityLoader. SkipToData moves on to the data section, whose
 * statements become ParsedRecord4 objects keyed by code and handed to the loader. CanLoad checks a
 * 12-byte ASCII signature, then parses the header to confirm the schema is supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Header;

internal sealed class IfcReader : IImageLoader2
{
    static IfcReader()
    {
        HandlerRegistry2.RegisterEntry(4, 8888, 1023, 358088702);
    }

    /// <summary>
    /// Rewinds first, so every reader starts at the beginning of the stream whatever position
    /// earlier checks left behind.
    /// </summary>
    private static StreamReader OpenReader(StreamContainer container)
    {
        container.SeekBegin();
        return new StreamReader(container.Stream);
    }

    public Image Load(StreamContainer container, LoadOptions options)
    {
        HandlerRegistry2.DisposeStream<IfcImage>(container, 4);
        StreamReader reader = OpenReader(container);
        IfcHeader header = ReadHeader(reader);
        string schemaName = GetSchemaName(header.Schema.SchemaIdentifiers);
        SkipToData(reader);
        Dictionary<int, ParsedRecord4> records = new Dictionary<int, ParsedRecord4>();
        IfcEntityLoader loader = new IfcEntityLoader(schemaName);
        string statement;
        while (TryReadStatement(reader, out statement))
        {
            ParsedRecord4 record = new ParsedRecord4(statement);
            // Dictionary.Add throws ArgumentException when two statements share a code, so codes
            // must be unique within the data section.
            records.Add(record.GetCode(), record);
        }
        loader.Initialize(records);
        return new IfcImage(header, loader.EntityStore);
    }

    private string GetSchemaName(IfcCollection<string> identifiers)
    {
        // FirstOrDefault yields null when there are no identifiers, and that null is returned
        // unchanged. Otherwise the text is cut before the first occurrence of a resource
        // separator, so "A<sep>B" becomes "A".
        string schemaName = identifiers.FirstOrDefault();
        if (schemaName != null && schemaName.Contains(ResourceStrings2.GetString(-923315047)))
        {
            schemaName = schemaName.Substring(0, schemaName.IndexOf(ResourceStrings2.GetString(-923315047)));
        }
        return schemaName;
    }

    private IfcHeader ReadHeader(StreamReader reader)
    {
        IfcEntityLoader loader = new IfcEntityLoader();
        List<IIfcHeaderItem> items = new List<IIfcHeaderItem>();
        string statement;
        while (TryReadStatement(reader, out statement))
        {
            statement = CleanStatement(statement);
            IIfcHeaderItem item = CreateHeaderItem(statement);
            if (item != null)
            {
                List<NamedNode4> values = TextSectionParser.SplitTopLevelItems(statement.Substring(statement.IndexOf(ResourceStrings2.GetString(-923465471))));
                int propertyCount = item.GetType().GetProperties().Length;
                // Keeps the last propertyCount values, one for each property of the header type:
                // with 5 values and 3 properties, GetRange(2, 3) takes items 2 to 4. Fewer values
                // than properties give a negative start, and GetRange throws.
                values = values.GetRange(values.Count - propertyCount, Math.Min(propertyCount, values.Count));
                loader.PopulateEntity(item, values, null);
                items.Add(item);
            }
        }
        return new IfcHeader(items);
    }

    private string CleanStatement(string statement)
    {
        string pattern = ResourceStrings2.GetString(-923417946);
        return Regex.Replace(statement.Substring(statement.IndexOf(ResourceStrings2.GetString(-923465471))), pattern, string.Empty);
    }

    private IIfcHeaderItem CreateHeaderItem(string statement)
    {
        IIfcHeaderItem item = null;
        // A statement that matches none of the three markers yields null, and ReadHeader skips it.
        if (statement.Contains(ResourceStrings2.GetString(-923465134)))
        {
            item = new IfcFileDescription();
        }
        else if (statement.Contains(ResourceStrings2.GetString(-923465173)))
        {
            item = new IfcFileName();
        }
        else if (statement.Contains(ResourceStrings2.GetString(-923465157)))
        {
            item = new IfcFileSchema();
        }
        return item;
    }

    public bool CanLoad(StreamContainer container, LoadOptions options)
    {
        int signatureLength = 12;
        byte[] signature = new byte[signatureLength];
        // The comparison is strict, so at least 13 bytes must remain after the current position.
        if (container.Position + signatureLength < container.Length)
        {
            container.Read(signature, 0, signature.Length);
            if (Encoding.ASCII.GetString(signature) == ResourceStrings2.GetString(-923465207))
            {
                container.Seek(-signatureLength, ZenviNor.SeekOrigin.Current);
                IfcHeader header = null;
                // Any parse failure counts as "cannot load" and is not passed on to the caller.
                try
                {
                    header = ReadHeader(OpenReader(container));
                }
                catch
                {
                    return false;
                }
                if (header == null || header.Schema == null)
                {
                    return false;
                }
                string schemaName = GetSchemaName(header.Schema.SchemaIdentifiers);
                return !string.IsNullOrEmpty(schemaName) && IfcEntityLoader.IsSupportedHeader(schemaName);
            }
        }
        return false;
    }

    /// <summary>
    /// Lines are joined without separators until one ends a statement. Reaching the terminator line
    /// or the end of the stream returns false and drops any partial text.
    /// </summary>
    private static bool TryReadStatement(StreamReader reader, out string statement)
    {
        statement = null;
        StringBuilder builder = new StringBuilder();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            if (line.Trim().StartsWith(ResourceStrings2.GetString(-923325755)))
            {
                return false;
            }
            builder.Append(line);
            if (IsStatementEnd(line))
            {
                statement = builder.ToString();
                return true;
            }
        }
        return false;
    }

    private static bool IsStatementEnd(string line)
    {
        string trimmed = line.Replace(ResourceStrings2.GetString(-923334665), string.Empty);
        // After a resource string is removed, the line must end in ")" followed by ";". A line
        // ending "(1,2);" ends a statement, while one ending "(1," continues it.
        return trimmed.Length >= 2 && (trimmed[trimmed.Length - 2] == ')' && trimmed[trimmed.Length - 1] == ';');
    }

    private static void SkipToData(StreamReader reader)
    {
        // The marker line must exist: at the end of the stream ReadLine returns null and
        // StartsWith throws NullReferenceException.
        while (!reader.ReadLine().StartsWith(ResourceStrings2.GetString(-923325737)))
        {
        }
    }
}
