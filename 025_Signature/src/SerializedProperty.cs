/*
 * Describes one property value for text serialization: its output name, an optional format string,
 * the raw value and whether it is emitted. FromProperty reads a property and its attributes
 * through reflection into a new value. FormatValue turns that value into trimmed text, and
 * AssignParsedValue goes the other way, parsing text back into a property of a supported type.
 * Because this is a struct, setters called on a copy do not change the original.
 */
using GalnoRas.Signature.Domain.Extensions;
using System;
using System.Reflection;

internal struct SerializedProperty
{
    private bool visible;
    private String name;
    private String format;
    private Object value;

    internal bool GetIsSerialized()
    {
        return visible;
    }

    internal void SetIsSerialized(bool value)
    {
        visible = value;
    }

    internal String GetPropertyName()
    {
        return name;
    }

    internal void SetPropertyName(String value)
    {
        name = value;
    }

    internal String GetPropertyFormat()
    {
        return format;
    }

    internal void SetPropertyFormat(String value)
    {
        format = value;
    }

    internal Object GetPropertyValue()
    {
        return value;
    }

    internal void SetPropertyValue(Object value)
    {
        this.value = value;
    }

    /// <summary>
    /// A null value gives an empty string. With a format, the value goes through a template built
    /// around that format; otherwise it goes through ToString. The result is trimmed in every case,
    /// so a value whose ToString gives " 5 " yields "5".
    /// </summary>
    internal String FormatValue()
    {
        String result = String.Empty;
        if (this.GetPropertyValue() != null)
        {
            if (!String.IsNullOrEmpty(this.GetPropertyFormat()))
            {
                result = String.Format(String.Format(StringDecryptor.GetString(-2029204885), this.GetPropertyFormat()), this.GetPropertyValue());
            }
            else
            {
                result = this.GetPropertyValue().ToString();
            }
        }

        result = result.Trim();

        return result;
    }

    internal static SerializedProperty FromProperty(Object source, PropertyInfo mi)
    {
        FormatAttribute format = null;
        SerializedProperty exportValueInfo = default(SerializedProperty);
        exportValueInfo.SetPropertyName(mi.Name);
        exportValueInfo.SetIsSerialized(true);
        // GetValue runs the property getter, so a getter that throws makes FromProperty throw; the
        // serialized flag stays true unless an attribute clears it.
        exportValueInfo.SetPropertyValue(mi.GetValue(source, null));

        // get parameters from attributes
        foreach (object att in mi.GetCustomAttributes(true))
        {
            // The loop stops at the first SkipSerialization or Format attribute met, so only one
            // of them is applied. A Format attribute with an empty PropertyName keeps the
            // reflected name, and one with an empty PropertyFormat leaves the format null.
            if (att is SkipSerializationAttribute)
            {
                exportValueInfo.SetIsSerialized(false);
                break;
            }
            else if (att is FormatAttribute)
            {
                format = att as FormatAttribute;
                if (format == null)
                {
                    break;
                }

                if (!String.IsNullOrEmpty(format.PropertyName))
                {
                    exportValueInfo.SetPropertyName(format.PropertyName);
                }

                if (String.IsNullOrEmpty(format.PropertyFormat))
                {
                    break;
                }

                exportValueInfo.SetPropertyFormat(format.PropertyFormat);
                break;
            }

        }

        return exportValueInfo;
    }

    /// <summary>
    /// Only string, the listed numeric types, bool, char and DateTime are handled; a property of
    /// any other type is left untouched. Numeric and DateTime text is parsed with TryParse under
    /// the current culture, and a failed parse leaves the property as it was. For an int property,
    /// "12" sets 12 while "12.5" changes nothing.
    /// </summary>
    internal static void AssignParsedValue(Object source, PropertyInfo pi, String value)
    {
        if (pi.PropertyType == typeof(String))
        {
            // Strings are assigned exactly as given, null included, with no trimming.
            pi.SetValue(source, value, null);
        }
        else if (pi.PropertyType == typeof(bool))
        {
            bool trg = false;
            if (bool.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(byte))
        {
            byte trg = 0;
            if (byte.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(char))
        {
            // Only the first character is kept, so "yes" stores 'y'; null or empty text leaves the
            // property unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                pi.SetValue(source, value[0], null);
            }
        }
        else if (pi.PropertyType == typeof(short))
        {
            short trg = 0;
            if (short.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(ushort))
        {
            ushort trg = 0;
            if (ushort.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(int))
        {
            int trg = 0;
            if (int.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(uint))
        {
            uint trg = 0;
            if (uint.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(long))
        {
            long trg = 0;
            if (long.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(ulong))
        {
            ulong trg = 0;
            if (ulong.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(float))
        {
            float trg = 0;
            if (float.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(decimal))
        {
            decimal trg = 0;
            if (decimal.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(double))
        {
            double trg = 0;
            if (double.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
        else if (pi.PropertyType == typeof(DateTime))
        {
            DateTime trg = DateTime.MinValue;
            if (DateTime.TryParse(value, out trg))
            {
                pi.SetValue(source, trg, null);
            }
        }
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Calls FormatValue, so the formatted text shown here is the same trimmed text that
        // serialization would produce.
        return string.Format(StringDecryptor.GetString(-2029204581), this.GetPropertyName(), this.GetPropertyFormat(), this.GetPropertyValue(), this.FormatValue(), this.GetIsSerialized());
    }
}
