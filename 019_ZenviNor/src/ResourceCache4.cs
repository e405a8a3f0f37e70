/*
 * Collects the resources used by one conversion context into five sorted lists: fonts, patterns,
 * graphics states, XObjects and optional contents. The get-or-add methods build each resource on
 * first request under a derived key and return the cached one afterwards. Raster and XObject
 * entries are also shared through the writer's XObjects table, so equal data requested from
 * different caches yields one object. WriteResourceNames emits a dictionary for each non-empty
 * kind and WriteAllResources lets each entry write itself, both in the fixed order font, pattern,
 * ExtGState, XObject, optional content.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal sealed class ResourceCache4
{
    private readonly ConversionContext context;
    /// <summary>
    /// Shared by all instances and filled once in the static constructor with one key-name and
    /// type-name pair per kind.
    /// </summary>
    private static readonly Hashtable resourceNames;

    private readonly SortedList optionalContents = new AttributeMap();
    private readonly SortedList fonts = new AttributeMap();
    private readonly SortedList patterns = new AttributeMap();
    private readonly SortedList graphicsStates = new AttributeMap();
    /// <summary>
    /// Only xObjects is a plain SortedList, and its keys are the int hashes produced by the raster
    /// and XObject methods.
    /// </summary>
    private readonly SortedList xObjects = new SortedList();
    /// <summary>
    /// Records texture brushes already converted, so that GetOrAddPatternResource can return their
    /// existing pattern.
    /// </summary>
    private readonly ResourceRegistry registry = new ResourceRegistry();

    internal ResourceCache4(ConversionContext document)
    {
        context = document;
    }

    static ResourceCache4()
    {
        resourceNames = new Hashtable();
        resourceNames.Add(ComponentKind2.Font, new StringPair2(ResourceStrings2.GetString(-923398754), ResourceStrings2.GetString(-923330711)));
        resourceNames.Add(ComponentKind2.Pattern, new StringPair2(ResourceStrings2.GetString(-922787624), ResourceStrings2.GetString(-923398659)));
        resourceNames.Add(ComponentKind2.ExtGState, new StringPair2(ResourceStrings2.GetString(-922779824), ResourceStrings2.GetString(-922779872)));
        resourceNames.Add(ComponentKind2.XObject, new StringPair2(ResourceStrings2.GetString(-922779849), ResourceStrings2.GetString(-923316904)));
        resourceNames.Add(ComponentKind2.OptionalContent, new StringPair2(ResourceStrings2.GetString(-923393958), ResourceStrings2.GetString(-922779847)));
    }

    internal ContentNote GetOrAddOptionalContent(string name)
    {
        ContentNote note = null;
        // A stored value that is not a ContentNote is treated as missing and is overwritten.
        if (optionalContents.ContainsKey(name))
        {
            note = optionalContents[name] as ContentNote;
        }
        if (note == null)
        {
            note = new ContentNote(name, context);
            optionalContents[name] = note;
        }
        return note;
    }

    internal string BuildContentString()
    {
        if (optionalContents.Count == 0)
        {
            // With no optional contents the result is an empty string, not an empty list.
            return string.Empty;
        }
        StringBuilder builder = new StringBuilder();
        foreach (ContextualItem item in optionalContents.GetValueList())
        {
            builder.AppendFormat(ResourceStrings2.GetString(-923309554), item.FormatIndex());
        }
        return builder.ToString();
    }

    internal int CountResources(ComponentKind2 kind)
    {
        return GetResourceList(kind).Count;
    }

    internal TextStyleBase FindFontResource(string key)
    {
        return (TextStyleBase)fonts[key];
    }

    internal TextStyleBase GetOrAddFontResource(TextFont2 font, bool embed, ImageFormat6 format)
    {
        HeaderKind2 kind;
        // Standard fonts ignore the embed flag; for example, a standard non-symbol font with embed
        // true is still given Standard.
        if (font.GetFont().IsStandardFont())
        {
            if (font.GetFont().IsSymbolFont())
            {
                kind = HeaderKind2.StandardSymbol;
            }
            else
            {
                kind = HeaderKind2.Standard;
            }
        }
        else if (embed)
        {
            kind = HeaderKind2.Embedded;
        }
        else
        {
            kind = HeaderKind2.NotEmbedded;
        }
        // The key combines the name, the numeric style and the kind, so the same font in two
        // styles or kinds becomes two separate resources.
        string key = BuildFontKey(font.GetFontName(), font.GetStyle(), kind);
        TextStyleBase state = (TextStyleBase)fonts[key];
        if (state == null)
        {
            state = TextStyleBase.Create(context, font.GetStyle(), font.GetFont(), kind, format);
            fonts[key] = state;
        }
        return state;
    }

    private static string BuildFontKey(string name, FontStyle3 style, HeaderKind2 kind)
    {
        return string.Format(ResourceStrings2.GetString(-922779904), name, (int)style, (int)kind);
    }

    internal BrushConverterBase GetOrAddPatternResource(Brush3 brush, Transform2 transform)
    {
        BrushConverterBase pattern;
        // Only texture brushes are deduplicated through the registry; any other brush gets a new
        // pattern on every call, stored under that pattern's label.
        if (ResourceRegistry.IsTexture2D(brush))
        {
            if (!registry.Contains(brush))
            {
                pattern = BrushConverterBase.CreateBrush(brush, context, transform);
                patterns[pattern.GetLabel()] = pattern;
                registry.Register(brush, pattern);
            }
            else
            {
                pattern = registry.Lookup(brush);
            }
        }
        else
        {
            pattern = BrushConverterBase.CreateBrush(brush, context, transform);
            patterns[pattern.GetLabel()] = pattern;
        }
        return pattern;
    }

    internal AlphaGraphicsState AddShadingResource()
    {
        // Each call adds a new state under its own label; nothing is reused.
        AlphaGraphicsState state = new AlphaGraphicsState(context);
        graphicsStates[state.GetLabel()] = state;
        return state;
    }

    internal RasterDataEncoder GetOrAddRasterData(byte[] data, Margins4 margins, ColorRange range, BitmapTexture texture)
    {
        // The key is derived from the data, margins and range, so equal inputs from different
        // caches share one encoder from the writer-wide table.
        int key = Margins4.ComputeHash(data, margins, range);
        RasterDataEncoder encoder = (RasterDataEncoder)context.GetWriter().XObjects[key];
        if (encoder == null)
        {
            encoder = new RasterDataEncoder(context, data, margins, range, texture);
            context.GetWriter().XObjects[key] = encoder;
        }
        // The encoder is recorded locally on every call, so this cache's XObject list includes it
        // even when it was created through another cache.
        xObjects[key] = encoder;
        return encoder;
    }

    internal RasterDataEncoder GetOrAddRasterData(byte[][] data, Margins4 margins, ColorRange range, BitmapTexture texture)
    {
        // Only the first plane feeds the hash, so arrays that differ only in later planes map to
        // the same key.
        int key = Margins4.ComputeHash(data[0], margins, range);
        RasterDataEncoder encoder = (RasterDataEncoder)context.GetWriter().XObjects[key];
        if (encoder == null)
        {
            encoder = new RasterDataEncoder(context, data, margins, range, texture);
            context.GetWriter().XObjects[key] = encoder;
        }
        xObjects[key] = encoder;
        return encoder;
    }

    /// <summary>
    /// The caller supplies the key, and writeData and writeMask are used only when the writer is
    /// first created.
    /// </summary>
    internal DocumentInfoWriter GetOrAddXObject(int key, PixelPoint size, Action<Stream> writeData, Action<Stream> writeMask)
    {
        DocumentInfoWriter writer = (DocumentInfoWriter)context.GetWriter().XObjects[key];
        if (writer == null)
        {
            writer = new DocumentInfoWriter(size, writeData, writeMask, context);
            context.GetWriter().XObjects[key] = writer;
        }
        xObjects[key] = writer;
        return writer;
    }

    internal void WriteResourceNames(OffsetTableWriter writer)
    {
        WriteResourceDictionary(ComponentKind2.Font, writer);
        WriteResourceDictionary(ComponentKind2.Pattern, writer);
        WriteResourceDictionary(ComponentKind2.ExtGState, writer);
        WriteResourceDictionary(ComponentKind2.XObject, writer);
        WriteResourceDictionary(ComponentKind2.OptionalContent, writer);
    }

    internal void WriteAllResources(OffsetTableWriter writer)
    {
        WriteResources(fonts, writer);
        WriteResources(patterns, writer);
        WriteResources(graphicsStates, writer);
        WriteResources(xObjects, writer);
        WriteResources(optionalContents, writer);
    }

    private void WriteResourceDictionary(ComponentKind2 kind, OffsetTableWriter writer)
    {
        SortedList list = GetResourceList(kind);
        // An empty kind writes nothing, not even its key name.
        if (list.Count == 0)
        {
            return;
        }
        writer.WriteRaw(ResourceStrings2.GetString(-922784973), GetResourceKeyName(kind));
        writer.WriteOpenMarker();
        foreach (ContextualItem item in list.GetValueList())
        {
            // Each entry's name is its label formatted with the same pattern that was used for the
            // dictionary key.
            writer.WriteEntry(string.Format(ResourceStrings2.GetString(-922784973), item.GetLabel()), item.FormatIndex());
        }
        writer.WriteCloseMarker();
    }

    private static void WriteResources(SortedList list, OffsetTableWriter writer)
    {
        if (list.Count == 0)
        {
            return;
        }
        foreach (ContextualItem item in list.GetValueList())
        {
            item.WriteTo(writer);
        }
    }

    internal static string GetResourceKeyName(ComponentKind2 kind)
    {
        // A kind missing from the static table throws here.
        return ((StringPair2)resourceNames[kind]).Key;
    }

    internal static string GetResourceTypeName(ComponentKind2 kind)
    {
        return ((StringPair2)resourceNames[kind]).Value;
    }

    private SortedList GetResourceList(ComponentKind2 kind)
    {
        switch (kind)
        {
            case ComponentKind2.Font:
                return fonts;
            case ComponentKind2.Pattern:
                return patterns;
            case ComponentKind2.ExtGState:
                return graphicsStates;
            case ComponentKind2.XObject:
                return xObjects;
            case ComponentKind2.OptionalContent:
                return optionalContents;
            default:
                // Only the five listed kinds have a list; any other value throws.
                throw new InvalidOperationException(ResourceStrings2.GetString(-922779874));
        }
    }
}
