/*
 * Maps enum types to converters that parse an enum value from a string and format it back.
 * ParseEnumValue and FormatEnumValue pick the converter by the enum's runtime type, and the table
 * is built lazily on first use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class EnumConverterRegistry
{
    static volatile Hashtable s_enumMapper;

    protected abstract Enum ParseEnum(string str);

    protected abstract string FormatEnum(Enum e);

    public static Enum ParseEnumValue(Type type, string str)
    {
        return GetMapper(type).ParseEnum(str);
    }

    public static string FormatEnumValue(Enum e)
    {
        return GetMapper(e.GetType()).FormatEnum(e);
    }

    private static EnumConverterRegistry GetMapper(Type type)
    {
        if (s_enumMapper == null)
        {
            //init and register mappers
            Hashtable mapper = new Hashtable();
            mapper.Add(typeof(FontStyle), new EnumStringConverter2<FontStyle>());
            mapper.Add(typeof(FillMode), new EnumStringConverter2<FillMode>());
            mapper.Add(typeof(WrapMode), new EnumStringConverter2<WrapMode>());
            mapper.Add(typeof(DashCap), new EnumStringConverter2<DashCap>());
            mapper.Add(typeof(DashStyle), new EnumStringConverter2<DashStyle>());
            mapper.Add(typeof(LineCap), new EnumStringConverter2<LineCap>());
            mapper.Add(typeof(LineJoin), new EnumStringConverter2<LineJoin>());
            mapper.Add(typeof(HatchStyle), new EnumStringConverter2<HatchStyle>());
            mapper.Add(typeof(Aspose.Rendering.GarmenixJumpType), new JumpTypeConverter());
            mapper.Add(typeof(Aspose.Drawing.DrPenAlignment), new PenAlignmentConverter());
            mapper.Add(typeof(Aspose.Drawing.FontCapitals), new FontCapitalsConverter());
            s_enumMapper = mapper;
        }
        // Any enum type not added above throws ArgumentException.
        if (!s_enumMapper.ContainsKey(type))
        {
            throw new ArgumentException(string.Format("Mapping for enum {0} is not registered", type));
        }
        return (EnumConverterRegistry)s_enumMapper[type];
    }
}
