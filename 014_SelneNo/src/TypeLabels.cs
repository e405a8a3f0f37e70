/*
 * Maps a value's runtime type to a display label. Null, byte-or-int types and float-or-double
 * types are checked first. Then the exact runtime type is looked up in a fixed dictionary, with a
 * final label for anything else. Every label comes from an encoded string identifier.
 */
using System.Collections.Generic;

internal static class TypeLabels
{
    /// <summary>
    /// Lookup matches the exact runtime type, so a subclass of a listed type falls through to the
    /// default label.
    /// </summary>
    private static readonly global::System.Collections.Generic.Dictionary<System.Type, string> labels = new Dictionary<System.Type, string> {
            { typeof(ByteSegment2), StringDecoder.DecodeString(312983706) },
            { typeof(ArrayValue), StringDecoder.DecodeString(312983723) },
            { typeof(ifn), StringDecoder.DecodeString(312983739) },
            { typeof(bool), StringDecoder.DecodeString(312983621) },
            { typeof(PropertyDictionary), StringDecoder.DecodeString(312983635) },
            { typeof(ColorProfileEntry), StringDecoder.DecodeString(312983650) },
            { typeof(FontSpec2), StringDecoder.DecodeString(312983669) },
            { typeof(TextHolder), StringDecoder.DecodeString(312983556) },
            { typeof(NamedCommand), StringDecoder.DecodeString(312983575) },
            { typeof(OverloadSet), StringDecoder.DecodeString(312983590) },
            { typeof(ReferenceMap), StringDecoder.DecodeString(312983605) }};

    public static string DescribeType(object value)
    {
        // The null check must come first because calling GetType on null would throw.
        return
            (value is null)
            ? StringDecoder.DecodeString(312984516)
            : TypeUtilities.IsByteOrInt(value.GetType())
                ? StringDecoder.DecodeString(312984535)
                : TypeUtilities.IsFloatOrDouble(value.GetType())
                    ? StringDecoder.DecodeString(312984549)
                    : labels.TryGetValue(value.GetType(), out var label) ? label : StringDecoder.DecodeString(312984564);
    }
}
