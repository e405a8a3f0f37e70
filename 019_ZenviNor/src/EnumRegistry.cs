/*
 * Converts between enum values and their names by looking up a per-type converter in a static
 * table keyed by enum type. ParseEnum and FormatEnum both go through GetConverter. On first use
 * GetConverter fills the table with one instance for each of eleven types: generic EnumParser
 * objects for eight and three dedicated converters for the rest.
 */
using System;
using System.Collections;
using System.Text;

abstract class EnumRegistry
{
    static Hashtable registry;
    
    public static Enum ParseEnum(Type type, string name)
    {
        return GetConverter(type).ParseName(name);
    }

    public static string FormatEnum(Enum value)
    {
        // The key is the value's runtime enum type, so it must be exactly one of the registered
        // types.
        return GetConverter(value.GetType()).FormatName(value);
    }

    protected abstract Enum ParseName(string name);
    protected abstract string FormatName(Enum value);

    static EnumRegistry GetConverter(Type type)
    {
        if (registry == null)
        {
            Hashtable table = new Hashtable();
            table.Add(typeof(FontStyle3), new EnumParser<FontStyle3>());
            table.Add(typeof(PolygonFillMode), new EnumParser<PolygonFillMode>());
            table.Add(typeof(WrapMode2), new EnumParser<WrapMode2>());
            table.Add(typeof(ArcStyle), new EnumParser<ArcStyle>());
            table.Add(typeof(LineDashStyle), new EnumParser<LineDashStyle>());
            table.Add(typeof(LineCap3), new EnumParser<LineCap3>());
            table.Add(typeof(LineJoinStyle), new EnumParser<LineJoinStyle>());
            table.Add(typeof(HatchStyle2), new EnumParser<HatchStyle2>());
            table.Add(typeof(CursorMode), new SlideActionMapper());
            table.Add(typeof(AnchorPosition), new AlignmentConverter());
            table.Add(typeof(FontVariant), new FontVariantConverter());
            registry = table;
        }
        
        // Types without an entry throw ArgumentException instead of falling back to a default.
        if (!registry.ContainsKey(type))
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-922774505), type));

        return (EnumRegistry)registry[type];
    }
}
