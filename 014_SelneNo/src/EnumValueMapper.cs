/*
 * Converts between enum values and strings through a fixed table that maps each supported enum
 * type to a mapper object. Parse and Format look up the mapper by type and delegate to its
 * ParseValue or FormatValue, which subclasses supply. The table is filled once in its static
 * initializer and is not changed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class EnumValueMapper {
    private static readonly Dictionary<Type, EnumValueMapper> mappers =
        new Dictionary<Type, EnumValueMapper>() {
            { typeof(FontStyle), new EnumMapper<FontStyle>() },
            { typeof(FillMode), new EnumMapper<FillMode>() },
            { typeof(WrapMode), new EnumMapper<WrapMode>() },
            { typeof(DashCap), new EnumMapper<DashCap>() },
            { typeof(DashStyle), new EnumMapper<DashStyle>() },
            { typeof(LineCap), new EnumMapper<LineCap>() },
            { typeof(LineJoin), new EnumMapper<LineJoin>() },
            { typeof(HatchStyle), new EnumMapper<HatchStyle>() },
            { typeof(ObjectValue), new SlideShowActionMapper() },
            { typeof(AnchorPosition), new BorderAlignmentConverter() },
            { typeof(CapitalsMode), new FontVariantConverter() }
        };

    public static Enum Parse(Type t, string val) {
        return GetMapper(t).ParseValue(val);
    }

    public static string Format(Enum v) {
        // The lookup uses the value's runtime type, so a null v throws before any mapper is
        // reached.
        return GetMapper(v.GetType()).FormatValue(v);
    }

    private static EnumValueMapper GetMapper(Type t)
    {
        EnumValueMapper result;
        // A type missing from the table raises KeyNotFoundException with no message; there is no
        // fallback mapper.
        if (!mappers.TryGetValue(t, out result)) {
            throw new KeyNotFoundException();
        }
        return result;
    }

    protected abstract Enum ParseValue(string val);
    protected abstract string FormatValue(Enum v);
}
