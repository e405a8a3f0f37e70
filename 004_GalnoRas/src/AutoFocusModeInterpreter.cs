/// <summary>
/// Converts an autofocus-mode metadata value between its stored one-element array form and a
/// readable label. The interpreted type is the scalar counterpart of the descriptor's array type.
/// Reading takes the first element of a non-empty int array and treats it as a bit set over the
/// label table. Writing wraps a scalar back into a one-element array of the matching type.
/// </summary>
internal sealed class AutoFocusModeInterpreter : EnumInterpreterBase, GalnoRas.Metadata.Common.IEnumValueInterpreter
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> autoFocusModes = new System.Collections.Generic.Dictionary<int, string>
    {
        { -1, "(none)" },
        { 0, "Single-point AF" },
        { 1, "Auto" },
        { 2, "Zone AF" },
        { 3, "AF Point Expansion (4 point)" },
        { 4, "Spot AF" },
        { 5, "AF Point Expansion (8 point)" }
    };

    public override GalnoRas.Metadata.Common.MetadataPropertyType InterpretedValueType
    {
        get
        {
            // Without a descriptor, or for any descriptor type other than the four array types
            // below, the interpreted type is Empty.
            if (GetDescriptor() != null)
            {
                switch (GetDescriptor().Type)
                {
                    case GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Integer;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.LongArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Long;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Double;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.StringArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.String;
                }
            }

            return GalnoRas.Metadata.Common.MetadataPropertyType.Empty;
        }
    }

    internal override GalnoRas.Metadata.Common.PropertyValue ConvertToInterpretedValue(GalnoRas.Metadata.Common.PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // The raw value is cast to int[], so other array types fail here; only element 0 is
            // used and any further elements are ignored.
            int key = ((int[])value.RawValue)[0];
            if (key == 0L)
            {
                return new GalnoRas.Metadata.Common.PropertyValue(autoFocusModes[-1]);
            }
            // Each '1' digit adds the label at that digit's position, counted from the rightmost
            // digit; digits without a label are skipped. For example, 5 gives "101", which yields
            // "Single-point AF, Zone AF".
            string text = System.Convert.ToString(key, 2);
            string text2 = "";
            int num = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // Bits 6 and above have no label, so 64 ("1000000") matches nothing and the result
                // is an empty string rather than "(none)".
                if (text[text.Length - 1 - i] == '1' && autoFocusModes.ContainsKey(num))
                {
                    text2 = text2 + autoFocusModes[num] + ", ";
                }
                num++;
            }
            // The trailing ", " exists only when at least one labelled digit was set.
            if (text2.Length > 0)
            {
                text2 = text2.Remove(text2.Length - 2);
            }
            return new GalnoRas.Metadata.Common.PropertyValue(text2);
        }
        // When IsNonEmptyArray rejects the raw value, no interpreted value is produced.
        return null;
    }

    internal override GalnoRas.Metadata.Common.PropertyValue ConvertToSourceValue(
        GalnoRas.Metadata.Common.PropertyValue entity)
    {
        // Each scalar type becomes a one-element array of the same element type, so Integer 5
        // becomes int[] { 5 }; any other type yields null.
        return entity.Type switch
        {
            GalnoRas.Metadata.Common.MetadataPropertyType.Long => new GalnoRas.Metadata.Common.PropertyValue(new long[1]
            {
                (long)entity.RawValue
            }), 
            GalnoRas.Metadata.Common.MetadataPropertyType.Integer => new GalnoRas.Metadata.Common.PropertyValue(new int[1]
            {
                (int)entity.RawValue
            }), 
            GalnoRas.Metadata.Common.MetadataPropertyType.Double => new GalnoRas.Metadata.Common.PropertyValue(new double[1]
            {
                (double)entity.RawValue
            }), 
            GalnoRas.Metadata.Common.MetadataPropertyType.String => new GalnoRas.Metadata.Common.PropertyValue(new string[1]
            {
                (string)entity.RawValue
            }), 
            _ => null, 
        };
    }
}
