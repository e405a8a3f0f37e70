/*
 * Describes how one reflected property is named and formatted, and whether it is serialized.
 * FromProperty reads the property's attributes to set the name, the format string and the flags.
 * FromInstance adds the property's current value, and FormatValue turns that value into trimmed
 * text. AssignFromText works the other way: it parses a string into the property's type and sets
 * it on an object. Because this is a struct, each copy holds its own fields, and the setters
 * change only the copy they are called on.
 */
using System;
using System.Diagnostics;
using GalnoRas.Signature.Domain.Extensions;

internal struct PropertyFormatInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool serialized;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string propertyName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string formatString;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object rawValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isFormatted;

    internal bool GetSerialized()
    {
        return serialized;
    }

    internal void SetSerialized(bool value)
    {
        serialized = value;
    }

    internal string GetPropertyName()
    {
        return propertyName;
    }

    internal void SetPropertyName(string value)
    {
        propertyName = value;
    }

    internal string GetFormatString()
    {
        return formatString;
    }

    internal void SetFormatString(string value)
    {
        formatString = value;
    }

    internal object GetRawValue()
    {
        return rawValue;
    }

    internal void SetRawValue(object value)
    {
        rawValue = value;
    }

    internal bool GetIsFormatted()
    {
        return isFormatted;
    }

    internal void SetIsFormatted(bool value)
    {
        isFormatted = value;
    }

    internal string FormatValue()
    {
        string text = string.Empty;
        // A null raw value leaves the text empty, so FormatValue returns an empty string instead
        // of throwing.
        if (GetRawValue() is object) {
            if (!string.IsNullOrEmpty(GetFormatString())) {
                // The format string is placed inside a composite placeholder. With format "N2",
                // the inner call yields "{0:N2}", and the outer call then formats the value using
                // the current culture, so 3.14159 becomes 3.14 in a culture that uses a period.
                text = string.Format(string.Format("{{0:{0}}}", GetFormatString()), GetRawValue());
            }
            else {
                text = GetRawValue().ToString();
            }
        }

        // Trimming applies to both branches, so leading or trailing spaces from the value's text
        // or from the format are dropped.
        text = text.Trim();
        return text;
    }

    internal static PropertyFormatInfo FromProperty(System.Reflection.PropertyInfo propertyInfo)
    {
        PropertyFormatInfo result = new PropertyFormatInfo();
        result.SetPropertyName(propertyInfo.Name);
        // Before the attribute scan, the defaults are: serialized, not formatted, the name taken
        // from the property, and no format string.
        result.SetSerialized(true);
        result.SetIsFormatted(false);
        object[] customAttributes = propertyInfo.GetCustomAttributes(true);
        // The loop stops at the first SkipSerializationAttribute or FormatAttribute in the
        // returned array, so a later attribute of either kind is ignored.
        foreach (object obj in customAttributes) {
            if (obj is SkipSerializationAttribute) {
                // Skipped properties are also marked as formatted, so the IsFormatted flag alone
                // does not tell the two attribute kinds apart.
                result.SetIsFormatted(true);
                result.SetSerialized(false);
                break;
            }
            FormatAttribute formatAttribute = obj as FormatAttribute;
            if (formatAttribute is object) {
                result.SetIsFormatted(true);
                // A null or empty name or format in the attribute keeps the current value instead
                // of overwriting it.
                if (!string.IsNullOrEmpty(formatAttribute.PropertyName)) {
                    result.SetPropertyName(formatAttribute.PropertyName);
                }

                if (!string.IsNullOrEmpty(formatAttribute.PropertyFormat)) {
                    result.SetFormatString(formatAttribute.PropertyFormat);
                }

                break;
            }
        }

        return result;
    }

    internal static PropertyFormatInfo FromInstance(object obj, System.Reflection.PropertyInfo propertyInfo)
    {
        PropertyFormatInfo result = FromProperty(propertyInfo);
        // The null index argument reads a non-indexed property, and any exception thrown by the
        // getter reaches the caller.
        result.SetRawValue(propertyInfo.GetValue(obj, null));
        return result;
    }

    internal static void AssignFromText(object obj, System.Reflection.PropertyInfo propertyInfo, string strValue)
    {
        // Each listed type is parsed with its TryParse method. When parsing fails, the property is
        // left unchanged. Types that are not listed are ignored, except for enums, which the
        // branch below handles.
        if (propertyInfo.PropertyType == typeof(string)) {
            propertyInfo.SetValue(obj, strValue, null);
        }
        else if (propertyInfo.PropertyType == typeof(bool)) {
            if (bool.TryParse(strValue, out bool parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(byte)) {
            if (byte.TryParse(strValue, out byte parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(char)) {
            // Only the first character of the string is kept, and a null or empty string leaves
            // the property unchanged.
            if (!string.IsNullOrEmpty(strValue)) {
                propertyInfo.SetValue(obj, strValue[0], null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(short)) {
            if (short.TryParse(strValue, out short parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(ushort)) {
            if (ushort.TryParse(strValue, out ushort parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(int)) {
            if (int.TryParse(strValue, out int parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(uint)) {
            if (uint.TryParse(strValue, out uint parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(long)) {
            if (long.TryParse(strValue, out long parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(ulong)) {
            if (ulong.TryParse(strValue, out ulong parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(float)) {
            if (float.TryParse(strValue, out float parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(decimal)) {
            if (decimal.TryParse(strValue, out decimal parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(double)) {
            if (double.TryParse(strValue, out double parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }
        else if (propertyInfo.PropertyType == typeof(DateTime)) {
            if (DateTime.TryParse(strValue, out DateTime parsedValue)) {
                propertyInfo.SetValue(obj, parsedValue, null);
            }
        }

        // Enums match none of the types listed above, so this branch alone handles them. Unlike
        // the TryParse branches, Enum.Parse throws on a null string or a name it does not
        // recognize.
        if (propertyInfo.PropertyType.IsEnum) {
            object parsedEnum = Enum.Parse(propertyInfo.PropertyType, strValue);
            propertyInfo.SetValue(obj, parsedEnum, null);
        }
    }

    public override string ToString()
    {
        // Calling FormatValue here makes the text show both the raw value and its formatted form.
        return string.Format("{0}({1}) = {2} / {3}. Serial = {4}", GetPropertyName(), GetFormatString(), GetRawValue(), FormatValue(), GetSerialized());
    }
}
