/*
 * Translates between a four-byte array property and a string by mapping each byte to a text
 * fragment through one lookup table, and back from the whole string through a second table. Both
 * conversions return null instead of throwing when the input does not fit.
 */
using System.Collections.Generic;
using System.Text;
using GalnoRas.Metadata.Common;

internal sealed class ByteArrayStringInterpreter2 : ValueInterpreter, IEnumValueInterpreter
{
    private readonly Dictionary<byte, string> customTagEnumToStringDict;
    private readonly Dictionary<string, byte[]> customTagStringToEnumDict;

    public override MetadataPropertyType InterpretedValueType
    {
        get { return MetadataPropertyType.String; }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue originalValue)
    {
        if (originalValue.Type != MetadataPropertyType.ByteArray)
            return null;
        var bytes = (byte[])originalValue.RawValue;
        // Only arrays of exactly four bytes are translated, and each byte must have an entry, so
        // one unknown byte makes the whole result null; if bytes 1, 2, 3 and 4 mapped to "a", "b",
        // "c" and "d", the result would be "abcd".
        if (bytes.Length != 4)
            return null;
        var sb = new StringBuilder();
        foreach (var b in bytes)
        {
            if (!this.customTagEnumToStringDict.ContainsKey(b))
                return null;
            else
                sb.Append(this.customTagEnumToStringDict[b]);
        }
        return new PropertyValue(sb.ToString());
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue stringValue)
    {
        if (stringValue.Type != MetadataPropertyType.String)
            return null;
        var stringValueRaw = (string)stringValue.RawValue;
        if (!this.customTagStringToEnumDict.ContainsKey(stringValueRaw))
            return null;
        // The reverse lookup needs the exact whole string, and a clone is returned so a caller
        // that changes the array cannot alter the stored table entry.
        return new PropertyValue((byte[])this.customTagStringToEnumDict[stringValueRaw].Clone());
    }
}
