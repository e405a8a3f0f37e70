/*
 * Builds the outgoing document-property collection. A page-count entry is added when the stream's
 * etwz() result has non-zero length, then two fixed descriptor entries. After those, every source
 * property is copied. During the copy, property names are renamed through NameMap and descriptor
 * values through ValueMap. Names and values that have no mapping are kept unchanged. The
 * constructor only stores its dependencies; the work happens in BuildProperties.
 */
using System.Collections.Generic;

internal sealed class PropertyDictionaryBuilder : BlockBase
{
    private readonly NamedItemCollection properties;

    private readonly TrimmingStream stream;

    private readonly DocumentLoader loader;

    private readonly ShapeConverter2 converter;

    private readonly IStringSet stringSet;

    public PropertyDictionaryBuilder(
        NamedItemCollection properties,
        TrimmingStream stream,
        BlockSource source,
        DocumentLoader loader,
        ShapeConverter2 converter,
        IStringSet stringSet)
        : base(LayoutKind.DocumentProperties, source, 0)
    {
        this.properties = properties;
        this.stream = stream;
        this.loader = loader;
        this.converter = converter;
        this.stringSet = stringSet;
    }

    /// <summary>
    /// Renames applied to property names on copy; a name that is not listed keeps its original
    /// spelling.
    /// </summary>
    private static readonly Dictionary<string, string> NameMap = new Dictionary<string, string>
    {
        { StringTable2.Lookup(-2077002310), StringTable2.Lookup(-2077002320) },
        { StringTable2.Lookup(-2076927900), StringTable2.Lookup(-2077002279) },
        { StringTable2.Lookup(-2076897081), StringTable2.Lookup(-2077002296) },
        { StringTable2.Lookup(-2077002245), StringTable2.Lookup(-2077002254) },
        { StringTable2.Lookup(-2076887850), StringTable2.Lookup(-2077002272) },
        { StringTable2.Lookup(-2076887866), StringTable2.Lookup(-2076915861) },
        { StringTable2.Lookup(-2077002733), StringTable2.Lookup(-2077002742) },
        { StringTable2.Lookup(-2076887810), StringTable2.Lookup(-2077002745) },
        { StringTable2.Lookup(-2076887210), StringTable2.Lookup(-2076915841) }
    };

    /// <summary>
    /// Replacements for descriptor text values; only Descriptor values whose ctfy() text is a key
    /// are swapped for a new Descriptor.
    /// </summary>
    private static readonly Dictionary<string, string> ValueMap = new Dictionary<string, string>
    {
        { StringTable2.Lookup(-2076887858), StringTable2.Lookup(-2077002699) },
        { StringTable2.Lookup(-2077002716), StringTable2.Lookup(-2077002670) },
        { StringTable2.Lookup(-2077002686), StringTable2.Lookup(-2077002625) },
        { StringTable2.Lookup(-2076887810), StringTable2.Lookup(-2077002642) },
        { StringTable2.Lookup(-2077002600), StringTable2.Lookup(-2077002602) },
        { StringTable2.Lookup(-2077002567), StringTable2.Lookup(-2077002569) },
        { StringTable2.Lookup(-2077002533), StringTable2.Lookup(-2077002543) },
        { StringTable2.Lookup(-2077002559), StringTable2.Lookup(-2077002504) },
        { StringTable2.Lookup(-2077002514), StringTable2.Lookup(-2077002523) },
        { StringTable2.Lookup(-2077001969), StringTable2.Lookup(-2077001979) },
        { StringTable2.Lookup(-2077001944), StringTable2.Lookup(-2077001946) }
    };

    /// <summary>
    /// Renames the property and converts its value. A collection is converted element by element
    /// into a new array and wrapped in a new CollectionProvider. Any other value is converted
    /// directly.
    /// </summary>
    private static Pair3<string, BitmapSourceBase> ConvertProperty(string originalName, BitmapSourceBase property)
    {
        var name = NameMap.ContainsKey(originalName) ? NameMap[originalName] : originalName;

        if (property is CollectionProvider set)
        {
            var values = set.GetCollection();
            BitmapSourceBase[] propertyValues = new BitmapSourceBase[values.bfbq()];
            for (int loop = 0; loop < values.bfbq(); loop++)
            {
                propertyValues[loop] = ConvertValue(values[loop]);
            }

            // The converted array is cast to Filter before it is wrapped, because that is the form
            // CollectionProvider is built from here.
            var items = (Filter<BitmapSourceBase>)propertyValues;
            return new Pair3<string, BitmapSourceBase>(name, new CollectionProvider(items));
        }
        var property2 = ConvertValue(property);
        return new Pair3<string, BitmapSourceBase>(name, property2);
    }

    private static BitmapSourceBase ConvertValue(BitmapSourceBase property)
    {
        // Non-Descriptor values and unmapped texts are returned as the same object.
        if (property is Descriptor descriptor && ValueMap.ContainsKey(descriptor.ctfy()))
        {
            return new Descriptor(ValueMap[descriptor.ctfy()]);
        }

        return property;
    }

    private NamedItemCollection BuildProperties()
    {
        var properties = new NamedItemCollection(this.loader, null);
        // Zero length yields no page-count entry at all, rather than an entry with value 0.
        long pagesCount = this.stream.etwz().Length;

        if (pagesCount != 0)
        {
            properties.Items().Add(StringTable2.Lookup(-2077001874),
                                                     new FrameMarker(pagesCount));
        }

        // These fixed entries are added before the copied ones.
        properties.Items()
                                 .Add(StringTable2.Lookup(-2076934694), new Descriptor(StringTable2.Lookup(-2077001831)));
        properties.Items()
                                 .Add(StringTable2.Lookup(-2077001845), new Descriptor(StringTable2.Lookup(-2076964740)));

        // Source entries are added in their enumeration order, after the fixed entries.
        foreach (var item in this.properties.Items())
        {
            var tuple = ConvertProperty(item.Key, item.Value);
            string key = tuple.ered;

            var value = tuple.eree;
            properties.Items().Add(key, value);
        }

        return properties;
    }
}
