/*
 * Maps values of a struct type to display text and back. The given dictionary serves the forward
 * direction, and the constructor builds a reverse dictionary from it. Interpreted values are
 * always strings. Each conversion returns null when the input has the wrong type or has no
 * mapping.
 */
using System;
using System.Collections.Generic;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Logging;


internal sealed class EnumValueInterpreter<TValue> : GalnoRas.Metadata.Common.ValueInterpreter, GalnoRas.Metadata.Common.IEnumValueInterpreter
	where TValue : struct
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<TValue, string> valueToText;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<string, TValue> textToValue;

    internal EnumValueInterpreter(System.Collections.Generic.Dictionary<TValue, string> dictionary)
    {
        valueToText = dictionary;
        textToValue = new System.Collections.Generic.Dictionary<string, TValue>();

        // Two keys with the same text make Add throw ArgumentException, and a null text throws as
        // well. The error is logged and rethrown, so construction fails.
        foreach(var p in dictionary)
        {
            try
            {
                textToValue.Add(p.Value, p.Key);
            }
            catch (Exception ex)
            {
                Logging.LogError("GenericEnumValueInterpreter error: ", ex);

                throw ex;
            }
        }
    }

    public override MetadataPropertyType InterpretedValueType
    {
        get { return MetadataPropertyType.String; }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue source)
    {
        if (source.RawValue is TValue)
        {
            TValue value = (TValue)source.RawValue;

            if (valueToText.ContainsKey(value))
            {
                return new PropertyValue(valueToText[value]);
            }
        }

        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue source)
    {
        // Converts only a non-null string property whose text is a known key; the matching value
        // is wrapped by PropertyValue.FromObject.
        return (source.Type == MetadataPropertyType.String && source.IsNull() == false && textToValue.ContainsKey((string)source.RawValue)) ?
            PropertyValue.FromObject(textToValue[(string)source.RawValue]) : null;
    }
}
