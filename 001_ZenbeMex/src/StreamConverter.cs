/*
 * Creates stream converters by name: one fixed name yields XmlPassthroughFilter, another
 * SortedEntryList, and any other name, null included, throws InvalidOperationException.
 * CreateFromSource reads the name from a reader attribute and then has the chosen converter load
 * itself from the same reader.
 */
using System;
using System.IO;

internal abstract class StreamConverter
{
    internal static StreamConverter CreateFromName(string imageType)
    {
        if (imageType == StringTable2.Lookup(-2076590414))
            return new XmlPassthroughFilter();
        if (imageType == StringTable2.Lookup(-2076593053))
            return new SortedEntryList();
        throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076595759), imageType));
    }

    internal abstract MemoryStream Convert(Stream stream);

    internal static StreamConverter CreateFromSource(XmlReaderWrapper source)
    {
        var converter = CreateFromName(source.GetAttribute(StringTable2.Lookup(-2076590462), null));
        converter.Load(source);

        return converter;
    }

    internal abstract void Write(IndentedXmlWriter writer);
    protected abstract void Load(XmlReaderWrapper reader);
}
