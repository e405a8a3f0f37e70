/*
 * Reads records from a WordsFieldReader into a header, an item array and a Properties value list.
 * ReadHeader takes one attribute and then the element's string content. ReadItems loops over child
 * elements and turns each matching one into a NameIndexHolder, using a private parser instance
 * that holds the reader. ReadValueList walks the children of the current element and picks a typed
 * value for each one by its element name. In both loops, elements that don't match are passed to
 * FinishUnexpectedWarning, and the loop goes on.
 */
using System.Collections.Generic;

/// <summary>
/// Reads header, item and value list records from a field reader.
/// </summary>
internal sealed class ItemParser : DrawingMlHelper
{
    /// <summary>
    /// Set only by the private constructor, so ReadItems is the only place that creates a parser
    /// for ReadItem to use.
    /// </summary>
    private readonly WordsFieldReader mReader;
    
    private ItemParser(WordsFieldReader reader) { mReader = reader; }
    
    /// <summary>
    /// Reads the header record.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    /// <returns>The loaded header.</returns>
    internal static HeaderInfo ReadHeader(WordsFieldReader reader)
    {
        HeaderInfo header = new HeaderInfo();
        // An absent attribute falls back to an empty string; the content is read only after the
        // attribute.
        header.SetAttribute(reader.ReadAttribute(StringTable.GetString(1247602404), string.Empty));
        header.SetContent(reader.ReadString(string.Empty));

        return header;
    }
    
    /// <summary>
    /// Reads all the items.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    /// <returns>The array of loaded items.</returns>
    internal static NameIndexHolder[] ReadItems(WordsFieldReader reader)
    {
        ItemParser parser = new ItemParser(reader);

        List<NameIndexHolder> itemList = new List<NameIndexHolder>();
        // Each pass either reads one item or reports the element, so the loop always moves forward
        // until the named parent has no more children.
        while (reader.MoveToNextElement(StringTable.GetString(1247600206)))
        {
            if (reader.GetElementName() == StringTable.GetString(1247605971))
            {
                itemList.Add(parser.ReadItem());
            }
            else
            {
                // Other elements are warned about and dropped, so the returned array holds only
                // matching items and is empty if none matched.
                DrawingMlHelper.FinishUnexpectedWarning(reader);
            }
        }

        return itemList.ToArray();
    }
    
    /// <summary>
    /// Reads an individual item.
    /// </summary>
    /// <returns>The loaded item.</returns>
    private NameIndexHolder ReadItem()
    {
        NameIndexHolder item = new NameIndexHolder();

        item.SetName(mReader.ReadAttribute(StringTable.GetString(1247136171), string.Empty));
        // The index attribute's text goes through ParseNumber, and a string-table default is used
        // when the attribute is absent.
        item.SetIndex(DateFormatter2.ParseNumber(mReader.ReadAttribute(StringTable.GetString(1247600055), StringTable.GetString(1247081335))));

        return item;
    }
    
    /// <summary>
    /// Reads the value list.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    /// <returns>The loaded values.</returns>
    internal static Properties ReadValueList(WordsFieldReader reader)
    {
        Properties properties = new Properties();
        // The parent name is captured before the loop, because GetElementName returns each child's
        // name once the reader moves on.
        string parentName = reader.GetElementName();
        while (reader.MoveToNextElement(parentName))
        {
            string name = reader.GetElementName();
            // Two branches, one bool and one int, go through AddSecondary, and the others use Add.
            // Ints default to -1 and bools to false, and the string values go through ValueFactory
            // parsers with their own defaults.
            if (name == StringTable.GetString(1247600045))
                properties.AddSecondary(reader.ReadBoolOrDefault(false));
            else if (name == StringTable.GetString(1247160195))
                properties.Add(ValueFactory.ParseReferenceValue(reader.ReadString(StringTable.GetString(1247103717))));
            else if (name == StringTable.GetString(1247160283))
                properties.Add(ValueFactory.ParseOptionValue(reader.ReadString(StringTable.GetString(1247024749))));
            else if (name == StringTable.GetString(1247160297))
                properties.Add(ValueFactory.ParseLengthValue(reader.ReadString(StringTable.GetString(1247103498))));
            else if (name == StringTable.GetString(1247160210))
                properties.Add(reader.ReadBoolOrDefault(false));
            else if (name == StringTable.GetString(1247160260))
                properties.Add(new IntValue(reader.ReadInt32(-1)));
            else if (name == StringTable.GetString(1247160240))
                properties.AddSecondary(new IntValue(reader.ReadInt32(-1)));
            else if (name == StringTable.GetString(1247079222))
                properties.Add(ValueFactory.ParseKeyValue(reader.ReadString(StringTable.GetString(1247158464))));
            else if (name == StringTable.GetString(1247160227))
                properties.Add(ValueFactory.ParseLabelValue(reader.ReadString(StringTable.GetString(1247158464))));
            else
                DrawingMlHelper.FinishUnexpectedWarning(reader);
        }
        return properties;
    }
}
