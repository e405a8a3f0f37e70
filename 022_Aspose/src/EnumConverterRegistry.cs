using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A registry of enum-to-string converters keyed by enum type.
/// </summary>
internal abstract class EnumConverterRegistry
{
    static Hashtable s_enumMapper;

    protected abstract Enum ParseEnum(string str);

    protected abstract string FormatEnum(Enum e);

    public static Enum ParseEnumValue(Type type, string str)
    {
        // Throws ArgumentException when the type has no registered mapper.
        return GetMapper(type).ParseEnum(str);
    }

    public static string FormatEnumValue(Enum e)
    {
        return GetMapper(e.GetType()).FormatEnum(e);
    }

    private static EnumConverterRegistry GetMapper(Type type)
    {
        // The table is built lazily on first use; the check-then-assign is not synchronized.
        if (s_enumMapper == null)
        {
            //init and register mappers
            s_enumMapper = new Hashtable();
            s_enumMapper.Add(typeof(FontStyle), new EnumStringConverter2<FontStyle>());
            s_enumMapper.Add(typeof(FillMode), new EnumStringConverter2<FillMode>());
            s_enumMapper.Add(typeof(WrapMode), new EnumStringConverter2<WrapMode>());
            s_enumMapper.Add(typeof(DashCap), new EnumStringConverter2<DashCap>());
            s_enumMapper.Add(typeof(DashStyle), new EnumStringConverter2<DashStyle>());
            s_enumMapper.Add(typeof(LineCap), new EnumStringConverter2<LineCap>());
            s_enumMapper.Add(typeof(LineJoin), new EnumStringConverter2<LineJoin>());
            s_enumMapper.Add(typeof(HatchStyle), new EnumStringConverter2<HatchStyle>());
            s_enumMapper.Add(typeof(Aspose.Rendering.GarmenixJumpType), new JumpTypeConverter());
            s_enumMapper.Add(typeof(Aspose.Drawing.DrPenAlignment), new PenAlignmentConverter());
            s_enumMapper.Add(typeof(Aspose.Drawing.FontCapitals), new FontCapitalsConverter());
        }
        // Only the types registered below are supported; any other enum fails here.
        if (!s_enumMapper.ContainsKey(type))
        {
            throw new ArgumentException(string.Format("Mapping for enum {0} is not registered", type));
        }
        return (EnumConverterRegistry)s_enumMapper[type];
    }
}
