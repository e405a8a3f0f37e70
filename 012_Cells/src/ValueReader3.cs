/*
 * Reads one named markup element of properties into a CellMap taken from the parser context at
 * construction. CheckRoot positions the reader and rejects any other root. ReadElement sends each
 * matching child to ReadProperty, which needs a non-empty name attribute and may register a
 * reference item. StoreValue then parses each typed child's text by its element name and stores it
 * on that item or, without one, directly in the map under the name.
 */
using System;

internal sealed class ValueReader3
{
    private ParserContext2 parserContext;
    private CellMap cellMap;

    internal ValueReader3(ParserContext2 spreader)
    {
        parserContext = spreader;
        cellMap = parserContext.Context.apnn().bcye();
    }

    internal void ReadElement(TokenReader reader)
    {
        CheckRoot(reader);
        // When ajig is true the element is left without reading any children.
        if (reader.ajig())
            return;

        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajii() == StringPool.Lookup(-187927648))
                ReadProperty(reader);
            else
                reader.ajhx();
        }
    }

    internal void ReadProperty(TokenReader reader)
    {
        string attributeValue = reader.ajho(StringPool.Lookup(-187747854), null);
        // A property without a name, or one for which ajig is true, is skipped whole and adds
        // nothing.
        if (string.IsNullOrEmpty(attributeValue))
        {
            reader.ajhx();
            return;
        }
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }

        NoteItem item = null;
        string attribute1 = reader.ajho(StringPool.Lookup(-188021120), null);
        // A reference item is created only when the second attribute is present and shorter than
        // 4096 characters; otherwise values go straight to the map under the name.
        if (attribute1 != null && attribute1.Length < 4096)
            item = cellMap.AddReference(attributeValue, attribute1);
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string text1 = reader.ajii();
            if (text1 != StringPool.Lookup(-187964285))
            {
                string text2 = reader.ajhn(true);
                StoreValue(item, attributeValue, text2, text1);
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    private void StoreValue(NoteItem item, string name, string value, string type)
    {
        try
        {
            if (type == StringPool.Lookup(-188016282))
            {
                // A trailing 'Z' is cut before parsing; an empty value throws here and is kept as
                // the empty string by the catch below.
                if (value[value.Length - 1] == 'Z')
                    value = value.Substring(0, value.Length - 1);
                System.DateTime dateTime = TextHelper.ParseTimestamp(value);
                if (item == null)
                    cellMap.AddValue(name, dateTime);
                else
                    item.SetValue((object)dateTime);
            }
            else if (type == StringPool.Lookup(-187993253)
                || type == StringPool.Lookup(-187993264)
                || type == StringPool.Lookup(-188016258))
            {
                int int32 = ColorCodec.ParseIntClamped(value);
                if (item == null)
                    cellMap.AddValue(name, int32);
                else
                    item.SetValue((object)int32);
            }
            else if (type == StringPool.Lookup(-187964266)
                || type == StringPool.Lookup(-188016265))
            {
                double double1 = ColorCodec.ParseDouble(value);
                if (item == null)
                    cellMap.AddValue(name, double1);
                else
                    item.SetValue((object)double1);
            }
            else if (type == StringPool.Lookup(-187747924))
            {
                // Any text other than the pooled literal, compared in lower case, gives false.
                bool flag = value.ToLower().Equals(StringPool.Lookup(-187809282)) ? true : false;
                if (item == null)
                    cellMap.AddValue(name, flag);
                else
                    item.SetValue((object)flag);
            }
            else
            {
                if (item == null)
                    cellMap.AddValue(name, value);
                else
                    item.SetValue((object)value);
            }
        }
        catch
        {
            // Whenever parsing fails, the raw text is stored instead, so a bad value is kept
            // rather than dropped.
            if (item == null)
                cellMap.AddValue(name, value);
            else
                item.SetValue((object)value);
        }
    }

    private void CheckRoot(TokenReader reader)
    {
        reader.ajhb = false;
        reader.ajic();
        if (reader.ajik() != NodeKind2.Element || !(reader.ajii() == StringPool.Lookup(-188008524)))
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964263));
    }
}
