/*
 * Fills a CustomXmlPart from an XML stream: attributes of the root element can set its Id, and
 * schema references nested under one child element are appended to its Schemas list. Any exception
 * while reading becomes a single warning through the callback, and whatever was already set on the
 * part stays set.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Markup;

internal static class CustomXmlPartReader
{
    internal static void ReadCustomXmlPart(Stream stream, CustomXmlPart part, IWarningCallback warningCallback)
    {
        // An empty stream leaves the part untouched and raises no warning.
        if (stream.Length == 0L)
            return;

        try
        {
            WordsFieldReader reader = new WordsFieldReader(stream);
            while (reader.MoveToNextAttribute())
            {
                if (reader.GetLocalName() == StringTable.Get(1247785317))
                    part.Id = reader.GetValue();
            }

            // Moves back from the attributes to the element so that ReadChild can walk its
            // children.
            reader.MoveToElement();
            while (reader.ReadChild(StringTable.Get(1247785287)))
            {
                if (reader.GetLocalName() == StringTable.Get(1247785296))
                    ReadSchemaRefs(reader, part);
                else
                    reader.ReportFormattingLoss();
            }
        }
        catch
        {
            WarningHelper.Warn(warningCallback, WarningSource.Unknown, StringTable.Get(1247585447), Array.Empty<object>());
        }
    }

    private static void ReadSchemaRefs(WordsFieldReader reader, CustomXmlPart part)
    {
        // ReadChild is given the same name that selected this method, and the loop runs while it
        // returns true.
        while (reader.ReadChild(StringTable.Get(1247785296)))
        {
            if (reader.GetLocalName() == StringTable.Get(1247785259))
                ReadSchemaRef(reader, part);
            else
                reader.ReportFormattingLoss();
        }
    }

    private static void ReadSchemaRef(WordsFieldReader reader, CustomXmlPart part)
    {
        while (reader.MoveToNextAttribute())
        {
            if (reader.GetLocalName() == StringTable.Get(1247170406))
                part.Schemas.Add(reader.GetValue());
        }
    }
}
