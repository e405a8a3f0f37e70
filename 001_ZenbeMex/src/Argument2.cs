/*
 * Records an enum type, the underlying type from AccessorRules.cxmz, that type's TypeCode and the
 * info that bllo builds from both.
 */
using System;

internal partial class Argument2 : ITypeInfo
{
    private readonly Type enumType;
    private readonly Type underlyingType;
    private readonly TypeCode typeCode;
    private readonly EnumInfo info;
    internal Argument2(Type type)
    {
        enumType = type;
        underlyingType = AccessorRules.cxmz(enumType);
        typeCode = Type.GetTypeCode(underlyingType);
        info = bllo(enumType, underlyingType);
    }
}
