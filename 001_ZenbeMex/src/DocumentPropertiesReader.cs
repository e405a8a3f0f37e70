internal static partial class DocumentPropertiesReader
{
    /// <summary>
    /// Reads the base properties first and then adds groups by condition: the extended group only
    /// when the font name matches a fixed string exactly under ordinal comparison, the format when
    /// the size is at least 4, and the additional group when it is at least 5. The size checks are
    /// cumulative, so size 5 reads both the format and the additional properties, while size 4
    /// reads only the format.
    /// </summary>
    internal static FontDescriptor2 ReadProperties(NamedItemCollection items)
    {
        FontDescriptor2 descriptor = new FontDescriptor2();
        ReadProperties(descriptor, items);

        if (System.String.Equals(descriptor.GetFontName(), StringTable2.Lookup(-2077113310), System.StringComparison.Ordinal))
            ReadExtendedProperties(descriptor, items);

        if (descriptor.GetSize() >= 4)
            ReadFormat(descriptor, items);

        if (descriptor.GetSize() >= 5)
            ReadAdditionalProperties(descriptor, items);

        return descriptor;
    }

    /// <summary>
    /// Returns false on null items, or stops at the first of the five keys that is missing.
    /// </summary>
    internal static bool HasRequiredKeys(NamedItemCollection items)
    {
        return items != null &&
               items.Items().ContainsKey(StringTable2.Lookup(-2077002272)) &&
               items.Items().ContainsKey(StringTable2.Lookup(-2076896392)) &&
               items.Items().ContainsKey(StringTable2.Lookup(-2076887258)) &&
               items.Items().ContainsKey(StringTable2.Lookup(-2076887282)) &&
               items.Items().ContainsKey(StringTable2.Lookup(-2076887290));
    }

    private static void ReadExtendedProperties(FontDescriptor2 descriptor, NamedItemCollection items)
    {
        descriptor.SetFlags(items.bciy(StringTable2.Lookup(-2076896392)));
        descriptor.SetOffset(ReadOffset(items));
        // The two text values are run through EntryBase.EncodeChars before they are stored, while
        // the flags come from bciy and the offset from ReadOffset.
        descriptor.SetExtraData(EntryBase.EncodeChars(items.bcix(StringTable2.Lookup(-2076887258))));
        descriptor.SetData(EntryBase.EncodeChars(items.bcix(StringTable2.Lookup(-2076887282))));
    }

    private static void ReadAdditionalProperties(FontDescriptor2 descriptor, NamedItemCollection items)
    {
        descriptor.SetChecksum(EntryBase.EncodeChars(items.bcix(StringTable2.Lookup(-2076890253))));
        descriptor.SetSignature(EntryBase.EncodeChars(items.bcix(StringTable2.Lookup(-2077005710))));
        descriptor.SetTitle(items.bcix(StringTable2.Lookup(-2077005719)));
    }

    private static DocumentFormat ParseFormat(NamedItemCollection items)
    {
        // The value is upper-cased first, so matching against the four table strings ignores case;
        // any other value falls through to the ArgumentException.
        string value = items.bcix(StringTable2.Lookup(-2077005723), null).ToUpperInvariant();

        if (value == StringTable2.Lookup(-2077005677))
            return DocumentFormat.akus;
        if (value == StringTable2.Lookup(-2077005688))
            return DocumentFormat.akut;
        if (value == StringTable2.Lookup(-2077005689))
            return DocumentFormat.akuw;
        if (value == StringTable2.Lookup(-2077005645))
            return DocumentFormat.akux;

        throw new System.ArgumentException(StringTable2.Lookup(-2077005649));
    }
}
