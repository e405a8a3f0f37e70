/*
 * Translates between three integer codes (2308, 2309 and 2310) and style values: GetStyleByCode
 * returns a ColorModes entry, GetCodeByStyle maps ValueKind6 values back to codes, and any other
 * input throws ArgumentException. HasOnlyStyle is true when the binding's primary matches the
 * style through bqoy and it has no secondary.
 */
using System;
using ZenbeMex;

internal static class StyleMapping
{
    public static ItemKey2 GetStyleByCode(int code)
    {
        switch (code)
        {
            case 2308:
                return ColorModes.aaba;
            case 2309:
                return ColorModes.aabb;
            case 2310:
                return ColorModes.aabc;
            default:
                throw new ArgumentException();
        }
    }

    public static int GetCodeByStyle(ValueKind6 style)
    {
        if (ValueKind6.Standard == style)
            return 2308;
        if (ValueKind6.cksi == style)
            return 2309;
        if (ValueKind6.Extended == style)
            return 2310;
        throw new ArgumentException();
    }

    public static bool HasOnlyStyle(Binding binding, ItemKey2 style)
    {
        return binding.GetPrimary().bqoy((Asn1Object) style) && binding.GetSecondary() == null;
    }
}
