/*
 * Converts between the seven ValueKind members and their resource-string names. Encode maps each
 * member to one string, and TryParse lowercases the input and compares it with those same strings
 * in member order. Both methods throw ArgumentException when nothing matches, so TryParse never
 * returns false.
 */
using System;

internal sealed class KindNameConverter : EnumConverterBase<ValueKind>
{
    public override string Encode(ValueKind value)
    {
        switch (value)
        {
            case ValueKind.Scalar:
                return ResourceStrings2.GetString(-923524676);
            case ValueKind.Vector2:
                return ResourceStrings2.GetString(-923326288);
            case ValueKind.Vector3:
                return ResourceStrings2.GetString(-923519712);
            case ValueKind.Vector4:
                return ResourceStrings2.GetString(-923519681);
            case ValueKind.Matrix2:
                return ResourceStrings2.GetString(-923519735);
            case ValueKind.Matrix3:
                return ResourceStrings2.GetString(-923519259);
            case ValueKind.Matrix4:
                return ResourceStrings2.GetString(-923519244);
        }
        // Reached only for a value outside the seven handled members.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out ValueKind value)
    {
        // ToLower throws on null text and uses the current culture, so matching depends on the
        // stored names' casing.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923524676))
        {
            value = ValueKind.Scalar;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923326288))
        {
            value = ValueKind.Vector2;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923519712))
        {
            value = ValueKind.Vector3;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923519681))
        {
            value = ValueKind.Vector4;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923519735))
        {
            value = ValueKind.Matrix2;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923519259))
        {
            value = ValueKind.Matrix3;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923519244))
        {
            value = ValueKind.Matrix4;
            return true;
        }
        // Unmatched text throws instead of returning false, so callers cannot use the result to
        // test input.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
